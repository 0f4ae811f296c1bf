/*
 * Declares the report task table's access with only the shared members.
 */
using Report.DataInterface.Basic;
using Report.Model.MReportClient;

namespace Report.DataInterface.ReportDB.Basic
{
    public interface IReportTask : IBasicTable<MReportTask>
    {
    }
}
