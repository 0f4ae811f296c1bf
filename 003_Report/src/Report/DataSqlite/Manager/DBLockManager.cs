using Report.Model.Common;
using System.Collections.Concurrent;
using System.Threading;

namespace Report.DataSqlite.Manager
{
    /// <summary>One reader/writer lock per database file; a writer holds it on its own thread until released.</summary>
    public class DBLockManager
    {
        private readonly ConcurrentDictionary<string, ReaderWriterLockSlim> mLocks = new ConcurrentDictionary<string, ReaderWriterLockSlim>();

        public void AcquireWriter(DBKey aKey)
        {
            GetLock(aKey).EnterWriteLock();
        }

        public void ReleaseWriter(DBKey aKey)
        {
            GetLock(aKey).ExitWriteLock();
        }

        private ReaderWriterLockSlim GetLock(DBKey aKey)
        {
            return mLocks.GetOrAdd(DBFileManager.GetDatabasePath(aKey), p => new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion));
        }
    }
}
