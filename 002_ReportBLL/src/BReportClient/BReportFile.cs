/*
 * Reads and writes the rows of the report-file table by handing BLLFactory's ReportFile
 * data-access object to BTable, together with the condition, sort and value lists built here.
 * Queries by account, type and dates, and by file uuid, all go through GetList. Writes return
 * BTable's row count, where -1 means the write failed.
 */
using Report.Bll.BLLManager;
using Report.Model.Common;
using Report.Model.MReportClient;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using System.Collections.Generic;
using System.Linq;

namespace Report.Bll.BReportClient
{
    /// <summary>
    /// ReportFile表: the report files made for an account.
    /// </summary>
    public class BReportFile
    {
        /// <summary>
        /// The account's files of the filter's report type made between its dates, newest first.
        /// </summary>
        public static List<MReportFile> GetReportFile(DBKey aKey, ReportFileFilter aFilter)
        {
            // The upper bound is the last second of the end day: an end date at any hour becomes
            // that day's 23:59:59, so files made late on the last day are still included.
            List<SqlWhere> wheres = new List<SqlWhere>
            {
                BLLFactory.ReportFile.GetWhereEqual(ESqlConnectionSign.And, nameof(MReportFile.AccountID), aFilter.AccountId),
                BLLFactory.ReportFile.GetWhereEqual(ESqlConnectionSign.And, nameof(MReportFile.ReportType), (int)aFilter.ReportType),
                BLLFactory.ReportFile.GetWhereBetweenAnd(ESqlConnectionSign.And, nameof(MReportFile.FileCreateTime), aFilter.StartDate.Date, aFilter.EndDate.Date.AddDays(1).AddSeconds(-1)),
            };
            // There is no grouping, and FileCreateTime descending puts the newest file first.
            return GetList(aKey, wheres, new List<SqlSort> { BLLFactory.ReportFile.GetSort(nameof(MReportFile.FileCreateTime), ESqlOrder.Desc) }, null);
        }

        public static List<MReportFile> GetList(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            return BTable.GetList(BLLFactory.ReportFile, aKey, aWheres, aSorts, aGroups, aColumns);
        }

        /// <summary>
        /// The file of that uuid, or null.
        /// </summary>
        public static MReportFile GetByIndex(DBKey aKey, string aFileUuid, params SqlColumn[] aColumns)
        {
            List<MReportFile> list = GetList(aKey, new List<SqlWhere> { BLLFactory.ReportFile.GetWhereEqual(ESqlConnectionSign.And, nameof(MReportFile.FileUuid), aFileUuid) }, null, null, aColumns);
            // GetList yields null when the read failed, so a failed read and a missing uuid both
            // come back as null.
            return list == null ? null : list.FirstOrDefault();
        }

        public static int Insert(DBKey aKey, List<MReportFile> aList)
        {
            return BTable.Insert(BLLFactory.ReportFile, aKey, aList);
        }

        public static int Update(DBKey aKey, List<SqlWhere> aWheres, List<MReportFile> aValueList, params string[] aValueColumns)
        {
            return BTable.Update(BLLFactory.ReportFile, aKey, aWheres, aValueList, aValueColumns);
        }

        /// <summary>
        /// Deletes the file row of that uuid; whether one was deleted.
        /// </summary>
        public static bool DeleteByUid(DBKey aKey, string aFileUuid)
        {
            // BTable.Delete gives -1 on failure and 0 when no row matched, so both turn into
            // false.
            return BTable.Delete(BLLFactory.ReportFile, aKey, new List<SqlWhere> { BLLFactory.ReportFile.GetWhereEqual(ESqlConnectionSign.And, nameof(MReportFile.FileUuid), aFileUuid) }) > 0;
        }
    }
}
