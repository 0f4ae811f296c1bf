/*
 * Holds one search term's figures summed over a date range, with the account, plan, group, idea
 * and keyword they belong to. The range is stored as two separate dates, and nothing here checks
 * that the start is not after the end. The properties assign a field and raise PropertyChanged
 * every time. The Set and Get methods reach the fields directly, so loading through them or
 * clearing with Create raises nothing. Copy moves all values, key included, from another instance
 * through the notifying properties.
 */
namespace Report.Model.ReportDB
{
    using System;
    using System.ComponentModel;
    using Pro.Common;
    /// <summary>
    /// One search term's figures summed over RStartDate to REndDate.
    /// </summary>
    public class MSumQueryword : INotifyPropertyChanged
    {
        /// <summary>
        /// The key. Create leaves it alone, so it changes only through the ID property, SetID or
        /// Copy.
        /// </summary>
        private long id;
        /// <summary>
        /// Both endpoints start at DateTime.MinValue and return to it after Create; a date left
        /// unset is indistinguishable from one actually set to that value.
        /// </summary>
        private DateTime rStartDate;
        private DateTime rEndDate;
        private string queryword;
        private string keyword;
        private long accountID;
        private string accountName;
        private long planID;
        private string planName;
        private long groupID;
        private string groupName;
        private long ideaID;
        private string ideaName;
        private long keywordID;
        /// <summary>
        /// Cost and RCpc are double, while impressions, clicks and RCtr are long, so RCtr carries
        /// no fraction.
        /// </summary>
        private double rCost;
        private long rImpression;
        private long rClick;
        private long rCtr;
        private double rCpc;

        /// <summary>
        /// Differs from the daily row's table name only in its text. Being static readonly, it is
        /// shared by all instances and cannot be reassigned.
        /// </summary>
        public static readonly string TableName = "sumqueryword";

        /// <summary>
        /// Every setter notifies with a literal name that must equal the property name, or bindings
        /// on it stop updating.
        /// </summary>
        public long ID { get { return this.id; } set { this.id = value; this.NotifyPropertyChanged("ID"); } }
        public DateTime RStartDate { get { return this.rStartDate; } set { this.rStartDate = value; this.NotifyPropertyChanged("RStartDate"); } }
        public DateTime REndDate { get { return this.rEndDate; } set { this.rEndDate = value; this.NotifyPropertyChanged("REndDate"); } }
        public string Queryword { get { return this.queryword; } set { this.queryword = value; this.NotifyPropertyChanged("Queryword"); } }
        public string Keyword { get { return this.keyword; } set { this.keyword = value; this.NotifyPropertyChanged("Keyword"); } }
        public long AccountID { get { return this.accountID; } set { this.accountID = value; this.NotifyPropertyChanged("AccountID"); } }
        public string AccountName { get { return this.accountName; } set { this.accountName = value; this.NotifyPropertyChanged("AccountName"); } }
        public long PlanID { get { return this.planID; } set { this.planID = value; this.NotifyPropertyChanged("PlanID"); } }
        public string PlanName { get { return this.planName; } set { this.planName = value; this.NotifyPropertyChanged("PlanName"); } }
        public long GroupID { get { return this.groupID; } set { this.groupID = value; this.NotifyPropertyChanged("GroupID"); } }
        public string GroupName { get { return this.groupName; } set { this.groupName = value; this.NotifyPropertyChanged("GroupName"); } }
        public long IdeaID { get { return this.ideaID; } set { this.ideaID = value; this.NotifyPropertyChanged("IdeaID"); } }
        public string IdeaName { get { return this.ideaName; } set { this.ideaName = value; this.NotifyPropertyChanged("IdeaName"); } }
        public long KeywordID { get { return this.keywordID; } set { this.keywordID = value; this.NotifyPropertyChanged("KeywordID"); } }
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
        /// A direct cast requires the boxed value to be exactly a DateTime. A null throws
        /// NullReferenceException and DBNull throws InvalidCastException, so both range ends must
        /// be present.
        /// </summary>
        public virtual void SetRStartDate(Object value) { this.rStartDate = (DateTime)value; }
        public virtual void SetREndDate(Object value) { this.rEndDate = (DateTime)value; }
        public virtual void SetQueryword(Object value) { this.queryword = (string)value; }
        public virtual void SetKeyword(Object value) { this.keyword = (string)value; }
        /// <summary>
        /// Keys are unboxed, so a boxed int such as 42 throws InvalidCastException instead of
        /// becoming 42L.
        /// </summary>
        public virtual void SetAccountID(Object value) { this.accountID = (long)value; }
        public virtual void SetAccountName(Object value) { this.accountName = (string)value; }
        public virtual void SetPlanID(Object value) { this.planID = (long)value; }
        public virtual void SetPlanName(Object value) { this.planName = (string)value; }
        public virtual void SetGroupID(Object value) { this.groupID = (long)value; }
        public virtual void SetGroupName(Object value) { this.groupName = (string)value; }
        public virtual void SetIdeaID(Object value) { this.ideaID = (long)value; }
        public virtual void SetIdeaName(Object value) { this.ideaName = (string)value; }
        public virtual void SetKeywordID(Object value) { this.keywordID = (long)value; }
        /// <summary>
        /// Only these five setters accept other boxed numeric types; what they do with null or
        /// DBNull depends on MyConvert.
        /// </summary>
        public virtual void SetRCost(Object value) { this.rCost = MyConvert.ToDouble(value); }
        public virtual void SetRImpression(Object value) { this.rImpression = MyConvert.ToLong(value); }
        public virtual void SetRClick(Object value) { this.rClick = MyConvert.ToLong(value); }
        public virtual void SetRCtr(Object value) { this.rCtr = MyConvert.ToLong(value); }
        public virtual void SetRCpc(Object value) { this.rCpc = MyConvert.ToDouble(value); }

