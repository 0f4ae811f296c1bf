using System;

namespace Report.Model.Common
{
    /// <summary>
    /// The choices of one base report query: account, date range, device, report kind and level.
    /// </summary>
    public class BaseReportFileFilter
    {
        public long AccountId { get; set; }

        public string AccountName { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        /// <summary>
        /// True to keep one row per day instead of one total over the range.
        /// </summary>
        public bool IsSingleDay { get; set; }

        public DeviceType DeviceType { get; set; }

        public ReportMold ReportMold { get; set; }

        public BaseReportLevel ReportLevel { get; set; }

        public TemplateMold templateMold { get; set; }
    }
}
