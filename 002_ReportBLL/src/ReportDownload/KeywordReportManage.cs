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
        protected override MKeyword Read(CsvReader a)
        {
            MKeyword m = new MKeyword();
            m.RDate = MyConvert.ToDateTime(a.GetField<string>(0), "");
            m.PlanID = a.GetField<long>(3);
            m.PlanName = a.GetField<string>(4);
            m.GroupID = a.GetField<long>(5);
            m.GroupName = a.GetField<string>(6);
            m.KeywordID = a.GetField<long>(7);
            m.KeywordName = a.GetField<string>(8);
            m.RImpression = a.GetField<long>(9);
            m.RClick = a.GetField<long>(10);
            m.RCost = a.GetField<double>(11);
            m.RCtr = Ctr(m.RClick, m.RImpression);
            m.RCpc = a.GetField<double>(13);
            return m;
        }
    }
}
