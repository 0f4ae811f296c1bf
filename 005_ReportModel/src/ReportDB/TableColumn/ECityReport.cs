/*
 * Column-name constants for city-level report rows, each tied to a plan and a date and carrying
 * the same R-prefixed cost and traffic figures as the other report tables.
 */
namespace Report.Model.ReportDB.TableColumn
{
    public class ECityReport
    {
        public const string ID = "id";
        public const string CityID = "CityID";
        public const string CityName = "CityName";
        /// <summary>
        /// The province name sits in the same row as the city, so a row carries both names.
        /// </summary>
        public const string ProvinceName = "ProvinceName";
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
