namespace Report.Model.Common.CreateReport
{
    /// <summary>
    /// Progress of one report creation: the current step and how far it has got.
    /// </summary>
    public class CreateReportViewModel
    {
        public DownloadReportValueStep Step { get; set; }

        public double StepCurrentValue { get; set; }

        public double StepMaxValue { get; set; }
    }
}
