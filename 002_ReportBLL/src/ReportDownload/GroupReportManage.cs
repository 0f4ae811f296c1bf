/*
 * Maps one row of the group report file onto MGroup by column position; the base class does the
 * fetching, the choice of days and the storing.
 */
using CsvHelper;
using Pro.Common;
using Report.Bll.BLLManager;
using Report.Model.Common;
using Report.Model.ReportDB;

namespace Report.Bll.ReportDownload
{
    /// <summary>
    /// 下载并保存单元日报告到报表中心 (report 11, group level)
    /// </summary>
    public class GroupReportManage : BaseReportManage<MGroup>
    {
        /// <summary>
        /// Rows go to the group table under MGroup's date column, and the request asks for report
        /// type 11 at detail level 5.
        /// </summary>
        public GroupReportManage(TaskCommand aComm) : base(aComm, BLLFactory.Group, MGroup.CnRDate, 11, 5)
        {
        }

        // date, accountId, account, planId, plan, groupId, group, impressions, clicks, cost, ctr, cpc
        protected override MGroup Read(CsvReader aReader)
        {
            MGroup m = new MGroup();
            m.RDate = MyConvert.ToDateTime(aReader.GetField<string>(0), "");
            m.PlanID = aReader.GetField<long>(3);
            m.PlanName = aReader.GetField<string>(4);
            m.GroupID = aReader.GetField<long>(5);
            m.GroupName = aReader.GetField<string>(6);
            m.RImpression = aReader.GetField<long>(7);
            m.RClick = aReader.GetField<long>(8);
            m.RCost = aReader.GetField<double>(9);
            // CTR is computed from clicks and impressions; file column 10 and the account columns
            // 1 and 2 are not read.
            m.RCtr = Ctr(m.RClick, m.RImpression);
            m.RCpc = aReader.GetField<double>(11);
            return m;
        }
    }
}
