namespace Report.Model.ReportDB.TableColumn
{
    /// <summary>
    /// Column names for the ReportDay table, one stored time per report type.
    /// </summary>
    public class EReportDay
    {
        public const string RType = "RType";
        public const string RDateTime = "RDateTime";
    }
}
