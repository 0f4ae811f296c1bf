using Pro.Common;

namespace Report.Model
{
    /// <summary>
    /// 报告类型
    /// </summary>
    public enum ReportMold
    {
        /// <summary>
        /// None is 0 with no label. Value 5 is unused, so ProvinceReport and CityReport stay at 6
        /// and 7.
        /// </summary>
        None = 0,

        /// <summary>
        /// 基础数据
        /// </summary>
          [AttachBinderData("基础数据报告")]
        DataReport = 1,

        /// <summary>
        /// 地域报告
        /// </summary>
          [AttachBinderData("地域报告")]
        RegionReport = 2,

      

        /// <summary>
        /// 无效点击报告
        /// </summary>
        [AttachBinderData("无效点击报告")]
        InvalidateReport = 3,

        /// <summary>
        /// 搜索词报告
        /// </summary>
        [AttachBinderData("搜索词报告")]
        QuerywordReport = 4,
        /// <summary>
        /// 省级地域报告
        /// </summary>
        [AttachBinderData("分省级地域报告")]
        ProvinceReport = 6,
        /// <summary>
        /// 市级地域报告
        /// </summary>
        [AttachBinderData("分市级地域报告")]
        CityReport = 7
    }
}
