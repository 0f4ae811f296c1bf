/*
 * Connects the account report to the shared CenterHelper grid logic. Rows are keyed by ID, loaded
 * and indexed through BAccountRpt with the helper's current filter, and exported as seven columns.
 */
using System.Collections.Generic;
using System.Data.Common;
using Report.Bll.BLLManager;
using Report.Bll.ReportDB;
using Report.MainReport.Config;
using Report.Model.Common;
using Report.Model.ReportDB;
using Report.Model.SQL.Model;

namespace Report.MainReport.View.BaseReportControls
{
    /// <summary>
    /// 账户级别: the account report (one row per day, or the range's total) on CenterAccount, read through BAccountRpt.
    /// </summary>
    public class CenterAccountHelper : CenterHelper<MAccountRpt, VAccountRpt>
    {
        public CenterAccountHelper(CenterAccount aControl)
            : base(aControl, BLLFactory.AccountRpt, DataGridConfig.Account.DefaultSort, DataGridConfig.Account.IndexColumn)
        {
        }

        protected override long Key(MAccountRpt aRow)
        {
            return aRow.ID;
        }

        protected override void SetSelected(VAccountRpt aRow, bool aCheck)
        {
            aRow.ProSelected = aCheck;
        }

        protected override List<object> GridLoadData(DBKey aKey, List<long> aUUIDs, SqlColumn[] aColumns)
        {
            // Uses the same mRecordReportFilter as the index command, so the loaded rows match the
            // date range and level the index was built for.
            return BAccountRpt.GridLoadData(aKey, aUUIDs, mRecordReportFilter, aColumns);
        }

        protected override DbCommand GridSelectIndexCommand(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts, SqlColumn aIndexColumn)
        {
            return BAccountRpt.GridSelectIndexCommand(aKey, mRecordReportFilter, aWheres, aSorts, aIndexColumn);
        }

        protected override List<string> ExportTitles(BaseReportFileFilter aFilter)
        {
            // The titles must stay in the same order as the values from GetContentData, one title
            // per value, or exported columns would sit under the wrong heading.
            return new List<string> { "日期范围", "账户名称", "展现次数", "点击次数", "点击率", "花费", "平均点击价格" };
        }

        /// <summary>
        /// 日期范围, 账户名称, 展现次数, 点击次数, 点击率, 花费, 平均点击价格
        /// </summary>
        public static List<string> GetContentData(VAccountRpt accountRpt)
        {
            // Every figure, CTR and CPC included, is written with plain ToString(), so it is
            // unformatted and follows the current culture, unlike the group export, which uses the
            // view's formatted CTR and CPC texts.
            return new List<string> { accountRpt.VDataRange, accountRpt.VAccountName, accountRpt.RImpression.ToString(), accountRpt.RClick.ToString(),
                accountRpt.RCtr.ToString(), accountRpt.RCost.ToString(), accountRpt.RCpc.ToString() };
        }
    }
}
