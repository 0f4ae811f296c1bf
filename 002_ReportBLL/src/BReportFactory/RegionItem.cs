namespace Report.Bll.BReportFactory
{
    /// <summary>
    /// One region of the platform's region list: its code, name and level (1 province, 2 city).
    /// </summary>
    public class RegionItem
    {
        public long areacode { get; set; }

        public string areaname { get; set; }

        public int arealevel { get; set; }
    }
}
