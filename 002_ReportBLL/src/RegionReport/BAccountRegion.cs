/*
 * Connects the account region table to the shared table code: both methods only pass their
 * arguments to BTable, and GetDataReader adds BLLFactory.AccountRegion as the table that runs the
 * command.
 */
using Report.Bll.BLLManager;
using Report.Model.ReportDB;
using Report.Model.SQL.Model;
using System.Data.Common;

namespace Report.Bll.RegionReport
{
    /// <summary>
    /// AccountRegion表
    /// </summary>
    public class BAccountRegion
    {
        public static void GetDataReader(DbCommand aComm, IDbDataReaderCallBack aCallback)
        {
            BTable.GetDataReader(BLLFactory.AccountRegion, aComm, aCallback);
        }

        public static void ReaderToModel(DbDataReader aReader, MAccountRegion aTargetModel, params SqlColumn[] aColumns)
        {
            BTable.ReaderToModel(aReader, aTargetModel);
        }
    }
}
