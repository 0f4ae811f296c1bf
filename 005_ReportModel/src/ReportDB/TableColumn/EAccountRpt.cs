/*
 * Column-name constants for the per-account daily report table: account id and name, the date, and
 * the R-prefixed figures for cost, impressions, clicks, CPC and CTR.
 */
namespace Report.Model.ReportDB.TableColumn
{  
    public class EAccountRpt
    {
        public const string ID = "id";
        public const string AccountID = "AccountID";
        public const string AccountName = "AccountName";
        public const string RDate = "RDate";
        public const string RCost = "RCost";
        public const string RImpression = "RImpression";
        public const string RClick = "RClick";
        public const string RCpc = "RCpc";
        public const string RCtr = "RCtr";
    }
}
