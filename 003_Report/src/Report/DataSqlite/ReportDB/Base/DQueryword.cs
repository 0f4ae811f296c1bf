/*
 * Maps query-word report rows, each dated by RDate, to their table: each column name is paired
 * with the getter that reads its value from an MQueryword.
 */
using Report.Model.ReportDB;
using Report.Model.ReportDB.TableColumn;
using Report.DataInterface.ReportDB.Basic;
using Report.DataSqlite.Base;
using System;
using System.Collections.Generic;

namespace Report.DataSqlite.ReportDB.Base
{
    public class DQueryword : DBasicTable<MQueryword>, IQueryword
    {
        /// <summary>
        /// The list matches DSumQueryword's, except that this table keeps a single RDate where that
        /// one keeps RStartDate and REndDate; no fourth constructor argument is passed, unlike
        /// DKeyword and DAccountRegion.
        /// </summary>
        public DQueryword() : base(MQueryword.TableName, "ID", new Dictionary<string, Func<MQueryword, object>>
        {
            { EQueryword.RDate, m => m.GetRDate() },
            { EQueryword.Queryword, m => m.GetQueryword() },
            { EQueryword.Keyword, m => m.GetKeyword() },
            { EQueryword.AccountID, m => m.GetAccountID() },
            { EQueryword.AccountName, m => m.GetAccountName() },
            { EQueryword.PlanID, m => m.GetPlanID() },
            { EQueryword.PlanName, m => m.GetPlanName() },
            { EQueryword.GroupID, m => m.GetGroupID() },
            { EQueryword.GroupName, m => m.GetGroupName() },
            { EQueryword.IdeaID, m => m.GetIdeaID() },
            { EQueryword.IdeaName, m => m.GetIdeaName() },
            { EQueryword.KeywordID, m => m.GetKeywordID() },
            { EQueryword.RCost, m => m.GetRCost() },
            { EQueryword.RImpression, m => m.GetRImpression() },
            { EQueryword.RClick, m => m.GetRClick() },
            { EQueryword.RCtr, m => m.GetRCtr() },
            { EQueryword.RCpc, m => m.GetRCpc() },
        })
        {
        }
    }
}
