/*
 * Builds SQLite commands for one report table that holds per-date plan and group statistics: cost,
 * impressions, clicks, click rate and cost per click. Inherited DBasic helpers tied to this table
 * create the condition, sort, group and column objects. Those objects are passed into the select,
 * update, delete and restore builders, which hand them to SqlClauseBuilder to append clauses and
 * collect SQLite parameters. Insert, replace and update commands come back with placeholders only,
 * so the caller must fill them through a SetParameter overload before running them.
 * GetSelectSingleCommand joins each detail row to per-group totals computed over a date window
 * taken from a report filter.
 */
using Pro.Common;
using Report.DataInterface.ReportDB.Basic;
using Report.Model.ReportDB;
using Report.Model.Common;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;
using Report.DataSqlite.Base;
using System.Data.SQLite;
using SqlQueryBuilding;

namespace Report.DataSqlite.ReportDB.Base
{
    /// <summary>集团</summary>
    public class DGroup : DBasic, IGroup
    {
        /// <summary>
        /// Holds the table name for the condition, sort, group and column helpers and for GetMax.
        /// The command builders read MGroup.TableName directly instead, and the constructor copies
        /// the same value here, so both refer to one table.
        /// </summary>
        private readonly string mTableName;
        public DGroup()
        {
            this.mTableName = MGroup.TableName;
        }
        #region 生成SQL语句
        /// <summary>生成删除语句</summary>
        /// <param name="aWhere">条件</param>
        /// <returns>执行语句</returns>
        public DbCommand GetDeleteCommand(DbConnection aConn, List<SqlWhere> aWhere)
        {
            // The statement starts as "DELETE FROM <table> " and gets its WHERE text from aWhere,
            // so which rows go depends entirely on the conditions passed in.
            var lSql = new StringBuilder();
            lSql.Append("DELETE FROM " + MGroup.TableName + " ");

            var lParams = new List<SQLiteParameter>();
            // Appends the WHERE clause to the SQL text and adds the matching parameter objects to
            // lParams, which are attached to the command below.
            SqlClauseBuilder.AppendWhere(lSql, aWhere, lParams);

            lSql.Append(";");

            DbCommand lComm = new SQLiteCommand();
            lComm.Connection = aConn;
            lComm.CommandText = lSql.ToString();
            // The parameters are bound here, so the returned command can run as is without any
            // SetParameter call.
            lComm.Parameters.AddRange(lParams.ToArray());
            return lComm;
        }
        /// <summary>生成删除语句</summary>
        /// <param name="aUuid">UUID</param>
        /// <returns>执行语句</returns>
        public DbCommand GetDeleteCommand(DbConnection aConn, Int64 aUuid)
        {
            // Deletes by the UUID column only; the id is bound as the @UUID parameter, so the
            // command is complete when returned.
            var lSql = new StringBuilder();
            lSql.Append("DELETE FROM " + MGroup.TableName + " WHERE ");

            var lParams = new List<SQLiteParameter>();

            lSql.Append(" UUID=@UUID ");
            lParams.Add(new SQLiteParameter { ParameterName = "@UUID", Value = aUuid });

            DbCommand lComm = new SQLiteCommand();
            lComm.Connection = aConn;
            lComm.CommandText = lSql.ToString();
            lComm.Parameters.AddRange(lParams.ToArray());
            return lComm;
        }

