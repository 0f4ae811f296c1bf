// Stand-in for the ads-platform API client (Jwsem.shenmaapi): the account service.
using Jwsem.shenmaapi.Model;
using Jwsem.shenmaapi.Utility;

namespace Jwsem.shenmaapi.Api
{
    public class AccountService
    {
        ApiHeader header;

        public AccountService(ApiHeader aHeader)
        {
            header = aHeader;
        }

        public ApiResult<GetAccountInfoResponse> getAccountInfo()
        {
            return ApiCall.Run(header, a => new GetAccountInfoResponse
            {
                accountInfoType = new AccountInfoType { userId = a.Id, userName = a.Name, balance = a.Balance, budget = a.Budget, userStat = a.Status }
            });
        }
    }
}
