namespace Report.Bll.ReportDownload
{
    /// <summary>
    /// The field delimiters of the downloaded report files.
    /// </summary>
    public static class EnumDescription
    {
        /// <summary>
        /// The plan report: comma-separated.
        /// </summary>
        public const string Plan = ",";
    }
}
