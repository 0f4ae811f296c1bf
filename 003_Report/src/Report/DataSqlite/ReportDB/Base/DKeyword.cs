/*
 * Maps keyword report rows to their table: each column name is paired with the getter that reads
 * its value from an MKeyword, and no method of the base is overridden.
 */
using Report.Model.ReportDB;
using Report.Model.ReportDB.TableColumn;
using Report.DataInterface.ReportDB.Basic;
using Report.DataSqlite.Base;
using System;
using System.Collections.Generic;

namespace Report.DataSqlite.ReportDB.Base
{
    public class DKeyword : DBasicTable<MKeyword>, IKeyword
    {
        /// <summary>
        /// Unlike DQueryword this mapping carries RAvgPosition, and it passes KeywordID as the
        /// constructor's last argument, in the place where DAccountRegion passes RegionID.
        /// </summary>
        public DKeyword() : base(MKeyword.TableName, "ID", new Dictionary<string, Func<MKeyword, object>>
        {
            { EKeyword.PlanID, m => m.GetPlanID() },
            { EKeyword.PlanName, m => m.GetPlanName() },
            { EKeyword.GroupID, m => m.GetGroupID() },
            { EKeyword.GroupName, m => m.GetGroupName() },
            { EKeyword.KeywordID, m => m.GetKeywordID() },
            { EKeyword.KeywordName, m => m.GetKeywordName() },
            { EKeyword.RDate, m => m.GetRDate() },
            { EKeyword.RCost, m => m.GetRCost() },
            { EKeyword.RImpression, m => m.GetRImpression() },
            { EKeyword.RClick, m => m.GetRClick() },
            { EKeyword.RCtr, m => m.GetRCtr() },
            { EKeyword.RCpc, m => m.GetRCpc() },
            { EKeyword.RAvgPosition, m => m.GetRAvgPosition() },
        }, EKeyword.KeywordID)
        {
        }
    }
}
