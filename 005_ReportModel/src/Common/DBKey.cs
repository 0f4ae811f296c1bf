using System;
using Report.Model.CommEnum;

namespace Report.Model.Common
{
    /// <summary>
    /// Names one local database: the kind of data and the account key. Two keys are equal when both
    /// parts are equal, so a key can index dictionaries (connections, locks, caches).
    /// </summary>
    public class DBKey
    {
        public EDBType DBType { get; set; }

        public string Key { get; set; }

        public EDBType GetDBType()
        {
            return DBType;
        }

        public override bool Equals(object obj)
        {
            DBKey other = obj as DBKey;
            return other != null && other.DBType == DBType && other.Key == Key;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(DBType, Key);
        }

        public override string ToString()
        {
            return DBType + ":" + Key;
        }
    }
}