        /// <summary>生成新增语句</summary>
        /// <param name="aConn">指定连接</param>
        /// <returns>执行语句</returns>
        public DbCommand GetInsertCommand(DbConnection aConn)
        {
            // Lists the ten data columns in the same order as their @-placeholders; no parameters
            // are added, so the caller must bind all ten, for example with SetParameter(aComm,
            // aData), before executing.
            StringBuilder lSql = new StringBuilder();
            lSql.Append("INSERT INTO " + MGroup.TableName + " ");
            lSql.Append("(PlanID,");//计划ID
            lSql.Append("PlanName,");//计划名称
            lSql.Append("GroupID,");//推广组ID
            lSql.Append("GroupName,");//推广组名称
            lSql.Append("RDate,");//日期
            lSql.Append("RCost,");//花费
            lSql.Append("RImpression,");//展现量
            lSql.Append("RClick,");//点击量
            lSql.Append("RCtr,");//点击率
            lSql.Append("RCpc");//平均点击花费
            lSql.Append(") VALUES (");
            lSql.Append("@PlanID,");//计划ID
            lSql.Append("@PlanName,");//计划名称
            lSql.Append("@GroupID,");//推广组ID
            lSql.Append("@GroupName,");//推广组名称
            lSql.Append("@RDate,");//日期
            lSql.Append("@RCost,");//花费
            lSql.Append("@RImpression,");//展现量
            lSql.Append("@RClick,");//点击量
            lSql.Append("@RCtr,");//点击率
            lSql.Append("@RCpc");//平均点击花费
            lSql.Append(");");

            DbCommand lComm = new SQLiteCommand();
            lComm.Connection = aConn;
            lComm.CommandText = lSql.ToString();
            return lComm;
        }

        /// <summary>生成新增语句</summary>
        /// <param name="aConn">指定连接</param>
        /// <returns>执行语句</returns>
        public DbCommand GetReplaceCommand(DbConnection aConn)
        {
            // Same column list as the insert, but SQLite's REPLACE INTO first deletes any existing
            // row that clashes with a unique or primary key constraint and then inserts, so
            // rerunning an import overwrites instead of failing; values must still be bound by the
            // caller.
            StringBuilder lSql = new StringBuilder();
            lSql.Append("Replace INTO " + MGroup.TableName + " ");
            lSql.Append("(PlanID,");//计划ID
            lSql.Append("PlanName,");//计划名称
            lSql.Append("GroupID,");//推广组ID
            lSql.Append("GroupName,");//推广组名称
            lSql.Append("RDate,");//日期
            lSql.Append("RCost,");//花费
            lSql.Append("RImpression,");//展现量
            lSql.Append("RClick,");//点击量
            lSql.Append("RCtr,");//点击率
            lSql.Append("RCpc");//平均点击花费
            lSql.Append(") VALUES (");
            lSql.Append("@PlanID,");//计划ID
            lSql.Append("@PlanName,");//计划名称
            lSql.Append("@GroupID,");//推广组ID
            lSql.Append("@GroupName,");//推广组名称
            lSql.Append("@RDate,");//日期
            lSql.Append("@RCost,");//花费
            lSql.Append("@RImpression,");//展现量
            lSql.Append("@RClick,");//点击量
            lSql.Append("@RCtr,");//点击率
            lSql.Append("@RCpc");//平均点击花费
            lSql.Append(");");

            DbCommand lComm = new SQLiteCommand();
            lComm.Connection = aConn;
            lComm.CommandText = lSql.ToString();
            return lComm;
        }

        /// <summary>生成查询语句</summary>
        /// <param name="aWhere">条件</param>
        /// <param name="aSorts">排序</param>
        /// <param name="aGroups">分组</param>
        /// <param name="aColumns">列</param>
        /// <returns>执行语句</returns>
        public DbCommand GetSelectCommand(DbConnection aConn, List<SqlWhere> aWhere, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            // Builds SELECT, then the column list, FROM, WHERE, GROUP BY and ORDER BY in that
            // order, since SQL requires the clauses in this sequence.
            var lSql = new StringBuilder();
            var lParams = new List<SQLiteParameter>();

            #region 构建查询语句

            lSql.Append("SELECT ");

            // A null or empty column array selects every column of this table as "<table>.*";
            // GetColumns returns null for no names, which lands here.
            if (aColumns == null || aColumns.Length == 0)
            {
                lSql.Append("" + MGroup.TableName + ".* ");
            }
            else
            {
                foreach (var item in aColumns)
                {
                    // A column with no table name is written bare, otherwise qualified, e.g.
                    // TableName "T" and ColumnName "RCost" give "T.RCost,".
                    if (string.IsNullOrEmpty(item.TableName))
                    {
                        lSql.Append(item.ColumnName + ",");
                    }
                    else
                    {
                        lSql.Append(item.TableName + "." + item.ColumnName + ",");
                    }
                }
                // Drops the comma left after the last column, e.g. "SELECT a,b," becomes "SELECT
                // a,b".
                lSql.Remove(lSql.Length - 1, 1);
            }
            lSql.Append(" FROM " + MGroup.TableName + " ");


            // WHERE parameters are gathered into lParams here; the GROUP BY and ORDER BY helpers
            // take no parameter list.
            SqlClauseBuilder.AppendWhere(lSql, aWhere, lParams);
            SqlClauseBuilder.AppendGroupBy(lSql, aGroups);
            SqlClauseBuilder.AppendOrderBy(lSql, aSorts);

            #endregion

            lSql.Append(";");
            DbCommand lComm = new SQLiteCommand();
            lComm.Connection = aConn;
            lComm.CommandText = lSql.ToString();
            lComm.Parameters.AddRange(lParams.ToArray());
            return lComm;
        }

