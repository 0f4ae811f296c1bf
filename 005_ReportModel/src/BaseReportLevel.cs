using Pro.Common;


namespace Report.Model
{
    /// <summary>
    /// 报告的层级
    /// </summary>
    public enum BaseReportLevel
    {
        /// <summary>
        /// Value 0 marks no level selected and carries no display label.
        /// </summary>
        None,

        [AttachBinderData("账户报告")]
        BaseReport_Account,
        /// <summary>
        /// 计划
        /// </summary>
        [AttachBinderData("计划报告")]
        BaseReport_Plan,
        /// <summary>
        /// 单元
        /// </summary>
        [AttachBinderData("单元报告")]
        BaseReport_Group,
        /// <summary>
        /// 关键词
        /// </summary>
        [AttachBinderData("关键词报告")]
        BaseReport_Keyword,
        /// <summary>
        /// 创意
        /// </summary>
        [AttachBinderData("创意报告")]
        BaseReport_Cretive,
        /// <summary>
        /// 搜索词
        /// </summary>
        [AttachBinderData("搜索词报告")]
        BaseReport_QueryWord = 11,
        /// <summary>
        /// 城市
        /// </summary>
        [AttachBinderData("城市报告")]
        City
    }
}
