using Report.Bll.BLLManager;
using Report.Model.Common;
using Report.Model.ReportDB;
using Report.Model.SQL.Model;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace Report.Bll.TemplateReport
{
    /// <summary>
    /// Template表
    /// </summary>
    public class BTemplate
    {
        /// <summary>
        /// The grid's rows of the given IDs over the filter's dates (per day when it is single-day), in
        /// the order of aUUIDs.
        /// </summary>
        public static List<object> GridLoadData(DBKey aKey, List<long> aUUIDs, BaseReportFileFilter aRecordReportFilter, SqlColumn[] aColumns)
        {
            List<VTemplate> list = new List<VTemplate>();
            if (aUUIDs == null || aUUIDs.Count == 0)
            {
                return new List<object>();
            }
            GetDataReader(BLLFactory.Template.GetSelectSingleCommand(BLLFactory.DBManager.DbCon.GetConn(aKey), aRecordReportFilter, aUUIDs, null, null, null, aColumns), aReader =>
            {
                while (aReader.Read())
                {
                    MTemplate model = new MTemplate();
                    ReaderToModel(aReader, model);
                    VTemplate viewModel = new VTemplate();
                    viewModel.CopyNew(model);
                    list.Add(viewModel);
                }
            });
            return list.OrderBy(m => aUUIDs.IndexOf(m.ID)).Cast<object>().ToList();
        }

        /// <summary>
        /// The command that selects each grid row's ID, then the index column, over the filter's dates.
        /// </summary>
        public static DbCommand GridSelectIndexCommand(DBKey aKey, BaseReportFileFilter fileFilter, List<SqlWhere> aWheres, List<SqlSort> aSorts, SqlColumn aIndexColumn)
        {
            return BTable.GridSelectIndexCommand(BLLFactory.Template.GetSelectSingleCommand, aKey, fileFilter, aWheres, aSorts, "ID", aIndexColumn);
        }

        public static void GetDataReader(DbCommand aComm, IDbDataReaderCallBack aCallback)
        {
            BTable.GetDataReader(BLLFactory.Template, aComm, aCallback);
        }

        public static void ReaderToModel(DbDataReader aReader, MTemplate aTargetModel, params SqlColumn[] aColumns)
        {
            BTable.ReaderToModel(aReader, aTargetModel);
        }
    }
}
