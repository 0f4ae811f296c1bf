namespace Editor.Domain.EditorDB
{
    /// <summary>
    /// The database table 'SENIOR_ANDROID_MULTI'.
    /// </summary>
    public static class JW_SeniorAndroidMulti
    {
        public static readonly string TableName = "SENIOR_ANDROID_MULTI";
    }
}
