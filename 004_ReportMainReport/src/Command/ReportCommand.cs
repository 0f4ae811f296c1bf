/*
 * Static commands that link the report views to the business-layer managers. Each public entry
 * point checks its input and wraps a worker method in a TaskCommand keyed to an account's SQLite
 * database. The task then runs either under a modal TaskProgressBar or in the background through
 * AsynExcute. Workers receive their arguments as a positional object array, so the param indexes
 * each worker reads must match the order its caller passes them. Download and refresh workers call
 * managers, often in parallel, and export workers stream rows into a CSV file; most workers end by
 * calling Complate.
 */
using Pro.Common;
using Report.Bll;
using Report.Bll.Export;
using Report.ExControls.Windows;
using Report.MainReport.CustomProgressBar;
using Report.MainReport.Log;
using Report.Model;
using Report.Model.Common;
using Report.Model.MReportClient;
using Report.Model.ReportDB;
using Report.Model.Log;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using CsvHelper;
using Microsoft.Win32;
using System.Collections.Concurrent;
using Report.MainReport.Model;
using Report.MainReport.Common;
using Report.MainReport.View.MinReport;
using Report.MainReport.Config;
using Report.Bll.ReportDownload;
using Report.MainReport.View.BaseReportControls;
using Report.Bll.ReportDB;
using Report.Model.CommEnum;
using Report.Bll.BLLManager;
using Report.Model.SQL.Model;
using Report.Bll.TemplateReport;
using Report.Bll.QuerywordReport;
using Report.Bll.PlanReport;
using Report.Bll.GroupReport;
using Report.Bll.KeywordReport;
using Report.Bll.InvalidClickReport;
using Report.Bll.RegionReport;
using Report.BLL.Report;

namespace Report.MainReport.Command
{
    /// <summary>
    /// 表示报告的一个命令集合
    /// </summary>
    public class ReportCommand
    {
        #region 报告查看 报告查询
        /// <summary>
        /// 报告查询
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="SearchCallBack"></param>
        /// <param name="sParams"></param>
        public static void SearchReport(DBKey aKey, Action<List<MReportFile>, ReportFileFilter> SearchCallBack, params object[] sParams)
        {
            // Looks up report files in the account database named by aKey and passes them to
            // SearchCallBack together with the filter that produced them. A null key returns at
            // once, and the callback is not called.
            try
            {
                if (aKey is null)
                    return;

                ReportFileFilter rff = new ReportFileFilter();
                // The first extra argument is taken as the filter. If it is absent, or is not a
                // ReportFileFilter, the as-cast yields null. GetReportFile then receives a null
                // filter and so does the callback, so a callback has to accept a null filter.
                if (!(sParams is null) && sParams.Length > 0)
                    rff = sParams[0] as ReportFileFilter;
                else
                    rff = null;

                // The filter handed to GetReportFile is the same object passed to the callback, so
                // the caller can tell which filter produced the list it receives.
                List<MReportFile> listReportFile = Bll.BReportClient.BReportFile.GetReportFile(aKey, rff);
                // A null callback is allowed: the query still runs and its result is dropped.
                SearchCallBack?.Invoke(listReportFile, rff);
            }
            catch (Exception ex)
            {
                // Any query failure is logged and the callback never runs.
                ReportLog.Report.Print.Error(ex);
                return;
            }
        }

        #endregion 报告查看 报告查询

        #region 报告下载

        /// <summary>
        /// Refreshes the online report. It validates the filter and then runs DownLoadReport under
        /// a modal progress dialog. It returns false when nothing was started (a null filter, a
        /// start date that is too old, or an exception while starting) and true once the dialog has
        /// been shown. The download's own outcome reaches the caller only through completeEvent.
        /// NoInlining keeps the JIT from inlining this method, as it does for every method here
        /// that carries the attribute.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool DownLoadOnlineReport(ReportFileFilter reportFileFilter, TaskCommand.CompleteEventHandler completeEvent, bool getBanner = true, bool getBody = true)
        {
            try
            {
                if (reportFileFilter is null)
                    return false;

                //下载时间范围不能超过90天，否则提示报告工具超期
                if ((DateTime.Now.Date - reportFileFilter.StartDate.Date).Days > 90)
                {
                    // The age is counted in whole calendar days from the start date to today, and
                    // the end date is not checked. A start date 90 days back passes; 91 days back
                    // gives Days = 91, so this message is shown and false is returned without
                    // creating a task.
                    MessageDialog.Show("从刷新处下载数"+"据不能超过90天，"+"否则提示报告工具超"+"期，请使用报告管理进行下载。", "操作提示");
                    return false;
                }
                // The task is bound to the account's SQLite database, keyed by the account ID as
                // text. The completion handler is attached before the dialog is shown, so it is in
                // place before the worker reaches its Complate call.
                TaskCommand taskCommand = new TaskCommand(new DBKey() { DBType = EDBType.SQLite, Key = reportFileFilter.AccountId.ToString() }, "报告下载", DownLoadReport);
                taskCommand.CompleteEvent += completeEvent;
                TaskProgressBar taskProgressBar = new TaskProgressBar(taskCommand);
                // These three values become DownLoadReport's param[0], param[1] and param[2]. The
                // worker casts param[1] and param[2] straight to bool, so their order and types
                // must stay in step with this array.
                taskProgressBar.ShowDialog(new object[] { reportFileFilter, getBanner, getBody });
                return true;
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("提交报告下载操作失败：" + ex.ToString());
                return false;
            }
        }
        /// <summary>
        /// 下载报告
        /// </summary>
        /// <param name="d"></param>
        /// <param name="param"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void DownLoadReport(TaskCommand d, params object[] param)
        {
            // Worker for DownLoadOnlineReport. The banner and body downloads run side by side
            // through Parallel.Invoke, which returns only after both delegates have finished;
            // either part can be switched off by its flag. Any exception that escapes is logged
            // here, including the AggregateException that Parallel.Invoke throws when a delegate
            // fails.
            try
            {
                // A missing filter returns early, but the finally block still signals completion.
                ReportFileFilter reportFileFilter = param[0] as ReportFileFilter;
                if (reportFileFilter is null)
                    return;

                bool getBanner = (bool)param[1];
                bool getBody = (bool)param[2];

                //执行任务
                Parallel.Invoke(() =>
                {
                    // The banner path stores its GaiLanReport in d.Data while the body managers
                    // receive the same TaskCommand, so d may be used from two threads at once.
                    if (getBanner)
                        GetReportBanner(d, reportFileFilter);
                }, () =>
                {
                    if (getBody)
                        GetReportBody(d, reportFileFilter);
                });

            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("执行报告下载操作失败：" + ex.ToString());
            }
            finally
            {
                // Completion is always reported as successful. It carries whatever d.Data holds at
                // this point: the banner model if GetReportBanner got that far, otherwise the
                // value d.Data already had.
                d.Complate(true, d.Data);
            }
        }
        /// <summary>
        /// Builds the overview banner. The right side covers the filter's date range; the left side
        /// holds the account's seven-day figures. Both helpers catch their own errors and return
        /// null, so the model stored in d.Data may have a null half. Only an exception outside them
        /// skips the assignment, and that exception is logged here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void GetReportBanner(TaskCommand d, ReportFileFilter e)
        {
            try
            {
                // The right banner needs the filter's dates; the left one needs only the account
                // ID.
                GaiLanReport model = new GaiLanReport();
                model.R_Report = GetRBanner(e.AccountId, e.StartDate, e.EndDate, d);
                model.L_Report = GetLBanner(e.AccountId, d);
                d.Data = model;
                return;
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("获取广联报告banner数据失败：" + ex.ToString());
            }
        }
        /// <summary>
        /// 获取左侧的完整信息
        /// </summary>
        /// <param name="aAccountId"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static AccountSevenCost GetLBanner(long aAccountId, TaskCommand aTaskCommand)
        {
            // Reads the seven-day account figures from the account's SQLite database and passes
            // the task on to the business layer. Any failure is logged and yields null.
            try
            {
                return BAccountRpt.GetSevenDaysReport(new DBKey() { DBType = EDBType.SQLite, Key = aAccountId.ToString() },  aTaskCommand);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
                return null;
            }
        }
        /// <summary>
        /// 获取右侧日期区间的数据
        /// </summary>
        /// <param name="aAccountId"></param>
        /// <param name="aStartDate"></param>
        /// <param name="aEndDate"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static AccountSevenCost GetRBanner(long aAccountId, DateTime aStartDate, DateTime aEndDate, TaskCommand aTaskCommand)
        {
            // Works like GetLBanner but is bounded by the filter's start and end dates. Any
            // failure is logged and yields null.
            try
            {
                return BAccountRpt.GetAccountReportFromDateRange(new DBKey() { DBType = EDBType.SQLite, Key = aAccountId.ToString() }, aStartDate, aEndDate, aTaskCommand);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
                return null;
            }
        }
        /// <summary>
        /// Downloads the plan, keyword and summed search-term reports for the filter's dates in
        /// parallel, with each manager built on the same TaskCommand. Nothing is caught here. A
        /// failure in any manager surfaces from Parallel.Invoke as an AggregateException once all
        /// three have finished, and DownLoadReport logs it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void GetReportBody(TaskCommand d, ReportFileFilter e)
        {
            //执行任务
            Parallel.Invoke(
                //推广计划列表
                () =>
                {
                    // Each manager downloads the same start and end dates. A failure in one does
                    // not stop the others, because Parallel.Invoke lets every delegate run to its
                    // end.
                    new PlanReportManage(d).Download(e.StartDate, e.EndDate);
                },
                //关键词列表
                () =>
                {
                    new KeywordReportManage(d).Download(e.StartDate, e.EndDate);
                },
                //搜索词概况
                () =>
                {
                    // The search-term part always uses the summed manager. The base-report path
                    // instead chooses the per-day manager for a single-day filter.
                    new SumQuerywordReportManage(d).Download(e.StartDate, e.EndDate);
                }
            );
        }
        #endregion 报告下载

