/*
 * Tests the SQLite data layer directly against one account database: how connections and writer
 * locks are shared per account, how models survive a replace-then-select, and what the command
 * builders produce for filters, grouping, sorting, per-day and range totals, and soft deletes.
 * Every test gets a fresh temporary folder, which is set as ReportConfig.ReportDataPath before the
 * connection for account 42 is opened, and Dispose closes that connection and removes the folder.
 * Rows are written through each table's own replace command, and results are read back through the
 * Rows and Scalar helpers on that same connection.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using Report.Bll.InvalidClickReport;
using Report.DataInterface.Basic;
using Report.DataSqlite.Manager;
using Report.DataSqlite.ReportDB.Base;
using Report.Model;
using Report.Model.CommEnum;
using Report.Model.Common;
using Report.Model.Config;
using Report.Model.MReportClient;
using Report.Model.ReportDB;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using Xunit;

namespace Report.Tests
{
    // Tests that point ReportConfig at their own folders share one collection, so they never run at once.
    [Collection("Platform")]
    public class DataSqliteTests : IDisposable
    {
        /// <summary>
        /// A separate folder per test instance, so the databases of different tests never mix.
        /// </summary>
        readonly string _dir = Directory.CreateTempSubdirectory().FullName;
        readonly DBManager _db = new DBManager();
        readonly DbConnection _conn;
        /// <summary>
        /// Two fixed adjacent days for range tests, with Today kept apart for the paths that treat
        /// the current day specially.
        /// </summary>
        static readonly DateTime D1 = new DateTime(2024, 3, 1), D2 = D1.AddDays(1), Today = DateTime.Today;

        public DataSqliteTests()
        {
            // Set before GetConn, because the database file's location comes from this path: the
            // test below expects it at _dir/42.db.
            ReportConfig.ReportDataPath = _dir;
            _conn = _db.DbCon.GetConn(new DBKey { DBType = EDBType.SQLite, Key = "42" });
        }

        /// <summary>
        /// The connection is closed first so the database file is not held open while its folder is
        /// deleted.
        /// </summary>
        public void Dispose() { _conn.Dispose(); Directory.Delete(_dir, true); }

        [Fact]
        public void EveryDatabaseOfAnAccountSharesOneFileConnectionAndLock()
        {
            var other = new DBKey { DBType = EDBType.PlanRpt, Key = "42" };
            // A different database type with the same account key returns the very same connection
            // object, so all tables of one account live in one file.
            Assert.Same(_conn, _db.DbCon.GetConn(other));
            Assert.Equal(Path.Combine(_dir, "42.db"), DBFileManager.GetDatabasePath(other));
            Assert.True(File.Exists(DBFileManager.GetDatabasePath(other)));
            // Opening the connection alone has created the DatabaseVersion table and filled it;
            // the asserted value is its highest row.
            Assert.Equal("1.0.0.1", Scalar("select max(Version) from DatabaseVersion"));
            _db.DBLock.AcquireWriter(other);
            // This writer request uses the SQLite type rather than PlanRpt, yet it still waits, so
            // the lock is held per account key and not per database type.
            var blocked = System.Threading.Tasks.Task.Run(() => { _db.DBLock.AcquireWriter(new DBKey { DBType = EDBType.SQLite, Key = "42" }); });
            // Still blocked after 200 ms while the other writer holds the lock.
            Assert.False(blocked.Wait(200));
            _db.DBLock.ReleaseWriter(other);
            // Completes once the first writer releases the lock.
            Assert.True(blocked.Wait(2000));
        }

        // Each table keeps one row per key: a second replace of the same key overwrites the first.
        [Fact]
        public void ReplaceThenSelectRoundTripsEachModel()
        {
            // Reading the column back must give exactly one row holding the second value; cost
            // comes back as a double.
            RoundTrip(new DPlan(), new MPlan { PlanID = 1, PlanName = "p", RDate = D1, RCost = 1 }, new MPlan { PlanID = 1, PlanName = "p", RDate = D1, RCost = 2.5 }, MPlan.CRCost, 2.5);
            // Integer columns come back as long, which is why every integer expectation here has
            // the L suffix.
            RoundTrip(new DGroup(), new MGroup { GroupID = 1, RDate = D1, RClick = 1 }, new MGroup { GroupID = 1, RDate = D1, RClick = 7 }, "RClick", 7L);
            // Stored column names can differ from property names: CityName is read back from
            // City_Name.
            RoundTrip(new DCityReport(), new MCityReport { CityID = 3, PlanID = 1, RDate = D1, CityName = "a" }, new MCityReport { CityID = 3, PlanID = 1, RDate = D1, CityName = "b" }, "City_Name", "b");
            RoundTrip(new DInvalidClick(), new MInvalidClick { RDate = D1, Clicks = 1 }, new MInvalidClick { RDate = D1, Clicks = 9 }, "Clicks", 9L);
            RoundTrip(new DAccountRpt(), new MAccountRpt { AccountID = 42, RDate = D1, AccountName = "x" }, new MAccountRpt { AccountID = 42, RDate = D1, AccountName = "y" }, "AccountName", "y");
            RoundTrip(new DKeyword(), new MKeyword { KeywordID = 5, RDate = D1, RAvgPosition = 1 }, new MKeyword { KeywordID = 5, RDate = D1, RAvgPosition = 2.5 }, "RAvgPosition", 2.5);
            RoundTrip(new DQueryword(), new MQueryword { Queryword = "q", RDate = D1, RCpc = 1 }, new MQueryword { Queryword = "q", RDate = D1, RCpc = 3 }, "RCpc", 3.0);
            RoundTrip(new DSumQueryword(), new MSumQueryword { Queryword = "q", RStartDate = D1, REndDate = D2 }, new MSumQueryword { Queryword = "q", RStartDate = D1, REndDate = D2, Keyword = "k" }, "Keyword", "k");
            RoundTrip(new DTemplate(), new MTemplate { TemIdeaID = 2, RDate = D1, TemIdeaDes = "a" }, new MTemplate { TemIdeaID = 2, RDate = D1, TemIdeaDes = "b" }, "TemIdeaDes", "b");
            // Both rows are identical, so this only checks that a repeated replace leaves a single
            // row.
            RoundTrip(new DReportDay(), new MReportDay { RDateTime = D1, DeviceType = 1 }, new MReportDay { RDateTime = D1, DeviceType = 1 }, "RDateTime", D1);
            RoundTrip(new DAccountRegion(), new MAccountRegion { RegionID = 4, PlanID = 1, RDate = D1, RegionName = "a" }, new MAccountRegion { RegionID = 4, PlanID = 1, RDate = D1, RegionName = "b" }, "RegionName", "b");
            // Rows with the same FileUuid collapse into one, taking the second row's creation
            // time.
            RoundTrip(new DReportFile(), new MReportFile { FileUuid = "f", FileStatus = 1, FileCreateTime = D1 }, new MReportFile { FileUuid = "f", FileStatus = 2, FileCreateTime = D2 }, "FileCreateTime", D2);
            RoundTrip(new DReportTask(), new MReportTask { TaskUuid = "t", TaskStatus = 1 }, new MReportTask { TaskUuid = "t", TaskStatus = 3 }, MReportTask.Column_TaskStatus, 3L);
        }

        [Fact]
        public void SelectFiltersSortsAndGroups()
        {
            // Click counts are powers of two (1, 2, 4, 8, 16, 32), so every sum shows exactly
            // which rows were counted.
            var dal = new DGroup();
            Replace(dal, G(1, 10, "abc", D1, 1), G(1, 10, "abc", D2, 2), G(1, 11, "xabx", D1, 4), G(1, 12, "abc", D1, 8), G(2, 13, "abc", D1, 16), G(1, 10, "abc", D2.AddDays(1), 32));
            var where = new List<SqlWhere>
            {
                // Plan 1, days D1 to D2 inclusive, groups 10 or 11: this keeps the group 10 rows
                // on D1 and D2 (1+2=3) and the group 11 row (4), and drops group 12 (not listed),
                // group 13 (plan 2) and the row after D2.
                dal.GetWhereEqual(ESqlConnectionSign.And, "PlanID", 1L),
                dal.GetWhereBetweenAnd(ESqlConnectionSign.And, "RDate", D1, D2),
                dal.GetWhereContain(ESqlConnectionSign.And, "GroupID", new List<long> { 10, 11 }),
            };
            // The SqlColumn arguments replace the default column list, so each row reads as r[0]
            // the group and r[1] its sum.
            var cmd = dal.GetSelectCommand(_conn, where, new List<SqlSort> { dal.GetSort("GroupID", ESqlOrder.Desc) }, new List<SqlGroup> { dal.GetGroup("GroupID") },
                new SqlColumn { ColumnName = "GroupID" }, new SqlColumn { ColumnName = "SUM(RClick)" });
            Assert.Equal(new[] { "11:4", "10:3" }, Rows(cmd, r => r[0] + ":" + r[1]));
            // Two ranges on one column, the same column first in two brackets and a list left out each bind their own values.
            where = new List<SqlWhere> { dal.GetWhereBetweenAnd(ESqlConnectionSign.And, "RDate", D1, D2), dal.GetWhereBetweenAnd(ESqlConnectionSign.And, "RDate", D2, D2.AddDays(1)) };
            // The two ranges D1–D2 and D2–D2+1 overlap only on D2, leaving group 10's click count
            // of 2.
            Assert.Equal(new[] { "10:2" }, Grouped(dal, "GroupID", "RClick", where));
            where = new List<SqlWhere> { dal.GetWhereEqual(ESqlConnectionSign.And, "PlanID", 1L), Bracket(dal.GetWhereEqual(ESqlConnectionSign.And, "PlanID", 1L)),
                Bracket(dal.GetWhereEqual(ESqlConnectionSign.And, "PlanID", 2L), dal.GetWhereEqual(ESqlConnectionSign.OR, "GroupID", 12L)), dal.GetWhereNotContain(ESqlConnectionSign.And, "GroupID", new List<long> { 11 }) };
            // Plan 1, and plan 1 again, and (plan 2 or group 12), and group not 11: only the plan
            // 1 row of group 12 qualifies, so the result is 12:8.
            Assert.Equal(new[] { "12:8" }, Grouped(dal, "GroupID", "RClick", where));

            // The other tables group before they sort too.
            Replace(new DCityReport(), C(1, 7, D1, 10), C(1, 8, D1, 20), C(2, 7, D1, 40));
            // City 7 sums 10+40=50 across plans 1 and 2, and city 8 has 20; sorted descending by
            // city, 8 comes first.
            Assert.Equal(new[] { "8:20", "7:50" }, Grouped(new DCityReport(), "City_ID", "R_Click"));
            Replace(new DInvalidClick(), new MInvalidClick { RDate = D1, Clicks = 5 }, new MInvalidClick { RDate = D2, Clicks = 5 }, new MInvalidClick { RDate = Today, Clicks = 3 });
            // Grouped by the Clicks value itself: the two rows with 5 sum to 10, and the single 3
            // stays 3.
            Assert.Equal(new[] { "5:10", "3:3" }, Grouped(new DInvalidClick(), "Clicks", "Clicks"));
            Replace(new DPlan(), P(1, D1, 1, 1, 1), P(1, D2, 2, 1, 1), P(2, D1, 4, 1, 1));
            // Plan 1 costs 1+2=3 and plan 2 costs 4; sorted descending by plan id.
            Assert.Equal(new[] { "2:4", "1:3" }, Grouped(new DPlan(), MPlan.CPlanID, MPlan.CRCost));
        }

        // A per-day filter that starts today reads today's rows.
        [Fact]
        public void ReportsFromTodayReadTodaysRows()
        {
            var today = new BaseReportFileFilter { StartDate = Today, EndDate = Today, IsSingleDay = true };
            var group = new DGroup();
            Replace(group, G(1, 10, "a", D1, 1), G(1, 10, "a", Today, 2));
            // Only today's row counts, giving 2 rather than the 3 that the D1 row would add.
            Assert.Equal(new object[] { 2L }, Rows(group.GetSelectSingleCommand(_conn, today, null, null, null, null), r => r["SumRClick"]));
            var city = new DCityReport();
            Replace(city, C(1, 7, D1, 10), C(1, 7, Today, 20));
            Assert.Equal(new object[] { 20L }, Rows(city.GetSelectSingleCommand(_conn, today, null, null, null, null), r => r["Total_Click"]));
            var invalid = new DInvalidClick();
            Replace(invalid, new MInvalidClick { RDate = D1, Clicks = 5 }, new MInvalidClick { RDate = Today, Clicks = 3 });
            Assert.Equal(new object[] { 3L }, Rows(invalid.GetSelectSingleCommand(_conn, today, null, null, null, null), r => r["Clicks"]));
        }

        [Fact]
        public void ReportQueriesTotalTheDateRangeOrToday()
        {
            var plan = new DPlan();
            Replace(plan, P(1, D1, 1, 10, 100), P(2, D1, 2, 30, 100), P(1, D2, 50, 50, 50), P(1, Today, 4, 1, 10), P(2, Today, 6, 1, 10));
            var byPlan = new List<SqlSort> { plan.GetSort(MPlan.CPlanID, ESqlOrder.Asc) };
            var range = new BaseReportFileFilter { StartDate = D1, EndDate = D2 };
            // Plan 1 over D1–D2: cost 1+50=51, clicks 60, impressions 150, CTR 60/150×100=40; plan
            // 2: 2, 30, 100 and 30. Today's rows fall outside the range.
            Assert.Equal(new[] { "1:51:60:150:40", "2:2:30:100:30" }, Rows(plan.GetSelectSingleCommand(_conn, range, null, null, byPlan, null), r => $"{r[MPlan.CPlanID]}:{r["ALLCOST"]}:{r["ALLCLICK"]}:{r["ALLIMPRESSION"]}:{r["CTR"]}"));
            range.IsSingleDay = true;
            // Per day and restricted to plan 1, each day's row keeps its own cost: 1 on D1 and 50
            // on D2.
            Assert.Equal(new object[] { 1.0, 50.0 }, Rows(plan.GetSelectSingleCommand(_conn, range, new List<long> { 1 }, null, byPlan, null), r => r["ALLCOST"]));
            var today = new BaseReportFileFilter { StartDate = Today, EndDate = Today, IsSingleDay = true };
            // A single-day filter on today returns each plan's row for today, ordered by plan: 4
            // then 6.
            Assert.Equal(new object[] { 4.0, 6.0 }, Rows(plan.GetSelectSingleCommand(_conn, today, null, null, byPlan, null), r => r["ALLCOST"]));

            // City level: each city row carries its own city's totals.
            var city = new DCityReport();
            Replace(city, C(1, 7, D1, 10), C(1, 8, D1, 20), C(1, 7, D2, 40));
            var byCity = new BaseReportFileFilter { StartDate = D1, EndDate = D2, ReportLevel = BaseReportLevel.City };
            // Rows stay one per stored row, sorted by ID, while Total_Click holds the whole
            // range's sum for that row's city: city 7 totals 10+40=50.
            Assert.Equal(new[] { "7:10:50", "8:20:20", "7:40:50" }, Rows(city.GetSelectSingleCommand(_conn, byCity, null, null, new List<SqlSort> { city.GetSort("ID", ESqlOrder.Asc) }, null), r => $"{r["City_ID"]}:{r["R_Click"]}:{r["Total_Click"]}"));

            // The shared family: over the range one row per keyword (its last), summed, with CTR and CPC of the sums; per day its rows.
            var keyword = new DKeyword();
            Replace(keyword, new MKeyword { KeywordID = 5, RDate = D1, RClick = 2, RImpression = 10, RCost = 4 }, new MKeyword { KeywordID = 5, RDate = D2, RClick = 3, RImpression = 10, RCost = 2 });
            var days = new BaseReportFileFilter { StartDate = D1, EndDate = D2 };
            // Keyword 5 over D1–D2 returns ID 2 with clicks 2+3=5, cost 6, impressions 20, CTR
            // 5/20 scaled to 2500 and CPC 6/5=1.2.
            Assert.Equal(new[] { "2:5:6:20:2500:1.2" }, Rows(keyword.GetSelectSingleCommand(_conn, days, new List<long> { 2 }, null, null, null), r => $"{r["ID"]}:{r["RClick"]}:{r["RCost"]}:{r["RImpression"]}:{r["RCtr"]}:{r["RCpc"]}"));
            days.IsSingleDay = true;
            // Per day, restricted to ID 2, only the D2 row with 3 clicks is returned.
            Assert.Equal(new object[] { 3L }, Rows(keyword.GetSelectSingleCommand(_conn, days, new List<long> { 2 }, null, null, null), r => r["RClick"]));

            // Account totals over several days come back as one typed account row.
            var account = new DAccountRpt();
            Replace(account, new MAccountRpt { AccountID = 42, RDate = D1, RCost = 3, RClick = 2, RImpression = 4 }, new MAccountRpt { AccountID = 42, RDate = D2, RCost = 5, RClick = 2, RImpression = 4 });
            // One row carrying the last day's ID and date, cost 3+5=8, clicks 4, CPC 8/4=2 and CTR
            // 4/8 scaled to 5000; the date is formatted the same way on both sides.
            Assert.Equal(new[] { "2:42:" + D2 + ":8:4:2:5000" }, Rows(account.GetSelectAllCommand(_conn, D1, D2, null, null, null), r => $"{r["ID"]}:{r["AccountID"]}:{(DateTime)r["RDate"]}:{r["RCost"]}:{r["RClick"]}:{r["RCpc"]}:{r["RCtr"]}"));
        }

        // Per day, each row carries its own day's totals and date; the caller's conditions pick the rows.
        [Fact]
        public void SingleDayReportRowsKeepTheirOwnDayAndTheCallersConditions()
        {
            var group = new DGroup();
            Replace(group, G(1, 10, "a", D1, 1), G(1, 10, "a", D2, 2), G(1, 11, "b", D1, 4));
            var days = new BaseReportFileFilter { StartDate = D1, EndDate = D2, IsSingleDay = true };
            // Group 10 gives two rows, 1 on D1 and 2 on D2, rather than one row of 3.
            Assert.Equal(new[] { "10:1", "10:2", "11:4" }, Rows(group.GetSelectSingleCommand(_conn, days, null, null, new List<SqlSort> { group.GetSort("UUID", ESqlOrder.Asc) }, null), r => r["GroupID"] + ":" + r["SumRClick"]));

            var invalid = new DInvalidClick();
            Replace(invalid, new MInvalidClick { RDate = D1, Clicks = 5 }, new MInvalidClick { RDate = D2, Clicks = 3 });
            var models = new List<MInvalidClick>();
            // Reads the per-day rows into models through the business layer's reader callback, so
            // each model's RDate is checked as it gets mapped.
            BInvalidClick.GetDataReader(invalid.GetSelectSingleCommand(_conn, days, null, null, null, null), r => { while (r.Read()) { var m = new MInvalidClick(); BInvalidClick.ReaderToModel(r, m); models.Add(m); } });
            Assert.Equal(new[] { D1 + ":5", D2 + ":3" }, models.Select(m => m.RDate + ":" + m.Clicks));

            var template = new DTemplate();
            Replace(template, new MTemplate { TemIdeaID = 1, GroupID = 1, RDate = D1, RClick = 1 }, new MTemplate { TemIdeaID = 2, GroupID = 2, RDate = D1, RClick = 2 });
            var oneGroup = new List<SqlWhere> { template.GetWhereEqual(ESqlConnectionSign.And, "GroupID", 1L) };
            // The extra condition keeps only GroupID 1's row, even within the per-day query.
            Assert.Equal(new object[] { 1L }, Rows(template.GetSelectSingleCommand(_conn, days, null, oneGroup, null, null), r => r["RClick"]));
            // A sort on a column needs no table name.
            var byClicks = new List<SqlSort> { new SqlSort { ColumnName = "RClick", Order = ESqlOrder.Desc } };
            // A sort given only as a column name still orders the per-day rows: 2 before 1.
            Assert.Equal(new object[] { 2L, 1L }, Rows(template.GetSelectSingleCommand(_conn, days, null, null, byClicks, null), r => r["RClick"]));
        }

        [Fact]
        public void PlanDeleteFlagsRowsAndRestoreClearsTheFlag()
        {
            var plan = new DPlan();
            Replace(plan, P(1, D1, 1, 1, 1), P(2, Today, 1, 1, 1));
            var today = new List<SqlWhere> { plan.GetWhereEqual(ESqlConnectionSign.And, MPlan.CRDate, Today) };
            // The delete with a condition reports one affected row, today's plan 2.
            Assert.Equal(1, plan.ExecuteNonQuery(plan.GetDeleteCommand(_conn, today)));
            // Both rows are still present: the delete only set plan 2's flag to 1.
            Assert.Equal(new[] { "1:0", "2:1" }, Rows(plan.GetSelectCommand(_conn, null, new List<SqlSort> { plan.GetSort(MPlan.CPlanID, ESqlOrder.Asc) }, null), r => r[MPlan.CPlanID] + ":" + r[MPlan.CIsdeleted]));
            plan.ExecuteNonQuery(plan.GetRestoreCommand(_conn, today));
            // Restoring with the same condition brings the flag sum back to 0.
            Assert.Equal(0L, Scalar("select sum(c_isdeleted) from plan"));
            plan.ExecuteNonQuery(plan.GetDeleteCommand(_conn, 1L));
            // The overload taking an id removes a row outright, so the count drops from 2 to 1.
            Assert.Equal(1L, Scalar("select count(*) from plan"));
        }

        static MGroup G(long plan, long group, string name, DateTime day, long click) => new MGroup { PlanID = plan, GroupID = group, GroupName = name, RDate = day, RClick = click };
        static MPlan P(long id, DateTime day, double cost, long click, long impression) => new MPlan { PlanID = id, RDate = day, RCost = cost, RClick = click, RImpression = impression };
        static MCityReport C(long plan, long city, DateTime day, long click) => new MCityReport { PlanID = plan, CityID = city, RDate = day, RClick = click };

        /// <summary>
        /// Wraps the given conditions in one parenthesised condition, joined with And to the
        /// conditions around it.
        /// </summary>
        static SqlWhere Bracket(params SqlWhere[] wheres) => new SqlWhere { Search = ESqlSearchSign.Bracket, Connection = ESqlConnectionSign.And, Wheres = wheres.ToList() };

        // Each group's key and sum, the keys descending.
        List<string> Grouped<T>(IBasicTable<T> dal, string column, string sum, List<SqlWhere> where = null) =>
            Rows(dal.GetSelectCommand(_conn, where, new List<SqlSort> { dal.GetSort(column, ESqlOrder.Desc) }, new List<SqlGroup> { dal.GetGroup(column) },
                new SqlColumn { ColumnName = column }, new SqlColumn { ColumnName = "SUM(" + sum + ")" }), r => r[0] + ":" + r[1]);

        /// <summary>
        /// One replace command is built and reused: SetParameter refills its values before each row
        /// is executed.
        /// </summary>
        void Replace<T>(IBasicTable<T> dal, params T[] rows)
        {
            var cmd = dal.GetReplaceCommand(_conn);
            foreach (var row in rows)
            {
                dal.SetParameter(cmd, row);
                dal.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Selecting just the one column with no filter must return exactly one row, so the second
        /// replace must have overwritten the first.
        /// </summary>
        void RoundTrip<T>(IBasicTable<T> dal, T first, T second, string column, object expected)
        {
            Replace(dal, first, second);
            Assert.Equal(new object[] { expected }, Rows(dal.GetSelectCommand(_conn, null, null, null, new SqlColumn { ColumnName = column }), r => r[0]));
        }

        /// <summary>
        /// Raw SQL on the shared test connection, for checks that no table class offers.
        /// </summary>
        object Scalar(string sql)
        {
            using var cmd = _conn.CreateCommand();
            cmd.CommandText = sql;
            return cmd.ExecuteScalar();
        }

        /// <summary>
        /// The reader is disposed before returning, so the same connection can run the next
        /// command.
        /// </summary>
        static List<T> Rows<T>(DbCommand cmd, Func<DbDataReader, T> read)
        {
            var rows = new List<T>();
            using (var reader = cmd.ExecuteReader())
                while (reader.Read()) rows.Add(read(reader));
            return rows;
        }
    }
}
