/*
 * Connects the city daily table to the shared table code: both methods only pass their arguments
 * to BTable, and GetDataReader adds BLLFactory.CityReport as the table that runs the command.
 */
using Report.Bll.BLLManager;
using Report.Model.ReportDB;
using Report.Model.SQL.Model;
using System.Data.Common;

namespace Report.Bll.RegionReport
{
    /// <summary>
    /// CityReport表
    /// </summary>
    public class BCityReport
    {
        public static void GetDataReader(DbCommand aComm, IDbDataReaderCallBack aCallback)
        {
            BTable.GetDataReader(BLLFactory.CityReport, aComm, aCallback);
        }

        public static void ReaderToModel(DbDataReader aReader, MCityReport aTargetModel, params SqlColumn[] aColumns)
        {
            BTable.ReaderToModel(aReader, aTargetModel);
        }
    }
}
