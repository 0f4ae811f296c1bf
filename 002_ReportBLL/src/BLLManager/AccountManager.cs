using Jwsem.MainSDK.Models;
using Jwsem.shenmaapi;
using Jwsem.shenmaapi.Api;
using Pro.PlatformShenma;
using System;
using System.Collections.Generic;

namespace Report.Bll.BLLManager
{
    /// <summary>
    /// The host's accounts and their login on the ads platform.
    /// </summary>
    public static class AccountManager
    {
        /// <summary>
        /// The host's account list; the host sets it.
        /// </summary>
        public static Func<List<ResGetAccList>> D_GetAccountList;

        /// <summary>
        /// Online when the platform accepts the account's credentials, else not logged in.
        /// </summary>
        public static CheckLoginResult CheckClientLoginStatus(long aAccountID, bool aAutoLogin)
        {
            ApiHeader header = AuthHeaderFactory.GetAuthHeaderByID(aAccountID);
            bool online = header != null && new AccountService(header).getAccountInfo().status == ResultStatus.Success;
            return new CheckLoginResult { ResultType = online ? LoginResultType.SingleLoginOnline : LoginResultType.NOTLOGIN };
        }
    }
}
