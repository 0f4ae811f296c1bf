/*
 * Downloads plan-level report data for date ranges from the report API and stores the rows in the
 * key's SQLite plan table. The public Download(start, end) works out which days still lack stored
 * rows with getTimeList and joins them into contiguous ranges. It then hands them to
 * Download(dictionary), which takes the writer lock, opens a transaction on _Conn, deletes today's
 * rows, runs DownloadPlan once per range, records a report-day entry, and commits or rolls back.
 * DownloadPlan sends the returned body as a file path to one of two CSV readers. A range starting
 * today is summed per plan before storing; any other range is stored row by row.
 */
using System;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;
using CsvHelper;
using Jwsem.shenmaapi;
using Jwsem.shenmaapi.Model;
using Pro.Common;
using Report.BLL.Report;
using Report.Bll.BLLManager;
using Report.Bll.Log;
using Report.Bll.PlanReport;
using Report.Bll.ReportDB;
using Report.Model;
using Report.Model.CommEnum;
using Report.Model.Common;
using Report.Model.ReportDB;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Report.Bll.ReportDownload
{
    /// <summary>
    /// 下载并保存计划数据到报表中心
    /// 1.从神马下载计划报告文件
    /// 2.文件里的数据保存到报表中心
    /// </summary>
    public class PlanReportManage
    {
        private TaskCommand _Comm;
        private DBKey _DBKey;
        private ApiHeader _Header;
        /// <summary>
        /// Set by Download(dictionary) before any other step; the delete methods and both CSV
        /// readers build their commands on it, so they only work after that assignment.
        /// </summary>
        private DbConnection _Conn;
        /// <summary>
        /// Progress pair: _TotalCount is the number of ranges in the current call, and _Count is
        /// the number of DownloadPlan runs finished so far.
        /// </summary>
        private int _TotalCount;
        private int _Count;
        private string Separator;
        private Encoding Encode;

        /// <summary>
        /// 计划报表
        /// </summary>
        /// <param name="aComm">线程进度条界面</param>
        public PlanReportManage(TaskCommand aComm)
        {
            // The CSV delimiter is EnumDescription.Plan, and both
            // reader methods use it.
            Separator = EnumDescription.Plan;
            // Both CSV readers open the downloaded file with this encoding.
            Encode = Encoding.UTF8;
            _Comm = aComm;
            // This may be null; DownloadPlan then returns without a request, though progress still
            // advances.
            _Header = BLLManager.AuthHeaderFactory.GetAuthHeaderByID(aComm.Key.Key);
            _DBKey = new DBKey();
            // The same key selects the auth header, the database lock, the connection and the
            // queries in getTimeList.
            _DBKey.DBType = EDBType.SQLite;
            _DBKey.Key = aComm.Key.Key;
        }

        /// <summary>
        /// 获取某个时间段的 计划数据。存入数据库中。
        /// </summary>
        /// <param name="aStartdate">开始时间</param>
        /// <param name="aEnddate">结束时间</param>
        public void Download(DateTime aStartdate, DateTime aEnddate)
        {
            #region 根据时间段下载

            try
            {
                // Captured once so both date comparisons below use the same day.
                DateTime now = DateTime.Now;
                // For a range ending before today, only days with no stored rows are requested;
                // passing 0 to getTimeList turns off the recent-days override.
                if (aEnddate.Date != now.Date)
                {
                    //如果结束时间不是今天，不需要添加今天的时间
                    Dictionary<DateTime, DateTime> dicDate = getTimeList(_DBKey, aStartdate, aEnddate, 0);
                    // A null result (getTimeList failed) or an empty one (every day already
                    // stored) downloads nothing.
                    if (dicDate != null && dicDate.Count > 0)
                    {
                        Download(dicDate);
                    }
                }
                else
                {
                    // When both ends are today, one range is sent without checking stored days,
                    // because Download(dictionary) deletes today's rows first anyway.
                    if (aStartdate.Date == now.Date)
                    {
                        //两个时间都是今天
                        Dictionary<DateTime, DateTime> dicDate = new Dictionary<DateTime, DateTime>();
                        dicDate[aStartdate] = aEnddate;
                        Download(dicDate);
                    }
                    else
                    {
                        //如果 结束时间是今天，并且开始时间不是今天，必须要添加，然后将此次的日期保存数据库中
                        Dictionary<DateTime, DateTime> dicDate = getTimeList(_DBKey, aStartdate, aEnddate.AddDays(-1), 0) ?? new Dictionary<DateTime, DateTime>();
                        // Missing days up to yesterday come from getTimeList, and today is always
                        // added. Example: start is three days ago and nothing is stored, giving
                        // {day-3: day-1, today: today}. The ?? keeps today even when getTimeList
                        // returns null.
                        dicDate[aEnddate] = aEnddate;
                        Download(dicDate);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown, so the caller sees no failure.
                BllLog.Bll.Print.Error(e);
            }

            #endregion
        }

        /// <summary>
        /// 按时间段下载计划数据并写入数据库
        /// </summary>
        /// <param name="aDicDate"></param>
        public void Download(Dictionary<DateTime, DateTime> aDicDate)
        {
            // Nothing is done when the task is already cancelled or complete, or when there are no
            // ranges.
            if (_Comm.IsCancel || _Comm.IsComplate) return;
            if (aDicDate == null || aDicDate.Count == 0) return;

            // Acquired outside the try; the finally below releases it on every path after this
            // point.
            BLLFactory.DBManager.DBLock.AcquireWriter(_DBKey);
            DbTransaction trans = null;
            try
            {
                _Conn = BLLFactory.DBManager.DbCon.GetConn(_DBKey);
                trans = _Conn.BeginTransaction();
                // Today's rows are removed before any download, even when today is not among the
                // ranges. Failures here are logged inside the method and do not stop the download.
                DelePlanTodayTrans();
                // The progress total is the number of date ranges, and DownloadPlan adds one step
                // per date range.
                _TotalCount = aDicDate.Count;
                _Count = 0;
                foreach (KeyValuePair<DateTime, DateTime> item in aDicDate)
                {
                    DateTime _StartDate = item.Key;
                    DateTime _EndDate = item.Value;
                    // Parallel.Invoke with one action waits for it, so ranges run one after
                    // another. An exception from DownloadPlan arrives as an AggregateException and
                    // reaches the catch below, which rolls back.
                    Parallel.Invoke(() => DownloadPlan(_StartDate, _EndDate));
                }
                MReportDay mReportDay = new MReportDay();
                mReportDay.RDateTime = DateTime.Now.Date;
                mReportDay.DeviceType = 1;
                // Records today's date with DeviceType 1 in the report-day table before the commit
                // decision.
                BReportDay.Replace(_DBKey, new List<MReportDay>() { mReportDay });
                // Cancellation is checked again after all ranges, so rows stored before a cancel
                // are discarded with the rollback.
                if (_Comm.IsCancel || _Comm.IsComplate)
                {
                    trans.Rollback();
                    return;
                }
                trans.Commit();
            }
            catch (Exception ex)
            {
                // trans is still null if GetConn or BeginTransaction threw, hence the
                // null-conditional call.
                trans?.Rollback();
                BllLog.Bll.Print.Error(ex);
            }
            finally
            {
                BLLFactory.DBManager.DBLock.ReleaseWriter(_DBKey);
            }
        }

        /// <summary>
        /// 删除计划数据
        /// </summary>
        private void DelePlanTrans()
        {
            try
            {
                // With a null condition list, the delete command is built without conditions;
                // errors are logged and swallowed.
                DbCommand cmd = BLLFactory.Plan.GetDeleteCommand(_Conn, null);
                BLLFactory.Plan.ExecuteNonQuery(cmd);
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        /// 删除今天的计划数据
        /// </summary>
        private void DelePlanTodayTrans()
        {
            try
            {
                List<SqlWhere> wheres = new List<SqlWhere>();
                // Today's short date string converted back gives midnight today, so only rows
                // whose RDate equals exactly that value match.
                SqlWhere wheres1 = BLLFactory.Plan.GetWhereEqual(ESqlConnectionSign.And, MPlan.CRDate, MyConvert.ToDateTime(DateTime.Now.ToShortDateString(), ""));
                wheres.Add(wheres1);
                DbCommand cmd = BLLFactory.Plan.GetDeleteCommand(_Conn, wheres);
                BLLFactory.Plan.ExecuteNonQuery(cmd);
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        ///  获取计划报告
        /// </summary>
        /// <param name="aStartDate"></param>
        /// <param name="aEndDate"></param>
        public void DownloadPlan(DateTime aStartDate, DateTime aEndDate)
        {
            try
            {
                // A return here still runs the finally, so a skipped range still counts as one
                // progress step.
                if (_Header == null) return;
                if (_Comm.IsCancel || _Comm.IsComplate) return;
                ReportRequestType req = new ReportRequestType();
                // Only the date part is sent, so the time of day in a key such as today's is
                // dropped.
                req.startDate = aStartDate.ToString("yyyy-MM-dd");
                req.endDate = aEndDate.ToString("yyyy-MM-dd");
                req.idOnly = false;
                req.levelOfDetails = 3;//检索返回的报告级别
                req.reportType = 10;//检索返回的报表大类
                req.unitOfTime = 5;//报告大类的统计周期
                req.statRange = 2;//自定义时间段统计范围

                BReportHelper breportHelper = new BReportHelper();
                // The body of a successful result is read below as the path of the downloaded CSV
                // file.
                ApiResult<object> apiResult = breportHelper.DownloadCustom(_Comm, _Header, req);
                if (apiResult.status == Jwsem.shenmaapi.ResultStatus.Success)
                {
                    if (apiResult.body != null)
                    {
                        // Short date strings of the start and of now are compared. A range
                        // starting today uses the merging reader; any other range stores each row
                        // as read.
                        if (aStartDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                            ConvertToPlanTodayModel(apiResult.body.ToString());
                        else
                            ConvertToPlanModel(apiResult.body.ToString());
                    }
                }
                else
                {
                    // On a failed status only the first failure's code and message are logged, and
                    // no rows are written for this range.
                    BllLog.Bll.Print.Error(apiResult.header.Failures[0].code + "-" + apiResult.header.Failures[0].message);
                }
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                // Rethrown so Download(dictionary) rolls back the whole transaction.
                throw;
            }
            finally
            {
                // Runs on success, failure and early return, so each range adds exactly one step.
                _Count = _Count + 1;
                _Comm.ReportValue(_Count, _TotalCount, _Comm.Data);
            }
        }


        /// <summary>
        /// 从csv文件中读取计划信息，保存到MPlan。
        /// </summary>
        /// <param name="aFilePath"></param>
        private void ConvertToPlanModel(string aFilePath)
        {
            try
            {
                if (_Comm.IsCancel || _Comm.IsComplate) return;
                using (var sr = new StreamReader(aFilePath, Encode))
                using (var reader = new CsvReader(sr))
                {
                    if (_Comm.IsCancel || _Comm.IsComplate) return;
                    // Reading errors are logged, and returning false tells CsvHelper not to throw
                    // them.
                    reader.Configuration.ReadingExceptionOccurred = ex => { BllLog.Bll.Print.Error(ex); return false; };
                    reader.Configuration.Delimiter = Separator;
                    // The first Read loads the first row and ReadHeader takes it as the header. An
                    // empty header is logged and the file is skipped without raising an error.
                    reader.Read();
                    reader.ReadHeader();
                    var header = reader.Context.HeaderRecord;
                    if (header == null || header.Length == 0)
                    {
                        BllLog.Bll.Print.Error("文件首行不是列名");
                        return;
                    }
                    // One replace command is reused for every row, with its parameters set again
                    // per row.
                    DbCommand cmd = BLLFactory.Plan.GetReplaceCommand(_Conn);
                    while (reader.Read())
                    {
                        // A cancel mid-file leaves rows already stored in the transaction, and the
                        // cancel check in Download then rolls them back.
                        if (_Comm.IsCancel || _Comm.IsComplate) return;
                        MPlan m = ReadPlan(reader);
                        // Rows that ReadPlan could not parse come back null and are skipped.
                        if (m != null)
                        {
                            BLLFactory.Plan.SetParameter(cmd, m);
                            BLLFactory.Plan.ExecuteNonQuery(cmd);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                // A file read or stored only in part must not be committed.
                throw;
            }
        }

        /// <summary>
        /// 从csv文件中读取今天的计划信息，按计划合并后保存到MPlan。
        /// </summary>
        /// <param name="aFilePath"></param>
        private void ConvertToPlanTodayModel(string aFilePath)
        {
            try
            {
                if (_Comm.IsCancel || _Comm.IsComplate) return;
                using (var sr = new StreamReader(aFilePath, Encode))
                using (var reader = new CsvReader(sr))
                {
                    if (_Comm.IsCancel || _Comm.IsComplate) return;
                    reader.Configuration.ReadingExceptionOccurred = ex => { BllLog.Bll.Print.Error(ex); return false; };
                    reader.Configuration.Delimiter = Separator;
                    reader.Read();
                    reader.ReadHeader();
                    var header = reader.Context.HeaderRecord;
                    if (header == null || header.Length == 0)
                    {
                        BllLog.Bll.Print.Error("文件首行不是列名");
                        return;
                    }
                    DbCommand cmd = BLLFactory.Plan.GetReplaceCommand(_Conn);

                    //解析CSV文件
                    List<MPlan> lisModel = new List<MPlan>();
                    // All rows are collected before any storing because rows sharing a PlanID are
                    // merged into one record.
                    while (reader.Read())
                    {
                        if (_Comm.IsCancel || _Comm.IsComplate) return;
                        MPlan m = ReadPlan(reader);
                        if (m != null)
                            lisModel.Add(m);
                    }

                    //对CSV文件解析的内容进行合并数据。
                    if (lisModel != null && lisModel.Count > 0)
                    {
                        var calculationwes = lisModel.GroupBy(acc => acc.PlanID);
                        foreach (var calculations in calculationwes)
                        {
                            List<MPlan> lisMPlan = calculations.ToList<MPlan>();
                            if (lisMPlan != null && lisMPlan.Count > 0)
                            {
                                MPlan m = new MPlan();
                                // The merged record starts as a copy of the group's first row, and
                                // its totals are overwritten below.
                                m.Copy(lisMPlan[0]);

                                // Example: two rows for one plan with cost 1.5 and 2.5,
                                // impressions 100 and 200, and clicks 3 and 5 give cost 4.0,
                                // impressions 300 and clicks 8.
                                double sumcost = lisMPlan.Select(acc => acc.RCost).Sum();
                                long sumimpression = lisMPlan.Select(acc => acc.RImpression).Sum();
                                long sumclick = lisMPlan.Select(acc => acc.RClick).Sum();
                                m.RCost = sumcost;
                                m.RImpression = sumimpression;
                                m.RClick = sumclick;
                                //CTR=点击数/展示量。比如：146/30= 4.8667%，那么在数据库中，记录4.8667*10000=48667。
                                if (m.RClick == 0 || m.RImpression == 0)
                                {
                                    m.RCtr = 0;
                                }
                                else
                                {
                                    // CTR is recomputed from the summed values, not summed from
                                    // per-row CTRs. With the example, 8/300 is about 0.026667; it
                                    // is scaled by the multiplier and truncated by the cast to
                                    // long.
                                    m.RCtr = (long)(((double)m.RClick / m.RImpression) * MyTools.CtrMultiples);//比如：146/30= 4.8667%，那么在数据库中，记录4.8667*10000=48667。
                                }


                                if (m.RClick == 0 || m.RCost == 0)
                                {
                                    m.RCpc = 0;
                                }
                                else
                                {
                                    // With the example, 4.0 / 8 gives 0.5; zero clicks or zero
                                    // cost gives 0, which avoids dividing by zero.
                                    m.RCpc = m.RCost / m.RClick;
                                }

                                //真正保存的数据
                                if (m != null)
                                {
                                    BLLFactory.Plan.SetParameter(cmd, m);
                                    BLLFactory.Plan.ExecuteNonQuery(cmd);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike ConvertToPlanModel, this does not rethrow, so rows stored before a
                // failure can still be committed.
                BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        /// 读取CSV数据。
        /// </summary>
        /// <param name="aReader"></param>
        /// <returns></returns>
        private MPlan ReadPlan(CsvReader aReader)
        {
            try
            {
                MPlan m = new MPlan();
                // Columns are read by fixed position: 0 date, 3 plan id, 4 name, 5 impressions, 6
                // clicks, 7 cost and 9 CPC. Header names are not checked, and columns 1, 2 and 8
                // are not read.
                m.RDate = MyConvert.ToDateTime(aReader.GetField<string>(0), "");
                m.PlanID = aReader.GetField<long>(3);
                m.PlanName = aReader.GetField<string>(4);
                m.RImpression = aReader.GetField<long>(5);
                m.RClick = aReader.GetField<long>(6);
                m.RCost = aReader.GetField<double>(7);
                //CTR=点击数/展示量。比如：146/30= 4.8667%，那么在数据库中，记录4.8667*10000=48667。
                if (m.RClick == 0 || m.RImpression == 0)
                {
                    m.RCtr = 0;
                }
                else
                {
                    // CTR is calculated from this row's clicks and impressions, while CPC below is
                    // taken as-is from the file.
                    m.RCtr = (long)(((double)m.RClick / m.RImpression) * MyTools.CtrMultiples);//比如：146/30= 4.8667%，那么在数据库中，记录4.8667*10000=48667。
                }
                m.RCpc = aReader.GetField<double>(9);
                return m;
            }
            catch (Exception ex)
            {
                // Any conversion failure in the row gives null, which both readers skip.
                BllLog.Bll.Print.Error("解析csv报告计划失败", ex);
                return null;
            }
        }

        /// <summary>
        /// 讀取某个時間段的天數
        /// </summary>
        /// <param name="aDBKey"></param>
        /// <param name="aStartTime"></param>
        /// <param name="aEndTime"></param>
        /// <param name="aDay"></param>
        /// <returns></returns>
        private Dictionary<DateTime, DateTime> getTimeList(DBKey aDBKey, DateTime aStartTime, DateTime aEndTime, int aDay)
        {
            try
            {
                Dictionary<DateTime, DateTime> dicDateTime = new Dictionary<DateTime, DateTime>();
                List<DateTime> allDateList = new List<DateTime>();
                //转换开始结束时间 为 年月日的类型
                DateTime stime = new DateTime(aStartTime.Date.Year, aStartTime.Date.Month, aStartTime.Date.Day);//包含开始时间
                // Both ends are cut to midnight and both are included in the day loop.
                DateTime etime = new DateTime(aEndTime.Date.Year, aEndTime.Date.Month, aEndTime.Date.Day);//包含结束时间

                DateTime time2 = stime;//保存日期
                // A nonzero aDay makes days after today minus aDay count as missing even when
                // stored. The calls in Download pass 0, so only the stored-day check applies.
                if (aDay != 0)
                {
                    var dt = DateTime.Now.Date.AddDays(-aDay);
                    time2 = new DateTime(dt.Year, dt.Month, dt.Day);//包含今天减掉天数 的时间
                }

                Dictionary<DateTime, DateTime> diOldSrptDate = new Dictionary<DateTime, DateTime>();
                Dictionary<DateTime, DateTime> diUsePlans = new Dictionary<DateTime, DateTime>();//数据库中已存在的时间列表
                //计算出 开始时间内有多少天
                //计算出 开始-结束时间内数据中有多少天（已下载过的时间）
                List<SqlWhere> whereContions = new List<SqlWhere>();
                SqlWhere where1 = BLLFactory.Plan.GetWhereBetweenAnd(ESqlConnectionSign.And, MPlan.CRDate, aStartTime, aEndTime);
                whereContions.Add(where1);
                // The query uses the raw arguments, time of day included, as bounds and selects
                // only the RDate column.
                List<MPlan> oldDateList = BPlan.GetList(aDBKey, whereContions, null, null, new SqlColumn[] { new SqlColumn() { ColumnName = MPlan.CRDate } });
                if (oldDateList != null && oldDateList.Count > 0)
                {
                    foreach (MPlan plan in oldDateList)
                    {
                        // Used as a set of stored dates, so several plans on one day collapse to
                        // one entry. The lookup below uses midnight dates, so it matches only
                        // RDate values stored at midnight.
                        diUsePlans[plan.RDate] = plan.RDate;
                    }
                }

                // Example: days 1 to 6 with only day 4 stored leaves 1, 2, 3, 5 and 6 in the list.
                for (DateTime date = stime; date <= etime; date = date.AddDays(1))
                {
                    DateTime dateout1;
                    DateTime dateout2;

                    if (diOldSrptDate.TryGetValue(date.Date, out dateout1)) continue;

                    if (aDay != 0 && date > time2)
                    {
                        allDateList.Add(date);
                        continue;
                    }

                    if (diUsePlans.TryGetValue(date.Date, out dateout2)) continue;

                    allDateList.Add(date);
                }

                dicDateTime.Clear();
                if (allDateList.Count > 0)
                {
                    DateTime tempStartTime = allDateList[0];
                    DateTime tempEndTime = allDateList[0];
                    for (int i = 1; i < allDateList.Count; i++)
                    {
                        DateTime tempEndTime2 = allDateList[i];
                        // Dates at most one day apart extend the current range; a larger gap
                        // closes it and starts a new one. With the example, this gives {1: 3, 5:
                        // 6}.
                        if ((tempEndTime2 - tempEndTime).Days <= 1)
                        {
                            tempEndTime = allDateList[i];
                        }
                        else
                        {
                            dicDateTime[tempStartTime] = tempEndTime;
                            tempStartTime = tempEndTime2;
                            tempEndTime = tempEndTime2;
                        }
                    }

                    // This always holds because the end only moves forward, so the last open range
                    // is always added.
                    if (tempEndTime >= tempStartTime)
                    {
                        dicDateTime[tempStartTime] = tempEndTime;
                    }
                }

                return dicDateTime;
            }
            catch (Exception ex)
            {
                // On error this returns null, which the first Download overload treats as no
                // missing day.
                BllLog.Bll.Print.Error(ex);
                return null;
            }
        }
    }
}
