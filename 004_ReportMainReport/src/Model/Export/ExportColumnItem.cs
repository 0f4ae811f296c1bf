namespace Report.MainReport.Model.Export
{
    /// <summary>
    /// One export column: its name in the exported file and its title text.
    /// </summary>
    public class ExportColumnItem
    {
        public string Column { get; set; }

        public string Title { get; set; }
    }
}
