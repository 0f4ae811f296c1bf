/*
 * Column-name constants for per-keyword daily report rows, each tied to its plan and group by id
 * and name and carrying the usual R-prefixed metrics.
 */
namespace Report.Model.ReportDB.TableColumn
{
    public class EKeyword
    {
        public const string ID = "id";
        public const string PlanID = "PlanID";
        public const string PlanName = "PlanName";
        public const string GroupID = "GroupID";
        public const string GroupName = "GroupName";
        public const string KeywordID = "KeywordID";
        public const string KeywordName = "KeywordName";     
        public const string RDate = "RDate";
        public const string RCost = "RCost";
        public const string RImpression = "RImpression";
        public const string RClick = "RClick";
        public const string RCtr = "RCtr";
        public const string RCpc = "RCpc";
        /// <summary>
        /// RAvgPosition is a metric column that the plan and group column sets lack.
        /// </summary>
        public const string RAvgPosition = "RAvgPosition";
    }
}
