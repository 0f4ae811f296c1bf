/*
 * Holds one sublink's figures for one day, together with its account, plan and group. Every value
 * is read and written only through properties that raise PropertyChanged after each assignment.
 * Unlike the other report rows in this document, it has no Set or Get methods, no Create and no
 * table name, so any change to it notifies. Copy fills it from another instance of the same type.
 */
namespace Report.Model.ReportDB
{
    using System;
    using System.ComponentModel;
    /// <summary>
    /// One day of one sublink's figures.
    /// </summary>
    public class MSublinkRpt : INotifyPropertyChanged
    {
        /// <summary>
        /// No constructor is declared, so a new instance starts with the key and counts at zero,
        /// names null and the date at DateTime.MinValue.
        /// </summary>
        private long id;
        private long accountID;
        private string accountName;
        private long sublinkID;
        private string sublinkDes;
        private long planID;
        private string planName;
        private long groupID;
        private string groupName;
        private DateTime rDate;
        private double rCost;
        private long rImpression;
        private long rClick;
        private long rCtr;
        /// <summary>
        /// RCtr is long like the counts, while cost and RCpc are double.
        /// </summary>
        private double rCpc;

        /// <summary>
        /// Each setter notifies even when the value is unchanged, and the name literal must match
        /// the property name for bindings to refresh.
        /// </summary>
        public long ID { get { return this.id; } set { this.id = value; this.NotifyPropertyChanged("ID"); } }
        public long AccountID { get { return this.accountID; } set { this.accountID = value; this.NotifyPropertyChanged("AccountID"); } }
        public string AccountName { get { return this.accountName; } set { this.accountName = value; this.NotifyPropertyChanged("AccountName"); } }
        public long SublinkID { get { return this.sublinkID; } set { this.sublinkID = value; this.NotifyPropertyChanged("SublinkID"); } }
        public string SublinkDes { get { return this.sublinkDes; } set { this.sublinkDes = value; this.NotifyPropertyChanged("SublinkDes"); } }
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

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged synchronously with this instance as sender; with no handlers it
        /// does nothing.
        /// </summary>
        public void NotifyPropertyChanged(string info)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Copies every value, the key too, through the property setters. A null model changes nothing.
        /// </summary>
        public void Copy(MSublinkRpt model)
        {
            if (model != null)
            {
                // Gives fifteen notifications, key first and the date after the group name.
                // Handlers run during the copy, so they can observe a row that is only partly
                // copied.
                this.ID = model.ID;
                this.AccountID = model.AccountID;
                this.AccountName = model.AccountName;
                this.SublinkID = model.SublinkID;
                this.SublinkDes = model.SublinkDes;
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
    }
}
