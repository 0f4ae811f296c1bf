/*
 * Thin wrappers that pass BLLFactory's ReportTask data-access object into BTable's insert, update
 * and delete. Each returns the row count, or -1 when the write failed.
 */
using Report.Bll.BLLManager;
using Report.Model.Common;
using Report.Model.MReportClient;
using Report.Model.SQL.Model;
using System.Collections.Generic;

namespace Report.Bll.BReportClient
{
    /// <summary>
    /// ReportTask表: the tasks that make the report files.
    /// </summary>
    public class BReportTask
    {
        public static int Insert(DBKey aKey, List<MReportTask> aList)
        {
            return BTable.Insert(BLLFactory.ReportTask, aKey, aList);
        }

        public static int Update(DBKey aKey, List<SqlWhere> aWheres, List<MReportTask> aValueList, params string[] aValueColumns)
        {
            return BTable.Update(BLLFactory.ReportTask, aKey, aWheres, aValueList, aValueColumns);
        }

        /// <summary>
        /// Delete runs its command once, with no model values, so only aWheres decides which rows
        /// go.
        /// </summary>
        public static int Delete(DBKey aKey, List<SqlWhere> aWheres)
        {
            return BTable.Delete(BLLFactory.ReportTask, aKey, aWheres);
        }
    }
}
