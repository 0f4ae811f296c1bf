/*
 * Column-name constants for per-template daily report rows, placing each template idea under its
 * account, plan and group, with the R-prefixed metric columns.
 */
namespace Report.Model.ReportDB.TableColumn
{
    public class ETemplate
    {
        public const string ID = "id";
        public const string AccountID = "AccountID";
        public const string AccountName = "AccountName";
        public const string TemplateID = "TemplateID";
        /// <summary>
        /// TemIdeaID and TemIdeaDes sit beside TemplateID, in the place where EIdeaRpt has IdeaID
        /// and IdeaTitle.
        /// </summary>
        public const string TemIdeaID = "TemIdeaID";
        public const string TemIdeaDes = "TemIdeaDes";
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