        /// <summary>生成修改语句</summary>
        /// <param name="aWhere">条件</param>
        /// <param name="aColumns">更新字段</param>
        /// <returns>执行语句</returns>
        public DbCommand GetUpdateCommand(DbConnection aConn, List<SqlWhere> aWhere, params string[] aColumns)
        {
            StringBuilder lSql;
            List<SQLiteParameter> lParams;
            #region 构建更新语句
            // With no columns to set there is nothing to update, so an empty-text command is
            // returned; the cast means aConn has to be a SQLiteConnection or an
            // InvalidCastException is thrown.
            if (aColumns == null || aColumns.Length == 0) { return new SQLiteCommand { Connection = (SQLiteConnection)aConn, CommandText = "" }; }
            lSql = new StringBuilder();

            lParams = new List<SQLiteParameter>();

            lSql.Append("UPDATE " + MGroup.TableName + " SET ");
            foreach (var item in aColumns)
            {
                // Each column becomes "Col=@Col,", e.g. columns RCost and RClick give "SET
                // RCost=@RCost,RClick=@RClick" after the trailing comma is removed.
                lSql.Append(item + "=@" + item + ",");
            }
            lSql.Remove(lSql.Length - 1, 1);

            // Only the WHERE parameters are collected here; the @Col values in the SET list are
            // not bound, so the caller has to add them, for example through SetParameter with the
            // same column names.
            SqlClauseBuilder.AppendWhere(lSql, aWhere, lParams);

            #endregion
            lSql.Append(";");

            DbCommand lComm = new SQLiteCommand();
            lComm.Connection = aConn;
            lComm.CommandText = lSql.ToString();
            lComm.Parameters.AddRange(lParams.ToArray());
            return lComm;
        }

        /// <summary>生成修改语句</summary>
        /// <param name="aUuid">UUID</param>
        /// <param name="aColumns">更新字段</param>
        /// <returns>执行语句</returns>
        public DbCommand GetUpdateCommand(DbConnection aConn, Int64 aUuid, params string[] aColumns)
        {
            StringBuilder lSql;
            List<SQLiteParameter> lParams;
            #region 构建更新语句
            // Same early return as the condition-based overload: no columns gives an empty-text
            // command, and the cast requires a SQLiteConnection.
            if (aColumns == null || aColumns.Length == 0) { return new SQLiteCommand { Connection = (SQLiteConnection)aConn, CommandText = "" }; }
            lSql = new StringBuilder();

            lParams = new List<SQLiteParameter>();

            lSql.Append("UPDATE " + MGroup.TableName + " SET ");
            foreach (var item in aColumns)
            {
                lSql.Append(item + "=@" + item + ",");
            }
            lSql.Remove(lSql.Length - 1, 1);

            lSql.Append(" WHERE ");

            lSql.Append("UUID=@UUID");
            // Only @UUID is bound here; the SET placeholders built above still need their values
            // from the caller.
            lParams.Add(new SQLiteParameter { ParameterName = "@UUID", Value = aUuid });

            #endregion

            DbCommand lComm = new SQLiteCommand();
            lComm.Connection = aConn;
            lComm.CommandText = lSql.ToString();
            lComm.Parameters.AddRange(lParams.ToArray());
            return lComm;
        }

