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
        public CityReportManage(TaskCommand aComm) : base(aComm, BLLFactory.CityReport, "R_Date", 9, 3)
        {
        }

        // date, accountId, account, planId, plan, region, cityId, city, impressions, clicks, cost, ctr, cpc
        protected override MCityReport Read(CsvReader a)
        {
            MCityReport m = new MCityReport();
            m.RDate = MyConvert.ToDateTime(a.GetField<string>(0), "");
            m.PlanID = a.GetField<long>(3);
            m.PlanName = a.GetField<string>(4);
            m.ProvinceName = a.GetField<string>(5);
            m.CityID = a.GetField<long>(6);
            m.CityName = a.GetField<string>(7);
            m.RImpression = a.GetField<long>(8);
            m.RClick = a.GetField<long>(9);
            m.RCost = a.GetField<double>(10);
            m.RCtr = Ctr(m.RClick, m.RImpression);
            m.RCpc = a.GetField<double>(12);
            return m;
        }
    }
}
