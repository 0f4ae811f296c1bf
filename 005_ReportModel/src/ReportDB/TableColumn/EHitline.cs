/*
 * Column names for three tables keyed at different levels: account; platform type; and plan plus
 * platform type. Each stores a Quota and a Time, and only the platform table adds BudgetTips.
 */
namespace Report.Model.ReportDB.TableColumn
{
    public class EAccountHitline
    {
        public const string AccountID = "AccountID";
        public const string Quota = "Quota";
        public const string Time = "Time";
    }
    public class EPlatformHitline
    {
        public const string PlatType = "PlatType";
        public const string Quota = "Quota";
        public const string BudgetTips = "BudgetTips";
        public const string Time = "Time";
    }
    public class EPlanHitline
    {
        public const string PlanID = "PlanID";
        public const string PlatType = "PlatType";
        public const string Quota = "Quota";
        public const string Time = "Time";
    }

}
