// Stand-in for the ads-platform API client (Jwsem.shenmaapi): the credentials sent with each call,
// and the result every call answers with.
using Jwsem.shenmaapi.Protocol.Api;

namespace Jwsem.shenmaapi
{
    /// <summary>The account's API credentials.</summary>
    public class ApiHeader
    {
        public string username { get; set; }
        public string password { get; set; }
        public string token { get; set; }
    }

    public enum ResultStatus
    {
        Success,
        /// <summary>The platform refused the call; header.Failures says why.</summary>
        Failure,
        SystemError,
        TaskCancel
    }

    public class ApiResult<T>
    {
        public ResultStatus status { get; set; }
        public ResHeader header { get; set; }
        public T body { get; set; }
    }
}