        #region 基础报告下载
        /// <summary>
        /// 下载报告准备
        /// </summary>
        /// <param name="reportFileFilter"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool DownLoadBaseReport(BaseReportFileFilter reportFileFilter, TaskCommand.CompleteEventHandler completeEvent)
        {
            // Refreshes a single base report. The date limits depend on the report kind; once they
            // pass, the worker runs under a modal progress dialog with the filter as its only
            // argument. The return value means the same as in DownLoadOnlineReport: false if
            // nothing started, true once the dialog was shown.
            try
            {
                if (reportFileFilter is null)
                    return false;

                //下载时间范围不能超过90天，否则提示报告工具超期
                if (reportFileFilter.ReportLevel == BaseReportLevel.BaseReport_QueryWord)
                {
                    // Search-term age is measured from yesterday, not today. A start date 91 days
                    // before today gives a difference of 90, so the download proceeds. A start
                    // date 92 days back gives 91 and is refused with this message.
                    if ((DateTime.Now.AddDays(-1).Date - reportFileFilter.StartDate.Date).Days > 90)
                    {
                        MessageDialog.Show("从刷新处下载数据不能超过90天（说明：搜索词最短只能统计前90天的数据），否则提示报告工具超期，请使用报告管理进行下载。", "操作提示");
                        return false;
                    }
                }
                if (reportFileFilter.ReportMold == ReportMold.CityReport)
                {
                    // City reports may go back three calendar months, compared by date only.
                    // AddMonths clamps to the last day of a shorter month, so near a month's end
                    // the limit falls on that shorter month's last day.
                    if (reportFileFilter.StartDate.Date < DateTime.Now.AddMonths(-3).Date)
                    {
                        MessageDialog.Show("最近可刷新三个月城市维度报告数据，更早的城市数据请在报告工具中下载。", "操作提示");
                        return false;
                    }
                }
                // The method group DownLoadBaseReport binds to the overload with the worker
                // signature (TaskCommand, params object[]) that the other workers here use. The
                // other two overloads share the name but not that shape.
                TaskCommand taskCommand = new TaskCommand(new DBKey() { DBType = EDBType.SQLite, Key = reportFileFilter.AccountId.ToString() }, "报告下载", DownLoadBaseReport);
                taskCommand.CompleteEvent += completeEvent;
                TaskProgressBar taskProgressBar = new TaskProgressBar(taskCommand);
                // The filter becomes param[0] of the worker.
                taskProgressBar.ShowDialog(new object[] { reportFileFilter });
                return true;
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("提交报告下载操作失败：" + ex.ToString());
                return false;
            }
        }
        /// <summary>
        /// 下载报告
        /// </summary>
        /// <param name="d"></param>
        /// <param name="param"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void DownLoadBaseReport(TaskCommand d, params object[] param)
        {
            // Unpacks the filter and hands it to the dispatching overload. If param[0] is not a
            // BaseReportFileFilter, the method returns early. In every case the finally block
            // reports success together with d.Data.
            try
            {
                BaseReportFileFilter reportFileFilter = param[0] as BaseReportFileFilter;
                if (reportFileFilter is null)
                    return;

                // This call binds to the (TaskCommand, BaseReportFileFilter) overload. The
                // argument's static type is BaseReportFileFilter, and an exact normal-form match
                // beats the params form, so the call does not recurse into this method.
                DownLoadBaseReport(d, reportFileFilter);

                return;
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("执行报告下载操作失败：" + ex.ToString());
            }
            finally
            {
                d.Complate(true, d.Data);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void DownLoadBaseReport(TaskCommand d, BaseReportFileFilter e)
        {
            // Chooses one manager from ReportMold and, for data reports, from ReportLevel, then
            // downloads the filter's start and end dates with it. Exceptions are not caught here;
            // they reach the worker's catch, and the task still completes.
            switch (e.ReportMold)
            {
                // Data reports are split further by level. Invalid-click, province and city
                // reports choose their manager from the mold alone and ignore ReportLevel and
                // templateMold.
                case ReportMold.DataReport:
                    switch (e.ReportLevel)
                    {
                        case BaseReportLevel.BaseReport_Account:
                            new AccountReportManage(d).Download(e.StartDate, e.EndDate);
                            break;
                        case BaseReportLevel.BaseReport_Plan:
                            new PlanReportManage(d).Download(e.StartDate, e.EndDate);
                            break;
                        case BaseReportLevel.BaseReport_Group:
                            new GroupReportManage(d).Download(e.StartDate, e.EndDate);
                            break;
                        case BaseReportLevel.BaseReport_Keyword:
                            new KeywordReportManage(d).Download(e.StartDate, e.EndDate);
                            break;
                        case BaseReportLevel.BaseReport_Cretive:
                            // Creative reports go to TemplateReportManage with the template kind
                            // passed as its int enum value. Every listed kind makes the same call,
                            // so the switch only decides which kinds download at all. A kind that
                            // is not listed downloads nothing, and the task still completes as
                            // successful.
                            switch (e.templateMold)
                            {
                                case TemplateMold.IdeaRpt:
                                    new TemplateReportManage(d).Download(e.StartDate, e.EndDate, (int)TemplateMold.IdeaRpt);
                                    break;
                                case TemplateMold.Andorid:
                                    new TemplateReportManage(d).Download(e.StartDate, e.EndDate, (int)TemplateMold.Andorid);
                                    break;
                                case TemplateMold.Ios:
                                    new TemplateReportManage(d).Download(e.StartDate, e.EndDate, (int)TemplateMold.Ios);
                                    break;
                                case TemplateMold.Phone:
                                    new TemplateReportManage(d).Download(e.StartDate, e.EndDate, (int)TemplateMold.Phone);
                                    break;
                                case TemplateMold.Sublink:
                                    new TemplateReportManage(d).Download(e.StartDate, e.EndDate, (int)TemplateMold.Sublink);
                                    break;
                                case TemplateMold.HighLight:
                                    new TemplateReportManage(d).Download(e.StartDate, e.EndDate, (int)TemplateMold.HighLight);
                                    break;
                                case TemplateMold.SeniorCss:
                                    new TemplateReportManage(d).Download(e.StartDate, e.EndDate, (int)TemplateMold.SeniorCss);
                                    break;
                                case TemplateMold.SeniorAndroidApp:
                                    new TemplateReportManage(d).Download(e.StartDate, e.EndDate, (int)TemplateMold.SeniorAndroidApp);
                                    break;
                                case TemplateMold.SeniorImgLink:
                                    new TemplateReportManage(d).Download(e.StartDate, e.EndDate, (int)TemplateMold.SeniorImgLink);
                                    break;
                                case TemplateMold.SeniorGolden:
                                    new TemplateReportManage(d).Download(e.StartDate, e.EndDate, (int)TemplateMold.SeniorGolden);
                                    break;
                                case TemplateMold.SeniorAndroidMulti:
                                    new TemplateReportManage(d).Download(e.StartDate, e.EndDate, (int)TemplateMold.SeniorAndroidMulti);
                                    break;
                                case TemplateMold.SeniorBooth:
                                    new TemplateReportManage(d).Download(e.StartDate, e.EndDate, (int)TemplateMold.SeniorBooth);
                                    break;
                                case TemplateMold.SeniorBanner:
                                    new TemplateReportManage(d).Download(e.StartDate, e.EndDate, (int)TemplateMold.SeniorBanner);
                                    break;
                                case TemplateMold.SeniorDetail:
                                    new TemplateReportManage(d).Download(e.StartDate, e.EndDate, (int)TemplateMold.SeniorDetail);
                                    break;
                                case TemplateMold.SeniorIosApp:
                                    new TemplateReportManage(d).Download(e.StartDate, e.EndDate, (int)TemplateMold.SeniorIosApp);
                                    break;
                                case TemplateMold.SeniorIosMulti:
                                    new TemplateReportManage(d).Download(e.StartDate, e.EndDate, (int)TemplateMold.SeniorIosMulti);
                                    break;
                            }
                            break;
                        case BaseReportLevel.BaseReport_QueryWord:
                            // A single-day filter uses the per-day search-term manager; any longer
                            // range uses the summed one, matching how ExportQueryReport reads the
                            // data back.
                            if (e.IsSingleDay)
                                new QuerywordReportManage(d).Download(e.StartDate, e.EndDate);
                            else
                                new SumQuerywordReportManage(d).Download(e.StartDate, e.EndDate);
                            break;
                        // Levels without a case fall through without downloading anything.
                        default:
                            break;
                    }
                    break;
                case ReportMold.InvalidateReport:
                    new InvalidRptManage(d).Download(e.StartDate, e.EndDate);
                    break;
                case ReportMold.ProvinceReport:
                    new RegionReportManage(d).Download(e.StartDate, e.EndDate);
                    break;
                case ReportMold.CityReport:
                    new CityReportManage(d).Download(e.StartDate, e.EndDate);
                    break;
                default:
                    break;
            }
        }
        #endregion 基础报告下载

        #region 导出
        /// <summary>
        /// Builds the suggested export file name from the account name, a Chinese label for the
        /// report kind and the current local time as yyyyMMddHHmmss, joined by underscores. A
        /// keyword export, for example, becomes AccountName_关键词_ followed by 14 digits. At plan and
        /// account level the label comes from ReportMold. A level and mold pair with no case leaves
        /// the name empty, for example plan level with InvalidateReport.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string GenerateDefaultFileName(BaseReportFileFilter aFilter)
        {
            string strName;
            strName = "";
            switch (aFilter.ReportLevel)
            {
                case BaseReportLevel.BaseReport_Cretive:
                    strName = aFilter.AccountName + "_创意_" + DateTime.Now.ToString("yyyyMMddHHmmss");
                    break;
                case BaseReportLevel.BaseReport_Keyword:
                    strName = aFilter.AccountName + "_关键词_" + DateTime.Now.ToString("yyyyMMddHHmmss");
                    break;
                case BaseReportLevel.BaseReport_Group:
                    strName = aFilter.AccountName + "_推广单元_" + DateTime.Now.ToString("yyyyMMddHHmmss");
                    break;
                case BaseReportLevel.BaseReport_Plan:
                    // At plan level the province and city molds take the region labels 地域 and 城市
                    // instead of the plan label, so a city export at plan level is named like a
                    // city report.
                    switch (aFilter.ReportMold)
                    {
                        case ReportMold.ProvinceReport:
                            strName = aFilter.AccountName + "_地域_" + DateTime.Now.ToString("yyyyMMddHHmmss");
                            break;
                        case ReportMold.CityReport:
                            strName = aFilter.AccountName + "_城市_" + DateTime.Now.ToString("yyyyMMddHHmmss");
                            break;
                        case ReportMold.DataReport:
                            strName = aFilter.AccountName + "_推广计划_" + DateTime.Now.ToString("yyyyMMddHHmmss");
                            break;
                    }
                    break;
                case BaseReportLevel.BaseReport_Account:
                    // Account level covers all four molds, so an account-level export always gets
                    // a label.
                    switch (aFilter.ReportMold)
                    {
                        case ReportMold.CityReport:
                            strName = aFilter.AccountName + "_城市_" + DateTime.Now.ToString("yyyyMMddHHmmss");
                            break;
                        case ReportMold.ProvinceReport:
                            strName = aFilter.AccountName + "_地域_" + DateTime.Now.ToString("yyyyMMddHHmmss");
                            break;
                        case ReportMold.DataReport:
                            strName = aFilter.AccountName + "_账户_" + DateTime.Now.ToString("yyyyMMddHHmmss");
                            break;
                        case ReportMold.InvalidateReport:
                            strName = aFilter.AccountName + "_无效_" + DateTime.Now.ToString("yyyyMMddHHmmss");
                            break;
                    }
                    break;
                case BaseReportLevel.BaseReport_QueryWord:
                    strName = aFilter.AccountName + "_搜索词_" + DateTime.Now.ToString("yyyyMMddHHmmss");
                    break;
            }

            return strName;
        }//GenerateDefaultFileName

        /// <summary>
        /// Asks for a CSV target, starting on the desktop with a generated default name, then runs
        /// DoExportReport under a progress dialog. It returns true as soon as a path is chosen and
        /// the dialog shown, and false if the user cancels or setup throws. Whether the rows were
        /// actually written is reported only through the TaskCommand.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool ExportReportCommand(DBKey akey,List<string> list,List<long>IDs,BaseReportFileFilter fileFilter)
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                saveFileDialog.FileName = GenerateDefaultFileName(fileFilter);
                saveFileDialog.DefaultExt = ".csv";
                saveFileDialog.Filter = "CSV文件(*.csv)|*.csv|所有文件(*.*)|*.*";
                saveFileDialog.RestoreDirectory = true;

                // The WPF SaveFileDialog.ShowDialog returns a nullable bool, so comparing with
                // true treats both false and null as a cancel.
                if (saveFileDialog.ShowDialog() == true)
                {
                    // The task is keyed by the filter's account ID. akey is passed along
                    // separately, and the exporters open their database connection with akey.
                    TaskProgressBar tpb = new TaskProgressBar(new TaskCommand(new DBKey() { DBType = EDBType.SQLite, Key = fileFilter.AccountId.ToString() }, "导出", DoExportReport));
                    // DoExportReport reads these five arguments back as param[0] to param[4] in
                    // exactly this order.
                    tpb.ShowDialog(akey, list, saveFileDialog.FileName, IDs, fileFilter);
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
                return false;
            }
        }//ExportReportCommand

        /// <summary>
        /// Unpacks the export arguments and routes them to one exporter by ReportMold and, for data
        /// reports, by ReportLevel. A mold and level pair without a case leaves result false. A
        /// null filter throws when its mold is read; the exception is logged and completion reports
        /// false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void DoExportReport(TaskCommand d, params object[] param)
        {
            bool result = false;
            try
            {
                // The as-casts give null for an argument of the wrong type instead of throwing. A
                // null ID list then throws when an exporter reads its Count, and the catch below
                // logs it.
                var akey = param[0] as DBKey;
                var list = param[1] as List<string>;
                string strFilePath = param[2] as string;
                var IDs = param[3] as List<long>;
                BaseReportFileFilter filter = param[4] as BaseReportFileFilter;

                switch (filter.ReportMold)
                {
                    case ReportMold.DataReport:
                        switch (filter.ReportLevel)
                        {
                            case BaseReportLevel.BaseReport_Account:
                                result = ExportAccountReport(akey, d, list, IDs, strFilePath, filter);
                                break;
                            case BaseReportLevel.BaseReport_Plan:
                                result = ExportPlanReport(akey, d, list, IDs, strFilePath, filter);
                                break;
                            case BaseReportLevel.BaseReport_Group:
                                result = ExportGroupReport(akey, d, list, IDs, strFilePath, filter);
                                break;
                            case BaseReportLevel.BaseReport_Keyword:
                                result = ExportKeywordReport(akey, d, list, IDs, strFilePath, filter);
                                break;
                            case BaseReportLevel.BaseReport_QueryWord:
                                result = ExportQueryReport(akey, d, list, IDs, strFilePath, filter);
                                break;
                            case BaseReportLevel.BaseReport_Cretive:
                                result = ExportCreativeReport(akey, d, list, IDs, strFilePath, filter);
                                break;
                        }
                        break;
                    case ReportMold.InvalidateReport:
                        result = ExportInvalideReport(akey, d, list, IDs, strFilePath, filter);
                        break;
                    case ReportMold.ProvinceReport:
                        result = ExportRegionReport(akey, d, list, IDs, strFilePath, filter);
                        break;
                    case ReportMold.CityReport:
                        result = ExportCityReport(akey, d, list, IDs, strFilePath, filter);
                        break;
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error($"导出{"报告"}出错：" + ex);
            }
            finally
            {
                // Completion carries the chosen exporter's result, so a failed export is not shown as done.
                d.Complate(result,d.Data);
            }
        }//DoExportReport

        /// <summary>
        /// Writes a header row, then one CSV row per account record. The progress total is the
        /// number of selected IDs, while the counter counts rows written, so the ratio matches only
        /// when each ID yields one row. The connection is fetched before the try, so a failure to
        /// get it escapes to DoExportReport's catch, which also ends with result false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool ExportAccountReport(DBKey key, TaskCommand d, List<string> title, List<long> IDs, string aFilePath, BaseReportFileFilter accountFilter)
        {
            int _TaskCurrentCount = 0;
            int _TaskTotalCount = IDs.Count;

            DbConnection con = BLLFactory.DBManager.DbCon.GetConn(key);

            try
            {
                // FileMode.Create truncates an existing file, and the file already exists even if
                // the next check finds the task cancelled. FileShare.ReadWrite lets other programs
                // open the file while rows are written. Encoding.Default is the platform default,
                // so the bytes written depend on the runtime and the machine's settings.
                using (System.IO.FileStream fs = new System.IO.FileStream(aFilePath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite))
                {
                    using (StreamWriter sw = new System.IO.StreamWriter(fs, System.Text.Encoding.Default))
                    {
                        using (CsvWriter _CsvWriter = new CsvWriter(sw))
                        {
                            // A cancellation seen before the header returns false, and the using
                            // blocks close the file, which is left empty.
                            if (d.IsCancel)
                                return false;

                            // The header comes from the caller's title list, while each row comes
                            // from CenterAccountHelper.GetContentData. Nothing here checks that
                            // the two have the same columns.
                            ExportReport.SaveDataToCSV(title, _CsvWriter);
                            _CsvWriter.NextRecord();

                            // One query is issued for each list that SplitCollectionsByPer returns
                            // from the ID list and ReportConfig.TaskCount.
                            var ids = TaskSplitHelper<long>.SplitCollectionsByPer(IDs, ReportConfig.TaskCount);

                            foreach (List<long> id in ids)
                            {
                                // Over a range the ticked row is the account's total of the days
                                // (as the grid shows it), not one day's row.
                                BAccountRpt.GetDataReader(accountFilter.IsSingleDay ? BLLFactory.AccountRpt.GetSelectSingleCommand(con, accountFilter.StartDate, accountFilter.EndDate, id, null, null, null, null)
                                    : BLLFactory.AccountRpt.GetSelectAllCommand(con, accountFilter.StartDate, accountFilter.EndDate, null, null, null, null),
                                    _Reader =>
                                {
                                    while (_Reader.Read())
                                    {
                                        // Returning from the callback ends only the current batch.
                                        // The foreach still runs each remaining batch's query,
                                        // each of those callbacks stops at its first row, and the
                                        // method returns true.
                                        if (d.IsCancel)
                                            return;

                                        MAccountRpt model = new MAccountRpt();

                                        BAccountRpt.ReaderToModel(_Reader, model, null);

                                        Report.Model.ReportDB.VAccountRpt viewModel = new Report.Model.ReportDB.VAccountRpt();
                                        // CopyNew fills the view model from the record. The
                                        // account name and the date label are then set from the
                                        // filter, because the row does not supply them.
                                        viewModel.CopyNew(model);
                                        viewModel.VAccountName = accountFilter.AccountName;
                                        // A single-day export shows each record's own date in
                                        // short-date form. A range shows the start date, 到 and the
                                        // end date, both in the current culture's short-date
                                        // format.
                                        if (accountFilter.IsSingleDay)
                                            viewModel.VDataRange = model.RDate.ToShortDateString();
                                        else
                                            viewModel.VDataRange = accountFilter.StartDate.ToShortDateString() + " 到 " + accountFilter.EndDate.ToShortDateString();

                                        ExportReport.SaveDataToCSV(CenterAccountHelper.GetContentData(viewModel),  _CsvWriter);
                                        _CsvWriter.NextRecord();

                                        _TaskCurrentCount++;
                                        // Progress is reported once per row from inside the reader
                                        // callback, which runs once per batch query.
                                        d.ReportValue(_TaskCurrentCount, _TaskTotalCount, null);
                                    }
                                });
                            }
                        }//CsvWriter
                    }//StreamWriter
                }//FileStream
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Follows the flow of ExportAccountReport for plans. The query always receives the whole
        /// filter together with the batch's plan IDs, and CenterPlanHelper formats the rows.
        /// Single-day and range exports differ only in the date label.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool ExportPlanReport(DBKey key, TaskCommand d, List<string> title, List<long> IDs, string aFilePath, BaseReportFileFilter accountFilter)
        {
            int _TaskCurrentCount = 0;
            int _TaskTotalCount = IDs.Count;

            DbConnection con = BLLFactory.DBManager.DbCon.GetConn(key);

            try
            {
                using (System.IO.FileStream fs = new System.IO.FileStream(aFilePath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite))
                {
                    using (StreamWriter sw = new System.IO.StreamWriter(fs, System.Text.Encoding.Default))
                    {
                        using (CsvWriter _CsvWriter = new CsvWriter(sw))
                        {
                            if (d.IsCancel)
                                return false;

                            ExportReport.SaveDataToCSV(title, _CsvWriter);
                            _CsvWriter.NextRecord();

                            var ids = TaskSplitHelper<long>.SplitCollectionsByPer(IDs, ReportConfig.TaskCount);

                            foreach (List<long> id in ids)
                            {
                                // The query builder receives the whole filter plus this batch's
                                // IDs, so the date range and the other filter settings are applied
                                // when the command is built.
                                BPlan.GetDataReader(BLLFactory.Plan.GetSelectSingleCommand(con, accountFilter, id, null, null, null, null),
                                _Reader =>
                                {
                                    while (_Reader.Read())
                                    {
                                        if (d.IsCancel)
                                            return;

                                        MPlan model = new MPlan();

                                        BPlan.ReaderToModel(_Reader, model, null);


                                        VPlan viewModel = new VPlan();
                                        viewModel.CopyNew(model);
                                        viewModel.VAccountName = accountFilter.AccountName;
                                        if (accountFilter.IsSingleDay)
                                            viewModel.VDataRange = model.RDate.ToShortDateString();
                                        else
                                            viewModel.VDataRange = accountFilter.StartDate.ToShortDateString() + " 到 " + accountFilter.EndDate.ToShortDateString();

                                        ExportReport.SaveDataToCSV(CenterPlanHelper.GetContentData(viewModel),  _CsvWriter);
                                        _CsvWriter.NextRecord();

                                        _TaskCurrentCount++;
                                        d.ReportValue(_TaskCurrentCount, _TaskTotalCount, null);
                                    }
                                });
                            }
                        }//_CsvWriter
                    }//StreamWriter
                }//FileStream
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Exports promotion groups like ExportPlanReport, except that a range export writes one
        /// row per group instead of one per returned row.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool ExportGroupReport(DBKey key, TaskCommand d, List<string> title, List<long> IDs, string aFilePath, BaseReportFileFilter accountFilter)
        {
            int _TaskCurrentCount = 0;
            int _TaskTotalCount = IDs.Count;

            DbConnection con = BLLFactory.DBManager.DbCon.GetConn(key);

            try
            {
                using (System.IO.FileStream fs = new System.IO.FileStream(aFilePath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite))
                {
                    using (StreamWriter sw = new System.IO.StreamWriter(fs, System.Text.Encoding.Default))
                    {
                        using (CsvWriter _CsvWriter = new CsvWriter(sw))
                        {
                            if (d.IsCancel)
                                return false;

                            ExportReport.SaveDataToCSV(title, _CsvWriter);
                            _CsvWriter.NextRecord();

                            // Over a range every day's row of a group carries the group's totals: one is written.
                            HashSet<long> lGroups = new HashSet<long>();
                            // lGroups is declared outside the batch loop, so a group written in an
                            // earlier batch is skipped in later batches as well.
                            var ids = TaskSplitHelper<long>.SplitCollectionsByPer(IDs, ReportConfig.TaskCount);

                            foreach (List<long> id in ids)
                            {

                                BGroup.GetDataReader(BLLFactory.Group.GetSelectSingleCommand(con, accountFilter, id, null, null, null, null),
                                _Reader =>
                                {
                                    while (_Reader.Read())
                                    {
                                        if (d.IsCancel)
                                            return;

                                        MGroup model = new MGroup();

                                        BGroup.ReaderToModel(_Reader, model, null);
                                        // Add returns false for a GroupID already in the set. In
                                        // range mode the first row read for a group is written and
                                        // later rows are skipped without advancing the progress
                                        // counter. A group with seven daily rows, for example,
                                        // gives one CSV line labelled with the range. Single-day
                                        // exports skip nothing.
                                        if (!accountFilter.IsSingleDay && !lGroups.Add(model.GroupID))
                                            continue;

                                        VGroup viewModel = new VGroup();
                                        viewModel.CopyNew(model);
                                        viewModel.VAccountName = accountFilter.AccountName;
                                        if (accountFilter.IsSingleDay)
                                            viewModel.VDataRange = model.RDate.ToShortDateString();
                                        else
                                            viewModel.VDataRange = accountFilter.StartDate.ToShortDateString() + " 到 " + accountFilter.EndDate.ToShortDateString();

                                        ExportReport.SaveDataToCSV(CenterGroupHelper.GetContentData(viewModel),  _CsvWriter);
                                        _CsvWriter.NextRecord();

                                        _TaskCurrentCount++;
                                        d.ReportValue(_TaskCurrentCount, _TaskTotalCount, null);
                                    }
                                });
                            }
                        }//_CsvWriter
                    }//StreamWriter
                }//FileStream
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Exports creative rows through the template tables and formats them with
        /// CenterCreativeHelper. Batching, cancellation and date labels work as in the other
        /// exporters; the label goes into VDateRange.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool ExportCreativeReport(DBKey key, TaskCommand d, List<string> title, List<long> IDs, string aFilePath, BaseReportFileFilter accountFilter)
        {
            int _TaskCurrentCount = 0;
            int _TaskTotalCount = IDs.Count;

            DbConnection con = BLLFactory.DBManager.DbCon.GetConn(key);

            try
            {
                using (System.IO.FileStream fs = new System.IO.FileStream(aFilePath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite))
                {
                    using (StreamWriter sw = new System.IO.StreamWriter(fs, System.Text.Encoding.Default))
                    {
                        using (CsvWriter _CsvWriter = new CsvWriter(sw))
                        {
                            if (d.IsCancel)
                                return false;

                            ExportReport.SaveDataToCSV(title, _CsvWriter);
                            _CsvWriter.NextRecord();

                            var ids = TaskSplitHelper<long>.SplitCollectionsByPer(IDs, ReportConfig.TaskCount);

                            foreach (List<long> id in ids)
                            {
                                BTemplate.GetDataReader(BLLFactory.Template.GetSelectSingleCommand(con, accountFilter, id, null, null, null, null),
                                _Reader =>
                                {
                                    while (_Reader.Read())
                                    {
                                        if (d.IsCancel)
                                            return;

                                        MTemplate model = new MTemplate();

                                        BTemplate.ReaderToModel(_Reader, model, null);

                                        VTemplate viewModel = new VTemplate();
                                        viewModel.CopyNew(model);
                                        viewModel.VAccountName = accountFilter.AccountName;
                                        if (accountFilter.IsSingleDay)
                                            viewModel.VDateRange = model.RDate.ToShortDateString();
                                        else
                                            viewModel.VDateRange = accountFilter.StartDate.ToShortDateString() + " 到 " + accountFilter.EndDate.ToShortDateString();

                                        ExportReport.SaveDataToCSV(CenterCreativeHelper.GetContentData(viewModel),  _CsvWriter);
                                        _CsvWriter.NextRecord();

                                        _TaskCurrentCount++;
                                        d.ReportValue(_TaskCurrentCount, _TaskTotalCount, null);
                                    }
                                });
                            }
                        }//_CsvWriter
                    }//StreamWriter
                }//FileStream
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Exports keyword rows like ExportCreativeReport and formats them with
        /// CenterKeywordHelper. No rows are merged, so a range export writes every row the query
        /// returns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool ExportKeywordReport(DBKey key, TaskCommand d, List<string> title, List<long> IDs, string aFilePath, BaseReportFileFilter accountFilter)
        {
            int _TaskCurrentCount = 0;
            int _TaskTotalCount = IDs.Count;

            DbConnection con = BLLFactory.DBManager.DbCon.GetConn(key);
            try
            {
                using (System.IO.FileStream fs = new System.IO.FileStream(aFilePath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite))
                {
                    using (StreamWriter sw = new System.IO.StreamWriter(fs, System.Text.Encoding.Default))
                    {
                        using (CsvWriter _CsvWriter = new CsvWriter(sw))
                        {
                            if (d.IsCancel)
                                return false;

                            ExportReport.SaveDataToCSV(title, _CsvWriter);
                            _CsvWriter.NextRecord();

                            var ids = TaskSplitHelper<long>.SplitCollectionsByPer(IDs, ReportConfig.TaskCount);

                            foreach (List<long> id in ids)
                            {
                                BKeyword.GetDataReader(BLLFactory.Keyword.GetSelectSingleCommand(con, accountFilter, id, null, null, null, null),
                                _Reader =>
                                {
                                    while (_Reader.Read())
                                    {
                                        if (d.IsCancel)
                                            return;

                                        MKeyword model = new MKeyword();

                                        BKeyword.ReaderToModel(_Reader, model, null);

                                        VKeyword viewModel = new VKeyword();
                                        viewModel.CopyNew(model);
                                        viewModel.VAccountName = accountFilter.AccountName;
                                        if (accountFilter.IsSingleDay)
                                            viewModel.VDateRange = model.RDate.ToShortDateString();
                                        else
                                            viewModel.VDateRange = accountFilter.StartDate.ToShortDateString() + " 到 " + accountFilter.EndDate.ToShortDateString();

                                        ExportReport.SaveDataToCSV(CenterKeywordHelper.GetContentData(viewModel),  _CsvWriter);
                                        _CsvWriter.NextRecord();

                                        _TaskCurrentCount++;
                                        d.ReportValue(_TaskCurrentCount, _TaskTotalCount, null);
                                    }
                                });
                            }
                        }//_CsvWriter
                    }//StreamWriter
                }//FileStream
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Exports search terms with two different queries: per-day rows for a single-day filter
        /// and summed rows for a range. Both paths fill the same VQueryword and format it with
        /// CenterQuerywordHelper, so the same header serves either case.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool ExportQueryReport(DBKey key, TaskCommand d, List<string> title, List<long> IDs, string aFilePath, BaseReportFileFilter accountFilter)
        {
            int _TaskCurrentCount = 0;
            int _TaskTotalCount = IDs.Count;
            DbConnection con = BLLFactory.DBManager.DbCon.GetConn(key);
            try
            {
                using (System.IO.FileStream fs = new System.IO.FileStream(aFilePath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite))
                {
                    using (StreamWriter sw = new System.IO.StreamWriter(fs, System.Text.Encoding.Default))
                    {
                        using (CsvWriter _CsvWriter = new CsvWriter(sw))
                        {
                            if (d.IsCancel)
                                return false;

                            ExportReport.SaveDataToCSV(title, _CsvWriter);
                            _CsvWriter.NextRecord();

                            List<SqlColumn> sqlcolumns = new List<SqlColumn>();
                            foreach (string t in title)
                            {
                                sqlcolumns.Add(new SqlColumn() { ColumnName = t });
                            }

                            var ids = TaskSplitHelper<long>.SplitCollectionsByPer(IDs, ReportConfig.TaskCount);

                            foreach (List<long> id in ids)
                            {
                                // The single-day rows are read whole, with their own date,
                                // which is shown.
                                if (accountFilter.IsSingleDay)
                                    BQueryword.GetDataReader(BLLFactory.Queryword.OldGetSelectCommand(con, accountFilter, id, null, null, null, null),
                                    _querywordReader =>
                                    {
                                        while (_querywordReader.Read())
                                        {
                                            if (d.IsCancel)
                                                return;

                                            VQueryword viewModel = new VQueryword();

                                            MQueryword model = new MQueryword();

                                            BQueryword.ReaderToModel(_querywordReader, model, null);
                                            viewModel.CopyNew(model);
                                            viewModel.VAccountName = accountFilter.AccountName;
                                            viewModel.VDateRange = model.RDate.ToShortDateString();

                                            ExportReport.SaveDataToCSV(CenterQuerywordHelper.GetContentData(viewModel),  _CsvWriter);
                                            _CsvWriter.NextRecord();

                                            _TaskCurrentCount++;
                                            d.ReportValue(_TaskCurrentCount, _TaskTotalCount, null);
                                        }
                                    });
                                else
                                {
                                    // A range reads from the summed search-term table through
                                    // GetSumDataReader. Each row becomes an MSumQueryword, is
                                    // copied with CopySumNew and is labelled with the filter's
                                    // range instead of a row date.
                                    BQueryword.GetSumDataReader(BLLFactory.SumQueryword.OldGetSelectCommand(con, accountFilter, id), _querywordReader =>
                                    {
                                        while (_querywordReader.Read())
                                        {
                                            if (d.IsCancel)
                                                return;

                                            VQueryword viewModel = new VQueryword();

                                            MSumQueryword model = new MSumQueryword();

                                            BQueryword.ReaderSumToModel(_querywordReader, model);
                                            viewModel.CopySumNew(model);
                                            viewModel.VAccountName = accountFilter.AccountName;
                                            viewModel.VDateRange = accountFilter.StartDate.ToShortDateString() + " 到 " + accountFilter.EndDate.ToShortDateString();

                                            ExportReport.SaveDataToCSV(CenterQuerywordHelper.GetContentData(viewModel),  _CsvWriter);
                                            _CsvWriter.NextRecord();

                                            _TaskCurrentCount++;
                                            d.ReportValue(_TaskCurrentCount, _TaskTotalCount, null);
                                        }
                                    });
                                }
                            }
                        }//_CsvWriter
                    }//StreamWriter
                }//FileStream
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Exports invalid-click rows in the same pattern, using BInvalidClick for the query and
        /// the mapping and CenterInvalidateHelper for the cells.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool ExportInvalideReport(DBKey key, TaskCommand d, List<string> title, List<long> IDs, string aFilePath, BaseReportFileFilter accountFilter)
        {
            int _TaskCurrentCount = 0;
            int _TaskTotalCount = IDs.Count;

            DbConnection con = BLLFactory.DBManager.DbCon.GetConn(key);
            try
            {
                using (System.IO.FileStream fs = new System.IO.FileStream(aFilePath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite))
                {
                    using (StreamWriter sw = new System.IO.StreamWriter(fs, System.Text.Encoding.Default))
                    {
                        using (CsvWriter _CsvWriter = new CsvWriter(sw))
                        {
                            if (d.IsCancel)
                                return false;

                            ExportReport.SaveDataToCSV(title, _CsvWriter);
                            _CsvWriter.NextRecord();

                            var ids = TaskSplitHelper<long>.SplitCollectionsByPer(IDs, ReportConfig.TaskCount);

                            foreach (List<long> id in ids)
                            {
                                BInvalidClick.GetDataReader(BLLFactory.InvalidClick.GetSelectSingleCommand(con, accountFilter, id, null, null, null, null),
                                _Reader =>
                                {
                                    while (_Reader.Read())
                                    {
                                        if (d.IsCancel)
                                            return;

                                        MInvalidClick model = new MInvalidClick();

                                        BInvalidClick.ReaderToModel(_Reader, model, null);

                                        VInvalidateClick viewModel = new VInvalidateClick();
                                        viewModel.CopyNew(model);
                                        viewModel.VAccountName = accountFilter.AccountName;
                                        if (accountFilter.IsSingleDay)
                                            viewModel.VDateRange = model.RDate.ToShortDateString();
                                        else
                                            viewModel.VDateRange = accountFilter.StartDate.ToShortDateString() + " 到 " + accountFilter.EndDate.ToShortDateString();

                                        ExportReport.SaveDataToCSV(CenterInvalidateHelper.GetContentData(viewModel),  _CsvWriter);
                                        _CsvWriter.NextRecord();

                                        _TaskCurrentCount++;
                                        d.ReportValue(_TaskCurrentCount, _TaskTotalCount, null);
                                    }
                                });
                            }
                        }//_CsvWriter
                    }//StreamWriter
                }//FileStream
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Exports province rows in the same pattern. Here the cell builder
        /// CenterRegionHelper.GetContentData receives the filter as well as the view model.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool ExportRegionReport(DBKey key, TaskCommand d, List<string> title, List<long> IDs, string aFilePath, BaseReportFileFilter accountFilter)
        {
            int _TaskCurrentCount = 0;
            int _TaskTotalCount = IDs.Count;

            DbConnection con = BLLFactory.DBManager.DbCon.GetConn(key);

            try
            {
                using (System.IO.FileStream fs = new System.IO.FileStream(aFilePath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite))
                {
                    using (StreamWriter sw = new System.IO.StreamWriter(fs, System.Text.Encoding.Default))
                    {
                        using (CsvWriter _CsvWriter = new CsvWriter(sw))
                        {
                            if (d.IsCancel)
                                return false;

                            ExportReport.SaveDataToCSV(title, _CsvWriter);
                            _CsvWriter.NextRecord();
                            var ids = TaskSplitHelper<long>.SplitCollectionsByPer(IDs, ReportConfig.TaskCount);

                            foreach (List<long> id in ids)
                            {
                                BAccountRegion.GetDataReader(BLLFactory.AccountRegion.GetSelectSingleCommand(con, accountFilter, id, null, null, null, null),
                                _Reader =>
                                {
                                    while (_Reader.Read())
                                    {
                                        if (d.IsCancel)
                                            return;

                                        MAccountRegion model = new MAccountRegion();

                                        BAccountRegion.ReaderToModel(_Reader, model, null);


                                        VRegion viewModel = new VRegion();
                                        viewModel.CopyNew(model);
                                        viewModel.VAccountName = accountFilter.AccountName;
                                        if (accountFilter.IsSingleDay)
                                            viewModel.VDateRange = model.RDate.ToShortDateString();
                                        else
                                            viewModel.VDateRange = accountFilter.StartDate.ToShortDateString() + " 到 " + accountFilter.EndDate.ToShortDateString();

                                        ExportReport.SaveDataToCSV(CenterRegionHelper.GetContentData(viewModel, accountFilter),  _CsvWriter);
                                        _CsvWriter.NextRecord();

                                        _TaskCurrentCount++;
                                        d.ReportValue(_TaskCurrentCount, _TaskTotalCount, null);
                                    }
                                });
                            }
                        }//_CsvWriter
                    }//StreamWriter
                }//FileStream
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Exports city rows in the same pattern. The query receives the filter as returned by
        /// CenterCityHelper.ByCity, while the labels and GetContentData still receive the filter
        /// that was passed in.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool ExportCityReport(DBKey key, TaskCommand d, List<string> title, List<long> IDs, string aFilePath, BaseReportFileFilter accountFilter)
        {
            int _TaskCurrentCount = 0;
            int _TaskTotalCount = IDs.Count;

            DbConnection con = BLLFactory.DBManager.DbCon.GetConn(key);

            try
            {
                using (System.IO.FileStream fs = new System.IO.FileStream(aFilePath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite))
                {
                    using (StreamWriter sw = new System.IO.StreamWriter(fs, System.Text.Encoding.Default))
                    {
                        using (CsvWriter _CsvWriter = new CsvWriter(sw))
                        {
                            if (d.IsCancel)
                                return false;

                            ExportReport.SaveDataToCSV(title, _CsvWriter);
                            _CsvWriter.NextRecord();

                            var ids = TaskSplitHelper<long>.SplitCollectionsByPer(IDs, ReportConfig.TaskCount);

                            foreach (List<long> id in ids)
                            {
                                BCityReport.GetDataReader(BLLFactory.CityReport.GetSelectSingleCommand(con, CenterCityHelper.ByCity(accountFilter), id, null, null, null, null),
                                _Reader =>
                                {
                                    while (_Reader.Read())
                                    {
                                        if (d.IsCancel)
                                            return;

                                        MCityReport model = new MCityReport();

                                        BCityReport.ReaderToModel(_Reader, model, null);


                                        VCity viewModel = new VCity();
                                        viewModel.CopyNew(model);
                                        viewModel.VAccountName = accountFilter.AccountName;
                                        if (accountFilter.IsSingleDay)
                                            viewModel.VDateRange = model.RDate.ToShortDateString();
                                        else
                                            viewModel.VDateRange = accountFilter.StartDate.ToShortDateString() + " 到 " + accountFilter.EndDate.ToShortDateString();

                                        ExportReport.SaveDataToCSV(CenterCityHelper.GetContentData(viewModel, accountFilter),  _CsvWriter);
                                        _CsvWriter.NextRecord();

                                        _TaskCurrentCount++;
                                        d.ReportValue(_TaskCurrentCount, _TaskTotalCount, null);
                                    }
                                });
                            }
                        }//_CsvWriter
                    }//StreamWriter
                }//FileStream
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
                return false;
            }
            return true;
        }

        #endregion 导出

        #region 分账户首页刷新

        /// <summary>
        /// Starts a background fetch of one account's one-page report with AsynExcute, passing
        /// aGetDataSource as the worker's only argument. Nothing is returned; the list reaches the
        /// caller through that callback. Errors while starting are logged, and the callback is not
        /// called.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void MinAccountReportRefresh(DBKey aKey, Action<List<MAccountRpt>> aGetDataSource)
        {
            try
            {
                TaskCommand taskCommand = new TaskCommand(aKey, "分账户一页报告", GetMinAccountReport);
                taskCommand.AsynExcute(aGetDataSource);
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error("获取分账户报告错误：" + ex);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void GetMinAccountReport(TaskCommand d, params object[] param)
        {
            // The list starts empty, so the callback gets a list even when the manager throws. The
            // callback is read from param[0] before the try, and an argument of the wrong type
            // leaves it null, in which case nothing is reported back.
            List<MAccountRpt> rptList = new List<MAccountRpt>();
            Action<List<MAccountRpt>> aCallBack = param[0] as Action<List<MAccountRpt>>;

            try
            {
                // Both dates come from DateTime.Now, so the start and end fall on the current day.
                DateTime bDate = DateTime.Now;
                DateTime eDate = DateTime.Now;

                rptList = new MinAccountReportManage(d).Download(bDate, eDate);
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error($"执行分账户报告获取操作失败：" + ex);
            }
            finally
            {
                // The callback runs in finally, so the caller gets a result even after a failure.
                aCallBack?.Invoke(rptList);
            }
        }

        /// <summary>
        /// Refreshes the one-page reports of several accounts in one background task. The task is
        /// keyed by the first key. The whole key list, the data callback and the refresh callback
        /// become the worker's arguments in that order. An empty or null list throws while the task
        /// is built; the exception is logged and neither callback runs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void RefreshSingeReport(List<DBKey> aKeys, Action<ConcurrentDictionary<long, List<MAccountRpt>>> aEditDataSource, Action RefreshReport)
        {
            try
            {
                TaskCommand taskCommand = new TaskCommand(aKeys[0], "分账户一页报告刷新", GetAccountRpt);
                taskCommand.AsynExcute(aKeys, aEditDataSource, RefreshReport);
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void GetAccountRpt(TaskCommand d, params object[] param)
        {
            // Fetches every account's one-page report concurrently and collects the results by
            // account ID.
            var listkey = param[0] as List<DBKey>;
            var aEditDataSource = param[1] as Action<ConcurrentDictionary<long, List<MAccountRpt>>>;
            var RefreshReport = param[2] as Action;
            ConcurrentDictionary<long, List<Report.Model.ReportDB.MAccountRpt>> _rptList = new ConcurrentDictionary<long, List<MAccountRpt>>();

            try
            {
                DateTime bDate = DateTime.Now;
                DateTime eDate = DateTime.Now;

                //执行Task
                Parallel.ForEach(listkey, key =>
                {
                    // Each account gets its own TaskCommand with an empty name and no worker, used
                    // only to give the manager that account's key. Progress therefore does not go
                    // through d.
                    var rptList = new MinAccountReportManage(new TaskCommand(key, string.Empty, null)).Download(bDate, eDate);
                    // The key text goes through MyConvert.ToLong to form the dictionary key.
                    // ConcurrentDictionary lets the parallel iterations write at the same time.
                    // Two keys with the same account ID overwrite each other, and the last write
                    // wins.
                    _rptList[MyConvert.ToLong(key.Key)] = rptList;
                });
            }
            catch (Exception ex)
            {
                // If any account fails, Parallel.ForEach starts no new iterations and throws an
                // AggregateException once the running ones end. Accounts that finished before that
                // stay in the dictionary.
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
            finally
            {
                // Both callbacks run even after a failure, with whatever was collected. The data
                // callback runs first, so RefreshReport sees the updated source.
                aEditDataSource?.Invoke(_rptList);
                RefreshReport?.Invoke();
            }
        }//GetAccountRpt
        #endregion

        #region 刷新一页报告
        /// <summary>
        /// Starts a background refresh of one account's one-page report for the dates held in
        /// aMinReport, with the result reaching aCompleteEvent through Complate. A null report
        /// returns at once and creates no task.
        /// </summary>
        public static void MinReportRefresh(MinReportData aMinReport, TaskCommand.CompleteEventHandler aCompleteEvent)
        {
            try
            {
                if (aMinReport == null)
                    return;
                TaskCommand taskCommand = new TaskCommand(aMinReport.Key, "一页报告刷新", GetMinAccountRpt);
                taskCommand.CompleteEvent += aCompleteEvent;
                // The start and end dates become the worker's param[0] and param[1].
                taskCommand.AsynExcute(aMinReport.StartDate, aMinReport.EndDate);
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }
        private static void GetMinAccountRpt(TaskCommand d, params object[] param)
        {
            List<MAccountRpt> rptList = new List<MAccountRpt>();
            try
            {
                // The as DateTime? cast unboxes a boxed DateTime and gives null for a null or
                // non-date argument. If either date is missing, the worker returns early, and the
                // finally block still completes with an empty list.
                DateTime? bDate = param[0] as DateTime?;
                DateTime? eDate = param[1] as DateTime?;
                if (!bDate.HasValue || !eDate.HasValue)
                    return;

                rptList = new MinAccountReportManage(d).Download((DateTime)bDate, (DateTime)eDate);
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
            finally
            {
                // Completion is always reported as successful. An empty list means either no data
                // or a logged failure, and the handler cannot tell which.
                d.Complate(true, rptList);
            }
        }
        /// <summary>
        /// 导出一页数据
        /// </summary>
        /// <param name="aTitle"></param>
        /// <param name="aRptList"></param>
        /// <param name="aMacc"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool MinReportExport(List<string> aTitle, List<Report.Model.ReportDB.VAccountRpt> aRptList, MoudleAccountViewModel aMacc)
        {
            // Asks for a CSV file named from the account name, 一页报告 and a yyyyMMddHHmmss stamp,
            // with no separators, then writes the given rows under a progress dialog. It returns
            // true once a path is chosen and false on cancel or error.
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                saveFileDialog.FileName = aMacc.VAccountName + "一页报告" + DateTime.Now.ToString("yyyyMMddHHmmss");
                saveFileDialog.DefaultExt = ".csv";
                saveFileDialog.Filter = "CSV文件(*.csv)|*.csv|所有文件(*.*)|*.*";
                saveFileDialog.RestoreDirectory = true;

                if (saveFileDialog.ShowDialog() == true)
                {
                    // The task key is the account ID as text for the SQLite database. The rows are
                    // already in memory, and Export makes no query.
                    TaskProgressBar tpb = new TaskProgressBar(new TaskCommand(new DBKey() { DBType = EDBType.SQLite, Key = aMacc.VAccountID.ToString() }, "分账户一页报告导出", Export));
                    // Export reads these back as param[0] title, param[1] path and param[2] rows.
                    tpb.ShowDialog(aTitle, saveFileDialog.FileName, aRptList);
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
                return false;
            }
        }
        /// <summary>
        /// Writes the in-memory one-page rows to CSV, one line per VAccountRpt built by
        /// SameAccountGrid.GetContentData, and reports progress per row. Here the total and the
        /// counter both count rows, so the bar reaches its end exactly when every row has been
        /// written.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void Export(TaskCommand d, params object[] param)
        {
            List<string> title = param[0] as List<string>;
            string aFilePath = param[1] as string;
            List<Report.Model.ReportDB.VAccountRpt> aRptList = param[2] as List<Report.Model.ReportDB.VAccountRpt>;

            // The row count is read before the try, so a null list throws out of the method
            // without reaching the Complate call in the finally block.
            int _TaskTotalCount = aRptList.Count;
            int _TaskCurrentCount = 0;

            try
            {
                using (System.IO.FileStream fs = new System.IO.FileStream(aFilePath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite))
                {
                    using (StreamWriter sw = new System.IO.StreamWriter(fs, System.Text.Encoding.Default))
                    {
                        using (CsvWriter _CsvWriter = new CsvWriter(sw))
                        {
                            if (d.IsCancel)
                                return;

                            // The header is written first and each row follows it, as in the
                            // database exporters.
                            ExportReport.SaveDataToCSV(title, _CsvWriter);
                            _CsvWriter.NextRecord();

                            foreach (var t in aRptList)
                            {
                                // Cancellation is checked before each row. Returning leaves the
                                // using blocks, which flush the rows already written, and the
                                // finally block still reports success.
                                if (d.IsCancel)
                                    return;
                                ExportReport.SaveDataToCSV(SameAccountGrid.GetContentData(t), _CsvWriter);
                                _CsvWriter.NextRecord();

                                _TaskCurrentCount++;
                                d.ReportValue(_TaskCurrentCount, _TaskTotalCount, null);
                            }
                        }//_CsvWriter
                    }//StreamWriter
                }//FileStream
                return;
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
                return;
            }
            finally
            {
                // Completion reports true after success, cancellation or a logged error alike.
                d.Complate(true, d.Data);
            }
        }//Export
        #endregion 刷新一页报告
    }//end of class
}//end of namespace
