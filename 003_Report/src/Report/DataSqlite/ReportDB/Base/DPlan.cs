/*
 * Builds SQLite commands and filter objects for the plan table, plus one report query that totals
 * plan figures and joins in the matching rows from two earlier plan tables. Each command builder
 * writes SQL text into a StringBuilder and hands any SqlWhere, SqlGroup and SqlSort lists to
 * SqlClauseBuilder, which appends those clauses and collects their parameters. The builder then
 * attaches the parameters to a new SQLiteCommand on the caller's connection. The insert, replace
 * and column-list update commands contain @column placeholders that none of them binds, so the
 * caller must pass the command to a SetParameter overload with an MPlan before running it. Where,
 * sort, group and column objects come from base-class helpers, stamped with the plan table name
 * held in mDefTabName.
 */
using Pro.Common;

namespace Report.DataSqlite.ReportDB.Base
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Text;
    using global::Report.Model.SQL.Model;
    using global::System.Data.Common;
    using global::System.Data.SQLite;
    using global::Report.DataInterface.ReportDB.Basic;
    using global::Report.Model.SQL.Enum;
    using global::Report.Model.Common;
    using global::Report.Model.ReportDB;
    using global::Report.DataSqlite.Base;
    using global::SqlQueryBuilding;

    /// <summary>
    /// Plan-table implementation of IPlan on top of DBasic, whose GetWhere, GetSort, GetGroup,
    /// GetColumn, ExecuteScalar and SetParameter helpers it calls. The filter builders differ only
    /// in search sign and value shape. That shape is a scalar, a two-element bounds array for
    /// BetweenAnd, a list copied to an array for Contain and NotContain, or a null value with a tag
    /// for Custom and NotExists. Like and NotLike trim the text and wrap it in percent signs, so "
    /// spring " becomes "%spring%". The full SetParameter binds eight data columns but not the
    /// uuid. The column-list SetParameter maps CUuid to GetID and skips any name it does not
    /// recognise.
    /// </summary>
    public class DPlan : DBasic, IPlan
    {
        /// <summary>
        /// Plan table name used for every filter, sort, group and column object and by GetMax; the
        /// command builders read MPlan.TableName directly, and the constructor copies that same
        /// value here.
        /// </summary>
        private readonly string mDefTabName;
        public DPlan() : base()
        {
            mDefTabName = MPlan.TableName;
        }
        /// <summary>
        /// 功能：获取删除指令
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        /// <param name="aWhere">生产where的list</param>
        /// <returns>已经绑定sqlparameter.parametername的command</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DbCommand GetDeleteCommand(DbConnection aConn, List<SqlWhere> aWhere)
        {
            // Soft delete: matching rows get the deleted flag set to 1 and stay in the table, so
            // GetRestoreCommand can set the flag back to 0 with the same condition list.
            StringBuilder lCommSb = new
StringBuilder();
            // AppendWhere writes the conditions after the SET clause and fills lCommParms with
            // their values; those are the only parameters added before the statement is closed
            // with a semicolon and attached to the caller's connection.
            lCommSb.Append("UPDATE " + MPlan.TableName + " SET " + MPlan.CIsdeleted + "=1 "); List<SQLiteParameter> lCommParms = new List<SQLiteParameter>(); SqlClauseBuilder.AppendWhere(lCommSb, aWhere, lCommParms); lCommSb.Append(";"); DbCommand lResult = new SQLiteCommand(); lResult.Connection = aConn; lResult.CommandText = lCommSb.ToString(); lResult.Parameters.AddRange(lCommParms.ToArray()); return lResult; }
        /// <summary>
        /// 功能：获取删除指令
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        /// <param name="aUuid">关键字参数</param>
        /// <returns>已经绑定sqlparameter.parametername的command</returns>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DbCommand GetDeleteCommand(DbConnection aConn, long aUuid)
        {
            // Unlike the list overload, this one issues a real DELETE for the row whose uuid
            // column equals aUuid, bound through a single parameter named after that column. With
            // aUuid 42 the text is DELETE FROM <table> WHERE <uuid>=@<uuid>; and the parameter
            // value is 42. The uuid overload of GetUpdateCommand binds its key in the same way.
            StringBuilder lCommSb = new StringBuilder(); lCommSb.Append("DELETE FROM " + MPlan.TableName + " WHERE "); List<SQLiteParameter> lCommParms = new List<SQLiteParameter>(); lCommSb.Append(MPlan.CUuid + "=@" + MPlan.CUuid + ";"); lCommParms.Add(new SQLiteParameter() { ParameterName = MPlan.CUuid, Value = aUuid }); DbCommand lResult = new SQLiteCommand(); lResult.Connection = aConn; lResult.CommandText = lCommSb.ToString(); lResult.Parameters.AddRange(lCommParms.ToArray()); return lResult; }
        /// <summary>
        /// 功能：获取插入指令
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        /// <returns>已经绑定sqlparameter.parametername的command</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DbCommand GetInsertCommand(DbConnection aConn) { StringBuilder lCommSb = new StringBuilder(); lCommSb.Append("INSERT INTO " + MPlan.TableName + " "); lCommSb.Append("("); lCommSb.Append(MPlan.CPlanID + ","); lCommSb.Append(MPlan.CPlanName + ","); lCommSb.Append(MPlan.CRDate + ","); lCommSb.Append(MPlan.CRCost + ","); lCommSb.Append(MPlan.CRImpression + ","); lCommSb.Append(MPlan.CRClick + ","); lCommSb.Append(MPlan.CRCtr + ","); lCommSb.Append(MPlan.CRCpc + ", "); lCommSb.Append(MPlan.CIsdeleted + ")"); lCommSb.Append(" VALUES "); lCommSb.Append("("); lCommSb.Append("@" + MPlan.CPlanID + ","); lCommSb.Append("@" + MPlan.CPlanName + ","); lCommSb.Append("@" + MPlan.CRDate + ","); lCommSb.Append("@" + MPlan.CRCost + ","); lCommSb.Append("@" + MPlan.CRImpression + ","); lCommSb.Append("@" + MPlan.CRClick + ","); lCommSb.Append("@" + MPlan.CRCtr + ","); lCommSb.Append("@" + MPlan.CRCpc + ", "); lCommSb.Append("0)"); lCommSb.Append(";"); DbCommand lResult = new SQLiteCommand(); lResult.Connection = aConn; lResult.CommandText = lCommSb.ToString(); return lResult; }
        /// <summary>
        /// 功能：获取替换指令
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        /// <returns>已经绑定sqlparameter.parametername的command</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DbCommand GetReplaceCommand(DbConnection aConn) { StringBuilder lCommSb = new StringBuilder(); lCommSb.Append("REPLACE INTO " + MPlan.TableName + " "); lCommSb.Append("("); lCommSb.Append(MPlan.CPlanID + ","); lCommSb.Append(MPlan.CPlanName + ","); lCommSb.Append(MPlan.CRDate + ","); lCommSb.Append(MPlan.CRCost + ","); lCommSb.Append(MPlan.CRImpression + ","); lCommSb.Append(MPlan.CRClick + ","); lCommSb.Append(MPlan.CRCtr + ","); lCommSb.Append(MPlan.CRCpc + ", "); lCommSb.Append(MPlan.CIsdeleted + ")"); lCommSb.Append(" VALUES "); lCommSb.Append("("); lCommSb.Append("@" + MPlan.CPlanID + ","); lCommSb.Append("@" + MPlan.CPlanName + ","); lCommSb.Append("@" + MPlan.CRDate + ","); lCommSb.Append("@" + MPlan.CRCost + ","); lCommSb.Append("@" + MPlan.CRImpression + ","); lCommSb.Append("@" + MPlan.CRClick + ","); lCommSb.Append("@" + MPlan.CRCtr + ","); lCommSb.Append("@" + MPlan.CRCpc + ", "); lCommSb.Append("0)"); lCommSb.Append(";"); DbCommand lResult = new SQLiteCommand(); lResult.Connection = aConn; lResult.CommandText = lCommSb.ToString(); return lResult; }
        /// <summary>
        /// 功能：根据sqlwhere，sqlsort，sqlgroup生成对应的查询指令
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        /// <param name="aWhere">生产where的list</param>
        /// <param name="aSorts">生产sort的list</param>
        /// <param name="aGroups">生产group的list</param>
        /// <param name="aColumns">要查询的columns(可为null)</param>
        /// <returns>已经绑定sqlparameter.parametername的command</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DbCommand GetSelectCommand(DbConnection aConn, List<SqlWhere> aWhere, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns) { StringBuilder lCommSb = new StringBuilder(); List<SQLiteParameter> lCommParms = new List<SQLiteParameter>(); lCommSb.Append("SELECT "); if (aColumns == null || aColumns.Length == 0) { lCommSb.Append(MPlan.TableName + ".* "); } else { SqlColumn[] lColumns = aColumns; for (int i = 0; i < lColumns.Length; i++) { SqlColumn tmpColumn = lColumns[i]; if (String.IsNullOrEmpty(tmpColumn.TableName)) lCommSb.Append(tmpColumn.ColumnName + ","); else lCommSb.Append(tmpColumn.TableName + "." + tmpColumn.ColumnName + ","); } lCommSb.Remove(lCommSb.Length - 1, 1); } lCommSb.Append(" FROM " + MPlan.TableName); SqlClauseBuilder.AppendWhere(lCommSb, aWhere, lCommParms); SqlClauseBuilder.AppendGroupBy(lCommSb, aGroups); SqlClauseBuilder.AppendOrderBy(lCommSb, aSorts); lCommSb.Append(";"); DbCommand lResult = new SQLiteCommand(); lResult.Connection = aConn; lResult.CommandText = lCommSb.ToString(); lResult.Parameters.AddRange(lCommParms.ToArray()); return lResult; }
        /// <summary>
        /// 功能：更新指令
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        /// <param name="aWhere">生产where的list</param>
        /// <param name="aColumns">要更新的columns参数,不含"@"前缀</param>
        /// <returns>已经绑定sqlparameter.parametername的command</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DbCommand GetUpdateCommand(DbConnection aConn, List<SqlWhere> aWhere, params string[] aColumns) { if (aColumns == null || aColumns.Length == 0) { return new SQLiteCommand() { Connection = (SQLiteConnection)aConn, CommandText = string.Empty }; } StringBuilder lCommSb = new StringBuilder(); List<SQLiteParameter> lCommParms = new List<SQLiteParameter>(); lCommSb.Append("UPDATE " + MPlan.TableName + " SET "); foreach (string tmpcolumn in aColumns) { lCommSb.Append(tmpcolumn + "=@" + tmpcolumn + ","); } lCommSb.Remove(lCommSb.Length - 1, 1); SqlClauseBuilder.AppendWhere(lCommSb, aWhere, lCommParms); lCommSb.Append(";"); DbCommand lResult = new SQLiteCommand(); lResult.Connection = aConn; lResult.CommandText = lCommSb.ToString(); lResult.Parameters.AddRange(lCommParms.ToArray()); return lResult; }
        /// <summary>
        /// 功能：更新指令
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        /// <param name="aUuid">关键字参数</param>
        /// <param name="aColumns">要更新的columns参数,不含"@"前缀</param>
        /// <returns>已经绑定sqlparameter.parametername的command</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DbCommand GetUpdateCommand(DbConnection aConn, long aUuid, params string[] aColumns) { if (aColumns == null || aColumns.Length == 0) { return new SQLiteCommand() { Connection = (SQLiteConnection)aConn, CommandText = string.Empty }; } StringBuilder lCommSb = new StringBuilder(); List<SQLiteParameter> lCommParms = new List<SQLiteParameter>(); lCommSb.Append("UPDATE " + MPlan.TableName + " SET "); foreach (string tmpcolumn in aColumns) { lCommSb.Append(tmpcolumn + "=@" + tmpcolumn + ","); } lCommSb.Remove(lCommSb.Length - 1, 1); lCommSb.Append(" WHERE "); lCommSb.Append(MPlan.CUuid + "=@" + MPlan.CUuid + ";"); lCommParms.Add(new SQLiteParameter() { ParameterName = MPlan.CUuid, Value = aUuid }); DbCommand lResult = new SQLiteCommand(); lResult.Connection = aConn; lResult.CommandText = lCommSb.ToString(); lResult.Parameters.AddRange(lCommParms.ToArray()); return lResult; }
        /// <summary>
        /// 功能：获取恢复指令
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        /// <param name="aWhere">生产where的list</param>
        /// <returns>已经绑定sqlparameter.parametername的command</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DbCommand GetRestoreCommand(DbConnection aConn, List<SqlWhere> aWhere)
        {
            // Reverses GetDeleteCommand's soft delete for the rows matching aWhere; it does not
            // bring back rows removed by the uuid overload, which deletes them outright.
            StringBuilder lCommSb = new StringBuilder();
            // Sets the deleted flag to 0, the same value that the insert and replace commands
            // write as a literal for new rows.
            lCommSb.Append("UPDATE " + MPlan.TableName + " SET " + MPlan.CIsdeleted + "=0 ");
            List<SQLiteParameter> lCommParms = new List<SQLiteParameter>();
            // Drops the trailing space after "=0", so the text is UPDATE <table> SET <flag>=0 when
            // AppendWhere runs; the soft-delete builder keeps that space instead.
            lCommSb.Remove(lCommSb.Length - 1, 1);
            // Conditions and their values come from AppendWhere exactly as in the soft delete, so
            // passing the same list targets the same condition.
            SqlClauseBuilder.AppendWhere(lCommSb, aWhere, lCommParms);
            lCommSb.Append(";");

            // The command is created unopened on the caller's connection and carries only the
            // where parameters; executing and disposing it is up to the caller.
            DbCommand lResult = new SQLiteCommand();
            lResult.Connection = aConn;
            lResult.CommandText = lCommSb.ToString();
            lResult.Parameters.AddRange(lCommParms.ToArray());
            return lResult;
        }

        /// <summary>
        /// 功能：获取查询最大值指令
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        /// <param name="aColumn">最大值列名</param>
        /// <returns>已经绑定sqlparameter.parametername的command</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public long GetMax(DbConnection aConn, string aColumn)
        {
            // Runs SELECT MAX(column) over the whole plan table with an empty parameter array and
            // converts the scalar through MyConvert.ToLong. No deleted-flag condition is added, so
            // soft-deleted rows take part too. aColumn is placed into the SQL text as given, so it
            // must be a real column name of that table.
            return MyConvert.ToLong(ExecuteScalar(aConn, string.Format("SELECT MAX({0}) FROM {1};", aColumn, mDefTabName), new DbParameter[] { }));
        }

        /// <summary>
        /// 功能：获取sqlwhere_equal开头sqlwhere
        /// </summary>
        /// <param name="aConnectionSign">连接符号</param>
        /// <param name="aColumnName">列名称</param>
        /// <param name="aValue">数值</param>
        /// <returns>已经绑定sqlwhere的对象</returns>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
        { return GetWhere(mDefTabName, aColumnName, aConnectionSign, ESqlSearchSign.Equal, aValue, false, ""); }

        /// <summary>
        /// 功能：获取sqlwhere_notequal开头sqlwhere
        /// </summary>
        /// <param name="aConnectionSign">连接符号</param>
        /// <param name="aColumnName">列名称</param>
        /// <param name="aValue">数值</param>
        /// <returns>已经绑定sqlwhere的对象</returns>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereNotEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
        { return GetWhere(mDefTabName, aColumnName, aConnectionSign, ESqlSearchSign.UnEqual, aValue, false, ""); }

        /// <summary>
        /// 功能：获取sqlwhere_between开头sqlwhere
        /// </summary>
        /// <param name="aConnectionSign">连接符号</param>
        /// <param name="aColumnName">列名称</param>
        /// <param name="aLeft">左值</param>
        /// <param name="aRight">右值</param>
        /// <returns>已经绑定sqlwhere的对象</returns>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, long aLeft, long aRight)
        {long[] lBounds = new long[] { aLeft, aRight };
            // Packs the two bounds into an array, left bound first, which is the value shape every
            // BetweenAnd overload here hands to GetWhere along with the table name, no negation
            // flag and an empty tag.
            return GetWhere(mDefTabName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, lBounds, false, "");}


        /// <summary>
        /// 功能：获取sqlwhere_between开头sqlwhere
        /// </summary>
        /// <param name="aConnectionSign">连接符号</param>
        /// <param name="aColumnName">列名称</param>
        /// <param name="aLeft">左值</param>
        /// <param name="aRight">右值</param>
        /// <returns>已经绑定sqlwhere的对象</returns>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, string aLeft, string aRight)
        {string[] lBounds = new string[] { aLeft, aRight };
            // String bounds are passed as given, in left-then-right order, without any formatting.
            return GetWhere(mDefTabName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, lBounds, false, "");}


        /// <summary>
        /// 功能：获取sqlwhere_between开头sqlwhere
        /// </summary>
        /// <param name="aConnectionSign">连接符号</param>
        /// <param name="aColumnName">列名称</param>
        /// <param name="aLeft">左值</param>
        /// <param name="aRight">右值</param>
        /// <returns>已经绑定sqlwhere的对象</returns>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, int aLeft, int aRight)
        {int[] lBounds = new int[] { aLeft, aRight };
            // Same packing as the long overload, with int elements.
            return GetWhere(mDefTabName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, lBounds, false, "");}
        /// <summary>
        /// 功能：获取sqlwhere_between开头sqlwhere
        /// </summary>
        /// <param name="aConnectionSign">连接符号</param>
        /// <param name="aColumnName">列名称</param>
        /// <param name="aLeft">左值</param>
        /// <param name="aRight">右值</param>
        /// <returns>已经绑定sqlwhere的对象</returns>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, double aLeft, double aRight)
        {double[] lBounds = new double[] { aLeft, aRight };
            // Same packing with double elements; the bounds are not reordered, so the caller must
            // supply the smaller one as aLeft.
            return GetWhere(mDefTabName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, lBounds, false, "");}
        /// <summary>
        /// 功能：获取sqlwhere_between开头sqlwhere
        /// </summary>
        /// <param name="aConnectionSign">连接符号</param>
        /// <param name="aColumnName">列名称</param>
        /// <param name="aLeft">左值</param>
        /// <param name="aRight">右值</param>
        /// <returns>已经绑定sqlwhere的对象</returns>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, DateTime aLeft, DateTime aRight)
        {string[] lBounds = new string[] { SqlClauseBuilder.FormatDateValue(aLeft), SqlClauseBuilder.FormatDateTimeValue(aRight) };
            // Both DateTime bounds are turned into strings by SqlClauseBuilder formatters before
            // GetWhere sees them, so the condition receives string bounds. GetSelectSingleCommand
            // uses this overload for its file-date range.
            return GetWhere(mDefTabName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, lBounds, false, "");}
        /// <summary>
        /// 功能：获取sqlwhere_contain开头sqlwhere
        /// </summary>
        /// <param name="aConnectionSign">连接符号</param>
        /// <param name="aColumnName">列名称</param>
        /// <param name="aValue">数值集</param>
        /// <returns>已经绑定sqlwhere的对象</returns>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<Int64> aValue)
        { return GetWhere(mDefTabName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray(), false, ""); }
        /// <summary>
        /// 功能：获取sqlwhere_contain开头sqlwhere
        /// </summary>
        /// <param name="aConnectionSign">连接符号</param>
        /// <param name="aColumnName">列名称</param>
        /// <param name="aValue">数值集</param>
        /// <returns>已经绑定sqlwhere的对象</returns>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<Int32> aValue)
        { return GetWhere(mDefTabName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray(), false, ""); }
        /// <summary>
        /// 功能：获取sqlwhere_contain开头sqlwhere
        /// </summary>
        /// <param name="aConnectionSign">连接符号</param>
        /// <param name="aColumnName">列名称</param>
        /// <param name="aValue">数值集</param>
        /// <returns>已经绑定sqlwhere的对象</returns>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<String> aValue)
        { return GetWhere(mDefTabName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray(), false, ""); }
        /// <summary>
        /// 功能：获取sqlwhere_notcontain开头sqlwhere
        /// </summary>
        /// <param name="aConnectionSign">连接符号</param>
        /// <param name="aColumnName">列名称</param>
        /// <param name="aValue">数值集</param>
        /// <returns>已经绑定sqlwhere的对象</returns>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<Int32> aValue)
        { return GetWhere(mDefTabName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray(), false, ""); }

        /// <summary>
        /// 功能：获取sqlwhere_notcontain开头sqlwhere
        /// </summary>
        /// <param name="aConnectionSign">连接符号</param>
        /// <param name="aColumnName">列名称</param>
        /// <param name="aValue">数值集</param>
        /// <returns>已经绑定sqlwhere的对象</returns>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<Int64> aValue)
        { return GetWhere(mDefTabName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray(), false, ""); }

        /// <summary>
        /// 功能：获取sqlwhere_notcontain开头sqlwhere
        /// </summary>
        /// <param name="aConnectionSign">连接符号</param>
        /// <param name="aColumnName">列名称</param>
        /// <param name="aValue">数值集</param>
        /// <returns>已经绑定sqlwhere的对象</returns>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<String> aValue)
        { return GetWhere(mDefTabName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray(), false, ""); }

        /// <summary>
        /// 功能：获取sqlwhere_custom开头sqlwhere
        /// </summary>
        /// <param name="aConnectionSign">连接符号</param>
        /// <param name="aTag">标签</param>
        /// <returns>已经绑定sqlwhere的对象</returns>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereCustom(ESqlConnectionSign aConnectionSign, string aTag)
        { return GetWhere(mDefTabName, "", aConnectionSign, ESqlSearchSign.Custom, null, false, aTag); }

        /// <summary>
        /// 功能：获取sqlwhere_like开头sqlwhere
        /// </summary>
        /// <param name="aConnectionSign">连接符号</param>
        /// <param name="aColumnName">列名称</param>
        /// <param name="aValue">数值</param>
        /// <returns>已经绑定sqlwhere的对象</returns>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
        { string lValue = "%" + aValue.Trim() + "%"; return GetWhere(mDefTabName, aColumnName, aConnectionSign, ESqlSearchSign.Like, lValue, false, ""); }

        /// <summary>
        /// 功能：获取sqlwhere_notexists开头sqlwhere
        /// </summary>
        /// <param name="aConnectionSign">连接符号</param>
        /// <param name="aColumnName">列名称</param>
        /// <param name="aTag">标签</param>
        /// <returns>已经绑定sqlwhere的对象</returns>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereNotExists(ESqlConnectionSign aConnectionSign, string aColumnName, string aTag)
        { return GetWhere(mDefTabName, aColumnName, aConnectionSign, ESqlSearchSign.NotExists, null, false, aTag); }
        /// <summary>
        /// 功能：获取sqlwhere_notlike开头sqlwhere
        /// </summary>
        /// <param name="aConnectionSign">连接符号</param>
        /// <param name="aColumnName">列名称</param>
        /// <param name="aValue">数值</param>
        /// <returns>已经绑定sqlwhere的对象</returns>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SqlWhere GetWhereNotLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
        { string lValue = "%" + aValue.Trim() + "%"; return GetWhere(mDefTabName, aColumnName, aConnectionSign, ESqlSearchSign.NotLike, lValue, false, ""); }

        /// <summary>
        /// 功能：生成sqlsort对象
        /// </summary>
        /// <param name="aColumnName">列名称</param>
        /// <param name="aOrder">正/倒序</param>
        /// <returns>已经绑定sqlsort的对象</returns>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SqlSort GetSort(string aColumnName, ESqlOrder aOrder)
        { return GetSort(mDefTabName, aColumnName, aOrder); }

        /// <summary>
        /// 功能：生成sqlgroup对象
        /// </summary>
        /// <param name="aColumnName">列明称</param>
        /// <returns>已经绑定sqlgroup的对象</returns>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SqlGroup GetGroup(string aColumnName)
        { return GetGroup(mDefTabName, aColumnName); }

        /// <summary>
        /// 功能：生成要查询的AColumnName数组
        /// </summary>
        /// <param name="aColumnName">列名称(可为null)</param>
        /// <returns>已经bound的 sqlcolumn[]</returns>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SqlColumn[] GetColumns(params string[] aColumnName)
        {
            // Returns null instead of an empty array when no names are given. GetSelectCommand and
            // GetSelectSingleCommand treat null and empty alike and then select <table>.*.
            // Otherwise GetSelectCommand writes each column as table.column, or bare when its
            // TableName is empty, and removes the last comma: names a and b give SELECT t.a,t.b
            // FROM t.
            if (aColumnName == null || aColumnName.Length == 0)
            { return null; }
            List<SqlColumn> lResult = new List<SqlColumn>();
            foreach (string tmpColumn in aColumnName)
            {
                // Each name is stamped with the plan table name in input order; duplicates are
                // kept as given.
                lResult.Add(GetColumn(mDefTabName, tmpColumn));
            }
            return lResult.ToArray();
        }
        /// <summary>
        /// 功能：给command指定参数
        /// </summary>
        /// <param name="aComm">指令</param>
        /// <param name="aData">数据</param>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetParameter(DbCommand aComm, MPlan aData) { SetParameter(aComm, "@" + MPlan.CPlanID, aData.GetPlanID()); SetParameter(aComm, "@" + MPlan.CPlanName, aData.GetPlanName()); SetParameter(aComm, "@" + MPlan.CRDate, aData.GetRDate()); SetParameter(aComm, "@" + MPlan.CRCost, aData.GetRCost()); SetParameter(aComm, "@" + MPlan.CRImpression, aData.GetRImpression()); SetParameter(aComm, "@" + MPlan.CRClick, aData.GetRClick()); SetParameter(aComm, "@" + MPlan.CRCtr, aData.GetRCtr()); SetParameter(aComm, "@" + MPlan.CRCpc, aData.GetRCpc()); }
        /// <summary>
        /// 功能：给command指定参数
        /// </summary>
        /// <param name="aComm">指令</param>
        /// <param name="aModel">数据</param>
        /// <param name="aColumns">要向数据库中写入的column</param>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetParameter(DbCommand aComm, MPlan aModel, params string[] aColumns) { foreach (string tmpColumn in aColumns) { switch (tmpColumn) { case MPlan.CUuid: SetParameter(aComm, "@" + MPlan.CUuid, aModel.GetID()); break; case MPlan.CPlanID: SetParameter(aComm, "@" + MPlan.CPlanID, aModel.GetPlanID()); break; case MPlan.CPlanName: SetParameter(aComm, "@" + MPlan.CPlanName, aModel.GetPlanName()); break; case MPlan.CRDate: SetParameter(aComm, "@" + MPlan.CRDate, aModel.GetRDate()); break; case MPlan.CRCost: SetParameter(aComm, "@" + MPlan.CRCost, aModel.GetRCost()); break; case MPlan.CRImpression: SetParameter(aComm, "@" + MPlan.CRImpression, aModel.GetRImpression()); break; case MPlan.CRClick: SetParameter(aComm, "@" + MPlan.CRClick, aModel.GetRClick()); break; case MPlan.CRCtr: SetParameter(aComm, "@" + MPlan.CRCtr, aModel.GetRCtr()); break; case MPlan.CRCpc: SetParameter(aComm, "@" + MPlan.CRCpc, aModel.GetRCpc()); break; default: break; } } }
        
        /// <summary>
        /// 功能：获取查询计划指令
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        /// <param name="fileFilter">报表文件过滤条件</param>
        /// <param name="IDs">要查询的唯一ID集合(若参数为null或元素数量为0, 则查询所有</param>
        /// <param name="aWhere">生产where的list</param>
        /// <param name="aSorts">生产sort的list</param>
        /// <param name="aGroups">生产group的list</param>
        /// <param name="aColumns">要查询的columns(可为null, 则查询所有)</param>
        /// <returns>已经绑定sqlparameter.parametername的command</returns>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DbCommand GetSelectSingleCommand(DbConnection aConn, BaseReportFileFilter fileFilter, List<long> IDs,
            List<SqlWhere> aWhere, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns) {
// The inner query reads the plan table plus two sibling tables, named by appending Previous and
// SecondPrevious to the plan table name, which supply the figures of earlier plan data.
List<SQLiteParameter> lCommParms = new List<SQLiteParameter>(); string lTableName = MPlan.TableName; string lPreviousTableName = MPlan.TableName + "Previous"; string lSecondPreviousTableName = MPlan.TableName + "SecondPrevious"; StringBuilder lCommSb = new StringBuilder();
            // Opens the derived table. Each current row gets a row number NO and all its own
            // columns. It also gets the row number, cost, impressions and clicks of the same plan
            // in each earlier table, renamed with Pre and SPre prefixes so they do not clash with
            // p's columns. The opening parenthesis is closed by the outer query.
            lCommSb.Append(@"(SELECT row_number() over() as NO, p.* , 
s2.NO as PreNO, s2.c_rcost as PreRCost, s2.c_rimpression as PreRImpression, s2.c_rclick as PreRClick,
s3.NO as SPreNO, s3.c_rcost as SPreRCost, s3.c_rimpression as SPreRImpression, s3.c_rclick as SPreRClick
FROM " + lTableName);
             // Left joins keep every current plan row even when the plan is missing from an
             // earlier table; its Pre or SPre columns are then NULL.
             lCommSb.Append(@" p
left join 
(select row_number() over() as NO, c_plan_id, c_rcost, c_rimpression, c_rclick FROM " + lPreviousTableName);
            // Rows are matched on plan id; each matching earlier row yields its own joined row.
            lCommSb.Append(@") s2 
on p.c_plan_id = s2.c_plan_id 
left join 
(select row_number() over() as NO, c_plan_id, c_rcost, c_rimpression, c_rclick FROM " + lSecondPreviousTableName);
            // Second earlier table joined the same way on plan id, under alias s3.
            lCommSb.Append(@") s3 on p.c_plan_id = s3.c_plan_id");
            // Holds the date condition for the inner query.
            List<SqlWhere> lSqlWheres = new List<SqlWhere>(); 
            // Results are always grouped by plan id, so each plan yields at least one aggregated
            // row when it has matching data.
            List<SqlGroup> lSqlGroups = new List<SqlGroup>(){new SqlGroup()
            { ColumnName = MPlan.CPlanID, TableName = MPlan.TableName }};
            // A single-day filter adds the file date as a second group key, giving one row per
            // plan per date instead of one per plan over the whole range.
            if(fileFilter.IsSingleDay)
            {
                lSqlGroups.Add(new SqlGroup()
                    { ColumnName = MFile.CFileDate, TableName = MPlan.TableName });
            }
            // A new DPlan builds the where object through the IPlan interface; it carries the same
            // table name as this instance.
            IPlan iPlan = new DPlan();
            // Days are compared through their short date strings in the current culture, so the
            // time of day on StartDate is ignored. When StartDate falls on today, the filter is
            // equality with today's midnight and EndDate is not used. For example, StartDate at
            // 15:30 today gives file date = today 00:00, while a StartDate of yesterday gives a
            // range from yesterday to EndDate.
            if(fileFilter.StartDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
            {
                // Uses DateTime.Now.Date, not StartDate itself, so the value has no time part.
                lSqlWheres.Add(iPlan.GetWhereEqual(ESqlConnectionSign.And, MFile.CFileDate,
                    DateTime.Now.Date));
            }
            else
            {
                // Otherwise the range runs from StartDate to EndDate through the DateTime
                // BetweenAnd overload.
                lSqlWheres.Add(iPlan.GetWhereBetweenAnd(ESqlConnectionSign.And, MFile.CFileDate,
                    fileFilter.StartDate, fileFilter.EndDate));
            }

            // The WHERE is applied to the inner query; the outer query adds the ID filter, sums
            // each group over the derived table and orders. The parameters gathered here are the
            // only ones bound to the command.
            // The inner query names the plan table p, so its conditions do too.
            lSqlWheres.ForEach(w => w.TableName = "p");
            SqlClauseBuilder.AppendWhere(lCommSb, lSqlWheres, lCommParms);
            // lResultSb builds the outer query; the inner text in lCommSb is nested into its FROM
            // clause below, so it must be complete before that append.
            StringBuilder lResultSb = new StringBuilder();
            lResultSb.Append("SELECT ");
            // With no requested columns, the outer query selects every column of the derived
            // table, which is aliased with the plan table name. Requested columns each end with a
            // comma, so the aggregate expressions follow directly.
            if (aColumns == null || aColumns.Length == 0)
            { lResultSb.Append(MPlan.TableName + ".*, "); }
            else
            {
                foreach (SqlColumn tmpColumn in aColumns)
                {
                    if (String.IsNullOrEmpty(tmpColumn.TableName))
                        lResultSb.Append(tmpColumn.ColumnName + ",");
                    else
                        lResultSb.Append(tmpColumn.TableName + "." + tmpColumn.ColumnName + ",");
                }
            } 
            // Totals cost, impressions and clicks over each group; these are p's current columns,
            // not the Pre or SPre copies.
            lResultSb.Append("SUM(c_rcost) AS ALLCOST,");
            lResultSb.Append("SUM(c_rimpression) AS ALLIMPRESSION,");
            lResultSb.Append("SUM(c_rclick) AS ALLCLICK,");
            // Click-through rate as a percentage. The cast makes the division floating point
            // rather than integer, and a zero impression total yields 0 instead of dividing by
            // zero. Example: 30 clicks over 1200 impressions gives 30.0 / 1200 * 100 = 2.5.
            lResultSb.Append("(case when SUM(c_rimpression) = 0 then 0 else CAST(SUM(c_rclick) AS FLOAT) / SUM(c_rimpression) * 100 end) as CTR,");
            // Cost per click, guarded the same way: cost 60 over 30 clicks gives 2, and zero
            // clicks give 0. No cast is applied, so the stored column types decide whether the
            // result is fractional.
            lResultSb.Append("(case when SUM(c_rclick) = 0 then 0 else SUM(c_rcost) / SUM(c_rclick) end) as CPC");
            // Nests the inner query as a derived table aliased with the plan table name. The
            // parenthesis opened at the start of the inner text closes here, and that alias is
            // what <table>.* and the group keys refer to.
            lResultSb.Append(" FROM " + lCommSb + " ) AS " + MPlan.TableName + " ");
            // A null or empty ID list leaves the plans unfiltered; otherwise the filter goes into
            // the outer WHERE, so it removes rows before grouping.
            if (IDs != null)
            {
                if (IDs.Count > 0)
                {
                    if (IDs.Count == 1)
                    {
                        // A single ID is written into the SQL text as a literal, so ID 5 gives
                        // WHERE <plan id>= 5.
                        lResultSb.Append(" WHERE " + MPlan.CPlanID + "= " + IDs[0]);
                    }
                    else
                    {
                        // Several IDs become a chain of OR equalities written into the text rather
                        // than bound. IDs 3, 7 and 9 build "3 OR <plan id>=7 OR <plan id>=9",
                        // which the append below prefixes with "<plan id>=".
                        string lPlanString = string.Empty;
                        for (int i = 0; i < IDs.Count; i++)
                        {
                            lPlanString += IDs[i].ToString();
                            // The separator follows every ID except the last, so the chain ends on
                            // a value.
                            if (i < IDs.Count - 1)
                            {
                                lPlanString += " OR " + MPlan.CPlanID + "=";
                            }
                        }
                        lResultSb.Append(" WHERE " + MPlan.CPlanID + "=" + lPlanString + "");
                    }
                }
            }
            // GROUP BY follows the ID filter and uses plan id, plus the file date for a single
            // day, as listed in lSqlGroups.
            SqlClauseBuilder.AppendGroupBy(lResultSb, lSqlGroups);
            // The caller's sorts apply to the aggregated outer rows, after grouping.
            SqlClauseBuilder.AppendOrderBy(lResultSb, aSorts);
            // Unlike the other builders, this one adds no closing semicolon. The command goes to
            // the caller's connection and carries the date parameters collected from the inner
            // WHERE.
            DbCommand lResult = new SQLiteCommand();
            lResult.Connection = aConn;
            lResult.CommandText = lResultSb.ToString();
            lResult.Parameters.AddRange(lCommParms.ToArray());
            return lResult;
        }

    }
}
