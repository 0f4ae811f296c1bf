/*
 * Drives whole account-level downloads (daily account, plan, invalid clicks, summed search terms
 * and today's minute rows) against a temporary platform folder, and checks what gets stored,
 * downloaded or returned. TestPlatform sets a process-wide environment variable and the static
 * ReportConfig paths, then writes accounts.csv and daily.csv; tests can rewrite those files
 * mid-test to change the platform's data or credentials. Expected values come from summing the
 * fixture rows for account 7, and are then compared with rows read back through the business
 * layer. Because both the environment variable and ReportConfig are shared by the whole process,
 * every such test class sits in the "Platform" collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Report.Bll.BLLManager;
using Report.Bll.InvalidClickReport;
using Report.Bll.PlanReport;
using Report.Bll.QuerywordReport;
using Report.Bll.ReportDB;
using Report.Bll.ReportDownload;
using Report.BLL.Report;
using Report.Model.CommEnum;
using Report.Model.Common;
using Report.Model.Config;
using Xunit;

namespace Report.Tests
{
    /// <summary>
    /// A temporary ads-platform data folder (ADS_PLATFORM_DATA) with the report settings pointed into it.
    /// Accounts: 7 with API credentials (its password given), 8 without.
    /// </summary>
    static class TestPlatform
    {
        /// <summary>
        /// The data and download paths are set but not created here, which leaves a test free to
        /// put a file where the data folder would go.
        /// </summary>
        public static string Create(string aPassword, params string[] aDailyRows)
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            Environment.SetEnvironmentVariable("ADS_PLATFORM_DATA", dir);
            ReportConfig.ReportDataPath = Path.Combine(dir, "data");
            ReportConfig.DownloadReportPath = Path.Combine(dir, "download");
            Write(dir, aPassword, aDailyRows);
            return dir;
        }

        public static void Write(string aDir, string aPassword, params string[] aDailyRows)
        {
            // Account 7 gets the password given here; account 8 has an empty username, password
            // and token.
            File.WriteAllText(Path.Combine(aDir, "accounts.csv"), "id,name,username,password,token,balance,budget,status\n7,a7,u7," + aPassword + ",t7,0,0,1\n8,a8,,,,0,0,1\n");
            File.WriteAllText(Path.Combine(aDir, "daily.csv"), "date,accountId,planId,impressions,clicks,cost,invalidClicks,invalidCost\n" + string.Join("\n", aDailyRows) + "\n");
        }
    }

    [Collection("Platform")]
    public class DownloadTests
    {
        static string D(int aDays) => DateTime.Today.AddDays(aDays).ToString("yyyy-MM-dd");

        // date, account, plan, impressions, clicks, cost, invalid clicks, invalid cost
        static readonly string[] Rows =
        {
            D(-3) + ",7,1,100,10,5.5,1,0.5", D(-3) + ",7,2,50,5,2.5,0,0", D(-2) + ",7,1,80,8,4,2,1",
            D(0) + " 10:01,7,1,20,2,1,0,0", D(0) + " 10:01,7,2,30,3,1.5,1,0.5", D(0) + " 10:02,7,2,10,1,0.5,0,0",
            D(-3) + ",8,3,40,4,2,0,0",
        };

        /// <summary>
        /// Runs for every test, since xUnit makes a new instance each time, so each test starts
        /// from a fresh folder and fresh databases.
        /// </summary>
        readonly string _dir = TestPlatform.Create("p7", Rows);

        static TaskCommand Cmd(string aAccount = "7") => new TaskCommand(Key(aAccount), "报告下载", null);

        static DBKey Key(string aAccount = "7") => new DBKey { DBType = EDBType.SQLite, Key = aAccount };

        /// <summary>Account 7's rows summed per the given grouping: (group, impressions, clicks, cost).</summary>
        static List<(T, long, long, double)> Sums<T>(string[] aRows, Func<string[], T> aBy) => aRows.Select(r => r.Split(',')).Where(f => f[1] == "7")
            .GroupBy(aBy).OrderBy(g => g.Key).Select(g => (g.Key, g.Sum(f => long.Parse(f[3])), g.Sum(f => long.Parse(f[4])), g.Sum(f => double.Parse(f[5])))).ToList();

        /// <summary>
        /// Drops the time of day, so today's three rows merge into one: 60 impressions, 6 clicks
        /// and 1+1.5+0.5=3 cost.
        /// </summary>
        static DateTime Day(string[] f) => DateTime.Parse(f[0]).Date;

        static List<(DateTime, long, long, double)> StoredAccount(string aAccount = "7") =>
            BAccountRpt.GetList(Key(aAccount), null, null, null).OrderBy(a => a.RDate).Select(a => (a.RDate, a.RImpression, a.RClick, a.RCost)).ToList();

        /// <summary>
        /// All files under the download folder joined into one text; empty when nothing was
        /// written.
        /// </summary>
        string Downloaded() => string.Join("\n", Directory.GetFiles(ReportConfig.DownloadReportPath, "*", SearchOption.AllDirectories).Select(File.ReadAllText));

        [Fact]
        public void AccountReportStoresEachDayAndTodayAsOneRow()
        {
            new AccountReportManage(Cmd()).Download(DateTime.Today.AddDays(-3), DateTime.Today);
            // Three stored days: day -3 with 150 impressions, 15 clicks and 8 cost; day -2 with
            // 80, 8 and 4; today with 60, 6 and 3.
            Assert.Equal(Sums(Rows, Day), StoredAccount());
            // The report-day table holds exactly one row after the download.
            Assert.Single(BReportDay.GetList(Key(), null, null, null));
        }

        [Fact]
        public void PlanReportStoresEachDayPerPlanAndTodaySummedPerPlan()
        {
            new PlanReportManage(Cmd()).Download(DateTime.Today.AddDays(-3), DateTime.Today);
            var stored = BPlan.GetList(Key(), null, null, null).Select(p => ((p.RDate, p.PlanID), p.RImpression, p.RClick, p.RCost)).OrderBy(p => p.Item1);
            // Keyed by (day, plan): today's plan 2 sums its two minute rows to 40 impressions, 4
            // clicks and 2 cost.
            Assert.Equal(Sums(Rows, f => (Day(f), long.Parse(f[2]))), stored);
        }

        // The file's delimiter is a hidden string, so no row is parsed: the job gets as far as the file.
        // Each range's file is read as its progress is reported: two fetched in one millisecond share a name.
        [Fact]
        public void InvalidClickReportFetchesEachRangeButParsesNoRow()
        {
            var cmd = Cmd();
            var fetched = new List<string>();
            // Snapshots the downloaded files at every progress report, so each fetched range can
            // be checked on its own.
            cmd.ReportValueEvent += (c, v, m, d) => fetched.Add(Downloaded());
            new InvalidRptManage(cmd).Download(DateTime.Today.AddDays(-3), DateTime.Today);
            // The first range covers the past days: day -3 with 10+5=15 clicks, 1 invalid click
            // and 0.5 invalid cost, then day -2.
            Assert.Contains(D(-3) + ",15,1,0.5\n" + D(-2) + ",8,2,1\n", fetched[0]);
            // The second range holds only today, with 2+3+1=6 clicks.
            Assert.Contains(D(0) + ",6,1,0.5\n", fetched[1]);
            Assert.Empty(BInvalidClick.GetList(Key(), null, null, null));
        }

        // The file's delimiter is a hidden string (empty here), so reading it fails: the job gets as far as the file,
        // and its clearing of the table is rolled back with it, so a range stored before stays.
        [Fact]
        public void SumQuerywordReportFetchesTheRangeUpToYesterdayButParsesNoRow()
        {
            // A summed row for days -9 to -8 stored beforehand, so the test can see whether the
            // failed download removed it.
            Report.Bll.BTable.Insert(BLLFactory.SumQueryword, Key(), new List<Report.Model.ReportDB.MSumQueryword> { new() { RStartDate = DateTime.Today.AddDays(-9), REndDate = DateTime.Today.AddDays(-8), Queryword = "q" } });
            new SumQuerywordReportManage(Cmd()).Download(DateTime.Today.AddDays(-3), DateTime.Today);
            var text = Downloaded();
            Assert.StartsWith("date,accountId,account,planId,plan,groupId,group,creativeId,creative,keywordId,keyword,searchTerm,matchType,impressions", text);
            // The range stops at yesterday; plan 1 sums 100+80=180 impressions, 18 clicks and 9.5
            // cost.
            Assert.Contains(D(-3) + "~" + D(-1) + ",7,a7,1,,,,,,,,,,180,18,9.5,", text);
            Assert.Equal("q", Assert.Single(BQueryword.GetSumList(Key(), null, null, null)).Queryword);
        }

        [Fact]
        public void MinAccountReportReturnsTodaysMinutesAndStoresNothing()
        {
            var rows = new MinAccountReportManage(Cmd()).Download(DateTime.Now, DateTime.Now);
            // Expected minute totals keyed by full time: 10:01 gives 50, 5 and 2.5, and 10:02
            // gives 10, 1 and 0.5.
            var minutes = Sums(Rows.Where(r => r.StartsWith(D(0))).ToArray(), f => DateTime.Parse(f[0]));
            Assert.Equal(minutes, rows.OrderBy(a => a.RDate).Select(a => (a.RDate, a.RImpression, a.RClick, a.RCost)));
            Assert.Empty(StoredAccount());
            Assert.Empty(Downloaded());
        }

        [Fact]
        public void SecondDownloadFetchesOnlyTheMissingDays()
        {
            new AccountReportManage(Cmd()).Download(DateTime.Today.AddDays(-3), DateTime.Today.AddDays(-2));
            // Prefixing "1" turns plan 1's impressions into new values (100 becomes 1100), and a
            // new row is added for day -1.
            var changed = Rows.Select(r => r.Replace(",7,1,", ",7,1,1")).Append(D(-1) + ",7,1,9,9,9,0,0").ToArray();
            TestPlatform.Write(_dir, "p7", changed);
            new AccountReportManage(Cmd()).Download(DateTime.Today.AddDays(-3), DateTime.Today.AddDays(-1));
            // Days -3 and -2 keep their first values, and only day -1 takes the new data.
            Assert.Equal(Sums(Rows, Day).Take(2).Append((DateTime.Today.AddDays(-1), 9L, 9L, 9.0)), StoredAccount());
        }

        [Fact]
        public void AccountWithoutCredentialsOrRefusedByThePlatformStoresNothing()
        {
            // Account 8 has no credentials, so no auth header is built for it.
            Assert.Null(AuthHeaderFactory.GetAuthHeaderByID(8L));
            new AccountReportManage(Cmd("8")).Download(DateTime.Today.AddDays(-3), DateTime.Today.AddDays(-1));
            var refused = new AccountReportManage(Cmd());
            // The password changes after the manager is built, so the platform refuses its
            // request.
            TestPlatform.Write(_dir, "changed", Rows);
            refused.Download(DateTime.Today.AddDays(-3), DateTime.Today.AddDays(-1));
            Assert.Empty(StoredAccount("8"));
            Assert.Empty(StoredAccount());
        }

        // A file where the data folder should be: opening the database fails, and the writer lock is still given back,
        // so each download, from another thread, runs once the folder can be made.
        [Fact]
        public void DownloadThatCannotOpenTheDatabaseReleasesTheWriterLock()
        {
            File.WriteAllText(ReportConfig.ReportDataPath, "");
            var downloads = new Action[] { () => new AccountReportManage(Cmd()).Download(DateTime.Today, DateTime.Today), () => new PlanReportManage(Cmd()).Download(DateTime.Today, DateTime.Today),
                () => new InvalidRptManage(Cmd()).Download(DateTime.Today, DateTime.Today), () => new SumQuerywordReportManage(Cmd()).Download(DateTime.Today, DateTime.Today) };
            // Each download fails while the data path is a file; none of them may throw.
            foreach (var download in downloads) download();
            File.Delete(ReportConfig.ReportDataPath);
            Assert.All(downloads, download => Assert.True(Task.Run(download).Wait(10000)));
            // Only the account download stores account rows, and it covers only today.
            Assert.Single(StoredAccount());
        }

        [Fact]
        public void CancelDuringTheDownloadRollsBackItsRows()
        {
            var cmd = Cmd();
            // Cancels at the first progress report, after data has been fetched but before it is
            // kept.
            cmd.ReportValueEvent += (c, value, max, data) => c.Cancel();
            new AccountReportManage(cmd).Download(DateTime.Today.AddDays(-3), DateTime.Today.AddDays(-1));
            // Files were downloaded, yet neither the account rows nor the report-day row remain.
            Assert.NotEmpty(Downloaded());
            Assert.Empty(StoredAccount());
            Assert.Empty(BReportDay.GetList(Key(), null, null, null));
        }
    }
}
