/*
 * Draws one account measure by day as a line chart, one control per measure. Each subclass fixes
 * the series title and the measure read from each MAccountRpt. LoadChartData picks the PC, mobile
 * or all-device day read by device type, orders the days by date, and fills the values and x-axis
 * labels together on the control's thread. Errors are logged, and the chart keeps what it showed
 * before.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using LiveCharts;
using LiveCharts.Wpf;
using Report.Bll.ReportDB;
using Report.MainReport.Log;
using Report.Model;
using Report.Model.Common;
using Report.Model.ReportDB;

namespace Report.MainReport.ReportChart
{
    /// <summary>
    /// An account's day series of one measure over the days, from its local day reports of the device type.
    /// </summary>
    public class AccountChart : UserControl
    {
        private readonly Func<MAccountRpt, double> measure;
        private readonly Axis axisX = new Axis();
        private readonly LineSeries series;

        protected AccountChart(string aTitle, Func<MAccountRpt, double> aMeasure)
        {
            measure = aMeasure;
            series = new LineSeries { Title = aTitle, Values = new ChartValues<double>() };
            CartesianChart chart = new CartesianChart { LegendLocation = LegendLocation.Top };
            chart.AxisX.Add(axisX);
            // Y labels show at most two decimals, so 12.5 shows as "12.5" and 3 as "3".
            chart.AxisY.Add(new Axis { LabelFormatter = d => d.ToString("0.##") });
            chart.Series.Add(series);
            Height = 240;
            Content = chart;
        }

        public void LoadChartData(DBKey aKey, DeviceType aDeviceType, DateTime aStartDate, DateTime aEndDate)
        {
            try
            {
                // Any device type other than computer or mobile falls through to the all-device
                // read.
                List<MAccountRpt> days = aDeviceType == DeviceType.computer ? BAccountRpt.GetPcReportData(aKey, aStartDate, aEndDate)
                    : aDeviceType == DeviceType.mobile ? BAccountRpt.GetMobileReportData(aKey, aStartDate, aEndDate)
                    : BAccountRpt.GetAllReportData(aKey, aStartDate, aEndDate);
                // The days without a stored row come last, so the days are put in order first.
                days = (days ?? new List<MAccountRpt>()).OrderBy(d => d.RDate).ToList();
                InvokeHelper.InvokeOnCheck(this, () =>
                {
                    series.Values.Clear();
                    foreach (MAccountRpt day in days)
                        series.Values.Add(measure(day));
                    // Labels are built from the same ordered list as the values, so the nth
                    // "MM-dd" label names the nth point.
                    axisX.Labels = days.Select(d => d.RDate.ToString("MM-dd")).ToList();
                });
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("绘制账户趋势图失败：" + ex);
            }
        }

        public void ClearChartData()
        {
            InvokeHelper.InvokeOnCheck(this, () =>
            {
                series.Values.Clear();
                // Values and labels are cleared together, so they never go out of step.
                axisX.Labels = null;
            });
        }
    }

    public class AccountCost : AccountChart
    {
        /// <summary>
        /// Each subclass only supplies the series title and the measure it plots.
        /// </summary>
        public AccountCost() : base("消费", d => d.RCost) { }
    }

    public class AccountView : AccountChart
    {
        public AccountView() : base("展现", d => d.RImpression) { }
    }

    public class AccountClick : AccountChart
    {
        public AccountClick() : base("点击", d => d.RClick) { }
    }

    public class AccountCtr : AccountChart
    {
        public AccountCtr() : base("点击率(%)", d => d.RCtr) { }
    }
}
