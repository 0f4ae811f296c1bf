/*
 * Reads the keyword daily table through BTable. Two methods hand work on with BLLFactory.Keyword.
 * GetKeywordTop10Cost builds one grouped, summed and sorted select, then cuts its result to the
 * requested count in memory.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Report.Bll.BLLManager;
using Report.Model.Common;
using Report.Model.ReportDB;
using Report.Model.ReportDB.TableColumn;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;

namespace Report.Bll.KeywordReport
{
    /// <summary>
    /// Keyword表
    /// </summary>
    public class BKeyword
    {
        public static void GetDataReader(DbCommand aComm, IDbDataReaderCallBack aCallback)
        {
            BTable.GetDataReader(BLLFactory.Keyword, aComm, aCallback);
        }

        public static void ReaderToModel(DbDataReader aReader, MKeyword aTargetModel, params SqlColumn[] aColumns)
        {
            BTable.ReaderToModel(aReader, aTargetModel);
        }

        /// <summary>
        /// The aTop keywords of most cost over the days, each with its summed cost, impressions and
        /// clicks; null when the read failed.
        /// </summary>
        public static List<MKeyword> GetKeywordTop10Cost(DBKey aKey, DateTime aStartDate, DateTime aEndDate, int aTop)
        {
            // The end bound is the end day's 23:59:59, so every row dated on the last day is
            // included whatever its time. Grouping by KeywordID with the SUM columns gives one row
            // per keyword, sorted by RCost descending.
            List<MKeyword> list = BTable.GetList(BLLFactory.Keyword, aKey,
                new List<SqlWhere> { BLLFactory.Keyword.GetWhereBetweenAnd(ESqlConnectionSign.And, EKeyword.RDate, aStartDate.Date, aEndDate.Date.AddDays(1).AddSeconds(-1)) },
                new List<SqlSort> { new SqlSort { ColumnName = EKeyword.RCost, Order = ESqlOrder.Desc } },
                new List<SqlGroup> { BLLFactory.Keyword.GetGroup(EKeyword.KeywordID) },
                new[] { new SqlColumn { ColumnName = "KeywordID, KeywordName, SUM(RCost) AS RCost, SUM(RImpression) AS RImpression, SUM(RClick) AS RClick" } });
            // The cut happens after the whole grouped result is read: with aTop 10 and 4 keywords,
            // 4 come back, and aTop 0 gives an empty list.
            return list == null ? null : list.Take(aTop).ToList();
        }
    }
}
