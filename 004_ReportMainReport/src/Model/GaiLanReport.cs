using Report.Model.Common;

namespace Report.MainReport.Model
{
    /// <summary>
    /// 概览页的横幅: the account's figures over the chosen days (R_Report) and over the last seven
    /// days with its balance, budget and status (L_Report).
    /// </summary>
    public class GaiLanReport
    {
        public AccountSevenCost R_Report { get; set; }

        public AccountSevenCost L_Report { get; set; }
    }
}
