/*
 * Downloads account-level daily report data for date ranges and turns the returned tab-separated
 * file into MAccountRpt rows. Download walks the ranges, and DownloadAccountDaily builds the
 * request through BReportHelper. On success, GetNewRpt reads the file's header and then parses
 * each row by column position, after which the file is deleted. The shared TaskCommand is checked
 * for cancel or completion at every stage, and the currp/allp counters feed its progress reports.
 * Other helpers delete stored rows, collapse a file into one summed account row saved through a
 * replace command, and compute missing date ranges from dates already stored.
 */
using Jwsem.shenmaapi;
using Jwsem.shenmaapi.Model;
using Pro.Common;
using Report.BLL.Report;
using Report.Bll.BLLManager;
using Report.Bll.Log;
using Report.Bll.ReportDB;
using Report.Model.Common;
using Report.Model.CommEnum;
using Report.Model.ReportDB;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Report.Bll.ReportDownload
{
    /// <summary>
    /// 下载账户昨日一页式报表
    /// </summary>
    public class MinAccountReportManage
    {
        /// <summary>
        /// Task command whose IsCancel and IsComplate flags are checked before each step and which
        /// receives progress through ReportValue.
        /// </summary>
        TaskCommand taskcom;
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public MinAccountReportManage(TaskCommand aComm)
        {
            taskcom = aComm;

            // Authorization header looked up by the command's key; when it is null,
            // DownloadAccountDaily returns null without sending any request.
            auth = AuthHeaderFactory.GetAuthHeaderByID(aComm.Key.Key);
            // Database key for the account report store, built from the same command key as the
            // auth header.
            dbkey = new DBKey();
            dbkey.DBType = EDBType.AccountRpt;
            dbkey.Key = aComm.Key.Key;
        }
        #endregion
        #region 变量
        /// <summary>
        /// Static, so one dictionary is shared by every instance; the inner dictionary is keyed by
        /// report date.
        /// </summary>
        public static ConcurrentDictionary<DBKey, ConcurrentDictionary<DateTime, MAccountRpt>> accReport = new ConcurrentDictionary<DBKey, ConcurrentDictionary<DateTime, MAccountRpt>>();
        ApiHeader auth;
        DBKey dbkey;
        DbConnection dbconn;

        /// <summary>
        /// Progress counters: currp rises once per DownloadAccountDaily call and is reported
        /// against allp.
        /// </summary>
        int allp;
        int currp;
        #endregion
        #region 公共方法
        /// <summary>
        /// 下载数据
        /// </summary>
        /// <param name="aStartdate"></param>
        /// <param name="aEnddate"></param>
        /// <returns></returns>
        public List<MAccountRpt> Download(DateTime aStartdate, DateTime aEnddate)
        {
            // Wraps the single start/end pair into a one-entry dictionary and delegates; any
            // exception is logged and null is returned.
            try
            {
                Dictionary<DateTime, DateTime> diDate = new Dictionary<DateTime, DateTime>();
                diDate[aStartdate] = aEnddate;
                return Download(diDate);
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return null;
            }
        }
        /// <summary>
        /// 下载数据
        /// </summary>
        /// <param name="aDicDate"></param>
        /// <returns></returns>
        public List<MAccountRpt> Download(Dictionary<DateTime, DateTime> aDicDate)
        {
            // Returns null rather than an empty list when the task is cancelled or complete, or
            // when no ranges are given, so callers must check for null.
            if (taskcom.IsCancel || taskcom.IsComplate)
                return null;
            if (aDicDate == null || aDicDate.Count == 0)
                return null;

            List<MAccountRpt> _rpt = new List<MAccountRpt>();
            try
            {
                //初始化进度
                allp = 8;
                // Progress restarts from zero on every call, against the fixed total set just
                // above.
                currp = 0;

                // Each key is a range start and its value the range end, so there is at most one
                // range per start date; Parallel.Invoke with a single action blocks until it
                // finishes, so ranges run one after another.
                foreach (var v in aDicDate)
                {
                    DateTime _StartDate = v.Key;
                    DateTime _EndDate = v.Value;
                    Parallel.Invoke(() =>
                    {
                        var ret = DownloadAccountDaily(_StartDate, _EndDate);
                        // A range that yields null or no rows adds nothing, and the remaining
                        // ranges are still downloaded.
                        if (ret != null && ret.Count > 0)
                        {
                            _rpt.AddRange(ret);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and whatever rows were gathered so far are still
                // returned.
                BllLog.Bll.Print.Error(ex);
            }

            return _rpt;
        }
        #region DeleteRpt
        /// <summary>
        /// 删除账户一页式报告
        /// </summary>
        void DeleteRpt()
        {
            try
            {
                // No where list is passed here, whereas DeleteTodayRpt passes one that limits the
                // delete by RDate.
                var cmd = BLLFactory.AccountRpt.GetDeleteCommand(dbconn, null);
                BLLFactory.AccountRpt.ExecuteNonQuery(cmd);
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
        }
        /// <summary>
        /// 删除当天已存在的账户一页式报告
        /// </summary>
        void DeleteTodayRpt()
        {
            try
            {
                List<SqlWhere> lwhere = new List<SqlWhere>();
                // Formatting DateTime.Now as yyyy-MM-dd before converting keeps only the date
                // part, so the match is against today's date without a time of day.
                SqlWhere whe = BLLFactory.AccountRpt.GetWhereEqual(ESqlConnectionSign.And, "RDate", MyConvert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd"), ""));
                lwhere.Add(whe);
                var cmd = BLLFactory.AccountRpt.GetDeleteCommand(dbconn, lwhere);
                BLLFactory.AccountRpt.ExecuteNonQuery(cmd);
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
        }
        #endregion

        /// <summary>
        /// 下载账户昨日创意详情报表(一页式报表)
        /// </summary>
        /// <param name="aStartDate"></param>
        /// <param name="aEndDate"></param>
        public List<MAccountRpt> DownloadAccountDaily(DateTime aStartDate, DateTime aEndDate)
        {
            List<MAccountRpt> _rpt = new List<MAccountRpt>();
            try
            {
                // The finally block still runs on these early returns, so the progress counter
                // advances even when nothing is requested.
                if (auth == null)
                    return null;

                if (taskcom.IsCancel || taskcom.IsComplate)
                    return null;

                ReportRequestType param = new ReportRequestType();
                // Dates are sent as yyyy-MM-dd text, so any time of day on the inputs is dropped.
                param.startDate = aStartDate.ToString("yyyy-MM-dd");
                param.endDate = aEndDate.ToString("yyyy-MM-dd");
                param.idOnly = false;
                param.levelOfDetails = 2;
                param.reportType = 2;
                param.unitOfTime = 9;//createDownloadTask无此参数
                param.statRange = 2;

                //2	账户数据报表 account
                BReportHelper reportHelper = new BReportHelper();
                // On success, body holds the path of the downloaded file; it is read as a file
                // name below.
                var baret = reportHelper.DownloadCustom(taskcom, auth, param);
                if (baret.status == ResultStatus.Success)
                {
                    if (baret.body != null)
                    {
                        // The file is parsed before it is deleted; reversing these two calls would
                        // leave nothing to read.
                        _rpt = GetNewRpt(baret.body.ToString());

                        reportHelper.DeleteFile(baret.body.ToString());
                    }
                }
                else
                {
                    // Only the first failure's code and message are logged, and the method returns
                    // the empty list.
                    BllLog.Bll.Print.Error(baret.header.Failures[0].code + "：" + baret.header.Failures[0].message);
                }
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }

            finally
            {
                // Runs on every exit path, including early returns and exceptions, so each call
                // reports exactly one step of progress.
                currp++;
                taskcom.ReportValue(currp, allp, taskcom.Data);
            }
            return _rpt;
        }

        #endregion
        #region coding
        /// <summary>
        /// Reads a downloaded report file, sums all of its rows into one account total and writes
        /// that total with the replace command; it does nothing while BllConst.IsFreeze is set.
        /// </summary>
        void SaveAccountSum(string fileName)
        {
            if (BllConst.IsFreeze)
                return;
            try
            {
                if (taskcom.IsCancel || taskcom.IsComplate)
                    return;

                // Uses the class-level encoding and split fields declared below, the same ones
                // GetNewRpt uses.
                using (var reader = new StreamReader(fileName, encoding))
                using (var csv = new CsvHelper.CsvReader(reader))
                {
                    if (taskcom.IsCancel || taskcom.IsComplate)
                        return;

                    //添加CSV读取异常处理
                    csv.Configuration.ReadingExceptionOccurred = ex2 =>
                    {
                        // Returning false tells CsvHelper not to rethrow, so a bad record is
                        // logged and reading continues.
                        BllLog.Bll.Print.Error(ex2); return false;
                    };

                    csv.Configuration.Delimiter = split;
                    // The first Read loads the first line, and ReadHeader takes it as the header,
                    // so the while loop below sees only data rows.
                    csv.Read();
                    csv.ReadHeader();

                    string[] header = csv.Context.HeaderRecord;
                    if (header == null || header.Length == 0)
                    {
                        BllLog.Bll.Print.Error("未能找到文件标题行：");
                        return;
                    }

                    List<MAccountRpt> datas = new List<MAccountRpt>();
                    DbCommand dbcmd = BLLFactory.AccountRpt.GetReplaceCommand(dbconn);

                    MAccountRpt sumdata = new MAccountRpt();

                    while (csv.Read())
                    {
                        if (taskcom.IsCancel || taskcom.IsComplate)
                            return;
                        // Each row goes through the per-row GetNewRpt; rows that fail to convert
                        // come back null and are left out of the sum.
                        var ret = GetNewRpt(csv);
                        if (ret != null)
                        {
                            datas.Add(ret);
                        }
                    }

                    //计算账户汇总
                    if (datas != null && datas.Count > 0)
                    {
                        // The total starts as a copy of the first row so that fields such as date
                        // and account are filled in, and then the totals overwrite the counts and
                        // cost.
                        sumdata.Copy(datas[0]);

                        var RCost = datas.Select(acc => acc.RCost).Sum();
                        var RImpression = datas.Select(acc => acc.RImpression).Sum();
                        var RClick = datas.Select(acc => acc.RClick).Sum();

                        sumdata.RCost = RCost;
                        sumdata.RImpression = RImpression;
                        sumdata.RClick = RClick;

                        // CTR is recomputed from the summed totals rather than averaged per row;
                        // for example, 5 clicks over 200 impressions gives 0.025 times
                        // MyTools.CtrMultiples, truncated to a long.
                        if (sumdata.RClick == 0 || sumdata.RImpression == 0)
                            sumdata.RCtr = 0;
                        else
                            sumdata.RCtr = (long)(((double)sumdata.RClick / sumdata.RImpression) * MyTools.CtrMultiples);

                        // For example, a cost of 30.0 over 5 clicks gives a CPC of 6.0; zero
                        // clicks or zero cost gives 0, which also avoids dividing by zero.
                        if (sumdata.RClick == 0 || sumdata.RCost == 0)
                            sumdata.RCpc = 0;
                        else
                            sumdata.RCpc = sumdata.RCost / sumdata.RClick;
                    }

                    if (sumdata != null)
                    {
                        BLLFactory.AccountRpt.SetParameter(dbcmd, sumdata);
                        BLLFactory.AccountRpt.ExecuteNonQuery(dbcmd);
                    }
                }
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
        }
        /// <summary>
        /// Both file readers take their encoding and delimiter from these two fields, so the
        /// downloaded file is read as UTF-8 with tab-separated fields.
        /// </summary>
        Encoding encoding = Encoding.UTF8;
        string split = "\t";
        /// <summary>
        /// 取得账户一页式报表，最小数据
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        List<MAccountRpt> GetNewRpt(string fileName)
        {
            // Returns null when the task is cancelled or complete or when the file has no header,
            // and an empty or partial list when an exception is logged.
            List<MAccountRpt> dl = new List<MAccountRpt>();
            try
            {
                if (taskcom.IsCancel || taskcom.IsComplate)
                    return null;

                using (var reader = new StreamReader(fileName, encoding))
                using (var csv = new CsvHelper.CsvReader(reader))
                {
                    if (taskcom.IsCancel || taskcom.IsComplate)
                        return null;

                    //添加CSV读取异常处理
                    csv.Configuration.ReadingExceptionOccurred = ex2 =>
                    {
                        BllLog.Bll.Print.Error(ex2); return false;
                    };

                    csv.Configuration.Delimiter = split;
                    csv.Read();
                    csv.ReadHeader();

                    string[] header = csv.Context.HeaderRecord;
                    if (header == null || header.Length == 0)
                    {
                        BllLog.Bll.Print.Error("未能找到文件标题行：");
                        return null;
                    }

                    while (csv.Read())
                    {
                        // Cancellation in the middle of the file discards the rows already read
                        // and returns null.
                        if (taskcom.IsCancel || taskcom.IsComplate)
                            return null;

                        MAccountRpt rpt = GetNewRpt(csv);
                        if (rpt != null)
                        {
                            dl.Add(rpt);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
            return dl;
        }
        /// <summary>
        /// 取得账户一页式报表，最小数据
        /// </summary>
        /// <param name="aReader"></param>
        /// <returns></returns>
        MAccountRpt GetNewRpt(CsvHelper.CsvReader aReader)
        {
            try
            {
                MAccountRpt accinfo = new MAccountRpt();

                // Column 0 holds the date; the Chinese year and month markers become hyphens
                // before conversion.
                string rDate = aReader.GetField<string>(0);
                rDate = rDate.Replace("年", "-");
                rDate = rDate.Replace("月", "-");

                accinfo.RDate = MyConvert.ToDateTime(rDate, "");
                // Fields are read by position: 1 account id, 2 name, 3 impressions, 4 clicks, 5
                // cost and 7 CPC; column 6 is not read because CTR is computed below.
                accinfo.AccountID = aReader.GetField<long>(1);
                accinfo.AccountName = aReader.GetField<string>(2);
                accinfo.RImpression = aReader.GetField<long>(3);  // 展现量
                accinfo.RClick = aReader.GetField<long>(4);  // 点击量
                accinfo.RCost = aReader.GetField<double>(5);  // 消费
                // Same CTR rule as the summed row, using this row's clicks and impressions.
                if (accinfo.RClick == 0 || accinfo.RImpression == 0)
                    accinfo.RCtr = 0;
                else
                    accinfo.RCtr = (long)(((double)accinfo.RClick / accinfo.RImpression) * MyTools.CtrMultiples);
                accinfo.RCpc = aReader.GetField<double>(7);  // 平均点击价格
                return accinfo;
            }
            catch (Exception ex)
            {
                // If any field fails to convert, the whole row is logged and returned as null, and
                // the callers skip it.
                BllLog.Bll.Print.Error("账户财务汇总", ex);
                return null;
            }
        }
        #endregion

        void OnCsvReadingException(Exception exception, CsvHelper.IReader csvReader)
        {
            // Logs the exception and does nothing with the reader.
            BllLog.Bll.Print.Error(exception);
        }

        /// <summary>
        /// 根据现有账户历史数据，返回缺失的时间段
        /// 结束日昨天的获取结果不包含今天数据
        /// </summary>
        /// <param name="aDBKey">数据库库联接地址</param>
        /// <param name="aStart">开始日</param>
        /// <param name="aEnd">结束日</param>
        /// <param name="aDaynum">数据保存天数</param>
        /// <returns></returns>
        Dictionary<DateTime, DateTime> GetMissDate(DBKey aDBKey, DateTime aStart, DateTime aEnd, int aDaynum)
        {
            try
            {
                //修改时间，保证时分秒是00:00:00.000
                DateTime _st = new DateTime(aStart.Date.Year, aStart.Date.Month, aStart.Date.Day);
                // Both ends are cut back to midnight so that the daily loop below steps on whole
                // days.
                DateTime _et = new DateTime(aEnd.Date.Year, aEnd.Date.Month, aEnd.Date.Day);

                DateTime time = _st;
                // With a nonzero aDaynum, the cutoff is today minus that many days; for example,
                // with 3, every day after three days ago is treated as missing whatever is stored.
                if (aDaynum != 0)
                {
                    time = DateTime.Now.Date.AddDays(0 - aDaynum);
                    time = new DateTime(time.Date.Year, time.Date.Month, time.Date.Day);
                }

                //已存在的数据日期
                Dictionary<DateTime, DateTime> history = new Dictionary<DateTime, DateTime>();
                //缺失的数据日期
                Dictionary<DateTime, DateTime> miss = new Dictionary<DateTime, DateTime>();
                //缺失的数据日期
                List<DateTime> missDate = new List<DateTime>();
                List<SqlWhere> lwwhere = new List<SqlWhere>();
                // The stored-date query uses the untrimmed aStart and aEnd and fetches only the
                // RDate column.
                SqlWhere where = BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.And, "RDate", aStart, aEnd);
                lwwhere.Add(where);
                var dbs = BAccountRpt.GetList(aDBKey, lwwhere, null, null, new SqlColumn[] { new SqlColumn() { ColumnName = "RDate" } });

                if (dbs != null && dbs.Count > 0)
                {
                    foreach (var v in dbs)
                    {
                        // Keys are the stored RDate values, so the lookup below with dd.Date
                        // matches only dates stored at midnight.
                        history[v.RDate] = v.RDate;
                    }
                }

                //以每天为单位，依次判断某天是否有历史数据，不重复添加
                //刷新的数据
                for (DateTime dd = _st; dd <= _et; dd = dd.AddDays(1))
                {
                    DateTime omit = DateTime.MinValue;
                    //已存在的数据
                    if (miss.TryGetValue(dd.Date, out omit))
                        continue;

                    //不存在的数据
                    if (aDaynum != 0 && dd > time)
                        missDate.Add(dd);
                    else if (!history.TryGetValue(dd.Date, out omit))
                        missDate.Add(dd);
                }

                // The dictionary is emptied so that it can be reused for the output ranges.
                miss.Clear();

                //缺失的日期转换成开始结束日期
                if (missDate.Count > 0)
                {
                    DateTime st = missDate[0];
                    DateTime et = missDate[0];

                    // Consecutive missing days are merged into one range; for example, missing
                    // days 1, 2, 3 and 6 give the ranges 1 to 3 and 6 to 6.
                    for (int i = 1; i < missDate.Count; i++)
                    {
                        DateTime date = missDate[i];
                        if ((date - et).Days <= 1)
                        {
                            et = missDate[i];
                        }
                        else
                        {
                            miss[st] = et;
                            st = date;
                            et = date;
                        }
                    }
                    // Adds the final range, which the loop never closes itself.
                    if (et >= st)
                        miss[st] = et;
                }
                return miss;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                // Returns null on error, unlike the empty dictionary returned when nothing is
                // missing.
                return null;
            }
        }


    }
}
