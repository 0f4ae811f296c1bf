using Report.Bll.BLLManager;
using Report.Model.ReportDB;
using Report.Model.SQL.Model;
using System.Data.Common;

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
    }
}
