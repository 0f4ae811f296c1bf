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
        /// Report query: the rows of the filter's days that meet its and the caller's conditions; per day
        /// as they are, over a range one row per report key: the key's last row with its clicks, cost and
        /// impressions summed over the days and its CTR and CPC from those sums. The result bears the
        /// table's name and columns, so the caller's sorts (the sums included) and the IDs (those rows')
        /// apply to it.
        /// </summary>
        public DbCommand GetSelectSingleCommand(DbConnection aConn, BaseReportFileFilter fileFilter, List<long> IDs, List<SqlWhere> aWhere, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            StringBuilder lRows = new StringBuilder(fileFilter.IsSingleDay ? "SELECT * FROM " + mTableName
                : "SELECT MAX(" + mKey + ") AS " + mKey + ", " + string.Join(", ", mColumns.Keys.Except(new[] { "RClick", "RCost", "RImpression", "RCtr", "RCpc" }))
                + ", SUM(RClick) AS RClick, SUM(RCost) AS RCost, SUM(RImpression) AS RImpression, CAST(SUM(RClick) * " + MyTools.CtrMultiples
                + ".0 / SUM(RImpression) AS INTEGER) AS RCtr, SUM(RCost) / SUM(RClick) AS RCpc FROM " + mTableName);
            List<SqlWhere> lWhere = Wheres(fileFilter);
            lWhere.AddRange(aWhere ?? new List<SqlWhere>());
            List<SQLiteParameter> lParams = new List<SQLiteParameter>();
            SqlClauseBuilder.AppendWhere(lRows, lWhere, lParams);
            if (!fileFilter.IsSingleDay)
            {
                lRows.Append(" GROUP BY " + ReportKey(fileFilter));
            }
            List<SqlWhere> lIDs = IDs != null && IDs.Count > 0 ? new List<SqlWhere> { GetWhereContain(ESqlConnectionSign.And, mKey, IDs) } : null;
            return Command(aConn, new StringBuilder("SELECT " + Columns(aColumns) + " FROM (" + lRows + ") AS " + mTableName), lIDs, aGroups, aSorts, lParams.ToArray());
        }

        /// <summary>
        /// The columns a range's rows are summed by.
        /// </summary>
        protected virtual string ReportKey(BaseReportFileFilter aFilter)
        {
            return mReportKey;
        }

        /// <summary>
        /// The filter's conditions on the report rows: its days (today's rows when it starts today).
        /// </summary>
        protected virtual List<SqlWhere> Wheres(BaseReportFileFilter aFilter)
        {
            return new List<SqlWhere>
            {
                aFilter.StartDate.Date == DateTime.Today
                    ? GetWhereEqual(ESqlConnectionSign.And, "RDate", DateTime.Today)
                    : GetWhereBetweenAnd(ESqlConnectionSign.And, "RDate", aFilter.StartDate, aFilter.EndDate)
            };
        }
        #endregion

        #region 生成SqlWhere对象
        public SqlWhere GetWhereEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
        {
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.Equal, aValue);
        }

        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, string aLeft, string aRight)
        {
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, new string[] { aLeft, aRight });
        }

        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, DateTime aLeft, DateTime aRight)
        {
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, new string[] { SqlClauseBuilder.FormatDateValue(aLeft), SqlClauseBuilder.FormatDateTimeValue(aRight) });
        }

        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
        {
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray());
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
