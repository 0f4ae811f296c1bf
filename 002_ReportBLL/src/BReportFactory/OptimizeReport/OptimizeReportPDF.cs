/*
 * Builds the optimization report as a PDF for one task. It checks for cancellation, loads the
 * report data for the task's account, and writes each section's title and rows as lines of text,
 * starting a new page when one fills. The file is saved under the task's uuid in the report
 * folder. Success or failure comes back as an ActionResult, and aSavePath is set only once the
 * file is saved; an exception is logged and its message returned.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;

using Pro.Common;
using Report.Model;
using Report.Model.Common;
using Report.Bll.BCommons;


namespace Report.Bll.BReportFactory.OptimizeReport
{
    /// <summary>
    /// 优化前后对比pdf: the parts of the report one after the other on A4 pages. Text of ASCII only is written
    /// WinAnsi-encoded (readable in the page content), other text (Chinese) Unicode-encoded; both in SimHei
    /// where the system has it, otherwise in PdfSharpCore's fallback among the system fonts.
    /// </summary>
    public class OptimizeReportPDF
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ActionResult CreateReportWork(TaskMate aTaskMate, OptimizeReportConfig aReportInfo, out string aSavePath, TaskCommand aComm)
        {
            aSavePath = string.Empty;
            // The account id is the key of the SQLite data the helper reads.
            DBKey aDBKey = new DBKey();
            aDBKey.Key = aTaskMate.TaskAccountID.ToString();
            aDBKey.DBType = Report.Model.CommEnum.EDBType.SQLite;
            //任务取消？
            if (aTaskMate.TaskCancel)
            {
                // A task cancelled before any work returns at once; the check is made again after
                // the data load.
                return new ActionResult { Status = ResultStatus.Fail, ErrorMessage = "*Cancel*" };
            }
            try
            {
                //取数据
                OptimizeReportData aData = null;
                if (!OptimizeReportHelper.GetReportData(aDBKey, aReportInfo, out aData, aComm))
                {
                    return new ActionResult { Status = ResultStatus.Fail, ErrorMessage = "*取数失败*" };
                }
                //任务取消？
                if (aTaskMate.TaskCancel)
                {
                    return new ActionResult { Status = ResultStatus.Fail, ErrorMessage = "*Cancel*" };
                }

                XFont aAnsiFont = new XFont("SimHei", 10, XFontStyle.Regular, new XPdfFontOptions(PdfFontEncoding.WinAnsi));
                XFont aUnicodeFont = new XFont("SimHei", 10, XFontStyle.Regular, new XPdfFontOptions(PdfFontEncoding.Unicode));
                using (PdfDocument aDoc = new PdfDocument())
                {
                    XGraphics aGraphics = null;
                    // Starting at double.MaxValue makes the first row open the first page.
                    double y = double.MaxValue;
                    //每部分：标题行 + 数据行，一行一行往下排，页满换页
                    foreach (var aSection in OptimizeReportHelper.GetReportSections(aData, aReportInfo))
                    {
                        // The title goes in as a one-cell row ahead of the data rows, so it sits
                        // in column 0 and counts toward the page.
                        foreach (string[] aRow in aSection.Rows.Prepend(new[] { aSection.Title }))
                        {
                            // Rows sit 16 points apart from 40. The rows at 40, 56, … 792 fit, and
                            // the next at 808 starts a page, so a page holds 48 rows, fewer where
                            // section gaps fall.
                            if (y > 800)
                            {
                                aGraphics?.Dispose();
                                aGraphics = XGraphics.FromPdfPage(aDoc.AddPage());
                                y = 40;
                            }
                            for (int i = 0; i < aRow.Length; i++)
                            {
                                if (!string.IsNullOrEmpty(aRow[i]))
                                {
                                    // Columns sit 88 points apart from x = 40, so the fourth cell
                                    // starts at 304. An all-ASCII cell takes the WinAnsi font, and
                                    // any other cell the Unicode one.
                                    aGraphics.DrawString(aRow[i], aRow[i].All(c => c < 128) ? aAnsiFont : aUnicodeFont, XBrushes.Black, 40 + i * 88, y);
                                }
                            }
                            y += 16;
                        }
                        // A 12-point gap separates sections.
                        y += 12;
                    }
                    aGraphics?.Dispose();

                    string aFile = Path.Combine(BGlobalConfig.ReportFileFolder, aTaskMate.TaskUuid + "." + Report.Model.FileExtension.PDF.GetAttachBinderData());
                    Directory.CreateDirectory(BGlobalConfig.ReportFileFolder);
                    aDoc.Save(aFile);
                    aSavePath = aFile;
                }
                return new ActionResult { Status = ResultStatus.Success, ErrorMessage = "" };
            }
            catch (Exception ex)
            {
                Report.Bll.Log.BllLog.Bll.Print.Error(ex);
                return new ActionResult { Status = ResultStatus.Fail, ErrorMessage = ex.Message };
            }
        }
    }
}
