using log4net;

namespace Report.Bll.Log
{
    /// <summary>
    /// The business part's logger.
    /// </summary>
    public static class BllLog
    {
        public static class Bll
        {
            public static readonly ILog Print = LogManager.GetLogger("Report.Bll");
        }
    }
}
