/*
 * Runs one report task and drives a progress bar for it while the work runs. Create starts a
 * background thread running ReportThreadFun, then calls CreateReport on the calling thread.
 * CreateReport downloads data for the current and comparison periods through DownLoadReport,
 * builds a PPT, PDF or Excel file, writes the task status to the database and calls the task's
 * status callback. The two threads share _BeforeReportValueStep: CreateReport moves it forward
 * after each stage, and the progress loop polls it to choose how to advance the bar. Create ends
 * the loop by setting the step to Complate and waiting for the thread, then pushes the final bar
 * value through SetReportValue.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Report.Model;
using Report.Model.MReportClient;
using Report.Model.Common;
using Report.Model.SQL.Model;
using Report.Model.SQL.Enum;
using Report.Bll;
using Report.Bll.BReportClient;
using Report.MainReport.Log;
using Report.Model.Common.CreateReport;
using Report.Model.CommEnum;
using Pro.Common;
using Report.Bll.BReportFactory.OptimizeReport;
using Report.BLL.Report;
using Report.Bll.ReportDownload;

namespace Report.MainReport.Utils
{
    /// <summary>
    /// 报告生成
    /// </summary>
    public class ReportFileCreate
    {
        /// <summary>
        /// 报告生成的UI
        /// </summary>
        private TaskCommand _Command;
        /// <summary>
        /// 执行界面滚动条
        /// </summary>
        private Thread _ReportThread;

        /// <summary>
        /// 界面值滚动的次数
        /// 达到100就结束
        /// </summary>
        private int _ReportValueIndex;
        /// <summary>
        /// 当前报告生成的步骤
        /// </summary>
        private DownloadReportValueStep _BeforeReportValueStep;
        /// <summary>
        /// 报告生成滚动条在上一步的值
        /// </summary>
        private double _CreateBeforeBvalue;
        /// <summary>
        /// 模拟生成报告滚动条在上一步的值
        /// </summary>
        private double _ModelCreateBeforeSubValue;
        /// <summary>
        /// 报告生成滚动条的指针
        /// </summary>
        private double _CreateBValue;
        /// <summary>
        /// 模拟生成报告滚动条的指针
        /// </summary>
        private double _ModelCreateBValue;
        /// <summary>
        /// 保存报告步骤的当前值
        /// </summary>
        private double _ModelStepCurrentValue;
        /// <summary>
        /// 保存报告步骤的最大值
        /// </summary>
        private double _ModelStepMaxValue;

        /// <summary>
        /// 报表对象
        /// </summary>
        /// <param name="aCommand"></param>
        public ReportFileCreate(TaskCommand aCommand)
        {
            // The command is kept for the object's lifetime. Cancel checks, the progress loop and
            // every bar update all go through it.
            _Command = aCommand;
        }
        
        /// <summary>
        /// 该函数会返回true/false
        /// 生成报告
        /// </summary>
        /// <param name="aTaskMate"></param>
        /// <returns></returns>
        public bool Create(TaskMate aTaskMate, TaskCommand aComm)
        {
            try
            {
                // The shared step is reset before the thread starts, so the progress loop begins
                // on the download step and does not see Complate left over from an earlier run.
                _BeforeReportValueStep = DownloadReportValueStep.SendReques;
                // The thread is created only while the field is null. It is a background thread,
                // so it does not keep the process alive.
                if (_ReportThread == null)
                {
                    _ReportThread = new Thread(ReportThreadFun);
                    _ReportThread.IsBackground = true;
                    _ReportThread.Start();
                }
                bool isRun = true;
                MyConvert.ToLong(_Command.Key.Key);
                if (isRun==false)
                {
                    return isRun;
                }
                // This runs on the calling thread and blocks until download, file creation and the
                // status update are done. Meanwhile the background thread keeps moving the bar.
                ActionResult actionRet = CreateReport(aTaskMate, aComm);
                // Setting Complate stops the progress loop, and the wait lets its last tick end before
                // the bar is forced to its final value below. Otherwise the loop could overwrite
                // that value.
                _BeforeReportValueStep = DownloadReportValueStep.Complate;
                _ReportThread.Join();

                // This is the final bar state: the save step shown as full (20 of 20), with both
                // bar values at 70.
                CreateReportViewModel createReport = new CreateReportViewModel
                {
                    Step = DownloadReportValueStep.SaveData,
                    StepCurrentValue = 20.0,
                    StepMaxValue = 20.0
                };
                SetReportValue(70.0, 70.0, createReport);

                // Only a Success status counts. Any other status, including a cancellation
                // reported as Fail, returns false.
                if (actionRet.Status != ResultStatus.Success)
                {
                    return false;
                }
                return true;
            }
            catch (System.Exception ex)
            {
                // Exceptions are logged and turned into false rather than passed on to the caller.
                ReportLog.Report.Print.Error(ex);
                return false;
            }
            finally
            {
                // This runs on every exit path, including an exception thrown before the Join, so
                // the progress loop always sees Complate and stops.
                _BeforeReportValueStep = DownloadReportValueStep.Complate;
            }
        }

        /// <summary>
        /// 生成报告的时候启动执行
        /// </summary>
        public void ReportThreadFun()
        {
            try
            {
                // A command that is already cancelled or finished gets no bar updates at all.
                if (_Command.IsCancel || _Command.IsComplate) return;
                //为了实现动态滚动条
                //滚动条一开始就开启一个线程一直滚 因为生成报表和下载图片等操作都在一个try中-暂时当做一步
                DownloadReportValueStep beforeStep = DownloadReportValueStep.SendReques;
                //模拟生成报告滚动条在上一步的值
                _ModelCreateBeforeSubValue = 0.0;
                //报告生成滚动条在上一步的值
                _CreateBeforeBvalue = 10.0;

                //模拟生成报告滚动条的指针
                _ModelCreateBValue = 0.0;
                //报告生成滚动条的指针
                _CreateBValue = 70.0;

                // This is the offset of the current step on the bar. It starts at 0 for the first
                // step.
                int beforeSubStep = 0;

                // The loop polls the step field set by Create and CreateReport every 100 ms. It
                // ends only when the step becomes Complate, or when the command is cancelled or
                // completed.
                while (_BeforeReportValueStep != DownloadReportValueStep.Complate)
                {
                    if (_Command.IsCancel || _Command.IsComplate) return;
                    // A step change is found by comparing the shared field with the step this loop
                    // last handled.
                    if (_BeforeReportValueStep != beforeStep)
                    {
                        // Before switching, the step being left is reported as complete, with its
                        // current value equal to its max, so the bar does not stop at a partial
                        // value for that step.
                        CreateReportViewModel praCreate = new CreateReportViewModel
                        {
                            Step = beforeStep,
                            StepCurrentValue = _CreateBeforeBvalue,
                            StepMaxValue = _CreateBeforeBvalue
                        };
                        SetReportValue(_ModelCreateBValue, _CreateBValue, praCreate);

                        _ModelCreateBeforeSubValue = 0.0;
                        beforeStep = _BeforeReportValueStep;
                        // Steps before CreateFile get 10 points of bar range, and later steps get
                        // 20.
                        if (beforeStep < DownloadReportValueStep.CreateFile)
                            _CreateBeforeBvalue = 10.0;
                        else
                            _CreateBeforeBvalue = 20.0;

                        // The base offset on the bar is the step ordinal times 10. SaveData gets an
                        // extra 10, so with its ordinal it starts 10 points further on than its
                        // ordinal alone gives.
                        beforeSubStep = ((int)beforeStep) * 10;
                        if (beforeStep == DownloadReportValueStep.SaveData) beforeSubStep += 10;
                        // The bar pointer jumps straight to the new step's offset; for example, a
                        // step with ordinal 3 puts it at 30 as soon as the change is seen.
                        _ModelCreateBValue = beforeSubStep;
                    }

                    CreateReportViewModel createReport = new CreateReportViewModel
                    {
                        Step = beforeStep,
                        StepCurrentValue = _ModelCreateBeforeSubValue,
                        StepMaxValue = _CreateBeforeBvalue
                    };
                    // This is sent on every tick, even when nothing moved, so the view always
                    // holds the current step and values.
                    SetReportValue(_ModelCreateBValue, _CreateBValue, createReport);

                    //[0--10]
                    if (beforeStep < DownloadReportValueStep.CreateData)//下载的这一步							
                    {
                        //先走到本步骤一半的距离
                        var tStep = (_CreateBeforeBvalue - _ModelCreateBeforeSubValue) / 2;
                        // Each tick closes half of the remaining gap. With a max of 10 the
                        // sub-value goes 5, 7.5, 8.75 and so on, so it nears the end of the step
                        // without passing it while the real download runs.
                        _ModelCreateBeforeSubValue += tStep;
                        //当前步长 不能让当前的值大于步骤长度 否则换步骤的时候界面滚动条会偏大或偏小
                        if (_ModelCreateBeforeSubValue > _CreateBeforeBvalue)
                            _ModelCreateBeforeSubValue = _CreateBeforeBvalue;
                        // The bar pointer is the step offset plus the progress inside the step.
                        _ModelCreateBValue = beforeSubStep + _ModelCreateBeforeSubValue;
                    }
                    //生成表格和图片这两步
                    else if (beforeStep < DownloadReportValueStep.SaveData)
                    {
                        // In these steps the sub-value creeps up by 1% of the remaining gap per
                        // tick and stops once it passes 70% of the step. For example, with a max
                        // of 20 it grows by 0.2, then by about 0.198, and halts just above 14
                        // until the step changes.
                        if (_ModelCreateBeforeSubValue <= _CreateBeforeBvalue * 0.7)
                        {
                            var mm = (_CreateBeforeBvalue - _ModelCreateBeforeSubValue) / 100;
                            _ModelCreateBeforeSubValue += mm;
                        }
                        _ModelCreateBValue = beforeSubStep + _ModelCreateBeforeSubValue;
                    }
                    //最后保存报告
                    else if (beforeStep == DownloadReportValueStep.SaveData)
                    {
                        // The save step shows real progress rather than a simulation. A zero in
                        // either value gives 0, which also avoids dividing by zero.
                        if (_ModelStepCurrentValue == 0 || _ModelStepMaxValue == 0)
                        {
                            _ModelCreateBeforeSubValue = 0;
                        }
                        else
                        {
                            // The ratio is scaled to this step's 20-point range, so 5 of 10 saved
                            // gives 10.
                            _ModelCreateBeforeSubValue = 20 * (_ModelStepCurrentValue / _ModelStepMaxValue);
                        }
                        _ModelCreateBValue = beforeSubStep + _ModelCreateBeforeSubValue;
                    }
                    // The 100 ms pause sets both the bar update rate and how often the step field
                    // is polled.
                    Thread.Sleep(100);
                }
            }
            catch (System.Exception ex)
            {
                // Any exception ends the loop. The bar then stops moving until Create sets the
                // final value.
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// 读报告板块数据-账户
        /// </summary>
        public ActionResult DownLoadReport(TaskMate aTaskMate, DeviceType aDevice, DateTime aStartData, DateTime aEndData, bool needExceptAcc = true)
        {
            try
            {
                // Every failure in this method is returned as a Fail result with a message, not
                // thrown.
                if (_Command.IsCancel)
                {
                    return new ActionResult() { Status = ResultStatus.Fail, ErrorMessage = "主动停止" };
                }

                // The method stops early when no auth header is found for the task's account ID.
                if (Report.Bll.BLLManager.AuthHeaderFactory.GetAuthHeaderByID(aTaskMate.TaskAccountID) == null)
                {
                    return new ActionResult() { Status = ResultStatus.Fail, ErrorMessage = "主账户信息为空" };
                }

                // Only an OptimizeReportConfig is accepted as the task's report config.
                if (!(aTaskMate.TaskReportConfig is OptimizeReportConfig))
                {
                    return new ActionResult() { Status = ResultStatus.Fail, ErrorMessage = "无效的报告配置类型" };
                }

                //增加账户，创意，账户词汇，精准词汇的并行下载
                // Parallel.Invoke 将并行执行每一个action里面的方法
                System.Threading.Tasks.Parallel.Invoke(() =>
                {
                    // The account download runs on every call. The other three run only when
                    // needExceptAcc is true, so a call with false downloads account data alone.
                    new AccountReportManage(_Command).Download(aStartData, aEndData);
                },
                () =>
                {
                    if (needExceptAcc == true)
                    {
                        new PlanReportManage(_Command).Download(aStartData, aEndData);
                    }
                },
                () =>
                {
                    if (needExceptAcc == true)
                    {
                        new KeywordReportManage(_Command).Download(aStartData, aEndData);
                    }
                },
                () =>
                {
                    if (needExceptAcc == true)
                    {
                        new QuerywordReportManage(_Command).Download(aStartData, aEndData);
                    }
                });

                // This is reached only after all parallel actions have ended without throwing,
                // because Parallel.Invoke waits for each one.
                return new ActionResult() { Status = ResultStatus.Success, ErrorMessage = "数据下载并构建成功" };
            }
            catch (Exception ex)
            {
                // An exception from any action arrives wrapped in an AggregateException, and its
                // full text goes into the message.
                return new ActionResult() { Status = ResultStatus.Fail, ErrorMessage = "数据下载并构建失败：" + ex.ToString() };
            }
        }

        /// <summary>
        /// 生成报告
        /// </summary>
        /// <param name="aTaskMate"></param>
        /// <returns></returns>
        public ActionResult CreateReport(TaskMate aTaskMate, TaskCommand aComm)
        {
            // The result starts as an empty object, so the finally block can read a status on
            // every path.
            ActionResult aReturn = new ActionResult();
            try
            {
                if (_Command.IsCancel)
                {
                    aReturn = new ActionResult() { Status = ResultStatus.Fail, ErrorMessage = "主动停止" };
                    return aReturn;
                }

                // This is the database key for the task's account in the report client store. Both
                // status updates below use it.
                DBKey tDbKey = new DBKey()
                {
                    Key = aTaskMate.TaskAccountID.ToString(),
                    DBType = EDBType.ReportClient
                };

                OptimizeReportConfig tConfig = aTaskMate.TaskReportConfig as OptimizeReportConfig;
                //读报告所有板块数据
                if (_Command.IsCancel)
                {
                    aReturn = new ActionResult() { Status = ResultStatus.Fail, ErrorMessage = "主动停止" };
                    return aReturn;
                }
                // This is the current-period download, and its result decides whether the
                // comparison download runs.
                aReturn = DownLoadReport(aTaskMate, tConfig.DeviceType, tConfig.CurrentStartDate, tConfig.CurrentEndDate);
                // After each stage the shared step moves forward, so the progress loop moves on to
                // the next section of the bar.
                _BeforeReportValueStep = DownloadReportValueStep.CreateTask;
                if (_Command.IsCancel)
                {
                    aReturn = new ActionResult() { Status = ResultStatus.Fail, ErrorMessage = "主动停止" };
                    return aReturn;
                }
                // The comparison period downloads account data only, because needExceptAcc is
                // false. It runs only when the current-period download succeeded, so a failure
                // there is kept and fails the run.
                if (aReturn.Status == ResultStatus.Success)
                    aReturn = DownLoadReport(aTaskMate, tConfig.DeviceType, tConfig.RelativeStartDate, tConfig.RelativeEndDate, false);
                // CreateData switches the loop to the slow creep used while tables and pictures
                // are built.
                _BeforeReportValueStep = DownloadReportValueStep.CreateData;
                if (_Command.IsCancel)
                {
                    aReturn = new ActionResult() { Status = ResultStatus.Fail, ErrorMessage = "主动停止" };
                    return aReturn;
                }
                //加载PPT，PDF，EXCEL模板，生成对应格式的报告文件
                string TempFilePath = "";
                // A failed download makes no file, and the task is marked failed below. Any other
                // extension leaves aReturn as the last download result. In that case no file is
                // produced, but the task can still be marked as successful.
                if (aReturn.Status == ResultStatus.Success)
                switch (tConfig.Extension)
                {
                    case FileExtension.PPT:
                        // Each writer gets the same task, config and command and returns the
                        // temporary file path through TempFilePath.
                        aReturn = OptimizeReportPPT.CreateReportWork(aTaskMate, tConfig, out TempFilePath, aComm);
                        break;
                    case FileExtension.PDF:
                        aReturn = OptimizeReportPDF.CreateReportWork(aTaskMate, tConfig, out TempFilePath, aComm);
                        break;
                    case FileExtension.xls:
                        aReturn = OptimizeReportExcel.CreateReportWork(aTaskMate, tConfig, out TempFilePath, aComm);
                        break;
                } 
                // AllFinish is set whether or not a file was created.
                _BeforeReportValueStep = DownloadReportValueStep.AllFinish;

                if (aReturn.Status == ResultStatus.Success)
                {
                    //成功
                    aTaskMate.TaskState = ReportTaskState.Success;
                    MReportTask sTask = new MReportTask()
                    {
                        TaskUuid = aTaskMate.TaskUuid,
                        TaskStatus = (int)ReportTaskState.Success,
                        Remark = ""
                    };
                    // A cancel at this point skips the database update, and the finally block then
                    // marks the task as failed.
                    if (_Command.IsCancel)
                    {
                        aReturn = new ActionResult() { Status = ResultStatus.Fail, ErrorMessage = "主动停止" };
                        return aReturn;
                    }
                    SqlWhere uuidWhere = new SqlWhere()
                    {
                        ColumnName = MReportTask.Column_TaskUuid,
                        Search = ESqlSearchSign.Equal,
                        Connection = ESqlConnectionSign.And,
                        Value = aTaskMate.TaskUuid
                    };
                    // Only the TaskStatus column is written, in the row whose TaskUuid equals this
                    // task's.
                    BReportTask.Update(tDbKey, new List<SqlWhere>() { uuidWhere }, new List<MReportTask>() { sTask }, new string[] { MReportTask.Column_TaskStatus });
                }
                else
                {
                    // The task object in memory gets the same failure state and message that is
                    // written to the database.
                    aTaskMate.TaskState = ReportTaskState.Fail;
                    aTaskMate.ReportFileInfo = null;
                    aTaskMate.TaskRemark = aReturn.ErrorMessage;
                    MReportTask failTask = new MReportTask()
                    {
                        TaskUuid = aTaskMate.TaskUuid,
                        TaskStatus = (int)ReportTaskState.Fail,
                        Remark = aReturn.ErrorMessage
                    };
                    SqlWhere uuidWhere = new SqlWhere()
                    {
                        ColumnName = MReportTask.Column_TaskUuid,
                        Search = ESqlSearchSign.Equal,
                        Connection = ESqlConnectionSign.And,
                        Value = aTaskMate.TaskUuid
                    };
                    // On failure both the status column and the remark column are written.
                    BReportTask.Update(
                                           tDbKey,
                                           new List<SqlWhere>() { uuidWhere },
                                           new List<MReportTask>() { failTask },
                                           new string[] { MReportTask.Column_TaskStatus, MReportTask.Column_Remark });
                }
                return aReturn;
            }
            catch (Exception ex)
            {
                // The exception text is kept in the message, and the finally block still runs the
                // failure handling.
                aReturn = new ActionResult() { Status = ResultStatus.Fail, ErrorMessage = "报告启动执行报告板块过程异常:" + ex };
                return aReturn;
            }
            finally
            {
                #region 单账户成功或失败积极快速的返回结果 不能等待全部账户成功或失败后再返回结果 只有这样界面调用者才能想对账户执行导出资源库功能
                // The failure state is set here too, so early returns for cancellation and the
                // exception path, which skip the branches above, still mark the task as failed.
                if (aReturn.Status == ResultStatus.Fail)
                {
                    //失败 
                    aTaskMate.TaskState = ReportTaskState.Fail;
                    aTaskMate.ReportFileInfo = null;
                    aTaskMate.TaskRemark = aReturn.ErrorMessage;
                }
                // When a callback is set it runs once per call on every path, success or failure,
                // after the task state is final.
                if (aTaskMate.TaskStatusCallback != null) aTaskMate.TaskStatusCallback(aTaskMate);
                #endregion
                // Entering the SaveData step here switches the progress loop to the save step, which
                // reads the real saved-step values. Create later overrides this with Complate.
                _BeforeReportValueStep = DownloadReportValueStep.SaveData;
            } 
        }

        /// <summary>
        /// 通过传入的ReportValue设置为可变的值
        /// </summary>
        /// <param name="aValueA"></param>
        /// <param name="aValueB"></param>
        /// <param name="aViewModel"></param>
        private void SetReportValue(double aValueA, double aValueB, CreateReportViewModel aViewModel)
        {
            try
            {
                // This is the UI update. Exceptions are logged here, so a failing view can't stop
                // the progress loop or make Create fail.
                _Command.ReportValue(aValueA, aValueB, aViewModel);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }
    }
}
