namespace Report.Model.Config
{
    /// <summary>
    /// What the current licence allows in the report screens. Everything starts false (not allowed);
    /// the caller sets what the host's report permission grants.
    /// </summary>
    public class PermissionConfig
    {
        public bool IsShowManage { get; set; }

        public bool IsShowReportView { get; set; }

        public bool IsBaseReport { get; set; }

        public bool IsMinValiable { get; set; }

        public bool IsShowWeek { get; set; }

        public bool IsShowMonth { get; set; }

        public bool IsShowCustom { get; set; }

        public bool IsShowPPT { get; set; }

        public bool IsShowPDF { get; set; }

        public bool IsShowExcel { get; set; }
    }
}
