/*
 * Holds plain data carriers for the report feature: an email message description, a report task
 * record with a status callback, a uniform result wrapper and one bindable daily report row.
 * MEmail can be duplicated through Copy. MReportDay raises PropertyChanged from its public setters
 * so bound views refresh, while its Set/Get methods and Create touch the backing fields silently.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Report.Model.CommonEnum;

namespace Report.Model {
    /// <summary>
    /// 邮件
    /// </summary>
    public class MEmail {

        public List<string> Attachments;

        public List<string> CCMails;

        public List<string> BCMails;

        public List<string> ToMails;

        public string Boday {
            get; set;
        }

        public bool IsBodyHtml {
            get; set;
        }

        public bool IsEnableSsl {
            get; set;
        }

        public string SendEmailAddr {
            get; set;
        }

        public string SendEmailPassword {
            get; set;
        }

        public string SendHost {
            get; set;
        }

        public string SendManTitle {
            get; set;
        }

        public int SendPort {
            get; set;
        }

        public string Subject {
            get; set;
        }

        /// <summary>
        /// The four address and attachment lists start empty rather than null, so callers can add
        /// to them right away.
        /// </summary>
        public MEmail() {
            Attachments = new List<string>();
            CCMails = new List<string>();
            BCMails = new List<string>();
            ToMails = new List<string>();
        }

        /// <summary>
        /// Produces an independent message: scalar settings and the To, CC and BCC addresses are
        /// copied into the new instance's own lists, so later edits to one instance's lists do not
        /// reach the other. Attachments are not copied, so the returned message starts with an
        /// empty attachment list.
        /// </summary>
        public MEmail Copy() {
            var instance = new MEmail() {
                SendEmailAddr = this.SendEmailAddr,
                SendEmailPassword = this.SendEmailPassword,
                SendManTitle = this.SendManTitle,
            };
            instance.ToMails.AddRange(this.ToMails);
            instance.CCMails.AddRange(this.CCMails);
            instance.BCMails.AddRange(this.BCMails);

            instance.SendHost = this.SendHost;
            instance.Subject = this.Subject;
            instance.Boday = this.Boday;
            instance.IsBodyHtml = this.IsBodyHtml;
            instance.SendPort = this.SendPort;
            instance.IsEnableSsl = this.IsEnableSsl;

            return instance;
        }
    }

    /// <summary>
    /// 报告任务
    /// </summary>
    public class TaskMate {
        public ReportType TaskReportType;

        public object TaskReportConfig;

        public bool TaskCancel;

        public bool TaskIsSucc;

        /// <summary>
        /// New tasks start with empty Uuid and remark strings instead of null, and TaskState
        /// defaults to Pause.
        /// </summary>
        public string TaskUuid = "";

        public long TaskAccountID;

        public ReportTaskState TaskState = ReportTaskState.Pause;

        public string TaskRemark = "";

        public Action<TaskMate> TaskStatusCallback;

        public MReportClient.MReportFile ReportFileInfo = new MReportClient.MReportFile();
    }

    /// <summary>
    /// 全局统一返回数据
    /// </summary>
    public class ActionResult {
        public string Data;

        /// <summary>
        /// Defaults to an empty string, so a result that never set it yields "" here while Data
        /// stays null.
        /// </summary>
        public string ErrorMessage = "";

        public ResultStatus Status;
    }

    /// <summary>
    /// 账户每日数据 表
    /// </summary>
    public class MReportDay : INotifyPropertyChanged {
        #region 属性

        private long _RType;
        /// <summary>
        /// 报表类型
        /// </summary>
        public long RType {
            get { return _RType; }
            // Every assignment raises PropertyChanged, even when the new value equals the old one;
            // the other two setters follow the same pattern.
            set {
                _RType = value;
                NotifyPropertyChanged("RType");
            }
        }

        private DateTime _RDateTime;
        /// <summary>
        /// 日期
        /// </summary>
        public DateTime RDateTime {
            get { return _RDateTime; }
            set {
                _RDateTime = value;
                NotifyPropertyChanged("RDateTime");
            }
        }

        private long _DeviceType;
        /// <summary>
        /// 设备类型
        /// </summary>
        public long DeviceType {
            get { return _DeviceType; }
            set {
                _DeviceType = value;
                NotifyPropertyChanged("DeviceType");
            }
        }

        #endregion

        #region 测试属性与get/set方法对象放置
        /// <summary>
        /// The value must be a boxed long, because unboxing a boxed int or any other type throws
        /// InvalidCastException. These setters write the field directly and raise no
        /// PropertyChanged, so bound views are not refreshed.
        /// </summary>
        public virtual void SetRType(object value) {
            this._RType = (long)value;
        }

        public virtual void SetRDateTime(object value) {
            this._RDateTime = (DateTime)value;
        }

        public virtual void SetDeviceType(object value) {
            this._DeviceType = (long)value;
        }

        public virtual long GetRType() {
            return this._RType;
        }

        public virtual DateTime GetRDateTime() {
            return this._RDateTime;
        }

        public virtual long GetDeviceType() {
            return this._DeviceType;
        }
        #endregion

        #region 公共方法

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string info) {
            // With no subscribers the event field is null, and this check keeps the setters from
            // throwing.
            if(PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// 数据初始化
        /// </summary>
        public void Create() {
            // Resets all three fields to their defaults without notifying listeners, unlike Copy,
            // which goes through the properties.
            _RType = 0;
            _RDateTime = default(DateTime);
            _DeviceType = 0;
        }

        /// <summary>
        /// 对象数据拷贝
        /// </summary>
        /// <param name="model"></param>
        public void Copy(MReportDay model) {
            // A null source leaves this instance unchanged; otherwise each property is assigned in
            // turn, raising three PropertyChanged events.
            if(model != null) {
                RType = model.RType;
                RDateTime = model.RDateTime;
                DeviceType = model.DeviceType;
            }
        }
        #endregion

        #region 表名
        public static readonly string TableName = "MReportDay";
        #endregion
    }
}
