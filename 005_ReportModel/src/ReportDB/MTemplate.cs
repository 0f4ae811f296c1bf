/*
 * Holds one template idea's figures for one day, together with the account, plan and group it sits
 * under and the template it belongs to. The properties assign a field and raise PropertyChanged on
 * each assignment. The Set and Get methods give direct field access with no notification, for
 * filling and reading a row. Create clears everything but the key without telling listeners, and
 * Copy brings in all values from another instance through the properties.
 */
namespace Report.Model.ReportDB
{
    using System;
    using System.ComponentModel;
    using Pro.Common;
    /// <summary>
    /// One day of one template idea's figures.
    /// </summary>
    public class MTemplate : INotifyPropertyChanged
    {
        /// <summary>
        /// The key. Create keeps it, so within this class it changes only through ID, SetID or
        /// Copy.
        /// </summary>
        private long id;
        private long accountID;
        private string accountName;
        /// <summary>
        /// Two separate identifiers, the template's and the template idea's, stored side by side
        /// and never checked against each other.
        /// </summary>
        private long templateID;
        private long temIdeaID;
        private string temIdeaDes;
        private long planID;
        private string planName;
        private long groupID;
        private string groupName;
        /// <summary>
        /// Declared after the names rather than first, and kept in that order by the setters,
        /// Create and Copy.
        /// </summary>
        private DateTime rDate;
        /// <summary>
        /// Cost and RCpc are double; impressions, clicks and RCtr are long.
        /// </summary>
        private double rCost;
        private long rImpression;
        private long rClick;
        private long rCtr;
        private double rCpc;

        /// <summary>
        /// Shared, read-only string available without an instance.
        /// </summary>
        public static readonly string TableName = "templaterpt";

        /// <summary>
        /// Each setter notifies even if the value is unchanged, and its name literal must match the
        /// property for bindings to refresh.
        /// </summary>
        public long ID { get { return this.id; } set { this.id = value; this.NotifyPropertyChanged("ID"); } }
        public long AccountID { get { return this.accountID; } set { this.accountID = value; this.NotifyPropertyChanged("AccountID"); } }
        public string AccountName { get { return this.accountName; } set { this.accountName = value; this.NotifyPropertyChanged("AccountName"); } }
        public long TemplateID { get { return this.templateID; } set { this.templateID = value; this.NotifyPropertyChanged("TemplateID"); } }
        public long TemIdeaID { get { return this.temIdeaID; } set { this.temIdeaID = value; this.NotifyPropertyChanged("TemIdeaID"); } }
        public string TemIdeaDes { get { return this.temIdeaDes; } set { this.temIdeaDes = value; this.NotifyPropertyChanged("TemIdeaDes"); } }
        public long PlanID { get { return this.planID; } set { this.planID = value; this.NotifyPropertyChanged("PlanID"); } }
        public string PlanName { get { return this.planName; } set { this.planName = value; this.NotifyPropertyChanged("PlanName"); } }
        public long GroupID { get { return this.groupID; } set { this.groupID = value; this.NotifyPropertyChanged("GroupID"); } }
        public string GroupName { get { return this.groupName; } set { this.groupName = value; this.NotifyPropertyChanged("GroupName"); } }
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
        /// Keys and names are unboxed or cast directly. A boxed int throws InvalidCastException,
        /// DBNull throws in any of these, a null name is stored as null, and a null key throws
        /// NullReferenceException.
        /// </summary>
        public virtual void SetAccountID(Object value) { this.accountID = (long)value; }
        public virtual void SetAccountName(Object value) { this.accountName = (string)value; }
        public virtual void SetTemplateID(Object value) { this.templateID = (long)value; }
        public virtual void SetTemIdeaID(Object value) { this.temIdeaID = (long)value; }
        public virtual void SetTemIdeaDes(Object value) { this.temIdeaDes = (string)value; }
        public virtual void SetPlanID(Object value) { this.planID = (long)value; }
        public virtual void SetPlanName(Object value) { this.planName = (string)value; }
        public virtual void SetGroupID(Object value) { this.groupID = (long)value; }
        public virtual void SetGroupName(Object value) { this.groupName = (string)value; }
        /// <summary>
        /// The date must arrive as a boxed DateTime; text or null is not converted and throws.
        /// </summary>
        public virtual void SetRDate(Object value) { this.rDate = (DateTime)value; }
        /// <summary>
        /// Only the figures pass through MyConvert, so only they accept other numeric types.
        /// </summary>
        public virtual void SetRCost(Object value) { this.rCost = MyConvert.ToDouble(value); }
        public virtual void SetRImpression(Object value) { this.rImpression = MyConvert.ToLong(value); }
        public virtual void SetRClick(Object value) { this.rClick = MyConvert.ToLong(value); }
        public virtual void SetRCtr(Object value) { this.rCtr = MyConvert.ToLong(value); }
        public virtual void SetRCpc(Object value) { this.rCpc = MyConvert.ToDouble(value); }

        /// <summary>
        /// Virtual, so a subclass can change how rows are read, while the non-virtual properties
        /// keep using the fields directly.
        /// </summary>
        public virtual long GetID() { return this.id; }
        public virtual long GetAccountID() { return this.accountID; }
        public virtual string GetAccountName() { return this.accountName; }
        public virtual long GetTemplateID() { return this.templateID; }
        public virtual long GetTemIdeaID() { return this.temIdeaID; }
        public virtual string GetTemIdeaDes() { return this.temIdeaDes; }
        public virtual long GetPlanID() { return this.planID; }
        public virtual string GetPlanName() { return this.planName; }
        public virtual long GetGroupID() { return this.groupID; }
        public virtual string GetGroupName() { return this.groupName; }
        public virtual DateTime GetRDate() { return this.rDate; }
        public virtual double GetRCost() { return this.rCost; }
        public virtual long GetRImpression() { return this.rImpression; }
        public virtual long GetRClick() { return this.rClick; }
        public virtual long GetRCtr() { return this.rCtr; }
        public virtual double GetRCpc() { return this.rCpc; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public and synchronous: handlers run before the setter returns, and with none attached
        /// nothing happens.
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
            // Resets fifteen fields to defaults (zero, null or DateTime.MinValue) and leaves id
            // untouched, raising nothing.
            this.accountID = 0;
            this.accountName = null;
            this.templateID = 0;
            this.temIdeaID = 0;
            this.temIdeaDes = null;
            this.planID = 0;
            this.planName = null;
            this.groupID = 0;
            this.groupName = null;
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
        public void Copy(MTemplate model)
        {
            if (model != null)
            {
                // Sixteen notifications, key first, each raised before the next value is copied.
                this.ID = model.ID;
                this.AccountID = model.AccountID;
                this.AccountName = model.AccountName;
                this.TemplateID = model.TemplateID;
                this.TemIdeaID = model.TemIdeaID;
                this.TemIdeaDes = model.TemIdeaDes;
                this.PlanID = model.PlanID;
                this.PlanName = model.PlanName;
                this.GroupID = model.GroupID;
                this.GroupName = model.GroupName;
                this.RDate = model.RDate;
                this.RCost = model.RCost;
                this.RImpression = model.RImpression;
                this.RClick = model.RClick;
                this.RCtr = model.RCtr;
                this.RCpc = model.RCpc;
            }
        }

        /// <summary>
        /// All fields start at their defaults, the same as after Create except that id is zero.
        /// </summary>
        public MTemplate()
        {
        }
    }
}
