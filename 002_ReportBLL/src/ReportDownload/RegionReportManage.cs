/*
 * Maps each row of the downloaded region report CSV to an MAccountRegion keyed by plan and region.
 * The base class downloads the file and calls Read per row.
 */
using CsvHelper;
using Pro.Common;
using Report.Bll.BLLManager;
using Report.Model.Common;
using Report.Model.ReportDB;
using Report.Model.ReportDB.TableColumn;

namespace Report.Bll.ReportDownload
{
    /// <summary>
    /// 下载并保存地域日报告到报表中心 (report 8, region per plan)
    /// </summary>
    public class RegionReportManage : BaseReportManage<MAccountRegion>
    {
        public RegionReportManage(TaskCommand aComm) : base(aComm, BLLFactory.AccountRegion, EAccountRegion.RDate, 8, 3)
        {
        }

        // date, accountId, account, planId, plan, regionId, region, impressions, clicks, cost, ctr, cpc
        protected override MAccountRegion Read(CsvReader aReader)
        {
            MAccountRegion m = new MAccountRegion();
            // Account columns 1 and 2 are not read; the row is identified by its date, plan and
            // region.
            m.RDate = MyConvert.ToDateTime(aReader.GetField<string>(0), "");
            m.PlanID = aReader.GetField<long>(3);
            m.PlanName = aReader.GetField<string>(4);
            m.RegionID = aReader.GetField<long>(5);
            m.RegionName = aReader.GetField<string>(6);
            m.RImpression = aReader.GetField<long>(7);
            m.RClick = aReader.GetField<long>(8);
            m.RCost = aReader.GetField<double>(9);
            // CTR is recomputed from clicks and impressions, so the file's column 10 is skipped.
            m.RCtr = Ctr(m.RClick, m.RImpression);
            m.RCpc = aReader.GetField<double>(11);
            return m;
        }
    }
}
