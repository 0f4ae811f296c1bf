/*
 * Builds parameterised SQLite commands for the invalid-click report table, along with the filter,
 * sort, group and column descriptors they are made from, and runs none of them itself except
 * GetMax. A caller first gets SqlWhere, SqlSort, SqlGroup and SqlColumn objects from the
 * GetWhere*, GetSort, GetGroup and GetColumns helpers, each of which stamps this table's name on
 * the descriptor through DBasic. The caller then passes them to a Get*Command method, where
 * SqlClauseBuilder turns them into WHERE, GROUP BY and ORDER BY text and fills the parameter list
 * in the same pass. Insert, replace and update commands leave their value placeholders unbound, so
 * the matching SetParameter overload must be called on the returned command before it runs.
 * GetSelectSingleCommand is the report query: it joins each record to a subquery of summed click
 * and cost figures for a date range, computed either per record or as one total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Data.SQLite;
using System.Runtime.CompilerServices;
using System.Text;
using Report.Model.ReportDB;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using Report.DataSqlite.Base;
using Pro.Common;
using Report.DataInterface.ReportDB.Basic;
using Report.Model.Common;
using SqlQueryBuilding;

namespace Report.DataSqlite.ReportDB.Base
{
    /// <summary>
    /// 操作表 InvalidClick 的类
    /// 无效点击
    /// </summary>
    public class DInvalidClick : DBasic, IInvalidClick
    {
        #region 变量

        /// <summary>
        /// 表名
        /// </summary>
        private readonly string TableName = MInvalidClick.TableName;

        #endregion
        #region 方法

        /// <summary>
        /// Builds a DELETE for the rows matched by aWhere. The condition text and its
        /// SQLiteParameter values both come from AppendWhere in one pass, so the placeholders
        /// written into the SQL and the parameters attached below stay in step.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public System.Data.Common.DbCommand GetDeleteCommand(System.Data.Common.DbConnection aConn
            , List<SqlWhere> aWhere
        )
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("DELETE FROM " + MInvalidClick.TableName + " ");

            List<SQLiteParameter> Parameters = new List<SQLiteParameter>();
            SqlClauseBuilder.AppendWhere(sql, aWhere, Parameters);

            #region 清理多余逗号、空格
            sql.Append(" ");
            #endregion

            SQLiteCommand comm = new SQLiteCommand();
            // Because of the as cast, a connection that is not a SQLiteConnection becomes null
            // instead of throwing, and the command then has no connection until one is set; every
            // command built in this class follows this rule.
            comm.Connection = aConn as SQLiteConnection;
            comm.CommandText = sql.ToString();

            comm.Parameters.AddRange(Parameters.ToArray());
            return comm;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public System.Data.Common.DbCommand GetDeleteCommand(System.Data.Common.DbConnection aConn
            , long aUuid
        )
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("DELETE FROM " + MInvalidClick.TableName + " ");

            List<SQLiteParameter> Parameters = new List<SQLiteParameter>();
            sql.Append(" WHERE ID = @ID ");
            Parameters.Add(new SQLiteParameter() { ParameterName = "@ID", Value = aUuid });

            SQLiteCommand comm = new SQLiteCommand();
            comm.Connection = aConn as SQLiteConnection;
            comm.CommandText = sql.ToString();

            comm.Parameters.AddRange(Parameters.ToArray());
            return comm;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public System.Data.Common.DbCommand GetInsertCommand(System.Data.Common.DbConnection aConn)
        {
            StringBuilder sql;

            #region StringBuilder
            {
                sql = new StringBuilder();
                sql.Append("REPLACE INTO " + MInvalidClick.TableName + " ");
                sql.Append("(");
                sql.Append("RDate");
                sql.Append(",");
                sql.Append("Clicks");
                sql.Append(",");
                sql.Append("InvalidClicks");
                sql.Append(",");
                sql.Append("InvalidCost");
                sql.Append(",");
                sql.Append("InvalidCtr");
                sql.Append(") ");
                sql.Append("VALUES ");
                sql.Append("(");
                sql.Append("@RDate");
                sql.Append(",");
                sql.Append("@Clicks");
                sql.Append(",");
                sql.Append("@InvalidClicks");
                sql.Append(",");
                sql.Append("@InvalidCost");
                sql.Append(",");
                sql.Append("@InvalidCtr");
                sql.Append(") ");
            }
            #endregion

            SQLiteCommand comm = new SQLiteCommand();
            comm.Connection = aConn as SQLiteConnection;
            comm.CommandText = sql.ToString();

            return comm;
        }

        /// <summary>
        /// Same statement as GetInsertCommand. The column order and placeholder names here must
        /// stay matched to the five names that SetParameter(aComm, aData) fills.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public System.Data.Common.DbCommand GetReplaceCommand(System.Data.Common.DbConnection aConn)
        {
            StringBuilder sql;

            #region StringBuilder
            {
                sql = new StringBuilder();
                sql.Append("REPLACE INTO " + MInvalidClick.TableName + " ");
                sql.Append("(");
                sql.Append("RDate");
                sql.Append(",");
                sql.Append("Clicks");
                sql.Append(",");
                sql.Append("InvalidClicks");
                sql.Append(",");
                sql.Append("InvalidCost");
                sql.Append(",");
                sql.Append("InvalidCtr");
                sql.Append(") ");
                sql.Append("VALUES ");
                sql.Append("(");
                sql.Append("@RDate");
                sql.Append(",");
                sql.Append("@Clicks");
                sql.Append(",");
                sql.Append("@InvalidClicks");
                sql.Append(",");
                sql.Append("@InvalidCost");
                sql.Append(",");
                sql.Append("@InvalidCtr");
                sql.Append(") ");
            }
            #endregion

            SQLiteCommand comm = new SQLiteCommand();
            comm.Connection = aConn as SQLiteConnection;
            comm.CommandText = sql.ToString();

            return comm;
        }

        /// <summary>
        /// 根据 参数 Where,Columns 构造出 SelectCommand
        /// </summary>
        /// <param name="aWhere"></param>
        /// <param name="aColumns"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public System.Data.Common.DbCommand GetSelectCommand(System.Data.Common.DbConnection aConn
            , List<SqlWhere> aWhere
            , List<Report.Model.SQL.Model.SqlSort> aSorts
            , List<SqlGroup> aGroups
            , params SqlColumn[] aColumns)
        {
            // With no columns, the query selects every column of the table. This also covers the
            // null that GetColumns returns for an empty name list.
            StringBuilder sql;
            List<SQLiteParameter> Parameters;

            #region Select 参数;
            sql = new StringBuilder();
            Parameters = new List<SQLiteParameter>();

            sql.Append(" SELECT ");
            if (aColumns == null || aColumns.Length == 0)
            {
                sql.Append(MInvalidClick.TableName + ".* ");
            }
            else
            {
                // Each column gets a trailing comma and is table-qualified when its TableName is
                // set. For columns T.Clicks and RDate the list reads T.Clicks,RDate once the last
                // comma is removed below.
                foreach (var col in aColumns)
                {
                    if (string.IsNullOrEmpty(col.TableName))
                    {
                        sql.Append(col.ColumnName + ",");
                    }
                    else
                    {
                        sql.Append(col.TableName + "." + col.ColumnName + ",");
                    }
                }
                #region 清理多余逗号、空格
                // Drops the comma after the final column. This runs only in the non-empty branch,
                // where at least one comma was appended.
                sql.Remove(sql.Length - 1, 1);
                #endregion
            }
            sql.Append(" FROM " + MInvalidClick.TableName + " ");

            // Clause order follows SQL syntax: WHERE, then GROUP BY, then ORDER BY. Only
            // AppendWhere adds parameters.
            SqlClauseBuilder.AppendWhere(sql, aWhere, Parameters);
            SqlClauseBuilder.AppendGroupBy(sql, aGroups);
            SqlClauseBuilder.AppendOrderBy(sql, aSorts);

            #region 清理多余逗号、空格
            sql.Append(" ");
            #endregion

            #endregion

            SQLiteCommand comm = new SQLiteCommand();
            comm.Connection = aConn as SQLiteConnection;
            comm.CommandText = sql.ToString();
            comm.Parameters.AddRange(Parameters.ToArray());

            return comm;
        }
        /// <summary>
        /// Builds an UPDATE that sets each named column from a parameter of the same name, for the
        /// rows matched by aWhere. With no columns it returns a command whose text is a single
        /// space and which has no parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public System.Data.Common.DbCommand GetUpdateCommand(System.Data.Common.DbConnection aConn
            , List<SqlWhere> aWhere, params string[] aColumns)
        {
            StringBuilder sql;
            List<SQLiteParameter> Parameters;

            #region StringBuilder

            if (aColumns == null || aColumns.Length == 0)
            {
                return new SQLiteCommand()
                {
                    Connection = aConn as SQLiteConnection,
                    CommandText = " "
                };
            }

            sql = new StringBuilder();
            Parameters = new List<SQLiteParameter>();
            sql.Append(" UPDATE " + MInvalidClick.TableName + " SET ");

            foreach (var col in aColumns)
            {
                // Column names go into the SQL unquoted. For Clicks and InvalidCost the text
                // becomes SET Clicks = @Clicks,InvalidCost = @InvalidCost after the trailing comma
                // is removed. The @column values are not bound here; SetParameter(aComm, aModel,
                // aColumns) with the same names supplies them.
                sql.Append(col + " = @" + col + ",");
            }
            #region 清理多余逗号、空格
            sql.Remove(sql.Length - 1, 1);
            #endregion

            // Only the WHERE values are attached to Parameters at this point. The SET values are
            // still unbound when the command is returned.
            SqlClauseBuilder.AppendWhere(sql, aWhere, Parameters);

            #region 清理多余逗号、空格
            sql.Append(" ");
            #endregion
            #endregion

            SQLiteCommand comm = new SQLiteCommand();
            comm.Connection = aConn as SQLiteConnection;
            comm.CommandText = sql.ToString();
            comm.Parameters.AddRange(Parameters.ToArray());

            return comm;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public System.Data.Common.DbCommand GetUpdateCommand(System.Data.Common.DbConnection aConn
            , long aUuid
            , params string[] aColumns)
        {
            StringBuilder sql;
            List<SQLiteParameter> Parameters;

            #region StringBuilder

            if (aColumns == null || aColumns.Length == 0)
            {
                return new SQLiteCommand()
                {
                    Connection = aConn as SQLiteConnection,
                    CommandText = " "
                };
            }

            sql = new StringBuilder();
            Parameters = new List<SQLiteParameter>();
            sql.Append(" UPDATE " + MInvalidClick.TableName + " SET ");

            foreach (var col in aColumns)
            {
                sql.Append(col + " = @" + col + ",");
            }
            #region 清理多余逗号、空格
            sql.Remove(sql.Length - 1, 1);
            #endregion

            sql.Append(" WHERE ID = @ID");
            sql.Append(" ");
            #endregion

            #region Parameters
            Parameters.Add(new SQLiteParameter() { ParameterName = "@ID", Value = aUuid });
            #endregion

            SQLiteCommand comm = new SQLiteCommand();
            comm.Connection = aConn as SQLiteConnection;
            comm.CommandText = sql.ToString();
            comm.Parameters.AddRange(Parameters.ToArray());

            return comm;
        }

        /// <summary>
        /// Runs SELECT MAX(column) on this table through DBasic.ExecuteScalar, with no parameters.
        /// aColumn is placed into the text as given. On an empty table SQL MAX yields NULL, and the
        /// returned long then depends on how MyConvert.ToLong converts that value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public long GetMax(DbConnection aConn, string aColumn)
        {
            return MyConvert.ToLong(this.ExecuteScalar(aConn, string.Format(" SELECT MAX( {0} ) FROM {1} ", aColumn, TableName), new DbParameter[0]));
        }

        /// <summary>
        /// 相等，连接符号为 exp1.aConnectionSign exp2
        /// select * from xx where exp1 and(or) exp2
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
        {
            // Each GetWhere* helper forwards to DBasic.GetWhere with this table's name, the chosen
            // connection and search signs, false for the flag argument, and an empty tag unless a
            // tag is passed.
            return base.GetWhere(this.TableName, aColumnName, aConnectionSign, ESqlSearchSign.Equal, aValue, false, "");
        }

        /// <summary>
        /// 不等于
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereNotEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
        {
            return base.GetWhere(this.TableName, aColumnName, aConnectionSign, ESqlSearchSign.UnEqual, aValue, false, "");
        }

        /// <summary>
        /// 在AAA和BBB之间
        /// aCompareResult = aLeft &lt;= (int)xx &lt;= aRight;
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aLeft"></param>
        /// <param name="aRight"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, long aLeft, long aRight)
        {
            // The bounds travel as a two-element array, left bound first, as the BetweenAnd value.
            // The int, double and string overloads below do the same.
            long[] value = new long[] { aLeft, aRight };
            return base.GetWhere(this.TableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, value, false, "");
        }

        /// <summary>
        /// 在AAA和BBB之间
        /// aCompareResult = aLeft &lt;= (string)xx &lt;= aRight;
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aLeft"></param>
        /// <param name="aRight"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, string aLeft, string aRight)
        {
            string[] value = new string[] { aLeft, aRight };
            return base.GetWhere(this.TableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, value, false, "");
        }

        /// <summary>
        /// 在AAA和BBB之间
        /// aCompareResult = aLeft &lt;= (int)xx &lt;= aRight;
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aLeft"></param>
        /// <param name="aRight"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, int aLeft, int aRight)
        {
            int[] value = new int[] { aLeft, aRight };
            return base.GetWhere(this.TableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, value, false, "");
        }

        /// <summary>
        /// 在AAA和BBB之间
        /// aCompareResult = aLeft &lt;= (double)xx &lt;= aRight;
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aLeft"></param>
        /// <param name="aRight"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, double aLeft, double aRight)
        {
            double[] value = new double[] { aLeft, aRight };
            return base.GetWhere(this.TableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, value, false, "");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, DateTime aLeft, DateTime aRight)
        {
            // The two bounds go through different formatters: the start through FormatDateValue
            // and the end through FormatDateTimeValue. Both reach GetWhere as strings.
            string[] value = new string[] { SqlClauseBuilder.FormatDateValue(aLeft), SqlClauseBuilder.FormatDateTimeValue(aRight) };
            return base.GetWhere(this.TableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, value, false, "");
        }

        /// <summary>
        /// 在aValue里
        /// aCompareResult = xx in (aValue)
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
        {
            // ToArray throws NullReferenceException on a null list. An empty list gives an empty
            // array, and how that renders is up to the clause builder.
            return base.GetWhere(this.TableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray(), false, "");
        }

        /// <summary>
        /// 在aValue里
        /// aCompareResult = xx in (aValue)
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
        {
            return base.GetWhere(this.TableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray(), false, "");
        }

        /// <summary>
        /// 在aValue里
        /// aCompareResult = xx in (aValue)
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
        {
            return base.GetWhere(this.TableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray(), false, "");
        }

        /// <summary>
        /// 不在aValue里
        /// aCompareResult = xx not in (aValue)
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
        {
            return base.GetWhere(this.TableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray(), false, "");
        }

        /// <summary>
        /// 不在aValue里
        /// aCompareResult = xx not in (aValue)
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
        {
            return base.GetWhere(this.TableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray(), false, "");
        }

        /// <summary>
        /// 不在aValue里
        /// aCompareResult = xx not in (aValue)
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
        {
            return base.GetWhere(this.TableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray(), false, "");
        }

        /// <summary>
        /// 自定义
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aTag"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereCustom(ESqlConnectionSign aConnectionSign, string aTag)
        {
            // A custom condition has no column and no value; the whole condition travels in aTag.
            return base.GetWhere(this.TableName, "", aConnectionSign, ESqlSearchSign.Custom, null, false, aTag);
        }

        /// <summary>
        /// 包含
        /// aCompareResult = xx like '*aValue*'
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
        {
            // Trims the search text and wraps it in %, so " abc " becomes %abc% and matches abc
            // anywhere in the column. An empty string becomes %%, which matches every non-null
            // value. A null aValue throws on Trim.
            string value = "%" + aValue.Trim() + "%";
            return base.GetWhere(this.TableName, aColumnName, aConnectionSign, ESqlSearchSign.Like, value, false, "");
        }

        /// <summary>
        /// 不存在
        /// aCompareResult = not exists (aValue)
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aTag"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereNotExists(ESqlConnectionSign aConnectionSign, string aColumnName, string aTag)
        {
            // The text for the NOT EXISTS check travels in aTag, with no value.
            return base.GetWhere(this.TableName, aColumnName, aConnectionSign, ESqlSearchSign.NotExists, null, false, aTag);
        }

        /// <summary>
        /// 不包含
        /// aCompareResult = xx Not like '*aValue*'
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereNotLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
        {
            // Uses the same % wrapping as GetWhereLike, so "abc" excludes every value that
            // contains abc anywhere.
            string value = "%" + aValue.Trim() + "%";
            return base.GetWhere(this.TableName, aColumnName, aConnectionSign, ESqlSearchSign.NotLike, value, false, "");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SqlSort GetSort(string aColumnName, ESqlOrder aOrder)
        {
            // Sort and group descriptors carry this table's name so the clause builder can qualify
            // the column.
            return base.GetSort(this.TableName, aColumnName, aOrder);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SqlGroup GetGroup(string aColumnName)
        {
            return base.GetGroup(this.TableName, aColumnName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SqlColumn[] GetColumns(params string[] aColumnName)
        {
            // A null or empty name list yields null, not an empty array. GetSelectCommand and
            // GetSelectSingleCommand read null as "no column list".
            if (aColumnName == null || aColumnName.Length == 0)
            {
                return null;
            }
            List<SqlColumn> tListReturn = new List<SqlColumn>();
            foreach (var item in aColumnName)
            {
                tListReturn.Add(base.GetColumn(this.TableName, item));
            }
            return tListReturn.ToArray();
        }

        #region CommandParameter

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetParameter(System.Data.Common.DbCommand aComm, MInvalidClick aData)
        {
            // Binds exactly the five placeholders of the REPLACE INTO statement. ID is neither in
            // that statement nor set here.
            base.SetParameter(aComm, "RDate", aData.GetRDate());
            base.SetParameter(aComm, "Clicks", aData.GetClicks());
            base.SetParameter(aComm, "InvalidClicks", aData.GetInvalidClicks());
            base.SetParameter(aComm, "InvalidCost", aData.GetInvalidCost());
            base.SetParameter(aComm, "InvalidCtr", aData.GetInvalidCtr());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetParameter(System.Data.Common.DbCommand aComm, MInvalidClick aModel, params string[] aColumns)
        {
            // Only the names in aColumns are bound, matched by exact, case-sensitive comparison. A
            // name that matches none of the six is skipped without error, which leaves its
            // placeholder unbound. A null aColumns throws when it is enumerated.
            foreach (var col in aColumns)
            {
                if (col == "ID")
                {
                    base.SetParameter(aComm, "ID", aModel.GetID());
                    continue;
                }
                if (col == "RDate")
                {
                    base.SetParameter(aComm, "RDate", aModel.GetRDate());
                    continue;
                }
                if (col == "Clicks")
                {
                    base.SetParameter(aComm, "Clicks", aModel.GetClicks());
                    continue;
                }
                if (col == "InvalidClicks")
                {
                    base.SetParameter(aComm, "InvalidClicks", aModel.GetInvalidClicks());
                    continue;
                }
                if (col == "InvalidCost")
                {
                    base.SetParameter(aComm, "InvalidCost", aModel.GetInvalidCost());
                    continue;
                }
                if (col == "InvalidCtr")
                {
                    base.SetParameter(aComm, "InvalidCtr", aModel.GetInvalidCtr());
                    continue;
                }
            }
        }
        #endregion

        /// <summary>
        /// Builds the report query. An inner subquery named Stat aggregates the date-filtered rows,
        /// and the outer query joins it back to the table by ID, so each result row pairs a
        /// record's RDate with the aggregated figures. Only the subquery's WHERE values become
        /// parameters; the ID filter is written into the text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DbCommand GetSelectSingleCommand(DbConnection aConn, BaseReportFileFilter fileFilter, List<long> IDs, List<SqlWhere> aWhere, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            #region 参数
            List<SQLiteParameter> Parameters = new List<SQLiteParameter>();
            #endregion

            #region CommandText
            {
                #region 参数
                // Each column is qualified with the bracket-quoted table name, so the sums read
                // this table's columns.
                string sumClicks = "SUM([" + MInvalidClick.TableName + "].Clicks)";
                string sumInvalidClicks = "SUM([" + MInvalidClick.TableName + "].InvalidClicks)";
                string sumInvalidCost = "SUM([" + MInvalidClick.TableName + "].InvalidCost)";
                #endregion

                StringBuilder sqlStat = new StringBuilder();
                sqlStat.Append("SELECT ");
                sqlStat.Append(sumClicks + " AS Clicks");
                sqlStat.Append(",");
                sqlStat.Append(sumInvalidClicks + " AS InvalidClicks");
                sqlStat.Append(",");
                sqlStat.Append(sumInvalidCost + " AS InvalidCost");
                sqlStat.Append(",");
                // InvalidCtr is recomputed from the sums rather than summed: SUM(InvalidClicks) is
                // multiplied by MyTools.CtrMultiples first and then divided by SUM(Clicks). With
                // 30 invalid clicks over 600 clicks, the expression is 30 × CtrMultiples / 600. A
                // zero click total is a division by zero, which SQLite evaluates to NULL.
                sqlStat.Append(sumInvalidClicks + " * " + MyTools.CtrMultiples + " / " + sumClicks + " AS InvalidCtr");
                sqlStat.Append(",");
                // MAX(RDate) and MAX(ID) give the Stat row a date and an ID to join on. With
                // grouping by ID these are simply the row's own values. Without grouping, the
                // totals row carries the largest ID in the range, so the join below returns the
                // range totals on that one record only. The date is read from that record, where
                // it keeps its column's date type.
                sqlStat.Append("MAX(RDate) AS RDate");
                sqlStat.Append(",MAX(ID) AS ID");
                sqlStat.Append(" FROM " + MInvalidClick.TableName + " ");

                // The subquery's date condition and its optional grouping are assembled here from
                // fileFilter.
                List<SqlWhere> tWheres = new List<SqlWhere>();
                List<SqlGroup> tGroups = new List<SqlGroup>();
                IInvalidClick db;
                // A single-day filter groups by ID, which gives one Stat row per record with that
                // record's own sums. Otherwise the subquery collapses the whole date range into
                // one row.
                if (fileFilter.IsSingleDay)
                {
                    SqlGroup tGroup = new SqlGroup();
                    tGroup.ColumnName = "ID";
                    tGroup.TableName = MInvalidClick.TableName;
                    tGroups.Add(tGroup);
                }
                // A fresh DInvalidClick builds the date conditions. Its TableName is the same
                // value, so the conditions name this table.
                db = new DInvalidClick();
                // Days are compared by their short date strings, so any time of day on today's
                // date counts. When the start is today, only rows whose RDate equals today's
                // midnight value match, and EndDate is not used. Any other start uses the
                // StartDate to EndDate range.
                if (fileFilter.StartDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                {
                    tWheres.Add(db.GetWhereEqual(ESqlConnectionSign.And, "RDate", DateTime.Now.Date));
                }
                else
                {
                    tWheres.Add(db.GetWhereBetweenAnd(ESqlConnectionSign.And, "RDate", fileFilter.StartDate, fileFilter.EndDate));
                }

                //固化统计数据
                SqlClauseBuilder.AppendWhere(sqlStat, tWheres, Parameters);
                // The date condition's parameters were added to Parameters by the preceding
                // AppendWhere. They are the only parameters the final command carries, because the
                // subquery text is embedded whole into the outer SELECT.
                SqlClauseBuilder.AppendGroupBy(sqlStat, tGroups);

                #region 正式语句
                StringBuilder sqlSelect = new StringBuilder();
                sqlSelect.Append("SELECT ");
                // With no columns, the outer query starts with the record's ID. Given columns each
                // get a trailing comma, and none is removed, because RDate is always appended
                // next.
                if (aColumns == null || aColumns.Length == 0)
                {
                    sqlSelect.Append(" [" + MInvalidClick.TableName + "].ID,");
                }
                else
                {
                    foreach (var col in aColumns)
                    {
                        if (string.IsNullOrEmpty(col.TableName))
                        {
                            sqlSelect.Append(col.ColumnName + ",");
                        }
                        else
                        {
                            sqlSelect.Append(" " + col.TableName + "." + col.ColumnName + ",");
                        }
                    }
                }

                sqlSelect.Append("[" + MInvalidClick.TableName + "].RDate");
                sqlSelect.Append(",");
                sqlSelect.Append("Stat.Clicks");
                sqlSelect.Append(",");
                sqlSelect.Append("Stat.InvalidClicks");
                sqlSelect.Append(",");
                sqlSelect.Append("Stat.InvalidCost");
                sqlSelect.Append(",");
                sqlSelect.Append("Stat.InvalidCtr");
                sqlSelect.Append(" ");
                sqlSelect.Append(" FROM [" + MInvalidClick.TableName + "] ");
                // The aggregated text is inlined as a derived table named Stat. The inner join
                // keeps only table rows whose ID matches a Stat row.
                sqlSelect.Append(" INNER JOIN (" + sqlStat.ToString() + ") AS Stat ");
                sqlSelect.Append(" ON Stat.ID = [" + MInvalidClick.TableName + "].ID ");

                #region Where
                // IDs are written into the SQL as literals; as long values they render as digits
                // with an optional minus sign. One ID gives WHERE Stat.ID=5, and the list 3, 5, 8
                // gives WHERE Stat.ID IN (3,5,8). A null or empty list adds no filter.
                if (IDs != null && IDs.Count > 0)
                {
                    if (IDs.Count == 1)
                    {
                        sqlSelect.Append(" WHERE Stat.ID=" + IDs[0]);
                    }
                    else
                    {
                        string ids = string.Empty;
                        for (int i = 0; i < IDs.Count; i++)
                        {
                            ids += IDs[i].ToString();
                            if (i < IDs.Count - 1)
                            {
                                ids += ",";
                            }
                        }
                        sqlSelect.Append(" WHERE Stat.ID IN (" + ids + ") ");
                    }
                }
                #endregion

                #region Sort
                // Sorting applies to the outer query, after the join and the ID filter.
                SqlClauseBuilder.AppendOrderBy(sqlSelect, aSorts);
                #endregion
                #endregion

                SQLiteCommand comm = new SQLiteCommand();
                comm.Connection = aConn as SQLiteConnection;
                comm.CommandText = sqlSelect.ToString();

                // These are the subquery's date parameters, bound under the names AppendWhere gave
                // them.
                comm.Parameters.AddRange(Parameters.ToArray());

                return comm;
            }
            #endregion
        }
        #endregion

        #region 构造方法

        /// <summary>
        /// 构造方法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DInvalidClick()
        {
            // Sets the table name that the GetWhere*, GetSort, GetGroup, GetColumns and GetMax
            // calls pass on. Because the field is readonly, only its initializer and a constructor
            // can set it.
            this.TableName = MInvalidClick.TableName;
        }

        #endregion
    }
}
