/*
 * Holds one row of a per-idea report table, named by TableName, with account, plan, group and idea
 * identifiers and names plus a date and cost, impression, click and rate figures. Each value has
 * two access paths: the public properties, whose setters raise PropertyChanged with the property's
 * name for listeners, and the virtual Set and Get method pairs, which read and write the fields
 * directly and raise nothing. Create clears every field except the ID back to defaults without
 * notification. Copy pulls all fifteen values from another instance through the properties, so
 * listeners hear each one.
 */
namespace Report.Model.ReportDB
{
    using System;
    using Pro.Common;
    using System.ComponentModel;
    /// <summary>
    /// Implements INotifyPropertyChanged so binding code can observe changes made through the
    /// properties; values written through the Set methods or Create are not observed.
    /// </summary>
    public class MIdeaRpt : INotifyPropertyChanged
    {
        /// <summary>
        /// Row identifier; the only field Create leaves untouched, and the first value Copy carries
        /// over.
        /// </summary>
        private long id;
        private long ideaID;
        private long accountID;
        private long planID;
        /// <summary>
        /// Display names kept beside their ids as plain strings; nothing here ties a name to its
        /// id, and Create sets each name to null.
        /// </summary>
        private string accountName;
        private string ideaTitle;
        private string planName;
        private long groupID;
        private string groupName;
        /// <summary>
        /// Report date; its default is DateTime.MinValue, which Create restores.
        /// </summary>
        private DateTime rDate;
        /// <summary>
        /// Cost and the per-click figure are doubles, while impressions, clicks and the rate field
        /// are whole numbers, so the Set methods for the long fields need a boxed long.
        /// </summary>
        private double rCost;
        private long rImpression;
        private long rClick;
        private double rCpc;
        private long rCtr;
        /// <summary>
        /// Static and readonly, so every instance shares one table name and it cannot be reassigned
        /// once the type is initialized.
        /// </summary>
        public static readonly string TableName = "idearpt";

        /// <summary>
        /// Each property setter stores the value first and then raises PropertyChanged with the
        /// literal property name; if a property is renamed, its string must change too, or
        /// listeners receive a name that matches no property.
        /// </summary>
        public long ID { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.id; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.id = value; this.NotifyPropertyChanged("ID"); } }

