/*
 * Turns each row of the downloaded keyword report CSV into an MKeyword. The base class is given
 * the keyword table's data access, its date column and two numbers; it runs the download and
 * storage and calls Read once per row.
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
    /// 下载并保存关键词日报告到报表中心 (report 14, keyword level)
    /// </summary>
    public class KeywordReportManage : BaseReportManage<MKeyword>
    {
        public KeywordReportManage(TaskCommand aComm) : base(aComm, BLLFactory.Keyword, EKeyword.RDate, 14, 11)
        {
        }

        // date, accountId, account, planId, plan, groupId, group, keywordId, keyword, impressions, clicks, cost, ctr, cpc
        protected override MKeyword Read(CsvReader aReader)
        {
            MKeyword m = new MKeyword();
            // Column 0 is the report day. The account columns 1 and 2 are skipped, so plan, group
            // and keyword identify the row.
            m.RDate = MyConvert.ToDateTime(aReader.GetField<string>(0), "");
            m.PlanID = aReader.GetField<long>(3);
            m.PlanName = aReader.GetField<string>(4);
            m.GroupID = aReader.GetField<long>(5);
            m.GroupName = aReader.GetField<string>(6);
            m.KeywordID = aReader.GetField<long>(7);
            m.KeywordName = aReader.GetField<string>(8);
            m.RImpression = aReader.GetField<long>(9);
            m.RClick = aReader.GetField<long>(10);
            m.RCost = aReader.GetField<double>(11);
            // CTR is computed from this row's clicks and impressions by the base Ctr, so the
            // file's ctr column 12 is never read.
            m.RCtr = Ctr(m.RClick, m.RImpression);
            m.RCpc = aReader.GetField<double>(13);
            return m;
        }
    }
}
