/*
 * Maps creative-template report rows to their table and narrows the conditions built from a report
 * filter to one template style: Wheres keeps the base conditions and adds an equality on
 * TemplateID.
 */
using Report.Model.Common;
using Report.Model.ReportDB;
using Report.Model.ReportDB.TableColumn;
using Report.DataInterface.ReportDB.Basic;
using Report.DataSqlite.Base;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using System;
using System.Collections.Generic;

namespace Report.DataSqlite.ReportDB.Base
{
    public class DTemplate : DBasicTable<MTemplate>, ITemplate
    {
        /// <summary>
        /// TemIdeaID is passed as the last constructor argument, in the place where DKeyword passes
        /// KeywordID.
        /// </summary>
        public DTemplate() : base(MTemplate.TableName, "ID", new Dictionary<string, Func<MTemplate, object>>
        {
            { ETemplate.AccountID, m => m.GetAccountID() },
            { ETemplate.AccountName, m => m.GetAccountName() },
            { ETemplate.TemplateID, m => m.GetTemplateID() },
            { ETemplate.TemIdeaID, m => m.GetTemIdeaID() },
            { ETemplate.TemIdeaDes, m => m.GetTemIdeaDes() },
            { ETemplate.PlanID, m => m.GetPlanID() },
            { ETemplate.PlanName, m => m.GetPlanName() },
            { ETemplate.GroupID, m => m.GetGroupID() },
            { ETemplate.GroupName, m => m.GetGroupName() },
            { ETemplate.RDate, m => m.GetRDate() },
            { ETemplate.RCost, m => m.GetRCost() },
            { ETemplate.RImpression, m => m.GetRImpression() },
            { ETemplate.RClick, m => m.GetRClick() },
            { ETemplate.RCpc, m => m.GetRCpc() },
            { ETemplate.RCtr, m => m.GetRCtr() },
        }, ETemplate.TemIdeaID)
        {
        }

        /// <summary>
        /// The filter's days and its creative style, which the download stores as the TemplateID.
        /// </summary>
        protected override List<SqlWhere> Wheres(BaseReportFileFilter aFilter)
        {
            List<SqlWhere> lWhere = base.Wheres(aFilter);
            // The enum is cast to int, so the condition compares the stored TemplateID with the
            // enum member's number; a row saved under another style is left out, and the condition
            // is joined to the others with And.
            lWhere.Add(GetWhereEqual(ESqlConnectionSign.And, ETemplate.TemplateID, (int)aFilter.templateMold));
            return lWhere;
        }
    }
}
