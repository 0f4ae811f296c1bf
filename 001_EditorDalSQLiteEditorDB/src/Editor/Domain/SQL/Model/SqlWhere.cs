namespace Editor.Domain.SQL.Model
{
    /// <summary>
    /// One condition: the column equals the value.
    /// </summary>
    public class SqlWhere
    {
        public string ColumnName { get; set; }

        public object Value { get; set; }
    }
}
