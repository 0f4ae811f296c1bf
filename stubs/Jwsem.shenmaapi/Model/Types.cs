// Stand-in for the ads-platform API client (Jwsem.shenmaapi): the request and response bodies.
namespace Jwsem.shenmaapi.Model
{
    /// <summary>
    /// A report request. reportType: 2 account, 10 plan, 11 group, 14 keyword, 12 creative,
    /// 6 search term, 8 region, 9 city, 24 invalid click. unitOfTime: 5 day, 8 summed over the
    /// range, 9 minute. Dates are yyyy-MM-dd. creativeStyle (creative report): only creatives of that
    /// style. The other fields are taken and not used.
    /// </summary>
    public class ReportRequestType
    {
        public string startDate { get; set; }
        public string endDate { get; set; }
        public bool idOnly { get; set; }
        public int levelOfDetails { get; set; }
        public int reportType { get; set; }
        public int unitOfTime { get; set; }
        public int statRange { get; set; }
        public int searchQuerySource { get; set; }
        public int? creativeStyle { get; set; }
    }

    public class GetReportResponse
    {
        public long taskId { get; set; }
    }

    public enum EnumTaskStatus
    {
        done
    }

    public class getTaskStateResponse
    {
        /// <summary>An EnumTaskStatus name.</summary>
        public string status { get; set; }
        /// <summary>The finished report's file, for ReportingService.download.</summary>
        public long fileId { get; set; }
    }

    public class GetAccountInfoResponse
    {
        public AccountInfoType accountInfoType { get; set; }
    }

    public class AccountInfoType
    {
        public long? userId { get; set; }
        public string userName { get; set; }
        public double? balance { get; set; }
        public double? budget { get; set; }
        public int? userStat { get; set; }
    }
}
