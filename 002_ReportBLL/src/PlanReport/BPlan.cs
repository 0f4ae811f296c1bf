/*
 * Reads the plan daily table through BTable. GetList, GetDataReader and ReaderToModel pass their
 * arguments on with BLLFactory.Plan. GetTop10CostPlan uses GetList for one grouped, summed select,
 * then keeps the first ten rows in memory.
 */
using Report.Bll.BLLManager;
using Report.Model.Common;
using Report.Model.ReportDB;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;

namespace Report.Bll.PlanReport
{
    /// <summary>
    /// Plan表
    /// </summary>
    public class BPlan
    {
        public static List<MPlan> GetList(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            return BTable.GetList(BLLFactory.Plan, aKey, aWheres, aSorts, aGroups, aColumns);
        }

        public static void GetDataReader(DbCommand aComm, IDbDataReaderCallBack aCallback)
        {
            BTable.GetDataReader(BLLFactory.Plan, aComm, aCallback);
        }

        public static void ReaderToModel(DbDataReader aReader, MPlan aTargetModel, params SqlColumn[] aColumns)
        {
            BTable.ReaderToModel(aReader, aTargetModel);
        }

        /// <summary>
        /// The ten plans of most cost over the days, each with its summed cost, impressions and clicks;
        /// null when the read failed.
        /// </summary>
        public static List<MPlan> GetTop10CostPlan(DBKey aKey, DateTime aStartDate, DateTime aEndDate)
        {
            // Rows dated from the start day's midnight to the end day's 23:59:59 are grouped into
            // one row per c_plan_id, with cost, impressions and clicks summed under their own
            // column names so the model is filled as usual, and ordered by c_rcost descending.
            List<MPlan> list = GetList(aKey,
                new List<SqlWhere> { BLLFactory.Plan.GetWhereBetweenAnd(ESqlConnectionSign.And, MPlan.CRDate, aStartDate.Date, aEndDate.Date.AddDays(1).AddSeconds(-1)) },
                new List<SqlSort> { new SqlSort { ColumnName = MPlan.CRCost, Order = ESqlOrder.Desc } },
                new List<SqlGroup> { BLLFactory.Plan.GetGroup(MPlan.CPlanID) },
                new SqlColumn { ColumnName = "c_plan_id, c_plan_name, SUM(c_rcost) AS c_rcost, SUM(c_rimpression) AS c_rimpression, SUM(c_rclick) AS c_rclick" });
            // The limit of ten is fixed here: fewer plans give a shorter list, and a null list
            // passes through as null.
            return list == null ? null : list.Take(10).ToList();
        }
    }
}
