using Pro.Common;
using Report.Bll.BLLManager;
using Report.Bll.Log;
using Report.DataInterface.Basic;
using Report.Model.Common;
using Report.Model.SQL.Model;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Reflection;

namespace Report.Bll
{
    /// <summary>
    /// Reading rows through a table's data-access object on the account's shared connection; the B*
    /// classes of the tables read their rows through it.
    /// </summary>
    public static class BTable
    {
        /// <summary>
        /// A table's report query: its rows over the filter's dates (those of the given keys when IDs is
        /// given), as the data-access classes' GetSelectSingleCommand/OldGetSelectCommand build it.
        /// </summary>
        public delegate DbCommand GridSelect(DbConnection aConn, BaseReportFileFilter aFilter, List<long> IDs, List<SqlWhere> aWheres, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns);

        /// <summary>
        /// The grid's index query over the filter's dates: each row's key (the column the table's query
        /// picks rows by), then the index column.
        /// </summary>
        public static DbCommand GridSelectIndexCommand(GridSelect aSelect, DBKey aKey, BaseReportFileFilter aFilter, List<SqlWhere> aWheres, List<SqlSort> aSorts, string aKeyColumn, SqlColumn aIndexColumn)
        {
            return aSelect(BLLFactory.DBManager.DbCon.GetConn(aKey), aFilter, null, aWheres, aSorts, null, new SqlColumn { ColumnName = aKeyColumn, TableName = aIndexColumn.TableName }, aIndexColumn);
        }

        /// <summary>
        /// The grid's rows of the given keys over the filter's dates, each made by aRow from its model, in
        /// the order of aUUIDs (per day a key may have several rows, one per day; over a range its rows
        /// all carry its totals, so one is shown).
        /// </summary>
        public static List<object> GridLoadData<T>(IBasic aDal, GridSelect aSelect, DBKey aKey, List<long> aUUIDs, BaseReportFileFilter aFilter, SqlColumn[] aColumns, Func<T, long> aRowKey, Func<T, object> aRow) where T : new()
        {
            List<T> list = new List<T>();
            if (aUUIDs != null && aUUIDs.Count > 0)
            {
                GetDataReader(aDal, aSelect(BLLFactory.DBManager.DbCon.GetConn(aKey), aFilter, aUUIDs, null, null, null, aColumns), aReader =>
                {
                    while (aReader.Read())
                    {
                        T model = new T();
                        ReaderToModel(aReader, model);
                        list.Add(model);
                    }
                });
            }
            return (aFilter.IsSingleDay ? list : list.DistinctBy(aRowKey)).OrderBy(m => aUUIDs.IndexOf(aRowKey(m))).Select(aRow).ToList();
        }

