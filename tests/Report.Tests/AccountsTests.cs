/*
 * Runs the account-report business layer against a temporary platform folder made by
 * TestPlatform.Create and the SQLite databases of accounts 7 and 8. xUnit builds a new instance
 * for each test, so the field initializer and the constructor give every test its own folder, its
 * two platform rows, its accounts.csv and its report-file folder. The tests store rows and read
 * them back through the grid, index and day-series queries, download from the platform, check the
 * banner figures, and open the generated xls, PPT and PDF files to find the figures in them. They
 * also test the region lookups and the database-version upgrades, which share each account's
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using Pro.Common;
using DocumentFormat.OpenXml.Packaging;
using NPOI.HSSF.UserModel;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.Content;
using PdfSharpCore.Pdf.Content.Objects;
using PdfSharpCore.Pdf.IO;
using Report.Bll.BCommons;
using Report.Bll.BLLManager;
using Report.Bll.BReportClient;
using Report.Bll.BReportFactory;
using Report.Bll.BReportFactory.OptimizeReport;
using Report.Bll.ReportDB;
using Report.Bll.UpdateDB;
using Report.Bll.ReportDownload;
using Report.Model;
using Report.Model.CommEnum;
using Report.Model.Common;
using Report.Model.MReportClient;
using Report.MainReport.Utils;
using Report.Model.ReportDB;
using Report.Model.SQL.Model;
using Xunit;

namespace Report.Tests
{
    [Collection("Platform")]
    public class AccountsTests
    {
        /// <summary>
        /// Gives a day relative to today, so D(-3) is three days ago; the platform rows and report
        /// ranges all lie in the past.
        /// </summary>
        static DateTime D(int aDays) => DateTime.Today.AddDays(aDays);

        /// <summary>
        /// Stands for account 7, the account in the platform rows and in accounts.csv.
        /// </summary>
        static readonly DBKey Key = new DBKey { DBType = EDBType.SQLite, Key = "7" };

        // date, account, plan, impressions, clicks, cost, invalid clicks, invalid cost
        readonly string _dir = TestPlatform.Create("p7", D(-3).ToString("yyyy-MM-dd") + ",7,1,100,10,30,0,0", D(-2).ToString("yyyy-MM-dd") + ",7,2,200,20,40,0,0");

        /// <summary>
        /// Gives account 7 a balance of 1000 and a budget of 50; the seven-day banner test reads
        /// these back, and account 8 is left out on purpose.
        /// </summary>
        public AccountsTests()
        {
            File.WriteAllText(Path.Combine(_dir, "accounts.csv"), "id,name,username,password,token,balance,budget,status\n7,a7,u7,p7,t7,1000,50,100\n");
            // Each generated report lands in the files subfolder of this test's folder, where the
            // tests open it by task uuid.
            BGlobalConfig.ReportFileFolder = Path.Combine(_dir, "files");
        }

        /// <summary>
        /// Only the date and the cost vary; 4 clicks out of 100 impressions give a CPC of 2.5 for a
        /// cost of 10, and a CTR of 0.04 times 10000, which is 400.
        /// </summary>
        static MAccountRpt Row(DateTime aDay, double aCost) => new MAccountRpt { AccountID = 7, AccountName = "a7", RDate = aDay, RCost = aCost, RImpression = 100, RClick = 4, RCpc = 2.5, RCtr = 400 };

        static DbConnection Conn() => BLLFactory.DBManager.DbCon.GetConn(Key);

        static object Scalar(string aSql, string aUuid = null, DBKey aKey = null)
        {
            var c = BLLFactory.DBManager.DbCon.GetConn(aKey ?? Key).CreateCommand();
            c.CommandText = aSql;
            c.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@uuid", aUuid));
            return c.ExecuteScalar();
        }

        static void Exec(string aSql) { var c = Conn().CreateCommand(); c.CommandText = aSql; c.ExecuteNonQuery(); }

        [Fact]
        public void GridLoadsRowsInTheCallersOrderFromItsIndexQuery()
        {
            // Replace reports the count of rows written, which is three here.
            Assert.Equal(3, BAccountRpt.Replace(Key, new List<MAccountRpt> { Row(D(-3), 1), Row(D(-2), 2), Row(D(-1), 3) }));
            // The range covers D(-3) to D(-2), so the D(-1) row stays out of the result.
            var filter = new BaseReportFileFilter { StartDate = D(-3), EndDate = D(-2), IsSingleDay = true, AccountName = "a7" };
            var ids = new List<long>();
            using (var reader = BAccountRpt.GridSelectIndexCommand(Key, filter, null, null, new SqlColumn { ColumnName = "ID" }).ExecuteReader())
                while (reader.Read()) ids.Add((long)reader[0]);
            // Reversing the IDs checks that GridLoadData keeps the order of the list it is given
            // rather than re-sorting: costs 2 then 1.
            ids.Reverse();
            var rows = BAccountRpt.GridLoadData(Key, ids, filter, null).Cast<VAccountRpt>().ToList();
            Assert.Equal(new[] { 2.0, 1.0 }, rows.Select(r => r.RCost));
            // For a single-day filter, the range column shows just the row's own date.
            Assert.Equal(D(-2).ToShortDateString(), rows[0].VDataRange);
        }

        [Fact]
        public void GetByIndexFindsTheAccountsRowOfThatDate()
        {
            BAccountRpt.Insert(Key, new List<MAccountRpt> { Row(D(-3), 1), Row(D(-2), 2) });
            // The lookup takes the account, 0 and the date, and returns the single row stored for
            // that day.
            Assert.Equal(2, BAccountRpt.GetByIndex(Conn(), 7, 0, D(-2)).RCost);
            // The update sets RCost to 9 only on the row whose RDate is D(-3).
            BAccountRpt.Update(Key, new List<SqlWhere> { BLLFactory.AccountRpt.GetWhereEqual(Model.SQL.Enum.ESqlConnectionSign.And, "RDate", D(-3)) }, 9.0, "RCost");
            Assert.Equal(9, BAccountRpt.GetByIndex(Conn(), 7, 0, D(-3)).RCost);
            // A null where-list deletes every row and returns 2; after that the lookup gives null.
            Assert.Equal(2, BAccountRpt.Delete(Key, null));
            Assert.Null(BAccountRpt.GetByIndex(Conn(), 7, 0, D(-2)));
        }

        // Each day of the range appears once: with its stored row, or as a filler row holding only the date.
        [Fact]
        public void DaySeriesFillsEachDayWithoutData()
        {
            BAccountRpt.Replace(Key, new List<MAccountRpt> { Row(D(-3), 1), Row(D(-1), 3) });
            foreach (var days in new[] { BAccountRpt.GetPcReportData(Key, D(-3), D(-1)), BAccountRpt.GetAllReportData(Key, D(-3), D(-1)) })
            {
                // The stored days come first in stored order, and the missing D(-2) comes last
                // with a cost of 0, so the series is not in date order.
                Assert.Equal(new[] { D(-3), D(-1), D(-2) }, days.Select(r => r.RDate));
                Assert.Equal(new[] { 1.0, 3.0, 0.0 }, days.Select(r => r.RCost));
                // The stored CTR of 400 reads back as 4, the whole percent that 400 of 10000
                // stands for.
                Assert.Equal(4, days[0].RCtr);
            }
            // A range with no stored day gives null rather than filler rows.
            Assert.Null(BAccountRpt.GetMobileReportData(Key, D(0), D(1)));
        }

        [Fact]
        public void SevenDayBannerSumsTheDownloadedDaysWithThePlatformsAccountInfo()
        {
            // The totals come from the two platform rows: cost 30+40=70, impressions 100+200=300,
            // clicks 10+20=30. The name, status, balance and budget come from accounts.csv.
            var seven = BAccountRpt.GetSevenDaysReport(Key, new TaskCommand(Key, "报告下载", null));
            Assert.Equal(("a7", 7L, "正常状态", 1000.0, 50.0), (seven.AccName, seven.AccId, seven.AccStatus, seven.Blance, seven.Budget));
            Assert.Equal((70.0, 300L, 30L, 10.0, 28.0), (seven.RCost, seven.RImpression, seven.RClick, seven.SevenCostAvg, seven.LeftDays));
            var day = BAccountRpt.GetAccountReportFromDateRange(Key, D(-2), D(-2), new TaskCommand(Key, "报告下载", null));
            // The average divides the cost by the days in the range: 70/7=10 for the seven-day
            // banner, 40/1=40 for the one day D(-2).
            Assert.Equal((40.0, 40.0), (day.RCost, day.SevenCostAvg));
        }

        [Fact]
        public void OptimizeReportWritesTheFiguresIntoTheTemplate()
        {
            // The data has to be downloaded first, because the report reads what the download
            // stored.
            new PlanReportManage(new TaskCommand(Key, "报告下载", null)).Download(D(-3), D(-2));
            // The relative period D(-5) to D(-4) holds no platform data.
            var config = new OptimizeReportConfig { CurrentStartDate = D(-3), CurrentEndDate = D(-2), RelativeStartDate = D(-5), RelativeEndDate = D(-4), FileName = "r", IsCircleDate = true };
            var result = OptimizeReportExcel.CreateReportWork(new TaskMate { TaskAccountID = 7, TaskUuid = "u" }, config, out string path, new TaskCommand(Key, "报告导出任务", null));
            Assert.Equal(ResultStatus.Success, result.Status);
            var book = new HSSFWorkbook(File.OpenRead(Path.Combine(BGlobalConfig.ReportFileFolder, "u.xls")));
            var trend = book.GetSheet("PC&移动端消费趋势");
            // The trend sheet holds one row per day: the date in column 0 and the day's cost, 30
            // then 40, in column 1.
            Assert.Equal(new[] { 30.0, 40.0 }, new[] { 1, 2 }.Select(r => trend.GetRow(r).GetCell(1).NumericCellValue));
            Assert.Equal(D(-3), trend.GetRow(1).GetCell(0).DateCellValue);
            Assert.Equal("a7", book.GetSheet("优化建议对比表").GetRow(13).GetCell(18).StringCellValue);
            // The total cost is written as text with two decimals.
            Assert.Equal("70.00", book.GetSheet("优化建议对比表").GetRow(17).GetCell(24).StringCellValue);
            Assert.Contains("账户名称：a7", ((HSSFPatriarch)book.GetSheet("优化建议对比表").DrawingPatriarch).Children.OfType<HSSFTextbox>().ElementAt(1).String.String);
            // 0.5714 is plan 2's cost of 40 out of the total of 70, rounded to four places.
            Assert.Equal(0.5714, book.GetSheet("计划优化前后对比").GetRow(1).GetCell(1).NumericCellValue);
        }

        // One task per file type, each through the program's report-file maker: its file, named by its uuid as the report list opens it, holds the figures and its task row is marked.
        // The PDF's content streams are compressed; ContentReader decodes them. ASCII text is WinAnsi-encoded, so it reads back as CString.
        [Fact]
        public void ReportFileCreateWritesEachFileTypeAndMarksItsTask()
        {
            // The account's days as before, their clicks under two search terms: qb's summed over both days.
            File.WriteAllText(Path.Combine(_dir, "daily.csv"), "date,accountId,planId,groupId,keywordId,creativeId,searchTerm,impressions,clicks,cost\n" + D(-3).ToString("yyyy-MM-dd") + ",7,1,1,1,1,qb,100,10,30\n"
                + D(-2).ToString("yyyy-MM-dd") + ",7,2,2,2,2,qa,160,16,32\n" + D(-2).ToString("yyyy-MM-dd") + ",7,2,2,2,2,qb,40,4,8\n");
            var texts = new Dictionary<FileExtension, List<string>>();
            var files = new Dictionary<FileExtension, string>();
            foreach (var type in new[] { FileExtension.xls, FileExtension.PPT, FileExtension.PDF })
            {
                // Each file type gets a new task row with its own uuid, so the files do not
                // overwrite one another.
                var mate = Task(7, type);
                Assert.True(new ReportFileCreate(new TaskCommand(Key, "报告导出任务", null)).Create(mate, new TaskCommand(Key, "报告导出任务", null)));
                // The task stored under the ReportClient key of account 7 is read back through
                // Key, which reaches the same reporttask table.
                Assert.Equal((long)ReportTaskState.Success, Scalar("SELECT TaskStatus FROM reporttask WHERE TaskUuid = @uuid", mate.TaskUuid));
                texts[type] = new List<string>();
                // The extension is the enum member's display label, so the path matches the name
                // the report list opens.
                files[type] = Path.Combine(BGlobalConfig.ReportFileFolder, mate.TaskUuid + "." + type.GetAttachBinderData());
            }
            var book = new HSSFWorkbook(File.OpenRead(files[FileExtension.xls]));
            // Only these two cells are collected from the workbook; the figure list further down
            // is checked in the PPT and PDF only.
            texts[FileExtension.xls].Add(book.GetSheet("优化建议对比表").GetRow(13).GetCell(18).StringCellValue);
            texts[FileExtension.xls].Add(book.GetSheet("优化建议对比表").GetRow(17).GetCell(24).StringCellValue);
            // qb's 14 clicks are 10 on D(-3) plus 4 on D(-2); qa has 16 from D(-2) alone.
            Assert.Equal(new[] { "qa 16", "qb 14" }, new[] { 1, 2 }.Select(r => book.GetSheet("搜索词").GetRow(r)).Select(r => r.GetCell(0).StringCellValue + " " + r.GetCell(1).NumericCellValue));
            using var slides = PresentationDocument.Open(files[FileExtension.PPT], false);
            // The text runs are split at tabs because Assert.Contains on a list matches whole
            // entries only.
            texts[FileExtension.PPT].AddRange(slides.PresentationPart.SlideParts.SelectMany(s => s.Slide.Descendants<DocumentFormat.OpenXml.Drawing.Text>()).SelectMany(t => t.Text.Split('\t')));
            // Each text-showing operator whose first operand is a string adds that string as one
            // entry.
            foreach (PdfPage page in PdfReader.Open(files[FileExtension.PDF], PdfDocumentOpenMode.Import).Pages)
                foreach (CObject o in ContentReader.ReadContent(page))
                    if (o is COperator op && op.Operands.Count > 0 && op.Operands[0] is CString text) texts[FileExtension.PDF].Add(text.Value);
            foreach (var text in texts.Values)
            {
                Assert.Contains("a7", text);
                Assert.Contains("70.00", text);
            }
            // 57.14% is 40 out of 70, and 40.00 is the cost of D(-2) alone.
            foreach (var figure in new[] { D(-2).ToString("yyyy-MM-dd"), "40.00", "57.14%", "qa", "16", "qb", "14" })
                Assert.All(new[] { texts[FileExtension.PPT], texts[FileExtension.PDF] }, text => Assert.Contains(figure, text));

            // Account 8 has no credentials: the download fails and so does its task.
            var refused = Task(8, FileExtension.xls);
            var key8 = new DBKey { DBType = EDBType.SQLite, Key = "8" };
            // Account 8 is missing from accounts.csv, so its download has no credentials and
            // Create returns false.
            Assert.False(new ReportFileCreate(new TaskCommand(key8, "报告导出任务", null)).Create(refused, new TaskCommand(key8, "报告导出任务", null)));
            // The failure is written to account 8's own reporttask table.
            Assert.Equal((long)ReportTaskState.Fail, Scalar("SELECT TaskStatus FROM reporttask WHERE TaskUuid = @uuid", refused.TaskUuid, key8));
            // The TaskMate object passed in is also set to Fail, besides its stored row.
            Assert.Equal(ReportTaskState.Fail, refused.TaskState);
        }

        // A task as the create-report window stores it before the maker runs.
        static TaskMate Task(long aAccount, FileExtension aType)
        {
            // The periods match the optimize-report test; FileName differs for each type, yet the
            // file is still named by the uuid.
            var mate = new TaskMate { TaskAccountID = aAccount, TaskUuid = Guid.NewGuid().ToString(), TaskReportConfig = new OptimizeReportConfig { CurrentStartDate = D(-3), CurrentEndDate = D(-2), RelativeStartDate = D(-5), RelativeEndDate = D(-4), FileName = "r" + aType, IsCircleDate = true, Extension = aType } };
            // The row starts in Progress, so a Success or Fail afterwards can only come from
            // Create.
            BReportTask.Insert(new DBKey { DBType = EDBType.ReportClient, Key = aAccount.ToString() }, new List<MReportTask> { new MReportTask { AccountID = aAccount, TaskUuid = mate.TaskUuid, TaskStatus = (int)ReportTaskState.Progress } });
            return mate;
        }

        [Fact]
        public void RegionFoundByCodeAndByName()
        {
            Assert.Equal("广东", RegionFactory.GetRegionByAreaCode(440000).areaname);
            Assert.Equal(440100, RegionFactory.GetRegionByAreaName("广州").areacode);
            // The lookup with 2 gives 广州 rather than 广东, although both names contain 广.
            Assert.Equal("广州", RegionFactory.GetRegionContainAreaName(2, "广").areaname);
        }

        static readonly List<DBKey> Region = new List<DBKey> { new DBKey { DBType = EDBType.RegionRpt, Key = "7" } };

        // A new database is at the newest version, so no script runs (the RegionReport one would fail: no such table).
        [Fact]
        public void UpgradeFromAnOlderVersionRunsTheNewerScripts()
        {
            // A fresh database gives true without running any script.
            Assert.True(UpdateDBHelper.ToUpdateDB(Region));
            // Resetting the version and creating the old table, which has no unique_index column
            // and an RPlatformID of 0, makes the newer scripts run.
            Exec("UPDATE DatabaseVersion SET Version = '0.9.0.0'; CREATE TABLE RegionReport (RPlatformID INTEGER); INSERT INTO RegionReport VALUES (0)");
            Assert.True(UpdateDBHelper.ToUpdateDB(Region));
            // The query only works once the scripts have added unique_index; they also set
            // RPlatformID from 0 to 1.
            Assert.Equal(1L, Scalar("SELECT RPlatformID FROM RegionReport WHERE unique_index IS NULL"));
        }

        // The ten keys of each account share its one connection: their upgrades must not run into each other.
        [Fact]
        public void UpgradeOfSeveralAccountsReachesEachDatabase()
        {
            var keys = new[] { Key, new DBKey { DBType = EDBType.SQLite, Key = "8" } };
            foreach (var key in keys)
            {
                var c = BLLFactory.DBManager.DbCon.GetConn(key).CreateCommand();
                c.CommandText = "UPDATE DatabaseVersion SET Version = '0.9.0.0'; CREATE TABLE RegionReport (RPlatformID INTEGER); INSERT INTO RegionReport VALUES (0)";
                c.ExecuteNonQuery();
            }
            // This overload upgrades by account ID, so it reaches both databases prepared above.
            UpdateDBHelper.ToUpdateDB(new List<Jwsem.MainSDK.Models.ResGetAccList> { new() { AccID = 7 }, new() { AccID = 8 } });
            foreach (var key in keys)
            {
                var c = BLLFactory.DBManager.DbCon.GetConn(key).CreateCommand();
                c.CommandText = "SELECT RPlatformID FROM RegionReport WHERE unique_index IS NULL";
                Assert.Equal(1L, c.ExecuteScalar());
            }
        }

        [Fact]
        public void UpgradeMeetingAFailingScriptRollsBack()
        {
            // The table already has unique_index, so a newer script fails on it.
            Exec("UPDATE DatabaseVersion SET Version = '0.9.0.0'; CREATE TABLE RegionReport (RPlatformID INTEGER, unique_index TEXT); INSERT INTO RegionReport VALUES (0, '')");
            Assert.False(UpdateDBHelper.ToUpdateDB(Region));
            // RPlatformID is still 0, so no change made by the upgrade was kept.
            Assert.Equal(0L, Scalar("SELECT RPlatformID FROM RegionReport"));
        }
    }
}
