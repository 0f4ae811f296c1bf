using Pro.Common;

namespace Report.Model.CommonEnum
{
    /// <summary>
    /// 报表查询类型
    /// </summary>
    public enum ERDateTypeEnum
    {
        /// <summary>
        /// 消费
        /// </summary>
        [AttachBinderData("消耗")]
        Cost = 0,

        /// <summary>
        /// 点击
        /// </summary>
        [AttachBinderData("点击")]
        Click = 1,

        /// <summary>
        /// 展示
        /// </summary>
        [AttachBinderData("展示")]
        Impression = 2,

        /// <summary>
        /// 点击率
        /// </summary>
        [AttachBinderData("点击率")]
        Ctr = 3,

        /// <summary>
        /// 平均点击价格
        /// </summary>
        [AttachBinderData("平均点击价格")]
        Cpc = 4


    }
}
