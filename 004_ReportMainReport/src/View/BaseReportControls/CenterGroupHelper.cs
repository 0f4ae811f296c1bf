/*
 * Connects the group report to the shared grid logic. Rows are keyed by GroupID rather than a row
 * ID. Both the index and the row load go through BTable's generic calls, using the group table's
 * select command and the helper's current filter. Export writes nine columns per group.
 */
using System.Collections.Generic;
using System.Data.Common;
using Report.Bll;
using Report.Bll.BLLManager;
using Report.MainReport.Config;
using Report.Model.Common;
using Report.Model.ReportDB;
using Report.Model.SQL.Model;

namespace Report.MainReport.View.BaseReportControls
{
    /// <summary>
    /// 单元级别: the group report (rows picked by group ID) on CenterGroup.
    /// </summary>
    public class CenterGroupHelper : CenterHelper<MGroup, VGroup>
    {
        public CenterGroupHelper(CenterGroup aControl)
            : base(aControl, BLLFactory.Group, DataGridConfig.Group.DefaultSort, DataGridConfig.Group.IndexColumn)
        {
        }

        protected override long Key(MGroup aRow)
        {
            // GroupID is also the key column passed to the index command (MGroup.CnGroupID), so
            // the index entries and the loaded rows refer to rows by the same value.
            return aRow.GroupID;
        }

        protected override void SetSelected(VGroup aRow, bool aCheck)
        {
            aRow.ProSelected = aCheck;
        }

        protected override List<object> GridLoadData(DBKey aKey, List<long> aUUIDs, SqlColumn[] aColumns)
        {
            // Each loaded model is copied into a new VGroup view row through CopyNew; Key is
            // passed along with the requested IDs and the current filter.
            return BTable.GridLoadData<MGroup>(BLLFactory.Group, BLLFactory.Group.GetSelectSingleCommand, aKey, aUUIDs, mRecordReportFilter, aColumns, Key, m =>
            {
                VGroup row = new VGroup();
                row.CopyNew(m);
                return row;
            });
        }

        protected override DbCommand GridSelectIndexCommand(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts, SqlColumn aIndexColumn)
        {
            // MGroup.CnGroupID names the column whose values make up the index, matching the value
            // that Key returns.
            return BTable.GridSelectIndexCommand(BLLFactory.Group.GetSelectSingleCommand, aKey, mRecordReportFilter, aWheres, aSorts, MGroup.CnGroupID, aIndexColumn);
        }

        protected override List<string> ExportTitles(BaseReportFileFilter aFilter)
        {
            // The nine titles follow the order of GetContentData's values, so changing one list
            // means changing the other in the same way.
            return new List<string> { "日期范围", "账户名称", "计划名称", "推广组名称", "展现次数", "点击次数", "点击率", "花费", "平均点击价格" };
        }

        /// <summary>
        /// 日期范围, 账户名称, 计划名称, 推广组名称, 展现次数, 点击次数, 点击率, 花费, 平均点击价格
        /// </summary>
        public static List<string> GetContentData(VGroup groupRpt)
        {
            // CTR and CPC come from the view's formatted texts, while impressions, clicks and cost
            // use plain ToString().
            return new List<string> { groupRpt.VDataRange, groupRpt.VAccountName, groupRpt.PlanName, groupRpt.GroupName, groupRpt.RImpression.ToString(),
                groupRpt.RClick.ToString(), groupRpt.VReportCtr, groupRpt.RCost.ToString(), groupRpt.VReportCpc };
        }
    }
}
