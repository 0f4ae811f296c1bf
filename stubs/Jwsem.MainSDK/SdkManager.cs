// Stand-in for the host program's SDK (Jwsem.MainSDK): what the host hands to this module, its
// account list (the ads-platform stand-in's accounts) and its report permission bundle (unpaid).
using System.Collections.Generic;
using System.Linq;
using AdsPlatform;
using Jwsem.MainSDK.Models;
using Jwsem.MainSDK.Models.DetailPermission;

namespace Jwsem.MainSDK
{
    public enum EProductUserType
    {
    }

    public static class SdkManager
    {
        /// <summary>The host's accounts, each with its API credentials.</summary>
        public static List<ResGetAccList> GetAccountList()
        {
            return PlatformData.ReadAccounts().Select(a => new ResGetAccList
            {
                AccID = a.Id,
                LName = a.UserName,
                AccName = a.Name,
                ShenmaData = new ShenmaData { IsCloud = 1, OnlineStatus = a.Status, UserName = a.UserName, Password = a.Password, Token = a.Token },
            }).ToList();
        }

        /// <summary>Whether the host's user is signed in: yes.</summary>
        public static bool IsLogin()
        {
            return true;
        }

        /// <summary>The report permission bundle: unpaid, every permission false.</summary>
        public static ResPermissions GetReportPermission()
        {
            return new ResPermissions { Details = new PermissionShenmaReport() };
        }
    }
}
