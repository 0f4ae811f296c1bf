using Report.Bll.BLLManager;
using Report.Model.Common;
using Report.Model.ReportDB;
using Report.Model.ReportDB.TableColumn;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;

namespace Report.Bll.QuerywordReport
{
    /// <summary>
    /// Queryword表 (per day) and SumQueryword表 (summed over a date range)
    /// </summary>
    public class BQueryword
    {
        public static List<MSumQueryword> GetSumList(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            return BTable.GetList(BLLFactory.SumQueryword, aKey, aWheres, aSorts, aGroups, aColumns);
        }

        public static void GetDataReader(DbCommand aComm, IDbDataReaderCallBack aCallback)
        {
            BTable.GetDataReader(BLLFactory.Queryword, aComm, aCallback);
        }

        public static void GetSumDataReader(DbCommand aComm, IDbDataReaderCallBack aCallback)
        {
            BTable.GetDataReader(BLLFactory.SumQueryword, aComm, aCallback);
        }

        public static void ReaderToModel(DbDataReader aReader, MQueryword aTargetModel, params SqlColumn[] aColumns)
        {
            BTable.ReaderToModel(aReader, aTargetModel);
        }

        public static void ReaderSumToModel(DbDataReader aReader, MSumQueryword aTargetModel)
        {
            BTable.ReaderToModel(aReader, aTargetModel);
        }

        /// <summary>
        /// The twenty search terms of most clicks over the days, from the per-day rows (the report's
        /// download) summed per search term; null when the read failed.
        /// </summary>
        public static List<MSumQueryword> GetTop20(DBKey aKey, DateTime aStartDate, DateTime aEndDate)
        {
            List<MQueryword> list = BTable.GetList(BLLFactory.Queryword, aKey,
                new List<SqlWhere> { BLLFactory.Queryword.GetWhereBetweenAnd(ESqlConnectionSign.And, EQueryword.RDate, aStartDate.Date, aEndDate.Date.AddDays(1).AddSeconds(-1)) },
                new List<SqlSort> { new SqlSort { ColumnName = EQueryword.RClick, Order = ESqlOrder.Desc } },
                new List<SqlGroup> { BLLFactory.Queryword.GetGroup(EQueryword.Queryword) },
                new[] { new SqlColumn { ColumnName = "Queryword, SUM(RClick) AS RClick" } });
            return list == null ? null : list.Take(20).Select(m => new MSumQueryword { Queryword = m.Queryword, RClick = m.RClick }).ToList();
        }

        /// <summary>
        /// The twenty search terms of most clicks in the sums stored for ranges within the days (the
        /// overview's download), each with its summed clicks; null when the read failed.
        /// </summary>
        public static List<MSumQueryword> GetSumTop20(DBKey aKey, DateTime aStartDate, DateTime aEndDate)
        {
            List<MSumQueryword> list = GetSumList(aKey,
                new List<SqlWhere> { BLLFactory.SumQueryword.GetWhereBetweenAnd(ESqlConnectionSign.And, ESumQueryword.RStartDate, aStartDate.Date, aEndDate.Date.AddDays(1).AddSeconds(-1)),
                    BLLFactory.SumQueryword.GetWhereBetweenAnd(ESqlConnectionSign.And, ESumQueryword.REndDate, aStartDate.Date, aEndDate.Date.AddDays(1).AddSeconds(-1)) },
                new List<SqlSort> { new SqlSort { ColumnName = ESumQueryword.RClick, Order = ESqlOrder.Desc } },
                new List<SqlGroup> { BLLFactory.SumQueryword.GetGroup(ESumQueryword.Queryword) },
                new SqlColumn { ColumnName = "Queryword, SUM(RClick) AS RClick" });
            return list == null ? null : list.Take(20).ToList();
        }
    }
}
