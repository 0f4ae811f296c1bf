using System;
using Report.Model.ReportDB.TableColumn;

namespace Report.Model.Common
{
    /// <summary>
    /// The choices of one overview/report-list query: account, date range, device and report kind.
    /// The RPT_* constants name the result columns of the account report queries.
    /// </summary>
    public class ReportFileFilter
    {
        public const string RPT_RESACCOUNTID = EAccountRpt.AccountID;
        public const string RPT_RESDATE = EAccountRpt.RDate;
        public const string RPT_RESCOST = EAccountRpt.RCost;
        public const string RPT_RESIMPRESSION = EAccountRpt.RImpression;
        public const string RPT_RESCLICK = EAccountRpt.RClick;
        public const string RPT_RESCPC = EAccountRpt.RCpc;
        public const string RPT_RESCTR = EAccountRpt.RCtr;

        public long AccountId { get; set; }

        public DeviceType DeviceType { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public ReportCatagory ReportType { get; set; }
    }
}
