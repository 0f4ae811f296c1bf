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
using BllLog = Report.Bll.Log.BllLog;


namespace Report.Bll.BReportFactory
{
    /// <summary>
    /// Assembles OptimizeReportData from the report database for one account key and one config.
    /// </summary>
    internal class OptimizeReportHelper
    { 
        /// <summary>
        /// Returns false only for a null config; after an exception it still returns true with data
        /// null, so callers must check data as well.
        /// </summary>
        public static bool GetReportData(DBKey dbKey, OptimizeReportConfig config, out OptimizeReportData data, TaskCommand task)
        { 
            data = null;
            try
            {
                // If DBKey is a reference type this is the caller's object, and the DBType changes
                // below remain on it after the call.
                DBKey key = dbKey; 
                OptimizeReportData reportData = new OptimizeReportData();

                //初始化报告配置
                if (config == null) return false;

                //获取近7天
                AccountSevenCost accountSevenRpt = BAccountRpt.GetSevenDaysReport(key, task);
                // Stored as returned, so a null result replaces the empty default instance.
                reportData.AccountSevenRpt = accountSevenRpt;
                //账户部分
                //######统计区间账户层数据##################################################################################################################################################
                key.DBType = EDBType.AccountRpt;
                //PC账户数据
                List<MAccountRpt> listAccountRpt_PC = null;
                // The current and comparison ranges are loaded separately; a null result is logged
                // and leaves that list empty.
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
                    var tmp_list = from c in listAccountRpt_PC
                                   select new MAccountRpt
                                   {
                                       // The combined rows are rebuilt from PC data only, with
                                       // cost per click and click-through rate calculated again
                                       // from the totals.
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
                // Top plans, keywords and search terms cover only the current range and have no
                // comparison data.
                List<MPlan> planList = BPlan.GetTop10CostPlan(key, config.CurrentStartDate, config.CurrentEndDate);
                if (planList != null) reportData.List_PlanRpt.AddRange(planList);
                else BllLog.Bll.Print.Error("计划Top10报表集为空!");

                //######关键词TOP10(PC)##################################################################################################################################################
                key.DBType = EDBType.KeywordRpt;
                // The last argument asks for ten keywords, matching the method name.
                List<MKeyword> keywordList = BKeyword.GetKeywordTop10Cost(key, config.CurrentStartDate, config.CurrentEndDate, 10);
                if (keywordList != null) reportData.List_KeywordRpt.AddRange(keywordList);
                else BllLog.Bll.Print.Error("关键词报表集Top10为空!");
                //######搜索词TOP20##################################################################################################################################################
                key.DBType = EDBType.QuerywordRpt;
                List<MSumQueryword> queryList = BQueryword.GetTop20(key, config.CurrentStartDate, config.CurrentEndDate);
                if (queryList != null) reportData.List_QuerywordRpt.AddRange(queryList);
                else BllLog.Bll.Print.Error("搜索词报表集TOP20为空!");
                // Set only after every step completes, so any exception leaves data null.
                data = reportData;
            }   
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
            return true;
        }


    }
} 
