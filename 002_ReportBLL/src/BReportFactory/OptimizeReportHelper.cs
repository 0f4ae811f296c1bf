/*
 * Gathers the optimization report's figures from the report databases and renders them as titled
 * text tables. GetReportData runs a fixed series of queries: first the seven-day account summary,
 * then PC account rows for the current and compared periods, then the top plans, keywords and
 * search words. It switches the key's DBType before each query and collects the results in an
 * OptimizeReportData. GetReportSections reads that object with the same config to build seven
 * tables, and GetTotal and SafeDivide supply the period sums and zero-guarded ratios.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Report.Bll.ReportDB;
using Report.Model.Common;
using Report.Model.ReportDB;
using Report.Model.CommEnum;
using Report.Bll.KeywordReport;
using Report.Bll.PlanReport;
using Report.Bll.QuerywordReport;
using Report.Bll.BReportFactory.OptimizeReport;
using Report.Bll.BCommons;
using BllLog = Report.Bll.Log.BllLog;


namespace Report.Bll.BReportFactory
{
    internal class OptimizeReportHelper
    { 
        /// <summary>
        /// Returns false only when config is null and true otherwise. A query that returns null
        /// leaves its list empty and logs an error. If any step throws, the exception is logged and
        /// data stays null.
        /// </summary>
        public static bool GetReportData(DBKey dbKey, OptimizeReportConfig config, out OptimizeReportData data, TaskCommand task)
        { 
            data = null;
            try
            {
                DBKey key = dbKey; 
                OptimizeReportData reportData = new OptimizeReportData();

                //初始化报告配置
                if (config == null) return false;

                //获取近7天
                AccountSevenCost accountSevenRpt = BAccountRpt.GetSevenDaysReport(key, task);
                reportData.AccountSevenRpt = accountSevenRpt;
                //账户部分
                //######统计区间账户层数据##################################################################################################################################################
                key.DBType = EDBType.AccountRpt;
                //PC账户数据
                List<MAccountRpt> listAccountRpt_PC = null;
                // Current-period PC rows for CurrentStartDate through CurrentEndDate; the query
                // runs with the AccountRpt DBType set just above, so that assignment must stay
                // ahead of it.
                listAccountRpt_PC = BAccountRpt.GetPcReportData(key, config.CurrentStartDate, config.CurrentEndDate);
                if (listAccountRpt_PC != null)
                {
                    reportData.List_AccountRpt_PC.AddRange(listAccountRpt_PC);
                }
                else
                {
                    BllLog.Bll.Print.Error("当前统计时间区间账户数据_PC报告集为空!");
                }
                //PC账户数据-每一天，相比
                List<MAccountRpt> listAccountRpt_PC_REF = BAccountRpt.GetPcReportData(key, config.RelativeStartDate, config.RelativeEndDate);
                // The compared-period rows come from the same key and DBType, using the Relative
                // dates.
                if (listAccountRpt_PC_REF != null)
                {
                    reportData.RefList_AccountRpt_PC.AddRange(listAccountRpt_PC_REF);
                }
                else
                {
                    BllLog.Bll.Print.Error("相比时间区间账户数据_PC报告集为空!");
                }
                //全部
                if (listAccountRpt_PC != null)
                {
                    // The combined list is rebuilt from the PC rows only, and each day's ratios
                    // are recomputed. RCpc is cost per click and RCtr is clicks per hundred
                    // impressions; each is 0 when its divisor is 0. For example, 200 clicks over
                    // 4000 impressions gives an RCtr of 5.
                    var tmp_list = from c in listAccountRpt_PC
                                   select new MAccountRpt
                                   {
                                       RCost = c.RCost,
                                       RImpression = c.RImpression,
                                       RClick = c.RClick,
                                       RCpc = (c.RClick == 0) ? 0 : c.RCost / c.RClick,
                                       RCtr = (c.RImpression == 0) ? 0 : c.RClick * 100.0 / c.RImpression,
                                       RDate = c.RDate
                                   };
                    reportData.List_AccountRpt.AddRange(tmp_list);
                }

                if (listAccountRpt_PC_REF != null)
                {
                    // Same projection for the compared period, which feeds RefList_AccountRpt.
                    var tmp_list2 = from c in listAccountRpt_PC_REF
                                   select new MAccountRpt
                                   {
                                       RCost = c.RCost,
                                       RImpression = c.RImpression,
                                       RClick = c.RClick,
                                       RCpc = (c.RClick == 0) ? 0 : c.RCost / c.RClick,
                                       RCtr = (c.RImpression == 0) ? 0 : c.RClick * 100.0 / c.RImpression,
                                       RDate = c.RDate
                                   };
                    reportData.RefList_AccountRpt.AddRange(tmp_list2);
                }
                //######计划TOP10(PC)##################################################################################################################################################
                key.DBType = EDBType.PlanRpt;
                // Top plans, keywords and search words are taken for the current period only. Each
                // result is copied in, or else an error is logged and the list is left empty.
                List<MPlan> planList = BPlan.GetTop10CostPlan(key, config.CurrentStartDate, config.CurrentEndDate);
                if (planList != null) reportData.List_PlanRpt.AddRange(planList);
                else BllLog.Bll.Print.Error("计划Top10报表集为空!");

                //######关键词TOP10(PC)##################################################################################################################################################
                key.DBType = EDBType.KeywordRpt;
                List<MKeyword> keywordList = BKeyword.GetKeywordTop10Cost(key, config.CurrentStartDate, config.CurrentEndDate, 10);
                if (keywordList != null) reportData.List_KeywordRpt.AddRange(keywordList);
                else BllLog.Bll.Print.Error("关键词报表集Top10为空!");
                //######搜索词TOP20##################################################################################################################################################
                key.DBType = EDBType.QuerywordRpt;
                List<MSumQueryword> queryList = BQueryword.GetTop20(key, config.CurrentStartDate, config.CurrentEndDate);
                if (queryList != null) reportData.List_QuerywordRpt.AddRange(queryList);
                else BllLog.Bll.Print.Error("搜索词报表集TOP20为空!");
                // Reached only if no query threw, so a partly filled report is never handed out.
                data = reportData;
            }   
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
            return true;
        }

        /// <summary>
        /// 报告各部分：标题和文字行（每行若干列）。The figures of the Excel report as text, for the PPT
        /// and PDF reports to lay out.
        /// </summary>
        public static List<(string Title, List<string[]> Rows)> GetReportSections(OptimizeReportData data, OptimizeReportConfig config)
        {
            AccountSevenCost seven = data.AccountSevenRpt;
            // now and before are the summed current and compared periods from List_AccountRpt and
            // RefList_AccountRpt, the lists GetReportData builds from PC rows.
            MAccountRpt now = GetTotal(data.List_AccountRpt), before = GetTotal(data.RefList_AccountRpt);
            // Budget for the whole period is the inclusive day count times the daily budget. For
            // example, the 1st to the 7th is 6 + 1 = 7 days, and at 500 a day that gives 3500.
            double budgetSum = ((config.CurrentEndDate - config.CurrentStartDate).Days + 1) * seven.Budget;
            // Share of that budget spent in each period, passed through BCommon.GetDoubleValue
            // with 4. Both periods are measured against the current period's budget. Spending 2800
            // of 3500 gives 0.8, so the budget table shows usage 0.8 and remaining 1 - 0.8 = 0.2;
            // spending over budget makes the remaining share negative.
            double percentNow = BCommon.GetDoubleValue(SafeDivide(now.RCost, budgetSum), 4), percentBefore = BCommon.GetDoubleValue(SafeDivide(before.RCost, budgetSum), 4);
            // Label for the seven days ending yesterday, taken from the clock rather than the
            // config; run on 10 March, it reads [3.3-3.9].
            string days = "[" + DateTime.Now.Date.AddDays(-7).ToString("M.d") + "-" + DateTime.Now.Date.AddDays(-1).ToString("M.d") + "]";
            // Change relative to the earlier value, (a - b) / b, formatted by
            // BCommon.GetRelativeCircleString. Now 120 against before 100 gives 0.2, and an
            // earlier value of 0 gives 0.
            Func<double, double, string> change = (a, b) => BCommon.GetRelativeCircleString(SafeDivide(a - b, b));

            //账户
            List<string[]> account = new List<string[]>
            {
                new[] { "统计时段：" + config.CurrentStartDate.ToString("yyyy年MM月dd日") + "  至  " + config.CurrentEndDate.ToString("yyyy年MM月dd日") },
                new[] { "账户名称", "账户状态", "日预算", "账户余额", "日均消费" + days, "可用天数" },
                new[] { seven.AccName, seven.AccStatus, BCommon.GetDoubleString(seven.Budget, 0) + "(元)", BCommon.GetDoubleString(seven.Blance, 2), BCommon.GetDoubleString(seven.SevenCostAvg, 2), seven.LeftDaysString }
            };
            //账户整体数据，环比
            List<string[]> total = new List<string[]>
            {
                new[] { "", "消费", "展现", "点击", "平均点击价格", "点击率" },
                new[] { "本期", BCommon.GetDoubleString(now.RCost, 2), now.RImpression.ToString(), now.RClick.ToString(), BCommon.GetDoubleString(now.RCpc, 2), BCommon.GetRatioString(now.RCtr) }
            };
            //预算
            List<string[]> budget = new List<string[]>
            {
                new[] { "", "日预算", "预算使用率", "预算剩余" },
                new[] { "本期", BCommon.GetDoubleString(seven.Budget, 0), BCommon.GetRatioString(percentNow), BCommon.GetRatioString(1 - percentNow) }
            };
            // Comparison rows are added only when IsCircleDate is set. The other Is flags in the
            // config are not read here, so all seven sections are returned every time.
            if (config.IsCircleDate)
            {
                total.Add(new[] { "环比", change(now.RCost, before.RCost), change(now.RImpression, before.RImpression), change(now.RClick, before.RClick), change(now.RCpc, before.RCpc), change(now.RCtr, before.RCtr) });
                budget.Add(new[] { "环比", "", change(percentNow, percentBefore), "" });
            }
            //消费和点击率趋势，每天一行
            Dictionary<DateTime, MAccountRpt> pc = new Dictionary<DateTime, MAccountRpt>(), mobile = new Dictionary<DateTime, MAccountRpt>();
            // Rows are indexed by RDate; a later row with the same date replaces an earlier one.
            data.List_AccountRpt_PC.ForEach(acc => pc[acc.RDate] = acc);
            data.List_AccountRpt_Mobile.ForEach(acc => mobile[acc.RDate] = acc);
            List<string[]> trend = new List<string[]> { new[] { "日期", "PC消费", "总消费", "点击率" } };
            // Emits one row per calendar day, with both ends included. Lookups use midnight dates,
            // so a row whose RDate carries a time of day is not found and that day shows as empty.
            for (DateTime day = config.CurrentStartDate.Date; day <= config.CurrentEndDate.Date; day = day.AddDays(1))
            {
                // A day with no PC row uses a fresh MAccountRpt, and a day with no mobile row adds
                // 0 to the total cost.
                MAccountRpt dayPc = pc.TryGetValue(day, out MAccountRpt p) ? p : new MAccountRpt();
                double costMobile = mobile.TryGetValue(day, out MAccountRpt m) ? m.RCost : 0;
                // Total cost is PC plus mobile for the day, while the click rate uses only the PC
                // row's clicks over impressions.
                trend.Add(new[] { day.ToString("yyyy-MM-dd"), BCommon.GetDoubleString(dayPc.RCost, 2), BCommon.GetDoubleString(dayPc.RCost + costMobile, 2), BCommon.GetRatioString(BCommon.GetDoubleValue(SafeDivide(dayPc.RClick, dayPc.RImpression), 4)) });
            }
            //计划、关键词：消费占账户消费的比例
            Func<string, double, long, long, string[]> item = (name, cost, click, impression) => new[] { name, BCommon.GetDoubleString(cost, 2), BCommon.GetRatioString(BCommon.GetDoubleValue(SafeDivide(cost, now.RCost), 4)), click.ToString(), impression.ToString() };
            // Each plan and keyword row shows its cost as a share of the current period's total
            // now.RCost; 300 of 1200 gives 0.25, and a zero total gives 0.
            List<string[]> plans = new List<string[]> { new[] { "计划", "消费", "消费占比", "点击", "展现" } };
            plans.AddRange(data.List_PlanRpt.Select(a => item(a.PlanName, a.RCost, a.RClick, a.RImpression)));
            List<string[]> keywords = new List<string[]> { new[] { "关键词", "消费", "消费占比", "点击", "展现" } };
            keywords.AddRange(data.List_KeywordRpt.Select(a => item(a.KeywordName, a.RCost, a.RClick, a.RImpression)));
            List<string[]> querywords = new List<string[]> { new[] { "搜索词", "点击" } };
            // Search words show only the word and its click count.
            querywords.AddRange(data.List_QuerywordRpt.Select(a => new[] { a.Queryword, a.RClick.ToString() }));

            // Sections come back in this fixed order. The account section starts with a one-cell
            // period line, and every section then has a header row followed by data rows.
            return new List<(string Title, List<string[]> Rows)>
            {
                ("账户概况", account), ("账户整体数据", total), ("预算使用", budget), ("消费趋势", trend),
                ("计划TOP10", plans), ("关键词TOP10", keywords), ("搜索词TOP20", querywords)
            };
        }

        /// <summary>
        /// The sums of a period's rows, with the click rate (rounded to 4 decimals) and the cost per click of the sums.
        /// </summary>
        private static MAccountRpt GetTotal(List<MAccountRpt> list)
        {
            // An empty list sums to zero, and SafeDivide then keeps the click rate and cost per
            // click at 0.
            MAccountRpt total = new MAccountRpt { RCost = list.Sum(a => a.RCost), RImpression = list.Sum(a => a.RImpression), RClick = list.Sum(a => a.RClick) };
            total.RCtr = BCommon.GetDoubleValue(SafeDivide(total.RClick, total.RImpression), 4);
            total.RCpc = SafeDivide(total.RCost, total.RClick);
            return total;
        }

        /// <summary>
        /// a / c, or 0 when c is 0.
        /// </summary>
        private static double SafeDivide(double a, double c)
        {
            // Used for every ratio in this class, so a zero divisor yields 0 instead of infinity
            // or NaN.
            return c == 0 ? 0 : a / c;
        }
    }
} 
