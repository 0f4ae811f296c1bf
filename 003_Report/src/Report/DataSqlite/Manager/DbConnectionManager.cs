using Report.Model.Common;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;

namespace Report.DataSqlite.Manager
{
    /// <summary>
    /// Hands out one open connection per database file, shared by every caller of that account. The
    /// first time a file is opened the schema (Schema.sql) is applied; it only creates what is missing.
    /// </summary>
    public class DbConnectionManager
    {
        private readonly Dictionary<string, SQLiteConnection> mConns = new Dictionary<string, SQLiteConnection>();

        public DbConnection GetConn(DBKey aKey)
        {
            string lPath = DBFileManager.GetDatabasePath(aKey);
            lock (mConns)
            {
                if (!mConns.TryGetValue(lPath, out SQLiteConnection lConn))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(lPath));
                    lConn = new SQLiteConnection("Data Source=" + lPath);
                    lConn.Open();
                    using (StreamReader lSchema = new StreamReader(typeof(DbConnectionManager).Assembly.GetManifestResourceStream("Report.DataSqlite.Schema.sql")))
                    using (SQLiteCommand lComm = new SQLiteCommand(lSchema.ReadToEnd(), lConn))
                    {
                        lComm.ExecuteNonQuery();
                    }
                    mConns[lPath] = lConn;
                }
                return lConn;
            }
        }
    }
}
