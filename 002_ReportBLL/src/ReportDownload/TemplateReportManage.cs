/*
 * Downloads the creative report for one creative style at a time and stores its rows tagged with
 * that style. The three-argument Download records the style in _TemplateMold and then runs the
 * base download. During that download, Request adds the style to the report request, Scope narrows
 * the table condition to that style, and Read stamps the style on every row. The style must be set
 * through that overload first: the inherited two-argument Download uses whatever style was set
 * last, or 0 on a new instance.
 */
using System;
using System.Collections.Generic;
using CsvHelper;
using Jwsem.shenmaapi.Model;
using Pro.Common;
using Report.Bll.BLLManager;
using Report.Model.Common;
using Report.Model.ReportDB;
using Report.Model.ReportDB.TableColumn;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;

namespace Report.Bll.ReportDownload
{
    /// <summary>
    /// 下载并保存创意日报告到报表中心 (report 12, creative level), one creative style at a time: its
    /// rows are stored with TemplateID = the style.
    /// </summary>
    public class TemplateReportManage : BaseReportManage<MTemplate>
    {
        /// <summary>
        /// Current creative style. It is written only by the three-argument Download and read by
        /// Scope, Request and Read while the download runs.
        /// </summary>
        private int _TemplateMold;

        public TemplateReportManage(TaskCommand aComm) : base(aComm, BLLFactory.Template, ETemplate.RDate, 12, 7)
        {
        }

        public void Download(DateTime aStartdate, DateTime aEnddate, int templateMold)
        {
            _TemplateMold = templateMold;
            Download(aStartdate, aEnddate);
        }

        protected override List<SqlWhere> Scope()
        {
            // Equality on TemplateID, so the condition covers only the current style's rows.
            return new List<SqlWhere>() { BLLFactory.Template.GetWhereEqual(ESqlConnectionSign.And, ETemplate.TemplateID, _TemplateMold) };
        }

        protected override ReportRequestType Request(DateTime aStartDate, DateTime aEndDate)
        {
            ReportRequestType req = base.Request(aStartDate, aEndDate);
            // The base request is reused unchanged apart from creativeStyle.
            req.creativeStyle = _TemplateMold;
            return req;
        }

        // date, accountId, account, planId, plan, groupId, group, creativeId, creative, impressions, clicks, cost, ctr, cpc
        protected override MTemplate Read(CsvReader aReader)
        {
            MTemplate m = new MTemplate();
            m.RDate = MyConvert.ToDateTime(aReader.GetField<string>(0), "");
            m.AccountID = aReader.GetField<long>(1);
            m.AccountName = aReader.GetField<string>(2);
            // TemplateID is not in the file; it comes from the requested style.
            m.TemplateID = _TemplateMold;
            m.PlanID = aReader.GetField<long>(3);
            m.PlanName = aReader.GetField<string>(4);
            m.GroupID = aReader.GetField<long>(5);
            m.GroupName = aReader.GetField<string>(6);
            m.TemIdeaID = aReader.GetField<long>(7);
            m.TemIdeaDes = aReader.GetField<string>(8);
            m.RImpression = aReader.GetField<long>(9);
            m.RClick = aReader.GetField<long>(10);
            m.RCost = aReader.GetField<double>(11);
            // CTR from clicks and impressions; the file's column 12 is skipped.
            m.RCtr = Ctr(m.RClick, m.RImpression);
            m.RCpc = aReader.GetField<double>(13);
            return m;
        }
    }
}
