using System.Collections.Generic;

namespace Report.MainReport.Model.Export
{
    /// <summary>
    /// 导出列的资源列表，它包含了导出各个类型报表的所有列以及列的来源表和列标题
    /// </summary>
    public class ExportColumnSource
    {

        /// <summary>
        /// 定义账户层级的导出列
        /// </summary>
        public static readonly Dictionary<string, ExportColumnItem> AccountColumn = new Dictionary<string, ExportColumnItem>
        {
            //格式： 来源表列名: { 导出列 = '列名', 列标题 = '列标题文本' },
            { "account.shenma_user_id",                                 new Model.Export.ExportColumnItem{Column = "user_id", Title = "用户ID"} },
            { "account.name",                                           new Model.Export.ExportColumnItem{Column = "user_name", Title = "用户名"} },
            { "account.balance",                                        new Model.Export.ExportColumnItem{Column = "balance", Title = "账户余额"} },
            { "account.company_overdraft",                              new Model.Export.ExportColumnItem{Column = "overdraft", Title = "账户透支"} },
            { "account.status",                                         new Model.Export.ExportColumnItem{Column = "status", Title = "账户状态"} },
            { "account.daily_budget",                                   new Model.Export.ExportColumnItem{Column = "daily_budget", Title = "账户日预算"} },
            { "account.second_industry_id",                             new Model.Export.ExportColumnItem{Column = "industry_id", Title = "账户二级行业ID"} },
            { "account.second_industry_name",                           new Model.Export.ExportColumnItem{Column = "industry_name", Title = "账户二级行业名称"} },
            { "account.yesterday_daily_budget",                         new Model.Export.ExportColumnItem{Column = "yesterday_daily_budget", Title = "账户昨日日预算"} },
            { "account.recommended_daily_budget_range",                 new Model.Export.ExportColumnItem{Column = "recommended_daily_budget_range", Title = "账户日预算建议值"} },
        };

        /// <summary>
        /// 定义计划层级的导出列
        /// </summary>
        public static readonly Dictionary<string, ExportColumnItem> PlanColumn = new Dictionary<string, ExportColumnItem>
        {
            //格式： 来源表列名: { 导出列 = '列名', 列标题 = '列标题文本' },
            { "plan.name",                                      new Model.Export.ExportColumnItem{Column = "plan_name", Title = "推广计划名称"} },
            { "plan.shenma_plan_id",                            new Model.Export.ExportColumnItem{Column = "plan_id", Title = "推广计划ID"} },
            { "plan.price",                                     new Model.Export.ExportColumnItem{Column = "plan_price", Title = "推广计划价格"} },
            { "plan.balance",                                   new Model.Export.ExportColumnItem{Column = "plan_balance", Title = "推广计划余额"} },
            { "plan.price_unit",                                new Model.Export.ExportColumnItem{Column = "price_unit", Title = "计费方式"} },
            { "plan.display_type",                              new Model.Export.ExportColumnItem{Column = "display_type", Title = "广告展示类型"} },
            { "plan.status",                                    new Model.Export.ExportColumnItem{Column = "status", Title = "推广计划状态"} },
            { "plan.daily_budget",                              new Model.Export.ExportColumnItem{Column = "daily_budget", Title = "推广计划日预算"} },
            { "plan.recommended_daily_budget_range",            new Model.Export.ExportColumnItem{Column = "recommended_daily_budget_range", Title = "推广计划日预算建议值"} },

        };

        /// <summary>
        /// 定义创意层级的导出列
        /// </summary>
        public static readonly Dictionary<string, ExportColumnItem> GroupColumn = new Dictionary<string, ExportColumnItem>
        {
            //格式： 来源表列名: { 导出列 = '列名', 列标题 = '列标题文本' },
            { "group.name",                                     new Model.Export.ExportColumnItem{Column = "group_name", Title = "推广创意组名称"} },
            { "group.shenma_group_id",                          new Model.Export.ExportColumnItem{Column = "group_id", Title = "推广创意组ID"} },
            { "group.is_mobile",                                new Model.Export.ExportColumnItem{Column = "is_mobile", Title = "是否移动地域"} },
            { "group.is_pc",                                    new Model.Export.ExportColumnItem{Column = "is_pc", Title = "是否PC地域"} },
            { "group.status",                                   new Model.Export.ExportColumnItem{Column = "status", Title = "推广创意组状态"} },
            { "group.mobile_price",                             new Model.Export.ExportColumnItem{Column = "mobile_price", Title = "推广创意组移动价格比"} },
        };

