namespace Editor.Domain.EditorDB
{
    /// <summary>
    /// The database table 'SENIOR_DETAIL'.
    /// </summary>
    public static class JW_SeniorDetail
    {
        public static readonly string TableName = "SENIOR_DETAIL";
    }
}
