/*
 * Declares the account report table's data access. Its queries take an explicit start and end date
 * instead of a file filter: one selects over all rows, the other restricts to the given IDs.
 */
using Report.DataInterface.Basic;
using Report.Model.ReportDB;
using Report.Model.SQL.Model;
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace Report.DataInterface.ReportDB.Basic
{
    public interface IAccountRpt : IBasicTable<MAccountRpt>
    {
        DbCommand GetSelectAllCommand(DbConnection aConn, DateTime aStartDate, DateTime aEndDate, List<SqlWhere> aWhere, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns);
        DbCommand GetSelectSingleCommand(DbConnection aConn, DateTime aStartDate, DateTime aEndDate, List<long> IDs, List<SqlWhere> aWhere, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns);
    }
}