        public long IdeaID { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.ideaID; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.ideaID = value; this.NotifyPropertyChanged("IdeaID"); } }

        public long AccountID { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.accountID; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.accountID = value; this.NotifyPropertyChanged("AccountID"); } }

        public string AccountName { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.accountName; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.accountName = value; this.NotifyPropertyChanged("AccountName"); } }

        public long PlanID { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.planID; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.planID = value; this.NotifyPropertyChanged("PlanID"); } }
        public string PlanName { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.planName; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.planName = value; this.NotifyPropertyChanged("PlanName"); } }
        public string IdeaTitle { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.ideaTitle; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.ideaTitle = value; this.NotifyPropertyChanged("IdeaTitle"); } }

        public long GroupID { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.groupID; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.groupID = value; this.NotifyPropertyChanged("GroupID"); } }
        public string GroupName { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.groupName; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.groupName = value; this.NotifyPropertyChanged("GroupName"); } }

        /// <summary>
        /// Setting a property to the value it already holds still raises the event, since no setter
        /// compares the old and new values.
        /// </summary>
        public DateTime RDate { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.rDate; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.rDate = value; this.NotifyPropertyChanged("RDate"); } }
        public double RCost { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.rCost; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.rCost = value; this.NotifyPropertyChanged("RCost"); } }
        public long RImpression { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.rImpression; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.rImpression = value; this.NotifyPropertyChanged("RImpression"); } }
        public long RClick { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.rClick; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.rClick = value; this.NotifyPropertyChanged("RClick"); } }
        public double RCpc { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.rCpc; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.rCpc = value; this.NotifyPropertyChanged("RCpc"); } }
        public long RCtr { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.rCtr; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.rCtr = value; this.NotifyPropertyChanged("RCtr"); } }

        /// <summary>
        /// The Set methods bypass the properties: they write the field without raising
        /// PropertyChanged, which suits bulk loading where no listener needs telling. Each one
        /// unboxes its argument with a cast, so the boxed type must match exactly; an int boxed for
        /// SetID throws InvalidCastException, and null throws NullReferenceException for the
        /// value-typed fields.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void SetID(Object value) { this.id = (long)value; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void SetAccountID(Object value) { this.accountID = (long)value; }
        /// <summary>
        /// String setters accept null, which clears the name; any other non-string object throws
        /// InvalidCastException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void SetAccountName(Object value) { this.accountName = (string)value; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void SetIdeaID(Object value) { this.ideaID = (long)value; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void SetIdeaTitle(Object value) { this.ideaTitle = (string)value; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void SetPlanID(Object value) { this.planID = (long)value; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void SetPlanName(Object value) { this.planName = (string)value; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void SetGroupID(Object value) { this.groupID = (long)value; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void SetGroupName(Object value) { this.groupName = (string)value; }
        /// <summary>
        /// Requires a boxed DateTime; null or a date held as a string is rejected by the cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void SetRDate(Object value) { this.rDate = (DateTime)value; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void SetRCost(Object value) { this.rCost = (double)value; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void SetRImpression(Object value) { this.rImpression = (long)value; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void SetRClick(Object value) { this.rClick = (long)value; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void SetRCpc(Object value) { this.rCpc = MyConvert.ToDouble(value); }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void SetRCtr(Object value) { this.rCtr = (long)value; }

        /// <summary>
        /// The Get methods return the same fields the properties read, so either path sees values
        /// written by the other.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual long GetID() { return this.id; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual long GetAccountID() { return this.accountID; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual string GetAccountName() { return this.accountName; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual long GetIdeaID() { return this.ideaID; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual string GetIdeaTitle() { return this.ideaTitle; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual long GetPlanID() { return this.planID; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual string GetPlanName() { return this.planName; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual long GetGroupID() { return this.groupID; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual string GetGroupName() { return this.groupName; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual DateTime GetRDate() { return this.rDate; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual double GetRCost() { return this.rCost; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual long GetRImpression() { return this.rImpression; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual long GetRClick() { return this.rClick; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual double GetRCpc() { return this.rCpc; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual long GetRCtr() { return this.rCtr; }

        /// <summary>
        /// Raised only by the property setters and, through them, by Copy; Create and the Set
        /// methods never raise it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void NotifyPropertyChanged(string info)
        {
            // With no subscribers the event field is null, so this check turns notification into a
            // no-op instead of a NullReferenceException.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Resets the row to empty defaults: zero for numbers, null for names and DateTime.MinValue
        /// for the date. The ID is kept, and because the fields are written directly no
        /// PropertyChanged is raised, so bound views keep showing the old values until something
        /// else notifies them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Create()
        {
            this.accountID = 0;
            this.accountName = null;
            this.ideaID = 0;
            this.ideaTitle = null;
            this.planID = 0;
            this.planName = null;
            this.groupID = 0;
            this.groupName = null;
            this.rDate = new DateTime();
            this.rCost = 0;
            this.rImpression = 0;
            this.rClick = 0;
            this.rCpc = 0;
            this.rCtr = 0;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Copy(MIdeaRpt model)
        {

            // A null source leaves this instance unchanged rather than throwing.
            if (model != null)
            {
                // Assigning through the properties raises one PropertyChanged per value, fifteen
                // in all, even for values that already match; ID is copied here although Create
                // never resets it.
                this.ID = model.ID;
                this.AccountID = model.AccountID;
                this.AccountName = model.AccountName;
                this.IdeaID = model.IdeaID;
                this.IdeaTitle = model.IdeaTitle;
                this.PlanID = model.PlanID;
                this.PlanName = model.PlanName;
                this.GroupID = model.GroupID;
                this.GroupName = model.GroupName;
                this.RDate = model.RDate;
                this.RCost = model.RCost;
                this.RImpression = model.RImpression;
                this.RClick = model.RClick;
                this.RCpc = model.RCpc;
                this.RCtr = model.RCtr;
            }
        }
        
    }
}
