/*
 * Maps one row of the city report file onto MCityReport by column position; the base class does
 * the fetching, the choice of days and the storing.
 */
using CsvHelper;
using Pro.Common;
using Report.Bll.BLLManager;
using Report.Model.Common;
using Report.Model.ReportDB;

namespace Report.Bll.ReportDownload
{
    /// <summary>
    /// 下载并保存城市日报告到报表中心 (report 9, city per plan)
    /// </summary>
    public class CityReportManage : BaseReportManage<MCityReport>
    {
        /// <summary>
        /// Rows go to the city table under the date column R_Date, and the request asks for report
        /// type 9 at detail level 3.
        /// </summary>
        public CityReportManage(TaskCommand aComm) : base(aComm, BLLFactory.CityReport, "R_Date", 9, 3)
        {
        }

        // date, accountId, account, planId, plan, region, cityId, city, impressions, clicks, cost, ctr, cpc
        protected override MCityReport Read(CsvReader aReader)
        {
            MCityReport m = new MCityReport();
            m.RDate = MyConvert.ToDateTime(aReader.GetField<string>(0), "");
            m.PlanID = aReader.GetField<long>(3);
            m.PlanName = aReader.GetField<string>(4);
            m.ProvinceName = aReader.GetField<string>(5);
            m.CityID = aReader.GetField<long>(6);
            m.CityName = aReader.GetField<string>(7);
            m.RImpression = aReader.GetField<long>(8);
            m.RClick = aReader.GetField<long>(9);
            m.RCost = aReader.GetField<double>(10);
            // CTR is computed from clicks and impressions; file column 11 and the account columns
            // 1 and 2 are not read.
            m.RCtr = Ctr(m.RClick, m.RImpression);
            m.RCpc = aReader.GetField<double>(12);
            return m;
        }
    }
}
