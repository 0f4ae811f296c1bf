using System.Collections.Generic;

namespace Report.MainReport.Config
{
    /// <summary>
    /// 导出列配置: the ExportColumnSource keys of an export's columns, in their order.
    /// </summary>
    public class ExportColumnConfig
    {
        /// <summary>
        /// 创意报告: the fields of CenterCreativeHelper.GetContentData (ExportColumnSource.TemplateColumn).
        /// </summary>
        public static readonly List<string> TemplateRpt = new List<string>
        {
            "template.date_range", "template.account_name", "template.plan_name", "template.group_name", "template.idea_description",
            "template.impressions", "template.clicks", "template.ctr", "template.cost", "template.cpc"
        };
    }
}
