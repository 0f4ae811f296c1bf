/*
 * Column-name constants for per-plan daily report rows: plan id and name, the date, and the
 * R-prefixed cost, impression, click, CTR and CPC columns.
 */
namespace Report.Model.ReportDB.TableColumn
{
    public class EPlan
    {
        public const string ID = "id";
        public const string PlanID = "PlanID";
        public const string PlanName = "PlanName";
        public const string RDate = "RDate";
        public const string RCost = "RCost";
        public const string RImpression = "RImpression";
        public const string RClick = "RClick";
        public const string RCtr = "RCtr";
        public const string RCpc = "RCpc";
    }
}
