/*
 * Holds one row of the reporttask table as a bindable object, with the same shape as the report
 * file model. It has notifying properties for views, Set methods that store loaded database values
 * silently, and Get methods that read the fields. Create clears everything but the key, and Copy
 * takes over another task's values. The string constants name the table's columns for callers.
 */
namespace Report.Model.MReportClient
{
    using System;
    using System.ComponentModel;
    /// <summary>
    /// One report-generation task, keyed by TaskUuid.
    /// </summary>
    public class MReportTask : INotifyPropertyChanged
    {
        /// <summary>
        /// These backing fields are shared by the properties and by the Set, Get, Create and Copy
        /// methods.
        /// </summary>
        private long accountID;
        private string taskUuid;
        private int taskStatus;
        private DateTime taskCreateTime;
        private string fileName;
        private string fileExtension;
        private DateTime reportStartDate;
        private DateTime reportEndDate;
        private string reportDetails;
        private string remark;

        /// <summary>
        /// Table the task rows are stored in.
        /// </summary>
        public static readonly string TableName = "reporttask";

        /// <summary>
        /// Column names; callers use both spellings for the TaskUuid column.
        /// </summary>
        public const string TaskUuid_C = "TaskUuid";
        public const string Column_TaskUuid = "TaskUuid";
        /// <summary>
        /// The TaskStatus and Remark column names match the property names.
        /// </summary>
        public const string Column_TaskStatus = "TaskStatus";
        public const string Column_Remark = "Remark";

        public long AccountID { get { return this.accountID; } set { this.accountID = value; this.NotifyPropertyChanged("AccountID"); } }
        /// <summary>
        /// Each setter raises PropertyChanged with the property's name on every assignment, even
        /// when the value is unchanged.
        /// </summary>
        public string TaskUuid { get { return this.taskUuid; } set { this.taskUuid = value; this.NotifyPropertyChanged("TaskUuid"); } }
        public int TaskStatus { get { return this.taskStatus; } set { this.taskStatus = value; this.NotifyPropertyChanged("TaskStatus"); } }
        public DateTime TaskCreateTime { get { return this.taskCreateTime; } set { this.taskCreateTime = value; this.NotifyPropertyChanged("TaskCreateTime"); } }
        public string FileName { get { return this.fileName; } set { this.fileName = value; this.NotifyPropertyChanged("FileName"); } }
        public string FileExtension { get { return this.fileExtension; } set { this.fileExtension = value; this.NotifyPropertyChanged("FileExtension"); } }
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
        /// Expects a string or null; any other type, DBNull included, throws InvalidCastException.
        /// </summary>
        public virtual void SetTaskUuid(Object value) { this.taskUuid = (string)value; }
        /// <summary>
        /// Convert.ToInt32 takes a long status of 1 as 1 and null as 0. A long beyond the int range
        /// throws OverflowException.
        /// </summary>
        public virtual void SetTaskStatus(Object value) { this.taskStatus = Convert.ToInt32(value); }
        /// <summary>
        /// A boxed DateTime is required: null throws NullReferenceException and any other type
        /// throws InvalidCastException.
        /// </summary>
        public virtual void SetTaskCreateTime(Object value) { this.taskCreateTime = (DateTime)value; }
        public virtual void SetFileName(Object value) { this.fileName = (string)value; }
        public virtual void SetFileExtension(Object value) { this.fileExtension = (string)value; }
        public virtual void SetReportStartDate(Object value) { this.reportStartDate = (DateTime)value; }
        public virtual void SetReportEndDate(Object value) { this.reportEndDate = (DateTime)value; }
        public virtual void SetReportDetails(Object value) { this.reportDetails = (string)value; }
        public virtual void SetRemark(Object value) { this.remark = (string)value; }

        /// <summary>
        /// These readers return the stored fields, the same values the property getters give.
        /// </summary>
        public virtual long GetAccountID() { return this.accountID; }
        public virtual string GetTaskUuid() { return this.taskUuid; }
        public virtual int GetTaskStatus() { return this.taskStatus; }
        public virtual DateTime GetTaskCreateTime() { return this.taskCreateTime; }
        public virtual string GetFileName() { return this.fileName; }
        public virtual string GetFileExtension() { return this.fileExtension; }
        public virtual DateTime GetReportStartDate() { return this.reportStartDate; }
        public virtual DateTime GetReportEndDate() { return this.reportEndDate; }
        public virtual string GetReportDetails() { return this.reportDetails; }
        public virtual string GetRemark() { return this.remark; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when there is a subscriber; otherwise it does nothing.
        /// </summary>
        public void NotifyPropertyChanged(string info)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Resets every field but taskUuid, without notification.
        /// </summary>
        public void Create()
        {
            // The status returns to 0, strings to null and dates to DateTime.MinValue. Nothing is
            // notified, so views bound to this task are not told.
            this.accountID = 0;
            this.taskStatus = 0;
            this.taskCreateTime = new DateTime();
            this.fileName = null;
            this.fileExtension = null;
            this.reportStartDate = new DateTime();
            this.reportEndDate = new DateTime();
            this.reportDetails = null;
            this.remark = null;
        }

        /// <summary>
        /// Copies every value, the key too, through the property setters. A null model changes nothing.
        /// </summary>
        public void Copy(MReportTask model)
        {
            // Goes through the properties, so ten PropertyChanged events fire, one per property,
            // whether or not a value differs.
            if (model != null)
            {
                this.AccountID = model.AccountID;
                // TaskUuid is copied as well, so both instances then carry the same key.
                this.TaskUuid = model.TaskUuid;
                this.TaskStatus = model.TaskStatus;
                this.TaskCreateTime = model.TaskCreateTime;
                this.FileName = model.FileName;
                this.FileExtension = model.FileExtension;
                this.ReportStartDate = model.ReportStartDate;
                this.ReportEndDate = model.ReportEndDate;
                this.ReportDetails = model.ReportDetails;
                this.Remark = model.Remark;
            }
        }

        /// <summary>
        /// Fields start at their defaults: 0, null and DateTime.MinValue.
        /// </summary>
        public MReportTask()
        {
        }
    }
}
