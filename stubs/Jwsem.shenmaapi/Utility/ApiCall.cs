// Stand-in for the ads-platform API client (Jwsem.shenmaapi): sends one call to the in-process
// ads platform under the header's credentials and turns its answer or refusal into an ApiResult.
using System;
using AdsPlatform;
using Jwsem.shenmaapi.Protocol.Api;

namespace Jwsem.shenmaapi.Utility
{
    internal static class ApiCall
    {
        internal static ApiResult<T> Run<T>(ApiHeader aHeader, Func<PlatformAccount, T> aCall)
        {
            try
            {
                PlatformAccount account = Platform.Login(aHeader?.username, aHeader?.password, aHeader?.token);
                return new ApiResult<T> { status = ResultStatus.Success, header = new ResHeader(), body = aCall(account) };
            }
            catch (PlatformException ex)
            {
                var header = new ResHeader();
                header.Failures.Add(new Failure { code = ex.Code, message = ex.Message });
                return new ApiResult<T> { status = ResultStatus.Failure, header = header };
            }
        }
    }
}
