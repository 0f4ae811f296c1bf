/*
 * Connects the region report grid on CenterRegion to the AccountRegion business object. The base
 * CenterHelper gets the default sort and index column from DataGridConfig, and this class supplies
 * the row key, the selection flag, the data load and the index query. Loaded MAccountRegion rows
 * become VRegion view rows for the grid. For export, the titles and each row's contents drop the
 * plan column under the same condition, so the two lists stay aligned by position.
 */
using System.Collections.Generic;
using System.Data.Common;
using Report.Bll;
using Report.Bll.BLLManager;
using Report.MainReport.Config;
using Report.Model.Common;
using Report.Model.ReportDB;
using Report.Model.SQL.Model;
using Report.Model;
using Report.Model.ReportDB.TableColumn;

namespace Report.MainReport.View.BaseReportControls
{
    /// <summary>
    /// 区域（省份）: the region report (rows per plan and region) on CenterRegion.
    /// </summary>
    public class CenterRegionHelper : CenterHelper<MAccountRegion, VRegion>
    {
        public CenterRegionHelper(CenterRegion aControl)
            : base(aControl, BLLFactory.AccountRegion, DataGridConfig.AccountRegion.DefaultSort, DataGridConfig.AccountRegion.IndexColumn)
        {
        }

        /// <summary>
        /// Rows are told apart by their ID, and GridLoadData receives this method as its key
        /// selector.
        /// </summary>
        protected override long Key(MAccountRegion aRow)
        {
            return aRow.ID;
        }

        protected override void SetSelected(VRegion aRow, bool aCheck)
        {
            aRow.ProSelected = aCheck;
        }

        protected override List<object> GridLoadData(DBKey aKey, List<long> aUUIDs, SqlColumn[] aColumns)
        {
            // Each loaded model is passed to CopyNew on a new VRegion, and that VRegion is the row
            // the grid receives.
            return BTable.GridLoadData<MAccountRegion>(BLLFactory.AccountRegion, BLLFactory.AccountRegion.GetSelectSingleCommand, aKey, aUUIDs, mRecordReportFilter, aColumns, Key, m =>
            {
                VRegion row = new VRegion();
                row.CopyNew(m);
                return row;
            });
        }

        protected override DbCommand GridSelectIndexCommand(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts, SqlColumn aIndexColumn)
        {
            // The index query uses the same single-select command and filter as the data load and
            // keys rows by EAccountRegion.ID, which matches Key.
            return BTable.GridSelectIndexCommand(BLLFactory.AccountRegion.GetSelectSingleCommand, aKey, mRecordReportFilter, aWheres, aSorts, EAccountRegion.ID, aIndexColumn);
        }

        /// <summary>
        /// The plan's column only at plan level, as in GetContentData.
        /// </summary>
        protected override List<string> ExportTitles(BaseReportFileFilter aFilter)
        {
            List<string> lstTitle = new List<string> { "日期范围", "账户名称", "计划名称", "地域", "展现次数", "点击次数", "点击率", "花费", "平均点击价格" };
            // There are nine titles at plan level. At any other level the plan title is removed by
            // its text, which leaves eight.
            if (aFilter.ReportLevel != BaseReportLevel.BaseReport_Plan)
            {
                lstTitle.Remove("计划名称");
            }
            return lstTitle;
        }

        /// <summary>
        /// 日期范围, 账户名称, 计划名称 (plan level only), 地域, 展现次数, 点击次数, 点击率, 花费, 平均点击价格
        /// </summary>
        public static List<string> GetContentData(VRegion regionRpt, BaseReportFileFilter fileFilter)
        {
            List<string> lstContent = new List<string> { regionRpt.VDateRange, regionRpt.VAccountName, regionRpt.PlanName, regionRpt.RegionName, regionRpt.RImpression.ToString(),
                regionRpt.RClick.ToString(), regionRpt.VRCtr, regionRpt.RCost.ToString(), regionRpt.VRCpc };
            if (fileFilter.ReportLevel != BaseReportLevel.BaseReport_Plan)
            {
                // Index 2 holds PlanName, the same slot ExportTitles drops, so a non-plan row
                // gives eight fields under eight titles.
                lstContent.RemoveAt(2);
            }
            return lstContent;
        }
    }
}
