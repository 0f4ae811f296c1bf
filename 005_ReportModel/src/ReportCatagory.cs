using Pro.Common;

namespace Report.Model
{
    /// <summary>
    /// 报告分类
    /// </summary>
    public enum ReportCatagory
    {
        /// <summary>
        /// 未知
        /// </summary>
        None = 0,
        /// <summary>
        /// 账户优化类报告
        /// </summary>
        [AttachBinderData("账户分析报告")]
        Optimize_Account = 1,
        /// <summary>
        /// 数据分析报告类
        /// </summary>
        [AttachBinderData("基础数据报告")]
        DataReport_Account = 2,

        /// <summary>
        /// 地域报告
        /// </summary>
        [AttachBinderData("地域报告")]
        RegionReport_Account = 3,
    }
}
