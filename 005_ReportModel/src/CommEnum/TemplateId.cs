namespace Report.Model.CommEnum
{
    /// <summary>
    /// 广告模板类型
    /// </summary>
    public enum TemplateId
    {
        /// <summary>
        /// 基础创意 - 文字描述
        /// </summary>
        Idea        
        = 0,

        /// <summary>
        /// 创意亮点 - 文字描述
        /// </summary>
        HighLight = 1000,

        /// <summary>
        /// App-App历史名称（1001）（桌面App）
        /// </summary>
        App = 1001,

        /// <summary>
        /// Phone-拨打电话（1002）
        /// </summary>
        Phone = 1002,

        /// <summary>
        /// Sublink-子链推广（1003）
        /// </summary>
        Sublink = 1003,
        /// <summary>
        /// Ios App - Ios推广（1005）
        /// </summary>
        IosApp = 1005,
        /// <summary>
        /// 强样式 - 图文样式报告
        /// </summary>
        Css = 10,
        /// <summary>
        /// 强样式 - Android App样式报告（应用宝、华为）
        /// </summary>
        AdvApp = 11,
        /// <summary>
        /// 强样式 - Ios App样式报告
        /// </summary>
        IosAdvApp = 127,
        /// <summary>
        /// 强样式 - 图文双子链报告
        /// </summary>
        ImgLink = 12,
        /// <summary>
        /// 强样式 - 黄金地带报告
        /// </summary>
        Golden = 14,

        /// <summary>
        /// 爆款展台
        /// </summary>
        SeniorBooth = 116,

        /// <summary>
        /// 星云横幅
        /// </summary>
        SeniorBanner = 117,

        /// <summary>
        /// 服务预订
        /// </summary>
        SeniorBooking = 118,

        /// <summary>
        /// 产品详情
        /// </summary>
        SeniorDetail = 119,

        /// <summary>
        /// 多App
        /// </summary>
        SeniorAndroidMulti = 112,

        /// <summary>
        /// ios多app
        /// </summary>
        SeniorIosMulti = 128
    }
}
