// Stand-in for the maker's WPF controls (assembly Pro.Common): the tick box of a grid row and the
// filter line above a list.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Report.ExControls.Controls
{
    /// <summary>Shows its row's ProSelected; the list toggles the row itself.</summary>
    public class BoxLabel : CheckBox
    {
        public BoxLabel()
        {
            SetBinding(IsCheckedProperty, new Binding("ProSelected") { Mode = BindingMode.OneWay });
        }

        protected override void OnToggle()
        {
        }
    }
}

namespace Pro.ExControls.UserControls.Filter
{
    /// <summary>A line of text describing the list's current filter.</summary>
    public class FilterControl : UserControl
    {
        private readonly TextBlock mText = new TextBlock();

        public FilterControl()
        {
            Content = mText;
        }

        public string FilterTextContext { set { mText.Text = value; } }

        public Visibility FilterTextVisibility { set { Visibility = value; } }
    }
}
