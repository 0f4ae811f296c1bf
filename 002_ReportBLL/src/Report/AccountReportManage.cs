/*
 * Downloads daily account performance reports for one account key and stores them in that key's
 * SQLite report database. A date range is first split into runs of days that have no stored rows.
 * Each run is requested through BReportHelper.DownloadCustom, which returns a CSV file path. The
 * rows are then written inside one transaction, held under the database writer lock. Today's run
 * is summed into one total row, while past days are stored row by row. The conn, atTotal and atExp
 * fields are set by Download(Dictionary) before the helpers read them, so the helpers only work
 * when called from there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Threading.Tasks;

using Pro.Common;
using global::Report.Model.CommEnum;
using global::Report.Bll.Log;
using global::Report.Bll.BLLManager;
using global::Report.Model.Common;
using global::Report.Model;
using Jwsem.shenmaapi;
using Jwsem.shenmaapi.Model;
using global::Report.Model.SQL.Enum;
using global::Report.Model.SQL.Model;
using global::Report.Bll.ReportDB;
using global::Report.Model.ReportDB;
using CsvHelper;

namespace Report.BLL.Report
{
    public partial class AccountReportManage
    {
        /// <summary>
        /// The task being run: it is checked for cancellation or completion before each stage and
        /// receives progress through ReportValue.
        /// </summary>
        TaskCommand comm;
        /// <summary>
        /// SQLite database key built from the command's key; it selects the writer lock, the
        /// connection and the tables queried for missing dates.
        /// </summary>
        DBKey key;
        /// <summary>
        /// Authorization header looked up by the command's key; when it is null every range
        /// download returns at once without a request.
        /// </summary>
        ApiHeader header;
        /// <summary>
        /// Connection opened in Download(Dictionary) and shared by Delete and both CSV writers; it
        /// is not set until that method runs.
        /// </summary>
        DbConnection conn;
        /// <summary>
        /// Progress denominator and counter, reset for each Download(Dictionary) call and advanced
        /// once per range in DownloadAccountDaily's finally block.
        /// </summary>
        int atTotal;
        int atExp;
        /// <summary>
        /// CSV settings applied to every downloaded report file: comma-separated and read as UTF-8.
        /// </summary>
        string delimiter;
        Encoding encoding;

        public AccountReportManage(TaskCommand aComm)
        {
            delimiter = ",";
            encoding = Encoding.UTF8;
            comm = aComm;
            // The API header and the database key both come from aComm.Key.Key, so credentials and
            // storage always refer to the same account.
            header = AuthHeaderFactory.GetAuthHeaderByID(aComm.Key.Key);
            key = new DBKey();
            key.DBType = EDBType.SQLite;
            key.Key = aComm.Key.Key;
        }

        /// <summary>
        /// Chooses the day ranges to fetch. When the end date is not today, only the past days in
        /// the range with no stored rows are fetched. When the range is only today, it is fetched
        /// as is. Otherwise, the missing past days up to yesterday are fetched, plus today on its
        /// own. Exceptions are logged and not rethrown.
        /// </summary>
        public void Download(DateTime aStartdate,DateTime aEnddate)
        {
            try
            {
                var end = DateTime.Now;
                // Example with today as the 10th: a range from the 1st to the 8th fetches only the
                // missing days, a range from the 10th to the 10th fetches just that day, and a
                // range from the 1st to the 10th fetches the missing days from the 1st to the 9th
                // plus the 10th.
                if(aEnddate.Date!=end.Date)
                {
                    // A null result, which GetNoFileDateListEx returns on error, is treated the
                    // same as nothing missing.
                    var dic = GetNoFileDateListEx(key, aStartdate, aEnddate, 0);
                    if (dic != null && dic.Count > 0)
                    {
                        Download(dic);
                    }
                    else
                    {
                        return;
                    }
                }
                else  if (aStartdate.Date == end.Date)
                {
                    var dic = new Dictionary<DateTime, DateTime>();
                    dic[aStartdate] = aEnddate;
                    Download(dic);
                }
                else
                {
                    // Today is always added as its own range, even if rows for it are already
                    // stored, because the current day's figures are refetched each time.
                    var dic = GetNoFileDateListEx(key, aStartdate, aEnddate.AddDays(-1), 0) ?? new Dictionary<DateTime, DateTime>();
                    dic[aEnddate] = aEnddate;
                    Download(dic);
                }
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        /// Each key is the first day of a range and its value is the last day. Stored data is
        /// changed only while the writer lock for this key is held. The finally block releases the
        /// lock on every path after it is taken, including the cancel rollback and the exception
        /// path.
        /// </summary>
        public void Download(Dictionary<DateTime,DateTime> aDicDate)
        {
            if (comm.IsCancel || comm.IsComplate)
            {
                return;
            }

            if (aDicDate == null || aDicDate.Count == 0)
            {
                return;
            }
            // 拿锁
            BLLFactory.DBManager.DBLock.AcquireWriter(key);
            DbTransaction transaction = null;
            try
            {
                // 获取数据库连接
                conn = BLLFactory.DBManager.DbCon.GetConn(key);
                // 开启事务
                transaction = conn.BeginTransaction();
                // Helpers read the connection from the conn field, so it must be set before Delete
                // and the download loop run.
                //step 1
                Delete();

                // The progress denominator is the number of ranges passed; atExp counts finished
                // ranges.
                atTotal = aDicDate.Count;
                atExp = 0;
                // A range that throws ends the loop. The exception reaches the catch below, so
                // later ranges are not fetched and nothing done in this call is committed.
                foreach (var item in aDicDate)
                {
                    //step 2
                    var lastDate = item.Value;
                    var firstDate = item.Key;
                    // Parallel.Invoke with a single delegate waits for it to finish, so ranges are
                    // still processed one after another, and a thrown exception arrives wrapped in
                    // an AggregateException.
                    Parallel.Invoke(()=>
                    {
                        DownloadAccountDaily(firstDate, lastDate);
                    });
                }

                // The row for today with device type ENone is written even when every range's
                // request failed, since those failures are only logged; a failure while reading
                // or storing a past days' file is passed up and rolls back.
                var oReportDay = new MReportDay();
                oReportDay.RDateTime = DateTime.Now.Date;
                oReportDay.DeviceType = (long)DeviceType.none;
                BReportDay.Replace(key, new List<MReportDay>() { oReportDay });

                // 提交事务
                if (comm.IsCancel || comm.IsComplate)
                {
                    transaction.Rollback();
                    return;
                }
                transaction.Commit();
            }
            catch (Exception ex)
            {
                // 异常回滚
                transaction?.Rollback();
                BllLog.Bll.Print.Error(ex);
            }
            finally
            {
                BLLFactory.DBManager.DBLock.ReleaseWriter(key);
            }
        }

        /// <summary>
        /// Builds a delete command with no conditions, which removes all account report rows;
        /// errors are logged and swallowed.
        /// </summary>
        void DeleteAll()
        {
            try
            {
                var cmd = BLLFactory.AccountRpt.GetDeleteCommand(conn, null);
                BLLFactory.AccountRpt.ExecuteNonQuery(cmd);
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        /// Removes the account rows whose date equals 2000-1-1 as parsed by MyConvert.ToDateTime. A
        /// failure here is logged and swallowed, so the download still goes on.
        /// </summary>
        void Delete()
        {
            try
            {
                var lstWhere = new List<SqlWhere>();
                var whereDate = BLLFactory.AccountRpt.GetWhereEqual(ESqlConnectionSign.And, nameRDate, MyConvert.ToDateTime("2000-1-1", ""));
                lstWhere.Add(whereDate);
                var cmd = BLLFactory.AccountRpt.GetDeleteCommand(conn, lstWhere);
                BLLFactory.AccountRpt.ExecuteNonQuery(cmd);
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        /// Requests one range as a daily account performance report and stores the returned file.
        /// The formats quote the hyphens, so the culture's date separator cannot change the sent
        /// dates. Any exception is logged and rethrown so that Download(Dictionary) rolls back.
        /// </summary>
        public void DownloadAccountDaily(DateTime aStartDate, DateTime aEndDate)
        {
            try
            {
                if (header == null)
                {
                    return;
                }

                if (comm.IsCancel || comm.IsComplate)
                {
                    return;
                }

                var download = new ReportRequestType()
                {
                    startDate = aStartDate.ToString("yyyy'-'MM'-'dd"),
                    endDate = aEndDate.ToString("yyyy'-'MM'-'dd"),
                    idOnly = false,
                    levelOfDetails = (int)ELevelOfDetails.MaxLow,
                    reportType = (int)EReportType.AccountPerformanceReport,
                    unitOfTime = (int)EUnitOfTime.Daily,
                    statRange = (int)EReportRange.CurrentMonth,
                };

                var helper = new BReportHelper();
                var ret = helper.DownloadCustom(comm, header, download);
                // On success the body is turned into a string and used as the path of a local CSV
                // file to read. On failure the first reported failure's code and message are
                // logged, and the range counts as done.
                if (ret.status == Jwsem.shenmaapi.ResultStatus.Success)
                {
                    if (ret.body != null)
                    {
                        //同一天只下载一次
                        if (aStartDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                        {
                            OperatesJsonOnce(ret.body.ToString());
                        }
                        else
                        {
                            OperatesJsonMore(ret.body.ToString());
                        }
                    }
                }
                else
                {
                    BllLog.Bll.Print.Error(ret.header.Failures[0].code + "    " + ret.header.Failures[0].message);
                }
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                throw;
            }
            finally
            {
                // Runs even on the early returns above, so progress still reaches atTotal. For
                // example, three ranges report 1/3, 2/3, then 3/3.
                atExp++;
                comm.ReportValue(atExp, atTotal, comm.Data);
            }
        }

        /// <summary>
        /// Reads today's report file and stores one summed row instead of the individual rows.
        /// Exceptions are logged and not rethrown, so a failed read of today's file does not roll
        /// back past days. A cancel during reading returns before anything is written.
        /// </summary>
        void OperatesJsonOnce(string rPath)
        {
            try
            {
                if (comm.IsCancel || comm.IsComplate)
                {
                    return;
                }

                using (StreamReader sr = new StreamReader(rPath, encoding))
                {
                    using (CsvReader csv = new CsvReader(sr))
                    {
                        if (comm.IsCancel || comm.IsComplate)
                        {
                            return;
                        }

                        // Returning false from the callback makes CsvHelper go on after a reading
                        // error instead of throwing, so only the log records the bad data.
                        csv.Configuration.ReadingExceptionOccurred = ex => { AddReadingExceptionCallback(ex, csv); return false; };
                        csv.Configuration.Delimiter = delimiter;
                        // The header is read right after the first Read, which fills HeaderRecord.
                        csv.Read();
                        csv.ReadHeader();

                        var heads = csv.Context.HeaderRecord;
                        if (heads == null || heads.Length == 0)
                        {
                            BllLog.Bll.Print.Error("domain数据头为空");
                            return;
                        }

                        List<MAccountRpt> lstAccount = new List<MAccountRpt>();
                        // The replace command is prepared before reading but run only once, with
                        // the total, after every row has been read.
                        DbCommand cmdCurrent = BLLFactory.AccountRpt.GetReplaceCommand(conn);
                        MAccountRpt total = new MAccountRpt();
                        while (csv.Read())
                        {
                            if (comm.IsCancel || comm.IsComplate)
                            {
                                return;
                            }

                            var acc = ReadDataFromCSV(csv);
                            if (acc != null)
                            {
                                lstAccount.Add(acc);
                            }
                        }

                        if (lstAccount != null && lstAccount.Count > 0)
                        {
                            // The total takes its non-summed fields, such as date, account ID and
                            // name, from the first parsed row. Then cost, impressions and clicks
                            // are replaced by sums over all parsed rows.
                            total.Copy(lstAccount[0]);
                            total.RCost = lstAccount.Select(x => x.RCost).Sum();
                            total.RImpression = lstAccount.Select(x => x.RImpression).Sum();
                            total.RClick = lstAccount.Select(x => x.RClick).Sum();

                            if (total.RClick == 0 || total.RImpression == 0)
                            {
                                total.RCtr = 0;
                            }
                            else
                            {
                                // CTR is clicks divided by impressions, scaled by
                                // MyTools.CtrMultiples and truncated to a whole number. For
                                // example, 30 clicks over 1200 impressions gives 0.025 times that
                                // multiple.
                                total.RCtr = (long)(((double)total.RClick / total.RImpression) * MyTools.CtrMultiples);
                            }

                            if (total.RClick == 0 || total.RCost == 0)
                            {
                                total.RCpc = 0;
                            }
                            else
                            {
                                // CPC is recomputed from the sums rather than taken from the file.
                                // For example, a cost of 45.0 over 30 clicks gives 1.5. A zero
                                // cost or zero clicks gives 0.
                                total.RCpc = total.RCost / total.RClick;
                            }
                        }

                        // When no row could be parsed, nothing is stored for the range, so no
                        // all-zero total row is written.
                        if (lstAccount.Count > 0)
                        {
                            BLLFactory.AccountRpt.SetParameter(cmdCurrent, total);
                            BLLFactory.AccountRpt.ExecuteNonQuery(cmdCurrent);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        /// Reads a past range's report file and replaces one stored row per parsed CSV row through
        /// a single reused command. Rows that fail to parse are skipped. A cancel stops midway and
        /// leaves the earlier rows to the transaction, which Download(Dictionary) then rolls back.
        /// </summary>
        void OperatesJsonMore(string rPath)
        {
            try
            {
                if (comm.IsCancel || comm.IsComplate)
                {
                    return;
                }

                using (StreamReader sr = new StreamReader(rPath, encoding))
                {
                    using (CsvReader csv = new CsvReader(sr))
                    {
                        if (comm.IsCancel || comm.IsComplate)
                        {
                            return;
                        }

                        csv.Configuration.ReadingExceptionOccurred = ex => { AddReadingExceptionCallback(ex, csv); return false; };
                        csv.Configuration.Delimiter = delimiter;
                        csv.Read();
                        csv.ReadHeader();

                        var heads = csv.Context.HeaderRecord;
                        if (heads == null || heads.Length == 0)
                        {
                            BllLog.Bll.Print.Error("domain数据头为空");
                            return;
                        }

                        DbCommand cmd = BLLFactory.AccountRpt.GetReplaceCommand(conn);
                        while (csv.Read())
                        {
                            if (comm.IsCancel || comm.IsComplate)
                            {
                                return;
                            }

                            MAccountRpt acc = ReadDataFromCSV(csv);
                            if (acc != null)
                            {
                                BLLFactory.AccountRpt.SetParameter(cmd, acc);
                                BLLFactory.AccountRpt.ExecuteNonQuery(cmd);
                            }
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
        /// Maps one CSV record by column position, using the EAccountHeadEx values as indexes
        /// rather than header names. Any conversion error returns null after logging, and both
        /// callers skip null rows.
        /// </summary>
        MAccountRpt ReadDataFromCSV(CsvReader csv)
        {
            try
            {
                MAccountRpt account = new MAccountRpt();
                account.RDate = MyConvert.ToDateTime(csv.GetField<string>((int)EAccountHeadEx.RDate), "");
                account.AccountID = csv.GetField<long>((int)EAccountHeadEx.AccountID);
                account.AccountName = csv.GetField<string>((int)EAccountHeadEx.AccountName);
                
                account.RImpression = csv.GetField<long>((int)EAccountHeadEx.RImpression);
                account.RClick = csv.GetField<long>((int)EAccountHeadEx.RClick);
                account.RCost = csv.GetField<double>((int)EAccountHeadEx.RCost);

                // CTR is computed from this row's clicks and impressions, and is 0 when either is
                // zero, so the division never runs with a zero impression count.
                if (account.RClick == 0 || account.RImpression == 0)
                {
                    account.RCtr = 0;
                }
                else
                {
                    account.RCtr = (long)(((double)account.RClick / account.RImpression) * MyTools.CtrMultiples);
                }

                // Unlike CTR, CPC is taken directly from the file for each row.
                account.RCpc = csv.GetField<double>((int)EAccountHeadEx.RCpc);
                return account;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error("读csv出错，可能是类型不对", ex);
                return null;
            }
        }

        /// <summary>
        /// Used as the CsvHelper reading-error callback; it only logs the exception.
        /// </summary>
        void AddReadingExceptionCallback(Exception ex, IReader reader)
        {
            BllLog.Bll.Print.Error(ex);
        }

        #region 上次数据同步日期

        /// <summary>
        /// 指定日期开始到今天，下载缺少报告日期（非同一天）
        /// </summary>
        /// <param name="aStartdDate"></param>
        /// <param name="aEnddate"></param>
        /// <param name="aDays"></param>
        /// <returns></returns>
        Dictionary<DateTime, DateTime> GetNoFileDateListEx(DBKey aKey, DateTime aStartdDate, DateTime aEnddate,int aDays)
        {
            // Returns the missing days from aStartdDate to aEnddate, merged into runs of
            // consecutive dates. Each key is a run's first day and its value is the run's last
            // day. It returns an empty dictionary when nothing is missing and null on error. With
            // aDays greater than 0, every day after today minus aDays counts as missing whatever
            // is stored.
            try
            {
                Dictionary<DateTime, DateTime> dic = new Dictionary<DateTime, DateTime>();
                List<DateTime> lstNofile = new List<DateTime>();

                var lastDate = new DateTime(aEnddate.Date.Year, aEnddate.Date.Month, aEnddate.Date.Day);
                var firstDate = new DateTime(aStartdDate.Date.Year, aStartdDate.Date.Month, aStartdDate.Date.Day);

                var dayEnd = firstDate;
                if (aDays != 0)
                {
                    var today = DateTime.Now.Date;
                    var firstDay = today.AddDays(0 - aDays);
                    dayEnd = new DateTime(firstDay.Date.Year, firstDay.Date.Month, firstDay.Date.Day);
                }

                Dictionary<DateTime, DateTime> dicData = new Dictionary<DateTime, DateTime>();
                Dictionary<DateTime, DateTime> dicLast = new Dictionary<DateTime, DateTime>();

                var lstWhere = new List<SqlWhere>();
                // The query filters on the raw arguments, with their time of day, while the loop
                // below walks whole days from firstDate to lastDate.
                var whereDate = BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.And, nameRDate, aStartdDate, aEnddate);
                lstWhere.Add(whereDate);

                // Only the date column is selected; every stored date goes into dicLast, so a day
                // with any stored row counts as present.
                var lstAccountRpt = BAccountRpt.GetList(aKey, lstWhere, null, null, new SqlColumn[] { new SqlColumn() { ColumnName = nameRDate } });
                if(lstAccountRpt!=null && lstAccountRpt.Count>0)
                {
                    foreach (var item in lstAccountRpt)
                    {
                        dicLast[item.RDate] = item.RDate;
                    }
                }

                //确定某一天是否下载数据
                for (var i = firstDate; i <= lastDate; i = i.AddDays(1))
                {
                    DateTime dTemp = new DateTime();
                    if (!dicData.TryGetValue(i.Date, out dTemp))
                    {
                        //指定了多少天
                        if (aDays != 0 && i > dayEnd)
                        {
                            lstNofile.Add(i);
                        }
                        else if (!dicLast.TryGetValue(i.Date, out dTemp))
                        {
                            //找不到
                            lstNofile.Add(i);
                        }
                    }
                }

                //合并日期
                dic.Clear();
                if (lstNofile.Count > 0)
                {
                    DateTime d1 = lstNofile[0];
                    DateTime d2 = lstNofile[0];
                    for (int i = 1; i < lstNofile.Count; i++)
                    {
                        DateTime d = lstNofile[i];
                        // A gap of at most one day extends the current run. A larger gap closes
                        // the run into dic and starts a new one. For example, the missing days 1,
                        // 2, 3 and 5 become {1→3, 5→5}.
                        if ((d - d2).Days <= 1)
                        {
                            d2 = lstNofile[i];
                        }
                        else
                        {
                            dic[d1] = d2;
                            d1 = d;
                            d2 = d;
                        }
                    }

                    // Stores the run still open when the loop ends, which is the only run when
                    // every missing day is consecutive.
                    if (d2 >= d1)
                    {
                        dic[d1] = d2;
                    }
                }
                return dic;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return null;
            }
        }
        #endregion
    }
}
