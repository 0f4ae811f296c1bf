using Report.Bll.BLLManager;
using Report.Model.Common;
using Report.Model.ReportDB;
using Report.Model.SQL.Model;
using System.Collections.Generic;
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
    }
}
