/*
 * The three execute methods share one step, opening the command's connection when needed, and then
 * hand off to the provider. SetParameter binds values by name whatever prefix the caller writes.
 * The protected builders make the plain condition, sort, group and column objects that the table
 * classes stamp with their table name.
 */
using Report.DataInterface.Basic;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using System;
using System.Data;
using System.Data.Common;

namespace Report.DataSqlite.Base
{
    /// <summary>
    /// Base of the data-access classes. Commands run on the connection they were built on; that
    /// connection is shared per account and may be inside the caller's transaction, so it is only
    /// opened when closed and never closed here.
    /// </summary>
    public abstract class DBasic : IBasic
    {
        public int ExecuteNonQuery(DbCommand aComm)
        {
            Open(aComm.Connection);
            // Returns the provider's count of affected rows.
            return aComm.ExecuteNonQuery();
        }

        public DbDataReader ExecuteReader(DbCommand aComm)
        {
            Open(aComm.Connection);
            // The reader is returned open. The caller must dispose it, and the connection stays
            // open afterwards.
            return aComm.ExecuteReader();
        }

        public object ExecuteScalar(DbCommand aComm)
        {
            Open(aComm.Connection);
            return aComm.ExecuteScalar();
        }

        protected object ExecuteScalar(DbConnection aConn, string aSql, params DbParameter[] aParams)
        {
            // The temporary command is disposed once the scalar is read; the connection is not.
            using (DbCommand lComm = aConn.CreateCommand())
            {
                lComm.CommandText = aSql;
                lComm.Parameters.AddRange(aParams);
                return ExecuteScalar(lComm);
            }
        }

        /// <summary>Sets the value of the named parameter ("@" optional), adding it when the command lacks it.</summary>
        public void SetParameter(DbCommand aComm, string aParameterName, object aValue)
        {
            // Prefixes are stripped from both names, so "@RDate", ":RDate" and "RDate" all match,
            // and the comparison also ignores case.
            string lName = aParameterName.TrimStart('@', ':', '$');
            foreach (DbParameter tmpParam in aComm.Parameters)
            {
                if (string.Equals(tmpParam.ParameterName.TrimStart('@', ':', '$'), lName, StringComparison.OrdinalIgnoreCase))
                {
                    // Null becomes DBNull.Value so that the parameter is sent as SQL NULL.
                    tmpParam.Value = aValue ?? DBNull.Value;
                    return;
                }
            }
            DbParameter lParam = aComm.CreateParameter();
            // A parameter that was not found is added under the "@" form of the name.
            lParam.ParameterName = "@" + lName;
            lParam.Value = aValue ?? DBNull.Value;
            aComm.Parameters.Add(lParam);
        }

        protected SqlWhere GetWhere(string aTableName, string aColumnName, ESqlConnectionSign aConnection, ESqlSearchSign aSearch, object aValue, bool aValueIsColumn = false, string aTag = "")
        {
            return new SqlWhere { TableName = aTableName, ColumnName = aColumnName, Connection = aConnection, Search = aSearch, Value = aValue, ValueIsColumn = aValueIsColumn, Tag = aTag };
        }

        protected SqlSort GetSort(string aTableName, string aColumnName, ESqlOrder aOrder)
        {
            return new SqlSort { TableName = aTableName, ColumnName = aColumnName, Order = aOrder };
        }

        protected SqlGroup GetGroup(string aTableName, string aColumnName)
        {
            return new SqlGroup { TableName = aTableName, ColumnName = aColumnName };
        }

        protected SqlColumn GetColumn(string aTableName, string aColumnName)
        {
            return new SqlColumn { TableName = aTableName, ColumnName = aColumnName };
        }

        private static void Open(DbConnection aConn)
        {
            // Any state other than Open, not only Closed, leads to an Open call.
            if (aConn.State != ConnectionState.Open)
            {
                aConn.Open();
            }
        }
    }
}