        /// <summary>生成还原语句</summary>
        /// <param name="aConn">数据库连接</param>
        /// <param name="aWhere">条件</param>
        /// <returns>执行语句</returns>
        public DbCommand GetRestoreCommand(DbConnection aConn, List<SqlWhere> aWhere)
        {
            StringBuilder lSql = new StringBuilder();
            List<SQLiteParameter> lParams = new List<SQLiteParameter>();

            #region 构建更新语句

            // Sets DataSources to 0 on every row matched by aWhere; no values need binding except
            // those the conditions add.
            lSql.Append("UPDATE " + MGroup.TableName + " SET DataSources=0 ");

            // Removes the trailing space added on the previous line, so the statement ends with
            // "DataSources=0" before the WHERE text is appended.
            lSql.Remove(lSql.Length - 1, 1);

            SqlClauseBuilder.AppendWhere(lSql, aWhere, lParams);

            #endregion

            lSql.Append(";");

            DbCommand lComm = new SQLiteCommand();
            lComm.Connection = aConn;
            lComm.CommandText = lSql.ToString();
            lComm.Parameters.AddRange(lParams.ToArray());
            return lComm;
        }

        #endregion

        #region 取得聚合
        /// <summary>取得最大值</summary>
        /// <param name="aColumn">字段名</param>
        public Int64 GetMax(DbConnection aConn, string aColumn)
        {
            // Runs at once through the inherited ExecuteScalar and converts the result with
            // MyConvert.ToLong; the column name is placed straight into the SQL text with
            // string.Format, not bound as a parameter.
            return MyConvert.ToLong(ExecuteScalar(aConn, string.Format("SELECT MAX({0}) FROM {1}", aColumn, mTableName)));
        }
        #endregion

        #region 生成SqlWhere对象

        /// <summary>创建一个等于的条件</summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aValue">数值</param>
        /// <returns>条件对象</returns>
        public SqlWhere GetWhereEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
        {
            // Every condition builder below passes this table's name, a comparison sign and the
            // value to the inherited GetWhere; the connection sign decides how the condition links
            // to the one before it.
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.Equal, aValue);
        }

