/*
 * Builds SQLite commands and condition objects for the city report table named by
 * MCityReport.TableName, on top of the DBasic helpers. Command builders assemble SQL in a
 * StringBuilder, collect SQLiteParameter objects and return an SQLiteCommand bound to the caller's
 * connection without running it; only GetMax executes a query itself. Insert, replace and the SET
 * part of updates write named placeholders but attach no values, so SetParameter must fill them
 * from an MCityReport before the command runs. The GetWhere*, GetSort, GetGroup and GetColumns
 * helpers produce SqlWhere, SqlSort, SqlGroup and SqlColumn values tagged with this table, which
 * the select, update and delete builders hand to SqlClauseBuilder. GetSelectSingleCommand joins
 * each detail row to a grouped aggregate subquery so every row also carries its group's totals.
 */
namespace Report.DataSqlite.ReportDB.Base;

using Pro.Common;
using Report.DataInterface.ReportDB.Basic;
using Report.DataSqlite.Base;
using Report.Model;
using Report.Model.Common;
using Report.Model.ReportDB;
using Report.Model.SQL.Model;
using SqlQueryBuilding;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Text;

/// <summary>
/// <see cref="MCityReport"/>
/// <para>这里提供基础的表单的基本操作，数据操作</para>
/// </summary>
public class DCityReport : DBasic, ICityReport
{
    /// <summary>
    /// Initialised from MCityReport.TableName and used by GetMax and the condition, sort, group and
    /// column helpers, while the command builders read MCityReport.TableName directly, so both
    /// resolve to the same table name.
    /// </summary>
    private readonly string TableName = MCityReport.TableName;

    /// <summary>
    /// 获取删除命令
    /// </summary>
    public DbCommand GetDeleteCommand(DbConnection aConn, List<SqlWhere> aWhere)
    {
        // AppendWhere writes the WHERE text and fills lbAppendParams in one pass; those parameters
        // are attached at the end, so their names line up with the placeholders it wrote. What a
        // null or empty aWhere produces is decided by AppendWhere.
        StringBuilder lbSql = new StringBuilder();
        lbSql.Append($"delete from {MCityReport.TableName}");

        List<SQLiteParameter> lbAppendParams = new List<SQLiteParameter>();
        SqlClauseBuilder.AppendWhere(lbSql, aWhere, lbAppendParams);
        lbSql.Append(";");

        DbCommand lbComm = new SQLiteCommand();
        lbComm.Connection = aConn;
        lbComm.CommandText = lbSql.ToString();
        lbComm.Parameters.AddRange(lbAppendParams.ToArray());
        return lbComm;
    }

    /// <summary>
    /// 获取删除命令
    /// </summary>
    public DbCommand GetDeleteCommand(DbConnection aConn, long aUuid)
    {
        StringBuilder lbSql = new StringBuilder();
        // Deletes one row by primary key; the key travels as the @ID parameter rather than being
        // written into the SQL text.
        lbSql.Append($"delete from {MCityReport.TableName} where ");

        List<SQLiteParameter> lbAppendParams = new List<SQLiteParameter>();
        lbSql.Append($"ID = @ID");
        SQLiteParameter lbParam;

        lbParam = new SQLiteParameter();
        lbParam.ParameterName = $"@ID";
        lbParam.Value = aUuid;
        lbAppendParams.Add(lbParam);

        lbSql.Append(";");

        DbCommand lbComm = new SQLiteCommand();
        lbComm.Connection = aConn;
        lbComm.CommandText = lbSql.ToString();
        lbComm.Parameters.AddRange(lbAppendParams.ToArray());
        return lbComm;
    }

