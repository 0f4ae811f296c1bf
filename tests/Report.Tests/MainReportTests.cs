/*
 * Covers three report-side pieces. The first test checks every grid set-up against a real SQLite
 * report database opened under a temporary data path. The second stores, lists and deletes
 * report-file records through BReportFile. The third checks how TaskSplitHelper divides a list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Report.Bll.BReportClient;
using Report.DataSqlite.Manager;
using Report.MainReport.Common;
using Report.Model;
using Report.Model.MReportClient;
using Report.MainReport.Config;
using Report.Model.CommEnum;
using Report.Model.Common;
using Report.Model.SQL.Model;
using Xunit;

namespace Report.Tests
{
    /// <summary>
    /// The class shares the "Platform" collection with ReportCommandTests, so xUnit runs them one
    /// after the other; both set static paths such as ReportConfig.ReportDataPath.
    /// </summary>
    [Collection("Platform")]
    public class MainReportTests
    {
        // Every grid set-up selects, sorts and indexes on columns its table has: SQLite throws on an unknown one.
        [Fact]
        public void EveryGridConfigSelectsColumnsOfItsTable()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            // The path is set before any database is opened, so whatever the test creates lands in
            // the directory that the finally block deletes.
            Report.Model.Config.ReportConfig.ReportDataPath = dir;
            try
            {
                using var conn = new DBManager().DbCon.GetConn(new DBKey { DBType = EDBType.SQLite, Key = "7" });
                var grids = typeof(DataGridConfig).GetNestedTypes();
                // The count pins the number of nested grid set-ups; a new grid must be added here
                // and must pass the query below.
                Assert.Equal(9, grids.Length);
                foreach (var grid in grids)
                {
                    // Reads a public static field by name; a grid type without DefaultSort,
                    // IndexColumn, GridShowColumns or ReportColumns gets null from GetField and
                    // fails with an exception.
                    T Get<T>(string name) => (T)grid.GetField(name).GetValue(null);
                    var sorts = Get<List<SqlSort>>("DefaultSort");
                    var index = Get<SqlColumn>("IndexColumn");
                    // The grid's table is taken from its first sort, and that first sort must be
                    // on the index column.
                    string table = sorts[0].TableName;
                    Assert.Equal(sorts[0].ColumnName, index.ColumnName);
                    // A shown column with no table name belongs to the grid's table; ReportColumns
                    // are used as written.
                    var columns = Get<List<SqlColumn>>("GridShowColumns").Append(index).Select(c => (c.TableName ?? table) + "." + c.ColumnName)
                        .Concat(Get<List<string>>("ReportColumns"));
                    using var cmd = conn.CreateCommand();
                    cmd.CommandText = "SELECT " + string.Join(",", columns) + " FROM " + table
                        + " ORDER BY " + string.Join(",", sorts.Select(s => s.TableName + "." + s.ColumnName + " " + s.Order));
                    // Running the query is enough: SQLite rejects an unknown column or table when
                    // it prepares the statement.
                    cmd.ExecuteReader().Dispose();
                }
            }
            finally { Directory.Delete(dir, true); }
        }

        // The list shows the account's files of the chosen type made between the dates; a file goes by its uid.
        [Fact]
        public void ReportFilesAreListedByTheFilterAndDeletedByUid()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            Report.Model.Config.ReportConfig.ReportDataPath = dir;
            var key = new DBKey { DBType = EDBType.ReportClient, Key = "7" };
            MReportFile File(string aUuid, int aType, DateTime aCreated) => new MReportFile { AccountID = 7, FileUuid = aUuid, ReportType = aType, FileCreateTime = aCreated };
            // Insert returns the number of records stored, 3.
            Assert.Equal(3, BReportFile.Insert(key, new List<MReportFile> { File("a", 1, DateTime.Today.AddHours(9)), File("b", 2, DateTime.Today), File("c", 1, DateTime.Today.AddDays(-9)) }));
            // The end date is today at midnight, yet "a" at 9:00 today is listed, so the end day
            // counts in full; "b" has the other type and "c", nine days old, falls before the
            // start.
            var filter = new ReportFileFilter { AccountId = 7, ReportType = ReportCatagory.Optimize_Account, StartDate = DateTime.Today.AddDays(-7), EndDate = DateTime.Today };
            Assert.Equal(new[] { "a" }, BReportFile.GetReportFile(key, filter).Select(f => f.FileUuid));
            Assert.True(BReportFile.DeleteByUid(key, "a"));
            Assert.Null(BReportFile.GetByIndex(key, "a"));
            // With no conditions GetList returns every record left, "b" then "c".
            Assert.Equal(new[] { "b", "c" }, BReportFile.GetList(key, null, null, null).Select(f => f.FileUuid));
        }

        [Fact]
        public void TaskSplitKeepsTheOrderBySizeAndByGroupCount()
        {
            var ids = new List<long> { 1, 2, 3, 4, 5 };
            // By size, five ids in chunks of 2 give 1,2 / 3,4 / 5; by group count they are dealt
            // in turn into 2 lists, giving 1,3,5 / 2,4.
            Assert.Equal(new[] { "1,2", "3,4", "5" }, TaskSplitHelper<long>.SplitCollectionsByPer(ids, 2).Select(l => string.Join(",", l)));
            Assert.Equal(new[] { "1,3,5", "2,4" }, TaskSplitHelper<long>.SplitCollectionsByGroup(ids, 2).Select(l => string.Join(",", l)));
        }
    }
}
