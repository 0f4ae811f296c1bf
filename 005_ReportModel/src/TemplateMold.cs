using Pro.Common;

namespace Report.Model
{
    /// <summary>
    /// 与TemplateId区分开，这个是报告的模板类型，TemplateId 这是广告的模板类型
    /// </summary>
    public enum TemplateMold
    {
        /// <summary>
        /// 基础创意
        /// </summary>
        [AttachBinderData("创意报告")]
        IdeaRpt = 0,
        /// <summary>
        /// 亮点
        /// </summary>
        [AttachBinderData("亮点")]
        HighLight = 1000,
        /// <summary>
        /// App报告
        /// </summary>
        [AttachBinderData("AndroidApp报告")]
        Andorid = 1001,
        /// <summary>
        /// 电话报告
        /// </summary>
        [AttachBinderData("电话报告")]
        Phone =1002,
        /// <summary>
        /// 子链报告
        /// </summary>
        [AttachBinderData("子链报告")]
        Sublink = 1003,

         /// <summary>
        /// IosApp报告
        /// </summary>
        [AttachBinderData("IosApp报告")]
        Ios = 1005,
        /// <summary>
        /// 图文报告
        /// </summary>
        [AttachBinderData("图文混排报告")]
        SeniorCss = 10,

        /// <summary>
        /// 强样式Android报告
        /// </summary>
        [AttachBinderData("AndroidApp强样式报告")]
        SeniorAndroidApp = 11,

         /// <summary>
        /// 强样式ios报告
        /// </summary>
        [AttachBinderData("IosApp强样式报告")]
        SeniorIosApp = 127,
        /// <summary>
        /// 图文双子链
        /// </summary>
        [AttachBinderData("图文双子链报告")]
        SeniorImgLink = 12,
        /// <summary>
        /// 黄金地带报告
        /// </summary>
        [AttachBinderData("黄金地带报告")]
        SeniorGolden = 14,

         /// <summary>
        /// Android多app报告
        /// </summary>
        [AttachBinderData("Android多App报告")]
        SeniorAndroidMulti = 112,

        /// <summary>
        /// 爆款展台
        /// </summary>
        [AttachBinderData("爆款展台报告")]
        SeniorBooth = 116,

        /// <summary>
        /// 星云横幅
        /// </summary>
        [AttachBinderData("星云横幅报告")]
        SeniorBanner = 117,

         /// <summary>
        /// 服务预订
        /// </summary>
        [AttachBinderData("服务预定报告")]
        SeniorBooking = 118,

         /// <summary>
        /// 产品详情
        /// </summary>
        [AttachBinderData("产品详情报告")]
        SeniorDetail = 119,

         /// <summary>
        /// ios多app 报告
        /// </summary>
        [AttachBinderData("Ios多App报告")]
        SeniorIosMulti = 128

    }
}
