/*
 * Holds the data gathered for the optimization report: a seven-day account summary, per-day
 * account rows for the current and compared periods (combined, PC and mobile), and the top plan,
 * keyword and search-word lists. OptimizeReportHelper.GetReportData fills it, and
 * GetReportSections turns it into text tables.
 */
using System.Collections.Generic;
using Report.Model.ReportDB;
using Report.Model.Common;

namespace Report.Bll.BReportFactory.OptimizeReport
{
    /// <summary>
    /// 数据优化报告数据
    /// </summary>
    public class OptimizeReportData
    {
        /// <summary>
        /// Seven-day account summary (name, status, budget, balance, average cost, days left), read
        /// for the account header table.
        /// </summary>
        public AccountSevenCost AccountSevenRpt;
        /// <summary>
        /// 统计区间，账户数据
        /// </summary>
        public List<MAccountRpt> List_AccountRpt;
        /// <summary>
        /// 统计区间，账户数据-PC
        /// </summary>
        public List<MAccountRpt> List_AccountRpt_PC;
        /// <summary>
        /// 统计区间，账户数据-Mobile
        /// </summary>
        public List<MAccountRpt> List_AccountRpt_Mobile;
        /// <summary>
        /// 相比区间，账户数据
        /// </summary>
        public List<MAccountRpt> RefList_AccountRpt;
        /// <summary>
        /// 相比区间，账户数据-PC
        /// </summary>
        public List<MAccountRpt> RefList_AccountRpt_PC;
        /// <summary>
        /// 相比区间，账户数据-Mobile
        /// </summary>
        public List<MAccountRpt> RefList_AccountRpt_Mobile;
        /// <summary>
        /// 计划列表，统计区间
        /// </summary>
        public List<MPlan> List_PlanRpt;
        /// <summary>
        /// 关键词列表，统计区间
        /// </summary>
        public List<MKeyword> List_KeywordRpt;
        /// <summary>
        /// 搜索词列表，统计区间
        /// </summary>
        public List<MSumQueryword> List_QuerywordRpt;

        /// <summary>
        /// The summary and every list start non-null and empty, so the helper can AddRange into
        /// them and read them without null checks; a period with no rows simply yields empty
        /// tables.
        /// </summary>
        public OptimizeReportData()
        {
            AccountSevenRpt = new AccountSevenCost();
            List_AccountRpt = new List<MAccountRpt>();
            List_AccountRpt_PC = new List<MAccountRpt>();
            List_AccountRpt_Mobile = new List<MAccountRpt>();
            RefList_AccountRpt = new List<MAccountRpt>();
            RefList_AccountRpt_PC = new List<MAccountRpt>();
            RefList_AccountRpt_Mobile = new List<MAccountRpt>();
            List_PlanRpt = new List<MPlan>();
            List_KeywordRpt = new List<MKeyword>();
            List_QuerywordRpt = new List<MSumQueryword>();
        }
    }
}
