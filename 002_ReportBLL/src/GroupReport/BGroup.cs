/*
 * Connects the group daily table to the shared table code: both methods only pass their arguments
 * to BTable, and GetDataReader adds BLLFactory.Group as the table that runs the command.
 */
using Report.Bll.BLLManager;
using Report.Model.ReportDB;
using Report.Model.SQL.Model;
using System.Data.Common;

namespace Report.Bll.GroupReport
{
    /// <summary>
    /// Group表
    /// </summary>
    public class BGroup
    {
        public static void GetDataReader(DbCommand aComm, IDbDataReaderCallBack aCallback)
        {
            BTable.GetDataReader(BLLFactory.Group, aComm, aCallback);
        }

        public static void ReaderToModel(DbDataReader aReader, MGroup aTargetModel, params SqlColumn[] aColumns)
        {
            BTable.ReaderToModel(aReader, aTargetModel);
        }
    }
}
