namespace Editor.Domain.EditorDB
{
    /// <summary>
    /// The database table 'SENIOR_GOLDEN'.
    /// </summary>
    public static class JW_SeniorGolden
    {
        public static readonly string TableName = "SENIOR_GOLDEN";
    }
}