        /// <summary>创建一个不等于的条件</summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aValue">数值</param>
        /// <returns>条件对象</returns>
        public SqlWhere GetWhereNotEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
        {
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.UnEqual, aValue);
        }

        /// <summary>
        /// 创建一个介于起止时间的条件
        /// </summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aLeft">左值</param>
        /// <param name="aRight">右值</param>
        /// <returns>条件对象</returns>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, Int64 aLeft, Int64 aRight)
        {
            // Both bounds travel together as a two-element array, left first, which the BetweenAnd
            // sign expects; the string, int and double overloads follow the same shape.
            Int64[] lVal = new Int64[2] { aLeft, aRight };
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, lVal);
        }

        /// <summary>
        /// 创建一个介于起止时间的条件
        /// </summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aLeft">左值</param>
        /// <param name="aRight">右值</param>
        /// <returns>条件对象</returns>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, string aLeft, string aRight)
        {
            string[] lVal = new string[2] { aLeft, aRight };
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, lVal);
        }

        /// <summary>
        /// 创建一个介于起止时间的条件
        /// </summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aLeft">左值</param>
        /// <param name="aRight">右值</param>
        /// <returns>条件对象</returns>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, int aLeft, int aRight)
        {
            int[] lVal = new int[2] { aLeft, aRight };
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, lVal);
        }


        /// <summary>
        /// 创建一个介于起止时间的条件
        /// </summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aLeft">左值</param>
        /// <param name="aRight">右值</param>
        /// <returns>条件对象</returns>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, double aLeft, double aRight)
        {
            double[] lVal = new double[2] { aLeft, aRight };
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, lVal);
        }

        /// <summary>
        /// 创建一个介于起止时间的条件
        /// </summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aLeft">左值</param>
        /// <param name="aRight">右值</param>
        /// <returns>条件对象</returns>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, DateTime aLeft, DateTime aRight)
        {
            // The two ends are formatted by different helpers, the start by FormatDateValue and
            // the end by FormatDateTimeValue, and both are passed on as strings.
            string[] lVal = new string[2] { SqlClauseBuilder.FormatDateValue(aLeft), SqlClauseBuilder.FormatDateTimeValue(aRight) };
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, lVal);
        }


        /// <summary>创建一个包含条件</summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aValue">数值</param>
        /// <returns>条件对象</returns>
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<Int64> aValue)
        {
            // The list is copied to an array for the Contain sign; a null list throws a
            // NullReferenceException at ToArray. The other Contain and NotContain overloads behave
            // the same way.
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray());
        }
        /// <summary>创建一个包含条件</summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aValue">数值</param>
        /// <returns>条件对象</returns>
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
        {
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray());
        }
        /// <summary>创建一个包含条件</summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aValue">数值</param>
        /// <returns>条件对象</returns>
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
        {
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray());
        }

        /// <summary>创建一个不包含条件</summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aValue">数值</param>
        /// <returns>条件对象</returns>
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
        {
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray());
        }
        /// <summary>创建一个不包含条件</summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aValue">数值</param>
        /// <returns>条件对象</returns>
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<Int64> aValue)
        {
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray());
        }
        /// <summary>创建一个不包含条件</summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aValue">数值</param>
        /// <returns>条件对象</returns>
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
        {
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray());
        }
        /// <summary>创建一个自定义条件</summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aTag">查询SQL</param>
        /// <returns>条件对象</returns>
        public SqlWhere GetWhereCustom(ESqlConnectionSign aConnectionSign, string aTag)
        {
            // A custom condition has no column or value; the SQL text travels in aTag and is used
            // as written.
            return GetWhere(mTableName, "", aConnectionSign, ESqlSearchSign.Custom, null, false, aTag);
        }

        /// <summary>创建一个Like条件</summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aValue">数值</param>
        /// <returns>条件对象</returns>
        public SqlWhere GetWhereLike(ESqlConnectionSign aConnectionSign, string aColumnName, String aValue)
        {
            // Trims the input and wraps it in % on both sides so it matches anywhere in the
            // column, e.g. " abc " becomes "%abc%"; a null value throws at Trim.
            string lVal = "%" + aValue.Trim() + "%";
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.Like, lVal);
        }

        /// <summary>创建一个NOT EXISTS条件</summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aTag">子SQL语句</param>
        /// <returns>条件对象</returns>
        public SqlWhere GetWhereNotExists(ESqlConnectionSign aConnectionSign, string aColumnName, string aTag)
        {
            // The subquery text is passed in aTag, and no value is bound for it.
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.NotExists, null, false, aTag);
        }

        /// <summary>创建一个NOT LIKE条件</summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aValue">数值</param>
        /// <returns>条件对象</returns>
        public SqlWhere GetWhereNotLike(ESqlConnectionSign aConnectionSign, string aColumnName, String aValue)
        {
            // Wraps the value the same way as GetWhereLike, so rows whose column contains the
            // trimmed text anywhere are excluded.
            string lVal = "%" + aValue.Trim() + "%";
            return GetWhere(mTableName, aColumnName, aConnectionSign, ESqlSearchSign.NotLike, lVal);
        }
        #endregion
        /// <summary>
        /// 创建一个排序
        /// </summary>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aOrder">顺序方向</param>
        /// <returns>排序对象</returns>
        public SqlSort GetSort(string aColumnName, ESqlOrder aOrder)
        {
            // Binds the sort to this table's name so the ORDER BY can qualify the column.
            return GetSort(mTableName, aColumnName, aOrder);
        }

        /// <summary>
        /// 创建一个分组
        /// </summary>
        /// <param name="aColumnName">字段名</param>
        /// <returns>分组对象</returns>
        public SqlGroup GetGroup(string aColumnName)
        {
            // Calls base explicitly because this class's own GetGroup takes just a column name.
            return base.GetGroup(mTableName, aColumnName);
        }
        /// <summary>
        /// 创建一个列
        /// </summary>
        /// <param name="aColumnName">字段名</param>
        /// <returns>列对象</returns>
        public SqlColumn[] GetColumns(params string[] aColumnName)
        {
            // Returns null rather than an empty array for no names, which the select builders
            // treat as selecting all columns of the table.
            if (aColumnName == null || aColumnName.Length == 0) { return null; }
            var lList = new List<SqlColumn>();
            foreach (string item in aColumnName)
            {
                // Each name becomes a SqlColumn qualified with this table, so GetSelectCommand
                // writes it as "<table>.<name>".
                lList.Add(GetColumn(mTableName, item));
            }
            return lList.ToArray();
        }
        #region 域方法

        /// <summary>按列名名增加参数</summary>
        /// <param name="aComm">Command</param>
        /// <param name="aData">数据模型</param>
        public void SetParameter(DbCommand aComm, MGroup aData)
        {
            // Binds all ten data columns used by the insert and replace statements, one parameter
            // per placeholder, in the same order as their column lists.
            base.SetParameter(aComm, MGroup.CnPlanID, aData.GetPlanID());
            base.SetParameter(aComm, MGroup.CnPlanName, aData.GetPlanName());
            base.SetParameter(aComm, MGroup.CnGroupID, aData.GetGroupID());
            base.SetParameter(aComm, MGroup.CnGroupName, aData.GetGroupName());
            base.SetParameter(aComm, MGroup.CnRDate, aData.GetRDate());
            base.SetParameter(aComm, MGroup.CnRCost, aData.GetRCost());
            base.SetParameter(aComm, MGroup.CnRImpression, aData.GetRImpression());
            base.SetParameter(aComm, MGroup.CnRClick, aData.GetRClick());
            base.SetParameter(aComm, MGroup.CnRCtr, aData.GetRCtr());
            base.SetParameter(aComm, MGroup.CnRCpc, aData.GetRCpc());
        }

        /// <summary>按列名名增加参数</summary>
        /// <param name="aComm">Command</param>
        /// <param name="aModel">数据模型</param>
        public void SetParameter(DbCommand aComm, MGroup aModel, params string[] aColumns)
        {
            #region 增加参数
            // Binds only the named columns, which suits the update builders where just some
            // columns appear in the SET list.
            foreach (var item in aColumns)
            {
                // Names that match none of the cases are skipped without error, since the switch
                // has no default branch.
                switch (item)
                {
                    // "ID" is matched as a literal and read from GetID; it is not among the ten
                    // columns of the insert statement.
                    case "ID":
                        base.SetParameter(aComm, "ID", aModel.GetID());
                        break;
                    case MGroup.CnPlanID:
                        base.SetParameter(aComm, MGroup.CnPlanID, aModel.GetPlanID());
                        break;
                    case MGroup.CnPlanName:
                        base.SetParameter(aComm, MGroup.CnPlanName, aModel.GetPlanName());
                        break;
                    case MGroup.CnGroupID:
                        base.SetParameter(aComm, MGroup.CnGroupID, aModel.GetGroupID());
                        break;
                    case MGroup.CnGroupName:
                        base.SetParameter(aComm, MGroup.CnGroupName, aModel.GetGroupName());
                        break;
                    case MGroup.CnRDate:
                        base.SetParameter(aComm, MGroup.CnRDate, aModel.GetRDate());
                        break;
                    case MGroup.CnRCost:
                        base.SetParameter(aComm, MGroup.CnRCost, aModel.GetRCost());
                        break;
                    case MGroup.CnRImpression:
                        base.SetParameter(aComm, MGroup.CnRImpression, aModel.GetRImpression());
                        break;
                    case MGroup.CnRClick:
                        base.SetParameter(aComm, MGroup.CnRClick, aModel.GetRClick());
                        break;
                    case MGroup.CnRCtr:
                        base.SetParameter(aComm, MGroup.CnRCtr, aModel.GetRCtr());
                        break;
                    case MGroup.CnRCpc:
                        base.SetParameter(aComm, MGroup.CnRCpc, aModel.GetRCpc());
                        break;
                }
            }
            #endregion
        }
        #endregion
        /// <summary>生成查询语句</summary>
        /// <param name="fileFilter">报告筛选条件</param>
        /// <param name="IDs">推广组ID</param>
        /// <param name="aWhere">条件</param>
        /// <param name="aSorts">排序</param>
        /// <param name="aGroups">分组</param>
        /// <param name="aColumns">列</param>
        /// <returns>执行语句</returns>
        public DbCommand GetSelectSingleCommand(DbConnection aConn, BaseReportFileFilter fileFilter, List<Int64> IDs, List<SqlWhere> aWhere, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            // Collects the parameters of the subquery's date condition; they are the only
            // parameters on the returned command.
            var lParams = new List<SQLiteParameter>();

            // These sum expressions are reused for the totals and inside the two ratio columns, so
            // the ratios are worked out from the summed values, not averaged from row ratios.
            string lSumClick = "SUM(" + MGroup.TableName + ".RClick) ";
            string lSumCost = "SUM(" + MGroup.TableName + ".RCost) ";
            string lSumImpression = "SUM(" + MGroup.TableName + ".RImpression) ";

            #region 构建汇总子查询
            var lSubSql = new StringBuilder();
            lSubSql.Append("SELECT ");
            lSubSql.Append(lSumClick + "AS RClick");
            lSubSql.Append(",");
            lSubSql.Append(lSumCost + "AS RCost");
            lSubSql.Append(",");
            lSubSql.Append(lSumImpression + "AS RImpression");
            lSubSql.Append(",");
            // Click rate is total clicks times MyTools.CtrMultiples divided by total impressions;
            // SQLite gives NULL rather than an error when the divisor sums to zero.
            lSubSql.Append(lSumClick + " * " + MyTools.CtrMultiples + " / " + lSumImpression + "AS RCtr");
            lSubSql.Append(",");
            // Cost per click is total cost divided by total clicks; if both sums are integers
            // SQLite does integer division, and zero clicks gives NULL.
            lSubSql.Append(lSumCost + "/ " + lSumClick + "AS RCpc");
            lSubSql.Append(",");
            // GroupID is selected so the outer query can join on it.
            lSubSql.Append("GroupID");
            // For a single-day report RDate is also selected, so that each date gets its own total
            // row.
            lSubSql.Append(fileFilter.IsSingleDay ? ",RDate " : " ");
            lSubSql.Append("FROM " + MGroup.TableName + " ");

            var lWhere = new List<SqlWhere>();
            var lGroups = new List<SqlGroup>();
            SqlGroup lGroupByID = new SqlGroup();
            lGroupByID.ColumnName = "GroupID";
            lGroupByID.TableName = MGroup.TableName;
            // Totals are always grouped by GroupID; a single day adds RDate as a second key,
            // giving one total per group per date.
            lGroups.Add(lGroupByID);
            IGroup lGroupData;
            if (fileFilter.IsSingleDay)
            {
                SqlGroup lGroupByDate = new SqlGroup();
                lGroupByDate.ColumnName = "RDate";
                lGroupByDate.TableName = MGroup.TableName;
                lGroups.Add(lGroupByDate);
            }
            // A fresh DGroup is made only to build the date condition; it uses the same table name
            // as this instance.
            lGroupData = new DGroup();
            // When the start date falls on today's date, the range is not used. The filter matches
            // only today's rows, and the end date is ignored.
            if (fileFilter.StartDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
            {
                lWhere.Add(lGroupData.GetWhereEqual(ESqlConnectionSign.And, "RDate", DateTime.Now.Date));
            }
            else
            {
                lWhere.Add(lGroupData.GetWhereBetweenAnd(ESqlConnectionSign.And, "RDate", fileFilter.StartDate, fileFilter.EndDate));
            }
            // Only the date condition goes into the subquery, so the totals cover every group in
            // the date window before the ID filter is applied.
            SqlClauseBuilder.AppendWhere(lSubSql, lWhere, lParams);
            SqlClauseBuilder.AppendGroupBy(lSubSql, lGroups);
            #endregion

            #region 构建查询语句
            var lSql = new StringBuilder();
            lSql.Append("SELECT ");
            // Unlike GetSelectCommand, a trailing comma is kept after the chosen columns because
            // the summed b columns always follow.
            if (aColumns == null || aColumns.Length == 0)
            {
                lSql.Append("" + MGroup.TableName + ".*,");
            }
            else
            {
                foreach (var item in aColumns)
                {
                    if (string.IsNullOrEmpty(item.TableName))
                    {
                        lSql.Append(item.ColumnName + ",");
                    }
                    else
                    {
                        lSql.Append("" + item.TableName + "." + item.ColumnName + ",");
                    }
                }
            }
            // The totals are renamed with a Sum prefix so they do not clash with the detail
            // columns of the same names selected above.
            lSql.Append("b.RClick AS SumRClick");
            lSql.Append(",");
            lSql.Append("b.RCost AS SumRCost");
            lSql.Append(",");
            lSql.Append("b.RImpression AS SumRImpression");
            lSql.Append(",");
            lSql.Append("b.RCtr AS SumRCtr");
            lSql.Append(",");
            lSql.Append("b.RCpc AS SumRCpc");
            lSql.Append(" ");
            lSql.Append(" FROM " + MGroup.TableName + " ");
            // The subquery is aliased as b. Each detail row is joined to its group's totals by
            // GroupID (and by date when single-day), so detail rows whose group has no rows in the
            // date range drop out.
            lSql.Append("JOIN (" + lSubSql.ToString() + ") b ON ");
            // When the report is not single-day the join uses GroupID alone, so each detail row of
            // a joined group gets that group's window totals, whatever its own date.
            lSql.Append("b.GroupID=" + MGroup.TableName + ".GroupID ");
            if (fileFilter.IsSingleDay)
            {
                // Single-day reports also match on date, pairing each detail row with the total
                // for its own group and day.
                lSql.Append("AND b.RDate=" + MGroup.TableName + ".RDate ");
            }
            // With no IDs there is no WHERE clause, so all joined rows are returned.
            if (IDs != null && IDs.Count > 0)
            {
                if (IDs.Count == 1)
                {
                    // One ID is compared directly, e.g. [5] gives "WHERE b.GroupID=5".
                    lSql.Append("WHERE b.GroupID=" + IDs[0]);
                }
                else
                {
                    // Several IDs are joined with commas and no spaces, e.g. [3,7,9] gives "3,7,9"
                    // and then "WHERE b.GroupID IN(3,7,9)"; the numbers go into the SQL text, not
                    // into parameters.
                    string lIDs = string.Empty;
                    for (int i = 0; i < IDs.Count; i++)
                    {
                        lIDs += IDs[i].ToString();
                        if (i < IDs.Count - 1)
                        {
                            lIDs += ",";
                        }
                    }
                    lSql.Append("WHERE b.GroupID IN(" + lIDs + ")");
                }
            }
            // ORDER BY comes last.
            SqlClauseBuilder.AppendOrderBy(lSql, aSorts);
            #endregion

            DbCommand lComm = new SQLiteCommand();
            lComm.Connection = aConn;
            lComm.CommandText = lSql.ToString();
            // Attaches the parameters of the subquery's date condition, since the outer query
            // binds none of its own.
            lComm.Parameters.AddRange(lParams.ToArray());
            return lComm;
        }
    }
}
