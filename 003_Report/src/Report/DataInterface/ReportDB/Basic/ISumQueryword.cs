/*
 * Declares the summed search-term table's data access. It adds OldGetSelectCommand, whose
 * conditions, sorts and groups are optional and default to null.
 */
using Report.DataInterface.Basic;
using Report.Model.Common;
using Report.Model.ReportDB;
using Report.Model.SQL.Model;
using System.Collections.Generic;
using System.Data.Common;

namespace Report.DataInterface.ReportDB.Basic
{
    public interface ISumQueryword : IBasicTable<MSumQueryword>
    {
        DbCommand OldGetSelectCommand(DbConnection aConn, BaseReportFileFilter fileFilter, List<long> IDs, List<SqlWhere> aWhere = null, List<SqlSort> aSorts = null, List<SqlGroup> aGroups = null, params SqlColumn[] aColumns);
    }
}
