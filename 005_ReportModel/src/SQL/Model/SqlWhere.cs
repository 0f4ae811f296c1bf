using System.Collections.Generic;
using Report.Model.SQL.Enum;

namespace Report.Model.SQL.Model
{
    /// <summary>
    /// One WHERE condition: column, search kind and value, joined to the condition before it by
    /// Connection. With ValueIsColumn the value is another column's name; Tag carries SQL text for
    /// the kinds that take it; Wheres holds the conditions of a bracketed group.
    /// </summary>
    public class SqlWhere
    {
        public string TableName { get; set; }

        public string ColumnName { get; set; }

        public object Value { get; set; }

        public bool ValueIsColumn { get; set; }

        public ESqlSearchSign Search { get; set; }

        public ESqlConnectionSign Connection { get; set; }

        public string Tag { get; set; }

        public List<SqlWhere> Wheres { get; set; }
    }
}
