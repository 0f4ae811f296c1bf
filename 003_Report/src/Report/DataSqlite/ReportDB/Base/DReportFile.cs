/*
 * Maps the rows that describe generated report files to their table, pairing each column with the
 * getter that reads it from an MReportFile.
 */
using Report.Model.MReportClient;
using Report.DataInterface.ReportDB.Basic;
using Report.DataSqlite.Base;
using System;
using System.Collections.Generic;

namespace Report.DataSqlite.ReportDB.Base
{
    public class DReportFile : DBasicTable<MReportFile>, IReportFile
    {
        /// <summary>
        /// Every column name here comes from nameof, so renaming an MReportFile property renames
        /// the column this mapping uses, and the database schema must carry the new name too.
        /// </summary>
        public DReportFile() : base(MReportFile.TableName, "ID", new Dictionary<string, Func<MReportFile, object>>
        {
            { nameof(MReportFile.AccountID), m => m.GetAccountID() },
            { nameof(MReportFile.AccountName), m => m.GetAccountName() },
            { nameof(MReportFile.FileUuid), m => m.GetFileUuid() },
            { nameof(MReportFile.FileName), m => m.GetFileName() },
            { nameof(MReportFile.FileExtension), m => m.GetFileExtension() },
            { nameof(MReportFile.FileStatus), m => m.GetFileStatus() },
            { nameof(MReportFile.FileCreateTime), m => m.GetFileCreateTime() },
            { nameof(MReportFile.ReportType), m => m.GetReportType() },
            { nameof(MReportFile.ReportStartDate), m => m.GetReportStartDate() },
            { nameof(MReportFile.ReportEndDate), m => m.GetReportEndDate() },
            { nameof(MReportFile.ReportDetails), m => m.GetReportDetails() },
            { nameof(MReportFile.Remark), m => m.GetRemark() },
        })
        {
        }
    }
}
