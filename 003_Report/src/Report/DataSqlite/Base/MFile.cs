using Report.Model.ReportDB;

namespace Report.DataSqlite.Base
{
    /// <summary>Columns of a downloaded report file's rows, as the plan table stores them.</summary>
    public class MFile
    {
        /// <summary>The day a row is for: the plan table's report date.</summary>
        public const string CFileDate = MPlan.CRDate;
    }
}
