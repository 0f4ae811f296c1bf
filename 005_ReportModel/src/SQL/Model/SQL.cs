/*
 * Describes column and grouping references and the keyword text for hand-built SQL statements.
 * SqlGroup turns a table and column name into a backtick-quoted reference and bases both equality
 * and hashing on that text, so it can serve as a set or dictionary key.
 */
namespace Report.Model.SQL.Model
{
    public  class SqlColumn {
        string _ColumnName;
        public string ColumnName {
            get {
                return _ColumnName;
            }
            set {
                _ColumnName = value;
            }
        }
        string _TableName;
        public string TableName {
            get {
                return _TableName;
            }
            set {
                _TableName = value;
            }
        }
    }

    public class SqlGroup
    {
        string _ColumnName;
        public string ColumnName {
            get {
                return _ColumnName;
            }
            set {
                _ColumnName = value;
            }
        }
        string _TableName;
        public string TableName {
            get {
                return _TableName;
            }
            set {
                _TableName = value;
            }
        }
        /// <summary>
        /// Example: TableName "MReportDay" and ColumnName "RType" give `MReportDay`.`RType`; with
        /// no table the result is `RType`, and with no column it is empty whatever the table.
        /// </summary>
        public override string ToString() {
            if(string.IsNullOrEmpty(ColumnName)) {
                return string.Empty;
            }
            if(string.IsNullOrEmpty(TableName)) {
                return "`" + ColumnName + "`";
            }
            return "`" + TableName + "`.`" + ColumnName + "`";
        }
        /// <summary>
        /// Hashing the same text that Equals compares keeps the two consistent; a null table and an
        /// empty table both render `col` and so count as the same group.
        /// </summary>
        public override int GetHashCode() {
            return ToString().GetHashCode();
        }
        public override bool Equals(object obj) {
            // Exact type match only: a subclass instance never equals a SqlGroup. Equality is then
            // decided by comparing the quoted text.
            if(obj == null || typeof(SqlGroup) != obj.GetType()) {
                return false;
            }
            if(ToString()==obj.ToString()) {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// SELECT, DELETE FROM, INSERT INTO and REPLACE INTO carry no trailing space while the other
    /// keywords end with one, so code joining them must add the separator after those four itself.
    /// </summary>
    public class SqlKeyword
    {
        // 查询
        public static readonly string SELECT = "SELECT";
        // 删除
        public static readonly string DELETEFROM = "DELETE FROM";
        // 增加
        public static readonly string INSERTINTO = "INSERT INTO";
        // 增加并替换重复的主键,即任何地方的相同数据将被抹去
        public static readonly string REPLACEINTO = "REPLACE INTO";
        // 增加值
        public static readonly string VALUES = "VALUES ";
        // 修改
        public static readonly string UPDATE = "UPDATE ";
        // 修改设置
        public static readonly string SET = "SET ";
        // 表
        public static readonly string FROM = "FROM ";
        // 条件
        public static readonly string WHERE = "WHERE ";
        // 分组
        public static readonly string GROUPBY = "GROUP BY ";
        // 排序
        public static readonly string ORDERBY = "ORDER BY ";
        // 范围
        public static readonly string BETWEEN = "BETWEEN ";
        // 与
        public static readonly string AND = "AND ";
        // 或
        public static readonly string OR  = "OR ";
        // 范围内
        public static readonly string IN = "IN ";
    }
}
