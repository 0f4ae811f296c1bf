/*
 * Maps report task rows to their table, pairing each column with the getter that reads it from an
 * MReportTask.
 */
using Report.Model.MReportClient;
using Report.DataInterface.ReportDB.Basic;
using Report.DataSqlite.Base;
using System;
using System.Collections.Generic;

namespace Report.DataSqlite.ReportDB.Base
{
    public class DReportTask : DBasicTable<MReportTask>, IReportTask
    {
        /// <summary>
        /// TaskUuid, TaskStatus and Remark take their column names from MReportTask's Column_
        /// constants; the rest are the property names through nameof, which follow a rename of the
        /// property.
        /// </summary>
        public DReportTask() : base(MReportTask.TableName, "ID", new Dictionary<string, Func<MReportTask, object>>
        {
            { nameof(MReportTask.AccountID), m => m.GetAccountID() },
            { MReportTask.Column_TaskUuid, m => m.GetTaskUuid() },
            { MReportTask.Column_TaskStatus, m => m.GetTaskStatus() },
            { nameof(MReportTask.TaskCreateTime), m => m.GetTaskCreateTime() },
            { nameof(MReportTask.FileName), m => m.GetFileName() },
            { nameof(MReportTask.FileExtension), m => m.GetFileExtension() },
            { nameof(MReportTask.ReportStartDate), m => m.GetReportStartDate() },
            { nameof(MReportTask.ReportEndDate), m => m.GetReportEndDate() },
            { nameof(MReportTask.ReportDetails), m => m.GetReportDetails() },
            { MReportTask.Column_Remark, m => m.GetRemark() },
        })
        {
        }
    }
}
