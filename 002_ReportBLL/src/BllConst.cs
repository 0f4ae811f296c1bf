namespace Report.Bll
{
    public static class BllConst
    {
        /// <summary>
        /// When set, MinAccountReportManage.SaveAccountSum stores nothing.
        /// </summary>
        public static bool IsFreeze;
    }
}