        /// <summary>
        /// Virtual like the setters, so a subclass can override field access without affecting the
        /// properties, which are not virtual.
        /// </summary>
        public virtual long GetID() { return this.id; }
        public virtual DateTime GetRStartDate() { return this.rStartDate; }
        public virtual DateTime GetREndDate() { return this.rEndDate; }
        public virtual string GetQueryword() { return this.queryword; }
        public virtual string GetKeyword() { return this.keyword; }
        public virtual long GetAccountID() { return this.accountID; }
        public virtual string GetAccountName() { return this.accountName; }
        public virtual long GetPlanID() { return this.planID; }
        public virtual string GetPlanName() { return this.planName; }
        public virtual long GetGroupID() { return this.groupID; }
        public virtual string GetGroupName() { return this.groupName; }
        public virtual long GetIdeaID() { return this.ideaID; }
        public virtual string GetIdeaName() { return this.ideaName; }
        public virtual long GetKeywordID() { return this.keywordID; }
        public virtual double GetRCost() { return this.rCost; }
        public virtual long GetRImpression() { return this.rImpression; }
        public virtual long GetRClick() { return this.rClick; }
        public virtual long GetRCtr() { return this.rCtr; }
        public virtual double GetRCpc() { return this.rCpc; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public, so outside code can raise a notification for any name; with no subscribers the
        /// call does nothing.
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
            // Every field but the key returns to its default and no listener is told, so bound
            // views keep the old figures until a property is set.
            this.rStartDate = new DateTime();
            this.rEndDate = new DateTime();
            this.queryword = null;
            this.keyword = null;
            this.accountID = 0;
            this.accountName = null;
            this.planID = 0;
            this.planName = null;
            this.groupID = 0;
            this.groupName = null;
            this.ideaID = 0;
            this.ideaName = null;
            this.keywordID = 0;
            this.rCost = 0;
            this.rImpression = 0;
            this.rClick = 0;
            this.rCtr = 0;
            this.rCpc = 0;
        }

        /// <summary>
        /// Copies every value, the key too, through the property setters. A null model changes nothing.
        /// </summary>
        public void Copy(MSumQueryword model)
        {
            if (model != null)
            {
                // The key first, then both range ends and the rest in field order, for nineteen
                // notifications. Each handler runs before the next value is copied.
                this.ID = model.ID;
                this.RStartDate = model.RStartDate;
                this.REndDate = model.REndDate;
                this.Queryword = model.Queryword;
                this.Keyword = model.Keyword;
                this.AccountID = model.AccountID;
                this.AccountName = model.AccountName;
                this.PlanID = model.PlanID;
                this.PlanName = model.PlanName;
                this.GroupID = model.GroupID;
                this.GroupName = model.GroupName;
                this.IdeaID = model.IdeaID;
                this.IdeaName = model.IdeaName;
                this.KeywordID = model.KeywordID;
                this.RCost = model.RCost;
                this.RImpression = model.RImpression;
                this.RClick = model.RClick;
                this.RCtr = model.RCtr;
                this.RCpc = model.RCpc;
            }
        }

        /// <summary>
        /// Starts with every field at its default, the same state Create leaves apart from the key.
        /// </summary>
        public MSumQueryword()
        {
        }
    }
}
