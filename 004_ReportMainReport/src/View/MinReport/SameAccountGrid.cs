using System.Collections.Generic;
using Report.Model.ReportDB;

namespace Report.MainReport.View.MinReport
{
    /// <summary>
    /// 分账户一页报告的表格行
    /// </summary>
    public static class SameAccountGrid
    {
        /// <summary>
        /// The export fields of one minute's row: 时间, 账户名称, 展现次数, 点击次数, 点击率, 花费, 平均点击价格.
        /// </summary>
        public static List<string> GetContentData(VAccountRpt accountRpt)
        {
            return new List<string> { accountRpt.RDate.ToString("yyyy-MM-dd HH:mm"), accountRpt.VAccountName, accountRpt.RImpression.ToString(),
                accountRpt.RClick.ToString(), accountRpt.RCtr.ToString(), accountRpt.RCost.ToString(), accountRpt.RCpc.ToString() };
        }
    }
}
