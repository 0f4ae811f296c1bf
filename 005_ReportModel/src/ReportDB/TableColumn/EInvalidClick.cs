/*
 * Column names for a date-keyed table comparing total clicks with invalid clicks, plus the cost
 * and the CTR of the invalid ones.
 */
namespace Report.Model.ReportDB.TableColumn
{
    public class EInvalidClick
    {
        public const string ID = "id";
        public const string RDate = "RDate";
        public const string Clicks = "Clicks";
        public const string InvalidClicks = "InvalidClicks";
        public const string InvalidCost = "InvalidCost";
        public const string InvalidCtr = "InvalidCtr";
    }
}
