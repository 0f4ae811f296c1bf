/*
 * Collects an account, a date range and a file type, records an export task and its report file,
 * then runs the export as a background command while the window hides. Construction sets
 * date-picker limits, the file-type label and the default date radio from the permission config,
 * and InitData fills the account list and selects the saved account. Choosing an account sets the
 * database key and a default report name. btn_export_Click validates the range and login, inserts
 * the task and file rows, and hands a TaskMate to RestartCommand. task_work builds the file on the
 * command, task_complete releases the static single-export flag, and Window_Closing decides
 * whether closing completes or cancels the command.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Pro.Common;
using Jwsem.MainSDK.Models;
using Report.Bll;
using Report.Bll.BLLManager;
using Report.Bll.BReportClient;
using Report.Bll.BReportFactory.OptimizeReport;
using Report.Bll.ReportDB;
using Report.ExControls.Windows;
using Report.Model;
using Report.Model.Command;
using Report.Model.Common;
using Report.Model.CommEnum;
using Report.Model.CommonEnum;
using Report.Model.Config;
using Report.Model.MReportClient;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using Report.MainReport.Controls;
using Report.MainReport.Log;
using Report.MainReport.Manage;
using Report.MainReport.Model;
using Report.MainReport.View;
using Report.MainReport.Utils;
using Jwsem.Tracking.model;
using Jwsem.Tracking;
using Jwsem.Tracking.interfaces;
using Report.ExControls.Controls.Date;

namespace Report.MainReport.Windows
{
    /// <summary>
    /// CreateReportWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CreateReportWindow : PopupWindow
    {
        #region 构造，析构

        public bool ReturnResu = false;

        private ObservableCollection<ResGetAccList> LMoudleAccountViewList = new ObservableCollection<ResGetAccList>();
        private ObservableCollection<MoudleAccountViewModel> LAccountSelectlist = new ObservableCollection<MoudleAccountViewModel>();
        /// <summary>
        /// Receives a copy of the task's ReportFileInfo after a successful Create, so callers
        /// holding the window can read the finished file's details.
        /// </summary>
        public VReportFileNew ReportStatus = null;

        /// <summary>
        /// Null until the first export starts. Window_Closing treats a null command as nothing to
        /// complete or cancel.
        /// </summary>
        private TaskCommand mCommand = null;

        /// <summary>
        /// Moves NotStart, then Start in RestartCommand, then End in task_work. Window_Closing
        /// branches on it, and task_work sets End before dispatching Close so closing does not
        /// prompt.
        /// </summary>
        public ETaskStatus mTaskStatus = ETaskStatus.NotStart;
        /// <summary>
        /// Null until task_work finishes. False for a cancelled or failed build, and passed to
        /// Complate when the window closes in the End state.
        /// </summary>
        public bool? mTaskResult = null;
        /// <summary>
        /// Optional. When set, its Grid_ImageADS is collapsed once an export has been recorded.
        /// </summary>
        public ReportListManage aMainControl = null;

        /// <summary>
        /// Set whenever an account is selected, and keyed by that account's ID for the ReportClient
        /// database. The inserts, the failure delete and the command's parameters all use it, so no
        /// export can run before a selection.
        /// </summary>
        private DBKey aDBKey = null;

        /// <summary>
        /// The account behind the current combo-box selection. btn_export_Click does nothing while
        /// it is null.
        /// </summary>
        private MoudleAccountViewModel selectMoudleAccountViewModel = null;
        private MoudleAccountViewModel aCurrentAccount = null;

        private FileExtension mFileExtension = FileExtension.xls;

        /// <summary>
        /// Backing delegate for ReportValueChanged. It is raised only from
        /// task_report_value_changed with non-null progress data.
        /// </summary>
        private Action<TaskCommand, double, double, object> repor_value_changed_event = null;
        /// <summary>
        /// The explicit accessors combine subscribers into the private field, which the window
        /// invokes directly.
        /// </summary>
        public event Action<TaskCommand, double, double, object> ReportValueChanged
        {
            add
            {
                repor_value_changed_event = (Action<TaskCommand, double, double, object>)Delegate.Combine(repor_value_changed_event, value);
            }
            remove
            {
                repor_value_changed_event = (Action<TaskCommand, double, double, object>)Delegate.Remove(repor_value_changed_event, value);
            }
        }

        /// <summary>
        /// Raised by task_work after a build that was not cancelled, with the command and its
        /// boolean result.
        /// </summary>
        private Action<TaskCommand, bool> add_file_finished_event = null;
        public event Action<TaskCommand, bool> ReportFinished
        {
            add
            {
                add_file_finished_event = (Action<TaskCommand, bool>)Delegate.Combine(add_file_finished_event, value);
            }
            remove
            {
                add_file_finished_event = (Action<TaskCommand, bool>)Delegate.Remove(add_file_finished_event, value);
            }
        }

        /// <summary>
        /// Raised by insertFileToContainer right after the report file row is stored, before the
        /// export starts, so a list can show the file as in progress.
        /// </summary>
        private Action<MReportFile> add_file_event = null;
        public event Action<MReportFile> AddFileEvent
        {
            add
            {
                add_file_event = (Action<MReportFile>)Delegate.Combine(add_file_event, value);
            }
            remove
            {
                add_file_event = (Action<MReportFile>)Delegate.Remove(add_file_event, value);
            }
        }

        /// <summary>
        /// Static, so it is shared by every instance of this window: only one export runs at a
        /// time. RestartCommand sets it and task_complete clears it in a finally block.
        /// </summary>
        private static volatile bool g_is_running = false;

        /// <summary>
        /// May be null. A null config allows every date type in CheckDataRange and leaves all date
        /// radios unchecked.
        /// </summary>
        private PermissionConfig mPermissionConfig = null;

        /// <summary>
        /// A report of the given file type for the account, with the date types the permission allows.
        /// </summary>
        public CreateReportWindow(MoudleAccountViewModel aAccount, FileExtension aFileExtension, PermissionConfig aPermissionConfig)
        {
            // The named controls exist only after InitializeComponent, so the handler hookup and
            // view setup must follow it. The account list itself is loaded later by InitData.
            InitializeComponent();
            aCurrentAccount = aAccount;
            mFileExtension = aFileExtension;
            mPermissionConfig = aPermissionConfig;
            ReportStatus = new VReportFileNew();
            cbAccount.SelectedItemChanged += cbAccount_SelectedItemChanged;
            initView();
            // Runs after initView so the default date radio is chosen once the pickers are ready.
            IsRadioButtonBInding();
        }
        #endregion

        #region 事件，属性

        /// <summary>
        /// Closing and reopening the popup shows it again even if it was already open.
        /// </summary>
        private void btn_tip_Click(object sender, RoutedEventArgs e)
        {
            pop.IsOpen = false;
            pop.IsOpen = true;
        }

        /// <summary>
        /// Starts as Custom, so the Custom permission governs CheckDataRange until a radio handler
        /// changes it.
        /// </summary>
        private EDateType mDateType = EDateType.Custom;
        private void radio_Button_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                string name = (sender as RadioButton).Name;

                // Radios are matched by control name. Any other name leaves mDateType unchanged,
                // and a sender that is not a RadioButton throws and is logged.
                switch (name)
                {
                    case "RadioButton_Month":
                        mDateType = EDateType.Month;
                        break;

                    case "RadioButton_Week":
                        mDateType = EDateType.Week;
                        break;

                    case "RadioButton_Custom":
                        mDateType = EDateType.Custom;
                        break;
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        private void btn_cancel_Click(object sender, RoutedEventArgs e)
        {
            // Dispatches Close synchronously, which runs Window_Closing and so completes or
            // cancels any command.
            CloseOnDispatcher();
        }

        /// <summary>
        /// Lets the window close freely when no export was created. Otherwise the close is allowed
        /// only once the command is completed, or cancelled by the user.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (mCommand == null)
                return;

            switch (mTaskStatus)
            {
                // A command that never started is completed as failed so its listeners are
                // released.
                case ETaskStatus.NotStart:
                    mCommand.Complate(false, null);
                    break;

                case ETaskStatus.Start:
                    // While the build runs, the user must confirm. A declined prompt or an already
                    // cancelled command keeps the window open.
                    if (!mCommand.IsCancel)
                    {
                        if (MessageDialog.Show("报表正在导出，确定要取消吗？", "提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            // The build may have finished while the dialog was open. In that case
                            // the stored result completes it and the close goes ahead.
                            if (mTaskStatus == ETaskStatus.End)
                            {
                                mCommand.Complate(mTaskResult, null);
                            }
                            else
                            {
                                // The window stays open and the command is asked to cancel.
                                // task_work then ends and closes the window itself.
                                e.Cancel = true;
                                mCommand.Cancel();
                            }
                        }
                        else
                        {
                            e.Cancel = true;
                        }
                    }
                    else
                    {
                        e.Cancel = true;
                    }
                    break;

                // A finished build is completed with its stored result. This is the path taken
                // when task_work dispatches Close_W.
                case ETaskStatus.End:
                    mCommand.Complate(mTaskResult, null);
                    break;
            }
        }

        #endregion

        #region 方法

        private void initView()
        {
            iniDatePicker();
            iniLabelFileType();
        }

        private void iniLabelFileType()
        {
            Label_FileType.Content = mFileExtension.ToString();
        }

        private void iniDatePicker()
        {
            // Caps every picker at today so no future range can be chosen.
            DatePicker_Month.EndDate = DateTime.Now;
            DatePicker_Week.EndDate = DateTime.Now;
            DatePicker_Custom.EndDate = DateTime.Now;
        }

        private void cbAccount_SelectedItemChanged(long selectID)
        {
            if (cbAccount.SelectedItem != null)
            {
                // First throws InvalidOperationException if no loaded view model has the selected
                // ID. The handler's selectID argument is not used.
                selectMoudleAccountViewModel = LAccountSelectlist.First(d => d.VAccountID == cbAccount.SelectedItem.AccounID);
                // Every task and file row for this export goes to the ReportClient database of the
                // selected account.
                aDBKey = new DBKey() { DBType = EDBType.ReportClient, Key = selectMoudleAccountViewModel.VAccountID.ToString() };
            }

            iniTaskName();
        }

        private void iniTaskName()
        {
            if (selectMoudleAccountViewModel != null)
            {
                // The default name is the account name, a hyphen and today's date as eight digits
                // in yyyyMMdd form.
                TextBox_ReportName.Text = selectMoudleAccountViewModel.VAccountName + "-" + DateTime.Now.ToString("yyyyMMdd");
            }
        }

        #region 任务

        /// <summary>
        /// The aDBKey parameter shadows the field of the same name. task_work receives it as
        /// parameter[0] and the TaskMate as parameter[1].
        /// </summary>
        private void RestartCommand(DBKey aDBKey, TaskMate aMate)
        {
            mCommand = CommandManager.CreateCommand(aDBKey, "报告导出任务", task_work, ETaskType.File, false);
            mCommand.CancelEvent += task_cancel;
            mCommand.CompleteEvent += task_complete;
            mCommand.HiddenEvent += task_hide;

            // ReportMessageEvent is not subscribed here, though task_complete unsubscribes it.
            mCommand.ReportValueEvent += task_report_value_changed;

            mTaskStatus = ETaskStatus.Start;
            // The command is registered as a background task and marked running before it starts,
            // so task_work's removal and task_complete's clearing come after them.
            MainManager.AddBackTask(mCommand);
            g_is_running = true;
            // Starts task_work asynchronously, so this method returns before the build begins.
            mCommand.AsynExcute(new object[] { aDBKey, aMate });
        }

        private void btn_export_Click(object sender, RoutedEventArgs e)
        {
            // Without a selected account, aDBKey is also unset, so the click is ignored.
            if (selectMoudleAccountViewModel == null)
                return;

            // A date type the permission hides blocks the export. After the general check passes,
            // the DateRangeLimit window is shown instead.
            if (!CheckDataRange())
            {
                if (!CheckManager.GeneralCheck())
                {
                    return;
                }
                var dateLimit = new DateRangeLimit(mDateType);
                dateLimit.Owner = System.Windows.Application.Current.MainWindow;
                dateLimit.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                dateLimit.Show();
                return;
            }

            // Only a fresh or automatic successful login lets the export continue. Any other
            // result returns silently.
            var loginResult = Report.Bll.BLLManager.AccountManager.CheckClientLoginStatus(selectMoudleAccountViewModel.VAccountID, true);
            if (loginResult.ResultType != Pro.PlatformShenma.LoginResultType.AutoSucess && loginResult.ResultType != Pro.PlatformShenma.LoginResultType.Sucess)
            {
                return;
            }

            // A second export, from this window or any other instance, is refused until
            // task_complete clears the flag.
            if (g_is_running)
            {
                MessageDialog.Show("等待正在运行的报表任务！", "");
                return;
            }

            TaskMate aMate = new TaskMate();
            var siteName = this.TextBox_ReportName.Text.Trim();

            #region 报表配置实例

            var report_config = new OptimizeReportConfig();

            DateTime Current_StartTime, Current_EndTIme;
            // Gives the range of the checked date radio, or the seven days ending yesterday if
            // none is checked. The times are dropped on the next lines.
            GetCurrentDate(out Current_StartTime, out Current_EndTIme);

            var startdate = Current_StartTime.Date;
            var enddate = Current_EndTIme.Date;
            // Triggers when the start is more than 90 days before yesterday. The days in that old
            // part of the range are checked in the local SQLite ReportDay table.
            if ((DateTime.Now.AddDays(-1).Date - startdate).Days > 90)
            {
                // The scan stops at the chosen end, unless the end is within 90 days of yesterday.
                // Then it stops 92 days before today.
                var findStartDate = enddate;
                if ((DateTime.Now.AddDays(-1).Date - enddate.Date).Days <= 90)
                {
                    findStartDate = DateTime.Now.AddDays(-1).AddDays(-91);
                }
                // criticalCount 0 means only days absent from the database count as missing. The
                // result maps the first day of each missing run to its last day.
                var dateList = GetDownloadDate(new DBKey { DBType = EDBType.SQLite, Key = aDBKey.Key }, startdate, findStartDate, 0);
                var requestDateRange = new StringBuilder();
                if (dateList != null && dateList.Count != 0)
                {
                    foreach (var d in dateList)
                    {
                        requestDateRange.Append(d.Key.ToShortDateString() + "至" + d.Value.ToShortDateString());
                        requestDateRange.Append("、");
                    }

                    // Drops the trailing separator. It is skipped for a null or empty result,
                    // which leaves the list in the message empty.
                    requestDateRange.Remove(requestDateRange.Length - 1, 1);
                }

                // Only Yes continues, with the original dates unchanged. Any other answer cancels
                // the export.
                if (MessageDialog.Show("引擎实时数据仅保存3个月，以下日期段缺少数据：" + requestDateRange + "，请重新选择结束日期。", "", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                {
                    return;
                }
            }
            report_config.CurrentStartDate = startdate;
            report_config.CurrentEndDate = enddate;
            // The count is inclusive. A 7-day range gives dayCount 7, so the comparison period is
            // the 7 days just before the start, ending the day before it.
            var dayCount = (enddate - startdate).Days + 1;
            report_config.RelativeStartDate = startdate.AddDays(-dayCount);
            report_config.RelativeEndDate = enddate.AddDays(-dayCount);

            report_config.Extension = mFileExtension;

            report_config.FileName = siteName;

            report_config.IsTotalView = true;
            report_config.IsBudget = true;

            report_config.IsCost = true;
            report_config.IsCostView = true;
            report_config.IsTopData = true;
            report_config.IsTopSearchword = true;
            report_config.IsCircleDate = true;

            #endregion

            #region 任务路由

            var fileTask = new MReportTask();
            fileTask.AccountID = selectMoudleAccountViewModel.VAccountID;
            // The task row stores the extension in the form returned by GetAttachBinderData, and
            // the file row copies the task's value.
            fileTask.FileExtension = mFileExtension.GetAttachBinderData();
            fileTask.FileName = siteName;
            fileTask.Remark = "";
            fileTask.ReportDetails = MyJson.SerializeObject(report_config);
            fileTask.ReportStartDate = startdate;
            fileTask.ReportEndDate = enddate;
            fileTask.TaskCreateTime = DateTime.Now;
            fileTask.TaskStatus = (int)ReportTaskState.Progress;
            // The same new UUID names the task, the TaskMate and the report file, and
            // deleteContainer matches on it.
            fileTask.TaskUuid = MyTools.NewGuid();

            aMate.TaskUuid = fileTask.TaskUuid;
            aMate.TaskReportConfig = report_config;
            aMate.TaskAccountID = fileTask.AccountID;
            // The build reports state changes through EditContainer, which deletes the task row
            // when it fails.
            aMate.TaskStatusCallback = EditContainer;

            // The task row is stored before the file row. If the file insert fails, the method
            // returns without starting the command.
            if (!insertContainer(fileTask))
            {
                return;
            }

            var aReportFile = new MReportFile();
            aReportFile.AccountID = fileTask.AccountID;

            aReportFile.AccountName = selectMoudleAccountViewModel.VAccountName;
            aReportFile.FileCreateTime = DateTime.Now;
            aReportFile.FileExtension = fileTask.FileExtension;
            aReportFile.FileName = siteName;
            aReportFile.FileStatus = (int)ReportFileState.Process;
            // The file shares the task's UUID, so the file and task records stay paired by one
            // key.
            aReportFile.FileUuid = fileTask.TaskUuid;
            aReportFile.ReportEndDate = enddate;
            aReportFile.ReportStartDate = startdate;
            aReportFile.ReportDetails = fileTask.ReportDetails;
            aReportFile.ReportType = (int)ReportCatagory.Optimize_Account;
            // On success, AddFileEvent has already been raised inside insertFileToContainer.
            if (!insertFileToContainer(aReportFile))
            {
                return;
            }
            if (aMainControl != null)
            {
                aMainControl.Grid_ImageADS.Visibility = Visibility.Collapsed;
            }

            TrackingManager.Click(EModuleCode.CreateReport,1, "报表导出", EDepth.Home, mFileExtension.ToString());

            // The window hides rather than closes, so it keeps its handlers until task_work
            // dispatches Close_W.
            HideOnDispatcher();

            //~ 开始执行任务队列
            RestartCommand(aDBKey, aMate);

            #endregion
        }

        /// <summary>
        /// Returns false only when a non-null permission config hides the current date type.
        /// Unknown types and exceptions count as valid.
        /// </summary>
        private bool CheckDataRange()
        {
            try
            {

                { // 检查请求数据是否有效
                    switch (mDateType)
                    {
                        case EDateType.Month:
                            if (mPermissionConfig != null && !mPermissionConfig.IsShowMonth)
                            {
                                return false;
                            }
                            break;

                        case EDateType.Week:
                            if (mPermissionConfig != null && !mPermissionConfig.IsShowWeek)
                            {
                                return false;
                            }
                            break;

                        case EDateType.Custom:
                            if (mPermissionConfig != null && !mPermissionConfig.IsShowCustom)
                            {
                                return false;
                            }
                            break;

                        default:
                            return true;
                    }
                }

                return true;
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// 插入数据 [任务]
        /// </summary>
        /// <param name="aTask"></param>
        /// <returns></returns>
        private bool insertContainer(MReportTask aTask)
        {
            try
            {
                // A null task is reported as a failed insert, with no logging.
                if (aTask == null)
                    return false;

                var taskList = new List<MReportTask>();
                taskList.Add(aTask);
                // Insert returns an affected-row count. Zero or less means nothing was stored.
                if (BReportTask.Insert(aDBKey, taskList) <= 0)
                {
                    ReportLog.Report.Print.Error("[创建报告] 创建导出文件任务失败");
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                ReportLog.Report.Print.Error(string.Format("[创建报告] 创建导出文件任务异常:{0}", e));
            }
            return false;
        }

        /// <summary>
        /// 失败，删除任务
        /// </summary>
        /// <param name="obj"></param>
        private void deleteContainer(object obj)
        {
            try
            {
                if (obj == null)
                    return;

                // The argument is the task UUID as given to EditContainer, converted to text for
                // the TaskUuid equality filter.
                var uuid = obj.ToString();

                var where = new SqlWhere();
                where.ColumnName = MReportTask.TaskUuid_C;
                where.Connection = ESqlConnectionSign.And;
                where.Search = ESqlSearchSign.Equal;
                where.Value = uuid;

                // Only the task row with that UUID is deleted here. A result of zero or less is
                // logged, not thrown.
                var result = BReportTask.Delete(aDBKey, new List<SqlWhere>() { where });
                if (result <= 0)
                {
                    ReportLog.Report.Print.Error("[创建报告] 删除文件失败");
                }
            }
            catch (Exception e)
            {
                ReportLog.Report.Print.Error(string.Format("[创建报告] 删除文件异常:{0}", e));
            }
        }

        /// <summary>
        /// 插入数据 [文件]
        /// </summary>
        /// <param name="aMReportFile"></param>
        /// <returns></returns>
        private bool insertFileToContainer(MReportFile aMReportFile)
        {
            try
            {
                if (aMReportFile == null)
                    return false;

                var fileList = new List<MReportFile>();
                fileList.Add(aMReportFile);

                // The file row must be stored before AddFileEvent fires, so subscribers see a file
                // that exists in the database.
                if (BReportFile.Insert(aDBKey, fileList) <= 0)
                {
                    ReportLog.Report.Print.Error("[创建报告] 插入导出文件数据失败");
                    return false;
                }

                if (add_file_event != null)
                {
                    add_file_event(aMReportFile);
                }

                return true;
            }
            catch (Exception e)
            {
                ReportLog.Report.Print.Error(string.Format("[创建报告] 插入导出文件数据异常:{0}", e));
            }
            return false;
        }

        /// <summary>
        /// 修改数据
        /// </summary>
        /// <param name="aMate"></param>
        private void EditContainer(TaskMate aMate)
        {
            // Called back from the build with the TaskMate. Only the Fail state has an effect.
            var state = aMate.TaskState;

            switch (state)
            {
                case ReportTaskState.Fail: // 文件执行失败
                    {
                        // The delete runs on a thread-pool thread so the callback does not wait
                        // for the database.
                        ThreadPool.QueueUserWorkItem((d) => deleteContainer(aMate.TaskUuid));
                    }
                    break;

                default:
                    break;
            }
        }


        #endregion

        #region 路由

        /// <summary>
        /// 获取报表开始时间和结束时间
        /// </summary>
        private void GetCurrentDate(out DateTime Current_StartTime, out DateTime Current_EndTIme)
        {
            // Used when no radio is checked. The caller takes .Date, so this is the seven days
            // ending yesterday.
            Current_StartTime = DateTime.Now.AddDays(-7);
            Current_EndTIme = DateTime.Now.AddDays(-1);

            // Only one radio is expected to be checked. Month is tested before Week and Custom.
            if (RadioButton_Month.IsChecked == true)
            {
                Current_StartTime = DatePicker_Month.SelectedStartDate;
                Current_EndTIme = DatePicker_Month.SelectedEndDate;
            }
            else if (RadioButton_Week.IsChecked == true)
            {
                {
                    Current_StartTime = DatePicker_Week.SelectedStartDate;
                    Current_EndTIme = DatePicker_Week.SelectedEndDate;
                }
            }
            else if (RadioButton_Custom.IsChecked == true)
            {
                Current_StartTime = DatePicker_Custom.SelectedStartDate;
                Current_EndTIme = DatePicker_Custom.SelectedEndDate;
            }
        }

        #endregion

        #region 作业方法

        /// <summary>
        /// 检查界面
        /// </summary>
        private void CheckReciveAdsView()
        {
            try
            {
                // A missing account-list provider leaves the combo box empty, and export stays
                // disabled.
                if (Report.Bll.BLLManager.AccountManager.D_GetAccountList == null)
                    return;
                var ReciveAdsData = Report.Bll.BLLManager.AccountManager.D_GetAccountList();

                if (ReciveAdsData != null && ReciveAdsData.Count > 0)
                {
                    LAccountSelectlist.Clear();
                    int selectIndex = 0;
                    // The saved account ID chooses the initial selection. If no account matches,
                    // the first one at index 0 is used.
                    long selectID = ReportSettingManager.LoadIsSelectSetting();
                    for (int index = 0; index < ReciveAdsData.Count; index++)
                    {
                        var item = ReciveAdsData[index];
                        // If several entries share the saved ID, the last one's index wins.
                        if (selectID == item.AccID)
                        {
                            selectIndex = index;
                        }
                        var view = new MoudleAccountViewModel();
                        view.LoginName = item.LName;
                        view.VAccountName = item.AccName;
                        view.VAccountID = item.AccID;
                        view.VOnlineStatus = item.ShenmaData.OnlineStatus;

                        LAccountSelectlist.Add(view);
                    }
                    // An empty list skips this block. Any exception in the loop is swallowed,
                    // which leaves the list partly filled and nothing selected.
                    cbAccount.ToSelect(LAccountSelectlist[selectIndex]);
                }
                
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 初始化获取数据
        /// </summary>
        private void InitData(object sender, RoutedEventArgs e)
        {
            // Handler named from the markup. It loads the accounts once the window raises the
            // event it is bound to.
            try
            {
                CheckReciveAdsView();
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// 限制日期
        /// </summary>
        private void IsRadioButtonBInding()
        {
            // With no config, no radio is checked, so GetCurrentDate falls back to the seven days
            // ending yesterday.
            if (mPermissionConfig == null)
                return;

            bool init = false;
            // The first allowed type in the order Month, Week, Custom becomes checked, and every
            // disallowed type is unchecked.
            if (mPermissionConfig.IsShowMonth)
            {
                this.RadioButton_Month.IsChecked = true;
                init = true;
            }
            else
            {
                this.RadioButton_Month.IsChecked = false;
            }

            if (mPermissionConfig.IsShowWeek)
            {
                if (!init)
                {
                    this.RadioButton_Week.IsChecked = true;
                    // A Week or Custom radio that becomes the default loses its margin.
                    this.RadioButton_Week.Margin = new Thickness(0, 0, 0, 0);
                    init = true;
                }
            }
            else
            {
                this.RadioButton_Week.IsChecked = false;
            }

            if (mPermissionConfig.IsShowCustom)
            {
                if (!init)
                {
                    this.RadioButton_Custom.IsChecked = true;
                    this.RadioButton_Custom.Margin = new Thickness(0, 0, 0, 0);
                    init = true;
                }
            }
            else
            {
                this.RadioButton_Custom.IsChecked = false;
            }
        }
        #endregion

        #region  队列任务作业

        /// <summary>
        /// 队列执行任务
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="parameter"></param>
        private void task_work(TaskCommand cmd, object[] parameter)
        {
            try
            {
                // A command cancelled before it starts records a false result and returns. The
                // finally block still marks the status End.
                if (cmd.IsCancel) //若命令被暂停
                {
                    mTaskResult = false;
                    return;
                }
                // Index 1 holds the TaskMate built in btn_export_Click. A null here makes Create's
                // input null.
                var aTaskMate = parameter[1] as TaskMate;

                ReportFileCreate aCreate = new ReportFileCreate(cmd);

                // The build uses the command for cancellation and progress. Its boolean decides
                // how the command is completed next.
                mTaskResult = aCreate.Create(aTaskMate, cmd);

                if (mTaskResult == true)
                    mCommand.Complate(true, null);
                else
                    mCommand.Complate(false, null);

                MainManager.RemoveBackTask(mCommand);

                //~ 更新界面
                ReportStatus.Copy(aTaskMate.ReportFileInfo);
                // The status is marked End before the close is dispatched. That way
                // Window_Closing completes the command with the stored result instead of
                // prompting.
                mTaskStatus = ETaskStatus.End;
                if (add_file_finished_event != null)
                {
                    // The stored result is non-null at this point, because Create's result was
                    // assigned just above.
                    add_file_finished_event(mCommand, mTaskResult.Value);
                }

                // Closing runs Window_Closing in the End state, which completes the command with
                // this result without prompting.
                Report.Model.Common.InvokeHelper.InvokeOnCheck(this, Close_W, DispatcherPriority.Normal);
            }
            catch (Exception e)
            {
                ReportLog.Report.Print.Error(e);
                // An exception marks the command as cancelled and, unless it already completed,
                // completes it as failed, which releases the single-export lock. The finally block
                // still sets End, so a later close will not prompt.
                cmd.IsCancel = true;
                if (!mCommand.IsComplate)
                    mCommand.Complate(false, null);
                MainManager.RemoveBackTask(mCommand);
            }
            finally
            {
                mTaskStatus = ETaskStatus.End;
            }
        }

        private void task_report_message(TaskCommand cmd, object par)
        {
            try
            {
                #region 取消任务

                if (cmd.IsCancel) //若命令被暂停
                {
                    return;
                }

                #endregion
            }
            catch (Exception e)
            {
                ReportLog.Report.Print.Error(e);
            }
            return;
        }

        private void task_cancel(TaskCommand cmd)
        {
        }

        /// <summary>
        /// Runs when the command completes. It unsubscribes this window's handlers so the finished
        /// command no longer calls into it.
        /// </summary>
        private void task_complete(TaskCommand cmd, bool? result, string message, object par)
        {
            try
            {
                #region 任务结束
                mCommand.CancelEvent -= task_cancel;
                mCommand.CompleteEvent -= task_complete;
                mCommand.HiddenEvent -= task_hide;
                mCommand.ReportValueEvent -= task_report_value_changed;
                mCommand.ReportMessageEvent -= task_report_message;
                // The return inside try still runs the finally block, so the export flag is always
                // cleared.
                return;
                #endregion
            }
            catch (Exception e)
            {
                ReportLog.Report.Print.Error(e);
            }
            finally
            {
                // Clearing the static flag lets the next export start from any window instance.
                g_is_running = false;
            }
        }

        private void task_hide(TaskCommand cmd)
        {
            try
            {
                // Hides the window through the helper at Normal priority when the command asks to
                // be hidden.
                Report.Model.Common.InvokeHelper.InvokeOnCheck(this, Hide, DispatcherPriority.Normal);
            }
            catch (Exception e)
            {
                ReportLog.Report.Print.Error(e);
            }
        }

        private void task_show(TaskCommand cmd)
        {
            ThreadPool.QueueUserWorkItem(ShowDialog_W);
        }

        private void task_report_value_changed(TaskCommand cmd, double vi, double max, object par)
        {
            try
            {
                #region 判断命令

                // Progress from a cancelled command is dropped.
                if (cmd.IsCancel) //若命令被暂停
                    return;

                #endregion
                // Progress is forwarded to ReportValueChanged subscribers only when it carries
                // data.
                if (par != null)
                {
                    if (repor_value_changed_event != null)
                    {
                        repor_value_changed_event(cmd, vi, max, par);
                    }
                }
            }
            catch (Exception e)
            {
                ReportLog.Report.Print.Error(e);
            }
        }

        private void Hide_W()
        {
            Hide();
        }

        private void HideOnDispatcher()
        {
            try
            {
                // Hides through the helper, so btn_export_Click can hide the window before
                // RestartCommand starts the command.
                Report.Model.Common.InvokeHelper.InvokeOnCheck(this, Hide_W, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        private void Close_W()
        {
            Close();
        }

        private void ShowDialog_W(object d)
        {
            try
            {
                Report.Model.Common.InvokeHelper.InvokeOnCheck(this, () => ShowDialog(), DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        private void CloseOnDispatcher()
        {
            try
            {
                // Dispatcher.Invoke runs the close synchronously on the window's thread, so
                // Window_Closing finishes before this returns.
                this.Dispatcher.Invoke(new Action(() => CloseDispatched()), null);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        private void CloseDispatched()
        {
            Close();
        }
        #endregion

        #endregion

        #region 日期窗口

        /// <summary>
        /// 下载的数据Dictionary(开始日期为key,结束日期为Value)
        /// </summary>
        /// <returns></returns>
        public Dictionary<DateTime, DateTime> GetDownloadDate(DBKey aKey, DateTime aStartDate, DateTime aEndDate, int criticalCount)
        {
            // Returns the runs of days between the two dates that have no ReportDay row, with each
            // run's first day as the key and its last day as the value. It returns null if
            // anything throws.
            try
            {
                var downloadDateList = new Dictionary<DateTime, DateTime>();
                var noDownloadDateList = new List<DateTime>();
                ///初始化开始时间和结束时间(秒的精度是没用的,把秒先减了)
                //获取时间，并从数据库得到信息
                var sdt = new DateTime(aStartDate.Date.Year, aStartDate.Date.Month, aStartDate.Date.Day);
                var edt = new DateTime(aEndDate.Date.Year, aEndDate.Date.Month, aEndDate.Date.Day);

                // With a non-zero criticalCount, days after today minus that count are always
                // treated as missing, whatever the database holds.
                var criticalDate = sdt;
                if (criticalCount != 0)
                {
                    criticalDate = DateTime.Now.Date.AddDays(0 - criticalCount);
                    criticalDate = new DateTime(criticalDate.Date.Year, criticalDate.Date.Month, criticalDate.Date.Day);
                }
                ///循环查找没有下载到的时间
                //查询那些日期的数据已经存在
                var dateHaveDownDic = new Dictionary<DateTime, DateTime>();
                var dbDateDic = new Dictionary<DateTime, DateTime>();
                var showhaveTime = new List<SqlWhere>(); ;
                //显示数据库内已有的时间
                var sqlDayWhere = Report.Bll.BLLManager.BLLFactory.ReportDay.GetWhereBetweenAnd(ESqlConnectionSign.And, "RDateTime", aStartDate.ToString("yyyy-MM-dd"), aEndDate.ToString("yyyy-MM-dd 23:59:59"));
                showhaveTime.Add(sqlDayWhere);
                var dbDate = BReportDay.GetList(aKey, showhaveTime, null, null, new SqlColumn { ColumnName = "RDateTime" });
                if (dbDate != null && dbDate.Count > 0)
                {
                    foreach (var day in dbDate)
                    {
                        // Each stored day becomes a lookup key. Duplicate days overwrite one entry
                        // harmlessly.
                        dbDateDic[Pro.Common.MyConvert.ToDateTime(day.RDateTime)] = Pro.Common.MyConvert.ToDateTime(day.RDateTime);
                    }
                }
                // Walks each calendar day from sdt to edt inclusive. A start after the end yields
                // no days and an empty result.
                for (var tempDt = sdt; tempDt <= edt; tempDt = tempDt.AddDays(1))
                {
                    DateTime value;
                    if (!dateHaveDownDic.TryGetValue(tempDt.Date, out value))
                    {
                        if (criticalCount != 0 && tempDt > criticalDate)
                        {
                            noDownloadDateList.Add(tempDt);
                        }
                        else if (!dbDateDic.TryGetValue(tempDt.Date, out value))
                        {
                            noDownloadDateList.Add(tempDt);
                        }
                    }
                }
                downloadDateList.Clear();
                if (noDownloadDateList.Count > 0)
                {
                    var startDate = noDownloadDateList[0];
                    var endDate = noDownloadDateList[0];
                    for (var i = 1; i < noDownloadDateList.Count; i++)
                    {
                        var currentDateTime = noDownloadDateList[i];
                        // A gap of at most one day extends the current run. Missing days 1, 2, 3
                        // and 5 give the runs 1–3 and 5–5.
                        if ((currentDateTime - endDate).Days <= 1)
                        {
                            endDate = noDownloadDateList[i];
                        }
                        else
                        {
                            downloadDateList[startDate] = endDate;
                            startDate = currentDateTime;
                            endDate = currentDateTime;
                        }
                    }
                    // Stores the last open run, which the loop never stores itself.
                    if (endDate >= startDate) { downloadDateList[startDate] = endDate; }
                }
                return downloadDateList;
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
                return null;
            }
        }

        #endregion
    }
}
