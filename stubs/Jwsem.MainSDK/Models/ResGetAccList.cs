// Stand-in for the host program's SDK (Jwsem.MainSDK): one account of the host's account list.
namespace Jwsem.MainSDK.Models
{
    public class ResGetAccList
    {
        public long AccID { get; set; }
        /// <summary>Login name.</summary>
        public string LName { get; set; }
        public string AccName { get; set; }
        public ShenmaData ShenmaData { get; set; }
    }

    /// <summary>The account's ads-platform side: mode, status and API credentials (empty when the host has none).</summary>
    public class ShenmaData
    {
        /// <summary>1: automated (API) account; 0: manual.</summary>
        public int IsCloud { get; set; }
        /// <summary>The platform's account status code (EOnlineStatus).</summary>
        public int OnlineStatus { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Token { get; set; }
    }

    /// <summary>A permission bundle; Details holds the product's own permissions.</summary>
    public class ResPermissions
    {
        public object Details { get; set; }
    }
}
