using Report.Model.SQL.Enum;

namespace Report.Model.SQL.Model
{
    /// <summary>
    /// One ORDER BY column and its direction.
    /// </summary>
    public class SqlSort
    {
        public string TableName { get; set; }

        public string ColumnName { get; set; }

        public ESqlOrder Order { get; set; }
    }
}
