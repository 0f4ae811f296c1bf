/*
 * Checks model pieces that need no database: the labels shown for enum values, how view rows
 * format CPC, CTR and average position, the quoted text and equality of SqlGroup, TaskCommand
 * running and cancelling work on another thread, and DBKey as a dictionary key.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Report.MainReport.Model;
using Report.Model;
using Report.Model.CommEnum;
using Report.Model.Common;
using Report.Model.ReportDB;
using Report.Model.SQL.Model;
using Xunit;

namespace Report.Tests
{
    public class ModelTests
    {
        [Fact]
        public void DeviceListShowsEachEnumLabel()
        {
            // The list's items come out in source order, starting with the all-devices entry.
            var texts = CommonDataSource.DeviceTypeSource.Select(i => i.Text).ToList();
            Assert.Equal(new[] { "全部设备", "计算机", "移动设备" }, texts);
            // An enum value with no attached label gives empty text.
            Assert.Equal("", Pro.Common.EnumExtensions.GetAttachBinderData(DeviceType.none));
            Assert.Equal("质量度报告", Pro.Common.EnumExtensions.GetAttachBinderData(ReportType.DataReport_Quality));
        }

        [Fact]
        public void ViewRowsFormatCostCpcAndCtrFromTheirRow()
        {
            var plan = new VPlan();
            // CTR is stored in hundredths of a percent, so 250 shows as "2.5%"; CPC 1.5 shows with
            // two decimals as "1.50", and the cost is copied unchanged.
            plan.CopyNew(new MPlan { PlanName = "p", RCost = 12.5, RCpc = 1.5, RCtr = 250 });
            Assert.Equal(("1.50", "2.5%", 12.5), (plan.VReportCpc, plan.VReportCtr, plan.RCost));

            var keyword = new VKeyword();
            keyword.CopyNew(new MKeyword { RCpc = 2, RCtr = 0, RAvgPosition = 3.456 });
            // A CTR of 0 shows "-", and an average position of 3.456 is rounded to two decimals,
            // "3.46".
            Assert.Equal(("2.00", "-", "3.46"), (keyword.VReportCpc, keyword.VReportCtr, keyword.VAvgPosition));
            // CopyNew on the same view row replaces its figures: 1 hundredth of a percent shows as
            // "0.01%".
            keyword.CopyNew(new MKeyword { RCtr = 1 });
            Assert.Equal("0.01%", keyword.VReportCtr);
            keyword.CopyNew(new MKeyword { RCtr = 20000 });
            // 20000 hundredths is 100, shown without decimals as "100%".
            Assert.Equal("100%", keyword.VReportCtr);
        }

        [Fact]
        public void SqlGroupQuotesItsNamesAndComparesByThem()
        {
            // Names are quoted with backticks; with no column name the text is empty even when a
            // table is set.
            Assert.Equal("`Plan`.`PlanID`", new SqlGroup { TableName = "Plan", ColumnName = "PlanID" }.ToString());
            Assert.Equal("`PlanID`", new SqlGroup { ColumnName = "PlanID" }.ToString());
            Assert.Equal("", new SqlGroup { TableName = "Plan" }.ToString());
            // Equality compares the table and column names, not the object references.
            Assert.Equal(new SqlGroup { TableName = "a", ColumnName = "b" }, new SqlGroup { TableName = "a", ColumnName = "b" });
            Assert.NotEqual(new SqlGroup { TableName = "a", ColumnName = "b" }, new SqlGroup { TableName = "a", ColumnName = "c" });
        }

        [Fact]
        public void TaskCommandRunsItsWorkAndCompletes()
        {
            var done = new ManualResetEventSlim();
            object got = null;
            // The worker gets the arguments passed to AsynExcute and hands its result, 2 + 3, to
            // Complate.
            var cmd = new TaskCommand(new DBKey { Key = "1" }, "t", (c, args) => c.Complate(true, (int)args[0] + (int)args[1]));
            cmd.CompleteEvent += (c, ok, msg, data) => { got = data; done.Set(); };
            cmd.AsynExcute(2, 3);
            // AsynExcute returns before the work ends and the event comes from another thread, so
            // the test waits, at most five seconds.
            Assert.True(done.Wait(5000));
            Assert.Equal(5, got);
            Assert.True(cmd.IsComplate);
        }

        [Fact]
        public void TaskCommandCancelStopsTheWork()
        {
            var stopped = new ManualResetEventSlim();
            var cancelled = false;
            // The worker only returns once IsCancel is set, so the loop ends through Cancel alone.
            var cmd = new TaskCommand(new DBKey { Key = "1" }, "t", (c, args) => { while (!c.IsCancel) Thread.Sleep(5); stopped.Set(); });
            cmd.CancelEvent += c => cancelled = true;
            cmd.AsynExcute();
            cmd.Cancel();
            Assert.True(stopped.Wait(5000));
            Assert.True(cancelled);
            // A cancelled command raises CancelEvent and does not count as complete.
            Assert.False(cmd.IsComplate);
        }

        [Fact]
        public void DBKeyKeysADictionaryByTypeAndKey()
        {
            // Type and key together identify a key: the second line overwrites the first entry,
            // and the third adds a new one because its type differs.
            var map = new Dictionary<DBKey, int> { [new DBKey { DBType = EDBType.AccountRpt, Key = "7" }] = 1 };
            map[new DBKey { DBType = EDBType.AccountRpt, Key = "7" }] = 2;
            map[new DBKey { DBType = EDBType.PlanRpt, Key = "7" }] = 3;
            Assert.Equal(2, map.Count);
            Assert.Equal(2, map[new DBKey { DBType = EDBType.AccountRpt, Key = "7" }]);
        }
    }
}
