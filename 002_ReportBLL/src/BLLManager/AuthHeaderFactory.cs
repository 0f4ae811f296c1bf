using Jwsem.MainSDK;
using Jwsem.MainSDK.Models;
using Jwsem.shenmaapi;
using Pro.Common;
using System.Linq;

namespace Report.Bll.BLLManager
{
    public static class AuthHeaderFactory
    {
        /// <summary>
        /// The API credentials of the host's account with this id; null when the host has none for it.
        /// </summary>
        public static ApiHeader GetAuthHeaderByID(long aAccountID)
        {
            ResGetAccList account = SdkManager.GetAccountList().FirstOrDefault(a => a.AccID == aAccountID);
            ShenmaData data = account == null ? null : account.ShenmaData;
            if (data == null || string.IsNullOrEmpty(data.UserName))
            {
                return null;
            }
            return new ApiHeader { username = data.UserName, password = data.Password, token = data.Token };
        }

        public static ApiHeader GetAuthHeaderByID(string aAccountID)
        {
            return GetAuthHeaderByID(MyConvert.ToLong(aAccountID));
        }
    }
}
