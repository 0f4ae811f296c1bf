/*
 * Downloads the invalid-click report for one account from the shenmaapi report service and stores
 * it in that account's report database. The date-pair Download works out which days are missing,
 * and always refetches today. The dictionary Download then takes a writer lock, opens the
 * connection and a transaction, and clears rows for one date. It calls DownloadInvalidRpt once per
 * range. DownloadInvalidRpt requests a report, treats the response body as a path to a delimited
 * file, and passes it to a reader that either writes each line or, when the range starts today,
 * collapses all lines into one total row. The connection and the progress counters live in fields
 * set by the dictionary Download, so the delete and reader helpers only work after it has opened
 * the connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Report.Model.Common;
using System.Data.Common;
using System.IO;
using Jwsem.shenmaapi;
using Jwsem.shenmaapi.Model;
using CsvHelper;
using Report.Model.SQL.Model;
using System.Threading.Tasks;
using Report.Model.SQL.Enum;
using Pro.Common;
using Report.Bll.Log;
using Report.Bll.BLLManager;
using Report.Bll.ReportDB;
using Report.BLL.Report;
using Report.Model;
using Report.Model.ReportDB;

namespace Report.Bll.ReportDownload
{
    /// <summary>
    /// 无效点击下载报表
    /// </summary>
    public class InvalidRptManage
    {
        /// <summary>
        /// 任务管理
        /// </summary>
        TaskCommand MyTaskCommand;

        /// <summary>
        /// 数据库连接
        /// </summary>
        DBKey _DBKey;

        /// <summary>
        /// ApiHeader管理
        /// </summary>
        ApiHeader MyApiHeader;

        /// <summary>
        /// 数据库连接
        /// </summary>
        DbConnection _DbConnection;

        /// <summary>
        /// 下载总数量
        /// </summary>
        int rowCount = 0;

        /// <summary>
        /// 已下载总数量
        /// </summary>
        int index = 0;

        /// <summary>
        /// 分隔符
        /// </summary>
        string _delimiter = "^mjE1zcIiil+\\H0ds=";

        /// <summary>
        /// 编码格式
        /// </summary>
        Encoding _Encoding = Encoding.UTF8;

        #region 构造函数

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="aComm">任务管理</param>
        public InvalidRptManage(TaskCommand aComm)
        {
            // The task command is kept for its cancel and complete flags, its progress callback,
            // and as an argument to the report download.
            MyTaskCommand = aComm;

            // The API header and the DBKey both come from aComm.Key.Key, so one instance serves
            // one account; a null header makes every range download return at once, though
            // progress still advances.
            MyApiHeader = BLLManager.AuthHeaderFactory.GetAuthHeaderByID(aComm.Key.Key);
            _DBKey = new DBKey();
            // DBType selects the invalid-click report store; the same DBKey is used for the lock,
            // the connection and the gap query.
            _DBKey.DBType = Model.CommEnum.EDBType.InvalidClickRpt;
            _DBKey.Key = aComm.Key.Key;
        }

        #endregion

        #region 数据下载

        /// <summary>
        /// 按天下载 依据缺失数据段
        /// </summary>
        public void Download(DateTime aStartdate, DateTime aEnddate)
        {
            try
            {
                //最后一天 不处理
                DateTime dateNow = DateTime.Now;
                // When the end date is not today, the whole range goes through the gap check and
                // only days with no stored rows are fetched. Example: 1st to 5th with rows on the
                // 2nd and 3rd gives {1st:1st, 4th:5th}.
                if (aEnddate.Date!=dateNow.Date)
                {
                    Dictionary<DateTime, DateTime> _DateRes = GetMissingDateRange(_DBKey, aStartdate,
                        aEnddate, 0);
                    // A null result means the gap check failed and was logged, so nothing is
                    // downloaded.
                    if (_DateRes != null && _DateRes.Count > 0)
                    {
                        Download(_DateRes);
                    }

                    return;
                }


                // When the range starts today it is sent as one pair without checking the
                // database, so today's figures are always fetched again even when rows exist.
                if (aStartdate.Date == dateNow.Date)
                {
                    Dictionary<DateTime, DateTime> _DateRes_Last = new Dictionary<DateTime, DateTime>();
                    _DateRes_Last[aStartdate] = aEnddate;
                    Download(_DateRes_Last);
                    return;
                }
                else
                {
                    // Otherwise the gap check stops at yesterday; ?? keeps a dictionary to add to
                    // if it failed, and today is then added as its own one-day range that is
                    // always refetched.
                    Dictionary<DateTime, DateTime> _DateRes = GetMissingDateRange(_DBKey, aStartdate,
                        aEnddate.AddDays(-1), 0) ?? new Dictionary<DateTime, DateTime>();
                    _DateRes[aEnddate] = aEnddate;
                    Download(_DateRes);
                }

            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        /// 按日期段下载 下载缺失的日期段
        /// </summary>
        public void Download(Dictionary<DateTime, DateTime> aDicDate)
        {
            if (MyTaskCommand.IsCancel || MyTaskCommand.IsComplate)
            {
                return;
            }

            // An empty dictionary returns before the lock is taken, so no delete or summary update
            // happens.
            if (aDicDate == null || aDicDate.Count == 0)
            {
                return;
            }

            //锁
            BLLFactory.DBManager.DBLock.AcquireWriter(_DBKey);

            // Declared outside try so the catch can roll back; it stays null if getting the
            // connection fails, which is why the catch uses the null-conditional call.
            DbTransaction _DbTransaction = null;

            try
            {
                //获得数据连接
                _DbConnection = BLLFactory.DBManager.DbCon.GetConn(_DBKey);

                _DbTransaction = _DbConnection.BeginTransaction();

                //删除缺失时间段
                DeleteMissDate();

                // The progress total is the number of ranges. Each finished range adds 1 to index,
                // so two ranges report 2 of 2.
                rowCount = aDicDate.Count;
                index = 0;

                foreach (KeyValuePair<DateTime, DateTime> _DateKv in aDicDate)
                {
                    DateTime _StartDate = _DateKv.Key;
                    DateTime _EndDate = _DateKv.Value;

                    // Parallel.Invoke with one action blocks until that action ends, so ranges
                    // still run one after another on the shared connection; an exception rethrown
                    // by DownloadInvalidRpt arrives wrapped in AggregateException and reaches the
                    // catch below, which rolls back.
                    Parallel.Invoke(() =>
                    {
                        DownloadInvalidRpt(_StartDate, _EndDate);
                    });
                }

                //更新汇总表
                MReportDay _Mode = new MReportDay();
                // The summary row always carries today's date and DeviceType 1, whatever ranges
                // were downloaded.
                _Mode.RDateTime = DateTime.Now.Date;
                _Mode.DeviceType = 1;
                BReportDay.Replace(_DBKey, new List<MReportDay>() { _Mode });

                // A cancel seen after the loop discards the delete and any rows written, since the
                // helpers return early on cancel without signalling it.
                if (MyTaskCommand.IsCancel || MyTaskCommand.IsComplate)
                {
                    _DbTransaction.Rollback();
                    return;
                }

                _DbTransaction.Commit();
            }
            catch (Exception ex)
            {
                _DbTransaction?.Rollback();
                BllLog.Bll.Print.Error(ex);
            }
            finally
            {
                // Released in finally so an exception or the cancel return above cannot leave the
                // writer lock held for this key.
                BLLFactory.DBManager.DBLock.ReleaseWriter(_DBKey);
            }
        }

        /// <summary>
        /// 删除全部缺失时间段
        /// </summary>
        private void DeleteAllMissDate()
        {
            try
            {
                // Unlike DeleteMissDate, the command is built with a null condition list; it runs
                // on the connection that the dictionary Download opens.
                DbCommand _DbCommand = BLLFactory.InvalidClick.GetDeleteCommand(_DbConnection, null);

                BLLFactory.InvalidClick.ExecuteNonQuery(_DbCommand);
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        /// 删除当天 缺失时间段
        /// </summary>
        private void DeleteMissDate()
        {
            try
            {
                List<SqlWhere> _List = new List<SqlWhere>();
                // Only rows whose RDate equals this converted value are deleted. A failure here
                // is logged and the download still goes on.
                SqlWhere _SqlWhere = BLLFactory.InvalidClick.GetWhereEqual(ESqlConnectionSign.And, "RDate", MyConvert.ToDateTime("oaxb$sF(/Uu29{/(s{E3X5B-a/24ji,o'o3BX*g", ""));
                _List.Add(_SqlWhere);

                // The delete runs on the connection Download has just opened, before any report
                // rows for the ranges are written.
                DbCommand _DbCommand = BLLFactory.InvalidClick.GetDeleteCommand(_DbConnection, _List);

                BLLFactory.InvalidClick.ExecuteNonQuery(_DbCommand);

            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        /// 下载无效点击报表
        /// </summary>
        /// <param name="aStartDate"></param>
        /// <param name="aEndDate"></param>
        public void DownloadInvalidRpt(DateTime aStartDate, DateTime aEndDate)
        {
            try
            {
                if (MyApiHeader == null)
                {
                    return;
                }

                if (MyTaskCommand.IsCancel || MyTaskCommand.IsComplate)
                {
                    return;
                }


                ReportRequestType _ReportRequest = new ReportRequestType();
                // Dates are sent as yyyy-MM-dd, as in every other request.
                _ReportRequest.startDate = aStartDate.ToString("yyyy-MM-dd");
                _ReportRequest.endDate = aEndDate.ToString("yyyy-MM-dd");
                // The remaining request fields are fixed values passed straight to the API; only
                // the two dates vary per range.
                _ReportRequest.idOnly = true;
                _ReportRequest.levelOfDetails = 2;
                _ReportRequest.reportType = 24;
                _ReportRequest.unitOfTime = 5;
                _ReportRequest.statRange = 2;

                BReportHelper _BReport = new BReportHelper();
                ApiResult<object> _Result = _BReport.DownloadCustom(MyTaskCommand, MyApiHeader, _ReportRequest);

                // A successful call with a null body writes nothing but still counts as a finished
                // range in the finally block.
                if (_Result.status == Jwsem.shenmaapi.ResultStatus.Success)
                {
                    if (_Result.body != null)
                    {
                        // The body's text is used as a file path. The test compares short date
                        // strings, so a range starting today goes to the aggregating reader even
                        // if it ends later; every other range stores one row per file line.
                        if (aStartDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                        {
                            DownloadInvalidNowDay(_Result.body.ToString());
                        }
                        else
                        {
                            DownloadInvalidMon(_Result.body.ToString());
                        }
                    }
                }
                else
                {
                    // Only the first reported failure is logged, with its code and message around
                    // a fixed text.
                    BllLog.Bll.Print.Error(_Result.header.Failures[0].code + "djavaWRnJw,HH'bdkUd4y_,GwW}u_:-rO7M+,qbb*wryb" + _Result.header.Failures[0].message);
                }
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                // Rethrowing lets the caller's catch roll back the transaction.
                throw;
            }
            finally
            {
                // The finally runs on early returns too, so a missing header or a cancel still
                // moves progress forward; when no range throws, the last one reports index equal
                // to rowCount.
                index++;
                MyTaskCommand.ReportValue(index, rowCount, MyTaskCommand.Data);
            }
        }

        /// <summary>
        /// 下载无效点击报表(月)
        /// </summary>
        /// <param name="aFilePath"></param>
        private void DownloadInvalidMon(string aFilePath)
        {
            try
            {
                if (MyTaskCommand.IsCancel || MyTaskCommand.IsComplate)
                {
                    return;
                }

                // aFilePath is the response body from DownloadCustom, opened as a UTF-8 text file.
                using (StreamReader _StreamReade = new StreamReader(aFilePath, _Encoding))
                {
                    using (CsvReader _CsvReader = new CsvReader(_StreamReade))
                    {
                        if (MyTaskCommand.IsCancel || MyTaskCommand.IsComplate)
                        {
                            return;
                        }

                        // Returning false after logging tells CsvHelper not to throw on a bad
                        // record, so reading continues past it.
                        _CsvReader.Configuration.ReadingExceptionOccurred = ex =>
                        {
                            BllLog.Bll.Print.Error(ex); return false;
                        };
                        _CsvReader.Configuration.Delimiter = _delimiter;
                        // The first Read loads the first record and ReadHeader takes it as the
                        // header, so data starts on the next Read.
                        _CsvReader.Read();
                        _CsvReader.ReadHeader();

                        string[] _Header = _CsvReader.Context.HeaderRecord;
                        if (_Header == null || _Header.Length == 0)
                        {
                            BllLog.Bll.Print.Error("c8@BdA/dxdo.x\\Fz&jO)`7CX`8'.7l7eLr/avcj#kzJg].JPT");
                            return;
                        }

                        // One replace command is built per file and reused: each line sets its
                        // parameters and executes it, so each valid line becomes one replaced row.
                        DbCommand _DbCommand = BLLFactory.InvalidClick.GetReplaceCommand(_DbConnection);

                        while (_CsvReader.Read())
                        {
                            // Returning here leaves rows already written; Download then sees the
                            // cancel and rolls them back.
                            if (MyTaskCommand.IsCancel || MyTaskCommand.IsComplate)
                            {
                                return;
                            }

                            // A line that fails to parse yields null and is skipped, so one bad
                            // line does not stop the file.
                            MInvalidClick _Model = GetModel(_CsvReader);

                            if (_Model != null)
                            {
                                //设置参数
                                BLLFactory.InvalidClick.SetParameter(_DbCommand, _Model);
                                //执行更新或者替换
                                BLLFactory.InvalidClick.ExecuteNonQuery(_DbCommand);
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
        /// 下载无效点击报表(今天)
        /// </summary>
        /// <param name="aFilePath"></param>
        private void DownloadInvalidNowDay(string aFilePath)
        {
            try
            {
                if (MyTaskCommand.IsCancel || MyTaskCommand.IsComplate)
                {
                    return;
                }

                using (StreamReader _StreamReade = new StreamReader(aFilePath, _Encoding))
                {
                    using (CsvReader _CsvReader = new CsvReader(_StreamReade))
                    {
                        if (MyTaskCommand.IsCancel || MyTaskCommand.IsComplate)
                        {
                            return;
                        }

                        _CsvReader.Configuration.ReadingExceptionOccurred = ex =>
                        {
                            BllLog.Bll.Print.Error(ex); return false;
                        };
                        _CsvReader.Configuration.Delimiter = _delimiter;
                        // Same header handling as the per-line reader: the first record is taken
                        // as the header.
                        _CsvReader.Read();
                        _CsvReader.ReadHeader();

                        string[] _Header = _CsvReader.Context.HeaderRecord;
                        if (_Header == null || _Header.Length == 0)
                        {
                            BllLog.Bll.Print.Error("@@2310'097}71212 2'1.,-1,'&&&1'{{25}l32`0--2(^%!#!7`&dFLPTb");
                            return;
                        }

                        DbCommand _DbCommand = BLLFactory.InvalidClick.GetReplaceCommand(_DbConnection);

                        // All lines are held in memory because only their total is stored.
                        List<MInvalidClick> _Models = new List<MInvalidClick>();

                        while (_CsvReader.Read())
                        {
                            if (MyTaskCommand.IsCancel || MyTaskCommand.IsComplate)
                            {
                                return;
                            }

                            MInvalidClick _Model = GetModel(_CsvReader);

                            if (_Model != null)
                            {
                                _Models.Add(_Model);
                            }
                        }

                        if (_Models != null && _Models.Count > 0)
                        {
                            MInvalidClick _ModelAll = new MInvalidClick();
                            // The total takes RDate and its other fields from the first line via
                            // Copy; only Clicks, InvalidClicks and InvalidCost are summed over all
                            // lines.
                            _ModelAll.Copy(_Models[0]);

                            long Clicks = _Models.Select(a => a.Clicks).Sum();
                            double InvalidCost = _Models.Select(a => a.InvalidCost).Sum();
                            long InvalidClicks = _Models.Select(a => a.InvalidClicks).Sum();

                            _ModelAll.InvalidCost = InvalidCost;
                            _ModelAll.InvalidClicks = InvalidClicks;
                            _ModelAll.Clicks = Clicks;

                            // Zero clicks would divide by zero, so the rate is set to 0 then; zero
                            // invalid clicks gives 0 either way.
                            if (_ModelAll.InvalidClicks == 0 || _ModelAll.Clicks == 0)
                            {
                                _ModelAll.InvalidCtr = 0;
                            }
                            else
                            {
                                // The rate is invalid clicks over clicks, scaled by
                                // MyTools.CtrMultiples and truncated by the cast. Example: 5
                                // invalid of 200 clicks gives 0.025 times CtrMultiples, with any
                                // fraction dropped.
                                _ModelAll.InvalidCtr = (long)((((double)_ModelAll.InvalidClicks / _ModelAll.Clicks) * MyTools.CtrMultiples));
                            }

                            BLLFactory.InvalidClick.SetParameter(_DbCommand, _ModelAll);
                            BLLFactory.InvalidClick.ExecuteNonQuery(_DbCommand);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the per-line reader, errors here are logged and not rethrown, so Download
                // can still commit.
                BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        /// 读取一行数据
        /// </summary>
        /// <param name="aCsvReader"></param>
        /// <returns></returns>
        private MInvalidClick GetModel(CsvReader aCsvReader)
        {
            try
            {
                // Columns are read by position: date text, total clicks, invalid clicks, invalid
                // cost; the file must keep this order.
                string RDate = aCsvReader.GetField<string>(0); //日期
                long Clicks = aCsvReader.GetField<long>(1); //总点击次数
                long InvalidClicks = aCsvReader.GetField<long>(2); //无效点击次数
                double InvalidCost = aCsvReader.GetField<double>(3); //无效花费

                // RDate is converted through MyConvert.ToDateTime with an empty second argument;
                // the rate field is left unset for per-line rows.
                MInvalidClick _Mode = new MInvalidClick()
                {
                    RDate = MyConvert.ToDateTime(RDate, ""),
                    Clicks = Clicks,
                    InvalidClicks = InvalidClicks,
                    InvalidCost = InvalidCost,
                };
                return _Mode;
            }
            catch (Exception ex)
            {
                // Any field that cannot be converted lands here; null tells both readers to skip
                // the line.
                BllLog.Bll.Print.Error("CW~?B5dm-oriz&sll|3^(KCH8C7C9H8H9C7{b}mk5k{wt#iBdbb", ex);
                return null;
            }
        }

        /// <summary>
        /// 报错
        /// </summary>
        /// <param name="exception"></param>
        /// <param name="context"></param>
        private void OnReadingException(Exception exception, IReader context)
        {
            // Logs the exception only; the readers above set their own inline handler instead of
            // this method.
            BllLog.Bll.Print.Error(exception);
        }

        /// <summary>
        /// 获取缺失的日期段（从开始日期到结束日期）
        /// 只有当前日期 或者开始日期到结束日期当天没有数据时 或者指定时间段内没数据 计算缺失的日期段
        /// </summary>
        private Dictionary<DateTime, DateTime> GetMissingDateRange(DBKey aDBKey, DateTime aStartDate,
            DateTime aEndDate, int aDays)
        {
            try
            {
                Dictionary<DateTime, DateTime> _DicRes = new Dictionary<DateTime, DateTime>();

                //用于保存所有缺失的日期段（以列表形式）
                List<DateTime> missingDateRanges = new List<DateTime>();

                // Times of day are dropped so days compare as whole dates; the loop below runs
                // from firstDate to lastDate inclusive.
                DateTime startDay = aStartDate.Date;
                DateTime firstDate = new DateTime(startDay.Year, startDay.Month, startDay.Day);
                DateTime endDay = aEndDate.Date;
                DateTime lastDate = new DateTime(endDay.Year, endDay.Month, endDay.Day);


                DateTime refetchAfter = firstDate;

                // With aDays 0, refetchAfter stays at the start date and every day is checked against the
                // database. With aDays N, days after today minus N count as missing even when rows
                // exist.
                if (aDays != 0)
                {
                    // Example: with aDays 3 on the 10th, refetchAfter is the 7th, so the 8th
                    // onward counts as missing if it lies in the range.
                    refetchAfter = DateTime.Now.Date.AddDays(-aDays).Date;
                    refetchAfter = new DateTime(refetchAfter.Year, refetchAfter.Month, refetchAfter.Day);
                }

                Dictionary<DateTime, DateTime> _SDic = new Dictionary<DateTime, DateTime>();
                Dictionary<DateTime, DateTime> _EDic = new Dictionary<DateTime, DateTime>();

                List<SqlWhere> _lWhere = new List<SqlWhere>();
                // The query uses the raw start and end values, not the day-truncated ones, and
                // asks only for the RDate column.
                SqlWhere _Where = BLLFactory.InvalidClick.GetWhereBetweenAnd(ESqlConnectionSign.And,
                    "RDate", aStartDate, aEndDate);

                _lWhere.Add(_Where);

                //获取每一个天
                List<MInvalidClick> _Models = Report.Bll.InvalidClickReport.BInvalidClick.GetList(aDBKey, _lWhere, null, null,
                    new SqlColumn() { ColumnName = "RDate" });

                if (_Models != null && _Models.Count > 0)
                {
                    foreach (MInvalidClick item in _Models)
                    {
                        // _EDic acts as a set of dates that already have rows; duplicate dates
                        // collapse onto one key.
                        _EDic[item.RDate] = item.RDate;
                    }
                }

                //正序遍历每一天
                for (DateTime day = firstDate; day <= lastDate; day = day.AddDays(1))
                {
                    //开始时间
                    DateTime startDate;

                    //是否存在指定日期段中某天
                    if (!_SDic.TryGetValue(day.Date, out startDate))
                    {
                        if (aDays != 0 && day > refetchAfter)
                        {
                            missingDateRanges.Add(day);
                        }
                        else
                        {
                            // A day is missing when no stored RDate equals that day.
                            if (!_EDic.TryGetValue(day.Date, out startDate))
                            {
                                missingDateRanges.Add(day);
                            }
                        }
                    }
                }

                _DicRes.Clear();

                if (missingDateRanges.Count > 0)
                {
                    //将列表的值 组成一个 时间段
                    DateTime currentStart = missingDateRanges[0];
                    // Consecutive missing days are merged into start-to-end pairs. Example:
                    // missing 1st, 2nd, 3rd and 5th gives {1st:3rd, 5th:5th}.
                    DateTime currentEnd = missingDateRanges[0];

                    for (int i = 1; i < missingDateRanges.Count; i++)
                    {
                        // 正序
                        DateTime nextDate = missingDateRanges[i];

                        // The list is ascending with one entry per day, so a gap of 1 means the
                        // next day and anything larger starts a new range.
                        if ((nextDate - currentEnd).Days <= 1)
                        {
                            currentEnd = missingDateRanges[i];
                        }
                        else
                        {
                            // The finished range is stored keyed by its start; starts strictly
                            // increase, so no key is overwritten.
                            _DicRes[currentStart] = currentEnd;
                            currentStart = nextDate;
                            currentEnd = nextDate;
                        }
                    }

                    // 添加最后一个缺失的日期段
                    if (currentEnd >= currentStart)
                    {
                        // The last open range is stored only here, after the loop.
                        _DicRes[currentStart] = currentEnd;
                    }
                }

                //返回 开始：结束 时间
                return _DicRes;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                // On any error null is returned, which the date-pair Download treats as no ranges
                // or replaces with an empty dictionary.
                return null;
            }
        }

        #endregion









    }
}
