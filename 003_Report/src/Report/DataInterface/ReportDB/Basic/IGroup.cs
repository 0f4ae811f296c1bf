/*
 * Declares the group table's data access. It offers the filter-based report query and a restore
 * command that, like the delete command, is built from conditions alone.
 */
using Report.DataInterface.Basic;
using Report.Model.Common;
using Report.Model.ReportDB;
using Report.Model.SQL.Model;
using System.Collections.Generic;
using System.Data.Common;

namespace Report.DataInterface.ReportDB.Basic
{
    public interface IGroup : IBasicTable<MGroup>
    {
        DbCommand GetSelectSingleCommand(DbConnection aConn, BaseReportFileFilter fileFilter, List<long> IDs, List<SqlWhere> aWhere, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns);
        DbCommand GetRestoreCommand(DbConnection aConn, List<SqlWhere> aWhere);
    }
}
