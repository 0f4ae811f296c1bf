/*
 * Maps report-day rows to their table through three columns read from an MReportDay.
 */
using Report.Model;
using Report.Model.ReportDB.TableColumn;
using Report.DataInterface.ReportDB.Basic;
using Report.DataSqlite.Base;
using System;
using System.Collections.Generic;

namespace Report.DataSqlite.ReportDB.Base
{
    public class DReportDay : DBasicTable<MReportDay>, IReportDay
    {
        /// <summary>
        /// DeviceType uses nameof, so its column name is the property's own name and follows any
        /// rename of it.
        /// </summary>
        public DReportDay() : base(MReportDay.TableName, "ID", new Dictionary<string, Func<MReportDay, object>>
        {
            { EReportDay.RType, m => m.GetRType() },
            { EReportDay.RDateTime, m => m.GetRDateTime() },
            { nameof(MReportDay.DeviceType), m => m.GetDeviceType() },
        })
        {
        }
    }
}
