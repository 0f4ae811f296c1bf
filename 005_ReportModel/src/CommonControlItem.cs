/*
 * Holds a checkable item for binding: a check flag, a numeric id, display text and a value of any
 * type. Each setter stores its value and then raises PropertyChanged with the property's name, so
 * bound views refresh. CompareTo puts items in order by Text, but two items with equal Value
 * compare as equal before Text is looked at.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;


namespace Report.Model
{

    public class CommonControlItem : INotifyPropertyChanged, System.IComparable
    {
        private bool _check;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool Check
        {
            get { return _check; }
            set
            {
                _check = value;
                // The string passed must match the property name exactly, because bindings find
                // the property by that name. The event fires on every set, even when the new value
                // equals the old one.
                OnPropertyChanged("Check");
            }
        }

        private long _Id;
        /// <summary>
        /// 节点ID
        /// </summary>
        public long Id
        {
            get { return _Id; }
            set
            {
                _Id = value;
                OnPropertyChanged("Id");
            }
        }

        private string _Text;
        /// <summary>
        /// 节点显示
        /// </summary>
        public string Text
        {
            get { return _Text; }
            set
            {
                _Text = value;
                OnPropertyChanged("Text");
            }
        }


        private object _Value;
        /// <summary>
        /// 节点的值
        /// </summary>
        public object Value
        {
            get { return _Value; }
            set
            {
                _Value = value;
                OnPropertyChanged("Value");
            }
        }

        #region INotifyPropertyChanged 成员

        public event PropertyChangedEventHandler PropertyChanged;

        public int CompareTo(object obj)
        {
            // The type check is exact, so an instance of a subclass, or any other object, falls
            // through to the final return and compares as 0 with this item.
            if (typeof(CommonControlItem) == obj.GetType())
            {
                var item = obj as CommonControlItem;
                // Values are compared with Equals, so boxed numbers with the same value are equal.
                if (Equals(this.Value, item._Value))
                    return 0;
                // Text must not be null. Different items whose texts are equal compare as equal.
                if (this.Text.CompareTo(item.Text) > 0)
                    return 1;
                else if (this.Text.CompareTo(item.Text) < 0)
                    return -1;
                return 0;
            }
            return 0;
        }

        /// <summary>
        /// 通知属性改变
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            // The delegate is copied to a local before the null check, so a handler removed on
            // another thread between the check and the call can't leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion
    }
}
