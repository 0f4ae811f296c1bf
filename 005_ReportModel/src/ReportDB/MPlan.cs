/*
 * Holds one row of the plan table, one plan on one day, as an object that views can bind to. It
 * also publishes the column names that plan SQL uses. Property setters raise PropertyChanged on
 * each write. The Set methods load boxed column values with no notification and the Get methods
 * read the fields back. Create clears every field except the key silently. Copy moves another row
 * in through the notifying properties, key first.
 */
namespace Report.Model.ReportDB
{
    using System;
    using System.ComponentModel;
    using Pro.Common;
    /// <summary>
    /// One day of one plan's figures.
    /// </summary>
    public class MPlan : INotifyPropertyChanged
    {
        /// <summary>
        /// This is the row key. Create leaves it alone, while Copy overwrites it with the source
        /// row's ID.
        /// </summary>
        private long id;
        private long planID;
        private string planName;
        private DateTime rDate;
        private double rCost;
        private long rImpression;
        private long rClick;
        /// <summary>
        /// This holds only whole numbers. Any fraction passed to SetRCtr is lost once
        /// MyConvert.ToLong has returned.
        /// </summary>
        private long rCtr;
        private double rCpc;

        /// <summary>
        /// This is static readonly rather than const, so its value is read at run time and not
        /// compiled into callers.
        /// </summary>
        public static readonly string TableName = "plan";

        /// <summary>
        /// Column names of the plan table as the plan data access writes them in its SQL.
        /// </summary>
        public const string CUuid = "c_uuid";
        /// <summary>
        /// Unlike the names in MGroup, these column names use lowercase with a c_ prefix. They
        /// therefore differ from the property and Set method names they correspond to.
        /// </summary>
        public const string CPlanID = "c_plan_id";
        public const string CPlanName = "c_plan_name";
        public const string CRDate = "c_rdate";
        public const string CRCost = "c_rcost";
        public const string CRImpression = "c_rimpression";
        public const string CRClick = "c_rclick";
        /// <summary>
        /// This names the rate column. Because RCtr is a long here, a real value read from this
        /// column becomes a whole number.
        /// </summary>
        public const string CRCtr = "c_rctr";
        public const string CRCpc = "c_rcpc";
        /// <summary>
        /// CUuid and CIsdeleted have no matching field, property or Set method in this class, so
        /// their values cannot be held in an MPlan.
        /// </summary>
        public const string CIsdeleted = "c_isdeleted";

        /// <summary>
        /// Every setter notifies on each assignment, with or without a change, and passes the
        /// property's own name.
        /// </summary>
        public long ID { get { return this.id; } set { this.id = value; this.NotifyPropertyChanged("ID"); } }
        public long PlanID { get { return this.planID; } set { this.planID = value; this.NotifyPropertyChanged("PlanID"); } }
        public string PlanName { get { return this.planName; } set { this.planName = value; this.NotifyPropertyChanged("PlanName"); } }
        public DateTime RDate { get { return this.rDate; } set { this.rDate = value; this.NotifyPropertyChanged("RDate"); } }
        public double RCost { get { return this.rCost; } set { this.rCost = value; this.NotifyPropertyChanged("RCost"); } }
        public long RImpression { get { return this.rImpression; } set { this.rImpression = value; this.NotifyPropertyChanged("RImpression"); } }
        public long RClick { get { return this.rClick; } set { this.rClick = value; this.NotifyPropertyChanged("RClick"); } }
        public long RCtr { get { return this.rCtr; } set { this.rCtr = value; this.NotifyPropertyChanged("RCtr"); } }
        public double RCpc { get { return this.rCpc; } set { this.rCpc = value; this.NotifyPropertyChanged("RCpc"); } }

        /// <summary>
        /// Field setters for row loading, raising no change notification. Keys, names and dates
        /// are unboxed directly; the figures go through MyConvert, since SQL sums and ratios may
        /// come back as either integer or real.
        /// </summary>
        public virtual void SetID(Object value) { this.id = (long)value; }
        /// <summary>
        /// The boxed key must be exactly a long. An int or DBNull makes this unboxing throw
        /// InvalidCastException.
        /// </summary>
        public virtual void SetPlanID(Object value) { this.planID = (long)value; }
        /// <summary>
        /// A null reference is kept as a missing name, while a DBNull value makes this cast throw.
        /// </summary>
        public virtual void SetPlanName(Object value) { this.planName = (string)value; }
        public virtual void SetRDate(Object value) { this.rDate = (DateTime)value; }
        public virtual void SetRCost(Object value) { this.rCost = MyConvert.ToDouble(value); }
        public virtual void SetRImpression(Object value) { this.rImpression = MyConvert.ToLong(value); }
        public virtual void SetRClick(Object value) { this.rClick = MyConvert.ToLong(value); }
        public virtual void SetRCtr(Object value) { this.rCtr = MyConvert.ToLong(value); }
        public virtual void SetRCpc(Object value) { this.rCpc = MyConvert.ToDouble(value); }

        /// <summary>
        /// These return the fields directly, the same values as the properties, and a subclass can
        /// override them.
        /// </summary>
        public virtual long GetID() { return this.id; }
        public virtual long GetPlanID() { return this.planID; }
        public virtual string GetPlanName() { return this.planName; }
        public virtual DateTime GetRDate() { return this.rDate; }
        public virtual double GetRCost() { return this.rCost; }
        public virtual long GetRImpression() { return this.rImpression; }
        public virtual long GetRClick() { return this.rClick; }
        public virtual long GetRCtr() { return this.rCtr; }
        public virtual double GetRCpc() { return this.rCpc; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When nothing is subscribed, the event is skipped. The info string becomes the reported
        /// PropertyName.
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
            this.planID = 0;
            // The plan name is reset to null rather than an empty string, so readers of a cleared
            // object must allow for null.
            this.planName = null;
            // The date returns to DateTime.MinValue, the type's default value.
            this.rDate = new DateTime();
            this.rCost = 0;
            this.rImpression = 0;
            this.rClick = 0;
            this.rCtr = 0;
            this.rCpc = 0;
        }

        /// <summary>
        /// Copies every value, the key too, through the property setters. A null model changes nothing.
        /// </summary>
        public void Copy(MPlan model)
        {
            if (model != null)
            {
                // ID is copied first. Handlers that run on this notification see the new key with
                // the old name, date and figures.
                this.ID = model.ID;
                this.PlanID = model.PlanID;
                this.PlanName = model.PlanName;
                this.RDate = model.RDate;
                this.RCost = model.RCost;
                this.RImpression = model.RImpression;
                this.RClick = model.RClick;
                this.RCtr = model.RCtr;
                this.RCpc = model.RCpc;
            }
        }

        /// <summary>
        /// A new object starts with zero keys and figures, a null name and DateTime.MinValue. That
        /// is the same state Create leaves, except that the id is also zero.
        /// </summary>
        public MPlan()
        {
        }
    }
}