        /// <summary>
        /// 定义无效推广的导出列
        /// </summary>
        public static readonly Dictionary<string, ExportColumnItem> InvalidateColumn = new Dictionary<string, ExportColumnItem>
        {
            //格式： 来源表列名: { 导出列 = '列名', 列标题 = '列标题文本' },
            { "invalidate.target_type",                          new Model.Export.ExportColumnItem{Column = "target_type", Title = "无效推广类型"} },
            { "invalidate.target_id",                            new Model.Export.ExportColumnItem{Column = "target_id", Title = "无效推广ID"} },
            { "invalidate.suggestion",                           new Model.Export.ExportColumnItem{Column = "suggestion", Title = "无效推广原因"} },
            { "invalidate.target_value",                         new Model.Export.ExportColumnItem{Column = "target_value", Title = "无效推广内容"} },
        };

        /// <summary>
        /// 关键词层级的导出列
        /// </summary>
        public static readonly Dictionary<string, ExportColumnItem> KeywordColumn = new Dictionary<string, ExportColumnItem>
        {
            //格式： 来源表列名: { 导出列 = '列名', 列标题 = '列标题文本' },
            { "keyword.keyword",                                    new Model.Export.ExportColumnItem{Column = "keyword", Title = "推广关键词名称"} },
            { "keyword.shenma_keyword_id",                          new Model.Export.ExportColumnItem{Column = "keyword_id", Title = "推广关键词ID"} },
            { "keyword.status",                                 new Model.Export.ExportColumnItem{Column = "status", Title = "显示状态类型"} },
            { "keyword.status_reason",                              new Model.Export.ExportColumnItem{Column = "status_reason", Title = "非投放类型原因"} },
            { "keyword.keyword_platform_type",                      new Model.Export.ExportColumnItem{Column = "platform_type", Title = "推广关键词生效平台"} },
            { "keyword.is_removed",                                 new Model.Export.ExportColumnItem{Column = "is_removed", Title = "是否已删除"} },
            { "keyword.match_type",                                 new Model.Export.ExportColumnItem{Column = "match_type", Title = "推广关键词匹配方式"} },
            { "keyword.max_bid",                                    new Model.Export.ExportColumnItem{Column = "max_bid", Title = "推广关键词出价"} },
            { "keyword.mobile_max_bid",                             new Model.Export.ExportColumnItem{Column = "mobile_max_bid", Title = "推广关键词移动出价"} },
            { "keyword.mobile_status",                              new Model.Export.ExportColumnItem{Column = "mobile_status", Title = "推广关键词移动地域状态"} },
            { "keyword.pc_status",                                  new Model.Export.ExportColumnItem{Column = "pc_status", Title = "推广关键词PC地域状态"} },
            { "keyword.group_id",                                   new Model.Export.ExportColumnItem{Column = "group_id", Title = "推广创意组ID"} },
            { "keyword.plan_id",                                    new Model.Export.ExportColumnItem{Column = "plan_id", Title = "推广计划ID"} },
            { "keyword.user_id",                                    new Model.Export.ExportColumnItem{Column = "user_id", Title = "用户ID"} },
        };

