/*
 * Shows a chosen account's last hour of per-minute report figures (clicks, cost, CPC, CTR or
 * impressions) as two line series, each on its own Y axis. The user picks an account in a modal
 * dialog. The control then hands it to ReportCommand.RefreshSingeReport, reads rows through the
 * GetDataSource delegate, fills one slot per minute in reportData, and redraws both series and the
 * X axis labels. Each combo box picks the metric for its series, and a change redraws from
 * reportData without fetching. A one-second one-shot Timer shows a countdown and reloads every
 * five minutes while an account is chosen.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using LiveCharts;
using LiveCharts.Wpf;
using System.Windows.Media;
using Pro.Common;
using Report.MainReport.Command;
using Report.MainReport.Controls;
using Report.MainReport.Manage;
using Report.Model;
using Report.Model.CommEnum;
using Report.Model.Common;
using Report.Model.Config;
using ReportConfig = Report.MainReport.Config.ReportConfig;
using Report.Model.Log;
using Report.Model.ReportDB;
using Report.Model.CommonEnum;

namespace Report.MainReport.View.MinReport
{
    #region 单个账户
    /// <summary>
    /// SameAccountReport.xaml 的交互逻辑
    /// </summary>
    public partial class SameAccountReport : UserControl
    {
        /// <summary>
        /// Series drawn against the first Y axis (index 0); its metric follows dateComboxLeft, and
        /// SetSeriesData replaces its Values collection on every redraw.
        /// </summary>
        LineSeries leftSeries;
        /// <summary>
        /// Counterpart of leftSeries for the second Y axis (index 1), driven by dateComboxRight.
        /// </summary>
        LineSeries rightSeries;
        SolidColorBrush leftStrokeBrush;
        SolidColorBrush rightStrokeBrush;
        /// <summary>
        /// The fill brushes reuse the RGB of the matching stroke brush with an alpha of 0x30, so
        /// the area under each line is translucent and overlapping lines stay visible.
        /// </summary>
        SolidColorBrush leftFillBrush;
        SolidColorBrush rightFillBrush;
        /// <summary>
        /// True until an account is first chosen, and set back to true when the dialog returns
        /// none; it decides whether a fresh Stopwatch is created and the timer started.
        /// </summary>
        bool isFirstLoad;
        /// <summary>
        /// A System.Threading.Timer, so its callback runs on a thread-pool thread rather than the
        /// UI thread; it is created once and re-armed at the end of each callback.
        /// </summary>
        Timer refreshTimer;
        /// <summary>
        /// Measures the time since the last automatic reload; each tick compares it with
        /// refreshInterval.
        /// </summary>
        Stopwatch refreshWatch;
        internal PermissionConfig permissionConfig;
        /// <summary>
        /// Countdown text built on the timer thread and then written to Label_Time by
        /// Action_RemainingTime.
        /// </summary>
        string remainingTimeText;
        int timerInterval;
        TimeSpan refreshInterval;
        /// <summary>
        /// Metric plotted by each series, kept so Reset_Chart can redraw both after a reload
        /// without reading the combo boxes.
        /// </summary>
        ERDateTypeEnum leftDateType;
        ERDateTypeEnum rightDateType;
        /// <summary>
        /// Currently shown account, or null when none is chosen; every load, refresh and tick
        /// checks it first.
        /// </summary>
        public MoudleAccountViewModel mAcc;
        public Func<PermissionConfig> GetPermission;
        /// <summary>
        /// Supplied by the host: it returns the report rows for an account's VAccountID. Only rows
        /// whose RDate hits a minute slot of the last hour are plotted.
        /// </summary>
        public Func<long, List<MAccountRpt>> GetDataSource;
        public object freshTokenLock;
        /// <summary>
        /// Passed on to ReportCommand.RefreshSingeReport together with LoadChartData when an
        /// account is chosen.
        /// </summary>
        public Action<ConcurrentDictionary<long, List<MAccountRpt>>> EditDataSource;
        /// <summary>
        /// Minute-ordered rows currently plotted; LoadChartData drains and refills it, and
        /// SetSeriesData reads it to build each series.
        /// </summary>
        BlockingCollection<MAccountRpt> reportData;

        public SameAccountReport()
        {
            InitializeComponent();
            leftStrokeBrush = new SolidColorBrush(Color.FromRgb(0x2D, 0x8C, 0xF0));
            rightStrokeBrush = new SolidColorBrush(Color.FromRgb(0xF5, 0x9A, 0x23));
            leftFillBrush = new SolidColorBrush(Color.FromArgb(0x30, 0x2D, 0x8C, 0xF0));
            rightFillBrush = new SolidColorBrush(Color.FromArgb(0x30, 0xF5, 0x9A, 0x23));
            // reportData and ChartInit must come before AnotherInit. Setting SelectedIndex there
            // fires the selection handlers at once, and those read reportData and write to
            // leftSeries and rightSeries.
            reportData = new BlockingCollection<MAccountRpt>();
            isFirstLoad = true;
            // The countdown ticks every second; the chart reloads every five minutes.
            timerInterval = 1000;
            refreshInterval = TimeSpan.FromMinutes(5);
            ChartInit();
            AnotherInit();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        List<string> GetMinuteStep()
        {
            // Builds placeholder "HH:mm" labels one minute apart, starting an hour ago and
            // stopping before the second DateTime.Now read. At 13:05 they start at 12:05.
            // Reset_Chart replaces them after a load.
            var list = new List<string>();
            var start = DateTime.Now.AddHours(-1);
            var end = DateTime.Now;
            while (start < end)
            {
                list.Add(start.ToString("HH:mm"));
                start = start.AddMinutes(1);
            }
            return list;
        }

        #region  图表数据初始化  设置样式


        /// <summary>
        /// 图表初始化 x坐标轴 
        /// y坐标轴 数据
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ChartInit()
        {
            try
            {
                // Both series start with seven zero points so the chart has something to draw
                // before any account is loaded.
                leftSeries = new LineSeries
                {
                    Stroke = leftStrokeBrush,
                    Fill = leftFillBrush,
                    Title = "",
                    Margin = new Thickness(),
                    ScalesYAt = 0,
                    Values = new ChartValues<long>()
                   {
                        0,0,0,0,0,0,0 
                    }
                };
                // Scaling on the second Y axis lets this metric keep its own range even when its
                // values are far from the left series' values.
                rightSeries = new LineSeries()
                {
                    Stroke = rightStrokeBrush,
                    Fill = rightFillBrush,
                    Margin = new Thickness(),
                    Title = "",
                    Values = new ChartValues<long>()
                    {
                        0,0,0,0,0,0,0
                    },
                    ScalesYAt = 1
                };
                //x轴 显示文本
                axisXTitle.Labels = GetMinuteStep();
                //y轴显示文本
                axisYTitleLeft.LabelFormatter = value => value.ToString("N0");
                // The left labels use N0 (group separators, no decimals) and the right ones round
                // to whole numbers. For example, 1234.6 shows as "1,235" on the left and "1235" on
                // the right; the separator depends on the culture.
                axisYTitleRight.LabelFormatter = value => value.ToString("0");
                //x轴文本
                axisXTitle.Title = "";
                axisYTitleLeft.Title = "";
                axisYTitleRight.Title = "";

                //添加data
                MinReportChart.Series.Add(leftSeries);
                MinReportChart.Series.Add(rightSeries);
                //左侧图例
                MinReportChart.LegendLocation = LegendLocation.Left;

                // The configured animation speed is taken as milliseconds, the fifth TimeSpan
                // argument.
                MinReportChart.AnimationsSpeed = new TimeSpan(0, 0, 0, 0, ReportConfig.ReportAnimationsSpeed);

                MinReportChart.ZoomingSpeed = ReportConfig.ReportZoomingSpeed;

                MinReportChart.DisableAnimations = ReportConfig.DisableAnimations;
            }
            catch (Exception ex)
            {
                // A failure while building the chart is only logged, so the constructor still goes
                // on to AnotherInit.
                MyLog.Log.Print.Error("", ex);
            }
        }
        #endregion

        #region 添加 accountName
        /// <summary>
        /// 添加 AccountName
        /// </summary>
        void AnotherInit()
        {
            EditAccount.Click += EditAccount_Click;
            button_Refresh.Click += Refresh_Click;
            //添加时间维度
            dateComboxLeft.DisplayMemberPath = "Text";
            dateComboxLeft.SelectedValuePath = "";
            // Both boxes share CommonDataSource.RDataTypeSource. Each item is a CommonControlItem
            // whose Text is displayed and whose Value the handlers cast to ERDateTypeEnum.
            dateComboxLeft.ItemsSource = CommonDataSource.RDataTypeSource;

            dateComboxLeft.SelectionChanged += DateComboxLeft_SelectionChanged;
            // The handler is attached before SelectedIndex is set, so it runs right away and sets
            // leftDateType and the series title. The left box starts on the first item and the
            // right on the second, so the two series begin with different metrics.
            dateComboxLeft.SelectedIndex = 0;

            dateComboxRight.DisplayMemberPath = "Text";
            dateComboxRight.SelectedValuePath = "";
            dateComboxRight.ItemsSource = CommonDataSource.RDataTypeSource;
            dateComboxRight.SelectionChanged += DateComboxRight_SelectionChanged;
            dateComboxRight.SelectedIndex = 1;
        }
        #endregion

        #region Event
        /// <summary>
        /// 添加账户按钮 事件
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void EditAccount_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ObservableCollection<MoudleAccountViewModel> result;
                // GetPermission is read on every click, so a changed permission takes effect
                // without recreating the control.
                permissionConfig = GetPermission();
                // Only an explicit false blocks the dialog. With a null config the comparison
                // yields null rather than false, so the dialog still opens.
                if (permissionConfig?.IsMinValiable == false)
                {
                    // The notice window appears only when CheckManager.GeneralCheck() passes; in
                    // both cases the click ends here.
                    if (CheckManager.GeneralCheck())
                        new FileTypeLimit(FileExtension.txt)
                        {
                            TextBlock_Desc = { Text = "" },
                            Owner = Application.Current.MainWindow,
                            WindowStartupLocation = WindowStartupLocation.CenterOwner
                        }.Show();

                    return;
                }
                // The current account, if any, is passed to the dialog as already chosen; null
                // means nothing is chosen yet.
                ObservableCollection<MoudleAccountViewModel> hadAccounts = null;
                if (mAcc != null)
                {
                    hadAccounts = new ObservableCollection<MoudleAccountViewModel>();
                    hadAccounts.Add(mAcc);
                }
                var addWindow = new Windows.AddReport(hadAccounts, 1)
                {   //设置为模态窗体
                    Owner = Application.Current.MainWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };
                // ShowDialog blocks until the modal window closes, so ResultAccount is read only
                // after the user has finished.
                addWindow.ShowDialog();
                result = addWindow.ResultAccount;

                if (result != null && result.Count > 0)
                {
                    // Only the first returned account is shown, but a DBKey is still built below
                    // for every returned account.
                    mAcc = result[0];

                    // The watch and timer are set up only on the first selection after startup or
                    // after a clear; later picks keep the running countdown. StartRefreshTimer
                    // creates the timer once, so after a clear the existing timer is used with the
                    // new watch.
                    if (isFirstLoad)
                    {
                        isFirstLoad = false;
                        refreshWatch = new Stopwatch();
                        refreshWatch.Start();
                        StartRefreshTimer();
                    }
                    var dbKeyList = new List<DBKey>();
                    foreach (var account in result)
                    {
                        dbKeyList.Add(new DBKey { DBType = EDBType.AccountRpt, Key = account.VAccountID.ToString() });
                    }
                    // LoadChartData is passed as the callback together with EditDataSource. The
                    // spinner shown next is hidden in the finally block of Reset_Chart.
                    ReportCommand.RefreshSingeReport(dbKeyList, EditDataSource, LoadChartData);
                    InvokeHelper.Invoke(ImageAwesome_Spinner, Action_ShowSpinner, DispatcherPriority.Normal);
                    //账户名
                    InvokeHelper.Invoke(this, () =>
                    {
                        AccountName.Text = result[0].VAccountName;
                        AccNames.Visibility = Visibility.Visible;
                        NoData.Visibility = Visibility.Collapsed;
                        LastUpdateTime.Text = DateTime.Now.ToString("");
                    }, DispatcherPriority.Normal);
                }
                else
                {
                    // A null or empty result clears the account, empties both series and stops the
                    // watch. The timer keeps ticking but then only blanks Label_Time.
                    mAcc = null;
                    ClearChartData();
                    isFirstLoad = true;
                    if (refreshWatch != null)
                    {
                        refreshWatch.Stop();
                    }
                    //账户名
                    InvokeHelper.Invoke(this, Action_ClearChart, DispatcherPriority.Normal);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// 刷新
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Refresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A reload needs both the data delegate and an account; LoadChartData checks both
                // again itself.
                if (GetDataSource != null)
                {
                    if (mAcc != null)
                        LoadChartData();
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        ///选择时间 事件
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void DateComboxLeft_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With no selected item the title becomes empty and leftDateType keeps its previous
            // value. The series is redrawn from the rows already in reportData, with no fetch.
            string title = ""; if (dateComboxLeft.SelectedItem != null)
            {
                var item = dateComboxLeft.SelectedItem as CommonControlItem;
                leftDateType = (ERDateTypeEnum)item.Value;
                title = item.Text;
            }
            Action_LeftChart(title, leftDateType);
        }
        /// <summary>
        ///选择时间 事件
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void DateComboxRight_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Mirrors the left handler for rightSeries and rightDateType.
            string title = ""; if (dateComboxRight.SelectedItem != null)
            {
                var item = dateComboxRight.SelectedItem as CommonControlItem;
                rightDateType = (ERDateTypeEnum)item.Value;
                title = item.Text;
            }
            Action_RightChart(title, rightDateType);
        }
        #endregion


        /// <summary>
        /// 加载数据源
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void LoadChartData()
        {
            try
            {
                if (mAcc == null || GetDataSource == null) return;

                var customerData = new Dictionary<DateTime, MAccountRpt>();

                // The window is the last hour. For example, at 13:05:40 it runs from 12:05:40 to
                // 13:05:40.
                var start = DateTime.Now.AddHours(-1);
                var end = DateTime.Now;

                // Makes one empty row per minute, with both ends included. Each key drops its
                // seconds through the "yyyy-MM-dd HH:mm" round trip, so 12:05:40 becomes 12:05:00.
                // Minutes without data keep the values of a fresh MAccountRpt.
                for (DateTime dt = start; dt <= end; dt = dt.AddMinutes(1))
                {
                    var rdate = MyConvert.ToDateTime(dt.ToString("yyyy-MM-dd HH:mm"), "yyyy-MM-dd HH:mm");
                    var sItem = new MAccountRpt
                    {
                        RDate = rdate
                    };
                    customerData[rdate] = sItem;
                }

                // Checked again before fetching, because mAcc and the delegate are public fields
                // and this method also runs from the timer callback.
                if (mAcc == null || GetDataSource == null) return;

                var list = GetDataSource(mAcc.VAccountID);
                if (list != null && list.Count > 0)
                {
                    foreach (var item in list)
                    {
                        // A row is used only if its RDate exactly equals a slot key, so rows that
                        // carry seconds or fall outside the window are dropped. When two rows
                        // share an RDate, the later one in the list wins.
                        if (customerData.ContainsKey(item.RDate))
                        {
                            customerData[item.RDate] = item;
                        }
                    }
                }

                if (customerData.Count > 0)
                {
                    var datalist = customerData.Values.ToList();
                    // Sorting by RDate makes the buffer, and so the points, run from oldest to
                    // newest. This matches the labels Reset_Chart builds from the same start and
                    // end.
                    datalist.Sort((x, y) => DateTime.Compare(x.RDate, y.RDate));
                    // Drains every old row before adding the new ones, since BlockingCollection
                    // has no Clear.
                    while (reportData.TryTake(out _))
                    {
                    }
                    foreach (var item in datalist)
                    {
                        reportData.Add(item);
                    }
                }


                // Both calls get the same start and end as the slots, so the number of labels
                // matches the number of points.
                Action_TimeDimension(start, end);//设置维度时间
                Reset_Chart(start, end);//重置图表
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// 清空图表数据
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ClearChartData()
        {
            try
            {
                // Empties both series through InvokeHelper with the chart as the target control,
                // since this can run from the timer thread.
                InvokeHelper.InvokeOnCheck(MinReportChart, Action_ClearChartData, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Action_LeftChart(string aTitle, ERDateTypeEnum aType)
        {
            try
            {
                // SetSeriesData goes through InvokeHelper with MinReportChart as the target
                // control, because Reset_Chart can call this from the timer thread.
                InvokeHelper.InvokeOnCheck(MinReportChart, () => SetSeriesData(leftSeries, aTitle, aType), DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Action_RightChart(string aTitle, ERDateTypeEnum aType)
        {
            try
            {

                InvokeHelper.InvokeOnCheck(this, () => SetSeriesData(rightSeries, aTitle, aType), DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 按维度 填充曲线数据
        /// </summary>
        void SetSeriesData(LineSeries series, string aTitle, ERDateTypeEnum aType)
        {
            try
            {
                // Values is set to null and then to a new collection typed for the metric:
                // ChartValues<long> for clicks and impressions, ChartValues<double> for cost, CPC
                // and CTR. A value the switch does not handle leaves Values null.
                series.Title = aTitle;
                series.Values = null;
                switch (aType)
                {
                    case ERDateTypeEnum.Click:
                        var clicks = new ChartValues<long>();
                        series.Values = clicks;
                        foreach (var item in reportData)
                            clicks.Add(item.RClick);
                        break;
                    case ERDateTypeEnum.Cost:
                        var costs = new ChartValues<double>();
                        series.Values = costs;
                        foreach (var item in reportData)
                            costs.Add(item.RCost);
                        break;
                    case ERDateTypeEnum.Cpc:
                        var cpcs = new ChartValues<double>();
                        series.Values = cpcs;
                        foreach (var item in reportData)
                            cpcs.Add(item.RCpc);
                        break;
                    case ERDateTypeEnum.Ctr:
                        var ctrs = new ChartValues<double>();
                        series.Values = ctrs;
                        foreach (var item in reportData)
                            ctrs.Add(Math.Round(item.RImpression == 0 ? 0d : item.RClick * 100d / item.RImpression, 2));
                        break;
                    case ERDateTypeEnum.Impression:
                        var impressions = new ChartValues<long>();
                        series.Values = impressions;
                        foreach (var item in reportData)
                            impressions.Add(item.RImpression);
                        break;
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 重置图表
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Reset_Chart(DateTime start, DateTime end)
        {
            try
            {
                // With no rows both series are emptied; the return still passes through the
                // finally block, which hides the spinner.
                if (reportData == null || reportData.Count == 0)
                {
                    ClearChartData();
                    return;
                }
                // Both series are redrawn from the refilled buffer. Their titles come from the
                // enum's GetAttachBinderData text rather than the combo box item's Text.
                Action_LeftChart(leftDateType.GetAttachBinderData(), leftDateType);
                Action_RightChart(rightDateType.GetAttachBinderData(), rightDateType);

                List<string> _AxisLabels = new List<string>();
                // Uses the same minute loop as LoadChartData, giving one label per slot. The hour
                // has no leading zero, so 09:05 becomes "9:05", unlike the "HH:mm" placeholders
                // from GetMinuteStep.
                for (DateTime dt = start; dt <= end; dt = dt.AddMinutes(1))
                {
                    var rdate = MyConvert.ToDateTime(dt.ToString("yyyy-MM-dd HH:mm"), "yyyy-MM-dd HH:mm");
                    _AxisLabels.Add(string.Format("{0}:{1}", rdate.Hour.ToString(), rdate.Minute.ToString("00")));
                }
                InvokeHelper.Invoke(MinReportChart, () =>
                {
                    // Removes the empty tooltip that Action_ClearChartData sets.
                    MinReportChart.ToolTip = null;
                    axisXTitle.Labels = _AxisLabels;
                }, DispatcherPriority.Normal);

            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
            finally
            {
                // Runs on every path, including the early return and any exception, so each load
                // ends with the spinner hidden.
                InvokeHelper.Invoke(ImageAwesome_Spinner, Action_HideSpinner, DispatcherPriority.Normal);
            }
        }

        #region UI 操作
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Action_ShowSpinner()
        {
            ImageAwesome_Spinner.Visibility = Visibility.Visible;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Action_ClearChart()
        {
            AccNames.Visibility = Visibility.Collapsed;
            LastUpdateTime.Text = string.Empty;
            NoData.Visibility = Visibility.Visible;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Action_ClearChartData()
        {
            // Empties the current collections in place, so the series keep their titles and value
            // types until the next SetSeriesData call replaces them.
            leftSeries.Values.Clear();
            rightSeries.Values.Clear();
            MinReportChart.ToolTip = "";
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Action_HideSpinner()
        {
            ImageAwesome_Spinner.Visibility = Visibility.Collapsed;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Action_DefaultStep()
        {
            // Fallback step used when Action_TimeDimension cannot compute one.
            axisXTitle.Separator.Step = ReportConfig.Chart_X_DefaultNum;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Action_RemainingTime()
        {
            // Shows remainingTimeText, which the timer callback sets just before dispatching this.
            Label_Time.Text = remainingTimeText;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Action_LastUpdateTime()
        {
            LastUpdateTime.Text = DateTime.Now.ToString("");
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Action_NoAccountTime()
        {
            Label_Time.Text = "";
        }

        #endregion

        #region 根据时间维度 设置 x轴 显示间隔
        /// <summary>
        ///  根据时间维度 设置 x轴 显示间隔
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Action_TimeDimension(DateTime start, DateTime end)
        {
            try
            {
                int total = 0;
                // Total minutes come from the Hours and Minutes parts only, so days and seconds
                // are ignored. For the one-hour window Hours is 1 and Minutes 0, giving 60. The
                // two ifs only skip adding a zero.
                int hours = (end - start).Hours;  //时间差  小时
                int mins = (end - start).Minutes;  //时间差  分钟
                if (hours != 0)
                {
                    total = hours * 60;
                }
                if (mins != 0)
                {
                    total = total + mins;
                }

                // Rounds up to keep the number of shown labels close to Chart_X_PrettyNum. If it
                // were 7, 60 / 7 gives 8 with remainder 4, so step becomes 9; if it were 12, step
                // would be exactly 5.
                int step = total / ReportConfig.Chart_X_PrettyNum;

                if (total % ReportConfig.Chart_X_PrettyNum != 0)
                    step++;
                InvokeHelper.Invoke(axisXTitle, () =>
                {
                    axisXTitle.Separator.Step = step;
                }, DispatcherPriority.Normal);
            }
            catch (Exception)
            {
                // A Chart_X_PrettyNum of zero throws DivideByZeroException above, which lands here
                // and applies the default step.
                InvokeHelper.Invoke(axisXTitle, Action_DefaultStep, DispatcherPriority.Normal);
            }
        }
        #endregion

        #region 定时刷新数据

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void StartRefreshTimer()
        {
            if (refreshTimer == null)
            {
                // A period of Timeout.Infinite makes the timer fire once. The callback re-arms it
                // in its finally block, so ticks never overlap and each starts a second after the
                // previous one finished.
                refreshTimer = new Timer(RefreshTimer_Tick, false, timerInterval, Timeout.Infinite);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void RefreshTimer_Tick(object o)
        {
            try
            {
                if (mAcc != null)
                {

                    // A stopped watch is restarted here, so the countdown begins again from the
                    // full interval.
                    if (!refreshWatch.IsRunning)
                    {
                        refreshWatch.Restart();
                    }
                    // This is the time left until the automatic reload. While some time is left,
                    // only the countdown label is updated. Otherwise the data is
                    // reloaded and the watch restarts, which begins the next interval.
                    var timeSpan = refreshInterval - refreshWatch.Elapsed;

                    if (timeSpan.TotalSeconds > 0)
                    {
                        // For example, 3 min 20 s elapsed leaves 1 min 40 s for
                        // MinuteReport.GetTotalTime to format.
                        remainingTimeText = MinuteReport.GetTotalTime(timeSpan);

                        InvokeHelper.Invoke(this, Action_RemainingTime, DispatcherPriority.Normal);
                    }
                    else
                    {
                        if (GetDataSource != null)
                        {
                            // The reload runs on the timer's thread; its chart updates go through
                            // InvokeHelper.
                            LoadChartData();
                        }
                        // Restarting after the reload measures the next five minutes from the
                        // moment this reload finished.
                        refreshWatch.Restart();
                        InvokeHelper.Invoke(LastUpdateTime, Action_LastUpdateTime, DispatcherPriority.Normal);
                    }
                }
                else
                {
                    // With no account chosen, the countdown label is blanked on every tick.
                    InvokeHelper.Invoke(this, Action_NoAccountTime, DispatcherPriority.Normal);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
            finally
            {
                // The timer is re-armed even after an exception, so one failed tick does not stop
                // later countdowns and reloads.
                refreshTimer.Change(timerInterval, Timeout.Infinite);
            }
        }



        #endregion

    }
    #endregion
}
