using System;
using System.IO;
using Report.Bll.Log;

namespace Report.Bll.BCommons
{
    /// <summary>
    /// Report files: the copy of a template to fill, and the figures as the reports print them.
    /// </summary>
    public static partial class BCommon
    {
        /// <summary>
        /// Copies the template into the report file folder as aFileName.aExtension (replacing an older
        /// file of that name); false when it cannot.
        /// </summary>
        public static bool InitReportFile(string aTemplatePath, string aFileName, string aExtension, out string aReportFile)
        {
            aReportFile = Path.Combine(BGlobalConfig.ReportFileFolder, aFileName + "." + aExtension);
            try
            {
                Directory.CreateDirectory(BGlobalConfig.ReportFileFolder);
                File.Copy(aTemplatePath, aReportFile, true);
                return true;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return false;
            }
        }

        public static double GetDoubleValue(double aValue, int aDigits)
        {
            return Math.Round(aValue, aDigits);
        }

        public static string GetDoubleString(double aValue, int aDigits)
        {
            return Math.Round(aValue, aDigits).ToString("F" + aDigits);
        }

        /// <summary>
        /// A fraction as a percentage: 0.1234 gives "12.34%".
        /// </summary>
        public static string GetRatioString(double aFraction)
        {
            return (aFraction * 100).ToString("F2") + "%";
        }

        /// <summary>
        /// A change against the earlier period with its direction: 0.2 gives "↑20.00%", -0.05 "↓5.00%".
        /// </summary>
        public static string GetRelativeCircleString(double aChange)
        {
            return (aChange > 0 ? "↑" : aChange < 0 ? "↓" : "") + GetRatioString(Math.Abs(aChange));
        }
    }
}
