/*
 * Builds the where, order by and group by clauses of SQLite query text by appending to
 * StringBuilder objects, and gathers the SQLiteParameter objects whose names the text refers to.
 * AppendWhere renders a list of conditions into a scratch builder through the list overload of
 * SqlWhere. That overload joins items with each item's Connection keyword and hands each one to
 * the single-condition overload, and Bracket conditions recurse back into the list overload. One
 * parameter list is shared by the whole recursion and is read as well as written, because new
 * parameter names are chosen by looking at the names already added. Order by and group by each
 * have a term formatter, used by a Build variant that returns a string and an Append variant that
 * writes into the caller's builder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Report.Model.SQL.Model;
using System.Data.Common;
using Pro.Common;
using Report.Model.SQL.Enum;
using System.Data.SQLite;
namespace SqlQueryBuilding
{
    /// <summary>
    /// Holds only static methods and no fields, so all state lives in the builder and parameter
    /// list the caller passes in.
    /// </summary>
    class SqlClauseBuilder
    {
        #region where
        /// <summary>
        /// sql where语句
        /// </summary>
        public static void AppendWhere(StringBuilder sql, List<SqlWhere> where, List<SQLiteParameter> parameters)
        {
            // A null or empty list leaves sql untouched, so no bare " where " keyword is ever
            // written.
            if (where == null || where.Count == 0)
            {
                return;
            }

            // Conditions go into a separate builder first, so " where " is written only when some
            // condition produced text; for example, a list holding only a Bracket with no children
            // yields nothing.
            StringBuilder conditions = new StringBuilder();

            SqlWhere(conditions, where, parameters);

            if (conditions.Length == 0)
            {
                return;
            }

            // Each rendered condition ends with a space, so after this call sql ends in a trailing
            // space.
            sql.Append(" where ");
            sql.Append(conditions);
        }

        static void SqlWhere(StringBuilder sql, List<SqlWhere> where, List<SQLiteParameter> parameters)
        {
            if (where == null || where.Count == 0)
            {
                return;
            }
            // The first item's Connection is never read, and each later item is preceded by the
            // name of its own Connection enum value. For items [a, b] the text is "<a>
            // <b.Connection> <b>", so the enum member names are exactly what appears in the SQL.
            for (int i = 0; i < where.Count; i++)
            {
                if (i > 0)
                {
                    sql.Append(where[i].Connection.ToString() + " ");
                }
                // The suffix "w" plus the index is only used when a parameter name collides.
                // Nested brackets restart the index at 0, so uniqueness also depends on the
                // parameters.Count part of the name.
                SqlWhere(sql, where[i], parameters, "w" + i.ToString());
            }
        }

        static void SqlWhere(StringBuilder sql, SqlWhere where, List<SQLiteParameter> parameters, String suffix)
        {
            if (where == null)
            {
                return;
            }

            // The table prefix is optional; with TableName Orders and ColumnName Id the text is
            // "Orders"."Id", and without a table it is just "Id".
            String table = String.IsNullOrEmpty(where.TableName) ? String.Empty : QuoteIdentifier(where.TableName) + ".";
            String column = QuoteIdentifier(where.ColumnName);
            String paramName = "";

            // If any existing parameter name starts with the column name, a longer name is built
            // from column, suffix and current count. For example, Age at index 1 with 3 parameters
            // already present becomes Agew1_3, and otherwise the bare column name is used. Because
            // the test is a prefix match, Age also collides with an earlier AgeStart. A null
            // ColumnName matches any existing name, since every string starts with the empty
            // string.
            if (parameters.Find(p => p.ParameterName.StartsWith(where.ColumnName ?? String.Empty)) != null)
            {
                paramName = where.ColumnName + suffix + "_" + parameters.Count;
            }
            else
            {
                paramName = where.ColumnName;
            }

            //字段间比较
            if (where.ValueIsColumn)
            {
                // With ValueIsColumn set, Value is written into the text as-is, neither quoted nor
                // bound, so it is read as another column expression. Only the six comparison signs
                // produce text here. Any other sign appends nothing, and the method returns before
                // reaching the bound-parameter branch.
                switch (where.Search)
                {
                    case ESqlSearchSign.Equal:
                        {
                            sql.Append(table + column + " = " + where.Value + " ");
                        }
                        break;
                    case ESqlSearchSign.UnEqual:
                        {
                            // This branch writes != while the bound branch below writes <>; SQLite
                            // treats both as not-equal.
                            sql.Append(table + column + " != " + where.Value + " ");
                        }
                        break;
                    case ESqlSearchSign.Greater:
                        {
                            sql.Append(table + column + " > " + where.Value + " ");
                        }
                        break;
                    case ESqlSearchSign.Lesser:
                        {
                            sql.Append(table + column + " < " + where.Value + " ");
                        }
                        break;
                    case ESqlSearchSign.GreaterEqual:
                        {
                            sql.Append(table + column + " >= " + where.Value + " ");
                        }
                        break;
                    case ESqlSearchSign.LesserEqual:
                        {
                            sql.Append(table + column + " <= " + where.Value + " ");
                        }
                        break;
                }

                return;
            }

            // Ordinary comparisons bind Value under paramName; the SQL text refers to it with an @
            // prefix, while the SQLiteParameter name is stored without one.
            switch (where.Search)
            {
                case ESqlSearchSign.Equal:
                    {
                        sql.Append(table + column + " = @" + paramName + " ");

                        parameters.Add(new SQLiteParameter { ParameterName = paramName, Value = where.Value });
                    }
                    break;
                case ESqlSearchSign.UnEqual:
                    {
                        sql.Append(table + column + " <> @" + paramName + " ");

                        parameters.Add(new SQLiteParameter { ParameterName = paramName, Value = where.Value });
                    }
                    break;
                case ESqlSearchSign.StringEqual:
                    {
                        // StringEqual and StringNotEqual put the result of SqlStringGetValue
                        // directly into the text and add no parameter.
                        sql.Append(table + column + " = " + where.Value.SqlStringGetValue() + " ");
                    }
                    break;
                case ESqlSearchSign.StringNotEqual:
                    {
                        sql.Append(table + column + " <> " + where.Value.SqlStringGetValue() + " ");
                    }
                    break;
                case ESqlSearchSign.Greater:
                    {
                        sql.Append(table + column + " > @" + paramName + " ");

                        parameters.Add(new SQLiteParameter { ParameterName = paramName, Value = where.Value });
                    }
                    break;
                case ESqlSearchSign.Lesser:
                    {
                        sql.Append(table + column + " < @" + paramName + " ");

                        parameters.Add(new SQLiteParameter { ParameterName = paramName, Value = where.Value });
                    }
                    break;
                case ESqlSearchSign.GreaterEqual:
                    {
                        sql.Append(table + column + " >= @" + paramName + " ");

                        parameters.Add(new SQLiteParameter { ParameterName = paramName, Value = where.Value });
                    }
                    break;
                case ESqlSearchSign.LesserEqual:
                    {
                        sql.Append(table + column + " <= @" + paramName + " ");

                        parameters.Add(new SQLiteParameter { ParameterName = paramName, Value = where.Value });
                    }
                    break;
                //区间查找
                case ESqlSearchSign.BetweenAnd:
                    {
                        // A null Value, or an array whose length is not 2, appends nothing and
                        // adds no parameters. The range is inclusive and written as two
                        // comparisons joined by AND. For example, Age with [18, 30] gives "Age" >=
                        // @AgeStart AND "Age" <= @AgeEnd, with parameters AgeStart=18 and
                        // AgeEnd=30.
                        if (where.Value == null)
                        {
                            return;
                        }
                        // Exact runtime type checks choose the cast, so a derived or differently
                        // typed array is not matched here. The typed branches differ only in the
                        // element type that is boxed into each parameter value.
                        if (where.Value.GetType() == typeof(double[]))
                        {
                            var bounds = (double[])where.Value;
                            if (bounds == null || bounds.Length != 2)
                            {
                                return;
                            }
                            sql.Append(table + column + " >= @" + paramName + "Start AND " + table + column + " <= @" + paramName + "End ");

                            parameters.Add(new SQLiteParameter { ParameterName = paramName + "Start", Value = bounds[0] });
                            parameters.Add(new SQLiteParameter { ParameterName = paramName + "End", Value = bounds[1] });
                        }
                        else if (where.Value.GetType() == typeof(String[]))
                        {
                            var bounds = (String[])where.Value;
                            if (bounds == null || bounds.Length != 2)
                            {
                                return;
                            }
                            sql.Append(table + column + " >= @" + paramName + "Start AND " + table + column + " <= @" + paramName + "End ");

                            parameters.Add(new SQLiteParameter { ParameterName = paramName + "Start", Value = bounds[0] });
                            parameters.Add(new SQLiteParameter { ParameterName = paramName + "End", Value = bounds[1] });
                        }
                        else if (where.Value.GetType() == typeof(int[]))
                        {
                            var bounds = (int[])where.Value;
                            if (bounds == null || bounds.Length != 2)
                            {
                                return;
                            }
                            sql.Append(table + column + " >= @" + paramName + "Start AND " + table + column + " <= @" + paramName + "End ");

                            parameters.Add(new SQLiteParameter { ParameterName = paramName + "Start", Value = bounds[0] });
                            parameters.Add(new SQLiteParameter { ParameterName = paramName + "End", Value = bounds[1] });
                        }
                        else if (where.Value.GetType() == typeof(long[]))
                        {
                            var bounds = (long[])where.Value;
                            if (bounds == null || bounds.Length != 2)
                            {
                                return;
                            }
                            sql.Append(table + column + " >= @" + paramName + "Start AND " + table + column + " <= @" + paramName + "End ");

                            parameters.Add(new SQLiteParameter { ParameterName = paramName + "Start", Value = bounds[0] });
                            parameters.Add(new SQLiteParameter { ParameterName = paramName + "End", Value = bounds[1] });
                        }
                        else
                        {
                            // Any other type is cast to Object[]. Reference-type arrays pass
                            // through array covariance, while a List or a value-type array such as
                            // decimal[] throws InvalidCastException here.
                            var bounds = (Object[])where.Value;
                            if (bounds == null || bounds.Length != 2)
                            {
                                return;
                            }
                            sql.Append(table + column + " >= @" + paramName + "Start AND " + table + column + " <= @" + paramName + "End ");

                            parameters.Add(new SQLiteParameter { ParameterName = paramName + "Start", Value = bounds[0] });
                            parameters.Add(new SQLiteParameter { ParameterName = paramName + "End", Value = bounds[1] });
                        }
                    }
                    break;
                //正空
                case ESqlSearchSign.IsNull:
                    {
                        // IsNull and NotNull ignore Value and add no parameter.
                        sql.Append(table + column + " is null ");
                    }
                    break;
                //负空
                case ESqlSearchSign.NotNull:
                    {
                        sql.Append(table + column + " is not null ");
                    }
                    break;
                //包括
                case ESqlSearchSign.Contain:
                    {
                        // A null Value appends nothing; otherwise sqlValues turns the array into
                        // the comma-separated list written inside in (...).
                        if (where.Value == null)
                        {
                            return;
                        }

                        sql.Append(table + column + " in (" + sqlValues(where).ToString() + ") ");
                    }
                    break;
                //不包括
                case ESqlSearchSign.NotContain:
                    {
                        // A non-empty Tag takes precedence and is written verbatim inside not in
                        // (...), for example as a subquery. Otherwise Value is enumerated as any
                        // IEnumerable and each item is formatted with SqlStringGetValue, separated
                        // by commas.
                        if (!String.IsNullOrEmpty(where.Tag))
                        {
                            sql.Append(table + column + " not in (" + where.Tag + ") ");
                        }
                        else
                        {
                            var values = ((System.Collections.IEnumerable)where.Value).Cast<object>().ToArray();
                            if (values == null)
                            {
                                return;
                            }
                            StringBuilder builder = new StringBuilder();
                            for (int i = 0; i < values.Length; i++)
                            {
                                if (i > 0)
                                {
                                    builder.Append(",");
                                }
                                builder.Append(values[i].SqlStringGetValue());
                            }
                            sql.Append(table + column + " not in (" + builder.ToString() + ") ");
                        }
                    }
                    break;
                case ESqlSearchSign.Like:
                case ESqlSearchSign.NotLike:
                    {
                        // Like and NotLike share one case and bind Value unchanged, so any % or _
                        // wildcards have to be part of Value itself.
                        sql.Append(table + column + (where.Search == ESqlSearchSign.NotLike ? " not like @" : " like @") + paramName + " ");

                        parameters.Add(new SQLiteParameter { ParameterName = paramName, Value = where.Value });
                    }
                    break;
                case ESqlSearchSign.NotExists:
                    {
                        // Exists and NotExists ignore table, column and parameters and write Tag
                        // as the subquery body.
                        sql.Append("NOT EXISTS(" + where.Tag + ") ");
                    }
                    break;
                //is special
                case ESqlSearchSign.Exists:
                    {
                        sql.Append("EXISTS(" + where.Tag + ") ");
                    }
                    break;
                //group the condition
                case ESqlSearchSign.Bracket:
                    {
                        // Children are rendered by the list overload into the same builder and
                        // parameter list, so nested conditions see the parameter names added
                        // before them.
                        if (where.Wheres == null || where.Wheres.Count == 0)
                        {
                            return;
                        }
                        sql.Append("(");

                        SqlWhere(sql, where.Wheres, parameters);

                        sql.Append(") ");
                    }
                    break;
                //custom condition
                case ESqlSearchSign.Custom:
                    {
                        // Custom writes Tag verbatim, wrapped in parentheses so that it groups as
                        // a single term next to its connectors.
                        sql.Append("(" + where.Tag + ") ");
                    }
                    break;
            }
        }

        /// <summary>
        /// sql包括多个值时
        /// </summary>
        /// <returns></returns>
        private static StringBuilder sqlValues(SqlWhere where)
        {
            StringBuilder builder = new StringBuilder();
            // This method dispatches on the runtime type name. int[] and long[] items are written
            // as plain numbers, and items of other object arrays, string[] included through
            // covariance, go through SqlStringGetValue. A type that is not an object array, such
            // as double[], makes "as" yield null and leaves the list empty.
            switch (where.Value.GetType().Name)
            {
                case "Int32[]":
                    var intValues = where.Value as int[];
                    if (intValues != null)
                    {
                        for (int i = 0; i < intValues.Length; i++)
                        {
                            builder.Append(intValues[i] + ",");
                        }
                    }
                    break;
                case "Int64[]":
                    var longValues = where.Value as long[];
                    if (longValues != null)
                    {
                        for (int i = 0; i < longValues.Length; i++)
                        {
                            builder.Append(longValues[i] + ",");
                        }
                    }
                    break;
                default:
                    var objectValues = where.Value as object[];
                    if (objectValues != null)
                    {
                        for (int i = 0; i < objectValues.Length; i++)
                        {
                            builder.Append(objectValues[i].SqlStringGetValue() + ",");
                        }
                    }
                    break;
            }

            // Every item is followed by a comma, and the last one is trimmed off: [1, 2, 3] builds
            // "1,2,3," and returns "1,2,3".
            if (builder.ToString().EndsWith(","))
            {
                builder.Remove(builder.Length - 1, 1);
            }
            return builder;
        }
        #endregion

        #region order sort
        static String OrderByTerm(SqlSort sqlSort)
        {
            // A null sort or an empty column name gives an empty term.
            if (sqlSort == null || String.IsNullOrEmpty(sqlSort.ColumnName))
            {
                return string.Empty;
            }

            if (String.IsNullOrEmpty(sqlSort.TableName))
            {
                return QuoteIdentifier(sqlSort.ColumnName) + " " + sqlSort.Order.ToString();
            }
            // A TableName equal to rowid, in any letter case, is treated like no table, and only
            // the quoted column is written.
            if (sqlSort.TableName.ToLower().Equals("rowid"))
            {
                return QuoteIdentifier(sqlSort.ColumnName) + " " + sqlSort.Order.ToString();
            }

            // The quoted table and column are followed by the name of the Order enum value,
            // written unchanged as the direction keyword, as in "Orders"."Date" plus a space and
            // that name.
            return QuoteIdentifier(sqlSort.TableName) + "." + QuoteIdentifier(sqlSort.ColumnName) + " " + sqlSort.Order.ToString();

        }

        /// <summary>
        /// 添加排序字段
        /// </summary>
        /// <returns></returns>
        public static String BuildOrderBy(List<SqlSort> sorts)
        {
            // A null or empty list returns an empty string, so callers can concatenate the result
            // without checking it.
            if (sorts == null || sorts.Count == 0)
            {
                return String.Empty;
            }

            StringBuilder builder = new StringBuilder();
            builder.Append(" order by ");
            foreach (var item in sorts)
            {
                builder.Append(OrderByTerm(item) + ",");
            }
            // A comma follows each term and the last one is removed, so two sorts give " order by
            // <term1>,<term2> " with a trailing space.
            if (builder.ToString().EndsWith(","))
            {
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append(" ");
            return builder.ToString();
        }

        /// <summary>
        /// 添加排序字段
        /// </summary>
        public static void AppendOrderBy(StringBuilder sql, List<SqlSort> sorts)
        {
            // This produces the same text as BuildOrderBy but appends it to sql; any change to the
            // clause format has to be made in both places.
            if (sorts == null || sorts.Count == 0)
            {
                return;
            }

            StringBuilder builder = new StringBuilder();
            builder.Append(" order by ");
            foreach (var item in sorts)
            {
                builder.Append(OrderByTerm(item) + ",");
            }
            if (builder.ToString().EndsWith(","))
            {
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append(" ");
            sql.Append(builder);
        }
        #endregion

        #region group by
        /// <summary>
        /// Uses the same rules as OrderByTerm, minus the direction: an empty column gives an empty
        /// term, and a rowid table name is dropped.
        /// </summary>
        static String GroupByTerm(SqlGroup groupBy)
        {
            if (groupBy == null || String.IsNullOrEmpty(groupBy.ColumnName))
            {
                return string.Empty;
            }

            if (!String.IsNullOrEmpty(groupBy.TableName))
            {
                // A table name of rowid, compared case-insensitively, writes only the quoted
                // column, matching the order-by rule.
                if (groupBy.TableName.ToLower().Equals("rowid"))
                {
                    return QuoteIdentifier(groupBy.ColumnName);
                }
                return QuoteIdentifier(groupBy.TableName) + "." + QuoteIdentifier(groupBy.ColumnName);
            }

            return QuoteIdentifier(groupBy.ColumnName);
        }

        /// <summary>
        /// 添加Group By 字段
        /// </summary>
        /// <returns></returns>
        public static String BuildGroupBy(List<SqlGroup> groups)
        {
            // An empty or null list returns an empty string; otherwise the terms are joined with
            // commas, the final comma is trimmed, and a trailing space is added.
            if (groups == null || groups.Count == 0)
            {
                return String.Empty;
            }

            StringBuilder builder = new StringBuilder();
            builder.Append(" group by ");
            foreach (var item in groups)
            {
                builder.Append(GroupByTerm(item) + ",");
            }
            if (builder.ToString().EndsWith(","))
            {
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append(" ");
            return builder.ToString();
        }

        /// <summary>
        /// Appends the same text BuildGroupBy returns, so the two have to stay in step.
        /// </summary>
        public static void AppendGroupBy(StringBuilder sql, List<SqlGroup> groups)
        {
            if (groups == null || groups.Count == 0)
            {
                return;
            }

            StringBuilder builder = new StringBuilder();
            builder.Append(" group by ");
            foreach (var item in groups)
            {
                builder.Append(GroupByTerm(item) + ",");
            }
            if (builder.ToString().EndsWith(","))
            {
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append(" ");
            sql.Append(builder);
        }
        #endregion

        #region other

        public static String QuoteIdentifier(string identifier)
        {
            // Wraps the name in double quotes and doubles any quote inside it, so the name stays
            // one identifier. For example, ab"c becomes "ab""c", and null becomes "".
            return "\"" + (identifier ?? String.Empty).Replace("\"", "\"\"") + "\"";
        }

        public static String FormatDateValue(DateTime date)
        {
            // Date only, as four-digit year, zero-padded month and day separated by hyphens.
            return date.ToString("yyyy-MM-dd");
        }

        public static String FormatDateTimeValue(DateTime dateTime)
        {
            // Adds 24-hour time to the date; in a .NET custom format the ':' is replaced by the
            // current culture's time separator.
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss");
        }
        #endregion
    }
}
