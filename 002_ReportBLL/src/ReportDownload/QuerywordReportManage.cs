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
        protected override MQueryword Read(CsvReader a)
        {
            MQueryword m = new MQueryword();
            m.RDate = MyConvert.ToDateTime(a.GetField<string>(0), "");
            m.AccountID = a.GetField<long>(1);
            m.AccountName = a.GetField<string>(2);
            m.PlanID = a.GetField<long>(3);
            m.PlanName = a.GetField<string>(4);
            m.GroupID = a.GetField<long>(5);
            m.GroupName = a.GetField<string>(6);
            m.IdeaID = a.GetField<long>(7);
            m.IdeaName = a.GetField<string>(8);
            m.KeywordID = a.GetField<long>(9);
            m.Keyword = a.GetField<string>(10);
            m.Queryword = a.GetField<string>(11);
            m.RImpression = a.GetField<long>(13);
            m.RClick = a.GetField<long>(14);
            m.RCost = a.GetField<double>(15);
            m.RCtr = Ctr(m.RClick, m.RImpression);
            m.RCpc = a.GetField<double>(17);
            return m;
        }
    }
}
