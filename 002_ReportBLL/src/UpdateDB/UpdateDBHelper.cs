/*
 * Brings the local report databases of a set of accounts up to the newest version registered in
 * UpdateVersion. Each account yields one key per database type, and the keys are processed in
 * parallel, each under the writer side of the database lock for that key. For each key, a missing
 * database file is skipped and the current version is read from the DatabaseVersion table. Every
 * registered version above that one contributes its SQL, and all of it runs in a single
 * transaction. A failed upgrade makes the overall result false, while the other keys still run.
 */
using Jwsem.MainSDK.Models;
using Report.Bll.BLLManager;
using Report.Bll.Log;
using Report.DataSqlite.Manager;
using Report.Model;
using Report.Model.Common;
using Report.Model.Log;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Report.Bll.UpdateDB
{
    public class UpdateDBHelper
    {
        /// <summary>
        /// Expands every account into ten keys sharing its AccID, one per database type, so two
        /// accounts give twenty keys; a null or empty list counts as success with nothing to do.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ToUpdateDB(List<ResGetAccList> aAccountList)
        {
            try
            {
                if (aAccountList == null || aAccountList.Count == 0)
                {
                    return true;
                }
                List<DBKey> tKeyList = new List<DBKey>();
                foreach (var tItem in aAccountList)
                {
                    DBKey tAccount = new DBKey() { DBType = Model.CommEnum.EDBType.AccountRpt, Key = tItem.AccID.ToString() };
                    tKeyList.Add(tAccount);

                    DBKey tPlan = new DBKey() { DBType = Model.CommEnum.EDBType.PlanRpt, Key = tItem.AccID.ToString() };
                    tKeyList.Add(tPlan);

                    DBKey tGroup = new DBKey() { DBType = Model.CommEnum.EDBType.GroupRpt, Key = tItem.AccID.ToString() };
                    tKeyList.Add(tGroup);

                    DBKey tKeyword = new DBKey() { DBType = Model.CommEnum.EDBType.KeywordRpt, Key = tItem.AccID.ToString() };
                    tKeyList.Add(tKeyword);

                    DBKey tCreative = new DBKey() { DBType = Model.CommEnum.EDBType.IdeaRpt, Key = tItem.AccID.ToString() };
                    tKeyList.Add(tCreative);

                    DBKey tQueryword = new DBKey() { DBType = Model.CommEnum.EDBType.QuerywordRpt, Key = tItem.AccID.ToString() };
                    tKeyList.Add(tQueryword);

                    DBKey tRegion = new DBKey() { DBType = Model.CommEnum.EDBType.RegionRpt, Key = tItem.AccID.ToString() };
                    tKeyList.Add(tRegion);

                    DBKey tClient = new DBKey() { DBType = Model.CommEnum.EDBType.ReportClient, Key = tItem.AccID.ToString() };
                    tKeyList.Add(tClient);

                    DBKey tInvalidate = new DBKey() { DBType = Model.CommEnum.EDBType.InvalidClickRpt, Key = tItem.AccID.ToString() };
                    tKeyList.Add(tInvalidate);

                    DBKey tCity = new DBKey() { DBType = Model.CommEnum.EDBType.CityRpt, Key = tItem.AccID.ToString() };
                    tKeyList.Add(tCity);
                }

                return ToUpdateDB(tKeyList);
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ToUpdateDB(List<DBKey> aKeyList)
        {
            try
            {
                bool updateResult = true;
                // No keys means nothing to upgrade, which counts as success rather than failure.
                if (aKeyList == null || aKeyList.Count == 0)
                {
                    return true;
                }
                // Each database is upgraded on its own thread; the keys of one account share its
                // connection, so each upgrade holds that file's writer lock.
                Parallel.ForEach(aKeyList, taskKey =>
                {
                    // Acquired before the version is read and released in finally, so the lock is
                    // given back whether the upgrade succeeds or throws.
                    BLLFactory.DBManager.DBLock.AcquireWriter(taskKey);
                    try
                    {
                        if (!ExecuteUpdateDB(taskKey))
                        {
                            // Only ever set to false, so concurrent iterations writing it cannot
                            // turn a failure back into success.
                            updateResult = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        Report.Bll.Log.BllLog.Bll.Print.Error(ex);
                    }
                    finally
                    {
                        BLLFactory.DBManager.DBLock.ReleaseWriter(taskKey);
                    }
                });
                return updateResult;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ExecuteUpdateDB(DBKey aDBKey)
        {
            try
            {
                //为0则会生成数据库。故过滤.
                string DBFilePath = DBFileManager.GetDatabasePath(aDBKey);
                // Returning true means an absent file does not make ToUpdateDB report failure.
                if (string.IsNullOrEmpty(DBFilePath) || !File.Exists(DBFilePath))
                {
                    return true;
                }
                string tCurrentVersion = GetDatabaseVersion(aDBKey);
                List<IUpdateCommand> tSqlCommandList = new List<IUpdateCommand>();
                Dictionary<string, IUpdateCommand> tVersionList = GetVersionList(aDBKey);
                foreach (var tVersion in tVersionList)
                {
                    if (UpdateDBHelper.CompareVersion(tVersion.Key, tCurrentVersion) > 0)
                    {
                        tSqlCommandList.Add(tVersion.Value);
                    }
                }
                // Nothing newer means the database is current, and no transaction is opened.
                if (tSqlCommandList.Count == 0)
                {
                    return true;
                }
                return Update(aDBKey, tSqlCommandList);
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return false;
            }

        }

        /// <summary>
        /// Runs every statement of every pending command, in the order collected, inside one
        /// transaction on the key's connection. The first statement that throws rolls the
        /// transaction back, and false is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool Update(DBKey aDBKey, List<IUpdateCommand> aCommandList)
        {
            var tConn = BLLFactory.DBManager.DbCon.GetConn(aDBKey);
            // The transaction is opened on the shared connection for this key, under its writer
            // lock. Other users of that connection during the upgrade fall inside it.
            DbTransaction tTransaction = tConn.BeginTransaction();
            try
            {
                using DbCommand tDbCommand = tConn.CreateCommand();
                tDbCommand.Connection = tConn;
                foreach (var item in aCommandList)
                {
                    List<string> tCommandList = item.GetCommand();
                    // A command that returned null or an empty list adds no statements but does
                    // not fail the upgrade.
                    if (tCommandList != null && tCommandList.Count > 0)
                    {
                        foreach (var tSql in tCommandList)
                        {
                            tDbCommand.CommandText = tSql;
                            tDbCommand.ExecuteNonQuery();
                        }
                    }
                }
                tTransaction.Commit();
                return true;
            }
            catch (Exception ex)
            {
                tTransaction.Rollback();
                BllLog.Bll.Print.Error(ex);
                return false;
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetDatabaseVersion(DBKey aDBkey)
        {
            try
            {
                using DbCommand tDbCommand = BLLFactory.DBManager.DbCon.GetConn(aDBkey).CreateCommand();
                tDbCommand.CommandText = "select max(Version) from DatabaseVersion";
                object tVersion = tDbCommand.ExecuteScalar();
                if (tVersion == null || string.IsNullOrEmpty(tVersion.ToString()))
                {
                    BllLog.Bll.Print.Error(aDBkey.ToString() + "车犊杈闯忙枚姆鸥熙");
                    return "0.0.0.0";
                }
                return tVersion.ToString();
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return "0.0.0.0";
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int CompareVersion(string aVersion1, string aVersion2)
        {
            if (string.IsNullOrEmpty(aVersion1) || string.IsNullOrEmpty(aVersion2))
            {
                return 0;
            }
            Version tFirstVersion = new Version(aVersion1);
            Version tSecondVersion = new Version(aVersion2);
            return tFirstVersion.CompareTo(tSecondVersion);
        }

        /// <summary>
        /// Maps the key's database type to its version table in UpdateVersion. Types without a
        /// case, CityRpt among the keys built above, fall to the default, so ExecuteUpdateDB finds
        /// nothing newer and reports success without changes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Dictionary<string, IUpdateCommand> GetVersionList(DBKey aDBKey)
        {
            if (aDBKey == null)
            {
                throw new Exception("输入的数据库参数错误");
            }
            switch (aDBKey.GetDBType())
            {
                case Model.CommEnum.EDBType.AccountRpt:
                    {
                        return UpdateVersion.Version_AccountReport;
                    }
                case Model.CommEnum.EDBType.PlanRpt:
                    {
                        return UpdateVersion.Version_PlanReport;
                    }
                case Model.CommEnum.EDBType.KeywordRpt:
                    {
                        return UpdateVersion.Version_KeywordReport;
                    }
                case Model.CommEnum.EDBType.QuerywordRpt:
                    {
                        return UpdateVersion.Version_QuerywordReport;
                    }
                case Model.CommEnum.EDBType.GroupRpt:
                    {
                        return UpdateVersion.Version_GroupReport;
                    }
                case Model.CommEnum.EDBType.IdeaRpt:
                    {
                        return UpdateVersion.Version_CreativeReport;
                    }
                case Model.CommEnum.EDBType.InvalidClickRpt:
                    {
                        return UpdateVersion.Version_InvalidateReport;
                    }
                case Model.CommEnum.EDBType.RegionRpt:
                    {
                        return UpdateVersion.Version_RegionReport;
                    }
                case Model.CommEnum.EDBType.ReportClient:
                    {
                        return UpdateVersion.Version_ReportClient;
                    }
                default:
                    {
                        // A new empty dictionary each call, so no default list is shared between
                        // callers.
                        return new Dictionary<string, IUpdateCommand>();
                    }
            }
        }

    }
}
