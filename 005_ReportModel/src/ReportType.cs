using Pro.Common;


namespace Report.Model
{
    /// <summary>
    /// 报告类型
    /// </summary>
    public enum ReportType
    {
        /// <summary>
        /// None is 0 with no label. The numbers 1 to 10 are stored values, so existing members keep
        /// them when new ones are added.
        /// </summary>
        None = 0,
        /// <summary>
        /// 账户报告
        /// </summary>
        [AttachBinderData("账户报告")]
        DataReport_Account = 1,
        /// <summary>
        /// 计划报告
        /// </summary>
        [AttachBinderData("计划报告")]
        DataReport_Plan = 2,
        /// <summary>
        /// 推广组报告
        /// </summary>
        [AttachBinderData("推广组报告")]
        DataReport_Group = 3,
        /// <summary>
        /// 关键词报告
        /// </summary>
        [AttachBinderData("关键词报告")]
        DataReport_Keyword = 4,
        /// <summary>
        /// 创意报告
        /// </summary>
        [AttachBinderData("创意报告")]
        DataReport_Idea = 5,
        /// <summary>
        /// 地域报告
        /// </summary>
        [AttachBinderData("地域报告")]
        DataReport_Region = 6,
        /// <summary>
        /// 搜索词报告
        /// </summary>
        [AttachBinderData("搜索词报告")]
        DataReport_Queryword = 7,
        /// <summary>
        /// 无效点击报告
        /// </summary>
        [AttachBinderData("无效点击报告")]
        DataReport_InvalidClick = 8,

        /// <summary>
        /// 撞线报告
        /// </summary>
        [AttachBinderData("撞线报告")]
        DataReport_Hitline = 9,

        /// <summary>
        /// 质量度报告
        /// </summary>
        [AttachBinderData("质量度报告")]
        DataReport_Quality = 10,

        /// <summary>
        /// 账户分析报告
        /// </summary>
        [AttachBinderData("账户分析报告")]
        DataOptimizeReport = 11
    }
}