        /// <summary>
        /// 精细化地域的导出列
        /// </summary>
        public static readonly Dictionary<string, ExportColumnItem> TemplateColumn = new Dictionary<string, ExportColumnItem>
        {
            //格式： 来源表列名: { 导出列 = '列名', 列标题 = '列标题文本' },
            { "template.template_type",                         new Model.Export.ExportColumnItem{Column = "template_type", Title = "模板限定类型"} },
            { "template.plan_id",                               new Model.Export.ExportColumnItem{Column = "plan_id", Title = "推广计划ID"} },
            { "template.group_id",                              new Model.Export.ExportColumnItem{Column = "group_id", Title = "推广创意组ID"} },
            { "template.user_id",                               new Model.Export.ExportColumnItem{Column = "user_id", Title = "用户ID"} },
            { "template.name",                                  new Model.Export.ExportColumnItem{Column = "template_name", Title = "模板名称"} },
            { "template.platform_type",                         new Model.Export.ExportColumnItem{Column = "platform_type", Title = "模板适用平台"} },
            { "template.city",                                  new Model.Export.ExportColumnItem{Column = "city", Title = "模板限定城市"} },
            { "template.district",                              new Model.Export.ExportColumnItem{Column = "district", Title = "模板限定区县"} },
            { "template.time_type",                             new Model.Export.ExportColumnItem{Column = "time_type", Title = "模板限定时间类型"} },
            { "template.week",                                  new Model.Export.ExportColumnItem{Column = "week", Title = "模板限定星期"} },
            { "template.time_range",                            new Model.Export.ExportColumnItem{Column = "time_range", Title = "模板限定时间段"} },
            { "template.max_bid",                               new Model.Export.ExportColumnItem{Column = "bid_multiplier", Title = "基础出价乘数"} },
            // the creative report's own columns (CenterCreativeHelper.GetContentData)
            { "template.date_range",                            new Model.Export.ExportColumnItem{Column = "date_range", Title = "日期范围"} },
            { "template.account_name",                          new Model.Export.ExportColumnItem{Column = "account_name", Title = "账户名称"} },
            { "template.plan_name",                             new Model.Export.ExportColumnItem{Column = "plan_name", Title = "计划名称"} },
            { "template.group_name",                            new Model.Export.ExportColumnItem{Column = "group_name", Title = "推广组名称"} },
            { "template.idea_description",                      new Model.Export.ExportColumnItem{Column = "idea_description", Title = "创意描述"} },
            { "template.impressions",                           new Model.Export.ExportColumnItem{Column = "impressions", Title = "展现次数"} },
            { "template.clicks",                                new Model.Export.ExportColumnItem{Column = "clicks", Title = "点击次数"} },
            { "template.ctr",                                   new Model.Export.ExportColumnItem{Column = "ctr", Title = "点击率"} },
            { "template.cost",                                  new Model.Export.ExportColumnItem{Column = "cost", Title = "花费"} },
            { "template.cpc",                                   new Model.Export.ExportColumnItem{Column = "cpc", Title = "平均点击价格"} },
        };

        /// <summary>
        /// 搜索词层级的导出列
        /// </summary>
        public static readonly Dictionary<string, ExportColumnItem> QuerywordColumn = new Dictionary<string, ExportColumnItem>
        {
            //格式： 来源表列名: { 导出列 = '列名', 列标题 = '列标题文本' },
            { "queryword.searchword",                           new Model.Export.ExportColumnItem{Column = "searchword", Title = "推广关键词搜索词"} },
            { "queryword.user_id",                              new Model.Export.ExportColumnItem{Column = "user_id", Title = "用户ID"} },
            { "queryword.plan_id",                              new Model.Export.ExportColumnItem{Column = "plan_id", Title = "推广计划ID"} },
            { "queryword.group_id",                             new Model.Export.ExportColumnItem{Column = "group_id", Title = "推广创意组ID"} },
            { "queryword.keyword_id",                           new Model.Export.ExportColumnItem{Column = "keyword_id", Title = "推广关键词ID"} },
            { "queryword.searchword_impressions",               new Model.Export.ExportColumnItem{Column = "searchword_impressions", Title = "搜索词展现数"} },
            { "queryword.searchword_clicks",                    new Model.Export.ExportColumnItem{Column = "searchword_clicks", Title = "搜索词点击数"} },
            { "queryword.searchword_cost",                      new Model.Export.ExportColumnItem{Column = "searchword_cost", Title = "搜索词消费"} },
            { "queryword.searchword_cpc",                       new Model.Export.ExportColumnItem{Column = "searchword_cpc", Title = "搜索词CPC"} },
            { "queryword.searchword_cpm",                       new Model.Export.ExportColumnItem{Column = "searchword_cpm", Title = "搜索词CPM"} },
            { "queryword.searchword_cpa",                       new Model.Export.ExportColumnItem{Column = "searchword_cpa", Title = "搜索词CPA"} },
            { "queryword.searchword_ctr",                       new Model.Export.ExportColumnItem{Column = "searchword_ctr", Title = "搜索词点击率"} },
        };

    }

}
