namespace Report.MainReport.CustomControls.CenterGrid
{
    /// <summary>
    /// One task of a LIFOTaskTimer: its parameter, and whether a newer task has replaced it.
    /// </summary>
    public class LIFOTaskState
    {
        public LIFOTaskState(object taskParam)
        {
            TaskParam = taskParam;
        }

        public object TaskParam { get; private set; }

        public bool TaskCancel { get; set; }
    }
}
