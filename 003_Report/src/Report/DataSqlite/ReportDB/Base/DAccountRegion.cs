/*
 * Maps account-region report rows to their table: the constructor pairs each column name with the
 * getter that reads its value from an MAccountRegion, and ReportKey widens the grouping key at
 * plan level.
 */
using Report.Model;
using Report.Model.Common;
using Report.Model.ReportDB;
using Report.Model.ReportDB.TableColumn;
using Report.DataInterface.ReportDB.Basic;
using Report.DataSqlite.Base;
using System;
using System.Collections.Generic;

namespace Report.DataSqlite.ReportDB.Base
{
    public class DAccountRegion : DBasicTable<MAccountRegion>, IAccountRegion
    {
        public DAccountRegion() : base(MAccountRegion.TableName, "ID", new Dictionary<string, Func<MAccountRegion, object>>
        {
            { EAccountRegion.RegionID, m => m.GetRegionID() },
            { EAccountRegion.RegionName, m => m.GetRegionName() },
            { EAccountRegion.PlanID, m => m.GetPlanID() },
            { EAccountRegion.PlanName, m => m.GetPlanName() },
            { EAccountRegion.RDate, m => m.GetRDate() },
            { EAccountRegion.RCost, m => m.GetRCost() },
            { EAccountRegion.RImpression, m => m.GetRImpression() },
            { EAccountRegion.RClick, m => m.GetRClick() },
            { EAccountRegion.RCtr, m => m.GetRCtr() },
            { EAccountRegion.RCpc, m => m.GetRCpc() },
        }, EAccountRegion.RegionID)
        {
        }

        /// <summary>
        /// At plan level a province is summed per plan.
        /// </summary>
        protected override string ReportKey(BaseReportFileFilter aFilter)
        {
            // At BaseReport_Plan the key is the two column names joined by a comma, PlanID then
            // RegionID, so the same region under two plans stays two rows; any other level keeps
            // the base key.
            return aFilter.ReportLevel == BaseReportLevel.BaseReport_Plan ? EAccountRegion.PlanID + ", " + EAccountRegion.RegionID : base.ReportKey(aFilter);
        }
    }
}
