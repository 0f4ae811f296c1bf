/*
 * Binds the invalid-click level to the shared CenterHelper. The base constructor gets the
 * InvalidClick data-access object plus DataGridConfig.InvalidateReport's default sort and index
 * column. The overrides supply the row key (ID), the view row's tick, the row loader and the index
 * query (both through BTable), and the CSV header. GetContentData gives each exported row's fields
 * in the same order as ExportTitles.
 */
using System.Collections.Generic;
using System.Data.Common;
using Report.Bll;
using Report.Bll.BLLManager;
using Report.MainReport.Config;
using Report.Model.Common;
using Report.Model.ReportDB;
using Report.Model.SQL.Model;
using Report.Model.ReportDB.TableColumn;

namespace Report.MainReport.View.BaseReportControls
{
    /// <summary>
    /// 无效点击: the invalid-click report (one row per day) on CenterInvalidate.
    /// </summary>
    public class CenterInvalidateHelper : CenterHelper<MInvalidClick, VInvalidateClick>
    {
        public CenterInvalidateHelper(CenterInvalidate aControl)
            : base(aControl, BLLFactory.InvalidClick, DataGridConfig.InvalidateReport.DefaultSort, DataGridConfig.InvalidateReport.IndexColumn)
        {
        }

        protected override long Key(MInvalidClick aRow)
        {
            // The key must be the same column the index command below selects (EInvalidClick.ID),
            // because the grid looks rows up by the keys the index returned.
            return aRow.ID;
        }

        protected override void SetSelected(VInvalidateClick aRow, bool aCheck)
        {
            aRow.ProSelected = aCheck;
        }

        protected override List<object> GridLoadData(DBKey aKey, List<long> aUUIDs, SqlColumn[] aColumns)
        {
            // Each fetched MInvalidClick is copied into a new VInvalidateClick, the type
            // SetSelected ticks and the panel binds to; Key picks each row's key and
            // mRecordReportFilter carries the dates.
            return BTable.GridLoadData<MInvalidClick>(BLLFactory.InvalidClick, BLLFactory.InvalidClick.GetSelectSingleCommand, aKey, aUUIDs, mRecordReportFilter, aColumns, Key, m =>
            {
                VInvalidateClick row = new VInvalidateClick();
                row.CopyNew(m);
                return row;
            });
        }

        protected override DbCommand GridSelectIndexCommand(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts, SqlColumn aIndexColumn)
        {
            return BTable.GridSelectIndexCommand(BLLFactory.InvalidClick.GetSelectSingleCommand, aKey, mRecordReportFilter, aWheres, aSorts, EInvalidClick.ID, aIndexColumn);
        }

        /// <summary>
        /// Six titles, one for each field of GetContentData and in the same order, so a column
        /// added to one must be added to the other.
        /// </summary>
        protected override List<string> ExportTitles(BaseReportFileFilter aFilter)
        {
            return new List<string> { "日期范围", "账户名称", "点击次数", "无效点击次数", "无效点击率", "无效点击花费" };
        }

        /// <summary>
        /// 日期范围, 账户名称, 点击次数, 无效点击次数, 无效点击率, 无效点击花费
        /// </summary>
        public static List<string> GetContentData(VInvalidateClick invalidRpt)
        {
            return new List<string> { invalidRpt.VDateRange, invalidRpt.VAccountName, invalidRpt.Clicks.ToString(), invalidRpt.InvalidClicks.ToString(),
                invalidRpt.VInvalidCtr, invalidRpt.InvalidCost.ToString() };
        }
    }
}
