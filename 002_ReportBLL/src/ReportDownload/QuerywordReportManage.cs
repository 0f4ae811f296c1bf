/*
 * Maps each row of the downloaded search-term report CSV to an MQueryword. The row keeps the whole
 * chain from account down to creative and keyword, plus the search term itself; the base class
 * runs the download and calls Read per row.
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
    /// 下载并保存搜索词日报告到报表中心 (report 6 per day)
    /// </summary>
    public class QuerywordReportManage : BaseReportManage<MQueryword>
    {
        public QuerywordReportManage(TaskCommand aComm) : base(aComm, BLLFactory.Queryword, EQueryword.RDate, 6, 5)
        {
        }

        // date, accountId, account, planId, plan, groupId, group, creativeId, creative, keywordId, keyword, searchTerm,
        // matchType, impressions, clicks, cost, ctr, cpc
        protected override MQueryword Read(CsvReader aReader)
        {
            MQueryword m = new MQueryword();
            m.RDate = MyConvert.ToDateTime(aReader.GetField<string>(0), "");
            m.AccountID = aReader.GetField<long>(1);
            m.AccountName = aReader.GetField<string>(2);
            m.PlanID = aReader.GetField<long>(3);
            m.PlanName = aReader.GetField<string>(4);
            m.GroupID = aReader.GetField<long>(5);
            m.GroupName = aReader.GetField<string>(6);
            m.IdeaID = aReader.GetField<long>(7);
            m.IdeaName = aReader.GetField<string>(8);
            m.KeywordID = aReader.GetField<long>(9);
            m.Keyword = aReader.GetField<string>(10);
            // Column 11 is the search term. Column 12, the match type, is skipped.
            m.Queryword = aReader.GetField<string>(11);
            m.RImpression = aReader.GetField<long>(13);
            m.RClick = aReader.GetField<long>(14);
            m.RCost = aReader.GetField<double>(15);
            // As in the other report readers, CTR comes from clicks and impressions via Ctr and
            // the file's ctr column 16 is not read. CPC is taken as it stands from column 17.
            m.RCtr = Ctr(m.RClick, m.RImpression);
            m.RCpc = aReader.GetField<double>(17);
            return m;
        }
    }
}
