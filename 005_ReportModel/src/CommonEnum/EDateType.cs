using Pro.Common;

namespace Report.Model.CommonEnum
{
    /// <summary>
    /// 表时间类型
    /// </summary>
    public enum EDateType
    {
        /// <summary>
        /// None (0) means the time span of the table is unknown; Month, Week and Custom are the
        /// real kinds.
        /// </summary>
        [AttachBinderData("未知")]
        None = 0,

        /// <summary>
        /// 月
        /// </summary>
        [AttachBinderData("月报")]
        Month = 1,

        /// <summary>
        /// 周
        /// </summary>
        [AttachBinderData("周报")]
        Week = 2,

        /// <summary>
        /// 自定义
        /// </summary>
        [AttachBinderData("自定义日期")]
        Custom = 3
    }
}
