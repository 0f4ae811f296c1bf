using System.Collections.Generic;
using System.Data.SQLite;
using System.Text;

namespace Editor.Domain.SQL.Model
{
    public static class SqlWhereHelper
    {
        /// <summary>
        /// Appends " WHERE c1=@w0 AND c2=@w1 ..." for the conditions and adds their values as parameters.
        /// </summary>
        public static void AppendWhere(StringBuilder aSql, List<SqlWhere> aWhere, List<SQLiteParameter> aParams)
        {
            if (aWhere == null || aWhere.Count == 0) { return; }
            aSql.Append(" WHERE ");
            for (int i = 0; i < aWhere.Count; i++)
            {
                if (i > 0) { aSql.Append(" AND "); }
                aSql.Append(aWhere[i].ColumnName + "=@w" + i);
                aParams.Add(new SQLiteParameter { ParameterName = "@w" + i, Value = aWhere[i].Value });
            }
        }
    }
}
