using System.Collections.Generic;
using Report.Model.Common;
using Report.Model.SQL.Model;

namespace Report.MainReport.CustomControls.CenterGrid
{
    /// <summary>
    /// Whether a grid's data source or sort order changed since its last load.
    /// </summary>
    public static class DataGridCompare
    {
        /// <summary>
        /// Equal when both are null, or both name the same database.
        /// </summary>
        public static bool CompareDBKey(DBKey aKey1, DBKey aKey2)
        {
            return Equals(aKey1, aKey2);
        }

        /// <summary>
        /// Equal when both are null, or both hold the same columns, tables and directions in the same order.
        /// </summary>
        public static bool CompareSqlSort(List<SqlSort> aSorts1, List<SqlSort> aSorts2)
        {
            if (aSorts1 == null || aSorts2 == null)
            {
                return aSorts1 == aSorts2;
            }
            if (aSorts1.Count != aSorts2.Count)
            {
                return false;
            }
            for (int i = 0; i < aSorts1.Count; i++)
            {
                if (aSorts1[i].ColumnName != aSorts2[i].ColumnName || aSorts1[i].TableName != aSorts2[i].TableName || aSorts1[i].Order != aSorts2[i].Order)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
