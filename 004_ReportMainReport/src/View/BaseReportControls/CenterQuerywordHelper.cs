/*
 * Binds the search-term level to the shared CenterHelper and switches its source on the filter.
 * For a single day it reads the Queryword table by the index-column date, keyed by ID. For a range
 * it reads the SumQueryword table, keeping only rows stored for exactly that start and end date.
 * GetWheres, GridLoadData and GridSelectIndexCommand all branch on
 * mRecordReportFilter.IsSingleDay, so the conditions, the index and the row loader always come
 * from the same table. ExportTitles and GetContentData give the eleven CSV columns in one order.
 */
using System.Collections.Generic;
using System.Data.Common;
using Report.Bll;
using Report.Bll.BLLManager;
using Report.MainReport.Config;
using Report.MainReport.Model;
using Report.Model.Common;
using Report.Model.ReportDB;
using Report.Model.ReportDB.TableColumn;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;

namespace Report.MainReport.View.BaseReportControls
{
    /// <summary>
    /// 搜索词级别 on CenterQueryword: per day the search-term rows (Queryword表); over a range the sums
    /// the download stored for exactly that range (SumQueryword表, which has no per-day date to sort by).
    /// </summary>
    public class CenterQuerywordHelper : CenterHelper<MQueryword, VQueryword>
    {
        public CenterQuerywordHelper(CenterQueryword aControl)
            : base(aControl, BLLFactory.Queryword, DataGridConfig.Queryword.DefaultSort, DataGridConfig.Queryword.IndexColumn)
        {
        }

        protected override long Key(MQueryword aRow)
        {
            return aRow.ID;
        }

        protected override void SetSelected(VQueryword aRow, bool aCheck)
        {
            aRow.ProSelected = aCheck;
        }

        protected override List<SqlWhere> GetWheres(BaseReportFileFilter aFilter)
        {
            if (aFilter.IsSingleDay)
            {
                // A single day keeps the shared date condition on the Queryword table's index
                // column.
                return base.GetWheres(aFilter);
            }
            // For a range, both dates must equal the stored range exactly, formatted as
            // yyyy-MM-dd. A filter from day A to day B matches only sums saved for A to B, never
            // sums for a range that merely overlaps it.
            return new List<SqlWhere>
            {
                BLLFactory.SumQueryword.GetWhereEqual(ESqlConnectionSign.And, ESumQueryword.RStartDate, aFilter.StartDate.ToString("yyyy-MM-dd")),
                BLLFactory.SumQueryword.GetWhereEqual(ESqlConnectionSign.And, ESumQueryword.REndDate, aFilter.EndDate.ToString("yyyy-MM-dd"))
            };
        }

        protected override List<object> GridLoadData(DBKey aKey, List<long> aUUIDs, SqlColumn[] aColumns)
        {
            // This test must agree with the one in GetWheres, since the conditions built there
            // name columns of the table read here.
            if (mRecordReportFilter.IsSingleDay)
            {
                return BTable.GridLoadData<MQueryword>(BLLFactory.Queryword, BLLFactory.Queryword.OldGetSelectCommand, aKey, aUUIDs, mRecordReportFilter, aColumns, Key, m =>
                {
                    VQueryword row = new VQueryword();
                    row.CopyNew(m);
                    return row;
                });
            }
            // Range rows come from MSumQueryword, keyed by their own ID rather than through Key,
            // and CopySumNew fills a VQueryword from them, so both branches hand the grid the same
            // view type.
            return BTable.GridLoadData<MSumQueryword>(BLLFactory.SumQueryword, BLLFactory.SumQueryword.OldGetSelectCommand, aKey, aUUIDs, mRecordReportFilter, aColumns, m => m.ID, m =>
            {
                VQueryword row = new VQueryword();
                row.CopySumNew(m);
                return row;
            });
        }

        protected override DbCommand GridSelectIndexCommand(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts, SqlColumn aIndexColumn)
        {
            // The same IsSingleDay switch as GridLoadData, so the index keys and the rows loaded
            // for them come from one table.
            if (mRecordReportFilter.IsSingleDay)
            {
                return BTable.GridSelectIndexCommand(BLLFactory.Queryword.OldGetSelectCommand, aKey, mRecordReportFilter, aWheres, aSorts, EQueryword.ID, aIndexColumn);
            }
            // For a range, no sort is passed, so a chosen column order does not reach this query.
            // The index column is replaced by RStartDate, because the sums table has no per-day
            // date column.
            return BTable.GridSelectIndexCommand(BLLFactory.SumQueryword.OldGetSelectCommand, aKey, mRecordReportFilter, aWheres, null, ESumQueryword.ID, new SqlColumn { ColumnName = ESumQueryword.RStartDate });
        }

        protected override List<string> ExportTitles(BaseReportFileFilter aFilter)
        {
            // Eleven titles matching GetContentData; both branches fill the same VQueryword
            // fields, so one header serves single days and ranges.
            return new List<string> { "日期范围", "账户名称", "计划名称", "推广组名称", "关键词", "搜索词", "展现次数", "点击次数", "点击率", "花费", "平均点击价格" };
        }

        /// <summary>
        /// 日期范围, 账户名称, 计划名称, 推广组名称, 关键词, 搜索词, 展现次数, 点击次数, 点击率, 花费, 平均点击价格
        /// </summary>
        public static List<string> GetContentData(VQueryword querywordRpt)
        {
            return new List<string> { querywordRpt.VDateRange, querywordRpt.VAccountName, querywordRpt.PlanName, querywordRpt.GroupName, querywordRpt.Keyword,
                querywordRpt.Queryword, querywordRpt.RImpression.ToString(), querywordRpt.RClick.ToString(), querywordRpt.VRCtr, querywordRpt.RCost.ToString(), querywordRpt.VRCpc };
        }
    }
}
