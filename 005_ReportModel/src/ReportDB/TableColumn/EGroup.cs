/*
 * Column-name constants for per-group daily report rows. Each row names both its plan and its
 * group by id and name, followed by the date and the R-prefixed metric columns.
 */
namespace Report.Model.ReportDB.TableColumn
{
    public class EGroup
    {
        public const string ID = "id";
        public const string PlanID = "PlanID";
        public const string PlanName = "PlanName";
        public const string GroupID = "GroupID";
        public const string GroupName = "GroupName";
        public const string RDate = "RDate";
        public const string RCost = "RCost";
        public const string RImpression = "RImpression";
        public const string RClick = "RClick";
        public const string RCtr = "RCtr";
        public const string RCpc = "RCpc";
    }
}
