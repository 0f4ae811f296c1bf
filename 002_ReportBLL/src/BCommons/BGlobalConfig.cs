using System;
using System.IO;
using Jwsem.MainSDK.Models;

namespace Report.Bll.BCommons
{
    /// <summary>
    /// Settings of the business part. Public static fields, so the program start (from the host) or a
    /// test can set them before use.
    /// </summary>
    public class BGlobalConfig
    {
        /// <summary>
        /// 账户优化报告(.xls)模板: copied next to the program from Template/.
        /// </summary>
        public static string OptimizeNoCompeteSuggestReportExcel = Path.Combine(AppContext.BaseDirectory, "Template", "OptimizeNoCompeteSuggestReport.xls");

        /// <summary>
        /// 账户优化报告(.pptx)模板: the slide master and layout the report's slides use; copied next to the program from Template/.
        /// </summary>
        public static string OptimizeNoCompeteSuggestReportPPT = Path.Combine(AppContext.BaseDirectory, "Template", "OptimizeNoCompeteSuggestReport.pptx");

        /// <summary>
        /// 报告文件目录: the report files made from the templates.
        /// </summary>
        public static string ReportFileFolder = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Report", "ReportFile");

        /// <summary>
        /// 报告权限: the host's report permission bundle; null until the program start sets it.
        /// </summary>
        public static ResPermissions ReportPermission;
    }
}
