/*
 * Requests a report from the shenmaapi ReportingService, waits for the platform task to finish,
 * and saves the result as a zip file in a dated download folder. The four DownloadX methods only
 * fill a ReportRequestType with the date range and fixed codes, then hand it to DownloadCustom.
 * DownloadCustom issues the request, polls the task state, builds the target path with
 * GetDownloadFileName and passes the task id to DownloadFileHelper.Download. Every outcome comes
 * back as an ApiResult<object>: the file path on success, otherwise the status and header of the
 * step that stopped the run.
 */
using Jwsem.shenmaapi;
using Jwsem.shenmaapi.Api;
using Jwsem.shenmaapi.Model;
using Report.Bll.BCommons;
using Report.Bll.Common;
using Report.Bll.Log;
using Report.Model.Common;
using Report.Model.Config;
using Report.Model.Log;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Report.BLL.Report
{
    public class BReportHelper
    {
        /// <summary>
        /// Runs the request, poll and download sequence for one report and never throws: an
        /// exception from any step, including folder creation in GetDownloadFileName, ends in the
        /// catch as SystemError. Cancellation is checked before the request, after it, before each
        /// poll and before the download, so a cancel takes effect within one network call or one
        /// wait. A cancelled run returns TaskCancel with no header.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ApiResult<object> DownloadCustom(TaskCommand aCommand, ApiHeader aApiHeader, ReportRequestType aRequestType)
        {
            ApiResult<object> result = new ApiResult<object>();
            try
            {
                #region 检查任务状态
                // A null command is treated like a cancelled one, which also guarantees aCommand
                // is not null when GetDownloadFileName reads aCommand.Key further down.
                if (aCommand == null || aCommand.IsCancel)
                {
                    result.status = ResultStatus.TaskCancel;
                    return result;
                }
                #endregion
                // Built once, so the request and every state poll go out with the same header.
                ReportingService service = new ReportingService(aApiHeader);
                var response_Request = service.getReport(aRequestType);
                if (response_Request.status != ResultStatus.Success)
                {
                    result.status = response_Request.status;
                    result.header = response_Request.header;
                    return result;
                }

                #region 检查任务状态
                if (aCommand == null || aCommand.IsCancel)
                {
                    result.status = ResultStatus.TaskCancel;
                    return result;
                }
                #endregion

                // This task id is the only link between the request, the state polls and the file
                // download.
                long taskId = response_Request.body.taskId;

                ApiResult<getTaskStateResponse> response_State = new ApiResult<getTaskStateResponse>();
                // The loop ends when the task is done, a state call fails, the command is cancelled,
                // an exception is thrown, or the task is still not done after 300 polls (about ten
                // minutes), as happens when it failed on the platform.
                for (int tPoll = 0; tPoll < 300; tPoll++)
                {
                    #region 检查任务状态
                    if (aCommand == null || aCommand.IsCancel)
                    {
                        result.status = ResultStatus.TaskCancel;
                        return result;
                    }
                    #endregion
                    response_State = service.getTaskState(taskId);
                    if (response_State.status != ResultStatus.Success)
                    {
                        // A failing state call ends the run at once with that call's status; it is
                        // not retried on the next poll.
                        return new ApiResult<object>() { status = response_State.status, header = response_State.header };
                    }
                    // The platform state is a string compared with the enum member's name, so the
                    // match is exact and case-sensitive.
                    if (response_State.body.status == EnumTaskStatus.done.ToString())
                    {
                        #region 检查是否可下载
                        break;
                        #endregion
                    }
                    // Blocks the calling thread between polls, so a cancel is only noticed when
                    // the next iteration starts.
                    Thread.Sleep(2000);
                }
                // The loop only breaks after a successful state call that reports done; a task
                // still not done after the last poll fails the download.
                if (response_State.body.status != EnumTaskStatus.done.ToString())
                {
                    result.status = ResultStatus.Failure;
                    result.header = BCommon.GetSystemFailure("报告任务未完成");
                    return result;
                }

                #region 检查任务状态
                if (aCommand == null || aCommand.IsCancel)
                {
                    result.status = ResultStatus.TaskCancel;
                    return result;
                }
                #endregion

                // The path is chosen, and any file already at it deleted, before the download
                // starts.
                string filePath = GetDownloadFileName(aRequestType, aCommand);
                ApiResult<object> response_Download = DownloadFileHelper.Download(aCommand, aApiHeader, taskId, filePath, "", null);
                if (response_Download.status != ResultStatus.Success)
                {
                    result.status = response_Download.status;
                    result.header = response_Download.header;
                    return result;
                }
                result.status = ResultStatus.Success;
                // The body holds the full path of the saved zip file.
                result.body = filePath;
                return result;
            }
            catch (Exception ex)
            {
                // The exception is logged here, and its message is also returned in the header.
                BllLog.Bll.Print.Error(ex.Message, ex);
                result.status = ResultStatus.SystemError;
                result.header = BCommon.GetSystemFailure(ex.Message);
                return result;
            }
        }


        /// <summary>
        /// 下载账户下载
        /// </summary>
        /// <param name="aCommand">任务参数</param>
        /// <param name="aApiHeader">头部</param>
        /// <param name="aStartDate">开始时间</param>
        /// <param name="aEndDate">结束日期</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ApiResult<object> DownloadAccount(TaskCommand aCommand, ApiHeader aApiHeader, DateTime aStartDate, DateTime aEndDate)
        {
            // Dates are sent as year-month-day text with no time part; the numeric codes below are
            // passed through as they are.
            var tRequestType = new ReportRequestType();
            tRequestType.startDate = aStartDate.ToString("yyyy-MM-dd");
            tRequestType.endDate = aEndDate.ToString("yyyy-MM-dd");
            tRequestType.idOnly = false;
            tRequestType.levelOfDetails = 2;
            // This request differs from DownloadRegion only in reportType.
            tRequestType.reportType = 2;
            tRequestType.unitOfTime = 5;
            tRequestType.statRange = 2;
            return DownloadCustom(aCommand, aApiHeader, tRequestType);
        }

        /// <summary>
        /// 下载关键词报表
        /// </summary>
        /// <param name="aCommand">任务参数</param>
        /// <param name="aApiHeader">头部</param>
        /// <param name="aStartDate">开始时间</param>
        /// <param name="aEndDate">结束日期</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ApiResult<object> DownloadKeyword(TaskCommand aCommand, ApiHeader aApiHeader, DateTime aStartDate, DateTime aEndDate)
        {
            var tRequestType = new ReportRequestType();
            tRequestType.startDate = aStartDate.ToString("yyyy-MM-dd");
            tRequestType.endDate = aEndDate.ToString("yyyy-MM-dd");
            tRequestType.idOnly = false;
            tRequestType.levelOfDetails = 2;
            // Shares unitOfTime with DownloadQueryword but, unlike it, leaves idOnly false.
            tRequestType.reportType = 14;
            tRequestType.unitOfTime = 8;
            tRequestType.statRange = 2;
            return DownloadCustom(aCommand, aApiHeader, tRequestType);
        }

        /// <summary>
        /// 搜索词报表请求接口
        /// </summary>
        /// <param name="aCommand">任务参数</param>
        /// <param name="aApiHeader">头部</param>
        /// <param name="aStartDate">开始时间</param>
        /// <param name="aEndDate">结束日期</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ApiResult<object> DownloadQueryword(TaskCommand aCommand, ApiHeader aApiHeader, DateTime aStartDate, DateTime aEndDate)
        {
            var tRequestType = new ReportRequestType();
            tRequestType.startDate = aStartDate.ToString("yyyy-MM-dd");
            tRequestType.endDate = aEndDate.ToString("yyyy-MM-dd");
            // The only wrapper that sets idOnly to true.
            tRequestType.idOnly = true;
            tRequestType.levelOfDetails = 2;
            tRequestType.reportType = 6;
            tRequestType.unitOfTime = 8;
            tRequestType.statRange = 2;
            return DownloadCustom(aCommand, aApiHeader, tRequestType);
        }

        /// <summary>
        /// 地域报表请求接口
        /// </summary>
        /// <param name="aCommand">任务参数</param>
        /// <param name="aApiHeader">头部</param>
        /// <param name="aStartDate">开始时间</param>
        /// <param name="aEndDate">结束日期</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ApiResult<object> DownloadRegion(TaskCommand aCommand, ApiHeader aApiHeader, DateTime aStartDate, DateTime aEndDate)
        {
            var tRequestType = new ReportRequestType();
            tRequestType.startDate = aStartDate.ToString("yyyy-MM-dd");
            tRequestType.endDate = aEndDate.ToString("yyyy-MM-dd");
            tRequestType.idOnly = false;
            tRequestType.levelOfDetails = 2;
            tRequestType.reportType = 8;
            tRequestType.unitOfTime = 5;
            tRequestType.statRange = 2;
            return DownloadCustom(aCommand, aApiHeader, tRequestType);
        }

        /// <summary>
        /// Builds DownloadReportPath, then a folder for today, then Report_ plus key, reportType
        /// and a timestamp, ending in .zip. The dated folder is created when absent. For key 123
        /// and reportType 14 the name starts Report_12314 and then carries a 17-digit timestamp
        /// down to milliseconds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetDownloadFileName(ReportRequestType aRequestType, TaskCommand aCommand)
        {
            string fileName = "";
            string dateFolder = Path.Combine(ReportConfig.DownloadReportPath, DateTime.Now.ToString("yyyy-MM-dd"));
            string savaFileName = "Report_" + aCommand.Key.Key + aRequestType.reportType.ToString() + DateTime.Now.ToString("yyyyMMddHHmmssfff");
            if (!Directory.Exists(dateFolder))
            {
                Directory.CreateDirectory(dateFolder);
            }
            fileName = Path.Combine(dateFolder, savaFileName) + ".zip";
            // An old file at this path is removed; if deletion fails the error is only logged and
            // the path is still returned.
            if (System.IO.File.Exists(fileName))
            {
                try
                {
                    System.IO.File.Delete(fileName);
                }
                catch (Exception ex)
                {
                    BllLog.Bll.Print.Error(ex);
                }
            }
            return fileName;
        }

        /// <summary>
        /// A missing file is a no-op, and any IO error is logged instead of thrown, so callers
        /// cannot tell whether the delete succeeded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteFile(string aFilePath)
        {
            try
            {
                if (System.IO.File.Exists(aFilePath))
                {
                    System.IO.File.Delete(aFilePath);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error("删除文件失败：", ex);
            }
        }
    }
}
