/*
 * Holds one row of the reportfile table as a bindable object. The public properties store a value
 * and raise PropertyChanged with the property's name for bound views. The Set methods store a raw
 * database value without notification, and the Get methods read the fields back, so loading and
 * saving can go field by field. Create clears a model for reuse while keeping its key, and Copy
 * makes this instance take over every value of another through the notifying properties.
 */
namespace Report.Model.MReportClient
{
    using System;
    using System.ComponentModel;
    /// <summary>
    /// One generated report file, keyed by FileUuid.
    /// </summary>
    public class MReportFile : INotifyPropertyChanged
    {
        /// <summary>
        /// These are the backing fields. The properties, the Set and Get methods, Create and Copy
        /// all read or write these same fields.
        /// </summary>
        private long accountID;
        private string accountName;
        private string fileUuid;
        private string fileName;
        private string fileExtension;
        private int fileStatus;
        private DateTime fileCreateTime;
        private int reportType;
        private DateTime reportStartDate;
        private DateTime reportEndDate;
        private string reportDetails;
        private string remark;

        /// <summary>
        /// Name of the database table these rows belong to.
        /// </summary>
        public static readonly string TableName = "reportfile";

        /// <summary>
        /// There is no equality check, so every assignment raises PropertyChanged, even when the
        /// value is unchanged.
        /// </summary>
        public long AccountID { get { return this.accountID; } set { this.accountID = value; this.NotifyPropertyChanged("AccountID"); } }
        public string AccountName { get { return this.accountName; } set { this.accountName = value; this.NotifyPropertyChanged("AccountName"); } }
        public string FileUuid { get { return this.fileUuid; } set { this.fileUuid = value; this.NotifyPropertyChanged("FileUuid"); } }
        public string FileName { get { return this.fileName; } set { this.fileName = value; this.NotifyPropertyChanged("FileName"); } }
        public string FileExtension { get { return this.fileExtension; } set { this.fileExtension = value; this.NotifyPropertyChanged("FileExtension"); } }
        public int FileStatus { get { return this.fileStatus; } set { this.fileStatus = value; this.NotifyPropertyChanged("FileStatus"); } }
        public DateTime FileCreateTime { get { return this.fileCreateTime; } set { this.fileCreateTime = value; this.NotifyPropertyChanged("FileCreateTime"); } }
        public int ReportType { get { return this.reportType; } set { this.reportType = value; this.NotifyPropertyChanged("ReportType"); } }
        public DateTime ReportStartDate { get { return this.reportStartDate; } set { this.reportStartDate = value; this.NotifyPropertyChanged("ReportStartDate"); } }
        public DateTime ReportEndDate { get { return this.reportEndDate; } set { this.reportEndDate = value; this.NotifyPropertyChanged("ReportEndDate"); } }
        public string ReportDetails { get { return this.reportDetails; } set { this.reportDetails = value; this.NotifyPropertyChanged("ReportDetails"); } }
        public string Remark { get { return this.remark; } set { this.remark = value; this.NotifyPropertyChanged("Remark"); } }

        /// <summary>
        /// Field setters for row loading, raising no change notification. Keys, names and dates
        /// are unboxed directly; the int codes go through Convert, since SQLite reads them as long.
        /// </summary>
        public virtual void SetAccountID(Object value) { this.accountID = (long)value; }
        /// <summary>
        /// The value must be a string or null; any other type, DBNull included, throws
        /// InvalidCastException.
        /// </summary>
        public virtual void SetAccountName(Object value) { this.accountName = (string)value; }
        public virtual void SetFileUuid(Object value) { this.fileUuid = (string)value; }
        public virtual void SetFileName(Object value) { this.fileName = (string)value; }
        public virtual void SetFileExtension(Object value) { this.fileExtension = (string)value; }
        /// <summary>
        /// Convert turns a long 2 into the int 2 and a null into 0. A value outside the int range
        /// throws OverflowException.
        /// </summary>
        public virtual void SetFileStatus(Object value) { this.fileStatus = Convert.ToInt32(value); }
        /// <summary>
        /// Unboxing needs a boxed DateTime: null throws NullReferenceException and any other type
        /// throws InvalidCastException.
        /// </summary>
        public virtual void SetFileCreateTime(Object value) { this.fileCreateTime = (DateTime)value; }
        public virtual void SetReportType(Object value) { this.reportType = Convert.ToInt32(value); }
        public virtual void SetReportStartDate(Object value) { this.reportStartDate = (DateTime)value; }
        public virtual void SetReportEndDate(Object value) { this.reportEndDate = (DateTime)value; }
        public virtual void SetReportDetails(Object value) { this.reportDetails = (string)value; }
        public virtual void SetRemark(Object value) { this.remark = (string)value; }

        /// <summary>
        /// The Get methods return the fields as stored, which are the same values the property
        /// getters give.
        /// </summary>
        public virtual long GetAccountID() { return this.accountID; }
        public virtual string GetAccountName() { return this.accountName; }
        public virtual string GetFileUuid() { return this.fileUuid; }
        public virtual string GetFileName() { return this.fileName; }
        public virtual string GetFileExtension() { return this.fileExtension; }
        public virtual int GetFileStatus() { return this.fileStatus; }
        public virtual DateTime GetFileCreateTime() { return this.fileCreateTime; }
        public virtual int GetReportType() { return this.reportType; }
        public virtual DateTime GetReportStartDate() { return this.reportStartDate; }
        public virtual DateTime GetReportEndDate() { return this.reportEndDate; }
        public virtual string GetReportDetails() { return this.reportDetails; }
        public virtual string GetRemark() { return this.remark; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This is public so that subclasses such as VReportFileNew can raise their own property
        /// names. With no subscriber, nothing happens.
        /// </summary>
        public void NotifyPropertyChanged(string info)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Resets every field but fileUuid, without notification.
        /// </summary>
        public void Create()
        {
            // Numbers return to 0, strings to null and dates to DateTime.MinValue. No
            // PropertyChanged is raised, so bound views are not told of the change.
            this.accountID = 0;
            this.accountName = null;
            this.fileName = null;
            this.fileExtension = null;
            this.fileStatus = 0;
            this.fileCreateTime = new DateTime();
            this.reportType = 0;
            this.reportStartDate = new DateTime();
            this.reportEndDate = new DateTime();
            this.reportDetails = null;
            this.remark = null;
        }

        /// <summary>
        /// Copies every value, the key too, through the property setters. A null model changes nothing.
        /// </summary>
        public void Copy(MReportFile model)
        {
            // Every property raises its own PropertyChanged, changed or not, which makes twelve
            // events in all.
            if (model != null)
            {
                this.AccountID = model.AccountID;
                this.AccountName = model.AccountName;
                // The key is taken over too, so afterwards this instance names the same file as
                // model.
                this.FileUuid = model.FileUuid;
                this.FileName = model.FileName;
                this.FileExtension = model.FileExtension;
                this.FileStatus = model.FileStatus;
                this.FileCreateTime = model.FileCreateTime;
                this.ReportType = model.ReportType;
                this.ReportStartDate = model.ReportStartDate;
                this.ReportEndDate = model.ReportEndDate;
                this.ReportDetails = model.ReportDetails;
                this.Remark = model.Remark;
            }
        }

        /// <summary>
        /// A new row starts with zero numbers, null strings and DateTime.MinValue dates until it is
        /// set or loaded.
        /// </summary>
        public MReportFile()
        {
        }
    }
}
