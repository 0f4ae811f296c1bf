using Pro.Common;
using Report.DataInterface.ReportDB.Basic;
using Report.DataSqlite.Base;
using Report.Model.ReportDB;
using Report.Model.ReportDB.TableColumn;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using SqlQueryBuilding;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Text;

namespace Report.DataSqlite.ReportDB.Base
{
    /// <summary>账户报表: one row per account and day.</summary>
    public class DAccountRpt : DBasicTable<MAccountRpt>, IAccountRpt
    {
        public DAccountRpt() : base(MAccountRpt.TableName, "ID", new Dictionary<string, Func<MAccountRpt, object>>
        {
            { EAccountRpt.AccountID, m => m.GetAccountID() },
            { EAccountRpt.AccountName, m => m.GetAccountName() },
            { EAccountRpt.RDate, m => m.GetRDate() },
            { EAccountRpt.RCost, m => m.GetRCost() },
            { EAccountRpt.RImpression, m => m.GetRImpression() },
            { EAccountRpt.RClick, m => m.GetRClick() },
            { EAccountRpt.RCpc, m => m.GetRCpc() },
            { EAccountRpt.RCtr, m => m.GetRCtr() },
        })
        {
        }

        /// <summary>
        /// Totals of each account over the days: one row per account with the table's columns, its
        /// summed cost, impressions and clicks, their CPC and CTR, and the ID, name and date of its
        /// latest row.
        /// </summary>
        public DbCommand GetSelectAllCommand(DbConnection aConn, DateTime aStartDate, DateTime aEndDate, List<SqlWhere> aWhere, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            StringBuilder lSum = new StringBuilder("SELECT MAX(ID) AS ID, AccountID, AccountName, RDate, SUM(RCost) AS RCost, SUM(RImpression) AS RImpression, SUM(RClick) AS RClick, "
                + "SUM(RCost) / SUM(RClick) AS RCpc, SUM(RClick) * " + MyTools.CtrMultiples + " / SUM(RImpression) AS RCtr FROM " + mTableName);
            List<SQLiteParameter> lParams = new List<SQLiteParameter>();
            SqlClauseBuilder.AppendWhere(lSum, InRange(aStartDate, aEndDate, aWhere), lParams);
            lSum.Append(" GROUP BY " + EAccountRpt.AccountID);
            return Command(aConn, new StringBuilder("SELECT " + Columns(aColumns) + " FROM (" + lSum + ") AS " + mTableName), null, null, aSorts, lParams.ToArray());
        }

        /// <summary>
        /// The rows of the days (those whose ID is in IDs when given). A row is one account's day, so
        /// its own figures are that day's totals.
        /// </summary>
        public DbCommand GetSelectSingleCommand(DbConnection aConn, DateTime aStartDate, DateTime aEndDate, List<long> IDs, List<SqlWhere> aWhere, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            List<SqlWhere> lWhere = InRange(aStartDate, aEndDate, aWhere);
            if (IDs != null && IDs.Count > 0)
            {
                lWhere.Add(GetWhereContain(ESqlConnectionSign.And, "ID", IDs));
            }
            return GetSelectCommand(aConn, lWhere, aSorts, aGroups, aColumns);
        }

        private List<SqlWhere> InRange(DateTime aStartDate, DateTime aEndDate, List<SqlWhere> aWhere)
        {
            List<SqlWhere> lWhere = new List<SqlWhere> { GetWhereBetweenAnd(ESqlConnectionSign.And, EAccountRpt.RDate, aStartDate, aEndDate) };
            lWhere.AddRange(aWhere ?? new List<SqlWhere>());
            return lWhere;
        }
    }
}
