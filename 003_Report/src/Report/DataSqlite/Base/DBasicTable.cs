using Pro.Common;
using Report.DataInterface.Basic;
using Report.Model.Common;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using SqlQueryBuilding;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;
using System.Text;

namespace Report.DataSqlite.Base
{
    /// <summary>
    /// The data-access family written once for any table: a derived class gives only its table name,
    /// its key column, the columns that insert/replace write with the model getter of each, and (for a
    /// report table) the column its totals are grouped by. Commands are built on the given connection;
    /// the caller runs them. Insert/replace leave the values to SetParameter, as in DPlan and DGroup.
    /// </summary>
    public abstract class DBasicTable<TModel> : DBasic, IBasicTable<TModel>
    {
        protected readonly string mTableName;
        private readonly string mKey;
        private readonly Dictionary<string, Func<TModel, object>> mColumns;
        private readonly string mReportKey;

        protected DBasicTable(string aTableName, string aKey, Dictionary<string, Func<TModel, object>> aColumns, string aReportKey = null)
        {
            mTableName = aTableName;
            mKey = aKey;
            mColumns = aColumns;
            mReportKey = aReportKey;
        }

        #region 生成SQL语句
        public DbCommand GetDeleteCommand(DbConnection aConn, List<SqlWhere> aWhere)
        {
            return Command(aConn, new StringBuilder("DELETE FROM " + mTableName), aWhere, null, null);
        }

        public DbCommand GetDeleteCommand(DbConnection aConn, long aUuid)
        {
            return Command(aConn, new StringBuilder("DELETE FROM " + mTableName + " WHERE " + mKey + "=@" + mKey), null, null, null, new SQLiteParameter("@" + mKey, aUuid));
        }

        public DbCommand GetInsertCommand(DbConnection aConn)
        {
            return Write(aConn, "INSERT");
        }

        public DbCommand GetReplaceCommand(DbConnection aConn)
        {
            return Write(aConn, "REPLACE");
        }

        public DbCommand GetSelectCommand(DbConnection aConn, List<SqlWhere> aWhere, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            return Command(aConn, new StringBuilder("SELECT " + Columns(aColumns) + " FROM " + mTableName), aWhere, aGroups, aSorts);
        }

        public DbCommand GetUpdateCommand(DbConnection aConn, List<SqlWhere> aWhere, params string[] aColumns)
        {
            return Command(aConn, new StringBuilder("UPDATE " + mTableName + " SET " + string.Join(",", aColumns.Select(c => c + "=@" + c))), aWhere, null, null);
        }

        public DbCommand GetUpdateCommand(DbConnection aConn, long aUuid, params string[] aColumns)
        {
            return Command(aConn, new StringBuilder("UPDATE " + mTableName + " SET " + string.Join(",", aColumns.Select(c => c + "=@" + c)) + " WHERE " + mKey + "=@" + mKey), null, null, null, new SQLiteParameter("@" + mKey, aUuid));
        }

        /// <summary>
        /// Rows picked by their keys (all rows when IDs is null or empty), with the caller's conditions.
        /// </summary>
        public DbCommand OldGetSelectCommand(DbConnection aConn, BaseReportFileFilter fileFilter, List<long> IDs, List<SqlWhere> aWhere = null, List<SqlSort> aSorts = null, List<SqlGroup> aGroups = null, params SqlColumn[] aColumns)
        {
            List<SqlWhere> lWhere = new List<SqlWhere>(aWhere ?? new List<SqlWhere>());
            if (IDs != null && IDs.Count > 0)
            {
                lWhere.Add(GetWhereContain(ESqlConnectionSign.And, mKey, IDs));
            }
            return GetSelectCommand(aConn, lWhere, aSorts, aGroups, aColumns);
        }

        /// <summary>
        /// Report query with totals: the rows (all, or those whose key is in IDs) joined to the sums of
        /// clicks, cost and impressions, with CTR and CPC, of their report key over the filter's dates
        /// (today's rows when it starts today), per day when the filter is single-day. The totals come
        /// back as SumRClick, SumRCost, SumRImpression, SumRCtr and SumRCpc (names the table's own columns
        /// don't clash with, so a sort on a table column needs no table name); the caller's conditions
        /// and groups apply to the rows.
        /// </summary>
        public DbCommand GetSelectSingleCommand(DbConnection aConn, BaseReportFileFilter fileFilter, List<long> IDs, List<SqlWhere> aWhere, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            string lDate = fileFilter.IsSingleDay ? ", RDate" : "";
            StringBuilder lSum = new StringBuilder("SELECT " + mReportKey + lDate + ", SUM(RClick) AS SumRClick, SUM(RCost) AS SumRCost, SUM(RImpression) AS SumRImpression, SUM(RClick) * "
                + MyTools.CtrMultiples + " / SUM(RImpression) AS SumRCtr, SUM(RCost) / SUM(RClick) AS SumRCpc FROM " + mTableName);
            SqlWhere lDateWhere = fileFilter.StartDate.Date == DateTime.Today
                ? GetWhereEqual(ESqlConnectionSign.And, "RDate", DateTime.Today)
                : GetWhereBetweenAnd(ESqlConnectionSign.And, "RDate", fileFilter.StartDate, fileFilter.EndDate);
            List<SQLiteParameter> lParams = new List<SQLiteParameter>();
            SqlClauseBuilder.AppendWhere(lSum, new List<SqlWhere> { lDateWhere }, lParams);
            lSum.Append(" GROUP BY " + mReportKey + lDate);

            StringBuilder lSql = new StringBuilder("SELECT " + Columns(aColumns)
                + ", b.SumRClick, b.SumRCost, b.SumRImpression, b.SumRCtr, b.SumRCpc FROM " + mTableName
                + " JOIN (" + lSum + ") b ON b." + mReportKey + "=" + mTableName + "." + mReportKey);
            if (fileFilter.IsSingleDay)
            {
                lSql.Append(" AND b.RDate=" + mTableName + ".RDate");
            }
            List<SqlWhere> lWhere = new List<SqlWhere>(aWhere ?? new List<SqlWhere>());
            if (IDs != null && IDs.Count > 0)
            {
                lWhere.Add(GetWhereContain(ESqlConnectionSign.And, mKey, IDs));
            }
            return Command(aConn, lSql, lWhere, aGroups, aSorts, lParams.ToArray());
        }
        #endregion

