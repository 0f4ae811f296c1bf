using Report.Bll.BLLManager;
using Report.Bll.Log;
using Report.DataInterface.Basic;
using Report.Model.Common;
using Report.Model.SQL.Model;
using System;
using System.Collections.Generic;
using System.Data.Common;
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
        /// Sets each column of the current row through the model's Set method of the same name: a "c_"
        /// prefix and underscores are dropped (c_plan_id sets PlanID), and a uuid column is the ID.
        /// </summary>
        public static void ReaderToModel(DbDataReader aReader, object aModel)
        {
            for (int i = 0; i < aReader.FieldCount; i++)
            {
                string name = aReader.GetName(i);
                name = (name.StartsWith("c_") ? name.Substring(2) : name).Replace("_", "");
                MethodInfo set = aModel.GetType().GetMethod("Set" + (name.Equals("uuid", StringComparison.OrdinalIgnoreCase) ? "ID" : name),
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase, null, new[] { typeof(object) }, null);
                if (set != null && !aReader.IsDBNull(i))
                {
                    set.Invoke(aModel, new[] { aReader.GetValue(i) });
                }
            }
        }
    }
}
