/*
 * Selects whether a query returns report rows or only their count.
 */
namespace Report.Model
{
    /// <summary>
    /// 相对于rds数据源报告的返回结果是报告还是报告条数
    /// </summary>
    public enum ReportOrCount
    {
        Report,
        ReportCount
    }
}
