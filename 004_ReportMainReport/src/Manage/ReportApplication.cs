namespace Report.MainReport.Manage
{
    /// <summary>
    /// How the program runs: a normal run is neither a test nor a debug run.
    /// </summary>
    public class ReportApplication
    {
        public static ReportApplication Instance { get; } = new ReportApplication();

        public bool Test { get; set; }

        public bool NotTest { get { return !Test; } }

        public bool NotDebug { get; set; } = true;
    }
}
