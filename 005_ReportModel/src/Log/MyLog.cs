using log4net;

namespace Report.Model.Log
{
    /// <summary>
    /// The model part's logger.
    /// </summary>
    public static class MyLog
    {
        public static class Log
        {
            public static readonly ILog Print = LogManager.GetLogger("Report.Model");
        }
    }
}
