/*
 * Maps summed query-word rows to their table: each row covers the range from RStartDate to
 * REndDate rather than one RDate, and each column is paired with the getter that reads it from an
 * MSumQueryword.
 */
using Report.Model.ReportDB;
using Report.Model.ReportDB.TableColumn;
using Report.DataInterface.ReportDB.Basic;
using Report.DataSqlite.Base;
using System;
using System.Collections.Generic;

namespace Report.DataSqlite.ReportDB.Base
{
    public class DSumQueryword : DBasicTable<MSumQueryword>, ISumQueryword
    {
        /// <summary>
        /// Apart from the two range columns, the list names the same columns as DQueryword's in the
        /// same order; like it, this passes no fourth constructor argument.
        /// </summary>
        public DSumQueryword() : base(MSumQueryword.TableName, "ID", new Dictionary<string, Func<MSumQueryword, object>>
        {
            { ESumQueryword.RStartDate, m => m.GetRStartDate() },
            { ESumQueryword.REndDate, m => m.GetREndDate() },
            { ESumQueryword.Queryword, m => m.GetQueryword() },
            { ESumQueryword.Keyword, m => m.GetKeyword() },
            { ESumQueryword.AccountID, m => m.GetAccountID() },
            { ESumQueryword.AccountName, m => m.GetAccountName() },
            { ESumQueryword.PlanID, m => m.GetPlanID() },
            { ESumQueryword.PlanName, m => m.GetPlanName() },
            { ESumQueryword.GroupID, m => m.GetGroupID() },
            { ESumQueryword.GroupName, m => m.GetGroupName() },
            { ESumQueryword.IdeaID, m => m.GetIdeaID() },
            { ESumQueryword.IdeaName, m => m.GetIdeaName() },
            { ESumQueryword.KeywordID, m => m.GetKeywordID() },
            { ESumQueryword.RCost, m => m.GetRCost() },
            { ESumQueryword.RImpression, m => m.GetRImpression() },
            { ESumQueryword.RClick, m => m.GetRClick() },
            { ESumQueryword.RCtr, m => m.GetRCtr() },
            { ESumQueryword.RCpc, m => m.GetRCpc() },
        })
        {
        }
    }
}
