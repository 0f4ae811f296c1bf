/*
 * Builds parameterized SQLite UPDATE commands for the JW_SeniorDetail table and returns them
 * unexecuted, bound to the caller's connection. Each method writes the SQL text into a
 * StringBuilder, gathers SQLiteParameter objects in a list, then copies both into a new
 * SQLiteCommand. The two restore overloads write the same SET clause and differ only in how rows
 * are chosen: by UUID key or by a list of SqlWhere conditions.
 */
using System.Data.Common;
using System.Collections.Generic;
using Editor.Domain.SQL.Model;
using Editor.Domain.EditorDB;
using System.Data.SQLite;
using Pro.Common;
using System.Text;
using Editor.DalInterface.EditorDB;

namespace Editor.DalSQLite.EditorDB
{
    public partial class DSeniorDetail
    {
        /// <summary>
        /// SQLite专用，根据主键更新
        /// </summary>
        /// <param name="aConn">SQLite的数据库连接</param>
        /// <param name="aUuid">主键</param>
        /// <param name="aColumns">字段</param>
        public DbCommand GetUpdateCommand(DbConnection aConn, long aUuid, params string[] aColumns)
        {
            // With no columns there is nothing to set, so a command with empty text is returned;
            // the cast throws InvalidCastException if aConn is not a SQLiteConnection.
            if (aColumns == null || aColumns.Length == 0) { return new SQLiteCommand() { Connection = (SQLiteConnection)aConn, CommandText = "" }; }
            StringBuilder vStr = new StringBuilder();
            List<SQLiteParameter> vParamList = new List<SQLiteParameter>();

            #region USql
            vStr.Append("UPDATE " + JW_SeniorDetail.TableName + " SET ");
            // Each column name becomes both the column and its placeholder name, so the names must
            // be valid SQL identifiers.
            foreach (string s in aColumns)
            {
                vStr.Append(s + "=@" + s + " ,");
            }
            // Drops the trailing comma: for columns Name and Age the text "SET Name=@Name
            // ,Age=@Age ," becomes "SET Name=@Name ,Age=@Age " before the WHERE is added.
            vStr.Remove(vStr.Length - 1, 1);
            vStr.Append(" WHERE UUID=@UUID;");
            #endregion

            // The key is the only value bound in this method.
            vParamList.Add(new SQLiteParameter { ParameterName = "@UUID", Value = aUuid });

            DbCommand vComm = new SQLiteCommand();
            vComm.Connection = aConn; vComm.CommandText = vStr.ToString(); vComm.Parameters.AddRange(vParamList.ToArray());
            return vComm;
        }

        /// <summary>
        /// Marks matching rows valid again by setting IsValid to 1, DeleteBy and LastEditBy to 0,
        /// and LastEditTime to an empty string.
        /// </summary>
        public DbCommand GetRestoreCommand(DbConnection aConn, List<SqlWhere> aWhere)
        {
            StringBuilder vStr = new StringBuilder();
            List<SQLiteParameter> vParamList = new List<SQLiteParameter>();
            vStr.Append("UPDATE " + JW_SeniorDetail.TableName + " SET ");
            vStr.Append(" IsValid=1,");
            vStr.Append(" DeleteBy=@DeleteBy,");
            vStr.Append(" LastEditBy=@LastEditBy,"); 
            vStr.Append(" LastEditTime=@LastEditTime,"); 
            // Strips the comma after the last SET item so the WHERE clause follows directly.
            vStr.Remove(vStr.Length - 1, 1);
            // The helper gets this builder and this parameter list, so the condition text and its
            // values end up in the same command.
            SqlWhereHelper.AppendWhere(vStr, aWhere, vParamList);
            vStr.Append(" ;");
            vParamList.Add(new SQLiteParameter { ParameterName = "@DeleteBy", Value = 0});
            vParamList.Add(new SQLiteParameter { ParameterName = "@LastEditBy", Value = 0});
            vParamList.Add(new SQLiteParameter { ParameterName = "@LastEditTime", Value = string.Empty});
            vParamList.Add(new SQLiteParameter { ParameterName = "@DeleteTime", Value = MyTools.CurrentDateTime()});

            DbCommand vComm = new SQLiteCommand();
            vComm.Connection = aConn; vComm.CommandText = vStr.ToString(); vComm.Parameters.AddRange(vParamList.ToArray());
            return vComm;
        }

        /// <summary>
        /// Same SET clause as the condition-based overload, but the row is chosen by its UUID key.
        /// </summary>
        public DbCommand GetRestoreCommand(DbConnection aConn, long aUuid)
        {
            StringBuilder vStr = new StringBuilder();
            List<SQLiteParameter> vParamList = new List<SQLiteParameter>();
            vStr.Append("UPDATE " + JW_SeniorDetail.TableName + " SET ");
            vStr.Append(" IsValid=1,");
            vStr.Append(" DeleteBy=@DeleteBy,");
            vStr.Append(" LastEditBy=@LastEditBy,");
            vStr.Append(" LastEditTime=@LastEditTime,");
            vStr.Remove(vStr.Length - 1, 1);
            vStr.Append(" WHERE UUID=@UUID;");
            vParamList.Add(new SQLiteParameter { ParameterName = "@DeleteBy", Value = 0 });
            vParamList.Add(new SQLiteParameter { ParameterName = "@LastEditBy", Value = 0 });
            vParamList.Add(new SQLiteParameter { ParameterName = "@LastEditTime", Value = string.Empty });
            vParamList.Add(new SQLiteParameter { ParameterName = "@DeleteTime", Value = MyTools.CurrentDateTime()});
            vParamList.Add(new SQLiteParameter { ParameterName = "@UUID", Value = aUuid});

            DbCommand vComm = new SQLiteCommand();
            vComm.Connection = aConn; vComm.CommandText = vStr.ToString(); vComm.Parameters.AddRange(vParamList.ToArray());
            return vComm;
        }
    }
}
