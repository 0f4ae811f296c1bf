/*
 * Column-name constants for two tables: per-region account rows keyed by region, plan and date
 * with cost and traffic figures, and a small code-and-name lookup.
 */
namespace Report.Model.ReportDB.TableColumn
{
    public class EAccountRegion
    {
        public const string ID = "id";
        public const string RegionID = "RegionID";
        public const string RegionName = "RegionName";
        public const string PlanID = "PlanID";
        public const string PlanName = "PlanName";
        public const string RDate = "RDate";
        public const string RCost = "RCost";
        public const string RImpression = "RImpression";
        public const string RClick = "RClick";
        public const string RCtr = "RCtr";
        public const string RCpc = "RCpc";
    }

    /// <summary>
    /// EArea has just two columns, a code and a name, with no id or date column.
    /// </summary>
    public class EArea
    {
        public const string Code = "Code";
        public const string Name = "Name";
    }
}
