/*
 * Drives a WPF report screen in which rows of radio buttons choose the account, report level,
 * report type, region split, creative type and daily-or-summed statistics, and a view button turns
 * the checked, visible buttons into a BaseReportFileFilter. The level and report-type handlers
 * keep the rows consistent by hiding choices a level does not offer and re-checking the first
 * visible button of a row, so the later read-back finds a checked button where one is needed. A
 * view click checks permission and the account's login state, reads level, day mode and report
 * type into fields in that order, shows the matching result panel, and passes the filter to
 * ReportCommand.DownLoadBaseReport with InitialDateBinding as the callback. That callback records
 * the filter as the one on screen and routes it to one of nine Center*Helper objects, each bound
 * to one panel. Export reuses the same routing with the recorded filter, and changing the selected
 * account clears the visible panel through its helper.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Pro.PlatformShenma;
using Report.Bll;
using BLLManager = Report.Bll.BLLManager;
using Report.MainReport.Command;
using Report.MainReport.Controls;
using Report.MainReport.Log;
using Report.Model;
using Report.Model.Common;
using Report.MainReport.Manage;
using Report.ExControls.Windows;
using Report.Model.Config;

namespace Report.MainReport.View.BaseReportControls
{
    /// <summary>
    /// BaseReport.xaml 的交互逻辑
    /// </summary>
    public partial class BaseReport : UserControl
    {
        /// <summary>
        /// 当前选中的账户
        /// </summary>
        private long _accountId;

        /// <summary>
        /// 设备类型
        /// </summary>
        private DeviceType _deviceType;

        /// <summary>
        /// 层级类型
        /// </summary>
        private BaseReportLevel _baseReportLevel;

        /// <summary>
        /// 创意类型
        /// </summary>
        private TemplateMold _templateMold;

        /// <summary>
        /// 是否按日统计
        /// </summary>
        private bool _isSingleDay;

        /// <summary>
        /// 一般报告类型
        /// </summary>
        private ReportMold _generalReportType;

        /// <summary>
        /// Called on every view click; a null result lets the click go on, while a config whose
        /// IsBaseReport is false stops it before any account or level is read.
        /// </summary>
        public static Func<PermissionConfig> GetPermission;

        /// <summary>
        /// Set both when the account list selection changes and on each view click that passes the
        /// login check; InitialReportFileFilter takes the account id and name from it.
        /// </summary>
        private MAccountSelect _currAccount;

        /// <summary>
        /// 当前显示的数据的查询条件
        /// </summary>
        private BaseReportFileFilter _shownFilter;

        /// <summary>
        /// InitializeComponent runs first because the event wiring and every helper below use the
        /// named controls that it creates from the markup.
        /// </summary>
        public BaseReport()
        {
            InitializeComponent();
            // InitialAccount clears whichever result panel is visible whenever a different account
            // is picked.
            brAccountList.SelectedItemChanged += InitialAccount;
            HotkeyManager.LoadConfig("");

            // DateTime.Now.Date is today at midnight, so the default range ends on the current
            // day; the start date is left to the picker.
            baseReport_Date.EndDate = DateTime.Now.Date;
            // Each helper is bound to one panel and fills or exports it; the panel names in
            // InitialAccount and the level and report cases in InitialDateBinding and export
            // choose between these helpers.
            _accountHelper = new CenterAccountHelper(AccountPanel);

            _regionHelper = new CenterRegionHelper(RegionPanel);
            _cityHelper = new CenterCityHelper(CityPanel);
            _invalidateHelper = new CenterInvalidateHelper(InvalidPanel);
            _planHelper = new CenterPlanHelper(PlanPanel);
            _groupHelper = new CenterGroupHelper(GroupPanel);
            _creativeHelper = new CenterCreativeHelper(CreativePanel);
            _keywordHelper = new CenterKeywordHelper(KeywordPanel);
            _querywordHelper = new CenterQuerywordHelper(QuerywordPanel);

        }



        #region 界面刷新功能

        /// <summary>
        /// 切换查询级别
        /// </summary>
        private void NormalLevel_Selected(object d, RoutedEventArgs e)
        {
            // Checked also fires when IsChecked is set from code, including the IsChecked="True"
            // on AccountLevel in the markup, which fires inside InitializeComponent before the rows
            // below exist; those rows are declared as ResetAccountLevel leaves them. Every later
            // level change resets the report type, creative and day rows below.
            if (IsSingleDay == null)
            {
                return;
            }
            // The sender's Name picks the reset; every branch resets the report type, creative and
            // day rows and differs only in which report types it hides and whether the creative
            // rows are shown.
            switch ((d as RadioButton).Name)
            {
                case "AccountLevel":
                    // No report type is hidden at account level, so data, region and invalid-click
                    // reports can all be chosen.
                    ResetAccountLevel();//inside:IsSingleDay =  true   
                    break;
                // Plan level hides the invalid-click report but keeps the region report.
                case "PlanLevel":
                    ResetPlanLevel();
                    break;
                // Creative level hides the region and invalid-click reports and is the only level
                // that shows the creative type rows.
                case "CreativeLevel":
                    ResetCreativeLevel();
                    break;
                // These three levels offer only the reports left after hiding the region and
                // invalid-click buttons, and they collapse the creative rows.
                case "GroupLevel":
                case "KeyWordLevel":
                case "QuerywordLevel":
                    ResetLevels();
                    break;
            }
        }

        /// <summary>
        /// 创意 三个按钮
        /// </summary>
        private void CreativeLevel_Click(object d, RoutedEventArgs e)
        {
            // Only radio buttons are handled; the branch taken depends on which creative type was
            // clicked and whether it ended up checked.
            if (d is RadioButton)
            {
                var rbtn = d as RadioButton;
                // Choosing attached creatives shows the attached sub-row and hides the senior one;
                // the query creative row is shown for either of these two choices.
                if (rbtn.Name.Equals("attachCreative") && rbtn.IsChecked == true)
                {
                    QueryCreative.Visibility = Visibility.Visible;//START
                    AttachCreative.Visibility = Visibility.Visible;
                    SeniorCreative.Visibility = Visibility.Collapsed;
                    // Every attached button is made visible and unchecked before the first one in
                    // markup order is checked, so exactly one sub-type starts selected, for
                    // example the first listed one after each switch to attached creatives.
                    List<RadioButton> visibleButton = new List<RadioButton>();
                    //选一种 其他的都取消
                    foreach (var visibleChild in AttachCreative.Children)
                    {
                        if (visibleChild is RadioButton)
                        {
                            var child = visibleChild as RadioButton;
                            child.Visibility = Visibility.Visible;
                            child.IsChecked = false;
                            visibleButton.Add(child);
                        }
                    }
                    // This indexing assumes the attached row holds at least one radio button.
                    visibleButton[0].IsChecked = true;
                    // The hidden senior row keeps no checked button, since HandleSeniorCreative
                    // filters only on each button's own Visibility and IsChecked, which stay
                    // Visible here.
                    foreach (var visibleChild in SeniorCreative.Children)
                    {
                        if (visibleChild is RadioButton)
                        {

                            (visibleChild as RadioButton).IsChecked = false;

                        }
                    }
                }
                else if (rbtn.Name.Equals("seniorCreative") && rbtn.IsChecked == true)
                {
                    // Mirror of the attached branch: the senior sub-row is shown, its first button
                    // checked, and every attached button cleared.
                    QueryCreative.Visibility = Visibility.Visible;
                    AttachCreative.Visibility = Visibility.Collapsed;
                    SeniorCreative.Visibility = Visibility.Visible;
                    List<RadioButton> visibleButton = new List<RadioButton>();
                    //选一种 其他的都取消
                    foreach (var visibleChild in SeniorCreative.Children)
                    {
                        if (visibleChild is RadioButton)
                        {
                            var child = visibleChild as RadioButton;
                            child.Visibility = Visibility.Visible;
                            child.IsChecked = false;
                            visibleButton.Add(child);
                        }
                    }
                    visibleButton[0].IsChecked = true;
                        foreach (var visibleChild in AttachCreative.Children)
                        {
                            if (visibleChild is RadioButton)
                            {

                                (visibleChild as RadioButton).IsChecked = false;

                            }
                        }
                }
                else
                {
                    //选一种 其他的都取消
                    QueryCreative.Visibility = Visibility.Collapsed;
                    // Any other outcome, such as picking the normal creative type, hides both
                    // sub-rows and the query row and clears every sub-type choice.
                    AttachCreative.Visibility = Visibility.Collapsed;
                    SeniorCreative.Visibility = Visibility.Collapsed;
                    foreach (var visibleChild in AttachCreative.Children)
                    {
                            if (visibleChild is RadioButton)
                            {

                                (visibleChild as RadioButton).IsChecked = false;

                            }
                    }
                    foreach (var visibleChild in SeniorCreative.Children)
                    {
                        if (visibleChild is RadioButton)
                        {

                            (visibleChild as RadioButton).IsChecked = false;

                        }
                    }
                }

            }
        }

        /// <summary>
        /// 区域与城市 二个按钮 展示其他参数
        /// </summary>
        private void Region_Click(object d, RoutedEventArgs e)
        {
            if (d is RadioButton)
            {
                var rbtn = d as RadioButton;
                // A region report shows the province/city row and pre-checks its first button, so
                // HandlerReport can map the choice to a province or city report.
                if (rbtn.Name.Equals("DistrictReport") && rbtn.IsChecked == true)
                {
                    ProvinceAndCity.Visibility = Visibility.Visible;
                    //选一种 其他的都取消
                    List<RadioButton> visibleButton = new List<RadioButton>();
                    //选一种 其他的都取消
                    foreach (var visibleChild in ProvinceAndCity.Children)
                    {
                        if (visibleChild is RadioButton)
                        {
                            var child = visibleChild as RadioButton;
                            visibleButton.Add(child);
                        }
                    }
                    visibleButton[0].IsChecked = true;
                    // Both day buttons are shown again in case an invalid-click choice had
                    // collapsed one; the checked one is left as it was.
                    foreach (var visibleChild in IsSingleDay.Children)
                    {
                        if (visibleChild is RadioButton)
                        {
                            (visibleChild as RadioButton).Visibility = Visibility.Visible;
                        }
                    }
                }
                else if (rbtn.Name.Equals("InvalidClickReport") && rbtn.IsChecked == true)
                {
                    // An invalid-click report has no province/city split, so that row is hidden
                    // and its buttons cleared.
                    ProvinceAndCity.Visibility = Visibility.Collapsed;
                    foreach (var visibleChild in ProvinceAndCity.Children)
                    {
                        if (visibleChild is RadioButton)
                        {
                            (visibleChild as RadioButton).IsChecked = false;
                        }
                    }
                    // Only SingleDays is left visible and it is checked, so the view click reads
                    // the day mode as per-day for an invalid-click report; SumDays is collapsed
                    // and therefore skipped by that read.
                    foreach (var visibleChild in IsSingleDay.Children)
                    {
                        if (visibleChild is RadioButton)
                        {
                            var child = visibleChild as RadioButton;
                            //按日统计展示 按日
                            child.Visibility = Visibility.Collapsed;
                            if (child.Name.Equals("SingleDays"))
                            {
                                child.Visibility = Visibility.Visible;
                                child.IsChecked = true;
                            }
                        }
                    }
                }
                else
                {
                    // Any other report type, such as the data report, hides and clears the
                    // province/city row and restores both day buttons.
                    ProvinceAndCity.Visibility = Visibility.Collapsed;
                    foreach (var visibleChild in ProvinceAndCity.Children)
                    {
                        if (visibleChild is RadioButton)
                        {
                            (visibleChild as RadioButton).IsChecked = false;
                        }
                    }
                    foreach (var visibleChild in IsSingleDay.Children)
                    {
                        if (visibleChild is RadioButton)
                        {
                            (visibleChild as RadioButton).Visibility = Visibility.Visible;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 重置区域与城市和无效点击按日设置
        /// </summary>
        private void ResetAccountLevel()
        {
            // An empty list hides no report type, so every report type button stays visible.
            List<string> constraints = new List<string>();
            ResetReportType(constraints);//并调整ProvinceAndCity
            ResetCreative(false);
            ResetIsSingday(true);
        }

        /// <summary>
        /// 重置区域与城市和无效点击按日设置
        /// </summary>
        private void ResetPlanLevel()
        {
            // With only InvalidClickReport hidden, ResetReportType also hides and clears the
            // province/city row even though the region report stays available.
            List<string> constraints = new List<string>();
            constraints.Add("InvalidClickReport");
            ResetReportType(constraints);//并调整ProvinceAndCity
            ResetCreative(false);
            ResetIsSingday(true);
        }

        /// <summary>
        /// 重置区域与城市和无效点击按日设置
        /// </summary>
        private void ResetCreativeLevel()
        {
            //创意重置
            List<string> constraints = new List<string>();
            // Hiding both buttons leaves the data report as the visible report type, assuming the
            // row holds only these three, and ResetCreative(true) opens the creative type row.
            constraints.Add("DistrictReport");
            constraints.Add("InvalidClickReport");
            ResetReportType(constraints);//并调整ProvinceAndCity
            ResetCreative(true);
            ResetIsSingday(true);
        }

        /// <summary>
        ///  重置区域与城市和无效点击按日设置
        /// </summary>
        private void ResetLevels()
        {
            List<string> constraints = new List<string>();
            // Same report restrictions as creative level, but the creative rows are collapsed and
            // cleared.
            constraints.Add("DistrictReport");
            constraints.Add("InvalidClickReport");
            ResetReportType(constraints);//并调整ProvinceAndCity
            ResetCreative(false);
            ResetIsSingday(true);
        }

        /// <summary>
        /// 重置区域与城市和无效点击按日设置
        /// </summary>
        private void ResetRegionLevel()
        {
            // Same report restrictions as ResetLevels, but the creative rows are left untouched.
            List<string> constraints = new List<string>();
            constraints.Add("DistrictReport");
            constraints.Add("InvalidClickReport");
            ResetReportType(constraints);//并调整ProvinceAndCity
            ResetIsSingday(true);
        }

        /// <summary>
        /// 重置区域与城市和无效点击按日设置
        /// </summary>
        private void ResetCityLevel()
        {
            // Identical steps to ResetRegionLevel.
            List<string> constraints = new List<string>();
            constraints.Add("DistrictReport");
            constraints.Add("InvalidClickReport");
            ResetReportType(constraints);//并调整ProvinceAndCity
            ResetIsSingday(true);
        }

        /// <summary>
        /// 创意选项
        /// </summary>
        /// <param name="flag"></param>
        private void ResetCreative(bool flag)
        {
            //true 重置
            if (flag)
            {
                // The label and the creative type row are shown; the attached and senior sub-rows
                // stay as they are until CreativeLevel_Click opens one.
                CreativeType.Visibility = Visibility.Visible;
                ChosedCreative.Visibility = Visibility.Visible;
                // All creative types are unchecked before the first in markup order is checked, so
                // a fresh creative level starts with one choice.
                List<RadioButton> visibleButton = new List<RadioButton>();
                //选一种 其他的都取消
                foreach (var visibleChild in ChosedCreative.Children)
                {
                    if (visibleChild is RadioButton)
                    {
                        var child = visibleChild as RadioButton;
                        child.IsChecked = false;
                        visibleButton.Add(child);
                    }
                }
                visibleButton[0].IsChecked = true;
            }
            //false 收起 
            else
            {
                // Collapses the label, the type row, both sub-rows and the query row, then clears
                // every button in the three groups so no earlier creative choice is kept.
                CreativeType.Visibility = Visibility.Collapsed;
                ChosedCreative.Visibility = Visibility.Collapsed;
                AttachCreative.Visibility = Visibility.Collapsed;
                SeniorCreative.Visibility = Visibility.Collapsed;
                QueryCreative.Visibility = Visibility.Collapsed;

                //选一种 其他的都取消
                foreach (var visibleChild in ChosedCreative.Children)
                {
                    if (visibleChild is RadioButton)
                    {
                        (visibleChild as RadioButton).IsChecked = false;
                    }
                }
                foreach (var visibleChild in AttachCreative.Children)
                {
                    if (visibleChild is RadioButton)
                    {
                        (visibleChild as RadioButton).IsChecked = false;
                    }
                }
                foreach (var visibleChild in SeniorCreative.Children)
                {
                    if (visibleChild is RadioButton)
                    {
                        (visibleChild as RadioButton).IsChecked = false;
                    }
                }
            }
        }

        /// <summary>
        /// 设置报告类型
        /// </summary>
        /// <param name="names"></param>
        private void ResetReportType(List<string> names)
        {
            // First pass shows and unchecks every report type, collapses those whose Name is in
            // the list, and gathers the rest in markup order.
            List<RadioButton> visibleButton = new List<RadioButton>();
            foreach (var item in ReportType.Children)
            {
                if (item is RadioButton)
                {
                    var temp = item as RadioButton;
                    temp.Visibility = Visibility.Visible;
                    temp.IsChecked = false;
                    string name = temp.Name;
                    // A null or empty list leaves all buttons visible; each name is compared with
                    // every list entry, so a list entry matching no button has no effect.
                    if (null != names && names.Count > 0)
                    {
                        foreach (var obj in names)
                        {
                            if (name.Equals(obj))
                            {
                                temp.Visibility = Visibility.Collapsed;
                            }
                        }
                    }
                    if (temp.Visibility == Visibility.Visible)
                    {
                        visibleButton.Add(temp);
                    }
                }
            }
            // The first visible report type becomes the checked one; with one hidden, for example
            // InvalidClickReport at plan level, the first remaining button in markup order is
            // checked.
            visibleButton[0].IsChecked = true;

            // Second pass: if InvalidClickReport is hidden, which holds at every level except
            // account level, the province/city row is hidden and cleared and the scan stops.
            foreach (var child in ReportType.Children)
            {
                if ((child as RadioButton).Name.Equals("InvalidClickReport") && (child as RadioButton).Visibility == Visibility.Collapsed)
                {
                    ProvinceAndCity.Visibility = Visibility.Collapsed;
                    foreach (var visibleChild in ProvinceAndCity.Children)
                    {
                        if (visibleChild is RadioButton)
                        {
                            (visibleChild as RadioButton).IsChecked = false;
                        }
                    }
                    // At account level nothing is hidden, so this row keeps its state;
                    // HandlerReport reads it only while DistrictReport is checked, so leftover
                    // checks there are not read.
                    return;
                }
            }
        }

        /// <summary>
        /// 按日统计设置
        /// </summary>
        /// <param name="flag"></param>
        private void ResetIsSingday(bool flag)
        {
            // True shows the day row, its label and both day buttons; false collapses the row and
            // its label.
            if (flag)
            {
                IsSingleDay.Visibility = Visibility.Visible;
                // The row, its label and both day buttons (an invalid-click choice may have
                // collapsed one) are shown.
                SumMethod.Visibility = Visibility.Visible;                
                foreach (var visibleChild in IsSingleDay.Children)
                {
                    if (visibleChild is RadioButton)
                    {
                        (visibleChild as RadioButton).Visibility = Visibility.Visible;
                    }
                }
            }
            else
            {
                IsSingleDay.Visibility = Visibility.Collapsed;
                SumMethod.Visibility = Visibility.Collapsed;
            }
        }
        #endregion
        /// <summary>
        /// Steps run in a fixed order: permission, account and login check, level, day mode, report
        /// type, panel, then the download, because PresentPanel and the filter read the fields the
        /// earlier steps set.
        /// </summary>
        private void ButtonCreateBaseReport_Click(object sender, RoutedEventArgs e)
        {

            PermissionConfig pconfg = GetPermission();
            // Without base-report permission, a failed CheckManager.GeneralCheck returns silently,
            // otherwise a FileTypeLimit window explains the lack of permission; either way nothing
            // is downloaded.
            if ((pconfg != null) && !pconfg.IsBaseReport)
            {
                if (!CheckManager.GeneralCheck())
                {
                    return;
                }
                // The window is owned by and centred on the application's main window and shown
                // modelessly, so the method returns at once.
                new FileTypeLimit(FileExtension.R)
                {
                    TextBlock_Desc = { Text = "权限不足，工具版无法下载基础报告，请使用控制台" },
                    Owner = Application.Current.MainWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                }.Show();
                return;
            }

            //账户
            MAccountSelect selectAccount = null;
            // With no account selected the click does nothing.
            if (brAccountList.SelectedItem != null)
            {
                selectAccount = brAccountList.SelectedItem;
                // A not-logged-in account or one with a running task ends the click; any other
                // result type lets it go on.
                var check_result = BLLManager.AccountManager.CheckClientLoginStatus(selectAccount.AccounID,true);
                if ((check_result.ResultType == LoginResultType.NOTLOGIN) || (check_result.ResultType == LoginResultType.TASKRUNING))
                {
                    return;
                }
                _currAccount = selectAccount;
            }
            else
            {
                return;
            }
            _accountId = selectAccount.AccounID;

            //查询级别
            HandlerLevel();

            //添加按日统计
            foreach (var obj in IsSingleDay.Children)
            {
                // Only a visible, checked day button sets the mode, SingleDays to true and SumDays
                // to false; if none qualifies, _isSingleDay keeps its value from the last click,
                // which starts as false.
                if (obj is RadioButton)
                {
                    var dayType = obj as RadioButton;
                    if (dayType.Visibility == Visibility.Visible)
                    {
                        var check = dayType.IsChecked;
                        if (check != null && (bool)check)
                        {
                            switch (dayType.Name)
                            {
                                case "SingleDays":
                                    _isSingleDay = true;
                                    break;
                                case "SumDays":
                                    _isSingleDay = false;
                                    break;
                                default:
                                    // A visible, checked button with an unexpected name is only
                                    // logged, and the download still runs.
                                    ReportLog.Report.Print.Error("按日统计获取，时出现异常");
                                    break;

                            }
                        }
                    }
                }

            }
            //报告类型
            HandlerReport();

            //展示面板
            PresentPanel();

            // The filter is built now from the fields just set and the current date picker values;
            // InitialDateBinding receives it back through the command's parameters once the
            // download finishes.
            ReportCommand.DownLoadBaseReport(InitialReportFileFilter(), InitialDateBinding);

        }

        /// <summary>
        /// The accountID argument is not read; the current selection comes from brAccountList
        /// instead.
        /// </summary>
        private void InitialAccount(long accountID)
        {
            try
            {
                if (brAccountList.SelectedItem != null)
                {
                    _currAccount = brAccountList.SelectedItem;
                    if (_currAccount == null)
                    {
                        return;
                    }

                    // Only visible user controls are cleared, and the switch matches them by panel
                    // Name to their helper, so a panel whose name is missing from the switch is
                    // left as it is.
                    foreach (var i in BaseReportControls.Children)
                    {
                        if (i is UserControl)
                        {
                            var userControl = i as UserControl;
                            if (userControl.Visibility == Visibility.Visible)
                            {
                                switch (userControl.Name)
                                {
                                    case "AccountPanel":
                                        _accountHelper.ToClearDisplayCenter();
                                        break;
                                    case "RegionPanel":
                                        _regionHelper.ToClearDisplayCenter();
                                        break;
                                    case "CityPanel":
                                        _cityHelper.ToClearDisplayCenter();
                                        break;
                                    case "InvalidPanel":
                                        _invalidateHelper.ToClearDisplayCenter();
                                        break;
                                    case "PlanPanel":
                                        _planHelper.ToClearDisplayCenter();
                                        break;
                                    case "GroupPanel":
                                        _groupHelper.ToClearDisplayCenter();
                                        break;
                                    case "CreativePanel":
                                        _creativeHelper.ToClearDisplayCenter();
                                        break;
                                    case "KeywordPanel":
                                        _keywordHelper.ToClearDisplayCenter();
                                        break;
                                    case "QuerywordPanel":
                                        _querywordHelper.ToClearDisplayCenter();
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while clearing is logged and swallowed, so changing the account
                // never throws out of this handler.
                ReportLog.Report.Print.Error("清空报告面板时出现异常：" + ex);
            }

        }
        /// <summary>
        /// 查询级别
        /// </summary>
        private void HandlerLevel()
        {
            // Reads the checked, visible level button into _baseReportLevel; at creative level the
            // chosen creative type also sets _templateMold, which is not reassigned at other
            // levels.
            foreach (var obj in ChosedLevel.Children)
            {
                //显示的控件
                if (obj is RadioButton)
                {
                    var rb = obj as RadioButton;
                    //显示的控件
                    if (rb.Visibility == Visibility.Visible)
                    {
                        var sign = rb.IsChecked;
                        // IsChecked is a nullable bool, so a null (indeterminate) state counts as
                        // unchecked.
                        if (sign != null && (bool)sign)
                        {
                            switch (rb.Name)
                            {
                                case "AccountLevel":
                                    _baseReportLevel = BaseReportLevel.BaseReport_Account;
                                    break;
                                case "PlanLevel":
                                    _baseReportLevel = BaseReportLevel.BaseReport_Plan;
                                    break;
                                case "GroupLevel":
                                    _baseReportLevel = BaseReportLevel.BaseReport_Group;
                                    break;
                                case "KeyWordLevel":
                                    _baseReportLevel = BaseReportLevel.BaseReport_Keyword;
                                    break;
                                // Creative level sets the level and then reads the creative type
                                // row; normal creatives map directly, while attached and senior
                                // types defer to their own sub-row readers.
                                case "CreativeLevel":
                                    _baseReportLevel = BaseReportLevel.BaseReport_Cretive;

                                    foreach (var creativeType in ChosedCreative.Children)
                                    {
                                        if (creativeType is RadioButton)
                                        {
                                            var temp = creativeType as RadioButton;
                                            if (temp.Visibility == Visibility.Visible)
                                            {
                                                // The outer sign variable is reused here; the outer
                                                // switch has already been chosen, so overwriting it
                                                // changes nothing above.
                                                sign = temp.IsChecked;
                                                if (sign != null && (bool)sign)
                                                {
                                                    switch (temp.Name)
                                                    {
                                                        case "normalCreative":
                                                            _templateMold = TemplateMold.IdeaRpt;
                                                            break;
                                                        case "attachCreative":
                                                            HandlerAttachCreative();
                                                            break;
                                                        case "seniorCreative":
                                                            HandleSeniorCreative();
                                                            break;
                                                        default:
                                                            break;
                                                    }
                                                }

                                            }
                                        }
                                    }
                                    break;
                                case "QuerywordLevel":
                                    _baseReportLevel = BaseReportLevel.BaseReport_QueryWord;
                                    break;
                                // An unknown level name logs an error and stops the scan, leaving
                                // _baseReportLevel at its previous value.
                                default:
                                    ReportLog.Report.Print.Error("报告级别获取，时出现异常");
                                    return;
                            }
                        }
                    }

                }
            }
        }



        /// <summary>
        /// 报告类型
        /// </summary>
        private void HandlerReport()
        {
            // Sets _generalReportType from the checked, visible report type; for a region report
            // it comes from the province/city row instead.
            foreach (var obj in ReportType.Children)
            {
                if (obj is RadioButton)
                {
                    var type = obj as RadioButton;
                    //展示的内容
                    if (type.Visibility == Visibility.Visible)
                    {
                        var check = type.IsChecked;
                        if (check != null && (bool)check)
                        {
                            switch (type.Name)
                            {
                                //一般报告
                                case "DataReport":
                                    _generalReportType = ReportMold.DataReport;
                                    break;
                                //无效点击
                                case "InvalidClickReport":
                                    _generalReportType = ReportMold.InvalidateReport;
                                    break;
                                //区域报告
                                case "DistrictReport":
                                    // Province maps to ProvinceReport and City to CityReport; if
                                    // neither is checked, _generalReportType keeps its previous
                                    // value.
                                    foreach (var placeChild in ProvinceAndCity.Children)
                                    {
                                        RadioButton temp = placeChild as RadioButton;
                                        var placeCheck = temp.IsChecked;
                                        if (placeCheck != null && ((bool)placeCheck))
                                        {
                                            if (temp.Name.Equals("Province"))
                                            {
                                                _generalReportType = ReportMold.ProvinceReport;
                                            }
                                            if (temp.Name.Equals("City"))
                                            {
                                                _generalReportType = ReportMold.CityReport;
                                            }
                                        }
                                    }
                                    break;
                                // An unknown name is logged and the scan goes on to the remaining
                                // report type buttons.
                                default:
                                    ReportLog.Report.Print.Error("报告类型获取，时出现异常");
                                    break;
                            }
                        }
                    }

                }
            }

        }

        /// <summary>
        /// 附加创意获取
        /// </summary>
        private void HandlerAttachCreative()
        {
            // Only a checked, visible attached button changes _templateMold; a name outside the
            // five cases leaves it unchanged.
            foreach (var visibleChild in AttachCreative.Children)
            {
                if (visibleChild is RadioButton)
                {
                    var temp = visibleChild as RadioButton;
                    if (temp.Visibility == Visibility.Visible)
                    {
                        var check = temp.IsChecked;
                        if (check != null && (bool)check)
                        {
                            switch (temp.Name)
                            {
                                case "Android":
                                    _templateMold = TemplateMold.Andorid;
                                    break;
                                case "IOS":
                                    _templateMold = TemplateMold.Ios;
                                    break;
                                case "Phone":
                                    _templateMold = TemplateMold.Phone;
                                    break;
                                case "Sublink":
                                    _templateMold = TemplateMold.Sublink;
                                    break;
                                case "Highlight":
                                    _templateMold = TemplateMold.HighLight;
                                    break;
                            }
                        }
                    }
                }
            }

        }
        /// <summary>
        /// 高级创意获取
        /// </summary>
        private void HandleSeniorCreative()
        {
            // Same read as HandlerAttachCreative for the senior row, mapping ten button names onto
            // senior template molds.
            foreach (var visibleChild in SeniorCreative.Children)
            {
                if (visibleChild is RadioButton)
                {
                    var temp = visibleChild as RadioButton;
                    if (temp.Visibility == Visibility.Visible)
                    {
                        var check = temp.IsChecked;
                        if (check != null && (bool)check)
                        {
                            switch (temp.Name)
                            {
                                case "SeniorCss":
                                    _templateMold = TemplateMold.SeniorCss;
                                    break;
                                case "SeniorAndroid":
                                    _templateMold = TemplateMold.SeniorAndroidApp;
                                    break;
                                case "SeniorImgLink":
                                    _templateMold = TemplateMold.SeniorImgLink;
                                    break;
                                case "SeniorGolden":
                                    _templateMold = TemplateMold.SeniorGolden;
                                    break;
                                case "SeniorAndroidMulti":
                                    _templateMold = TemplateMold.SeniorAndroidMulti;
                                    break;
                                case "SeniorBooth":
                                    _templateMold = TemplateMold.SeniorBooth;
                                    break;
                                case "SeniorBanner":
                                    _templateMold = TemplateMold.SeniorBanner;
                                    break;
                                case "SeniorDetail":
                                    _templateMold = TemplateMold.SeniorDetail;
                                    break;
                                case "SeniorIos":
                                    _templateMold = TemplateMold.SeniorIosApp;
                                    break;
                                case "SeniorIosMulti":
                                    _templateMold = TemplateMold.SeniorIosMulti;
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 基础列表页-清空Grid
        /// </summary>
        private void HandlerCleanGrid()
        { 
            // Hides every user control in the results area; each PresentPanel case calls this
            // before showing its own panel.
            foreach (var obj in BaseReportControls.Children)
            {
                var panel = obj as UserControl;
                if (panel != null)
                {
                    panel.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// 展示面板
        /// </summary>
        private void PresentPanel()
        {
            // The panel follows the level and report type; a combination with no case here, such
            // as a group-level region report, leaves the panels as they were.
            switch (_baseReportLevel)
            {
                // At account level the region, city and invalid panels open with both inner grids
                // collapsed, while the data report shows AccountPanel.
                case BaseReportLevel.BaseReport_Account:
                    switch (_generalReportType)
                    {
                        case ReportMold.DataReport:
                            HandlerCleanGrid();
                            AccountPanel.Visibility = Visibility.Visible;
                            break;
                        case ReportMold.ProvinceReport:
                            HandlerCleanGrid();
                            RegionPanel.Visibility = Visibility.Visible;
                            RegionPanel.DistrictGrid.Visibility = Visibility.Collapsed;
                            RegionPanel.NormalDataGrid.Visibility = Visibility.Collapsed;
                            break;
                        case ReportMold.CityReport:
                            HandlerCleanGrid();
                            CityPanel.Visibility = Visibility.Visible;
                            CityPanel.NormalDataGrid.Visibility = Visibility.Collapsed;
                            CityPanel.CityDataGrid.Visibility = Visibility.Collapsed;
                            break;
                        case ReportMold.InvalidateReport:
                            HandlerCleanGrid();
                            InvalidPanel.Visibility = Visibility.Visible;
                            InvalidPanel.NormalDataGrid.Visibility = Visibility.Collapsed;
                            InvalidPanel.InvalidDataGrid.Visibility = Visibility.Collapsed;
                            break;
                    }
                    break;
                case BaseReportLevel.BaseReport_Plan:
                    switch (_generalReportType)
                    {
                        case ReportMold.DataReport:
                            HandlerCleanGrid();
                            PlanPanel.Visibility = Visibility.Visible;
                            break;
                        // A plan-level province report shows the region panel's district grid; a
                        // plan-level city report shows the city panel's normal grid and hides its
                        // city grid.
                        case ReportMold.ProvinceReport:
                            HandlerCleanGrid();
                            RegionPanel.Visibility = Visibility.Visible;
                            RegionPanel.DistrictGrid.Visibility = Visibility.Visible;
                            RegionPanel.NormalDataGrid.Visibility = Visibility.Collapsed;
                            break;
                        case ReportMold.CityReport:
                            HandlerCleanGrid();
                            CityPanel.Visibility = Visibility.Visible;
                            CityPanel.NormalDataGrid.Visibility = Visibility.Visible;
                            CityPanel.CityDataGrid.Visibility = Visibility.Collapsed;
                            break;
                    }
                    break;
                // Group level has a panel only for the data report.
                case BaseReportLevel.BaseReport_Group:
                    switch (_generalReportType)
                    {
                        case ReportMold.DataReport:
                            HandlerCleanGrid();
                            GroupPanel.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
                // Creative, keyword and search-word levels show their panel whatever the report
                // type, since only the data report can be chosen at these levels.
                case BaseReportLevel.BaseReport_Cretive:
                    HandlerCleanGrid();
                    CreativePanel.Visibility = Visibility.Visible;
                    break;
                case BaseReportLevel.BaseReport_Keyword:
                    HandlerCleanGrid();
                    KeywordPanel.Visibility = Visibility.Visible;
                    break;
                case BaseReportLevel.BaseReport_QueryWord:
                    HandlerCleanGrid();
                    QuerywordPanel.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// 生成查询报告条件类
        /// </summary>
        /// <returns></returns>
        private BaseReportFileFilter InitialReportFileFilter()
        {
            try
            {
                // Captures all current field values and the picked date range; templateMold is
                // always included, even when the level is not creative.
                return new BaseReportFileFilter
                {
                    AccountId = _currAccount.AccounID,
                    DeviceType = _deviceType,
                    StartDate = baseReport_Date.SelectedStartDate,
                    EndDate = baseReport_Date.SelectedEndDate,
                    ReportMold = _generalReportType,
                    ReportLevel = _baseReportLevel,
                    IsSingleDay = _isSingleDay,
                    AccountName = _currAccount.AccountName,
                    templateMold = _templateMold
                };
            }
            catch (System.Exception)
            {
                // Any failure while building the filter yields null.
                return null;
            }
        }

        /// <summary>
        /// 数据绑定回调方法
        /// </summary>
        private void InitialDateBinding(TaskCommand d, bool? result, string e, object i)
        {
            // The first element of the command's parameters is taken as the filter that started
            // this download.
            var param = ((object[])d.Params)[0] as BaseReportFileFilter;
            // Recording it here makes export use the filter of the rows actually on screen rather
            // than the current choices.
            _shownFilter = param;

            // Data reports go to the helper for their level; region, city and invalid-click
            // reports go to one helper each whatever their level.
            if (param.ReportMold == ReportMold.DataReport)
            {
                switch (param.ReportLevel)
                {
                    case BaseReportLevel.BaseReport_Account:
                        _accountHelper.LoadDataByFilter(param);
                        break;
                    case BaseReportLevel.BaseReport_Plan:
                        _planHelper.LoadDataByFilter(param);
                        break;
                    case BaseReportLevel.BaseReport_Group:
                        _groupHelper.LoadDataByFilter(param);
                        break;
                    case BaseReportLevel.BaseReport_Cretive:
                        _creativeHelper.LoadDataByFilter(param);
                        break;
                    case BaseReportLevel.BaseReport_Keyword:
                        _keywordHelper.LoadDataByFilter(param);
                        break;
                    case BaseReportLevel.BaseReport_QueryWord:
                        _querywordHelper.LoadDataByFilter(param);
                        break;
                }

                return;
            }
            if (param.ReportMold == ReportMold.ProvinceReport)
            {
                _regionHelper.LoadDataByFilter(param);
                return;
            }
            if (param.ReportMold == ReportMold.CityReport)
            {
                _cityHelper.LoadDataByFilter(param);
                return;
            }
            if (param.ReportMold == ReportMold.InvalidateReport)
            {
                _invalidateHelper.LoadDataByFilter(param);
            }
        }

        /// <summary>
        /// The helpers are created in the constructor and bound to their panels; InitialAccount
        /// clears through them, while InitialDateBinding and export reach them by report type and
        /// level.
        /// </summary>
        private CenterAccountHelper _accountHelper; //账户

        private CenterRegionHelper _regionHelper; //区域

        private CenterCityHelper _cityHelper; //城市

        private CenterInvalidateHelper _invalidateHelper; //无效点击

        private CenterPlanHelper _planHelper;//计划级别

        private CenterGroupHelper _groupHelper;//组级别

        private CenterCreativeHelper _creativeHelper;//创意级别

        private CenterKeywordHelper _keywordHelper;//关键词级别

        private CenterQuerywordHelper _querywordHelper;//搜索词级别
        /// <summary>
        /// 报告导出
        /// </summary>
        /// <param name="sender">事件发出者</param>
        /// <param name="e">事件</param>
        private void ButtonExportReport_Click(object sender, RoutedEventArgs e)
        {
            // Export uses the filter of the rows on screen (the last download), so the exported
            // dates and rows match them even if the choices were changed after viewing.
            var param = _shownFilter;
            // The filter is null before the first view.
            if (param == null)
            {
                MessageDialog.Show("请先点击查看按钮获取数据");
                return;
            }
            // Routing matches InitialDateBinding, so the helper that loaded the rows is the one
            // that exports them.
            if (param.ReportMold == ReportMold.DataReport)
            {
                switch (param.ReportLevel)
                {
                    case BaseReportLevel.BaseReport_Account:
                        _accountHelper.Export(param);
                        break;
                    case BaseReportLevel.BaseReport_Plan:
                        _planHelper.Export(param);
                        break;
                    case BaseReportLevel.BaseReport_Group:
                        _groupHelper.Export(param);
                        break;
                    case BaseReportLevel.BaseReport_Cretive:
                        _creativeHelper.Export(param);
                        break;
                    case BaseReportLevel.BaseReport_Keyword:
                        _keywordHelper.Export(param);
                        break;
                    case BaseReportLevel.BaseReport_QueryWord:
                        _querywordHelper.Export(param);
                        break;
                }
                return;
            }
            if (param.ReportMold == ReportMold.ProvinceReport)
            {
                _regionHelper.Export(param);
                return;
            }
            if (param.ReportMold == ReportMold.CityReport)
            {
                _cityHelper.Export(param);
                return;
            }
            if (param.ReportMold == ReportMold.InvalidateReport)
            {
                _invalidateHelper.Export(param);
            }

        }

    }
}
