/*
 * Writing a row takes two steps. First get the insert, replace or update command, then fill its
 * parameters from a model with SetParameter before executing it through the IBasic methods.
 */
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace Report.DataInterface.Basic
{
    /// <summary>
    /// What every data-access class of one table offers: command builders (the caller runs them),
    /// condition, sort and group factories bound to the table, and model binding.
    /// </summary>
    public interface IBasicTable<TModel> : IBasic
    {
        DbCommand GetDeleteCommand(DbConnection aConn, List<SqlWhere> aWhere);
        /// <summary>
        /// Insert and replace carry placeholders but no values. In DBasicTable they list every
        /// mapped column, so call SetParameter(aComm, model) before executing.
        /// </summary>
        DbCommand GetInsertCommand(DbConnection aConn);
        DbCommand GetReplaceCommand(DbConnection aConn);
        DbCommand GetSelectCommand(DbConnection aConn, List<SqlWhere> aWhere, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns);
        /// <summary>
        /// aColumns names the columns to set; bind them with the SetParameter overload that takes
        /// the same names.
        /// </summary>
        DbCommand GetUpdateCommand(DbConnection aConn, List<SqlWhere> aWhere, params string[] aColumns);
        SqlWhere GetWhereEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue);
        SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, string aLeft, string aRight);
        /// <summary>
        /// In DBasicTable the left date is formatted as a date value and the right as a date-time
        /// value.
        /// </summary>
        SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, DateTime aLeft, DateTime aRight);
        SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue);
        SqlSort GetSort(string aColumnName, ESqlOrder aOrder);
        SqlGroup GetGroup(string aColumnName);
        void SetParameter(DbCommand aComm, TModel aData);
        /// <summary>
        /// Only names that have a model getter are bound; other names are passed over silently.
        /// </summary>
        void SetParameter(DbCommand aComm, TModel aModel, params string[] aColumns);
    }
}
