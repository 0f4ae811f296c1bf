/*
 * Filter for report listings: All (0) means no restriction, while 1 and 2 pick optimization or
 * basic data reports.
 */
using Pro.Common;

namespace Report.Model
{
    public enum ReportTypeSearch
    {
        [AttachBinderData("不限")]
        All = 0,
        /// <summary>
        /// 账户优化报告
        /// </summary>
        [AttachBinderData("账户优化报告")]
        OptimizeReport = 1,

        /// <summary>
        /// 基础数据报告
        /// </summary>
        [AttachBinderData("基础数据报告")]
        DataReport = 2
    }
}
