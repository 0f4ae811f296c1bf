/*
 * Runs ReportCommand's private static workers through TaskCommand against a test ads platform
 * whose data comes from CSV files that TestPlatform places in a directory, later found again
 * through ADS_PLATFORM_DATA. The constructor writes four daily rows over the last three days; the
 * workers fetch them and store report rows in the SQLite database picked by Key. Tests read the
 * stored rows back through the business layer, or build the grids as the WPF helpers would by
 * calling their private index and load queries on an instance made without its constructor.
 * Exported CSV lines, range sums, creative styles, the overview banner and the minute refresh are
 * all checked against hand-summed figures.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data.Common;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Report.Bll;
using Report.Bll.BLLManager;
using Report.Bll.PlanReport;
using Report.Bll.ReportDB;
using Report.MainReport.Command;
using DataGridConfig = Report.MainReport.Config.DataGridConfig;
using Report.MainReport.Model;
using Report.MainReport.View.BaseReportControls;
using Report.Model;
using Report.Model.CommEnum;
using Report.Model.Common;
using Report.Model.Config;
using Report.Model.ReportDB;
using Report.Model.SQL.Model;
using Xunit;

namespace Report.Tests
{
    /// <summary>
    /// ReportCommand's workers, each run by a TaskCommand as the command's progress window runs it.
    /// </summary>
    [Collection("Platform")]
    public class ReportCommandTests
    {
        /// <summary>
        /// A date n days from today in the yyyy-MM-dd form the CSV rows use; D(-3) is three days
        /// ago.
        /// </summary>
        static string D(int aDays) => DateTime.Today.AddDays(aDays).ToString("yyyy-MM-dd");

        /// <summary>
        /// Every worker run and every read goes through this one SQLite key, "7", matching account
        /// 7 in the data.
        /// </summary>
        static readonly DBKey Key = new DBKey { DBType = EDBType.SQLite, Key = "7" };

        /// <summary>
        /// xUnit runs this before each test, so every test starts from the same daily file.
        /// </summary>
        public ReportCommandTests()
        {
            string dir = TestPlatform.Create("p7");
            // The rows: D(-3) plan 1 at 100 impressions, 10 clicks, cost 5, creative style 0;
            // D(-3) plan 2 at 50/5/2.5, style 10; D(-2) plan 1, group 12 at 30/3/1.5; D(-1) plan 2
            // at 40/4/2. The whole range totals 220 impressions, 22 clicks and cost 11.
            File.WriteAllText(Path.Combine(dir, "daily.csv"), "date,accountId,planId,plan,groupId,group,keywordId,keyword,creativeId,creative,creativeStyle,searchTerm,regionId,region,cityId,city,impressions,clicks,cost\n"
                + D(-3) + ",7,1,P1,11,G11,111,k1,1001,c1,0,q1,1,R1,101,C1,100,10,5\n" + D(-3) + ",7,2,P2,21,G21,211,k2,2001,c2,10,q2,2,R2,201,C3,50,5,2.5\n"
                + D(-2) + ",7,1,P1,12,G12,121,k3,1003,c3,10,q1,2,R2,201,C3,30,3,1.5\n" + D(-1) + ",7,2,P2,21,G21,211,k2,2001,c2,10,q1,1,R1,101,C1,40,4,2\n");
        }

        /// <summary>
        /// The range is D(-3) to D(-1), covering all three data days; by default the style is
        /// IdeaRpt and days are summed.
        /// </summary>
        static BaseReportFileFilter Filter(ReportMold aMold, BaseReportLevel aLevel, bool aSingleDay = false, TemplateMold aStyle = TemplateMold.IdeaRpt) => new BaseReportFileFilter
        {
            AccountId = 7, AccountName = "a7", StartDate = DateTime.Today.AddDays(-3), EndDate = DateTime.Today.AddDays(-1),
            ReportMold = aMold, ReportLevel = aLevel, IsSingleDay = aSingleDay, templateMold = aStyle
        };

        /// <summary>Runs the named private worker under a command, as TaskProgressBar starts it, until it completes.</summary>
        static TaskCommand Run(string aWorker, params object[] aParams)
        {
            // The worker must be a private static method taking (TaskCommand, object[]); if none
            // matches, GetMethod returns null and CreateDelegate throws.
            MethodInfo worker = typeof(ReportCommand).GetMethod(aWorker, BindingFlags.NonPublic | BindingFlags.Static, new[] { typeof(TaskCommand), typeof(object[]) });
            TaskCommand cmd = new TaskCommand(Key, aWorker, (Action<TaskCommand, object[]>)Delegate.CreateDelegate(typeof(Action<TaskCommand, object[]>), worker));
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                cmd.CompleteEvent += (d, result, message, data) => done.Set();
                // The parameters reach the worker as its object[] argument.
                cmd.AsynExcute(aParams);
                // The two-minute bound makes a worker that never completes fail the test instead
                // of hanging it.
                Assert.True(done.Wait(TimeSpan.FromMinutes(2)));
            }
            // The command is returned so a test can read the Data its worker completed with.
            return cmd;
        }

        /// <summary>
        /// With every condition null, GetList returns all rows that the given table holds under
        /// Key.
        /// </summary>
        static List<T> Stored<T>(Report.DataInterface.Basic.IBasicTable<T> aDal) where T : new() => BTable.GetList(aDal, Key, null, null, null, null);

        /// <summary>
        /// A level's grid as DataGridHelper fills it: the keys of the helper's index query (each once), then their rows.
        /// Its panel is WPF, which does not run here, so the helper is made without one, holding what its constructor
        /// and LoadDataByFilter would give it.
        /// </summary>
        static List<T> Grid<T>(Type aHelper, object aDal, SqlColumn aIndex, List<SqlSort> aSorts, BaseReportFileFilter aFilter)
        {
            // The constructor builds a WPF panel, so the object is made without running it and the
            // fields the queries need are set below.
            object helper = RuntimeHelpers.GetUninitializedObject(aHelper);
            object Call(string aMethod, params object[] aArgs) => aHelper.GetMethod(aMethod, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(helper, aArgs);
            // The creative helper is driven differently: its LoadDataByFilter runs without a panel
            // and fills its own private wheres, and its query methods carry other names.
            if (aHelper == typeof(CenterCreativeHelper))
            {
                ((CenterCreativeHelper)helper).LoadDataByFilter(aFilter);
                return Rows<T>(Call("DataGridSelectIndexCommand", Key, aHelper.GetField("wheres", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(helper), aSorts, aIndex),
                    aKeys => Call("DataGridLoadData", Key, aKeys, null));
            }
            // These fields are declared on the helper's direct base class, and private fields of a
            // base class are not found through the derived type, hence BaseType.
            foreach ((string field, object value) in new[] { ("mDal", aDal), ("mIndexColumn", aIndex), ("mRecordReportFilter", aFilter) })
            {
                aHelper.BaseType.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(helper, value);
            }
            // The filter's conditions come from the helper's own GetWheres; the index query is run
            // first and the load query is then given the keys it found.
            return Rows<T>(Call("GridSelectIndexCommand", Key, Call("GetWheres", aFilter), aSorts, aIndex), aKeys => Call("GridLoadData", Key, aKeys, null));
        }

        static List<T> Rows<T>(object aIndexCommand, Func<List<long>, object> aLoad)
        {
            // The index query can return a key more than once, for example once per day, so a key
            // is kept only on its first appearance and first-seen order is preserved.
            List<long> keys = new List<long>();
            using (DbDataReader reader = ((DbCommand)aIndexCommand).ExecuteReader())
            {
                while (reader.Read())
                {
                    long key = Convert.ToInt64(reader[0]);
                    if (!keys.Contains(key))
                    {
                        keys.Add(key);
                    }
                }
            }
            // The load returns a list of objects, which are cast to the expected row type.
            return ((List<object>)aLoad(keys)).Cast<T>().ToList();
        }

        [Fact]
        public void BaseReportDownloadStoresTheChosenLevelStyleOrMold()
        {
            // Three downloads fill three tables: account rows, SeniorCss-style creative rows and
            // city rows.
            Run("DownLoadBaseReport", Filter(ReportMold.DataReport, BaseReportLevel.BaseReport_Account));
            Run("DownLoadBaseReport", Filter(ReportMold.DataReport, BaseReportLevel.BaseReport_Cretive, aStyle: TemplateMold.SeniorCss));
            Run("DownLoadBaseReport", Filter(ReportMold.CityReport, BaseReportLevel.BaseReport_Account));

            // Account rows are per day: D(-3) sums both of its rows, 100 + 50 = 150 impressions
            // and 5 + 2.5 = 7.5 cost.
            Assert.Equal(new[] { (D(-3), 150L, 7.5), (D(-2), 30L, 1.5), (D(-1), 40L, 2.0) },
                Stored(BLLFactory.AccountRpt).OrderBy(a => a.RDate).Select(a => (a.RDate.ToString("yyyy-MM-dd"), a.RImpression, a.RCost)));
            // Only creatives of style 10 are stored by the SeniorCss download: 2001 on D(-3) and
            // D(-1), 1003 on D(-2); creative 1001, style 0, is absent.
            Assert.Equal(new[] { (D(-3), 2001L, 50L), (D(-2), 1003L, 30L), (D(-1), 2001L, 40L) },
                Stored(BLLFactory.Template).OrderBy(t => t.RDate).Select(t => (t.RDate.ToString("yyyy-MM-dd"), t.TemIdeaID, t.RImpression)));
            // City rows are kept per day and plan, four in all, ordered here by date and then
            // plan.
            Assert.Equal(new[] { (D(-3), 1L, "C1", 100L), (D(-3), 2L, "C3", 50L), (D(-2), 1L, "C3", 30L), (D(-1), 2L, "C1", 40L) },
                Stored(BLLFactory.CityReport).OrderBy(c => c.RDate).ThenBy(c => c.PlanID).Select(c => (c.RDate.ToString("yyyy-MM-dd"), c.PlanID, c.CityName, c.RImpression)));
        }

        /// <summary>The export's CSV lines after the title line: each ticked row's fields joined by commas.</summary>
        static List<string> Export(BaseReportFileFilter aFilter, List<long> aTicked)
        {
            // The export file goes under the download path that the platform set-up provides.
            string path = Path.Combine(ReportConfig.DownloadReportPath, "export.csv");
            // The arguments are the key, the title line's fields, the output path, the ticked ids
            // and the filter.
            Run("DoExportReport", Key, new List<string> { "日期范围", "账户名称" }, path, aTicked, aFilter);
            string[] lines = File.ReadAllLines(path);
            Assert.Equal("日期范围,账户名称", lines[0]);
            // Lines are sorted ordinally because the order in which the export writes rows is not
            // checked.
            return lines.Skip(1).OrderBy(l => l, StringComparer.Ordinal).ToList();
        }

        [Fact]
        public void ExportWritesTheTickedRowsAsTheirHelperGivesThem()
        {
            // A single-day plan download keeps one row per plan per day; plan 2 has D(-3) and
            // D(-1), so two of the lines show P2.
            var plan = Filter(ReportMold.DataReport, BaseReportLevel.BaseReport_Plan, true);
            Run("DownLoadBaseReport", plan);
            // The expected lines are built as the plan helper builds them: a view row copied from
            // the stored row, given the account name, then GetContentData.
            var planRows = BPlan.GetList(Key, null, null, null).Where(p => p.PlanID == 2).Select(m =>
            {
                VPlan v = new VPlan();
                v.CopyNew(m);
                v.VAccountName = "a7";
                return string.Join(",", CenterPlanHelper.GetContentData(v));
            });
            Assert.Equal(planRows.OrderBy(l => l, StringComparer.Ordinal), Export(plan, new List<long> { 2 }));
            Assert.Equal(2, planRows.Count(l => l.Contains(",a7,P2,")));

            // Over the range a ticked region (across plans at account level) or group is one line with its totals.
            var region = Filter(ReportMold.ProvinceReport, BaseReportLevel.BaseReport_Account);
            Run("DownLoadBaseReport", region);
            // Region 1 over the range: P1 on D(-3) at 100/10/5 plus P2 on D(-1) at 40/4/2, giving
            // 140 impressions, 14 clicks and cost 7.
            VRegion r1 = Grid<VRegion>(typeof(CenterRegionHelper), BLLFactory.AccountRegion, DataGridConfig.AccountRegion.IndexColumn, DataGridConfig.AccountRegion.DefaultSort, region).Single(r => r.RegionID == 1);
            // The date range text is the start and end short dates joined by " 到 ", which the grid
            // row carries into the export.
            string range = region.StartDate.ToShortDateString() + " 到 " + region.EndDate.ToShortDateString();
            r1.VAccountName = "a7";
            r1.VDateRange = range;
            // Only region 1's row ID is ticked, so the export holds that single line.
            Assert.Equal(new[] { string.Join(",", CenterRegionHelper.GetContentData(r1, region)) }, Export(region, new List<long> { r1.ID }));
            Assert.Equal("R1 140 14 7", $"{r1.RegionName} {r1.RImpression} {r1.RClick} {r1.RCost}");

            var group = Filter(ReportMold.DataReport, BaseReportLevel.BaseReport_Group);
            Run("DownLoadBaseReport", group);
            // Group 21 over the range is 50 + 40 = 90 impressions, 5 + 4 = 9 clicks, CTR 9/90 =
            // 10%, cost 2.5 + 2 = 4.5; the ticked id is the group ID.
            Assert.StartsWith(range + ",a7,P2,G21,90,9,10%,4.5,", Assert.Single(Export(group, new List<long> { 21 })));
        }

        // Over several days each plan, keyword, plan's city and plan's province is one row with its figures summed over them, CTR and CPC from the sums.
        [Fact]
        public void SumGridsShowEachKeyOnceWithItsTotals()
        {
            // An extra D(-2) row for plan 2, group 21, region 2 and city C3 at 10/1/0.5 is added
            // before the downloads, so several keys span more than one day.
            File.AppendAllText(Path.Combine(Environment.GetEnvironmentVariable("ADS_PLATFORM_DATA"), "daily.csv"), D(-2) + ",7,2,P2,21,G21,211,k2,2001,c2,10,q1,2,R2,201,C3,10,1,0.5\n");
            var plan = Filter(ReportMold.DataReport, BaseReportLevel.BaseReport_Plan);
            Run("DownLoadBaseReport", plan);
            // P1 is 100 + 30 = 130 impressions, 13 clicks, cost 6.5, so CTR 13/130 = 10% and CPC
            // 6.5/13 = 0.50; P2 is 50 + 10 + 40 = 100, 10 and 5.
            Assert.Equal(new[] { "P1 130 13 6.5 10% 0.50", "P2 100 10 5 10% 0.50" }, Grid<VPlan>(typeof(CenterPlanHelper), BLLFactory.Plan, DataGridConfig.Plan.IndexColumn, DataGridConfig.Plan.DefaultSort, plan)
                .Select(p => $"{p.PlanName} {p.RImpression} {p.RClick} {p.RCost} {p.VReportCtr} {p.VReportCpc}").OrderBy(l => l));

            var keyword = Filter(ReportMold.DataReport, BaseReportLevel.BaseReport_Keyword);
            Run("DownLoadBaseReport", keyword);
            // k2 adds up its three days, 50 + 10 + 40 = 100; k1 and k3 each appear on one day.
            Assert.Equal(new[] { "k1 100 10 5", "k2 100 10 5", "k3 30 3 1.5" }, Grid<VKeyword>(typeof(CenterKeywordHelper), BLLFactory.Keyword, DataGridConfig.Keyword.IndexColumn, DataGridConfig.Keyword.DefaultSort, keyword)
                .Select(k => $"{k.KeywordName} {k.RImpression} {k.RClick} {k.RCost}").OrderBy(l => l));

            var city = Filter(ReportMold.CityReport, BaseReportLevel.BaseReport_Account);
            Run("DownLoadBaseReport", city);
            // P2 C3 is 50 + 10 = 60; each RCtr of 1000 is 10% in hundredths of a percent, computed
            // from the summed clicks and impressions.
            Assert.Equal(new[] { "P1 C1 100 1000", "P1 C3 30 1000", "P2 C1 40 1000", "P2 C3 60 1000" }, Grid<VCity>(typeof(CenterCityHelper), BLLFactory.CityReport, DataGridConfig.CityReport.IndexColumn, DataGridConfig.CityReport.DefaultSort, city)
                .Select(c => $"{c.PlanName} {c.CityName} {c.RImpression} {c.RCtr}").OrderBy(l => l));

            var region = Filter(ReportMold.ProvinceReport, BaseReportLevel.BaseReport_Plan);
            Run("DownLoadBaseReport", region);
            // At plan level each plan and province pair is one row; P2 R2 is 50 + 10 = 60
            // impressions, 6 clicks and cost 2.5 + 0.5 = 3.
            Assert.Equal(new[] { "P1 R1 100 10 5", "P1 R2 30 3 1.5", "P2 R1 40 4 2", "P2 R2 60 6 3" }, Grid<VRegion>(typeof(CenterRegionHelper), BLLFactory.AccountRegion, DataGridConfig.AccountRegion.IndexColumn, DataGridConfig.AccountRegion.DefaultSort, region)
                .Select(r => $"{r.PlanName} {r.RegionName} {r.RImpression} {r.RClick} {r.RCost}").OrderBy(l => l));
        }

        // 汇总 over one of the stored days counts that day alone.
        [Fact]
        public void GroupSumOverOneDayCountsThatDayOnly()
        {
            // The whole range is stored first; the grid below is then asked about D(-1) alone.
            Run("DownLoadBaseReport", Filter(ReportMold.DataReport, BaseReportLevel.BaseReport_Group));
            var day = Filter(ReportMold.DataReport, BaseReportLevel.BaseReport_Group);
            // Start and end are both D(-1), whose only row belongs to G21 at 40/4/2, so G11 from
            // D(-3) and G12 from D(-2) must not appear.
            day.StartDate = day.EndDate;
            Assert.Equal(new[] { "G21 40 4 2" }, Grid<VGroup>(typeof(CenterGroupHelper), BLLFactory.Group, DataGridConfig.Group.IndexColumn, DataGridConfig.Group.DefaultSort, day)
                .Select(g => $"{g.GroupName} {g.RImpression} {g.RClick} {g.RCost}"));
        }

        // Each creative style is stored apart; the grid shows the picked one's creatives only.
        [Fact]
        public void CreativeGridShowsThePickedStyleOnly()
        {
            var normal = Filter(ReportMold.DataReport, BaseReportLevel.BaseReport_Cretive);
            var css = Filter(ReportMold.DataReport, BaseReportLevel.BaseReport_Cretive, aStyle: TemplateMold.SeniorCss);
            Run("DownLoadBaseReport", normal);
            Run("DownLoadBaseReport", css);
            // Style 10 creatives: c2 on D(-3) and D(-1), 50 + 40 = 90, and c3 at 30. No
            // data-access object is passed because the creative helper's path does not use one.
            Assert.Equal(new[] { "c2 90", "c3 30" }, Grid<VTemplate>(typeof(CenterCreativeHelper), null, DataGridConfig.Template.IndexColumn, DataGridConfig.Template.DefaultSort, css)
                .Select(t => t.TemIdeaDes + " " + t.RImpression).OrderBy(l => l));
            // Under the normal style only c1, the one style-0 creative, is shown.
            Assert.Equal(new[] { "c1 100" }, Grid<VTemplate>(typeof(CenterCreativeHelper), null, DataGridConfig.Template.IndexColumn, DataGridConfig.Template.DefaultSort, normal)
                .Select(t => t.TemIdeaDes + " " + t.RImpression));
        }

        [Fact]
        public void OverviewDownloadFillsTheBannerAndThePlanKeywordAndSearchTermData()
        {
            // Over three days the worker stores the plan and keyword rows and completes with the
            // banner data.
            var cmd = Run("DownLoadReport", new ReportFileFilter { AccountId = 7, StartDate = DateTime.Today.AddDays(-3), EndDate = DateTime.Today.AddDays(-1) }, true, true);

            // The worker completes with the overview banner as the command's Data.
            GaiLanReport banner = Assert.IsType<GaiLanReport>(cmd.Data);
            // The right part of the banner holds the range totals: cost 5 + 2.5 + 1.5 + 2 = 11 and
            // 220 impressions.
            Assert.Equal((11.0, 220L), (banner.R_Report.RCost, banner.R_Report.RImpression));
            Assert.Equal(("a7", 11.0), (banner.L_Report.AccName, banner.L_Report.RCost));
            // Plan rows are stored per plan per day: P1 and P2 on D(-3), P1 on D(-2), P2 on D(-1).
            Assert.Equal(4, BPlan.GetList(Key, null, null, null).Count);
            // Keyword rows are stored per day as well, so 211 appears for both D(-3) and D(-1).
            Assert.Equal(new[] { 111L, 121L, 211L, 211L }, Stored(BLLFactory.Keyword).Select(k => k.KeywordID).OrderBy(k => k));
            // the search-term sums are fetched (their rows' delimiter is a hidden string, so none is stored)
            Assert.Contains(Directory.GetFiles(ReportConfig.DownloadReportPath, "*", SearchOption.AllDirectories).Select(File.ReadAllText),
                text => text.Contains(D(-3) + "~" + D(-1) + ",7,a7,1,P1,11,G11,1001,c1,111,k1,q1,"));
        }

        // The minute report's refresh: each account's minute rows of today reach the first callback, then the second runs once.
        [Fact]
        public void MinuteRefreshHandsEachAccountsMinuteRowsToItsCallbacks()
        {
            string dir = Environment.GetEnvironmentVariable("ADS_PLATFORM_DATA");
            // Two accounts are listed so that the refresh has one key for each.
            File.WriteAllText(Path.Combine(dir, "accounts.csv"), "id,name,username,password,token,balance,budget,status\n7,a7,u7,p7,t7,0,0,1\n9,a9,u9,p9,t9,0,0,1\n");
            // Rows stamped today at a minute form the minute data; account 9's row from yesterday
            // must not reach the callback.
            File.WriteAllText(Path.Combine(dir, "daily.csv"), "date,accountId,planId,impressions,clicks,cost\n" + D(0) + " 10:01,7,1,20,2,1\n" + D(0) + " 10:02,7,1,30,3,1.5\n" + D(0) + " 10:01,9,1,5,1,0.5\n" + D(-1) + ",9,1,50,5,2\n");
            var rows = new System.Collections.Concurrent.ConcurrentDictionary<long, List<MAccountRpt>>();
            int refreshed = 0;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                // The first callback receives the rows keyed by account id, and the second signals
                // the end of the refresh.
                ReportCommand.RefreshSingeReport(new List<DBKey> { new DBKey { DBType = EDBType.AccountRpt, Key = "7" }, new DBKey { DBType = EDBType.AccountRpt, Key = "9" } },
                    d => rows = d, () => { Interlocked.Increment(ref refreshed); done.Set(); });
                Assert.True(done.Wait(TimeSpan.FromMinutes(1)));
            }
            // Account 7's two minutes today arrive with 2 and 3 clicks.
            Assert.Equal(new[] { "10:01 2", "10:02 3" }, rows[7].OrderBy(r => r.RDate).Select(r => r.RDate.ToString("HH:mm") + " " + r.RClick));
            // Account 9 gets only today's 10:01 row; its D(-1) row is left out.
            Assert.Equal(new[] { "10:01 1" }, rows[9].Select(r => r.RDate.ToString("HH:mm") + " " + r.RClick));
            // The pause gives a repeated call of the second callback time to show up before the
            // count is checked.
            Thread.Sleep(100);
            Assert.Equal(1, refreshed);
        }
    }
}
