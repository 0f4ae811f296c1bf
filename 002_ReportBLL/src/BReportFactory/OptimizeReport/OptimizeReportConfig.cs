using System;
using Report.Model;

namespace Report.Bll.BReportFactory.OptimizeReport
{
    /// <summary>
    /// 数据优化报告配置信息
    /// </summary>
    public class OptimizeReportConfig
    {
        /// <summary>
        /// 当前结束时间
        /// </summary>
        public DateTime CurrentEndDate;
        /// <summary>
        /// 当前开始时间
        /// </summary>
        public DateTime CurrentStartDate;
        /// <summary>
        /// 报告文件后缀扩展名
        /// </summary>
        public FileExtension Extension;
        /// <summary>
        /// 报告文件名
        /// </summary>
        public string FileName;
        /// <summary>
        /// 相比结束时间
        /// </summary>
        public DateTime RelativeEndDate;
        /// <summary>
        /// 相比开始时间
        /// </summary>
        public DateTime RelativeStartDate;
        /// <summary>
        /// Carried with the report settings; this builder does not read it.
        /// </summary>
        public string CompeteAccountID;

        /// <summary>
        /// 数据优化报告模板类型
        /// </summary>
        public ReportType OptimizeReportType;
        /// <summary>
        /// 设备类型
        /// </summary>
        public DeviceType DeviceType;
        
        #region 展示项配置
        /// <summary>
        /// 是优化建议
        /// </summary>
        public bool IsSuggest;
        /// <summary>
        /// 是整体概况
        /// </summary>
        public bool IsTotalView;
        /// <summary>
        /// 是预算分配
        /// </summary>
        public bool IsBudget;
        /// <summary>
        /// 是数据详情
        /// </summary>
        public bool IsCost;
        /// <summary>
        /// 是消费走势
        /// </summary>
        public bool IsCostView;
        /// <summary>
        /// 是优质数据
        /// </summary>
        public bool IsTopData;
        /// <summary>
        /// 是优质搜索词
        /// </summary>
        public bool IsTopSearchword;
        /// <summary>
        /// 是环比日期
        /// </summary>
        public bool IsCircleDate;
        #endregion

        /// <summary>
        /// FileName starts empty rather than null and the template defaults to DataOptimizeReport;
        /// dates, extension, device type and every display switch keep their type defaults.
        /// </summary>
        public OptimizeReportConfig()
        {
            FileName = "";
            OptimizeReportType = ReportType.DataOptimizeReport;
        }
    }

}
