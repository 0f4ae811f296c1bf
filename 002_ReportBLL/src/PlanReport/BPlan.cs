using Report.Bll.BLLManager;
using Report.Model.Common;
using Report.Model.ReportDB;
using Report.Model.SQL.Model;
using System.Collections.Generic;
using System.Data.Common;

namespace Report.Bll.PlanReport
{
    /// <summary>
    /// Plan表
    /// </summary>
    public class BPlan
    {
        public static List<MPlan> GetList(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            return BTable.GetList(BLLFactory.Plan, aKey, aWheres, aSorts, aGroups, aColumns);
        }

        public static void GetDataReader(DbCommand aComm, IDbDataReaderCallBack aCallback)
        {
            BTable.GetDataReader(BLLFactory.Plan, aComm, aCallback);
        }

        public static void ReaderToModel(DbDataReader aReader, MPlan aTargetModel, params SqlColumn[] aColumns)
        {
            BTable.ReaderToModel(aReader, aTargetModel);
        }
    }
}
