/*
 * Column names for a keyword quality table. Unlike the report tables, it has no id or date column,
 * only an UpdateTime, and it keeps separate Quality and MobileQuality values.
 */
namespace Report.Model.ReportDB.TableColumn
{
    public class EQuality
    {
        public const string KeywordID = "KeywordID";
        public const string KeywordName = "KeywordName";
        public const string PlanID = "PlanID";
        public const string PlanName = "PlanName";
        public const string GroupID = "GroupID";
        public const string GroupName = "GroupName";
        public const string Quality = "Quality";
        public const string MobileQuality = "MobileQuality";
        public const string UpdateTime = "UpdateTime";
    }
}
