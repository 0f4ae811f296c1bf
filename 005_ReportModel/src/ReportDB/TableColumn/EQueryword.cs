/*
 * Column-name constants for raw search-term rows. Each row ties a query word and the keyword it
 * matched to an account, plan, group and idea on one date, with the usual metrics.
 */
namespace Report.Model.ReportDB.TableColumn
{
    public class EQueryword
    {
        /// <summary>
        /// The value here is upper-case "ID", while most other column classes here use lower-case
        /// "id".
        /// </summary>
        public const string ID = "ID";
        public const string RDate = "RDate";
        public const string Queryword = "Queryword";
        public const string Keyword = "Keyword";
        public const string AccountID = "AccountID";
        public const string AccountName = "AccountName";
        public const string PlanID = "PlanID";
        public const string PlanName = "PlanName";
        public const string GroupID = "GroupID";
        public const string GroupName = "GroupName";
        public const string IdeaID = "IdeaID";
        public const string IdeaName = "IdeaName";
        public const string KeywordID = "KeywordID";

        /// <summary>
        /// The metric columns start here. ESumQueryword has the same metric columns but uses a date
        /// range in place of RDate.
        /// </summary>
        public const string RCost = "RCost";
        public const string RImpression = "RImpression";
        public const string RClick = "RClick";
        public const string RCtr = "RCtr";
        public const string RCpc = "RCpc";
    }
}
