using Pro.Common;

namespace Report.Model.CommEnum
{
    /// <summary>
    /// 表类型
    /// </summary>
    public enum EDBType
    {
        /// <summary>
        /// 账户报告数据库
        /// </summary>
        [AttachBinderData("账户报告数据库")]
        AccountRpt = 0,

        /// <summary>
        /// 计划报告数据库
        /// </summary>
        [AttachBinderData("计划报告数据库")]
        PlanRpt = 1,

        /// <summary>
        /// 组报告数据库
        /// </summary>
        [AttachBinderData("组报告数据库")]
        GroupRpt = 2,

        /// <summary>
        /// 关键词报告数据库
        /// </summary>
        [AttachBinderData("关键词报告数据库")]
        KeywordRpt = 3,

        /// <summary>
        /// 创意报告数据库
        /// </summary>
        [AttachBinderData("创意报告数据库")]
        IdeaRpt = 4,

        /// <summary>
        /// 子链报告数据库
        /// </summary>
        [AttachBinderData("子链报告数据库")]
        SublinkRpt = 5,

        /// <summary>
        /// 搜索词报告数据库
        /// </summary>
        [AttachBinderData("搜索词报告数据库")]
        QuerywordRpt = 6,

        /// <summary>
        /// 无效点击报告数据库
        /// </summary>
        [AttachBinderData("无效点击报告数据库")]
        InvalidClickRpt = 7,

        /// <summary>
        /// 地域报告数据库
        /// </summary>
        [AttachBinderData("地域报告数据库")]
        RegionRpt = 8,

        /// <summary>
        /// 撞线报告数据库
        /// </summary>
        [AttachBinderData("撞线报告数据库")]
        HitlineRpt = 9,


        /// <summary>
        /// 报告管理数据库
        /// </summary>
        [AttachBinderData("报告管理数据库")]
        ReportClient = 10,

        /// <summary>
        /// 推广质量度
        /// </summary>
         [AttachBinderData("质量度数据库")]
        KeywordQuality = 11,

         /// <summary>
        /// app 数据库
        /// </summary>
        [AttachBinderData("推广App数据库")]
        AppRpt = 12,


        /// <summary>
        /// 电话数据库
        /// </summary>
        [AttachBinderData("电话数据库")]
        PhoneRpt = 13,


        /// <summary>
        /// 强样式应用宝，华为报告数据库
        /// </summary>
        [AttachBinderData("App强样式数据库")]
        SeniorAppRpt = 14,

        /// <summary>
        /// 强样式图文混排报告
        /// </summary>
        [AttachBinderData("图文混排数据库")]
        SeniorCssRpt = 15,


        /// <summary>
        /// 强样式图文双子链报告
        /// </summary>
        [AttachBinderData("图文双子链数据库")]
        SeniorImgLinkRpt = 16,


        /// <summary>
        /// 强样式黄金地带
        /// </summary>
         [AttachBinderData("黄金地带数据库")]
        SeniorGoldenRpt = 17,

         /// <summary>
        /// 模板数据库
        /// </summary>
        [AttachBinderData("模板数据库")]
        TemplateRpt = 18,

        /// <summary>
        /// 账户的本地SQLite报告数据库（各报告表同在一个文件）
        /// </summary>
        [AttachBinderData("本地报告数据库")]
        SQLite = 19,

        /// <summary>
        /// 城市报告数据库
        /// </summary>
        [AttachBinderData("城市报告数据库")]
        CityRpt = 20,
    }
}
