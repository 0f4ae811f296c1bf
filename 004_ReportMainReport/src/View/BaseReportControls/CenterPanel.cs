using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Report.Model.ReportDB;
using Report.Model.ReportDB.TableColumn;

namespace Report.MainReport.View.BaseReportControls
{
    /// <summary>
    /// A grid panel of the base-report screen, built in code: the select-all box over the level's data
    /// grid (a tick-box column bound to the row's ProSelected, then the level's columns, each sorted by
    /// its table column), the grid's scroll bar, the no-data text (standing for the no-data picture,
    /// which is absent) and the select-all shortcut's bindings. The level's helper fills and drives it.
    /// A figure of the plan, group and city reports is sorted by its total (see BTable.Totals), which
    /// the row shows.
    /// </summary>
    public class CenterPanel : UserControl
    {
        public DataGrid CenterAccountGrid { get; } = new DataGrid { HeadersVisibility = DataGridHeadersVisibility.Column };

        public ScrollBar MyScrollBar { get; } = new ScrollBar();

        public CheckBox SelectAllCheck { get; } = new CheckBox { Content = "全选", Margin = new Thickness(5) };

        public TextBlock NoDataImage { get; } = new TextBlock { Text = "暂无数据", HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };

        public CommandBinding selectQuickKey { get; } = new CommandBinding();

        public KeyBinding newQuickKey { get; } = new KeyBinding();

        public CenterPanel()
        {
            FrameworkElementFactory check = new FrameworkElementFactory(typeof(CheckBox));
            check.SetBinding(ToggleButton.IsCheckedProperty, new Binding("ProSelected") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            CenterAccountGrid.Columns.Add(new DataGridTemplateColumn { CellTemplate = new DataTemplate { VisualTree = check } });

            Grid root = new Grid();
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            root.RowDefinitions.Add(new RowDefinition());
            root.ColumnDefinitions.Add(new ColumnDefinition());
            root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            foreach (UIElement element in new UIElement[] { SelectAllCheck, CenterAccountGrid, MyScrollBar, NoDataImage })
            {
                Grid.SetRow(element, element == SelectAllCheck ? 0 : 1);
                Grid.SetColumn(element, element == MyScrollBar ? 1 : 0);
                root.Children.Add(element);
            }
            Content = root;
            CommandBindings.Add(selectQuickKey);
            InputBindings.Add(newQuickKey);
        }

        /// <summary>
        /// Adds a column showing the row's property (formatted when a format is given), sorted by the table column.
        /// </summary>
        protected DataGridColumn Column(string aHeader, string aPath, string aSortColumn, string aFormat = null)
        {
            DataGridColumn column = new DataGridTextColumn { Header = aHeader, Binding = new Binding(aPath) { StringFormat = aFormat }, SortMemberPath = aSortColumn };
            CenterAccountGrid.Columns.Add(column);
            return column;
        }
    }

    public class CenterAccount : CenterPanel
    {
        public CenterAccount()
        {
            Column("日期", "VDataRange", EAccountRpt.RDate);
            Column("账户", "AccountName", EAccountRpt.AccountName);
            Column("消费", "RCost", EAccountRpt.RCost);
            Column("点击", "RClick", EAccountRpt.RClick);
            Column("展现", "RImpression", EAccountRpt.RImpression);
        }
    }

    public class CenterPlan : CenterPanel
    {
        public CenterPlan()
        {
            Column("日期", "VDataRange", MPlan.CRDate);
            Column("推广计划", "PlanName", MPlan.CPlanName);
            Column("消费", "RCost", "ALLCOST");
        }
    }

    public class CenterGroup : CenterPanel
    {
        public CenterGroup()
        {
            Column("日期", "VDataRange", MGroup.CnRDate);
            Column("推广单元", "GroupName", MGroup.CnGroupName);
            Column("消费", "RCost", "SumRCost");
        }
    }

    public class CenterCreative : CenterPanel
    {
        public CenterCreative()
        {
            Column("日期", "VDateRange", ETemplate.RDate);
            Column("创意", "TemIdeaDes", ETemplate.TemIdeaDes);
            Column("消费", "RCost", ETemplate.RCost);
            Column("点击", "RClick", ETemplate.RClick);
            Column("展现", "RImpression", ETemplate.RImpression);
        }
    }

    public class CenterKeyword : CenterPanel
    {
        public CenterKeyword()
        {
            Column("日期", "VDateRange", EKeyword.RDate);
            Column("关键词", "KeywordName", EKeyword.KeywordName);
            Column("消费", "RCost", EKeyword.RCost);
            Column("点击", "RClick", EKeyword.RClick);
            Column("展现", "RImpression", EKeyword.RImpression);
        }
    }

    public class CenterQueryword : CenterPanel
    {
        public CenterQueryword()
        {
            Column("日期", "VDateRange", EQueryword.RDate);
            Column("搜索词", "Queryword", EQueryword.Queryword);
            Column("消费", "RCost", EQueryword.RCost);
            Column("点击", "RClick", EQueryword.RClick);
            Column("展现", "RImpression", EQueryword.RImpression);
        }
    }

    /// <summary>
    /// The region report. The screen shows DistrictGrid (the plan column) at plan level and keeps
    /// NormalDataGrid (impressions, which the region grid leaves out) hidden.
    /// </summary>
    public class CenterRegion : CenterPanel
    {
        public DataGridColumn DistrictGrid { get; }

        public DataGridColumn NormalDataGrid { get; }

        public CenterRegion()
        {
            Column("日期", "RDate", EAccountRegion.RDate, "d");
            DistrictGrid = Column("推广计划", "PlanName", EAccountRegion.PlanName);
            Column("地域", "RegionName", EAccountRegion.RegionName);
            Column("消费", "RCost", EAccountRegion.RCost);
            Column("点击", "RClick", EAccountRegion.RClick);
            NormalDataGrid = Column("展现", "RImpression", EAccountRegion.RImpression);
        }
    }

    /// <summary>
    /// The city report. The screen shows NormalDataGrid (the plan column) at plan level and keeps
    /// CityDataGrid (the province column) hidden.
    /// </summary>
    public class CenterCity : CenterPanel
    {
        public DataGridColumn NormalDataGrid { get; }

        public DataGridColumn CityDataGrid { get; }

        public CenterCity()
        {
            Column("日期", "RDate", "R_Date", "d");
            NormalDataGrid = Column("推广计划", "PlanName", "Plan_Name");
            CityDataGrid = Column("省份", "ProvinceName", "Province_Name");
            Column("城市", "CityName", "City_Name");
            Column("消费", "RCost", "Total_Cost");
            Column("点击", "RClick", "Total_Click");
            Column("展现", "RImpression", "Total_Impression");
        }
    }

    /// <summary>
    /// The invalid-click report. The screen keeps NormalDataGrid (all clicks) and InvalidDataGrid
    /// (invalid clicks) hidden, so the grid shows the invalid cost, as its grid set-up says.
    /// </summary>
    public class CenterInvalidate : CenterPanel
    {
        public DataGridColumn NormalDataGrid { get; }

        public DataGridColumn InvalidDataGrid { get; }

        public CenterInvalidate()
        {
            Column("日期", "RDate", EInvalidClick.RDate, "d");
            NormalDataGrid = Column("点击", "Clicks", EInvalidClick.Clicks);
            InvalidDataGrid = Column("无效点击", "InvalidClicks", EInvalidClick.InvalidClicks);
            Column("无效点击消费", "InvalidCost", EInvalidClick.InvalidCost);
        }
    }
}
