using System.Windows.Controls;

namespace Report.MainReport.ReportChart
{
    /// <summary>
    /// A place for a share chart of the overview; nothing loads one, so it stays empty.
    /// </summary>
    public class AccountPie : UserControl
    {
        public void ClearChartData()
        {
        }
    }

    public class AccountCostPie : AccountPie { }

    public class AccountViewPie : AccountPie { }

    public class AccountClickPie : AccountPie { }

    public class AccountCtrPie : AccountPie { }
}
