/*
 * Turns a date range into platform report requests and stores the returned CSV rows. The public
 * Download picks day ranges, and the private Download takes the writer lock and opens a
 * transaction on the shared connection. For each range, DownloadReport fetches the report through
 * BReportHelper and hands the file path to Save. Save parses rows with the derived Read and writes
 * them through _Dal on _Conn. Since the private Download sets _Conn before any fetch, every row
 * joins that transaction, and an exception from a fetch or a write rolls the whole run back.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using CsvHelper;
using Jwsem.shenmaapi;
using Jwsem.shenmaapi.Model;
using Pro.Common;
using Report.BLL.Report;
using Report.Bll.BLLManager;
using Report.Bll.Log;
using Report.Bll.ReportDB;
using Report.DataInterface.Basic;
using Report.Model;
using Report.Model.CommEnum;
using Report.Model.Common;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;

namespace Report.Bll.ReportDownload
{
    /// <summary>
    /// 下载一种日报告并保存到报表中心 (the family of PlanReportManage): only the days missing from the
    /// table are fetched (a range ending today always fetches today again), under the account's writer
    /// lock in one transaction that first deletes today's rows; each file row is REPLACEd into the table
    /// and the day is recorded in ReportDay. A derived class gives its request, its columns and its model.
    /// </summary>
    public abstract class BaseReportManage<TModel>
    {
        protected TaskCommand _Comm;
        protected DBKey _DBKey;
        private ApiHeader _Header;
        /// <summary>
        /// Set by the private Download and used by Save, so every stored row goes through the open
        /// transaction.
        /// </summary>
        private DbConnection _Conn;
        /// <summary>
        /// _TotalCount is the number of ranges in the run and _Count the ranges finished so far;
        /// both are reset at each run.
        /// </summary>
        private int _TotalCount;
        private int _Count;
        private IBasicTable<TModel> _Dal;
        private string _DateColumn;
        private int _ReportType;
        private int _LevelOfDetails;

        /// <param name="aComm">线程进度条界面</param>
        /// <param name="aDal">the table the rows go to</param>
        /// <param name="aDateColumn">its date column</param>
        /// <param name="aReportType">the platform's report type</param>
        /// <param name="aLevelOfDetails">the level its rows are given at</param>
        protected BaseReportManage(TaskCommand aComm, IBasicTable<TModel> aDal, string aDateColumn, int aReportType, int aLevelOfDetails)
        {
            _Comm = aComm;
            _Header = AuthHeaderFactory.GetAuthHeaderByID(aComm.Key.Key);
            // Lock, connection and table access all use this key, so downloads for one account
            // share its database and its writer lock.
            _DBKey = new DBKey() { DBType = EDBType.SQLite, Key = aComm.Key.Key };
            _Dal = aDal;
            _DateColumn = aDateColumn;
            _ReportType = aReportType;
            _LevelOfDetails = aLevelOfDetails;
        }

        /// <summary>读取CSV文件的一行 (null drops the row).</summary>
        protected abstract TModel Read(CsvReader aReader);

        /// <summary>Conditions that pick this download's rows out of the table (none: all of them).</summary>
        protected virtual List<SqlWhere> Scope()
        {
            // A fresh list is built on each call because callers append a date condition to it.
            return new List<SqlWhere>();
        }

        protected virtual ReportRequestType Request(DateTime aStartDate, DateTime aEndDate)
        {
            ReportRequestType req = new ReportRequestType();
            req.startDate = aStartDate.ToString("yyyy-MM-dd");
            req.endDate = aEndDate.ToString("yyyy-MM-dd");
            req.idOnly = false;
            req.levelOfDetails = _LevelOfDetails;
            req.reportType = _ReportType;
            // With the daily unit, one request for a run of several days covers each of those
            // days.
            req.unitOfTime = (int)EUnitOfTime.Daily;
            req.statRange = (int)EStatRange.推广;
            return req;
        }

        /// <summary>CTR=点击数/展示量, stored times MyTools.CtrMultiples (4.8667% → 48667).</summary>
        protected static long Ctr(long aClick, long aImpression)
        {
            // Either count at zero gives 0, so there is no division by zero impressions. The cast
            // truncates: 1 click in 3 impressions is 0.3333… times the multiple, cut to a whole
            // number.
            return aClick == 0 || aImpression == 0 ? 0 : (long)(((double)aClick / aImpression) * MyTools.CtrMultiples);
        }

        /// <summary>
        /// 获取某个时间段的数据。存入数据库中。
        /// </summary>
        public void Download(DateTime aStartdate, DateTime aEnddate)
        {
            try
            {
                Dictionary<DateTime, DateTime> dicDate;
                // If the range ends before today, only the days with no stored rows are fetched.
                if (aEnddate.Date != DateTime.Now.Date)
                {
                    dicDate = GetMissing(aStartdate, aEnddate);
                }
                else if (aStartdate.Date == DateTime.Now.Date)
                {
                    // If the range is today alone, today is fetched again even when rows exist.
                    dicDate = new Dictionary<DateTime, DateTime>() { { aStartdate, aEnddate } };
                }
                else
                {
                    // If the range ends today, missing days up to yesterday are fetched plus today
                    // on its own: for days 1 to 5, with day 3 stored and day 5 today, the runs are
                    // 1→2, 4→4 and 5→5.
                    dicDate = GetMissing(aStartdate, aEnddate.AddDays(-1));
                    dicDate[aEnddate] = aEnddate;
                }
                Download(dicDate);
            }
            catch (Exception e)
            {
                BllLog.Bll.Print.Error(e);
            }
        }

        private void Download(Dictionary<DateTime, DateTime> aDicDate)
        {
            if (_Comm.IsCancel || _Comm.IsComplate) return;
            if (aDicDate == null || aDicDate.Count == 0) return;

            // The lock is taken before the try, so the finally releases only a lock that was
            // acquired.
            BLLFactory.DBManager.DBLock.AcquireWriter(_DBKey);
            DbTransaction trans = null;
            try
            {
                _Conn = BLLFactory.DBManager.DbCon.GetConn(_DBKey);
                trans = _Conn.BeginTransaction();
                List<SqlWhere> wheres = Scope();
                // Today's rows in this download's scope are deleted first, because today is
                // fetched whole again; the delete commits only with the rest.
                wheres.Add(_Dal.GetWhereEqual(ESqlConnectionSign.And, _DateColumn, DateTime.Now.Date));
                _Dal.ExecuteNonQuery(_Dal.GetDeleteCommand(_Conn, wheres));
                _TotalCount = aDicDate.Count;
                _Count = 0;
                foreach (KeyValuePair<DateTime, DateTime> item in aDicDate)
                {
                    DateTime _StartDate = item.Key;
                    DateTime _EndDate = item.Value;
                    // Parallel.Invoke with one action waits for it, so ranges run one after
                    // another on the shared connection. An exception from DownloadReport arrives
                    // wrapped in an AggregateException and reaches the catch below.
                    Parallel.Invoke(() => DownloadReport(_StartDate, _EndDate));
                }
                MReportDay mReportDay = new MReportDay();
                // Today is recorded whichever days were fetched, on the same connection and so
                // inside the transaction.
                mReportDay.RDateTime = DateTime.Now.Date;
                mReportDay.DeviceType = 1;
                BReportDay.Replace(_DBKey, new List<MReportDay>() { mReportDay });
                // A cancel during the run, including one that stopped Save midway, discards
                // everything, the delete of today's rows too.
                if (_Comm.IsCancel || _Comm.IsComplate)
                {
                    trans.Rollback();
                    return;
                }
                trans.Commit();
            }
            catch (Exception ex)
            {
                // trans is still null when getting the connection or starting the transaction
                // failed.
                trans?.Rollback();
                BllLog.Bll.Print.Error(ex);
            }
            finally
            {
                BLLFactory.DBManager.DBLock.ReleaseWriter(_DBKey);
            }
        }

        private void DownloadReport(DateTime aStartDate, DateTime aEndDate)
        {
            try
            {
                if (_Header == null) return;
                if (_Comm.IsCancel || _Comm.IsComplate) return;
                // On success the body holds the local file path that Save reads.
                ApiResult<object> apiResult = new BReportHelper().DownloadCustom(_Comm, _Header, Request(aStartDate, aEndDate));
                if (apiResult.status == Jwsem.shenmaapi.ResultStatus.Success)
                {
                    if (apiResult.body != null)
                        Save(apiResult.body.ToString());
                }
                else
                {
                    // A failed request is only logged: the run goes on, and the other ranges can
                    // still commit.
                    BllLog.Bll.Print.Error(apiResult.header.Failures[0].code + "-" + apiResult.header.Failures[0].message);
                }
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                // A file read or stored only in part must not be committed.
                throw;
            }
            finally
            {
                // The finally runs on every exit, early returns included, so the progress reaches
                // _TotalCount even when ranges are skipped or fail.
                _Count = _Count + 1;
                _Comm.ReportValue(_Count, _TotalCount, _Comm.Data);
            }
        }

        /// <summary>
        /// 从csv文件中读取数据，保存到表中。
        /// </summary>
        private void Save(string aFilePath)
        {
            using (var sr = new StreamReader(aFilePath, Encoding.UTF8))
            using (var reader = new CsvReader(sr))
            {
                reader.Configuration.Delimiter = ",";
                // The first record is taken as the header, so Read sees only data rows, indexed by
                // column position.
                reader.Read();
                reader.ReadHeader();
                DbCommand cmd = _Dal.GetReplaceCommand(_Conn);
                while (reader.Read())
                {
                    if (_Comm.IsCancel || _Comm.IsComplate) return;
                    TModel m;
                    try
                    {
                        m = Read(reader);
                    }
                    catch (Exception ex)
                    {
                        BllLog.Bll.Print.Error("解析csv报告失败", ex);
                        // A row that fails to parse is skipped, but a write failure below is not
                        // caught here and ends the whole run.
                        continue;
                    }
                    _Dal.SetParameter(cmd, m);
                    _Dal.ExecuteNonQuery(cmd);
                }
            }
        }

        /// <summary>
        /// The days between the two dates without rows in the table, as runs of consecutive days
        /// (first day → last day).
        /// </summary>
        private Dictionary<DateTime, DateTime> GetMissing(DateTime aStartTime, DateTime aEndTime)
        {
            HashSet<DateTime> stored = new HashSet<DateTime>();
            List<SqlWhere> wheres = Scope();
            wheres.Add(_Dal.GetWhereBetweenAnd(ESqlConnectionSign.And, _DateColumn, aStartTime, aEndTime));
            // This select reads only the date column, and it runs before the writer lock is taken
            // and outside the transaction.
            DbCommand comm = _Dal.GetSelectCommand(BLLFactory.DBManager.DbCon.GetConn(_DBKey), wheres, null, null, new SqlColumn() { ColumnName = _DateColumn });
            using (DbDataReader reader = _Dal.ExecuteReader(comm))
            {
                while (reader.Read())
                {
                    // A stored value matches a day only if it has no time of day, since the loop
                    // below looks up midnight dates.
                    stored.Add(reader.GetDateTime(0));
                }
            }
            Dictionary<DateTime, DateTime> dicDateTime = new Dictionary<DateTime, DateTime>();
            DateTime? first = null;
            // Each gap of consecutive missing days becomes one entry: first holds while days are
            // missing and resets at a stored day, and the entry's end moves forward each day. For
            // days 1 to 5 with day 3 stored, the result is 1→2 and 4→5.
            for (DateTime date = aStartTime.Date; date <= aEndTime.Date; date = date.AddDays(1))
            {
                if (stored.Contains(date))
                {
                    first = null;
                    continue;
                }
                first = first ?? date;
                dicDateTime[first.Value] = date;
            }
            return dicDateTime;
        }
    }
}
