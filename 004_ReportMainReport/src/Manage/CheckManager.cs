using Jwsem.MainSDK;

namespace Report.MainReport.Manage
{
    /// <summary>
    /// Checks made before a job starts.
    /// </summary>
    public static class CheckManager
    {
        /// <summary>
        /// Whether the host's user is signed in.
        /// </summary>
        public static bool GeneralCheck()
        {
            return SdkManager.IsLogin();
        }
    }
}