        /// <summary>
        /// The selected rows as models; null when the read failed.
        /// </summary>
        public static List<T> GetList<T>(IBasicTable<T> aDal, DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts, List<SqlGroup> aGroups, SqlColumn[] aColumns) where T : new()
        {
            try
            {
                List<T> list = new List<T>();
                DbCommand comm = aDal.GetSelectCommand(BLLFactory.DBManager.DbCon.GetConn(aKey), aWheres, aSorts, aGroups, aColumns);
                using (DbDataReader reader = aDal.ExecuteReader(comm))
                {
                    while (reader.Read())
                    {
                        T model = new T();
                        ReaderToModel(reader, model);
                        list.Add(model);
                    }
                }
                return list;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Inserts the rows; the number written, -1 when the write failed.
        /// </summary>
        public static int Insert<T>(IBasicTable<T> aDal, DBKey aKey, List<T> aList)
        {
            return Execute(aDal, aDal.GetInsertCommand(BLLFactory.DBManager.DbCon.GetConn(aKey)), aList, null);
        }

        /// <summary>
        /// Sets the value columns of the rows that meet the conditions, once per value row; the number
        /// of rows changed, -1 when the write failed.
        /// </summary>
        public static int Update<T>(IBasicTable<T> aDal, DBKey aKey, List<SqlWhere> aWheres, List<T> aValueList, string[] aValueColumns)
        {
            return Execute(aDal, aDal.GetUpdateCommand(BLLFactory.DBManager.DbCon.GetConn(aKey), aWheres, aValueColumns), aValueList, aValueColumns);
        }

        /// <summary>
        /// Deletes the rows that meet the conditions; the number deleted, -1 when it failed.
        /// </summary>
        public static int Delete<T>(IBasicTable<T> aDal, DBKey aKey, List<SqlWhere> aWheres)
        {
            return Execute(aDal, aDal.GetDeleteCommand(BLLFactory.DBManager.DbCon.GetConn(aKey), aWheres), new List<T> { default(T) }, new string[0]);
        }

        private static int Execute<T>(IBasicTable<T> aDal, DbCommand aComm, List<T> aList, string[] aColumns)
        {
            try
            {
                int total = 0;
                foreach (T model in aList)
                {
                    if (aColumns == null)
                    {
                        aDal.SetParameter(aComm, model);
                    }
                    else
                    {
                        aDal.SetParameter(aComm, model, aColumns);
                    }
                    total += aDal.ExecuteNonQuery(aComm);
                }
                return total;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return -1;
            }
        }

        /// <summary>
        /// Runs the command and hands its reader to the callback; the reader is closed afterwards.
        /// </summary>
        public static void GetDataReader(IBasic aDal, DbCommand aComm, IDbDataReaderCallBack aCallback)
        {
            try
            {
                using (DbDataReader reader = aDal.ExecuteReader(aComm))
                {
                    aCallback(reader);
                }
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        /// The totals over the filter's days that the plan, group and city report queries put beside a
        /// row's own figures, by the figure each one is.
        /// </summary>
        public static readonly Dictionary<string, string> Totals = new Dictionary<string, string>
        {
            { "ALLCLICK", "RClick" }, { "ALLCOST", "RCost" }, { "ALLIMPRESSION", "RImpression" },
            { "SumRClick", "RClick" }, { "SumRCost", "RCost" }, { "SumRImpression", "RImpression" },
            { "Total_Click", "RClick" }, { "Total_Cost", "RCost" }, { "Total_Impression", "RImpression" },
        };

        /// <summary>
        /// Sets each column of the current row through the model's Set method of the same name: a "c_"
        /// prefix and underscores are dropped (c_plan_id sets PlanID), and a uuid column is the ID. A row
        /// that carries its totals shows them as its clicks, cost and impressions, with its CTR and CPC
        /// from them.
        /// </summary>
        public static void ReaderToModel(DbDataReader aReader, object aModel)
        {
            Dictionary<string, double> lTotals = new Dictionary<string, double>();
            for (int i = 0; i < aReader.FieldCount; i++)
            {
                string name = aReader.GetName(i);
                if (aReader.IsDBNull(i))
                {
                    continue;
                }
                if (Totals.TryGetValue(name, out string lFigure))
                {
                    lTotals[lFigure] = Convert.ToDouble(aReader.GetValue(i));
                    continue;
                }
                name = (name.StartsWith("c_") ? name.Substring(2) : name).Replace("_", "");
                Set(aModel, name.Equals("uuid", StringComparison.OrdinalIgnoreCase) ? "ID" : name, aReader.GetValue(i));
            }
            if (lTotals.Count == 3)
            {
                foreach (KeyValuePair<string, double> lTotal in lTotals)
                {
                    Set(aModel, lTotal.Key, lTotal.Value);
                }
                Set(aModel, "RCtr", lTotals["RImpression"] == 0 ? 0 : (long)(lTotals["RClick"] / lTotals["RImpression"] * MyTools.CtrMultiples));
                Set(aModel, "RCpc", lTotals["RClick"] == 0 ? 0 : lTotals["RCost"] / lTotals["RClick"]);
            }
        }

        private static void Set(object aModel, string aName, object aValue)
        {
            aModel.GetType().GetMethod("Set" + aName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase, null, new[] { typeof(object) }, null)?.Invoke(aModel, new[] { aValue });
        }
    }
}
