/*
 * Connects the invalid-click table to the shared table code: each method passes its arguments on
 * to BTable, adding BLLFactory.InvalidClick where a table is needed, so query building, reading
 * and mapping all happen there.
 */
using Report.Bll.BLLManager;
using Report.Model.Common;
using Report.Model.ReportDB;
using Report.Model.SQL.Model;
using System.Collections.Generic;
using System.Data.Common;

namespace Report.Bll.InvalidClickReport
{
    /// <summary>
    /// InvalidClick表
    /// </summary>
    public class BInvalidClick
    {
        /// <summary>
        /// The key chooses the account database, and the rows come back as MInvalidClick models
        /// built by BTable.
        /// </summary>
        public static List<MInvalidClick> GetList(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            return BTable.GetList(BLLFactory.InvalidClick, aKey, aWheres, aSorts, aGroups, aColumns);
        }

        public static void GetDataReader(DbCommand aComm, IDbDataReaderCallBack aCallback)
        {
            BTable.GetDataReader(BLLFactory.InvalidClick, aComm, aCallback);
        }

        public static void ReaderToModel(DbDataReader aReader, MInvalidClick aTargetModel, params SqlColumn[] aColumns)
        {
            BTable.ReaderToModel(aReader, aTargetModel);
        }
    }
}
