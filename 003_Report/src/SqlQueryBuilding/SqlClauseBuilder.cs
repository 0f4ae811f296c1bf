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
    class SqlClauseBuilder
    {
        #region where
        /// <summary>
        /// sql where语句
        /// </summary>
        public static void AppendWhere(StringBuilder c, List<SqlWhere> where, List<SQLiteParameter> parameters)
        {
            if (where == null || where.Count == 0)
            {
                return;
            }

            StringBuilder w = new StringBuilder();

            SqlWhere(w, where, parameters);

            if (w.Length == 0)
            {
                return;
            }

            c.Append(" where ");
            c.Append(w);
        }

        static void SqlWhere(StringBuilder c, List<SqlWhere> where, List<SQLiteParameter> parameters)
        {
            if (where == null || where.Count == 0)
            {
                return;
            }
            for (int i = 0; i < where.Count; i++)
            {
                if (i > 0)
                {
                    c.Append(where[i].Connection.ToString() + " ");
                }
                SqlWhere(c, where[i], parameters, "w" + i.ToString());
            }
        }

        static void SqlWhere(StringBuilder c, SqlWhere where, List<SQLiteParameter> parameters, String s)
        {
            if (where == null)
            {
                return;
            }

            String table = String.IsNullOrEmpty(where.TableName) ? String.Empty : QuoteIdentifier(where.TableName) + ".";
            String colu = QuoteIdentifier(where.ColumnName);
            String value = "";

            if (parameters.Find(p => p.ParameterName.StartsWith(where.ColumnName ?? String.Empty)) != null)
            {
                value = where.ColumnName + s + "_" + parameters.Count;
            }
            else
            {
                value = where.ColumnName;
            }

            //字段间比较
            if (where.ValueIsColumn)
            {
                switch (where.Search)
                {
                    case ESqlSearchSign.Equal:
                        {
                            c.Append(table + colu + " = " + where.Value + " ");
                        }
                        break;
                    case ESqlSearchSign.UnEqual:
                        {
                            c.Append(table + colu + " != " + where.Value + " ");
                        }
                        break;
                    case ESqlSearchSign.Greater:
                        {
                            c.Append(table + colu + " > " + where.Value + " ");
                        }
                        break;
                    case ESqlSearchSign.Lesser:
                        {
                            c.Append(table + colu + " < " + where.Value + " ");
                        }
                        break;
                    case ESqlSearchSign.GreaterEqual:
                        {
                            c.Append(table + colu + " >= " + where.Value + " ");
                        }
                        break;
                    case ESqlSearchSign.LesserEqual:
                        {
                            c.Append(table + colu + " <= " + where.Value + " ");
                        }
                        break;
                }

                return;
            }

            switch (where.Search)
            {
                case ESqlSearchSign.Equal:
                    {
                        c.Append(table + colu + " = @" + value + " ");

                        parameters.Add(new SQLiteParameter { ParameterName = value, Value = where.Value });
                    }
                    break;
                case ESqlSearchSign.UnEqual:
                    {
                        c.Append(table + colu + " <> @" + value + " ");

                        parameters.Add(new SQLiteParameter { ParameterName = value, Value = where.Value });
                    }
                    break;
                case ESqlSearchSign.StringEqual:
                    {
                        c.Append(table + colu + " = " + where.Value.SqlStringGetValue() + " ");
                    }
                    break;
                case ESqlSearchSign.StringNotEqual:
                    {
                        c.Append(table + colu + " <> " + where.Value.SqlStringGetValue() + " ");
                    }
                    break;
                case ESqlSearchSign.Greater:
                    {
                        c.Append(table + colu + " > @" + value + " ");

                        parameters.Add(new SQLiteParameter { ParameterName = value, Value = where.Value });
                    }
                    break;
                case ESqlSearchSign.Lesser:
                    {
                        c.Append(table + colu + " < @" + value + " ");

                        parameters.Add(new SQLiteParameter { ParameterName = value, Value = where.Value });
                    }
                    break;
                case ESqlSearchSign.GreaterEqual:
                    {
                        c.Append(table + colu + " >= @" + value + " ");

                        parameters.Add(new SQLiteParameter { ParameterName = value, Value = where.Value });
                    }
                    break;
                case ESqlSearchSign.LesserEqual:
                    {
                        c.Append(table + colu + " <= @" + value + " ");

                        parameters.Add(new SQLiteParameter { ParameterName = value, Value = where.Value });
                    }
                    break;
                //区间查找
                case ESqlSearchSign.BetweenAnd:
                    {
                        if (where.Value == null)
                        {
                            return;
                        }
                        if (where.Value.GetType() == typeof(double[]))
                        {
                            var obj = (double[])where.Value;
                            if (obj == null || obj.Length != 2)
                            {
                                return;
                            }
                            c.Append(table + colu + " >= @" + value + "Start AND " + table + colu + " <= @" + value + "End ");

                            parameters.Add(new SQLiteParameter { ParameterName = value + "Start", Value = obj[0] });
                            parameters.Add(new SQLiteParameter { ParameterName = value + "End", Value = obj[1] });
                        }
                        else if (where.Value.GetType() == typeof(String[]))
                        {
                            var obj = (String[])where.Value;
                            if (obj == null || obj.Length != 2)
                            {
                                return;
                            }
                            c.Append(table + colu + " >= @" + value + "Start AND " + table + colu + " <= @" + value + "End ");

                            parameters.Add(new SQLiteParameter { ParameterName = value + "Start", Value = obj[0] });
                            parameters.Add(new SQLiteParameter { ParameterName = value + "End", Value = obj[1] });
                        }
                        else if (where.Value.GetType() == typeof(int[]))
                        {
                            var obj = (int[])where.Value;
                            if (obj == null || obj.Length != 2)
                            {
                                return;
                            }
                            c.Append(table + colu + " >= @" + value + "Start AND " + table + colu + " <= @" + value + "End ");

                            parameters.Add(new SQLiteParameter { ParameterName = value + "Start", Value = obj[0] });
                            parameters.Add(new SQLiteParameter { ParameterName = value + "End", Value = obj[1] });
                        }
                        else if (where.Value.GetType() == typeof(long[]))
                        {
                            var obj = (long[])where.Value;
                            if (obj == null || obj.Length != 2)
                            {
                                return;
                            }
                            c.Append(table + colu + " >= @" + value + "Start AND " + table + colu + " <= @" + value + "End ");

                            parameters.Add(new SQLiteParameter { ParameterName = value + "Start", Value = obj[0] });
                            parameters.Add(new SQLiteParameter { ParameterName = value + "End", Value = obj[1] });
                        }
                        else
                        {
                            var obj = (Object[])where.Value;
                            if (obj == null || obj.Length != 2)
                            {
                                return;
                            }
                            c.Append(table + colu + " >= @" + value + "Start AND " + table + colu + " <= @" + value + "End ");

                            parameters.Add(new SQLiteParameter { ParameterName = value + "Start", Value = obj[0] });
                            parameters.Add(new SQLiteParameter { ParameterName = value + "End", Value = obj[1] });
                        }
                    }
                    break;
                //正空
                case ESqlSearchSign.IsNull:
                    {
                        c.Append(table + colu + " is null ");
                    }
                    break;
                //负空
                case ESqlSearchSign.NotNull:
                    {
                        c.Append(table + colu + " is not null ");
                    }
                    break;
                //包括
                case ESqlSearchSign.Contain:
                    {
                        if (where.Value == null)
                        {
                            return;
                        }

                        StringBuilder o = sqlValues(where);

                        c.Append(table + colu + " in (" + o.ToString() + ") ");
                    }
                    break;
                //不包括
                case ESqlSearchSign.NotContain:
                    {
                        if (!String.IsNullOrEmpty(where.Tag))
                        {
                            c.Append(table + colu + " not in (" + where.Tag + ") ");
                        }
                        else
                        {
                            var objs = ((System.Collections.IEnumerable)where.Value).Cast<object>().ToArray();
                            if (objs == null)
                            {
                                return;
                            }
                            StringBuilder builder = new StringBuilder();
                            for (int i = 0; i < objs.Length; i++)
                            {
                                if (i > 0)
                                {
                                    builder.Append(",");
                                }
                                builder.Append(objs[i].SqlStringGetValue());
                            }
                            c.Append(table + colu + " not in (" + builder.ToString() + ") ");
                        }
                    }
                    break;
                case ESqlSearchSign.Like:
                case ESqlSearchSign.NotLike:
                    {
                        c.Append(table + colu + (where.Search == ESqlSearchSign.NotLike ? " not like @" : " like @") + value + " ");

                        parameters.Add(new SQLiteParameter { ParameterName = value, Value = where.Value });
                    }
                    break;
                case ESqlSearchSign.NotExists:
                    {
                        c.Append("NOT EXISTS(" + where.Tag + ") ");
                    }
                    break;
                //is special
                case ESqlSearchSign.Exists:
                    {
                        c.Append("EXISTS(" + where.Tag + ") ");
                    }
                    break;
                //group the condition
                case ESqlSearchSign.Bracket:
                    {
                        if (where.Wheres == null || where.Wheres.Count == 0)
                        {
                            return;
                        }
                        c.Append("(");

                        SqlWhere(c, where.Wheres, parameters);

                        c.Append(") ");
                    }
                    break;
                //custom condition
                case ESqlSearchSign.Custom:
                    {
                        c.Append("(" + where.Tag + ") ");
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
            switch (where.Value.GetType().Name)
            {
                case "Int32[]":
                    var objs = where.Value as int[];
                    if (objs != null)
                    {
                        for (int i = 0; i < objs.Length; i++)
                        {
                            builder.Append(objs[i] + ",");
                        }
                    }
                    break;
                case "Int64[]":
                    var objs2 = where.Value as long[];
                    if (objs2 != null)
                    {
                        for (int i = 0; i < objs2.Length; i++)
                        {
                            builder.Append(objs2[i] + ",");
                        }
                    }
                    break;
                default:
                    var objs3 = where.Value as object[];
                    if (objs3 != null)
                    {
                        for (int i = 0; i < objs3.Length; i++)
                        {
                            builder.Append(objs3[i].SqlStringGetValue() + ",");
                        }
                    }
                    break;
            }

            if (builder.ToString().EndsWith(","))
            {
                builder.Remove(builder.Length - 1, 1);
            }
            return builder;
        }
        #endregion

        #region order sort
        static String SortWhere(SqlSort sqlSort)
        {
            if (sqlSort == null || String.IsNullOrEmpty(sqlSort.ColumnName))
            {
                return string.Empty;
            }

            if (String.IsNullOrEmpty(sqlSort.TableName))
            {
                return QuoteIdentifier(sqlSort.ColumnName) + " " + sqlSort.Order.ToString();
            }
            if (sqlSort.TableName.ToLower().Equals("rowid"))
            {
                return QuoteIdentifier(sqlSort.ColumnName) + " " + sqlSort.Order.ToString();
            }

            return QuoteIdentifier(sqlSort.TableName) + "." + QuoteIdentifier(sqlSort.ColumnName) + " " + sqlSort.Order.ToString();

        }

        /// <summary>
        /// 添加排序字段
        /// </summary>
        /// <returns></returns>
        public static String BuildOrderBy(List<SqlSort> sorts)
        {
            if (sorts == null || sorts.Count == 0)
            {
                return String.Empty;
            }

            StringBuilder builder = new StringBuilder();
            builder.Append(" order by ");
            foreach (var item in sorts)
            {
                builder.Append(SortWhere(item) + ",");
            }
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
        public static void AppendOrderBy(StringBuilder c, List<SqlSort> sorts)
        {
            if (sorts == null || sorts.Count == 0)
            {
                return;
            }

            StringBuilder builder = new StringBuilder();
            builder.Append(" order by ");
            foreach (var item in sorts)
            {
                builder.Append(SortWhere(item) + ",");
            }
            if (builder.ToString().EndsWith(","))
            {
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append(" ");
            c.Append(builder);
        }
        #endregion

        #region group by
        static String GroupWhere(SqlGroup groupBy)
        {
            if (groupBy == null || String.IsNullOrEmpty(groupBy.ColumnName))
            {
                return string.Empty;
            }

            if (!String.IsNullOrEmpty(groupBy.TableName))
            {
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
            if (groups == null || groups.Count == 0)
            {
                return String.Empty;
            }

            StringBuilder builder = new StringBuilder();
            builder.Append(" group by ");
            foreach (var item in groups)
            {
                builder.Append(GroupWhere(item) + ",");
            }
            if (builder.ToString().EndsWith(","))
            {
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append(" ");
            return builder.ToString();
        }

        public static void AppendGroupBy(StringBuilder c, List<SqlGroup> groups)
        {
            if (groups == null || groups.Count == 0)
            {
                return;
            }

            StringBuilder builder = new StringBuilder();
            builder.Append(" group by ");
            foreach (var item in groups)
            {
                builder.Append(GroupWhere(item) + ",");
            }
            if (builder.ToString().EndsWith(","))
            {
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append(" ");
            c.Append(builder);
        }
        #endregion

        #region other

        public static String QuoteIdentifier(string c)
        {
            return "\"" + (c ?? String.Empty).Replace("\"", "\"\"") + "\"";
        }

        public static String FormatDateValue(DateTime c)
        {
            return c.ToString("yyyy-MM-dd");
        }

        public static String FormatDateTimeValue(DateTime c)
        {
            return c.ToString("yyyy-MM-dd HH:mm:ss");
        }
        #endregion
    }
}
