namespace Report.MainReport.CustomControls.CenterGrid
{
    /// <summary>
    /// One row's entry in a grid's index. Only the helpers' (empty) ToBindingDataAddDelete names it.
    /// </summary>
    public class DataGridIndexData
    {
    }
}