        public long GetMax(DbConnection aConn, string aColumn)
        {
            return MyConvert.ToLong(ExecuteScalar(aConn, "SELECT MAX(" + aColumn + ") FROM " + mTableName));
        }

        #region 生成SqlWhere对象
        public SqlWhere GetWhereEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
        {
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.Equal, aValue);
        }

        public SqlWhere GetWhereNotEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
        {
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.UnEqual, aValue);
        }

        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, long aLeft, long aRight)
        {
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, new long[] { aLeft, aRight });
        }

        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, string aLeft, string aRight)
        {
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, new string[] { aLeft, aRight });
        }

        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, int aLeft, int aRight)
        {
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, new int[] { aLeft, aRight });
        }

        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, double aLeft, double aRight)
        {
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, new double[] { aLeft, aRight });
        }

        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, DateTime aLeft, DateTime aRight)
        {
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, new string[] { SqlClauseBuilder.FormatDateValue(aLeft), SqlClauseBuilder.FormatDateTimeValue(aRight) });
        }

        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
        {
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray());
        }

        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
        {
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray());
        }

        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
        {
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray());
        }

        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
        {
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray());
        }

        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
        {
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray());
        }

        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
        {
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray());
        }

        public SqlWhere GetWhereCustom(ESqlConnectionSign aConnectionSign, string aTag)
        {
            return GetWhere(mTableName, "", aConnectionSign, ESqlSearchSign.Custom, null, false, aTag);
        }

        public SqlWhere GetWhereLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
        {
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.Like, "%" + aValue.Trim() + "%");
        }

        public SqlWhere GetWhereNotExists(ESqlConnectionSign aConnectionSign, string aColumnName, string aTag)
        {
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.NotExists, null, false, aTag);
        }

        public SqlWhere GetWhereNotLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
        {
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.NotLike, "%" + aValue.Trim() + "%");
        }
        #endregion

        public SqlSort GetSort(string aColumnName, ESqlOrder aOrder)
        {
            return GetSort(mTableName, aColumnName, aOrder);
        }

        public SqlGroup GetGroup(string aColumnName)
        {
            return GetGroup(mTableName, aColumnName);
        }

        public SqlColumn[] GetColumns(params string[] aColumnName)
        {
            if (aColumnName == null || aColumnName.Length == 0) { return null; }
            return aColumnName.Select(c => GetColumn(mTableName, c)).ToArray();
        }

        #region 域方法
        public void SetParameter(DbCommand aComm, TModel aData)
        {
            SetParameter(aComm, aData, mColumns.Keys.ToArray());
        }

        public void SetParameter(DbCommand aComm, TModel aModel, params string[] aColumns)
        {
            foreach (string tmpColumn in aColumns)
            {
                if (mColumns.TryGetValue(tmpColumn, out Func<TModel, object> lGet))
                {
                    SetParameter(aComm, tmpColumn, lGet(aModel));
                }
            }
        }
        #endregion

        protected string Columns(SqlColumn[] aColumns)
        {
            if (aColumns == null || aColumns.Length == 0) { return mTableName + ".*"; }
            return string.Join(",", aColumns.Select(c => string.IsNullOrEmpty(c.TableName) ? c.ColumnName : c.TableName + "." + c.ColumnName));
        }

        /// <summary>Appends WHERE, GROUP BY and ORDER BY (in that order) and makes the command on aConn.</summary>
        protected DbCommand Command(DbConnection aConn, StringBuilder aSql, List<SqlWhere> aWhere, List<SqlGroup> aGroups, List<SqlSort> aSorts, params SQLiteParameter[] aParams)
        {
            List<SQLiteParameter> lParams = new List<SQLiteParameter>(aParams);
            SqlClauseBuilder.AppendWhere(aSql, aWhere, lParams);
            SqlClauseBuilder.AppendGroupBy(aSql, aGroups);
            SqlClauseBuilder.AppendOrderBy(aSql, aSorts);
            DbCommand lComm = new SQLiteCommand(aSql.Append(";").ToString(), (SQLiteConnection)aConn);
            lComm.Parameters.AddRange(lParams.ToArray());
            return lComm;
        }

        private DbCommand Write(DbConnection aConn, string aVerb)
        {
            return Command(aConn, new StringBuilder(aVerb + " INTO " + mTableName + " (" + string.Join(",", mColumns.Keys) + ") VALUES (" + string.Join(",", mColumns.Keys.Select(c => "@" + c)) + ")"), null, null, null);
        }
    }
}
