/*
 * Downloads a query-word report for one account over a date range and replaces the stored summary
 * rows with it. Download(start, end) clamps the range to about the last 90 days and skips the work
 * when rows for the requested range already exist. It then cuts the range into windows of at most
 * 30 days. Download(dictionary) clears the table and, inside one transaction under a writer lock,
 * runs DownloadQueryword for each window. Each window's CSV file is parsed row by row through
 * GetCSVEntity into replace commands on the shared connection. The task controller's cancel flag
 * is checked at every stage, and a cancel ends in a rollback.
 */
namespace Report.Bll.ReportDownload
{
    using Jwsem.shenmaapi;
    using Jwsem.shenmaapi.Model;
    using Pro.Common;
    using Report.BLL.Report;
    using Report.Bll.BLLManager;
    using Report.Bll.Log;
    using Report.DataSqlite;
    using Report.Model;
    using Report.Model.Common;
    using Report.Model.CommEnum;
    using Report.Model.ReportDB;
    using Report.Model.SQL.Enum;
    using Report.Model.SQL.Model;
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.IO;
    using CsvHelper;
    using System.Threading.Tasks;
    /// <summary>
    /// Holds per-run state: the connection and progress counters are set by Download(dictionary)
    /// and read by the methods it calls, so DownloadQueryword, Delete and ReadCsvFile rely on that
    /// call having set them first.
    /// </summary>
    public class SumQuerywordReportManage
    {
        /// <summary>
        /// 任务控制器
        /// </summary>
        private TaskCommand _TaskCommand;
        /// <summary>
        /// 数据库键值
        /// </summary>
        private DBKey _Key;
        /// <summary>
        /// Api认证信息
        /// </summary>
        private Jwsem.shenmaapi.ApiHeader _ApiHeader;
        /// <summary>
        /// 数据库链接
        /// </summary>
        private DbConnection _Conn;
        /// <summary>
        /// 进度最大值
        /// </summary>
        private int _IMaxValue = 0;
        /// <summary>
        /// 进度最当前值
        /// </summary>
        private int _IValue = 0;
        /// <summary>
        /// csv文件分隔符
        /// </summary>
        private string _Delimiter = "";
        /// <summary>
        /// csv文件编码
        /// </summary>
        private System.Text.Encoding _Encoding;
        /// <summary>
        /// 初始化 SumQuerywordReportManage 的新实例
        /// </summary>
        /// <param name="aComm">执行任务控制器</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SumQuerywordReportManage(TaskCommand aComm) 
		{
            // The delimiter set here is handed to CsvHelper in ReadCsvFile as the field separator
            // for every downloaded file.
            _Delimiter = IQXLVP0g3PBE3hL6ig.qR0OZXPDX1oDWrQP8t.SChdJmI5mw(4666);
            _Encoding = System.Text.Encoding.UTF8;
            this._TaskCommand = aComm;
            // The API header is looked up once by the account key. If it comes back null, every
            // DownloadQueryword call returns without a request but still advances progress.
            _ApiHeader = AuthHeaderFactory.GetAuthHeaderByID(aComm.Key.Key);
            // The database key targets the report-client database for the same account key, and it
            // selects the connection, the writer lock and the rows queried and cleared.
            _Key = new DBKey();
            _Key.DBType = EDBType.ReportClient;
            _Key.Key = aComm.Key.Key;
        }
        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="aStartdate">开始时间</param>
        /// <param name="aEnddate">结束时间</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Download(
            DateTime aStartdate, DateTime aEnddate)
        {
            try
            {
                DateTime lEndDate = aEnddate;
                // Today's data is excluded: an end date on today's calendar day is moved back one
                // day, and the comparison uses short date strings so the time of day is ignored.
                if (aEnddate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                {
                    lEndDate = aEnddate.AddDays(-1);
                }
                DateTime lStartDate = aStartdate;
                // The report only reaches back about 90 days. Example: with today T, start T-120
                // and end T-10 give a start of T-89. If the end is also more than 90 days back,
                // nothing is downloaded.
                if ((DateTime.Now.Date - aStartdate.Date).Days > 90)
                {
                    if ((DateTime.Now.Date - lEndDate.Date).Days > 90)
                    {//三个月前的开始时间作最小的结束时间
                        return;
                    }
                    // This value keeps the current time of day, but only its date part is used
                    // later, in the yyyy-MM-dd request dates and the date-only row fields.
                    lStartDate = DateTime.Now.AddDays(-89);
                }
                Dictionary<DateTime, DateTime> lDicdate =
                    new Dictionary<DateTime, DateTime>();
                List<SqlWhere> lWheres = new List<SqlWhere>();
                // The existence check matches rows on the caller's original start and end dates,
                // formatted as yyyy-MM-dd, not on the adjusted ones above; only the ID column is
                // fetched.
                SqlWhere lWhere1 = BLLFactory.SumQueryword.GetWhereEqual(
                    ESqlConnectionSign.And, "RStartDate", aStartdate.ToString("yyyy-MM-dd"));
                lWheres.Add(lWhere1);
                SqlWhere lWhere2 = BLLFactory.SumQueryword.GetWhereEqual(
                    ESqlConnectionSign.And, "REndDate", aEnddate.ToString("yyyy-MM-dd"));
                lWheres.Add(lWhere2);
                var lMSumQueryword = QuerywordReport.BQueryword.GetSumList(
                    _Key, lWheres, null, null,
                    new SqlColumn[] { new SqlColumn() { ColumnName = Report.Model.ReportDB.TableColumn.ESumQueryword.ID } });
                // Any matching row counts as this range already being stored, so nothing is
                // downloaded.
                if (lMSumQueryword != null && lMSumQueryword.Count > 0)
                {
                    return;
                }
                lDicdate[lStartDate] = lEndDate;
                Dictionary<DateTime, DateTime> lDic =
                new Dictionary<DateTime, DateTime>();
                foreach (var lItem in lDicdate)
                {
                    // Ranges more than 30 days apart are cut into 30-day windows. Example: day 0
                    // to day 70 gives [0,29], [30,59], [60,70], and day 0 to day 31 gives [0,29],
                    // [30,31].
                    if ((lItem.Value.Date - lItem.Key.Date).Days > 30)
                    {
                        DateTime time = lItem.Key;
                        while (time < lItem.Value.AddDays(1))
                        {
                            // A window is cut short at the overall end when 29 days past its start
                            // would not fall before it.
                            if (time.AddDays(29) < lItem.Value)
                            {
                                lDic[time] = time.AddDays(29);
                            }
                            else
                            {
                                lDic[time] = lItem.Value;
                            }
                            time = time.AddDays(30);
                        }
                    }
                    else
                    {
                        // A range up to 30 days apart, which is 31 calendar days inclusive, stays
                        // a single window.
                        lDic[lItem.Key] = lItem.Value;
                    }
                }
                if (lDic != null && lDic.Count > 0)
                {
                    Download(lDic);
                }
            }
            catch (Exception ex)
            {
                // Errors while preparing the range are only logged, and the caller gets no
                // exception.
                BllLog.Bll.Print.Error(ex);
            }
        }
        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="aDicDate">日期字典</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Download(Dictionary<DateTime, DateTime> aDicDate)
        {
			// Returns before taking the lock if the task was cancelled or finished, or if there is
			// no window.
			if (_TaskCommand.IsCancel ||
                _TaskCommand.IsComplate)
            {
                return;
            }
            if (aDicDate == null || aDicDate.Count == 0)
            {
                return;
            }
            // The writer lock for this database key is held for the whole clear-and-refill and is
            // released in finally, even on an error or a cancel.
            BLLFactory.DBManager.DBLock.AcquireWriter(_Key);
            DbTransaction lTrans = null;
            try
            {
                // The connection is kept in _Conn because Delete and ReadCsvFile build their
                // commands on it.
                _Conn = BLLFactory.DBManager.DbCon.GetConn(_Key);
                lTrans = _Conn.BeginTransaction();
                //清空
                Delete();
                //设定进度条的最大值
                _IMaxValue = aDicDate.Count;
                // The progress counter goes up once per window in DownloadQueryword's finally
                // block, up to the number of windows.
                _IValue = 0;
                // Windows run one after another, because Parallel.Invoke with a single action
                // returns only after that action ends. An exception from a window arrives wrapped
                // in an AggregateException, which the catch below logs after rolling back.
                foreach (var item in aDicDate)
                {
                    DateTime _StartDate = item.Key;
                    DateTime _EndDate = item.Value;
                    Parallel.Invoke(() => DownloadQueryword(_StartDate, _EndDate));
                }

                // A cancel seen after the loop discards the rows written in this transaction by
                // rolling back instead of committing.
                if (_TaskCommand.IsCancel ||
                   _TaskCommand.IsComplate)
                {
                    lTrans.Rollback();
                    return;
                }
                // A window whose request fails is only logged, so it does not stop this commit; a
                // failure while reading or storing a window's file is passed up and rolls back.
                lTrans.Commit();
            }
            catch (Exception ey)
            {
                // lTrans is still null if getting the connection or starting the transaction
                // failed, hence the null-conditional call.
                lTrans?.Rollback();
                BllLog.Bll.Print.Error(ey);
            }
            finally
            {
                BLLFactory.DBManager.DBLock.ReleaseWriter(_Key);
            }
        }
        /// <summary>
        /// 清空表
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Delete()
        {
            // Runs the delete command built on _Conn with null as its second argument. A failure
            // here is only logged, so the download still goes on.
            try
            {
                var lCmmd = BLLFactory.SumQueryword.GetDeleteCommand(_Conn, null);
                BLLFactory.SumQueryword.ExecuteNonQuery(lCmmd);
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        /// 获得查询词报告并存入数据库
        /// </summary>
        /// <param name="aStartDate"></param>
        /// <param name="aEndDate"></param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void DownloadQueryword(DateTime aStartDate, DateTime aEndDate)
        {
			try
            {
                // Every return in this try still passes through finally, so each call advances
                // progress by one whether it downloads, skips or fails.
                if (_ApiHeader == null)
                {
                    return;
                }
                if (_TaskCommand.IsCancel ||
                    _TaskCommand.IsComplate)
                {
                    return;
                }
                // Asks for the query-word report at group level of detail, with the whole window
                // as one historical period, the promotion range and any search source; the dates
                // are sent as yyyy-MM-dd.
                ReportRequestType lReport = new ReportRequestType();
                lReport.startDate = aStartDate.ToString("yyyy-MM-dd");
                lReport.endDate = aEndDate.ToString("yyyy-MM-dd");
                lReport.idOnly = false;
                lReport.levelOfDetails = (int)ELevelOfDetails.GroupLevel;
                lReport.reportType = (int)EReportType.查询词报告;
                lReport.unitOfTime = (int)EUnitOfTime.历史;
                lReport.statRange = (int)EStatRange.推广;
                lReport.searchQuerySource = (int)EsearchQuerySource.任意;
                BReportHelper lbReportHelper = new BReportHelper();
                var lResultReport = lbReportHelper.DownloadCustom(
                    _TaskCommand, _ApiHeader, lReport);
                // On success the response body is taken as the path of a downloaded CSV file, and
                // a null body stores nothing for this window.
                if (lResultReport.status == Jwsem.shenmaapi.ResultStatus.Success)
                {
                    if (null != lResultReport.body)
                    {
                        ReadCsvFile(lResultReport.body.ToString(), aStartDate, aEndDate);
                    }
                }
                else
                {
                    // Only the first failure entry is logged. If the header or Failures is empty,
                    // this line throws, which the catch below logs and passes on.
                    BllLog.Bll.Print.Error(lResultReport.header.Failures[0].code +
                        "  调用客户报告出错  " + lResultReport.header.Failures[0].message);
                }
                return;
            }
            catch (Exception e)
            {
                BllLog.Bll.Print.Error(e);
                // Rethrowing lets Download(dictionary) roll back the whole transaction.
                throw;
            }
            finally
            {
                // Example: with three windows, progress is reported as 1 of 3, then 2 of 3, then 3
                // of 3.
                _IValue++;
                _TaskCommand.ReportValue(_IValue, _IMaxValue, _TaskCommand.Data);
            }
        }
        /// <summary>
        /// 读取csv文件
        /// </summary>
        /// <param name="aFilePath"></param>
        /// <param name="aStartDate"></param>
        /// <param name="aEndDate"></param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void ReadCsvFile(string aFilePath, DateTime aStartDate, DateTime aEndDate)
        {
			try
            {
                // A cancel here returns without reading, and Download(dictionary) then sees the
                // same flag and rolls back.
                if (_TaskCommand.IsCancel ||
                    _TaskCommand.IsComplate)
                {
                    return;
                }
                using (StreamReader lStream = new StreamReader(aFilePath, _Encoding))
                {
                    using (CsvReader lCsvReader = new CsvReader(lStream))
                    {
                        #region csv设定
                        if (_TaskCommand.IsCancel ||
                            _TaskCommand.IsComplate)
                        {
                            return;
                        }
                        // Returning false tells CsvHelper not to rethrow a reading error, so a bad
                        // row is logged by CsvExceptionHandler and reading continues.
                        lCsvReader.Configuration.ReadingExceptionOccurred = ex => { CsvExceptionHandler(ex, lCsvReader); return false; };
                        //分隔符
                        lCsvReader.Configuration.Delimiter = _Delimiter;
                        //读取表头
                        lCsvReader.Read();
                        // The first row is read and taken as the header. It is only checked for
                        // being present, because fields are later read by position.
                        lCsvReader.ReadHeader();
                        var lHeadStrs = lCsvReader.Context.HeaderRecord;
                        // An empty header returns without an exception, so this window adds no
                        // rows and the transaction can still commit.
                        if (lHeadStrs == null || lHeadStrs.Length == 0)
                        {
                            BllLog.Bll.Print.Error("读取csv文件标题出错,请检查文件是否为空或编码为UTF8");
                            return;
                        }
                        DbCommand lCmmd = null;
                        // One replace command is built once and reused for every row, with only
                        // its parameters set again for each row.
                        lCmmd = BLLFactory.SumQueryword.GetReplaceCommand(_Conn);
                        #endregion
                        #region 保存数据
                        while (lCsvReader.Read())
                        {
                            if (_TaskCommand.IsCancel ||
                                _TaskCommand.IsComplate)
                            {
                                return;
                            }
                            // A row that fails to convert comes back null and is skipped, while
                            // the rest of the file is still stored.
                            MSumQueryword lMSumQueryword = GetCSVEntity(lCsvReader, aStartDate, aEndDate);
                            if (lMSumQueryword != null)
                            {
                                BLLFactory.SumQueryword.SetParameter(
                                    lCmmd, lMSumQueryword);
                                BLLFactory.SumQueryword.ExecuteNonQuery(lCmmd);
                            }
                        }
                        #endregion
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
        /// 获得Csv实体
        /// </summary>
        /// <param name="aCsvReader"></param>
        /// <param name="aStartDate"></param>
        /// <param name="aEndDate"></param>
        /// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		MSumQueryword GetCSVEntity(CsvReader aCsvReader,
            DateTime aStartDate, DateTime aEndDate)
        {
            try
            {
                MSumQueryword lModel = new MSumQueryword();
                // The window dates are stored without their time of day, so every row of a window
                // carries the same date pair.
                lModel.RStartDate = new DateTime(
                    aStartDate.Year, aStartDate.Month, aStartDate.Day);
                lModel.REndDate = new DateTime(
                    aEndDate.Year, aEndDate.Month, aEndDate.Day);
                // Columns are taken by zero-based position: 1 to 11 for account, plan, group,
                // idea, keyword and query word, and 13 to 15 for impressions, clicks and cost;
                // columns 0 and 12 are not read.
                lModel.AccountID = aCsvReader.GetField<long>(1);
                lModel.AccountName = aCsvReader.GetField<string>(2);
                lModel.PlanID = aCsvReader.GetField<long>(3);
                lModel.PlanName = aCsvReader.GetField<string>(4);
                lModel.GroupID = aCsvReader.GetField<long>(5);
                lModel.GroupName = aCsvReader.GetField<string>(6);
                lModel.IdeaID = aCsvReader.GetField<long>(7);
                lModel.IdeaName = aCsvReader.GetField<string>(8);
                lModel.KeywordID = aCsvReader.GetField<long>(9);
                lModel.Keyword = aCsvReader.GetField<string>(10);
                lModel.Queryword = aCsvReader.GetField<string>(11);
                lModel.RImpression = aCsvReader.GetField<long>(13);
                lModel.RClick = aCsvReader.GetField<long>(14);
                lModel.RCost = aCsvReader.GetField<double>(15);

                // CTR is clicks over impressions, scaled by MyTools.CtrMultiples and truncated to
                // a long. Example: 5 clicks out of 200 impressions gives 0.025 times that factor.
                if (lModel.RClick == 0 || lModel.RImpression == 0)
                {
                    lModel.RCtr = 0;
                }
                else 
                {
                    lModel.RCtr = (long)(((double)lModel.RClick / lModel.RImpression) * MyTools.CtrMultiples);

                }
                // CPC is cost per click, kept as a double. Example: a cost of 12.5 over 5 clicks
                // gives 2.5, and zero clicks or zero cost gives 0.
                if (lModel.RClick == 0 || lModel.RCost == 0)
                {
                    lModel.RCpc = 0;
                }
                else 
                {
                    lModel.RCpc = (lModel.RCost / lModel.RClick);
                }
                return lModel;
            }
            catch (Exception ex)
            {
                // Any conversion error, such as a missing column or a non-numeric value, is logged
                // and yields null.
                BllLog.Bll.Print.Error("创意实体解读出错尝试", ex);
                return null;
            }
        }
        /// <summary>
        /// csv出错时的处理方法
        /// </summary>
        /// <param name="aEx"></param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void CsvExceptionHandler(Exception aEx, IReader aReader)
        {
            // Only logs the error; whether reading goes on is decided by the false that the lambda
            // in ReadCsvFile returns.
            BllLog.Bll.Print.Error(aEx);
        }
    }
}
