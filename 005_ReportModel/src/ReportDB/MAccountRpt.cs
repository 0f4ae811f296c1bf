/*
 * Holds one row of the accountrpt table as an object that views can bind to. Every property setter
 * raises PropertyChanged. The Set methods fill fields from boxed column values without raising
 * anything, and the Get methods read the fields back. Create clears an existing object silently.
 * Copy pulls another row's values in through the notifying properties, so listeners hear about
 * each field in turn.
 */
namespace Report.Model.ReportDB
{
    using System;
    using System.ComponentModel;
    using Pro.Common;
    /// <summary>
    /// One day of one account's figures. RCtr is a double here: callers store both
    /// scaled whole rates and percentages in it.
    /// </summary>
    public class MAccountRpt : INotifyPropertyChanged
    {
        /// <summary>
        /// Row key. Create leaves it untouched and Copy overwrites it, so after Copy this object
        /// carries the source row's identity.
        /// </summary>
        private long id;
        private long accountID;
        private string accountName;
        private DateTime rDate;
        private double rCost;
        private long rImpression;
        private long rClick;
        private double rCpc;
        /// <summary>
        /// Stored as a double here, while the other report models in this folder keep the same
        /// figure as a long, so fractional rates survive SetRCtr and Copy only in this class.
        /// </summary>
        private double rCtr;

        /// <summary>
        /// This is static readonly rather than const, so callers read the value at run time instead
        /// of having it compiled into their own code.
        /// </summary>
        public static readonly string TableName = "accountrpt";

        /// <summary>
        /// Each setter raises PropertyChanged even when the new value equals the old one. It passes
        /// the property's own name, which is how bindings match the notification to the value to
        /// refresh.
        /// </summary>
        public long ID { get { return this.id; } set { this.id = value; this.NotifyPropertyChanged("ID"); } }
        public long AccountID { get { return this.accountID; } set { this.accountID = value; this.NotifyPropertyChanged("AccountID"); } }
        public string AccountName { get { return this.accountName; } set { this.accountName = value; this.NotifyPropertyChanged("AccountName"); } }
        public DateTime RDate { get { return this.rDate; } set { this.rDate = value; this.NotifyPropertyChanged("RDate"); } }
        public double RCost { get { return this.rCost; } set { this.rCost = value; this.NotifyPropertyChanged("RCost"); } }
        public long RImpression { get { return this.rImpression; } set { this.rImpression = value; this.NotifyPropertyChanged("RImpression"); } }
        public long RClick { get { return this.rClick; } set { this.rClick = value; this.NotifyPropertyChanged("RClick"); } }
        public double RCpc { get { return this.rCpc; } set { this.rCpc = value; this.NotifyPropertyChanged("RCpc"); } }
        public double RCtr { get { return this.rCtr; } set { this.rCtr = value; this.NotifyPropertyChanged("RCtr"); } }

        /// <summary>
        /// Field setters for row loading, raising no change notification. Keys, names and dates
        /// are unboxed directly; the figures go through MyConvert, since SQL sums and ratios may
        /// come back as either integer or real.
        /// </summary>
        public virtual void SetID(Object value) { this.id = (long)value; }
        /// <summary>
        /// Unboxing needs the boxed value to be exactly a long. A boxed int, decimal or DBNull
        /// throws InvalidCastException instead of being converted.
        /// </summary>
        public virtual void SetAccountID(Object value) { this.accountID = (long)value; }
        /// <summary>
        /// A null reference passes this cast and is kept. A DBNull column value is not a string, so
        /// it fails the cast.
        /// </summary>
        public virtual void SetAccountName(Object value) { this.accountName = (string)value; }
        public virtual void SetRDate(Object value) { this.rDate = (DateTime)value; }
        public virtual void SetRCost(Object value) { this.rCost = MyConvert.ToDouble(value); }
        public virtual void SetRImpression(Object value) { this.rImpression = MyConvert.ToLong(value); }
        public virtual void SetRClick(Object value) { this.rClick = MyConvert.ToLong(value); }
        public virtual void SetRCpc(Object value) { this.rCpc = MyConvert.ToDouble(value); }
        public virtual void SetRCtr(Object value) { this.rCtr = MyConvert.ToDouble(value); }

        /// <summary>
        /// These read the fields directly and return the same values as the properties. Unlike the
        /// property getters they can be overridden, and like every getter they raise nothing.
        /// </summary>
        public virtual long GetID() { return this.id; }
        public virtual long GetAccountID() { return this.accountID; }
        public virtual string GetAccountName() { return this.accountName; }
        public virtual DateTime GetRDate() { return this.rDate; }
        public virtual double GetRCost() { return this.rCost; }
        public virtual long GetRImpression() { return this.rImpression; }
        public virtual long GetRClick() { return this.rClick; }
        public virtual double GetRCpc() { return this.rCpc; }
        public virtual double GetRCtr() { return this.rCtr; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When nothing is subscribed, nothing is raised and the call returns quietly. The name
        /// passed in should be a property name so that bound views refresh the right value.
        /// </summary>
        public void NotifyPropertyChanged(string info)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Resets every field but id, without notification.
        /// </summary>
        public void Create()
        {
            this.accountID = 0;
            this.accountName = null;
            // The date goes back to DateTime's default value, DateTime.MinValue, not to null or
            // today.
            this.rDate = new DateTime();
            this.rCost = 0;
            this.rImpression = 0;
            this.rClick = 0;
            this.rCpc = 0;
            this.rCtr = 0;
        }

        /// <summary>
        /// Copies every value, the key too, through the property setters. A null model changes nothing.
        /// </summary>
        public void Copy(MAccountRpt model)
        {
            if (model != null)
            {
                // ID is assigned first. A listener reacting to this notification therefore sees
                // the new key beside the old figures until the lines below it have run.
                this.ID = model.ID;
                this.AccountID = model.AccountID;
                this.AccountName = model.AccountName;
                this.RDate = model.RDate;
                this.RCost = model.RCost;
                this.RImpression = model.RImpression;
                this.RClick = model.RClick;
                this.RCpc = model.RCpc;
                this.RCtr = model.RCtr;
            }
        }

        public MAccountRpt()
        {
        }
    }
}
