using System.Windows.Controls;
using Report.Model.Common;

namespace Report.MainReport.ReportChart
{
    /// <summary>
    /// The overview's banner: the account's name, its figures over the chosen days and over the last seven days.
    /// </summary>
    public class AccountTotal : UserControl
    {
        private readonly TextBlock title = new TextBlock { FontSize = 16 };
        private readonly TextBlock report = new TextBlock();
        private readonly TextBlock lastReport = new TextBlock();

        public AccountTotal()
        {
            StackPanel panel = new StackPanel { Margin = new System.Windows.Thickness(10) };
            panel.Children.Add(title);
            panel.Children.Add(report);
            panel.Children.Add(lastReport);
            Content = panel;
        }

        public void SetAccountTitle(MoudleAccountViewModel aAccount)
        {
            InvokeHelper.InvokeOnCheck(this, () => title.Text = aAccount == null ? string.Empty : aAccount.VAccountName);
        }

        public void SetAccountReport(AccountSevenCost aReport)
        {
            InvokeHelper.InvokeOnCheck(this, () => report.Text = Line("所选日期", aReport, false));
        }

        public void SetLastAccountReport(AccountSevenCost aReport)
        {
            InvokeHelper.InvokeOnCheck(this, () => lastReport.Text = Line("近7天", aReport, true));
        }

        public void Clear()
        {
            InvokeHelper.InvokeOnCheck(this, () => title.Text = report.Text = lastReport.Text = string.Empty);
        }

        /// <summary>
        /// A period's figures; the account's balance, budget, days left and status only where the read
        /// carries them (the last seven days).
        /// </summary>
        private static string Line(string aPeriod, AccountSevenCost aReport, bool aAccountInfo)
        {
            if (aReport == null)
                return aPeriod + "：-";
            string line = string.Format("{0}：消费 {1:0.00}  展现 {2}  点击 {3}  日均消费 {4:0.00}", aPeriod, aReport.RCost, aReport.RImpression, aReport.RClick, aReport.SevenCostAvg);
            return aAccountInfo ? line + string.Format("  余额 {0:0.00}  预算 {1:0.00}  可用天数 {2:0.#}  状态 {3}", aReport.Blance, aReport.Budget, aReport.LeftDays, aReport.AccStatus) : line;
        }
    }
}
