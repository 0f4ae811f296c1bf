/*
 * Shows a ranked list of names, each with a figure and a bar. Show runs the given read on the
 * calling thread and keeps the items in the order returned. It finds the largest figure, then
 * rebuilds every row on the control's thread. A failed read or draw is logged, and the rows stay
 * as they were. PlanTop, KeywordTop and QuerywordTop each pass a read from their business class:
 * plan cost, keyword cost and query-word clicks. Each takes a device type but does not use it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Report.Bll.KeywordReport;
using Report.Bll.PlanReport;
using Report.Bll.QuerywordReport;
using Report.MainReport.Log;
using Report.Model;
using Report.Model.Common;

namespace Report.MainReport.ReportChart
{
    /// <summary>
    /// A titled list of the days' top names, each with its figure and a bar as long as its share of the
    /// first one's figure. The reads take no device type, so the lists are over all devices.
    /// </summary>
    public class TopList : UserControl
    {
        private readonly StackPanel rows = new StackPanel();

        protected TopList(string aTitle)
        {
            StackPanel panel = new StackPanel { Margin = new Thickness(10) };
            panel.Children.Add(new TextBlock { Text = aTitle, FontWeight = FontWeights.Bold, Margin = new Thickness(0, 0, 0, 5) });
            panel.Children.Add(rows);
            Content = panel;
        }

        /// <summary>
        /// Reads the names with their figures on the caller's thread and shows them on the control's.
        /// </summary>
        protected void Show(Func<IEnumerable<(string Name, double Value)>> aRead)
        {
            try
            {
                // A null read gives an empty list, so nothing is shown and no error is raised.
                List<(string Name, double Value)> items = (aRead() ?? Enumerable.Empty<(string, double)>()).ToList();
                // DefaultIfEmpty makes the maximum 0 for an empty list, where a plain Max would
                // throw.
                double max = items.Select(d => d.Value).DefaultIfEmpty().Max();
                InvokeHelper.InvokeOnCheck(this, () =>
                {
                    rows.Children.Clear();
                    foreach (var item in items)
                    {
                        StackPanel row = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 2, 0, 2) };
                        row.Children.Add(new TextBlock { Text = item.Name, Width = 180, TextTrimming = TextTrimming.CharacterEllipsis });
                        row.Children.Add(new TextBlock { Text = item.Value.ToString("0.##"), Width = 70, TextAlignment = TextAlignment.Right, Margin = new Thickness(0, 0, 5, 0) });
                        // A bar's width is its value's share of the largest value times 200
                        // pixels: with a largest value of 50, a value of 20 is 80 wide; a largest
                        // value of 0 gives every bar zero width.
                        row.Children.Add(new Rectangle { Width = max > 0 ? item.Value / max * 200 : 0, Height = 10, Fill = Brushes.DodgerBlue });
                        rows.Children.Add(row);
                    }
                });
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("绘制TOP列表失败：" + ex);
            }
        }

        protected void Clear()
        {
            InvokeHelper.InvokeOnCheck(this, () => rows.Children.Clear());
        }
    }

    public class PlanTop : TopList
    {
        public PlanTop() : base("计划消费TOP") { }

        public void LoadChartData(DBKey aKey, DeviceType aDeviceType, DateTime aStartDate, DateTime aEndDate, int aTop)
        {
            // Take(aTop) caps the rows shown; the null-conditional keeps a null read null, which
            // Show turns into an empty list.
            Show(() => BPlan.GetTop10CostPlan(aKey, aStartDate, aEndDate)?.Take(aTop).Select(d => (d.PlanName, d.RCost)));
        }

        public void ClearChartData()
        {
            Clear();
        }
    }

    public class KeywordTop : TopList
    {
        public KeywordTop() : base("关键词消费TOP10") { }

        public void LoadDataSource(DBKey aKey, DeviceType aDeviceType, DateTime aStartDate, DateTime aEndDate)
        {
            // The count is fixed at 10 here, unlike the other two lists, which take a top
            // parameter.
            Show(() => BKeyword.GetKeywordTop10Cost(aKey, aStartDate, aEndDate, 10)?.Select(d => (d.KeywordName, d.RCost)));
        }

        public void ClearDataSource()
        {
            Clear();
        }
    }

    public class QuerywordTop : TopList
    {
        public QuerywordTop() : base("搜索词点击TOP") { }

        public void LoadChartData(DBKey aKey, DeviceType aDeviceType, DateTime aStartDate, DateTime aEndDate, int aTop)
        {
            // Clicks are cast to double to fit the (Name, Value) tuple that Show expects.
            Show(() => BQueryword.GetSumTop20(aKey, aStartDate, aEndDate)?.Take(aTop).Select(d => (d.Queryword, (double)d.RClick)));
        }

        public void ClearData()
        {
            Clear();
        }
    }
}
