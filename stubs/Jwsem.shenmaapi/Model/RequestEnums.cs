// Stand-in for the ads-platform API client (Jwsem.shenmaapi): the codes of a report request's fields
// (see ReportRequestType).
namespace Jwsem.shenmaapi.Model
{
    /// <summary>levelOfDetails: the level a report's rows are given at.</summary>
    public enum ELevelOfDetails
    {
        MaxLow = 2,
        GroupLevel = 5
    }

    /// <summary>reportType</summary>
    public enum EReportType
    {
        AccountPerformanceReport = 2,
        查询词报告 = 6
    }

    /// <summary>unitOfTime: per day, or summed over the range ("history").</summary>
    public enum EUnitOfTime
    {
        Daily = 5,
        历史 = 8
    }

    /// <summary>statRange: the whole account ("promotion").</summary>
    public enum EStatRange
    {
        推广 = 2
    }

    /// <summary>statRange as the account report names it (2, as every request sends).</summary>
    public enum EReportRange
    {
        CurrentMonth = 2
    }

    /// <summary>searchQuerySource: any source.</summary>
    public enum EsearchQuerySource
    {
        任意 = 0
    }
}
