/*
 * Declares the report day table's access with only the shared members.
 */
using Report.DataInterface.Basic;
using Report.Model;

namespace Report.DataInterface.ReportDB.Basic
{
    public interface IReportDay : IBasicTable<MReportDay>
    {
    }
}
