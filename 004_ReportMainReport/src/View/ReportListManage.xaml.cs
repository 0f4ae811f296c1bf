/*
 * Drives a report screen with two parts: an overview tab that draws totals and charts for one
 * account, device and date range, and a management tab that lists stored report files and lets the
 * user search, generate, open, reveal and delete them. accountList is the common pool from which
 * three pickers are set: Gailan_AccountSelect, cbAccountList and BaseReport.brAccountList. Adding,
 * deleting or remembering an account reselects them together. Slow work is queued on the
 * ThreadPool or a background thread, and control updates are handed back through InvokeHelper.
 * UserControl_Loaded does the one-time setup (accounts, permission config, tabs, file list, tip),
 * while the constructor binds the list and queues the combo box and date setup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Collections.ObjectModel;

using Report.MainReport.Controls;
using Report.Model.Config;
using Pro.PlatformShenma;
using Pro.Common;
using Report.Model.Common;

using System.Windows.Input;
using System.Windows.Threading;
using Report.MainReport.View.BaseReportControls;
using Report.MainReport.Manage;
using Report.MainReport.Windows;
using Report.MainReport.Model;
using Report.MainReport.Log;
using Report.Model.Log;
using Report.Model.MReportClient;
using Report.Bll.BReportClient;
using Report.Model;
using Report.MainReport.Command;
using System.IO;
using System.Diagnostics;
using Report.ExControls.Windows;
using Report.Bll.BCommons;
using Report.ExControls.Controls;
using Report.MainReport.ReportChart;
using Jwsem.MainSDK.Models;
using Report.Bll.BLLManager;
using Jwsem.MainSDK.Models.DetailPermission;
using Report.Model.CommEnum;
using System.Windows.Media;
using Jwsem.Tracking.model;
using Jwsem.Tracking;
using Report.Model.SQL.Model;
using Report.Model.SQL.Enum;

namespace Report.MainReport.View
{
    /// <summary>
    /// ReportListManage.xaml 的交互逻辑
    /// </summary>
    public partial class ReportListManage : UserControl
    {
        #region 变量

        /// <summary>
        /// 权限配置
        /// </summary>
        internal PermissionConfig aPermissionConfig;

        /// <summary>
        /// InitializeComponent has to come first, since SearchData binds ListView_Report and queues
        /// setup of the combo boxes and date pickers it creates. PermissionOption returns
        /// aPermissionConfig, which stays null until UserControl_Loaded runs GetReportPermition, so
        /// a report screen that asks earlier gets null.
        /// </summary>
        public ReportListManage()
        {
            InitializeComponent();
            SearchData();
            // The report screens below ask this screen for the host's report permission.
            BaseReport.GetPermission = PermissionOption;
            MinuteReport.GetPermission = PermissionOption;
        }

        /// <summary>
        /// 增加账户到下拉框
        /// </summary>
        /// <param name="account"></param>
        private void AddShenmaAccountToCombobox(ResGetAccList account)
        {
            try
            {
                if (account == null)
                    return;

                // An account whose AccID is already present is ignored, so a repeated call for the
                // same account neither duplicates it nor changes any selection.
                if (accountList.FirstOrDefault(d => d.VAccountID == account.AccID) != null)
                {
                    return;
                }

                MoudleAccountViewModel newAccount = new MoudleAccountViewModel
                {
                    LoginName = account.LName,
                    VAccountName = account.AccName,
                    VAccountID = account.AccID
                };
                accountList.Add(newAccount);

                // The remembered account is read off the UI thread, and a stored value of -1 means
                // nothing is remembered, so the pickers keep their selection. Otherwise all three
                // pickers move together: to the new account when it is the remembered one, else
                // back to the first account in the list.
                ThreadPool.QueueUserWorkItem(o =>
                {
                    try
                    {
                        #region 判断记住账户是否是该账户(离线不判断)

                        long aConfigUID = Manage.ReportSettingManager.LoadIsSelectSetting();
                        if (aConfigUID == -1)
                            return;

                        // WPF controls may only be changed on their dispatcher thread, so the
                        // selection changes are handed to InvokeHelper rather than made from the
                        // pool thread.
                        InvokeHelper.InvokeOnCheck(Application.Current, () =>
                        {
                            if (aConfigUID == newAccount.VAccountID)
                            {
                                Gailan_AccountSelect.ToSelect(newAccount);
                                cbAccountList.ToSelect(newAccount);
                                BaseReport.brAccountList.ToSelect(newAccount);
                            }
                            else
                            {
                                if (accountList == null || accountList.Count <= 0)
                                    return;

                                // Example: the list holds A, B and C, D is added, and the
                                // remembered ID belongs to B. D is not the remembered one, so all
                                // three pickers go to A, the item at index 0, not to B.
                                Gailan_AccountSelect.ToSelect(accountList[0]);
                                cbAccountList.ToSelect(accountList[0]);
                                BaseReport.brAccountList.ToSelect(accountList[0]);
                            }
                        });
                        #endregion 判断记住账户是否是该账户
                    }
                    catch (Exception)
                    {
                    }
                });
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("增加账户到下拉框失败：" + ex);
            }
        }
        /// <summary>
        /// 修改账户列表
        /// </summary>
        /// <param name="aIdList"></param>
        private void FixShenmaAccountToCombobox(List<long> aIdList)
        {
            try
            {
                // For each id the cached account is removed, and then DeleteDo is queued with the
                // id. A picker that showed the deleted account is repaired from the remaining
                // list.
                foreach (long aId in aIdList)
                {
                    MoudleAccountViewModel existItem = accountList.FirstOrDefault(d => d.VAccountID == aId);
                    if (existItem == null)
                        return;
                    //删除对应账户信息
                    InvokeHelper.InvokeOnCheck(cbAccountList, () =>
                    {
                        // accountList is an ObservableCollection whose change notifications reach
                        // the controls that show it, so the removal is routed through InvokeHelper
                        // with cbAccountList.
                        accountList.Remove(existItem);
                    });
                    //做删除后的处理
                    ThreadPool.QueueUserWorkItem(DeleteDo, aId);
                }

            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("修改账户列表失败：" + ex);
            }
        }
        /// <summary>
        /// 删除账户对下拉框的影响
        /// </summary>
        /// <param name="d"></param>
        private void DeleteDo(object d)
        {
            // The id arrives boxed as the ThreadPool state object, so it is converted back to
            // long.
            long deleteId = MyConvert.ToLong(d);
            // Each picker is checked on its own, and only a picker whose current item has the
            // deleted AccounID is changed. That picker moves to accountList[0] when any account is
            // left. When none is left it is cleared and the charts are wiped with ReportClear, so
            // one deletion can run ReportClear up to three times.
            InvokeHelper.InvokeOnCheck(Application.Current, () =>
            {
                //判断当前账户是否被删除,是否被选择
                #region 对第一个选择框的处理
                if (Gailan_AccountSelect.SelectedItem != null && Gailan_AccountSelect.SelectedItem.AccounID == deleteId)
                {
                    if (accountList != null && accountList.Count > 0)
                    {
                        Gailan_AccountSelect.ToSelect(accountList[0]);
                    }
                    else
                    {
                        Gailan_AccountSelect.ToClear();
                        ReportClear();
                    }
                }
                #endregion 对第一个选择框的处理
                #region 对第二个选择框的处理
                if (cbAccountList.SelectedItem != null && cbAccountList.SelectedItem.AccounID == deleteId)
                {
                    if (accountList != null && accountList.Count > 0)
                    {
                        cbAccountList.ToSelect(accountList[0]);
                    }
                    else
                    {
                        cbAccountList.ToClear();
                        ReportClear();
                    }
                }
                #endregion 对第二个选择框的处理
                #region 对第三个选择框的处理
                if (BaseReport.brAccountList.SelectedItem != null && BaseReport.brAccountList.SelectedItem.AccounID == deleteId)
                {
                    if (accountList != null && accountList.Count > 0)
                    {
                        BaseReport.brAccountList.ToSelect(accountList[0]);
                    }
                    else
                    {
                        BaseReport.brAccountList.ToClear();
                        ReportClear();
                    }
                }
                #endregion 对第三个选择框的处理

            });
        }
        /// <summary>
        /// 下载报表时候用的账户filter
        /// </summary>
        private MoudleAccountViewModel gailanAccount;
        /// <summary>
        /// Account of the management tab. It is assigned only in StartDownLoadReport, from
        /// cbAccountList, and is read for searches, list refreshes and report generation. While it
        /// is null, RefreshReportList and Button_OnlineDown_Click do nothing and Get_Filter returns
        /// null.
        /// </summary>
        private MoudleAccountViewModel manageAccount;
        /// <summary>
        /// 当前设备类型
        /// </summary>
        int deviceType = 0;

        /// <summary>
        /// 是否打开
        /// </summary>
        bool isOpened = false;
        /// <summary>
        /// 缓存所有账户
        /// </summary>
        ObservableCollection<MoudleAccountViewModel> accountList
                        = new ObservableCollection<MoudleAccountViewModel>();
        /// <summary>
        /// 缓存所有报表
        /// </summary>
        ObservableCollection<VReportFileNew> reportFileList
                        = new ObservableCollection<VReportFileNew>();
        /// <summary>
        /// 首次打开报表
        /// </summary>
        bool isReportManageOpened = false;
        /// <summary>
        /// 下载报表时候用的账户filter
        /// </summary>
        private MoudleAccountViewModel downloadAccount;
        private MoudleAccountViewModel lastDownloadAccount;
        /// <summary>
        /// 没有获取到一次数据的时间
        /// </summary>
        long noDataTicks = 8 * TimeSpan.TicksPerHour;
        /// <summary>
        /// 统计开始时间
        /// </summary>
        DateTime statStartTime;
        /// <summary>
        /// 统计结束时间
        /// </summary>
        DateTime statEndTime;

        #endregion 变量

        #region 事件处理

        /// <summary>
        /// 账户选择下拉框处理
        /// </summary>
        /// <param name="aAccountID"></param>
        private void Gailan_AccountSelect_SelectedItemChanged(long aAccountID)
        {
            try
            {
                // ReportClear runs before the account lookup, so the previous account's charts
                // disappear even if the lookup fails. First throws when no cached account matches;
                // the catch logs it, and gailanAccount then keeps its previous value.
                if (Gailan_AccountSelect.SelectedItem != null)
                {
                    //先清除之前得数据
                    ReportClear();

                    // The picker item exposes AccounID while the cached view model has VAccountID.
                    // Looking the account up in accountList makes gailanAccount the same object
                    // the pickers were selected with.
                    this.gailanAccount = accountList.First(d => d.VAccountID == Gailan_AccountSelect.SelectedItem.AccounID);
                    if (this.gailanAccount == null)
                        return;

                    //先清除数据信息
                    DownLoadData(Get_Gailan_Period());
                    //设置账户标题
                    MyAccountTotal.SetAccountTitle(this.gailanAccount);
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("检测报表状态，绘制报表图表失败：" + ex);
            }
        }


        #region get_set

        private void Btn_UpdateChart_Click(object sender, RoutedEventArgs e)
        {
            // Redraws the overview for the current picker account, device and dates. If no
            // overview account has been set yet, Get_Gailan_Period returns null and each chart
            // method returns at once, so only the title call runs.
            DownLoadData(Get_Gailan_Period());
        }
        /// <summary>
        /// 账户设备类型切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbDeviceType_GaiLan_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (Gailan_AccountSelect.SelectedItem != null && cbDeviceType_GaiLan.SelectedItem !=null)
                {
                    //先清除之前得数据
                    ReportClear();
                    // The cast to int works because SetReportFilterAsync set SelectedValuePath to
                    // Value. deviceType is the field Get_Gailan_Period reads, so later redraws
                    // from other handlers keep this device.
                    deviceType = (int)cbDeviceType_GaiLan.SelectedValue;

                    DownLoadData(Get_Gailan_Period());
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("切换账户设备类型：" + ex);
            }
        }

        /// <summary>
        /// 在线下载报表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_OnlineDown_Click(object sender, RoutedEventArgs e)
        {
            if (manageAccount == null)
                return;
            // Runs the management search again with the current combo boxes and date range.
            // FillReportListDataHandle then replaces the list with the results.
            ReportCommand.SearchReport(new DBKey { DBType = EDBType.ReportClient, Key = manageAccount.VAccountID.ToString() }, FillReportListDataHandle, new object[] { Get_Filter() });
        }

        /// <summary>
        /// 执行下载
        /// </summary>
        /// <param name="aAccountID"></param>
        private void StartDownLoadReport(long aAccountID)
        {
            try
            {
                if (cbAccountList.SelectedItem != null)
                {
                    // The management tab follows cbAccountList's selection through this
                    // assignment. First throws if the account is missing, and the catch logs it.
                    manageAccount = accountList.First(d => d.VAccountID == cbAccountList.SelectedItem.AccounID);
                    if (manageAccount == null)
                        return;

                    if (manageAccount != null)
                    {
                        ReportCommand.SearchReport(new DBKey { DBType = EDBType.ReportClient, Key = manageAccount.VAccountID.ToString() },
                                                   FillReportListDataHandle, new object[] { Get_Filter() });

                        // After the search is started, the filter caption is hidden and the header
                        // check box is unticked, because the list is about to be replaced.
                        ClearReportFilter();
                        CancelCheckedAll();
                    }
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("执行右边的查询失败" + ex);
            }
        }
        /// <summary>
        /// 设备切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbDeviceType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
        /// <summary>
        /// 切换报表类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbReportType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// 报表查看页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_ReportView_Loaded(object sender, RoutedEventArgs e)
        {
            // Each time this grid loads, the tab control is set to index 1.
            this.TabControl_Report.SelectedIndex = 1;
        }

        /// <summary>
        /// 切换页签，首次打开报表管理时记录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TabControl_Report_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectionChanged is a routed event, so selections in combo boxes inside a tab
                // also bubble up here; the TabItem cast filters those out. The management page
                // view is tracked once per control instance, guarded by isReportManageOpened.
                if (e.AddedItems.Count > 0)
                {
                    TabItem tabItem = e.AddedItems[0] as TabItem;
                    if (tabItem != null)
                    {
                        string tabName = tabItem.Name;
                        if (tabName == "Tab_ReportManage" && !isReportManageOpened)
                        {
                            isReportManageOpened = true;
                            Jwsem.Tracking.TrackingManager.Show(EModuleCode.报表管理, 3, "报表管理");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error("切换报表页签失败", ex);
            }
        }

        /// <summary>
        /// 控件加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded fires again whenever the control re-enters the visual tree, so isOpened
                // limits setup to the first time. Accounts are loaded and selected first, and
                // ShowReportTab needs the config that GetReportPermition builds just before it.
                // RefreshReportList does work only if StartDownLoadReport has already set
                // manageAccount.
                if (!isOpened)
                {
                    isOpened = true;
                    LoadAccountList();
                    GetReportPermition();
                    ShowReportTab();
                    RefreshReportList();
                    ShowCreateReportTip();
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("加载报表管理失败：" + ex);
            }
        }

        /// <summary>
        /// 刷新报表列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_RefreshReport_Click(object sender, RoutedEventArgs e)
        {
            RefreshReportList();
        }


        #endregion get_set

        /// <summary>
        /// 打开报表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_DownLoadReport_Click(object sender, RoutedEventArgs e)
        {
            // An overview download needs GeneralCheck to pass and a chosen account whose login
            // check reports an online single or enterprise login. Any other result returns without
            // downloading.
            if (CheckManager.GeneralCheck())
            {
                MoudleAccountViewModel account = null;
                if (Gailan_AccountSelect.SelectedItem != null)
                {
                    account = accountList.First(d => d.VAccountID == Gailan_AccountSelect.SelectedItem.AccounID);
                    //如果不是离线就需要检测是否登录
                    CheckLoginResult loginResult = Report.Bll.BLLManager.AccountManager.CheckClientLoginStatus(account.VAccountID, true);
                    if (loginResult.ResultType != LoginResultType.SingleLoginOnline && loginResult.ResultType != LoginResultType.EnterpriseLoginOnline)
                        return;
                }
                else
                {
                    return;
                }

                //获取到当前查询的信息
                DateTime beginDate = dp_Gailan_Date.SelectedStartDate;
                // The download is started with Get_Gailan_Period, so it uses the same account,
                // device and dates that the charts show. AutoTaskFinishUpdate redraws the charts
                // when the task reports back, and the account is then selected through
                // MainManager.
                DateTime endDate = dp_Gailan_Date.SelectedEndDate;

                //下载日级别数据
                ReportCommand.DownLoadOnlineReport(Get_Gailan_Period(), AutoTaskFinishUpdate, true, true);
                //选择当前账户
                MainManager.ToSelectAccount(account.VAccountID, null);
            }
        }

        /// <summary>
        /// 报表列表的全选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_CheckedAll_Checked(object sender, RoutedEventArgs e)
        {
            // The header is three-state. True ticks every row and false clears every row. Null,
            // which DataGrid_MouseLeftButtonClick and ListView_Report_SelectionChanged set for a
            // mixed list, is pushed back to false here.
            if (CheckedAll.IsChecked == true)
            {
                foreach (VReportFileNew d in reportFileList)
                {
                    d.ProSelected = true;
                }
            }
            else if (CheckedAll.IsChecked == false)
            {
                foreach (VReportFileNew d in reportFileList)
                {
                    d.ProSelected = false;
                }
            }
            else
            {

                CheckedAll.IsChecked = false;
            }
        }
        #endregion 事件处理
        #region 功能处理
        private void ClearReportFilter()
        {
            // Empties and collapses the caption that ShowReportFilter writes.
            FileFilter.FilterTextContext = "";
            FileFilter.FilterTextVisibility = Visibility.Collapsed;
        }

        #region ListView的填充与右侧查询框的显示
        /// <summary>
        /// 列表重置
        /// </summary>
        private void ClearListView()
        {
            reportFileList.Clear();
        }
        /// <summary>
        /// 数据获取【执行】
        /// </summary>
        private void SearchData()
        {
            // The ListView is bound to reportFileList before anything fills it, so every later
            // Clear, Add and Remove on that collection shows without rebinding.
            ListView_Report.ItemsSource = reportFileList;

            // The thread itself does nothing but call SetReportFilterAsync, which hands all
            // control setup to InvokeHelper with the application object.
            Thread thread = new Thread(SetReportFilterAsync);
            //线程在后台运行
            thread.IsBackground = true;
            thread.Start();
        }
        /// <summary>
        /// 填充报表列表
        /// </summary>
        /// <param name="searchResult"></param>
        /// <param name="d"></param>
        private void FillReportListDataHandle(List<MReportFile> searchResult, ReportFileFilter d)
        {
            //历史数据删除
            ClearListView();
            // The list is cleared first, so a null result leaves it empty. Each MReportFile is
            // copied into a new VReportFileNew row.
            if (searchResult != null)
            {
                foreach (MReportFile model in searchResult)
                {
                    VReportFileNew viewModel = new VReportFileNew();
                    viewModel.Copy(model);

                    reportFileList.Add(viewModel);
                }
            }
        }
        /// <summary>
        /// 填充报表列表并显示查询条件
        /// </summary>
        /// <param name="searchResult"></param>
        /// <param name="d"></param>
        private void FillReportListAndFilterHandle(List<MReportFile> searchResult, ReportFileFilter d)
        {
            //历史数据删除
            ClearListView();
            if (searchResult != null)
            {
                foreach (MReportFile model in searchResult)
                {
                    VReportFileNew viewModel = new VReportFileNew();
                    viewModel.Copy(model);

                    reportFileList.Add(viewModel);
                }
            }
            // Besides refilling the rows like FillReportListDataHandle, this also writes the
            // filter caption for d.
            ShowReportFilter(d);
        }
        /// <summary>
        /// 显示查询条件
        /// </summary>
        /// <param name="d"></param>
        private void ShowReportFilter(ReportFileFilter d)
        {
            // The report type and device texts come from each enum's GetAttachBinderData. Both
            // dates are cut to yyyy-MM-dd and joined by ~, so times of day never show in the
            // caption.
            string filterText = string.Format("报表类型：{0}，设备：{1}，时间：{2}",
                d.ReportType.GetAttachBinderData(),
                d.DeviceType.GetAttachBinderData(),
                d.StartDate.ToString("yyyy-MM-dd") + "~" + d.EndDate.ToString("yyyy-MM-dd"));
            FileFilter.FilterTextContext = filterText;
            FileFilter.FilterTextVisibility = Visibility.Visible;
        }
        /// <summary>
        /// 填充查询框1
        /// </summary>
        /// <returns></returns>
        private ReportFileFilter Get_Filter()
        {
            try
            {
                // Any exception yields null instead of a filter, for example when manageAccount is
                // null or a combo box has no selection to unbox to int. The chart methods treat
                // null as nothing to load. SelectedValue is cast to int before the enum cast
                // because it holds the boxed Value.
                return new ReportFileFilter
                {
                    AccountId = this.manageAccount.VAccountID,
                    DeviceType = (DeviceType)(int)this.cbDeviceType.SelectedValue,
                    StartDate = dp_ReportDateRange.SelectedStartDate,
                    EndDate = dp_ReportDateRange.SelectedEndDate,
                    ReportType = (ReportCatagory)((int)this.cbReportType.SelectedValue)
                };

            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 填充查询框2
        /// </summary>
        /// <returns></returns>
        private ReportFileFilter Get_Gailan_Period()
        {
            // Returns null while gailanAccount is null. ReportType is not set here, so it keeps
            // its default.
            try
            {
                // The device is the one chosen in the overview's device combo box.
                return new ReportFileFilter
                {
                    AccountId = this.gailanAccount.VAccountID,
                    DeviceType = (DeviceType)deviceType,
                    StartDate = dp_Gailan_Date.SelectedStartDate,
                    EndDate = dp_Gailan_Date.SelectedEndDate,
                };

            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion ListView的填充与右侧查询框的显示

        #region 参数配置
        /// <summary>
        /// 获取权限配置
        /// </summary>
        private void GetReportPermition()
        {
            try
            {
                // Without a global ReportPermission nothing is built and aPermissionConfig stays
                // null. With a null config, ShowReportTab leaves the tabs as they are and
                // Button_CreateReport_Click limits no file type.
                if (BGlobalConfig.ReportPermission != null)
                {
                    //可以被修改
                    PermissionShenmaReport details = BGlobalConfig.ReportPermission.Details as PermissionShenmaReport;

                    aPermissionConfig = new Report.Model.Config.PermissionConfig();

                    // ISM and ISP must be explicitly true to show their tabs. ISB and IsMinAvi
                    // treat a missing value as granted: null or true sets the flag, and only false
                    // leaves it at its default. Example: ISB null and IsMinAvi false give
                    // IsBaseReport true and leave IsMinValiable unset.
                    if (details.ISM == true)
                    {
                        aPermissionConfig.IsShowManage = true;
                    }
                    if (details.ISP == true)
                    {
                        aPermissionConfig.IsShowReportView = true;
                    }
                    if ((details.ISB == null) || (details.ISB != null && (bool)details.ISB == true))
                    {
                        aPermissionConfig.IsBaseReport = true;
                    }
                    if ((details.IsMinAvi == null) || (details.IsMinAvi != null && (bool)details.IsMinAvi == true))
                    {
                        aPermissionConfig.IsMinValiable = true;
                    }

                    
                    // The week, month, custom and export flags are copied as they are. IsShowPPT,
                    // IsShowPDF and IsShowExcel decide in Button_CreateReport_Click whether a
                    // limit window appears instead of the create dialog.
                    aPermissionConfig.IsShowWeek = details.Week;
                    aPermissionConfig.IsShowMonth = details.Month;
                    aPermissionConfig.IsShowCustom = details.Custom;
                    aPermissionConfig.IsShowPPT = details.PPT;
                    aPermissionConfig.IsShowPDF = details.PDF;
                    aPermissionConfig.IsShowExcel = details.Excel;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 获取权限
        /// </summary>
        /// <returns></returns>
        private PermissionConfig PermissionOption()
        {
            // BaseReport and MinuteReport hold this as a callback, so each call returns whatever
            // config exists at that moment, which is null before Loaded.
            return aPermissionConfig;
        }
        #endregion 参数配置

        #region 报告中心的生成报告回调
        /// <summary>
        /// 后台下载完成后的自动插入,自动下载的回调
        /// </summary>
        /// <param name="d"></param>
        /// <param name="result"></param>
        /// <param name="e"></param>
        /// <param name="o"></param>
        private void AutoTaskFinishUpdate(TaskCommand d, bool? result, string e, object o)
        {
            try
            {
                // The task carries its starting filter as the first item of Params and the
                // downloaded totals as Data. The charts are redrawn from that filter rather than
                // from the pickers, so they match what was downloaded even if the pickers changed
                // in the meantime.
                ReportFileFilter filter = ((object[])d.Params)[0] as ReportFileFilter;
                GaiLanReport gaiLanReport = d.Data as GaiLanReport;

                //设置账户标题
                MyAccountTotal.SetAccountTitle(this.gailanAccount);
                // R_Report and L_Report go to the two total setters. When the task brought no
                // GaiLanReport, both are set to null, which clears the totals instead of leaving
                // earlier figures.
                if (gaiLanReport != null)
                {
                    //绘制账户大盘统计
                    MyAccountTotal.SetAccountReport(gaiLanReport.R_Report);
                    MyAccountTotal.SetLastAccountReport(gaiLanReport.L_Report);
                }
                else
                {
                    //绘制账户大盘统计
                    MyAccountTotal.SetAccountReport(null);
                    MyAccountTotal.SetLastAccountReport(null);
                }
                //账户消费图表
                ChartReportAccountData_Cost(filter);
                // 计划TOP10
                ChartReportPlan_Top(filter);
                // 关键词TOP
                ChartReportKeyword_Kword(filter);
                // 搜索词TOP20
                ChartReportQueryword_Top(filter);

            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("绘制本地的报表图表时失败：" + ex);
            }
        }

        /// <summary>
        /// 生成报告
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_CreateReport_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag picks the file type, and a missing Tag means PDF. For ppt, pdf and
            // xls the matching permission flag is checked; when it is false, GeneralCheck runs and
            // a FileTypeLimit window opens instead of the create dialog. An unknown tag is logged
            // and still leads to the create dialog with PDF.
            Button btn = sender as Button;
            Report.Model.FileExtension fileType = Report.Model.FileExtension.PDF;
            if (btn.Tag != null)
            {
                string tag = btn.Tag.ToString();
                FileTypeLimit limitWindow = null;
                switch (tag.ToLower())
                {
                    case "ppt":
                        fileType = Report.Model.FileExtension.PPT;
                        if (aPermissionConfig != null && !aPermissionConfig.IsShowPPT)
                        {
                            if (!CheckManager.GeneralCheck())
                                return;
                            limitWindow = new FileTypeLimit(Report.Model.FileExtension.PPT);
                        }
                        break;
                    case "pdf":
                        fileType = Report.Model.FileExtension.PDF;
                        if (aPermissionConfig != null && !aPermissionConfig.IsShowPDF)
                        {
                            if (!CheckManager.GeneralCheck())
                                return;
                            limitWindow = new FileTypeLimit(Report.Model.FileExtension.PDF);
                        }
                        break;
                    case "xls":
                        fileType = Report.Model.FileExtension.xls;
                        if (aPermissionConfig != null && !aPermissionConfig.IsShowExcel)
                        {
                            if (!CheckManager.GeneralCheck())
                                return;
                            limitWindow = new FileTypeLimit(Report.Model.FileExtension.xls);
                        }
                        break;
                    default:
                        if (!CheckManager.GeneralCheck())
                            return;
                        ReportLog.Report.Print.Error("未知的报告类型：" + tag);
                        break;
                }

                if (limitWindow != null)
                {
                    limitWindow.Owner = Application.Current.MainWindow;
                    limitWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    // The limit window is modeless, and the method returns right after showing it,
                    // so no create dialog opens for a type that is not allowed.
                    limitWindow.Show();
                    return;
                }
            }

            // The create dialog is modal and reports back through three events: new rows through
            // AddFileEvent, progress through ReportValueChanged, and the final result through
            // ReportFinished. manageAccount is passed as it is, so the report belongs to the
            // management tab's account.
            CreateReportWindow createWindow = new CreateReportWindow(manageAccount, fileType, aPermissionConfig) { aMainControl = this };
            createWindow.ReportValueChanged += CreateReportWindow_ReportValueChanged;
            createWindow.ReportFinished += CreateReportWindow_ReportFinished;
            createWindow.AddFileEvent += CreateReportWindow_AddFile;
            createWindow.Owner = Application.Current.MainWindow;
            createWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            createWindow.ShowDialog();
        }

        /// <summary>
        /// 生成报告时增加到列表
        /// </summary>
        /// <param name="d"></param>
        private void CreateReportWindow_AddFile(MReportFile d)
        {
            // The new file is wrapped in a row and added through AddFileToListView, which skips a
            // row the list already holds.
            VReportFileNew reportFile = new VReportFileNew();
            reportFile.Copy(d);
            AddFileToListView(reportFile);
        }

        /// <summary>
        /// 生成报告完成，更新报告状态
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e">是否成功</param>
        private void CreateReportWindow_ReportFinished(TaskCommand d, bool e)
        {
            try
            {
                // Params is expected to be an object array with the DBKey first and the TaskMate
                // second; if either is missing, nothing is updated. The record is looked up by
                // TaskMate.TaskUuid, which is also the FileUuid used in the update condition. Only
                // FileStatus and Remark are written back.
                object[] taskParams = d != null ? d.Params as object[] : null;
                DBKey key = taskParams != null ? taskParams[0] as DBKey : null;
                TaskMate taskMate = taskParams != null ? taskParams[1] as TaskMate : null;
                MReportFile reportFile = null;
                if (key != null && taskMate != null)
                {
                    reportFile = BReportFile.GetByIndex(key, taskMate.TaskUuid, new SqlColumn[0]);
                }
                else
                {
                    return;
                }

                if (reportFile != null)
                {
                    if (e)
                    {
                        reportFile.FileStatus = (int)ReportFileState.Success;
                        reportFile.Remark = "生成成功";
                    }
                    else
                    {
                        reportFile.FileStatus = (int)ReportFileState.Fail;
                        reportFile.Remark = "生成失败";
                    }
                }

                List<SqlWhere> whereList = new List<SqlWhere>();
                SqlWhere sqlWhere = new SqlWhere();
                sqlWhere.ColumnName = "FileUuid";
                sqlWhere.Search = ESqlSearchSign.Equal;
                sqlWhere.Connection = ESqlConnectionSign.And;
                sqlWhere.Value = taskMate.TaskUuid;
                whereList.Add(sqlWhere);
                BReportFile.Update(key, whereList, new List<MReportFile> { reportFile }, new string[] { "FileStatus", "Remark" });

                // The list is reloaded from storage on a pool thread rather than patched in place,
                // so the row shows the status and remark just written.
                ThreadPool.QueueUserWorkItem(LoadReportList, key);
                SaveCreateReportTip();
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("更新报告状态失败：" + ex);
            }
        }

        /// <summary>
        /// 首次生成报告后记录并隐藏提示图片
        /// </summary>
        private void SaveCreateReportTip()
        {
            // A stored -1 means the tip was never dismissed. Saving 4 makes GetCreateReportSetting
            // return 4 >> 2 = 1, so later openings hide the tip. Once the value is no longer -1,
            // nothing is saved again.
            if (ReportSettingManager.LoadIsCreateReportSetting() == -1)
            {
                ReportSettingManager.SaveIsCreateReportSetting(4);
                InvokeHelper.Invoke(Grid_ImageADS, () => Grid_ImageADS.Visibility = Visibility.Collapsed, DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// 获取生成报告的记录
        /// </summary>
        /// <returns></returns>
        private long GetCreateReportSetting()
        {
            // Shifts the stored value right by two bits. Example: 4 gives 1, which
            // ShowCreateReportTip reads as a report already created. -1 stays -1 under the
            // arithmetic shift, so the tip is shown.
            return ReportSettingManager.LoadIsCreateReportSetting() >> 2;
        }

        /// <summary>
        /// 生成报告进度
        /// </summary>
        /// <param name="d"></param>
        /// <param name="value"></param>
        /// <param name="maxValue"></param>
        /// <param name="state"></param>
        private void CreateReportWindow_ReportValueChanged(TaskCommand d, double value, double maxValue, object state)
        {
            try
            {
                // A null state is only logged. The row is found by matching FileUuid to the task's
                // TaskUuid. If no row matches, indexing the empty result throws and the catch logs
                // it, so progress for a file not in the list is dropped.
                if (state != null)
                {
                    TaskMate taskMate = ((object[])d.Params)[1] as TaskMate;
                    if (taskMate == null)
                        return;

                    reportFileList.Where(f => f.FileUuid == taskMate.TaskUuid).ToList()[0].CurrentValue = value;
                }
                else
                {
                    ReportLog.Report.Print.Error("报告进度信息为空");
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// 是否显示生成报告提示图片
        /// </summary>
        private void ShowCreateReportTip()
        {
            // Any value other than 1, including -1 when nothing was saved, leaves the tip visible.
            if (GetCreateReportSetting() == 1)
            {
                Grid_ImageADS.Visibility = Visibility.Collapsed;
                return;
            }
            Grid_ImageADS.Visibility = Visibility.Visible;
        }
        #endregion 报告中心的生成报告回调


        #endregion 功能处理

        #region 列表参数操作
        /// <summary>
        ///删除历史表格信息 
        /// </summary>
        /// <param name="reportFile"></param>
        private void DeleteOldReport(VReportFileNew reportFile)
        {
            try
            {
                VReportFileNew vFile = reportFile;
                if (vFile != null)
                {
                    #region 逻辑表删除
                    // The database record is deleted first, keyed by the row's own AccountID. Only
                    // when that reports success is the row removed and the file named
                    // FileUuid.FileExtension in ReportFileFolder deleted. A failed record delete
                    // leaves both the row and the file in place.
                    if (BReportFile.DeleteByUid(new DBKey { DBType = EDBType.ReportClient, Key = vFile.AccountID.ToString() }, vFile.FileUuid))
                    {
                        //列表remove
                        reportFileList.Remove(vFile);
                        #region 删除逻辑文件
                        //删除历史文件,不管dbmate信息是否插入成功
                        //先查询是否存在在该路径,存在则删除
                        string delFile = System.IO.Path.Combine(BGlobalConfig.ReportFileFolder, vFile.FileUuid + "." + vFile.FileExtension);
                        if (System.IO.File.Exists(delFile))
                        {
                            System.IO.File.Delete(delFile);
                        }

                        #endregion 删除逻辑文件
                    }
                    #endregion 逻辑表删除
                }
                else
                    ExControls.Windows.MessageDialog.Show("未选中报表", "系统提示");
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("删除历史报表出错:" + ex);
            }
        }
        /// <summary>
        /// 打开数据目前
        /// </summary>
        /// <param name="reportFile"></param>
        private void OpenReport(VReportFileNew reportFile)
        {
            try
            {
                if (reportFile != null)
                {
                    // The stored file is named by FileUuid plus its extension; for example,
                    // extension pdf gives the uuid followed by .pdf. If that file exists, Explorer
                    // opens with it selected; otherwise the report folder itself is opened.
                    string uidFileName = reportFile.FileUuid + "." + reportFile.FileExtension;                 

                    //先查询是否存在在该路径
                    string filePath = System.IO.Path.Combine(BGlobalConfig.ReportFileFolder, uidFileName);

                    if (System.IO.File.Exists(filePath))
                    {

                        OpenDirectory(filePath);
                    }
                    else
                    {
                        OpenDirectory(BGlobalConfig.ReportFileFolder);
                    }
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("打开布局表出错:" + ex);
            }
        }
        /// <summary>
        /// 打开文键
        /// </summary>
        /// <param name="path"></param>
        private void OpenDirectory(string path, string bakupPath = "")
        {
            try
            {
                // A file is shown selected in Explorer through the /select argument, and a
                // directory is opened directly. A path that is neither leads to a second call with
                // bakupPath, or with the application base directory when bakupPath is empty. A
                // missing report folder therefore falls back to the program folder.
                if (File.Exists(path))
                {
                    Process.Start(new ProcessStartInfo("explorer.exe")
                    {
                        Arguments = "/select," + path,
                    });

                }
                else if (Directory.Exists(path))
                {
                    Process.Start(new ProcessStartInfo("explorer.exe")
                    {
                        Arguments = path,
                    });

                }
                else
                {
                    string newBakupPath = AppDomain.CurrentDomain.BaseDirectory;
                    if (!string.IsNullOrEmpty(bakupPath))
                    {
                        newBakupPath = bakupPath;
                    }
                    OpenDirectory(newBakupPath);

                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("打开目录" + path + "出错:" + ex);
            }
        }

        #region 多条记录操作

        /// <summary>
        /// 删除选中行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_DeleteReport_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                Jwsem.Tracking.TrackingManager.Click(EModuleCode.报表管理, 6, "点击【批量删除任务】按钮");

                // GetSelectedReport returns null only after an exception and an empty list when
                // nothing is ticked; both end here without a message. One confirmation covers all
                // ticked rows, and each is then deleted through DeleteOldReport.
                List<VReportFileNew> checkedReportList = GetSelectedReport();
                if (checkedReportList == null || checkedReportList.Count == 0)
                {
                    return;
                }

                if (MessageDialog.Show("确认要删除选中的报告？", "删除报告", System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.Yes)
                {
                    foreach (VReportFileNew rf in checkedReportList)
                    {
                        DeleteOldReport(rf);
                    }
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("批量删除报告失败：" + ex);
            }
        }
        private void Button_OpenFolder_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                Jwsem.Tracking.TrackingManager.Click(EModuleCode.报表管理, 5, "点击【打开文件夹】按钮");

                // Exactly one ticked row is needed. None or more than one shows a message, while
                // null from a failed GetSelectedReport returns without one.
                List<VReportFileNew> checkedReportList = GetSelectedReport();
                if (checkedReportList == null)
                {
                    return;
                }
                else if (checkedReportList.Count == 0)
                {
                    MessageDialog.Show("选取一个任务", "打开文件夹");
                    return;
                }
                else if (checkedReportList.Count > 1)
                {
                    MessageDialog.Show("一次只能打开一个任务", "打开文件夹");
                    return;
                }
                OpenReport(checkedReportList[0]);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("打开文件夹失败：" + ex);
            }
        }
        private void Button_OpenReport_OnClick(object sender, RoutedEventArgs e)
        {
            Jwsem.Tracking.TrackingManager.Click(EModuleCode.报表管理, 4, "点击【打开报表】按钮");

            // OpenFile enforces the one-row rule and checks that the file exists.
            List<VReportFileNew> checkedReportList = GetSelectedReport();
            OpenFile(checkedReportList);
        }

        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="d"></param>
        private void OpenFile(List<VReportFileNew> d)
        {
            try
            {
                if (d == null)
                    return;
                // A null list comes from a failed GetSelectedReport and returns without a message.
                // Zero or several rows get a message instead.
                if (d.Count == 0)
                {
                    MessageDialog.Show("请选择1个报表进行打开", "打开报表");
                    return;
                }
                if (d.Count > 1)
                {
                    MessageDialog.Show("每次只能打开一个报表", "打开报表");
                    return;
                }

                VReportFileNew model = d[0];
                // This path is built from the file's uuid plus extension in the report folder, and the
                // file must exist before it is launched.
                string fileNewName = model.FileUuid + "." + model.FileExtension;
                string filePath = System.IO.Path.Combine(BGlobalConfig.ReportFileFolder, fileNewName);

                //判断文件是否存在
                if (!File.Exists(filePath))
                {
                    MessageDialog.Show("没有找到文件，打开失败", "打开报表");
                    return;
                }

                // The shell opens the document with the program associated with its extension.
                Process.Start(new ProcessStartInfo(filePath) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(" 打开文件消息" + ex);
            }
        }

        /// <summary>
        /// 列表项按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_ListItem_OnClick(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 列表操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_OpenOnlineItem_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // One handler serves the row buttons. Tag holds the row's FileUuid, and the
                // button's Name picks the action, so a button whose Name matches no case does
                // nothing. A uuid not found in reportFileList also returns without action.
                Button btn = sender as Button;
                if (btn.Tag == null)
                    return;
                string id = btn.Tag.ToString();
                VReportFileNew reportVM = null;
                List<VReportFileNew> dataList = null;
                if (reportFileList.Count > 0)
                {
                    dataList = reportFileList.Where(m => m.FileUuid == id).ToList();
                    if (dataList != null && dataList.Count() > 0)
                    {
                        reportVM = dataList[0];
                    }
                }
                if (reportVM == null)
                    return;

                switch (btn.Name)
                {
                    case "Button_OpenOnlineItem":
                        {
                            OpenFile(new List<VReportFileNew> { reportVM });
                        }
                        break;
                    case "Button_OnlineDownReport":
                        {
                            OpenReport(reportVM);
                        }
                        break;
                    case "Button_OnlineDeleteItem":
                        {
                            if (MessageDialog.Show("确认删除该行报表？", "删除消息", System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.Yes)
                            {
                                DeleteOldReport(reportVM);
                            }
                        }
                        break;
                };
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("列表操作失败：" + ex);
            }
        }

        #endregion 多条记录操作

        #region DataGrid的增加操作

        #region 内部方法
        /// <summary>
        /// 获取选中得行
        /// </summary>
        /// <returns></returns>
        private List<VReportFileNew> GetSelectedReport()
        {
            try
            {
                // Collects the rows whose ProSelected is true, in list order. An empty list means
                // nothing is ticked.
                List<VReportFileNew> reportList = new List<VReportFileNew>();
                if (reportFileList.Count > 0)
                {
                        foreach (VReportFileNew viewModel in reportFileList)
                        {
                            if (viewModel.ProSelected == true)
                            {
                                reportList.Add(viewModel);
                            }
                        }

                }

                return reportList;
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion 内部方法

        /// <summary>
        /// 全部选中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_CheckAll_OnClick(object sender, RoutedEventArgs e)
        {
            // Ticks every row but leaves the header check box as it is.
            if (reportFileList.Count > 0)
            {
                foreach (VReportFileNew viewModel in reportFileList)
                {
                    viewModel.ProSelected = true;
                }
            }

        }
        /// <summary>
        /// 全部不选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_CheckNone_OnClick(object sender, RoutedEventArgs e)
        {
            if (reportFileList.Count > 0)
            {
                foreach (VReportFileNew viewModel in reportFileList)
                {
                    viewModel.ProSelected = false;
                }
            }
        }
        /// <summary>
        /// 增加选中行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_MouseLeftButtonClick(object sender, MouseButtonEventArgs e)
        {
            // The clicked BoxLabel is found by walking up from the element under the mouse, and a
            // click outside one is ignored. The box's Tag holds the row's FileUuid, and every row
            // with that uuid is toggled.
            BoxLabel box = GetUIElement<BoxLabel>();
            if (box == null)
                return;

            string uid = box.Tag.ToString();
            // The click stays with the box: the row is not selected by it, so SelectionChanged does not tick it again.
            e.Handled = true;
            foreach (VReportFileNew viewModel in reportFileList)
            {
                if (viewModel.FileUuid == uid)
                {
                    viewModel.ProSelected = !viewModel.ProSelected;
                }
            }

            // The header follows the rows: all ticked gives true, none ticked gives false, and a
            // mix gives null. Example: three rows with two ticked set it to null. An empty list
            // gives true, because All is true when there are no items.
            if (reportFileList.All(d => d.ProSelected == true))
            {
                CheckedAll.IsChecked = true;
            }
            else if (reportFileList.All(d => d.ProSelected == false))
            {
                CheckedAll.IsChecked = false;
            }
            else
            {

                CheckedAll.IsChecked = null;
            }

        }
        /// <summary>
        /// 上边CheckBox取消木有被选择的现象
        /// </summary>
        private void CancelCheckedAll()
        {
            CheckedAll.IsChecked = false;

        }

        /// <summary>
        /// DataGrid使用，SelectionChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListView_Report_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection only adds ticks: each selected row is set to true, and a row that leaves
            // the selection keeps its tick. The header is then recomputed with the same three-way
            // rule as in DataGrid_MouseLeftButtonClick.
            if (this.ListView_Report.Items != null && this.ListView_Report.Items.Count > 0)
            {

                //先变TRUE
                foreach (object adsModel in this.ListView_Report.SelectedItems)
                {
                    VReportFileNew viewModel = adsModel as VReportFileNew;
                    viewModel.ProSelected = true;
                }
                if (reportFileList.All(d => d.ProSelected == true))
                {
                    CheckedAll.IsChecked = true;
                }
                else if (reportFileList.All(d => d.ProSelected == false))
                {
                    CheckedAll.IsChecked = false;
                }
                else
                {

                    CheckedAll.IsChecked = null;
                }
            }


        }

        #endregion DataGrid的增加操作

        #endregion 列表参数操作

        #region 获取元素

        /// <summary>
        /// 从viusualTree获取指定元素
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="element"></param>
        /// <returns></returns>
        private static T FindParent<T>(UIElement element) where T : UIElement
        {
            try
            {
                // The walk starts with the element itself, so a T that was hit directly is
                // returned. It then climbs through VisualTreeHelper.GetParent until a T is found;
                // it returns null when it passes the root or reaches a parent that is not a
                // UIElement.
                UIElement parent = element;

                while (parent != null)
                {
                    T correctlyTyped = parent as T;
                    if (correctlyTyped != null)
                    {
                        return correctlyTyped;
                    }

                    parent = VisualTreeHelper.GetParent(parent) as UIElement;
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
            return null;
        }

        /// <summary>
        /// 获取元素
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        private static T GetUIElement<T>() where T : UIElement
        {
            try
            {
                // Mouse.DirectlyOver can be null or not a UIElement. The as cast then gives null,
                // and FindParent returns null without walking.
                return FindParent<T>(Mouse.DirectlyOver as UIElement);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
                return null;
            }

        }


        #endregion 获取元素

        #region 创建班组

        public void AddFileToListView(VReportFileNew reportFile)
        {
            try
            {
                // Null is ignored, and a row for which Contains reports true is not added a second
                // time.
                if (reportFile == null)
                    return;
                if (!reportFileList.Contains(reportFile))
                {
                    reportFileList.Add(reportFile);
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("向报表中心增加元素也失败：" + ex);
            }
        }

        /// <summary>
        /// 数据获取
        /// </summary>
        private void SetReportFilterAsync()
        {
            InvokeHelper.InvokeOnCheck(Application.Current, () =>
            {
                // The combo boxes show Text and yield Value, and the casts of
                // SelectedValue to int elsewhere depend on this.
                cbReportType.DisplayMemberPath = "Text";
                cbReportType.SelectedValuePath = "Value";; 

                cbDeviceType.DisplayMemberPath = "Text";
                cbDeviceType.SelectedValuePath = "Value"; ;

                cbDeviceType_GaiLan.DisplayMemberPath = "Text";
                cbDeviceType_GaiLan.SelectedValuePath = "Value"; ;


                // Both management selectors start on their first option, and the overview device
                // selector does the same below.
                this.cbReportType.ItemsSource = Report.Model.CommonDataSource.OptimizeReportTypeSource;
                this.cbDeviceType.ItemsSource = CommonDataSource.GL_DeviceTypeSource;
                this.cbDeviceType.SelectedIndex = 0;
                this.cbReportType.SelectedIndex = 0;

                cbDeviceType_GaiLan.ItemsSource = CommonDataSource.DeviceTypeSource;
                this.cbDeviceType_GaiLan.SelectedIndex = 0;
                // The overview range defaults to seven days back through yesterday, and its upper
                // limit is today. Example: opened on day 10, it spans day 3 to day 9. The start
                // keeps the current time of day. The management range runs from seven days back
                // through today.
                dp_Gailan_Date.SelectedStartDate = DateTime.Now.AddDays(-7);
                dp_Gailan_Date.SelectedEndDate = DateTime.Now.AddDays(-1);
                dp_Gailan_Date.EndDate = DateTime.Now.Date;


                dp_ReportDateRange.SelectedStartDate = DateTime.Now.AddDays(-7);
                dp_ReportDateRange.SelectedEndDate = DateTime.Now.Date;
                dp_ReportDateRange.EndDate = DateTime.Now.Date;
            });
        }

        /// <summary>
        /// 加载账户列表
        /// </summary>
        private void LoadAccountList()
        {
            try
            {
                // D_GetAccountList is a delegate set elsewhere; while it is null, no accounts are
                // loaded.
                if (Report.Bll.BLLManager.AccountManager.D_GetAccountList == null)
                    return;

                List<ResGetAccList> accounts = Report.Bll.BLLManager.AccountManager.D_GetAccountList();
                if (accounts != null && accounts.Count > 0)
                {
                    // Only accounts whose ShenmaData.IsCloud equals 1 are kept. If there are none,
                    // the existing list and selections are left as they were.
                    List<ResGetAccList> cloudAccounts = accounts.FindAll(d => d.ShenmaData.IsCloud == 1);
                    if (cloudAccounts != null && cloudAccounts.Count > 0)
                    {
                        accountList.Clear();
                        int selectIndex = 0;
                        // The remembered account's position picks the starting selection, with 0
                        // used when nothing matches, including a stored -1. Example: three cloud
                        // accounts with the remembered ID on the third give selectIndex 2, and
                        // that account is then selected in all three pickers.
                        long aConfigUID = ReportSettingManager.LoadIsSelectSetting();
                        for (int i = 0; i < cloudAccounts.Count; i++)
                        {
                            ResGetAccList account = cloudAccounts[i];
                            if (aConfigUID == account.AccID)
                            {
                                selectIndex = i;
                            }
                            MoudleAccountViewModel viewModel = new MoudleAccountViewModel();
                            viewModel.LoginName = account.LName;
                            viewModel.VAccountName = account.AccName;
                            viewModel.VAccountID = account.AccID;
                            viewModel.VOnlineStatus = account.ShenmaData.OnlineStatus;
                            accountList.Add(viewModel);
                        }
                        cbAccountList.ToSelect(accountList[selectIndex]);
                        Gailan_AccountSelect.ToSelect(accountList[selectIndex]);
                        BaseReport.brAccountList.ToSelect(accountList[selectIndex]);
                    }
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("加载账户列表失败：" + ex);
            }
        }

        /// <summary>
        /// 刷新当前账户的报表列表
        /// </summary>
        private void RefreshReportList()
        {
            // The account ID string is the database key. Reading runs on a pool thread, and
            // LoadReportList puts the rows back through InvokeHelper.
            if (manageAccount == null)
                return;

            DBKey key = new DBKey();
            key.DBType = EDBType.ReportClient;
            key.Key = manageAccount.VAccountID.ToString();
            ThreadPool.QueueUserWorkItem(LoadReportList, key);
        }

        /// <summary>
        /// 从本地读取报表列表
        /// </summary>
        /// <param name="d"></param>
        private void LoadReportList(object d)
        {
            try
            {
                DBKey key = d as DBKey;
                if (key == null)
                    return;

                // A state that is not a DBKey returns at once. A null result leaves the shown list
                // as it was, while an empty result clears it.
                List<MReportFile> fileList = BReportFile.GetList(key, null, null, null, new SqlColumn[0]);
                if (fileList != null)
                {
                    // The clear and the adds are marshalled to the UI thread as one action, so
                    // overlapping reloads cannot interleave their rows.
                    InvokeHelper.InvokeOnCheck(this, () =>
                    {
                        reportFileList.Clear();
                        foreach (MReportFile file in fileList)
                        {
                            VReportFileNew fileNew = new VReportFileNew();
                            fileNew.Copy(file);
                            reportFileList.Add(fileNew);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("加载报表列表失败：" + ex);
            }
        }

        /// <summary>
        /// 显示图片Tab
        /// </summary>
        private void ShowReportTab()
        {
            // With no config, the tabs keep their XAML visibility. Each tab and its grid are shown
            // only when the matching flag is true. If both flags are false, no tab is visible,
            // First throws, and UserControl_Loaded's catch logs it.
            if (aPermissionConfig != null)
            {
                if (aPermissionConfig.IsShowReportView == true)
                {
                    Tab_ReportView.Visibility = Visibility.Visible;
                    Grid_ReportView.Visibility = Visibility.Visible;
                }
                else
                {
                    Tab_ReportView.Visibility = Visibility.Collapsed;
                    Grid_ReportView.Visibility = Visibility.Collapsed;
                }

                if (aPermissionConfig.IsShowManage == true)
                {
                    Tab_ReportManage.Visibility = Visibility.Visible;
                    Grid_ReportManage.Visibility = Visibility.Visible;
                }
                else
                {
                    Tab_ReportManage.Visibility = Visibility.Collapsed;
                    Grid_ReportManage.Visibility = Visibility.Collapsed;
                }
                // The window opens on the first tab that shows.
                TabControl_Report.SelectedItem = TabControl_Report.Items.Cast<TabItem>().First(t => t.Visibility == Visibility.Visible);
            }

        }
        /// <summary>
        /// 清除图表数据
        /// </summary>
        private void ReportClear()
        {
            // Empties the totals and every overview chart, pie charts included. Nothing is
            // reloaded here, so the account and device handlers follow it with DownLoadData.
            MyAccountTotal.Clear();
            MyAccountCost.ClearChartData();
            MyAccountCostPie.ClearChartData();
            MyAccountView.ClearChartData();
            MyAccountViewPie.ClearChartData();
            MyAccountClick.ClearChartData();
            MyAccountClickPie.ClearChartData();
            MyAccountCtr.ClearChartData();
            MyAccountCtrPie.ClearChartData();
            MyPlanTop.ClearChartData();
            MyKeywordTop.ClearDataSource();
            MyQuerywordTop.ClearData();
        }
        /// <summary>
        /// 绘制图表
        /// </summary>
        private void DownLoadData(ReportFileFilter d)
        {
            // The title always comes from gailanAccount, while the charts use the account in d,
            // and each chart method returns at once when d is null. The chart calls only queue
            // work, so this method does not wait for any chart.
            MyAccountTotal.SetAccountTitle(this.gailanAccount);
            //账户消费图表
            ChartReportAccountData_Cost(d);
            // 计划TOP10
            ChartReportPlan_Top(d);
            // 关键词TOP
            ChartReportKeyword_Kword(d);
            // 搜索词TOP20
            ChartReportQueryword_Top(d);
        }

        #region 写左边下边的图

        /// <summary>
        /// 绘制账户消费趋势图
        /// </summary>
        /// <param name="d"></param>
        private void ChartReportAccountData_Cost(ReportFileFilter d)
        {
            if (d == null)
                return;

            //1、趋势图表
            DBKey accountKey = new DBKey();
            // One AccountRpt key is shared by the four trend charts. Each load is queued as its
            // own pool item, so the charts load independently and may finish in any order.
            accountKey.DBType = EDBType.AccountRpt;
            accountKey.Key = d.AccountId.ToString();
            ThreadPool.QueueUserWorkItem(o => MyAccountCost.LoadChartData(accountKey, d.DeviceType, d.StartDate, d.EndDate));

            // 2、绘制展现趋势
            ThreadPool.QueueUserWorkItem(o => MyAccountView.LoadChartData(accountKey, d.DeviceType, d.StartDate, d.EndDate));
            //3、绘制点击趋势
            ThreadPool.QueueUserWorkItem(o => MyAccountClick.LoadChartData(accountKey, d.DeviceType, d.StartDate, d.EndDate));
            //4、绘制点击率趋势
            ThreadPool.QueueUserWorkItem(o => MyAccountCtr.LoadChartData(accountKey, d.DeviceType, d.StartDate, d.EndDate));
        }


        /// <summary>
        /// 计划top
        /// </summary>
        /// <param name="d"></param>
        private void ChartReportPlan_Top(ReportFileFilter d)
        {
            if (d == null)
                return;
            try
            {
                //计划消费top10
                DBKey planKey = new DBKey();
                planKey.DBType = EDBType.PlanRpt;
                planKey.Key = d.AccountId.ToString();
                // The last argument limits the plan chart to the top 10; the query word chart
                // below asks for 20.
                ThreadPool.QueueUserWorkItem(o => MyPlanTop.LoadChartData(planKey, d.DeviceType, d.StartDate, d.EndDate, 10));
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("绘制计划TOP失败：" + ex);
            }

        }


        /// <summary>
        /// 关键词top
        /// </summary>
        /// <param name="d"></param>
        private void ChartReportKeyword_Kword(ReportFileFilter d)
        {
            if (d == null)
                return;
            try
            {
                //关键词top
                DBKey keywordKey = new DBKey();
                keywordKey.DBType = EDBType.KeywordRpt;
                keywordKey.Key = d.AccountId.ToString();
                // The keyword table is given no count, so how many rows it shows is left to
                // MyKeywordTop.
                ThreadPool.QueueUserWorkItem(o => MyKeywordTop.LoadDataSource(keywordKey, d.DeviceType, d.StartDate, d.EndDate));
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(":" + ex);
            }

        }


        /// <summary>
        /// 搜索词top
        /// </summary>
        /// <param name="d"></param>
        private void ChartReportQueryword_Top(ReportFileFilter d)
        {
            if (d == null)
                return;
            try
            {
                //搜索词消费top20
                DBKey querywordKey = new DBKey();
                querywordKey.DBType = EDBType.QuerywordRpt;
                querywordKey.Key = d.AccountId.ToString();
                // Each chart reads the data its DBType names (AccountRpt, PlanRpt, KeywordRpt or
                // QuerywordRpt), and every one is keyed by the account ID string from d.
                ThreadPool.QueueUserWorkItem(o => MyQuerywordTop.LoadChartData(querywordKey, d.DeviceType, d.StartDate, d.EndDate, 20));
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("绘制搜索词TOP失败：" + ex);
            }

        }



        #endregion 写左边下边的图

        #endregion 创建班组
    }
}
