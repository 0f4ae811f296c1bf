/*
 * Table-name constants for the report database. Each constant pairs with a column-name class in
 * the TableColumn namespace where one is shown, for example JW_Keyword with EKeyword and
 * JW_AccountRegion with EAccountRegion. Code that builds queries can use these names in place of
 * string literals.
 */
namespace Report.Model.ReportDB.TableName
{
    public class ReportTables
    {
        /// <summary>
        /// Each value is the bare table name. The JW_ prefix appears only on the constant names.
        /// </summary>
        public const string JW_AccountRpt = "AccountRpt";       //账户报表
        public const string JW_Plan = "Plan";                   //计划
        public const string JW_Group = "Group";                 //单元
        public const string JW_Keyword = "Keyword";             //关键词
        public const string JW_Quality = "Quality";             //品质度
        public const string JW_IdeaRpt = "IdeaRpt";             //创意报告
        public const string JW_Queryword = "Queryword";         //搜索词数据（原始数据）
        /// <summary>
        /// The columns for this table are in ESumQueryword, which uses a date range in place of a
        /// single date.
        /// </summary>
        public const string JW_SumQueryword = "SumQueryword";
        public const string JW_InvalidClick = "InvalidClick";   //无效点击
        public const string JW_AccountRegion = "AccountRegion"; //账户地区明细
        public const string JW_Area = "Area";                   //地域
        /// <summary>
        /// From here on, several values end in "Rpt" while their constant names do not. For
        /// example, JW_App maps to "AppRpt", so the constant name cannot stand in for the table
        /// name.
        /// </summary>
        public const string JW_App = "AppRpt";                   //App走势
        public const string JW_Phone = "PhoneRpt";               //智能机型
        public const string JW_SeniorApp = "SeniorAppRpt";               //高级报表 App
        public const string JW_SeniorCss = "SeniorCssRpt";               //高级报表 创意样式
        public const string JW_SeniorGolden = "SeniorGoldenRpt";               //高级报表 黄金展位
        public const string JW_SeniorImgLink = "SeniorImgLinkRpt";     //创意样式（图片+链接）
        public const string JW_Sublink = "SublinkRpt";               //高级报表 创意样式
        public const string JW_Template = "TemplateRpt";               //高级报表 创意样式
        public const string JW_CityReport = "CityReport";        // 城市地域报表
        public const string JW_ReportAccount = "ReportAccount";  // 账户主体表
        public const string JW_ReportFile = "ReportFile";        // 报表数据表
        public const string JW_ReportTask = "ReportTask";        // 报表下载表
        /// <summary>
        /// The three stop-loss tables use the column sets in EAccountHitline, EPlanHitline and
        /// EPlatformHitline.
        /// </summary>
        public const string JW_AccountHitline = "AccountHitline";// 账户止损表
        public const string JW_PlanHitline = "PlanHitline";      // 计划止损表
        public const string JW_PlatformHitline = "PlatformHitline";// 平台止损表
        /// <summary>
        /// The columns for ReportDay and DBVersion are listed in EReportDay and EDBVersion.
        /// </summary>
        public const string JW_ReportDay = "ReportDay";          // 报表存放的时间
        public const string JW_DBVersion = "DBVersion";          // 数据库版本

    }
}
