/*
 * Binds the keyword level to the shared CenterHelper: BLLFactory.Keyword with
 * DataGridConfig.Keyword's default sort and index column. The overrides key rows by ID, tick the
 * view row, and build the index query and the row loader from the Keyword table's single-select
 * command through BTable. ExportTitles and GetContentData give the ten CSV columns, which must
 * stay in step.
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
    /// 关键词级别: the keyword report on CenterKeyword.
    /// </summary>
    public class CenterKeywordHelper : CenterHelper<MKeyword, VKeyword>
    {
        public CenterKeywordHelper(CenterKeyword aControl)
            : base(aControl, BLLFactory.Keyword, DataGridConfig.Keyword.DefaultSort, DataGridConfig.Keyword.IndexColumn)
        {
        }

        protected override long Key(MKeyword aRow)
        {
            // The ID agrees with EKeyword.ID, the key column passed to the index command, so keys
            // from the index find their rows in GridLoadData.
            return aRow.ID;
        }

        protected override void SetSelected(VKeyword aRow, bool aCheck)
        {
            aRow.ProSelected = aCheck;
        }

        protected override List<object> GridLoadData(DBKey aKey, List<long> aUUIDs, SqlColumn[] aColumns)
        {
            // Fetched MKeyword rows become VKeyword rows through CopyNew, so the grid shows view
            // rows whose ProSelected the tick column binds to.
            return BTable.GridLoadData<MKeyword>(BLLFactory.Keyword, BLLFactory.Keyword.GetSelectSingleCommand, aKey, aUUIDs, mRecordReportFilter, aColumns, Key, m =>
            {
                VKeyword row = new VKeyword();
                row.CopyNew(m);
                return row;
            });
        }

        protected override DbCommand GridSelectIndexCommand(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts, SqlColumn aIndexColumn)
        {
            return BTable.GridSelectIndexCommand(BLLFactory.Keyword.GetSelectSingleCommand, aKey, mRecordReportFilter, aWheres, aSorts, EKeyword.ID, aIndexColumn);
        }

        protected override List<string> ExportTitles(BaseReportFileFilter aFilter)
        {
            // Ten titles matching GetContentData field for field; changing the order of one
            // without the other shifts every exported column.
            return new List<string> { "日期范围", "账户名称", "计划名称", "推广组名称", "关键词", "展现次数", "点击次数", "点击率", "花费", "平均点击价格" };
        }

        /// <summary>
        /// 日期范围, 账户名称, 计划名称, 推广组名称, 关键词, 展现次数, 点击次数, 点击率, 花费, 平均点击价格
        /// </summary>
        public static List<string> GetContentData(VKeyword keywordRpt)
        {
            return new List<string> { keywordRpt.VDateRange, keywordRpt.VAccountName, keywordRpt.PlanName, keywordRpt.GroupName, keywordRpt.KeywordName,
                keywordRpt.RImpression.ToString(), keywordRpt.RClick.ToString(), keywordRpt.VReportCtr, keywordRpt.RCost.ToString(), keywordRpt.VReportCpc };
        }
    }
}