    /// <summary>
    /// 获取插入命令
    /// </summary>
    public DbCommand GetInsertCommand(DbConnection aConn)
    {
        // The eleven columns and the eleven @ placeholders below must stay in the same order and
        // use the names that SetParameter(aComm, aData) sets. ID is not in the list, so the insert
        // supplies no value for it.
        StringBuilder lbSql = new StringBuilder();
        lbSql.Append($"insert into {MCityReport.TableName} ");
        lbSql.Append($"(");
        lbSql.Append($"	City_ID, ");
        lbSql.Append($"	City_Name, ");
        lbSql.Append($"	Province_Name, ");
        lbSql.Append($"	Plan_ID, ");
        lbSql.Append($"	Plan_Name, ");
        lbSql.Append($"	R_Date, ");
        lbSql.Append($"	R_Cost, ");
        lbSql.Append($"	R_Impression, ");
        lbSql.Append($"	R_Click, ");
        lbSql.Append($"	R_Ctr, ");
        lbSql.Append($"	R_Cpc ");
        lbSql.Append($")");

        lbSql.Append($"values ");
        lbSql.Append($"(");

            lbSql.Append($"	@City_ID, ");
            lbSql.Append($"	@City_Name, ");
            lbSql.Append($"	@Province_Name, ");
            lbSql.Append($"	@Plan_ID, ");
            lbSql.Append($"	@Plan_Name, ");
            lbSql.Append($"	@R_Date, ");
            lbSql.Append($"	@R_Cost, ");
            lbSql.Append($"	@R_Impression, ");
            lbSql.Append($"	@R_Click, ");
            lbSql.Append($"	@R_Ctr, ");
            lbSql.Append($"	@R_Cpc ");
        lbSql.Append($");");

        // No parameters are attached here, so SetParameter must supply all eleven placeholders
        // from an MCityReport before the command runs.
        DbCommand lbComm = new SQLiteCommand();
        lbComm.Connection = aConn;
        lbComm.CommandText = lbSql.ToString();
        return lbComm;
    }

    /// <summary>
    /// 获取替换命令
    /// </summary>
    public DbCommand GetReplaceCommand(DbConnection aConn)
    {
        // Same column list as the insert but uses SQLite's REPLACE, which removes an existing row
        // that conflicts on a unique constraint and then inserts the new one; ID is again not
        // supplied.
        StringBuilder lbSql = new StringBuilder();
        lbSql.Append($"replace into {MCityReport.TableName} ");
        lbSql.Append($"(");
        lbSql.Append($"	City_ID, ");
        lbSql.Append($"	City_Name, ");
        lbSql.Append($"	Province_Name, ");
        lbSql.Append($"	Plan_ID, ");
        lbSql.Append($"	Plan_Name, ");
        lbSql.Append($"	R_Date, ");
        lbSql.Append($"	R_Cost, ");
        lbSql.Append($"	R_Impression, ");
        lbSql.Append($"	R_Click, ");
        lbSql.Append($"	R_Ctr, ");
        lbSql.Append($"	R_Cpc ");
        lbSql.Append($")");

        lbSql.Append($"values ");
        lbSql.Append($"(");

            lbSql.Append($"	@City_ID, ");
            lbSql.Append($"	@City_Name, ");
            lbSql.Append($"	@Province_Name, ");
            lbSql.Append($"	@Plan_ID, ");
            lbSql.Append($"	@Plan_Name, ");
            lbSql.Append($"	@R_Date, ");
            lbSql.Append($"	@R_Cost, ");
            lbSql.Append($"	@R_Impression, ");
            lbSql.Append($"	@R_Click, ");
            lbSql.Append($"	@R_Ctr, ");
            lbSql.Append($"	@R_Cpc ");
        lbSql.Append($");");

        DbCommand lbComm = new SQLiteCommand();
        lbComm.Connection = aConn;
        lbComm.CommandText = lbSql.ToString();
        return lbComm;
    }

