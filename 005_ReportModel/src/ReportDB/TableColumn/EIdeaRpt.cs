/*
 * Column-name constants for per-idea daily report rows, which place each idea under its account,
 * plan and group by id and name.
 */
namespace Report.Model.ReportDB.TableColumn
{
    public class EIdeaRpt
    {
        public const string ID = "id";
        public const string AccountID = "AccountID";
        public const string AccountName = "AccountName";
        /// <summary>
        /// IdeaID and IdeaTitle identify the row's subject. The account, plan and group columns
        /// around them place it in the hierarchy.
        /// </summary>
        public const string IdeaID = "IdeaID";
        public const string IdeaTitle = "IdeaTitle";
        public const string PlanID = "PlanID";
        public const string PlanName = "PlanName";
        public const string GroupID = "GroupID";
        public const string GroupName = "GroupName";
        public const string RDate = "RDate";
        public const string RCost = "RCost";
        public const string RImpression = "RImpression";
        public const string RClick = "RClick";
        public const string RCpc = "RCpc";
        public const string RCtr = "RCtr";
    }
}
