/*
 * Holds one row of the invalid-click table named by TableName: a date with total clicks, invalid
 * clicks, invalid cost and a whole-number rate field. The properties raise PropertyChanged on
 * every set, while the virtual Set and Get methods touch the fields directly without notification.
 * Create silently zeroes everything but the ID. Copy takes all six values from another instance
 * through the properties, so each change is announced.
 */
namespace Report.Model.ReportDB
{
    using System;
    using System.ComponentModel;
    public class MInvalidClick : INotifyPropertyChanged
    {
        /// <summary>
        /// Row identifier; Create keeps it and Copy overwrites it.
        /// </summary>
        private long id;
        private DateTime rDate;
        private long clicks;
        private long invalidClicks;
        private double invalidCost;
        /// <summary>
        /// Stored as a long, so SetInvalidCtr accepts only a boxed long even though the cost field
        /// beside it is a double.
        /// </summary>
        private long invalidCtr;

        /// <summary>
        /// Static and readonly, so all instances share this one table name.
        /// </summary>
        public static readonly string TableName="invalidclick";

        /// <summary>
        /// Each setter stores the value and then raises PropertyChanged with its literal name, with
        /// no check for an unchanged value; a renamed property needs its string renamed too.
        /// </summary>
        public long ID { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.id; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.id = value; this.NotifyPropertyChanged("ID"); } }
        public DateTime RDate { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.rDate; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.rDate = value; this.NotifyPropertyChanged("RDate"); } }
        public long Clicks { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.clicks; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.clicks = value; this.NotifyPropertyChanged("Clicks"); } }
        public long InvalidClicks { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.invalidClicks; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.invalidClicks = value; this.NotifyPropertyChanged("InvalidClicks"); } }
        public double InvalidCost { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.invalidCost; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.invalidCost = value; this.NotifyPropertyChanged("InvalidCost"); } }
        public long InvalidCtr { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.invalidCtr; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.invalidCtr = value; this.NotifyPropertyChanged("InvalidCtr"); } }

        /// <summary>
        /// Direct field writes that skip notification. Each cast unboxes, so a boxed int, a boxed
        /// decimal or null makes it throw instead of converting.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void SetID(Object value) { this.id = (long)value; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void SetRDate(Object value) { this.rDate = (DateTime)value; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void SetClicks(Object value) { this.clicks = (long)value; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void SetInvalidClicks(Object value) { this.invalidClicks = (long)value; }
        /// <summary>
        /// Requires a boxed double; a float or decimal would fail the cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void SetInvalidCost(Object value) { this.invalidCost = (double)value; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void SetInvalidCtr(Object value) { this.invalidCtr = (long)value; }

        /// <summary>
        /// Return the raw fields, the same values the properties return, including writes that
        /// raised no event.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual long GetID() { return this.id; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual DateTime GetRDate() { return this.rDate; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual long GetClicks() { return this.clicks; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual long GetInvalidClicks() { return this.invalidClicks; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual double GetInvalidCost() { return this.invalidCost; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual long GetInvalidCtr() { return this.invalidCtr; }

        public event PropertyChangedEventHandler PropertyChanged;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void NotifyPropertyChanged(string info)
        {
            // Null when nobody has subscribed, which makes the call a no-op.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(info));
            }
        }
        /// <summary>
        /// Clears the date to DateTime.MinValue and the counters to zero without raising events,
        /// and leaves the ID as it was.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Create()
        {
            this.rDate = new DateTime();
            this.clicks = 0;
            this.invalidClicks = 0;
            this.invalidCost = 0;
            this.invalidCtr = 0;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Copy(MInvalidClick model)
        {

            // A null source is ignored and nothing changes.
            if (model != null)
            {
                // Six property assignments, so six PropertyChanged events fire, one per value with
                // ID included, even when values already match.
                this.ID = model.ID;
                this.RDate = model.RDate;
                this.Clicks = model.Clicks;
                this.InvalidClicks = model.InvalidClicks;
                this.InvalidCost = model.InvalidCost;
                this.InvalidCtr = model.InvalidCtr;
            }
        }
        
    }
}
