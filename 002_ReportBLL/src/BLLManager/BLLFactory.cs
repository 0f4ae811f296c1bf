/*
 * Keeps one DBManager and one data-access object per report table in static readonly fields. Each
 * is made once, when the class is first touched, and every caller then shares it. The B* classes
 * and BTable take these objects and pass them on, so a table's commands always come from the same
 * instance.
 */
using Report.DataInterface.ReportDB.Basic;
using Report.DataSqlite.Manager;
using Report.DataSqlite.ReportDB.Base;

namespace Report.Bll.BLLManager
{
    /// <summary>
    /// The shared connection/lock manager and the data-access object of each report table.
    /// </summary>
    public static class BLLFactory
    {
        /// <summary>
        /// BTable asks this manager's DbCon.GetConn for the connection of each DBKey before it
        /// builds a command.
        /// </summary>
        public static readonly DBManager DBManager = new DBManager();

        public static readonly IAccountRpt AccountRpt = new DAccountRpt();
        public static readonly IPlan Plan = new DPlan();
        public static readonly IGroup Group = new DGroup();
        public static readonly IKeyword Keyword = new DKeyword();
        public static readonly IQueryword Queryword = new DQueryword();
        public static readonly ISumQueryword SumQueryword = new DSumQueryword();
        public static readonly ITemplate Template = new DTemplate();
        public static readonly IInvalidClick InvalidClick = new DInvalidClick();
        public static readonly IReportDay ReportDay = new DReportDay();
        public static readonly IAccountRegion AccountRegion = new DAccountRegion();
        public static readonly ICityReport CityReport = new DCityReport();
        public static readonly IReportFile ReportFile = new DReportFile();
        public static readonly IReportTask ReportTask = new DReportTask();
    }
}
