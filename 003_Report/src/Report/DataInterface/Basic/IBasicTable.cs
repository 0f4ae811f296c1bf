using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace Report.DataInterface.Basic
{
    /// <summary>
    /// What every data-access class of one table offers: command builders (the caller runs them),
    /// condition, sort, group and column factories bound to the table, and model binding.
    /// </summary>
    public interface IBasicTable<TModel> : IBasic
    {
        DbCommand GetDeleteCommand(DbConnection aConn, List<SqlWhere> aWhere);
        DbCommand GetDeleteCommand(DbConnection aConn, long aUuid);
        DbCommand GetInsertCommand(DbConnection aConn);
        DbCommand GetReplaceCommand(DbConnection aConn);
        DbCommand GetSelectCommand(DbConnection aConn, List<SqlWhere> aWhere, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns);
        DbCommand GetUpdateCommand(DbConnection aConn, List<SqlWhere> aWhere, params string[] aColumns);
        DbCommand GetUpdateCommand(DbConnection aConn, long aUuid, params string[] aColumns);
        long GetMax(DbConnection aConn, string aColumn);
        SqlWhere GetWhereEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue);
        SqlWhere GetWhereNotEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue);
        SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, long aLeft, long aRight);
        SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, string aLeft, string aRight);
        SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, int aLeft, int aRight);
        SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, double aLeft, double aRight);
        SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, DateTime aLeft, DateTime aRight);
        SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue);
        SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue);
        SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue);
        SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue);
        SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue);
        SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue);
        SqlWhere GetWhereCustom(ESqlConnectionSign aConnectionSign, string aTag);
        SqlWhere GetWhereLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue);
        SqlWhere GetWhereNotExists(ESqlConnectionSign aConnectionSign, string aColumnName, string aTag);
        SqlWhere GetWhereNotLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue);
        SqlSort GetSort(string aColumnName, ESqlOrder aOrder);
        SqlGroup GetGroup(string aColumnName);
        SqlColumn[] GetColumns(params string[] aColumnName);
        void SetParameter(DbCommand aComm, TModel aData);
        void SetParameter(DbCommand aComm, TModel aModel, params string[] aColumns);
    }
}
