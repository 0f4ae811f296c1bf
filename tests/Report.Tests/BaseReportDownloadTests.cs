/*
 * Checks that each report download (keyword, group, creative template, search term, region and
 * city) stores one row per day and key whose impressions, clicks and cost match the sums of the
 * platform's daily rows. Each test writes the same six fixture rows into a fresh platform folder,
 * runs a download over relative days, then compares two lists sorted the same way: sums computed
 * from the CSV fields, and the stored rows projected to the same (key, impressions, clicks, cost)
 * shape. The key strings built by the two K overloads are what line the lists up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Report.Bll;
using Report.Bll.BLLManager;
using Report.Bll.ReportDownload;
using Report.Bll.TemplateReport;
using Report.DataInterface.Basic;
using Report.Model;
using Report.Model.CommEnum;
using Report.Model.Common;
using Report.Model.Config;
using Report.Model.ReportDB;
using Xunit;

namespace Report.Tests
{
    [Collection("Platform")]
    public class BaseReportDownloadTests
    {
        /// <summary>
        /// Dates are relative to today, so the fixture always covers today and the two days before
        /// it whenever the tests run.
        /// </summary>
        static string D(int aDays) => DateTime.Today.AddDays(aDays).ToString("yyyy-MM-dd");

        /// <summary>
        /// Field indices used below: 0 date, 2 plan, 3 group, 4 keyword, 5 creative, 6 creative
        /// style, 7 search term, 8 region id, 9 region, 10 city id, 11 city, 12 impressions, 13
        /// clicks, 14 cost.
        /// </summary>
        const string Header = "date,accountId,planId,groupId,keywordId,creativeId,creativeStyle,searchTerm,regionId,region,cityId,city,impressions,clicks,cost";

        /// <summary>
        /// Some rows share keys so that sums are tested, not just copies: keyword 211 appears twice
        /// on day -1 in two regions, and it must be stored as one row with 48 impressions, 6 clicks
        /// and 2.25 cost.
        /// </summary>
        static readonly string[] Rows =
        {
            D(-2) + ",7,1,11,111,1001,0,q1,1,R1,101,C1,100,10,5", D(-2) + ",7,1,11,112,1002,10,q2,1,R1,102,C2,50,5,2.5",
            D(-2) + ",7,1,12,121,1003,10,q1,2,R2,201,C3,30,3,1.5", D(-1) + ",7,2,21,211,2001,0,q1,2,R2,201,C3,40,4,2",
            D(-1) + ",7,2,21,211,2001,0,q1,1,R1,101,C1,8,2,0.25", D(0) + ",7,1,11,111,1001,0,q1,1,R1,101,C1,20,2,1",
        };

        static readonly DBKey Key = new DBKey { DBType = EDBType.SQLite, Key = "7" };

        /// <summary>
        /// A new command per download, so no state carried by one command reaches the next
        /// download.
        /// </summary>
        static TaskCommand Cmd() => new TaskCommand(Key, "报告下载", null);

        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own temporary platform
        /// folder.
        /// </summary>
        public BaseReportDownloadTests()
        {
            string dir = TestPlatform.Create("p7");
            // Overwrites the daily.csv written by TestPlatform.Create with this file's wider
            // column layout; the accounts file from Create stays.
            File.WriteAllText(Path.Combine(dir, "daily.csv"), Header + "\n" + string.Join("\n", Rows) + "\n");
        }

        /// <summary>The rows (or those picked) summed per the given key: (key, impressions, clicks, cost).</summary>
        static List<(string, long, long, double)> Sums(Func<string[], string> aBy, Func<string[], bool> aPick = null) =>
            Rows.Select(r => r.Split(',')).Where(aPick ?? (f => true)).GroupBy(aBy).OrderBy(g => g.Key, StringComparer.Ordinal)
                .Select(g => (g.Key, g.Sum(f => long.Parse(f[12])), g.Sum(f => long.Parse(f[13])), g.Sum(f => double.Parse(f[14])))).ToList();

        /// <summary>
        /// Reads every stored row with no filter, projects it to the (key, impressions, clicks,
        /// cost) shape and sorts it ordinally like Sums, so an equal list means one stored row per
        /// key with matching totals.
        /// </summary>
        static List<(string, long, long, double)> Stored<T>(IBasicTable<T> aDal, Func<T, (string, long, long, double)> aRow, Func<T, bool> aPick = null) where T : new() =>
            BTable.GetList(aDal, Key, null, null, null, null).Where(aPick ?? (m => true)).Select(aRow).OrderBy(r => r.Item1, StringComparer.Ordinal).ToList();

        /// <summary>
        /// Builds the key from a stored row, for example day -2 and keyword 111 give
        /// "yyyy-MM-dd|111"; the date format matches the CSV, so it equals the key that the other
        /// overload builds from the same row's fields.
        /// </summary>
        static string K(DateTime aDay, params object[] aKeys) => aDay.ToString("yyyy-MM-dd") + "|" + string.Join("|", aKeys);

        /// <summary>
        /// Builds the key from CSV fields: the date in field 0, then the chosen columns, joined
        /// with "|".
        /// </summary>
        static string K(string[] f, params int[] aKeys) => f[0] + "|" + string.Join("|", aKeys.Select(i => f[i]));

        [Fact]
        public void KeywordReportStoresEachDayPerKeyword()
        {
            // The range runs from two days ago up to today, so today's row is included in the
            // expected sums.
            new KeywordReportManage(Cmd()).Download(DateTime.Today.AddDays(-2), DateTime.Today);
            Assert.Equal(Sums(f => K(f, 4)), Stored(BLLFactory.Keyword, m => (K(m.RDate, m.KeywordID), m.RImpression, m.RClick, m.RCost)));
        }

        [Fact]
        public void GroupReportStoresEachDayPerGroup()
        {
            new GroupReportManage(Cmd()).Download(DateTime.Today.AddDays(-2), DateTime.Today);
            Assert.Equal(Sums(f => K(f, 3)), Stored(BLLFactory.Group, m => (K(m.RDate, m.GroupID), m.RImpression, m.RClick, m.RCost)));
        }

        // Each style is its own download: the second style's days are missing although the first one's are stored.
        [Fact]
        public void TemplateReportStoresOneCreativeStyleAtATime()
        {
            // Each call downloads one creative style; style 10 runs first and style 0 runs second
            // over the same two days.
            new TemplateReportManage(Cmd()).Download(DateTime.Today.AddDays(-2), DateTime.Today.AddDays(-1), 10);
            new TemplateReportManage(Cmd()).Download(DateTime.Today.AddDays(-2), DateTime.Today.AddDays(-1), 0);
            foreach (string style in new[] { "10", "0" })
            {
                // Today's rows are excluded because both ranges end yesterday; the stored
                // TemplateID is compared with the CSV's creativeStyle field.
                Assert.Equal(Sums(f => K(f, 5), f => f[6] == style && f[0] != D(0)),
                    Stored(BLLFactory.Template, m => (K(m.RDate, m.TemIdeaID), m.RImpression, m.RClick, m.RCost), m => m.TemplateID.ToString() == style));
            }
            // The IDs of the two style-10 rows from day -2, reversed so that the requested order
            // differs from the order the list came back in.
            var ids = BTable.GetList(BLLFactory.Template, Key, null, null, null, null).Where(m => m.RDate == DateTime.Today.AddDays(-2) && m.TemplateID == 10).Select(m => m.ID).Reverse().ToList();
            var filter = new BaseReportFileFilter { StartDate = DateTime.Today.AddDays(-2), EndDate = DateTime.Today.AddDays(-2), IsSingleDay = true, templateMold = TemplateMold.SeniorCss };
            // The grid rows must come back in exactly the order of the IDs passed, not in storage
            // order.
            Assert.Equal(ids, BTemplate.GridLoadData(Key, ids, filter, null).Cast<VTemplate>().Select(v => v.ID));
        }

        [Fact]
        public void QuerywordReportStoresOneDayPerSearchTerm()
        {
            new QuerywordReportManage(Cmd()).Download(DateTime.Today.AddDays(-1), DateTime.Today.AddDays(-1));
            // Both rows on day -1 share search term q1, keyword 211 and creative 2001, so one row
            // is expected, with 48 impressions, 6 clicks and 2.25 cost.
            Assert.Equal(Sums(f => K(f, 7, 4, 5), f => f[0] == D(-1)),
                Stored(BLLFactory.Queryword, m => (K(m.RDate, m.Queryword, m.KeywordID, m.IdeaID), m.RImpression, m.RClick, m.RCost)));
        }

        // A file where the data folder should be: opening the database fails, and the writer lock is still given back.
        [Fact]
        public void DownloadThatCannotOpenTheDatabaseReleasesTheWriterLock()
        {
            // An empty file at the data path means the data folder cannot be created there.
            File.WriteAllText(ReportConfig.ReportDataPath, "");
            // This download must fail without throwing, or the test would stop here.
            new GroupReportManage(Cmd()).Download(DateTime.Today, DateTime.Today);
            File.Delete(ReportConfig.ReportDataPath);
            // Runs on a pool thread, so a writer lock still held for this account would block it;
            // the 10-second wait turns a lock that was never released into a failed assertion
            // instead of a hang.
            Assert.True(Task.Run(() => new GroupReportManage(Cmd()).Download(DateTime.Today, DateTime.Today)).Wait(10000));
        }

        [Fact]
        public void RegionReportStoresEachDayPerPlanAndRegion()
        {
            new RegionReportManage(Cmd()).Download(DateTime.Today.AddDays(-2), DateTime.Today);
            // The region report is keyed by plan and region id, so the two day -2 rows of plan 1
            // in region 1 merge into one row.
            Assert.Equal(Sums(f => K(f, 2, 8)), Stored(BLLFactory.AccountRegion, m => (K(m.RDate, m.PlanID, m.RegionID), m.RImpression, m.RClick, m.RCost)));
        }

        [Fact]
        public void CityReportStoresEachDayPerPlanAndCity()
        {
            new CityReportManage(Cmd()).Download(DateTime.Today.AddDays(-2), DateTime.Today);
            // The region name from the CSV is expected in ProvinceName and the city name in
            // CityName, both part of the key.
            Assert.Equal(Sums(f => K(f, 2, 10, 9, 11)),
                Stored(BLLFactory.CityReport, m => (K(m.RDate, m.PlanID, m.CityID, m.ProvinceName, m.CityName), m.RImpression, m.RClick, m.RCost)));
        }
    }
}
