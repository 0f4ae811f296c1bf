/*
 * Reads and writes the table of downloaded days. GetList passes a query to BTable, and Replace
 * writes each model through one REPLACE command on the account's connection, summing the affected
 * rows.
 */
using Report.Bll.BLLManager;
using Report.Bll.Log;
using Report.Model;
using Report.Model.Common;
using Report.Model.SQL.Model;
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace Report.Bll.ReportDB
{
    /// <summary>
    /// ReportDay表: the days whose reports were downloaded.
    /// </summary>
    public class BReportDay
    {
        public static List<MReportDay> GetList(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            return BTable.GetList(BLLFactory.ReportDay, aKey, aWheres, aSorts, aGroups, aColumns);
        }

        /// <summary>
        /// Replaces the rows on the account's shared connection (inside its open transaction, if any).
        /// </summary>
        /// <returns>返回的是影响的行数,-1:异常</returns>
        public static int Replace(DBKey aKey, List<MReportDay> aList)
        {
            try
            {
                int total = 0;
                // The command is built once and reused: each model only resets its parameters
                // before the command runs again.
                DbCommand comm = BLLFactory.ReportDay.GetReplaceCommand(BLLFactory.DBManager.DbCon.GetConn(aKey));
                foreach (MReportDay model in aList)
                {
                    BLLFactory.ReportDay.SetParameter(comm, model);
                    // An empty list runs nothing and returns 0.
                    total += BLLFactory.ReportDay.ExecuteNonQuery(comm);
                }
                return total;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                // Any failure, a null list included, is logged and gives -1; rows written before
                // the failure are not undone here.
                return -1;
            }
        }
    }
}
