/*
 * Gives the program one shared log4net logger named "Report.MainReport", reached as
 * ReportLog.Report.Print.
 */
using log4net;

namespace Report.MainReport.Log
{
    /// <summary>
    /// The program's logger.
    /// </summary>
    public static class ReportLog
    {
        public static class Report
        {
            public static readonly ILog Print = LogManager.GetLogger("Report.MainReport");
        }
    }
}
