/*
 * Column names for a table that records a database version, a program version and an update time
 * against a database id.
 */
namespace Report.Model.ReportDB.TableColumn
{
    public class EDBVersion
    {
        public const string DatabaseID = "DatabaseID";
        public const string DataBaseVer = "DataBaseVer";
        public const string ProgramVer = "ProgramVer";
        public const string UpdateTime = "UpdateTime";
    }
}
