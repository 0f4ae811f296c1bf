using Report.Bll.BLLManager;
using Report.Model.Common;
using Report.Model.ReportDB;
using Report.Model.SQL.Model;
using System.Collections.Generic;

namespace Report.Bll.ReportDB
{
    /// <summary>
    /// Interim: the one member of BAccountRpt that the download jobs call, while BAccountRpt.cs is not
    /// yet in the build. Delete this file when BAccountRpt.cs joins the build.
    /// </summary>
    public class BAccountRpt
    {
        public static List<MAccountRpt> GetList(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            return BTable.GetList(BLLFactory.AccountRpt, aKey, aWheres, aSorts, aGroups, aColumns);
        }
    }
}
