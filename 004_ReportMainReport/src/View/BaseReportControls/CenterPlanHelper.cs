/*
 * Binds the plan level to the shared CenterHelper with BLLFactory.Plan and DataGridConfig.Plan's
 * sort and index column. Unlike the keyword and invalid-click levels, rows are keyed by PlanID,
 * both in Key and in the index command's key column (MPlan.CPlanID). BTable builds the index query
 * and loads the rows, and ExportTitles and GetContentData give the eight CSV columns in one order.
 */
using System.Collections.Generic;
using System.Data.Common;
using Report.Bll;
using Report.Bll.BLLManager;
using Report.MainReport.Config;
using Report.Model.Common;
using Report.Model.ReportDB;
using Report.Model.SQL.Model;
using Report.MainReport.Model;

namespace Report.MainReport.View.BaseReportControls
{
    /// <summary>
    /// 计划级别: the plan report (rows picked by plan ID) on CenterPlan.
    /// </summary>
    public class CenterPlanHelper : CenterHelper<MPlan, VPlan>
    {
        public CenterPlanHelper(CenterPlan aControl)
            : base(aControl, BLLFactory.Plan, DataGridConfig.Plan.DefaultSort, DataGridConfig.Plan.IndexColumn)
        {
        }

        protected override long Key(MPlan aRow)
        {
            // PlanID rather than a row ID: it must match MPlan.CPlanID in GridSelectIndexCommand,
            // or the loaded rows would not line up with the index keys.
            return aRow.PlanID;
        }

        protected override void SetSelected(VPlan aRow, bool aCheck)
        {
            aRow.ProSelected = aCheck;
        }

        protected override List<object> GridLoadData(DBKey aKey, List<long> aUUIDs, SqlColumn[] aColumns)
        {
            // Rows are fetched with the Plan table's single-select command for the filter's dates
            // and copied into VPlan rows the grid binds to.
            return BTable.GridLoadData<MPlan>(BLLFactory.Plan, BLLFactory.Plan.GetSelectSingleCommand, aKey, aUUIDs, mRecordReportFilter, aColumns, Key, m =>
            {
                VPlan row = new VPlan();
                row.CopyNew(m);
                return row;
            });
        }

        protected override DbCommand GridSelectIndexCommand(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts, SqlColumn aIndexColumn)
        {
            return BTable.GridSelectIndexCommand(BLLFactory.Plan.GetSelectSingleCommand, aKey, mRecordReportFilter, aWheres, aSorts, MPlan.CPlanID, aIndexColumn);
        }

        protected override List<string> ExportTitles(BaseReportFileFilter aFilter)
        {
            // Eight titles in the order of GetContentData's fields.
            return new List<string> { "日期范围", "账户名称", "计划名称", "展现次数", "点击次数", "点击率", "花费", "平均点击价格" };
        }

        /// <summary>
        /// 日期范围, 账户名称, 计划名称, 展现次数, 点击次数, 点击率, 花费, 平均点击价格
        /// </summary>
        public static List<string> GetContentData(VPlan planRpt)
        {
            return new List<string> { planRpt.VDataRange, planRpt.VAccountName, planRpt.PlanName, planRpt.RImpression.ToString(), planRpt.RClick.ToString(),
                planRpt.VReportCtr, planRpt.RCost.ToString(), planRpt.VReportCpc };
        }
    }
}
