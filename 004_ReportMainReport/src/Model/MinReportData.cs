using System;
using Report.Model.Common;

namespace Report.MainReport.Model
{
    /// <summary>
    /// 一页报告刷新: the account's database and the days to download.
    /// </summary>
    public class MinReportData
    {
        public DBKey Key { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }
    }
}
