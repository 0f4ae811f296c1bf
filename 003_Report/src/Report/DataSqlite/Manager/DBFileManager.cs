using Report.Model.Common;
using Report.Model.Config;
using System.IO;

namespace Report.DataSqlite.Manager
{
    /// <summary>Where an account's database file lives: one file per account key, whatever the EDBType.</summary>
    public static class DBFileManager
    {
        public static string GetDatabasePath(DBKey aKey)
        {
            return Path.Combine(ReportConfig.ReportDataPath, aKey.Key + ".db");
        }
    }
}
