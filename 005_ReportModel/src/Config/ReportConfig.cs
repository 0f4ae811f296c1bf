using System;
using System.IO;

namespace Report.Model.Config
{
    /// <summary>
    /// Folder settings of the report part. Public static fields, so a host or a test can point them
    /// elsewhere before use.
    /// </summary>
    public class ReportConfig
    {
        /// <summary>
        /// 报告下载目录: downloaded report files go into a dated subfolder of it.
        /// </summary>
        public static string DownloadReportPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Report", "DownloadReport");

        /// <summary>
        /// 报告数据目录: one SQLite database file per account key.
        /// </summary>
        public static string ReportDataPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Report", "Data");
    }
}
