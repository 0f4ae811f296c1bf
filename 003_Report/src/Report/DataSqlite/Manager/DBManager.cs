namespace Report.DataSqlite.Manager
{
    /// <summary>The shared connections and the reader/writer locks of the account databases.</summary>
    public class DBManager
    {
        public DbConnectionManager DbCon { get; } = new DbConnectionManager();

        public DBLockManager DBLock { get; } = new DBLockManager();
    }
}
