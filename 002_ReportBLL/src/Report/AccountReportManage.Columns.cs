/*
 * Holds the account report manager's date column name, taken from EAccountRpt.RDate.
 */
using Report.Model.ReportDB.TableColumn;

namespace Report.BLL.Report
{
    public partial class AccountReportManage
    {
        const string nameRDate = EAccountRpt.RDate;
    }
}