    /// <summary>
    /// 获取搜索命令
    /// </summary>
    public DbCommand GetSelectCommand(DbConnection aConn, List<SqlWhere> aWhere, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
    {
        StringBuilder lbSql = new StringBuilder();
        List<SQLiteParameter> lbAppendParams = new List<SQLiteParameter>();

        lbSql.Append($"select ");
        // With no columns requested every column of the table is selected through table.*;
        // otherwise each SqlColumn becomes either its bare name or table.name.
        if (aColumns == null || aColumns.Length == 0)
        {
            lbSql.Append($"{MCityReport.TableName}.* ");
        }
        else
        {
            // Every column is written with a trailing comma and the comma after the last one is
            // removed afterwards, e.g. columns City_Name and R_Cost give "City_Name,R_Cost," and
            // then "City_Name,R_Cost".
            foreach (SqlColumn lbColumn in aColumns)
            {
                if (string.IsNullOrEmpty(lbColumn.TableName))
                {
                    lbSql.Append($"{lbColumn.ColumnName},");
                }
                else
                {
                    lbSql.Append($"{lbColumn.TableName}.{lbColumn.ColumnName},");
                }
            }
            // 去掉最后一个逗号
            lbSql.Remove(lbSql.Length - 1, 1);
        }

        // The leading space is needed because the column list, once its last comma is removed,
        // ends directly in a name with no space after it.
        lbSql.Append($" from {MCityReport.TableName} ");
        // The order WHERE, then GROUP BY, then ORDER BY follows the append calls exactly.
        SqlClauseBuilder.AppendWhere(lbSql, aWhere, lbAppendParams);
        SqlClauseBuilder.AppendGroupBy(lbSql, aGroups);
        SqlClauseBuilder.AppendOrderBy(lbSql, aSorts);
        lbSql.Append(";");

        DbCommand lbComm = new SQLiteCommand();
        lbComm.Connection = aConn;
        lbComm.CommandText = lbSql.ToString();
        // Only the WHERE parameters are attached; the group and sort clauses carry no values.
        lbComm.Parameters.AddRange(lbAppendParams.ToArray());
        return lbComm;
    }


    /// <summary>
    /// 获取编辑命令
    /// </summary>
    public DbCommand GetUpdateCommand(DbConnection aConn, List<SqlWhere> aWhere, params string[] aColumns)
    {
        // With no columns to set, an UPDATE would have an empty SET list, so the method returns a
        // command that only selects the constant 1. The cast requires aConn to be an
        // SQLiteConnection and throws otherwise.
        if (aColumns == null || aColumns.Length == 0)
        {
            return new SQLiteCommand { Connection = (SQLiteConnection)aConn, CommandText = "select 1;" };
        }

        StringBuilder lbSql = new StringBuilder();
        List<SQLiteParameter> lbAppendParams = new List<SQLiteParameter>();

        lbSql.Append($"update {MCityReport.TableName} set ");
        foreach (string lbColumn in aColumns)
        {
            // Each column becomes "name = @name", so parameter names equal column names and
            // SetParameter(aComm, aModel, aColumns) with the same list fills them; e.g. City_Name
            // and R_Cost give "City_Name = @City_Name,R_Cost = @R_Cost,".
            lbSql.Append($"{lbColumn} = @{lbColumn},");
        }
        // Drops the comma after the last assignment before the WHERE clause is appended.
        lbSql.Remove(lbSql.Length - 1, 1);
        SqlClauseBuilder.AppendWhere(lbSql, aWhere, lbAppendParams);
        lbSql.Append(";");

        DbCommand lbComm = new SQLiteCommand();
        lbComm.Connection = aConn;
        lbComm.CommandText = lbSql.ToString();
        // Only the WHERE parameters are attached here; the SET placeholders still have to be
        // filled with SetParameter before execution.
        lbComm.Parameters.AddRange(lbAppendParams.ToArray());
        return lbComm;
    }

    /// <summary>
    /// 获取编辑命令
    /// </summary>
    public DbCommand GetUpdateCommand(DbConnection aConn, long aUuid, params string[] aColumns)
    {
        if (aColumns == null || aColumns.Length == 0)
        {
            // Same empty-column handling as the other update builder: a select of the constant 1
            // instead of an UPDATE with no assignments.
            return new SQLiteCommand { Connection = (SQLiteConnection)aConn, CommandText = "select 1;" };
        }

        StringBuilder lbSql = new StringBuilder();
        List<SQLiteParameter> lbAppendParams = new List<SQLiteParameter>();

        lbSql.Append($"update {MCityReport.TableName} set ");
        foreach (string lbColumn in aColumns)
        {
            lbSql.Append($"{lbColumn} = @{lbColumn},");
        }
        lbSql.Remove(lbSql.Length - 1, 1);
        lbSql.Append($" where ");

        SQLiteParameter lbParam;

        // The row is chosen by primary key through the @ID parameter, which is the only value
        // attached; the SET values still come from SetParameter.
        lbSql.Append($"ID = @ID");
        lbParam = new SQLiteParameter();
        lbParam.ParameterName = $"@ID";
        lbParam.Value = aUuid;
        lbAppendParams.Add(lbParam);

        lbSql.Append(";");

        DbCommand lbComm = new SQLiteCommand();
        lbComm.Connection = aConn;
        lbComm.CommandText = lbSql.ToString();
        lbComm.Parameters.AddRange(lbAppendParams.ToArray());
        return lbComm;
    }

    /// <summary>
    /// 获取最大值
    /// </summary>
    public long GetMax(DbConnection aConn, string aColumn)
    {
        // Runs immediately on aConn and converts the scalar through MyConvert.ToLong; what an
        // empty table's NULL maximum becomes is decided by that conversion. aColumn is written
        // into the SQL text as given.
        return MyConvert.ToLong(ExecuteScalar(aConn, string.Format("select max({0}) from {1} ;", aColumn, TableName)));
    }

    /// <summary>
    /// 获取判断相等的SqlWhere
    /// </summary>
    public SqlWhere GetWhereEqual(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
    {
        // Every condition helper delegates to the base GetWhere with this table's name and differs
        // only in the search sign and the shape of the value passed.
        return GetWhere(TableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.Equal, aValue);
    }

    /// <summary>
    /// 获取判断不相等的SqlWhere
    /// </summary>
    public SqlWhere GetWhereNotEqual(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
    {
        return GetWhere(TableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.UnEqual, aValue);
    }

    /// <summary>
    /// 获取判断介于之间的SqlWhere
    /// </summary>
    public SqlWhere GetWhereBetweenAnd(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, long aLeft, long aRight)
    {

        // Range bounds travel as a two-element array, lower bound first, e.g. 1 and 10 give {1,
        // 10}.
        return GetWhere(TableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.BetweenAnd, new long[] { aLeft, aRight });
    }

    /// <summary>
    /// 获取判断介于之间的SqlWhere
    /// </summary>
    public SqlWhere GetWhereBetweenAnd(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, string aLeft, string aRight)
    {
        return GetWhere(TableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.BetweenAnd, new string[] { aLeft, aRight });
    }

    /// <summary>
    /// 获取判断介于之间的SqlWhere
    /// </summary>
    public SqlWhere GetWhereBetweenAnd(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, int aLeft, int aRight)
    {
        return GetWhere(TableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.BetweenAnd, new int[] { aLeft, aRight });
    }

    /// <summary>
    /// 获取判断介于之间的SqlWhere
    /// </summary>
    public SqlWhere GetWhereBetweenAnd(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, double aLeft, double aRight)
    {
        return GetWhere(TableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.BetweenAnd, new double[] { aLeft, aRight });
    }

    /// <summary>
    /// 获取判断介于之间的SqlWhere
    /// </summary>
    public SqlWhere GetWhereBetweenAnd(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, DateTime aLeft, DateTime aRight)
    {
        // The lower bound is formatted with FormatDateValue and the upper with
        // FormatDateTimeValue, and both are passed as strings in the two-element array.
        return GetWhere(TableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.BetweenAnd, new string[] { SqlClauseBuilder.FormatDateValue(aLeft), SqlClauseBuilder.FormatDateTimeValue(aRight) });
    }

    /// <summary>
    /// 获取判断包含之间的SqlWhere
    /// </summary>
    public SqlWhere GetWhereContain(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
    {
        // The list is copied to an array before it reaches GetWhere; a null list throws at
        // ToArray.
        return GetWhere(TableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.Contain, aValue.ToArray());
    }

    /// <summary>
    /// 获取判断包含之间的SqlWhere
    /// </summary>
    public SqlWhere GetWhereContain(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
    {
        return GetWhere(TableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.Contain, aValue.ToArray());
    }

    /// <summary>
    /// 获取判断包含之间的SqlWhere
    /// </summary>
    public SqlWhere GetWhereContain(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
    {
        return GetWhere(TableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.Contain, aValue.ToArray());
    }


    /// <summary>
    /// 获取判断不包含于之间的SqlWhere
    /// </summary>
    public SqlWhere GetWhereNotContain(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
    {
        // Same array conversion as the Contain helpers, with the NotContain sign.
        return GetWhere(TableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.NotContain, aValue.ToArray());
    }

    /// <summary>
    /// 获取判断不包含于之间的SqlWhere
    /// </summary>
    public SqlWhere GetWhereNotContain(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
    {
        return GetWhere(TableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.NotContain, aValue.ToArray());
    }

    /// <summary>
    /// 获取判断不包含于之间的SqlWhere
    /// </summary>
    public SqlWhere GetWhereNotContain(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
    {
        return GetWhere(TableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.NotContain, aValue.ToArray());
    }


    /// <summary>
    /// 获取自定义的SqlWhere
    /// </summary>
    public SqlWhere GetWhereCustom(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aTag)
    {
        // A custom condition passes an empty column name and a null value and supplies aTag as the
        // last GetWhere argument; how the tag becomes SQL is decided by GetWhere.
        return GetWhere(TableName, "", aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.Custom, null, false, aTag);
    }

    /// <summary>
    /// 获取判断判断包含的SqlWhere
    /// </summary>
    public SqlWhere GetWhereLike(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
    {
        // The value is trimmed and wrapped in % on both sides, so " Bei " becomes "%Bei%" and
        // matches any text containing it; a null aValue throws at Trim.
        string lbStr = "%" + aValue.Trim() + "%";
        return GetWhere(TableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.Like, lbStr);
    }


    /// <summary>
    /// 获取不被判存在 的SqlWhere
    /// </summary>
    public SqlWhere GetWhereNotExists(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, string aTag)
    {
        // Like the custom condition, the value is null and aTag is passed as the last argument,
        // here together with a column name.
        return GetWhere(TableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.NotExists, null, false, aTag);
    }

    /// <summary>
    /// 获取不被判断包含的SqlWhere
    /// </summary>
    public SqlWhere GetWhereNotLike(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
    {
        // Built the same way as GetWhereLike, "%" + trimmed value + "%", with the NotLike sign.
        string lbStr = "%" + aValue.Trim() + "%";
        return GetWhere(TableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.NotLike, lbStr);
    }


    /// <summary>
    /// 获取排序
    /// </summary>
    /// <param name="aColumnName">需要排序的字段名</param>
    /// <param name="aOrder">排序顺序</param>
    public SqlSort GetSort(string aColumnName, Report.Model.SQL.Enum.ESqlOrder aOrder)
    {
        // Uses the base overload that also takes a table name, so the sort is tied to this table.
        return GetSort(TableName, aColumnName, aOrder);
    }

    /// <summary>
    /// 获取分组
    /// </summary>
    /// <param name="aColumnName">需要分组的字段名</param>
    public SqlGroup GetGroup(string aColumnName)
    {
        // Uses the base overload that also takes a table name, so the group column is tied to this
        // table.
        return GetGroup(TableName, aColumnName);
    }

    /// <summary>
    /// 获取Column
    /// </summary>
    /// <param name="aColumnName">需要搜索的字段名</param>
    public SqlColumn[] GetColumns(params string[] aColumnName)
    {
        // Returns null rather than an empty array when no names are given; GetSelectCommand and
        // GetSelectSingleCommand treat null and empty alike and select every column.
        if (aColumnName == null || aColumnName.Length == 0)
        {
            return null;
        }
        else
        {
            List<SqlColumn> lbList = new List<SqlColumn>();
            foreach (string lbColumnName in aColumnName)
            {
                lbList.Add(GetColumn(TableName, lbColumnName));
            }
            return lbList.ToArray();
        }
    }

    /// <summary>
    /// 设置SQL查询的参数值。
    /// </summary>
    /// <param name="aComm">SQL查询命令的引用</param>
    /// <param name="aData">使用参数的值。</param>
    public void SetParameter(DbCommand aComm, MCityReport aData)
    {
        // Fills all eleven placeholders of the insert and replace commands; ID is not set,
        // matching their column lists.
        base.SetParameter(aComm, "@City_ID", aData.GetCityID());
        base.SetParameter(aComm, "@City_Name", aData.GetCityName());
        base.SetParameter(aComm, "@Province_Name", aData.GetProvinceName());
        base.SetParameter(aComm, "@Plan_ID", aData.GetPlanID());
        base.SetParameter(aComm, "@Plan_Name", aData.GetPlanName());
        base.SetParameter(aComm, "@R_Date", aData.GetRDate());
        base.SetParameter(aComm, "@R_Cost", aData.GetRCost());
        base.SetParameter(aComm, "@R_Impression", aData.GetRImpression());
        base.SetParameter(aComm, "@R_Click", aData.GetRClick());
        base.SetParameter(aComm, "@R_Ctr", aData.GetRCtr());
        base.SetParameter(aComm, "@R_Cpc", aData.GetRCpc());
    }

    /// <summary>
    /// 设置SQL查询的参数值。
    /// </summary>
    /// <param name="aComm">SQL查询命令的引用</param>
    /// <param name="aModel">使用参数的值。</param>
    /// <param name="aColumns">需要赋值得列</param>
    public void SetParameter(DbCommand aComm, MCityReport aModel, params string[] aColumns)
    {
        // Only the named columns are set, matched by exact case-sensitive name; a name not in the
        // switch sets nothing, so its placeholder stays unfilled. The names match the @name
        // placeholders the update builders write for the same list.
        foreach (string lbColumn in aColumns)
        {
            switch (lbColumn)
            {
                case "ID":
                    base.SetParameter(aComm, "@ID", aModel.GetID());
                    break;
                case "City_ID":
                    base.SetParameter(aComm, "@City_ID", aModel.GetCityID());
                    break;
                case "City_Name":
                    base.SetParameter(aComm, "@City_Name", aModel.GetCityName());
                    break;
                case "Province_Name":
                    base.SetParameter(aComm, "@Province_Name", aModel.GetProvinceName());
                    break;
                case "Plan_ID":
                    base.SetParameter(aComm, "@Plan_ID", aModel.GetPlanID());
                    break;
                case "Plan_Name":
                    base.SetParameter(aComm, "@Plan_Name", aModel.GetPlanName());
                    break;
                case "R_Date":
                    base.SetParameter(aComm, "@R_Date", aModel.GetRDate());
                    break;
                case "R_Cost":
                    base.SetParameter(aComm, "@R_Cost", aModel.GetRCost());
                    break;
                case "R_Impression":
                    base.SetParameter(aComm, "@R_Impression", aModel.GetRImpression());
                    break;
                case "R_Click":
                    base.SetParameter(aComm, "@R_Click", aModel.GetRClick());
                    break;
                case "R_Ctr":
                    base.SetParameter(aComm, "@R_Ctr", aModel.GetRCtr());
                    break;
                case "R_Cpc":
                    base.SetParameter(aComm, "@R_Cpc", aModel.GetRCpc());
                    break;
            }
        }
    }

    /// <summary>
    /// 获取查询command
    /// </summary>
    /// <param name="aConn">连接实例</param>
    /// <param name="fileFilter">单项文件筛选</param>
    /// <param name="IDs">实体主键集合：若不为空，则根据主键 查询实体</param>
    /// <param name="aWhere">查询条件</param>
    /// <param name="aSorts">排序条件</param>
    /// <param name="aGroups">分组条件</param>
    /// <param name="aColumns">查询字段</param>
    public DbCommand GetSelectSingleCommand(DbConnection aConn, BaseReportFileFilter fileFilter, List<long> IDs, List<SqlWhere> aWhere, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
    {
        // Builds a two-level query: an inner grouped select, aliased T1, computes summed clicks,
        // cost and impressions with derived CTR and CPC per group, and the outer select returns
        // detail rows joined to those totals.
        List<SQLiteParameter> lbAppendParams = new List<SQLiteParameter>();

        // The sums are kept as SQL fragments so the ratio columns below reuse exactly the same
        // expressions.
        string lbClick = $" sum({MCityReport.TableName}.R_Click) ";
        string lbCost = $" sum({MCityReport.TableName}.R_Cost) ";
        string lbImpression = $" sum({MCityReport.TableName}.R_Impression) ";

        StringBuilder lbFilterSql = new StringBuilder();
        lbFilterSql.Append($"select Plan_ID, R_Date, City_ID, ");
        lbFilterSql.Append($"{lbClick} as R_Click, ");
        lbFilterSql.Append($"{lbCost} as R_Cost, ");
        lbFilterSql.Append($"{lbImpression} as R_Impression, ");
        // CTR is summed clicks times MyTools.CtrMultiples over summed impressions, and CPC is
        // summed cost over summed clicks, e.g. cost 30 over 10 clicks gives 30 / 10. When a
        // divisor sums to zero SQLite yields NULL for that ratio instead of failing.
        lbFilterSql.Append($"{lbClick} * {MyTools.CtrMultiples} / {lbImpression} as R_Ctr, ");
        lbFilterSql.Append($"{lbCost} / {lbClick} as R_Cpc ");
        lbFilterSql.Append($"from {MCityReport.TableName} ");

        // 自定义的带入条件
        List<SqlWhere> lbAppendWheres = new List<SqlWhere>();
        List<SqlGroup> lbAppendGroups = new List<SqlGroup>();

        // Plan_ID is always a group column; R_Date is added for a single-day filter and City_ID at
        // city level, so a multi-day city report groups by Plan_ID and City_ID and each total
        // covers one plan in one city over the date condition.
        SqlGroup lbGroup = new SqlGroup();
        lbGroup.ColumnName = "Plan_ID";
        lbGroup.TableName = MCityReport.TableName;
        lbAppendGroups.Add(lbGroup);

        if (fileFilter.IsSingleDay)
        {
            // 如果只有一天，还需要联合多一个日期为条件
            SqlGroup lbDateGroup = new SqlGroup();
            lbDateGroup.ColumnName = "R_Date";
            lbDateGroup.TableName = MCityReport.TableName;
            lbAppendGroups.Add(lbDateGroup);
        }

        if (fileFilter.ReportLevel == BaseReportLevel.City)
        {
            SqlGroup lbCityGroup = new SqlGroup();
            lbCityGroup.ColumnName = "City_ID";
            lbCityGroup.TableName = MCityReport.TableName;
            lbAppendGroups.Add(lbCityGroup);
        }

        // A separate DCityReport builds the R_Date conditions; its helpers use the same table name
        // as this instance.
        DCityReport lbDCityReport = new DCityReport();
        // When the start date falls on today, the query matches R_Date by equality against
        // today's date, and the end date is ignored. Otherwise
        // it uses the full StartDate to EndDate range. The comparison uses short date strings,
        // which depend on the current culture.
        if (fileFilter.StartDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
        {
            lbAppendWheres.Add(lbDCityReport.GetWhereEqual(Report.Model.SQL.Enum.ESqlConnectionSign.And, "R_Date", DateTime.Now.Date));
        }
        else
        {
            lbAppendWheres.Add(lbDCityReport.GetWhereBetweenAnd(Report.Model.SQL.Enum.ESqlConnectionSign.And, "R_Date", fileFilter.StartDate, fileFilter.EndDate));
        }
        // The date condition's parameters collect in lbAppendParams and are attached to the outer
        // command, which works because the subquery text is embedded in the outer SQL.
        SqlClauseBuilder.AppendWhere(lbFilterSql, lbAppendWheres, lbAppendParams);
        // GROUP BY follows the WHERE clause inside the subquery; no ordering is applied there.
        SqlClauseBuilder.AppendGroupBy(lbFilterSql, lbAppendGroups);
        #region 先获取数据库的 字段
        StringBuilder lbSql = new StringBuilder();
        lbSql.Append($"select ");
        // Unlike GetSelectCommand, every column here keeps its trailing comma because the Total_*
        // columns follow.
        if (aColumns == null || aColumns.Length == 0)
        {
            lbSql.Append($" {MCityReport.TableName}.*,");
        }
        else
        {
            foreach (SqlColumn lbColumn in aColumns)
            {
                if (string.IsNullOrEmpty(lbColumn.TableName))
                {
                    lbSql.Append($"{lbColumn.ColumnName},");
                }
                else
                {
                    lbSql.Append($" {lbColumn.TableName}.{lbColumn.ColumnName},");
                }
            }
        }

        // The totals come back under Total_* aliases so they do not collide with the detail row's
        // own R_Click, R_Cost and other columns.
        lbSql.Append($" T1.R_Click as Total_Click,");
        lbSql.Append($" T1.R_Cost as Total_Cost,");
        lbSql.Append($" T1.R_Impression as Total_Impression,");
        lbSql.Append($" T1.R_Ctr as Total_Ctr,");
        lbSql.Append($" T1.R_Cpc as Total_Cpc ");
        lbSql.Append($" from {MCityReport.TableName} ");
        // The grouped subquery T1 is joined back to every detail row on the columns it is grouped by.
        lbSql.Append($" inner join ({lbFilterSql.ToString()}) T1 ");
        lbSql.Append($" on T1.Plan_ID = {MCityReport.TableName}.Plan_ID ");
        // Each group column adds a join condition; Plan_ID is always in lbAppendGroups, so its
        // equality appears a second time, which leaves the matched rows unchanged.
        lbAppendGroups.ForEach(g => lbSql.Append($" and T1.{g.ColumnName} = {MCityReport.TableName}.{g.ColumnName} "));
        // When IDs is null or empty no WHERE clause is added and every joined row is returned.
        if (IDs != null && IDs.Count > 0)
        {
            if (IDs.Count == 1)
            {
                // One ID uses equality and several use IN with comma-joined values, e.g. {3, 7, 9}
                // gives "where ID in (3,7,9)"; the long values are written into the text rather
                // than passed as parameters.
                lbSql.Append(" where ID = " + IDs[0]);
            }
            else
            {
                string lbIDs = String.Empty;
                for (int i = 0; i < IDs.Count; i++)
                {
                    lbIDs += IDs[i];
                    if (i < IDs.Count - 1)
                    {
                        lbIDs += ",";
                    }
                }
                lbSql.Append($" where ID in ({lbIDs})");
            }
        }
        // Ordering applies to the outer detail query.
        SqlClauseBuilder.AppendOrderBy(lbSql, aSorts);
        DbCommand lbComm = new SQLiteCommand();
        lbComm.Connection = aConn;
        lbComm.CommandText = lbSql.ToString();
        lbComm.Parameters.AddRange(lbAppendParams.ToArray());
        return lbComm;
        #endregion
    }
}
