using Jwsem.shenmaapi;
using Jwsem.shenmaapi.Api;
using Jwsem.shenmaapi.Model;
using Report.Model.Common;
using System.IO;

namespace Report.Bll.Common
{
    public static class DownloadFileHelper
    {
        /// <summary>
        /// Fetches the report file of a finished task through the platform's report service and writes
        /// its bytes (UTF-8 delimited text) to aFilePath. aFileUrl and aState are not used.
        /// </summary>
        public static ApiResult<object> Download(TaskCommand aCommand, ApiHeader aApiHeader, long aTaskId, string aFilePath, string aFileUrl, object aState)
        {
            ReportingService service = new ReportingService(aApiHeader);
            ApiResult<getTaskStateResponse> state = service.getTaskState(aTaskId);
            if (state.status != ResultStatus.Success)
            {
                return new ApiResult<object> { status = state.status, header = state.header };
            }
            ApiResult<byte[]> file = service.download(state.body.fileId);
            if (file.status == ResultStatus.Success)
            {
                File.WriteAllBytes(aFilePath, file.body);
            }
            return new ApiResult<object> { status = file.status, header = file.header };
        }
    }
}
