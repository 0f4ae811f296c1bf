// Stand-in for the ads-platform API client (Jwsem.shenmaapi): the report service (request a report,
// ask its task's state, fetch the finished file).
using AdsPlatform;
using Jwsem.shenmaapi.Model;
using Jwsem.shenmaapi.Utility;

namespace Jwsem.shenmaapi.Api
{
    public class ReportingService
    {
        ApiHeader header;

        public ReportingService(ApiHeader aHeader)
        {
            header = aHeader;
        }

        public ApiResult<GetReportResponse> getReport(ReportRequestType aRequest)
        {
            return ApiCall.Run(header, a => new GetReportResponse
            {
                taskId = Platform.CreateReport(a, aRequest.reportType, aRequest.unitOfTime, aRequest.startDate, aRequest.endDate, aRequest.creativeStyle)
            });
        }

        public ApiResult<getTaskStateResponse> getTaskState(long aTaskId)
        {
            return ApiCall.Run(header, a => new getTaskStateResponse { fileId = Platform.GetTaskFile(a, aTaskId), status = EnumTaskStatus.done.ToString() });
        }

        /// <summary>The report file's bytes: UTF-8 delimited text. A file is handed out once.</summary>
        public ApiResult<byte[]> download(long aFileId)
        {
            return ApiCall.Run(header, a => Platform.ReadFile(a, aFileId));
        }
    }
}
