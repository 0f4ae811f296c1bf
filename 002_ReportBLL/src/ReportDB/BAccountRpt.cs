/*
 * Reads and writes the account daily report table through one shared data-access object, and
 * builds report lists and spending summaries from it. Most methods follow the same path: GetConn
 * turns a DBKey into a connection, Dal builds the command and runs it, and ReaderToModel maps each
 * row onto an MAccountRpt. List views wrap each row in a VAccountRpt that adds the account name
 * and a date text, and they branch on whether the filter covers a single day or several. The PC,
 * mobile and all-report readers use CheckIfNeedReport to build the set of days to return, read the
 * stored rows for those days, and append a date-only row for each day with no stored row. Nearly
 * every method catches its own exceptions, logs them and returns null, -1 or a partial result, so
 * callers must check return values; the DBKey overload of GetDataReader is the one that rethrows.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Runtime.CompilerServices;

using Report.Model;
using Report.Model.CommEnum;
using Report.Model.Log;
using Report.Model.SQL.Model;
using Report.Model.SQL.Enum;
using Report.Model.ReportDB;
using Report.Model.Common;

using Report.DataInterface;
using Report.DataInterface.ReportDB.Basic;
using Report.DataInterface.Basic;

using Report.Bll.BLLManager;
using Report.Bll.Log;

using Jwsem.shenmaapi.Utility;
using Jwsem.shenmaapi;
using Jwsem.shenmaapi.Model;
using Jwsem.shenmaapi.Api;
using Jwsem.shenmaapi.Protocol.Api;
using Report.BLL.Report;
using Pro.Common;

namespace Report.Bll.ReportDB
{
    /// <summary>
    /// AccountRpt表
    /// Bll层:提供对象数据操作,对Dal层的关联
    /// </summary>
    public class BAccountRpt
    {

        /// <summary>
        /// Static and set once, when the class is first used, from BLLFactory.AccountRpt. Every
        /// method builds, binds and executes its commands through this one instance.
        /// </summary>
        private static IAccountRpt Dal = BLLFactory.AccountRpt;

        #region 实体基本方法


        /// <summary>
        /// 获得列表模式下的数据
        /// </summary>
        /// <param name="aKey">key</param>
        /// <param name="IDs">要获得数据的关键字</param>
        /// <param name="fileFilter">查找的报告文件信息</param>
        /// <param name="aColumns">返回的字段信息</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]//防止内部实现被换成目标代码 
        public static List<object> GridLoadData(DBKey aKey, List<long> aUUIDs, BaseReportFileFilter aRecordReportFilter, SqlColumn[] aColumns)
        {
            // Created before the try block so it can be returned from the catch as well. An empty
            // result can therefore mean no IDs, no rows, or a failure that was logged.
            List<object> list = new List<object>();
            try
            {
                // A null or empty ID list returns an empty list at once, and no connection is
                // opened.
                if (aUUIDs == null || aUUIDs.Count == 0)
                {
                    return list;
                }
                // Maps each requested ID to its position in aUUIDs. If an ID appears twice, the
                // later position wins: for [7, 3, 7], 7 maps to 2 and 3 maps to 1.
                ConcurrentDictionary<long, int> dicpost = new ConcurrentDictionary<long, int>();
                for (int i = 0; i < aUUIDs.Count; i++)
                {
                    dicpost[aUUIDs[i]] = i;
                }
                List<VAccountRpt> tmp = new List<VAccountRpt>();
                // GetListData returns null on failure. The check below treats that the same as no
                // rows.
                tmp = BAccountRpt.GetListData(aKey, aRecordReportFilter, aUUIDs, aColumns);
                if (tmp != null && tmp.Count > 0)
                {
                    //根据物料Id排序并赋值
                    tmp.Sort((xm, ym) =>
                    {
                        // -1 is the position given to a row whose ID is not in dicpost, so such
                        // rows sort ahead of every requested ID. With 7→0 and 3→1, rows with IDs
                        // 3, 9 and 7 come out as 9, 7, 3. List.Sort is not stable, so rows that
                        // share a position may come out in any order.
                        int topX = -1;
                        int x = topX;
                        int y = topX;
                        // topX is reused only as the out target. x and y keep -1 unless the lookup
                        // succeeds.
                        if (dicpost.TryGetValue(xm.ID, out topX)) x = topX;
                        if (dicpost.TryGetValue(ym.ID, out topX)) y = topX;
                        if (x > y) return 1;
                        if (x < y) return -1;
                        return 0;
                    });
                    // Each row is copied into a List<object>, which is the type the grid caller
                    // receives.
                    foreach (VAccountRpt tmpmodel in tmp)
                    {
                        list.Add(tmpmodel);
                    }
                }
            }
            catch (Exception ex)
            {
                // Anything added to list before the exception is still returned after it is
                // logged.
                MyLog.Log.Print.Error(ex);
            }
            return list;
        }
        /// <summary>
        /// 通过Sql组合得到查询索引命令对象（多天非多维度报表使用）
        /// </summary>
        /// <param name="aWheres">Where查询条件集</param>
        /// <param name="aSorts">排序条件集</param>
        /// <param name="aColumn">是否要查询索引</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]//防止内部实现被换成目标代码
        public static DbCommand GridSelectIndexCommand(DBKey aKey, BaseReportFileFilter fileFilter, List<SqlWhere> aWheres, List<SqlSort> aSorts, SqlColumn aIndexColumn)
        {
            // Builds an ID-plus-index-column query from the filter's date range. It returns null
            // if building the command throws, so callers must check for null before executing it.
            try
            {
                //得到返回集
                //声明连接
                DbConnection conn = GetConn(aKey);

                // Both branches below assign it. Null is returned only through the catch.
                DbCommand oCommand = null;
                //非单天，多天数据
                if (!fileFilter.IsSingleDay)
                {
                    // Multi-day ranges use the aggregate query, and a single day uses the per-day
                    // query. Each row's ID comes first, then the index column. The returned command
                    // is not executed here; the caller runs it.
                    oCommand = Dal.GetSelectAllCommand(conn, fileFilter.StartDate, fileFilter.EndDate, aWheres, aSorts, null, new SqlColumn { ColumnName = "ID", TableName = aIndexColumn.TableName }, aIndexColumn);
                }
                else
                {
                    //通过sql组合得到Select命令对象
                    oCommand = Dal.GetSelectSingleCommand(conn, fileFilter.StartDate, fileFilter.EndDate, null, aWheres, aSorts, null, new SqlColumn { ColumnName = "ID", TableName = aIndexColumn.TableName }, aIndexColumn);
                }
                // The connection from GetConn is attached to the command and left for the caller's
                // execution.
                return oCommand;
            }
            catch (Exception ex)
            {
                // Logged through MyLog, not BllLog as in GetList and the write methods.
                MyLog.Log.Print.Error(ex);
                return null;
            }
        }
        /// <summary>
        /// 得到列表(同表格两个使用同一sql语句)
        /// </summary>
        /// <param name="aKey">key</param>
        /// <param name="aWheres">Where查询条件集</param>
        /// <param name="aSorts">排序条件集</param>
        /// <param name="aColumns">选择列集合</param>
        /// <returns>如果返回null则为异常,反之则是没有记录</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]//防止内部实现被换成目标代码
        public static List<MAccountRpt> GetList(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            // Reads the plain table without a date-range filter. It returns an empty list when no
            // rows match and null on any exception.
            try
            {
                //实例化列表
                List<MAccountRpt> list = new List<MAccountRpt>();
                //得到返回集
                //声明连接
                DbConnection conn = GetConn(aKey);

                //通过sql组合得到Select命令对象
                DbCommand _Comm = Dal.GetSelectCommand(conn, aWheres, aSorts, aGroups, aColumns);
                //声明读取的大结果集
                using (DbDataReader reader = Dal.ExecuteReader(_Comm))
                {
                    //判断返回记录集是否为空
                    if (reader != null)
                    {
                        //如果大结果集有值则循环读取数据
                        while (reader.Read())
                        {
                            // aColumns is passed through, so only the selected columns are mapped.
                            // With no columns, ReaderToModel expects all eight standard columns in
                            // the result.
                            MAccountRpt model = new MAccountRpt();
                            ReaderToModel(reader, model, aColumns);
                            list.Add(model);
                        }
                    }
                }
                // Every row has been read and the reader disposed before the list is returned.
                return list;
            }
            catch (Exception ex)
            {
                // Any failure in building, executing or reading returns null rather than the rows
                // read so far.
                BllLog.Bll.Print.Error(ex);
                return null;
            }

        }
        /// <summary>
        /// 多天多维度查询（同表格两个使用同一sql语句）
        /// </summary>
        /// <param name="aKey">key</param>
        /// <param name="fileFilter">查找的报告文件信息</param>
        /// <param name="aWheres">Where查询条件集</param>
        /// <param name="aSorts">排序条件集</param>
        /// <param name="aColumns">选择列集合</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]//防止内部实现被换成目标代码
        public static List<VAccountRpt> GetListAll(DBKey aKey, BaseReportFileFilter fileFilter, List<SqlWhere> aWheres, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            // Uses the aggregate query over fileFilter.StartDate to fileFilter.EndDate, and tags
            // every row with the same account name and range text.
            try
            {
                //实例化列表
                List<VAccountRpt> list = new List<VAccountRpt>();
                //得到返回集
                //声明连接
                DbConnection conn = GetConn(aKey);

                //通过sql组合得到Select命令对象
                DbCommand _Comm = Dal.GetSelectAllCommand(conn, fileFilter.StartDate, fileFilter.EndDate, aWheres, aSorts, aGroups, aColumns);
                //声明读取的大结果集
                using (DbDataReader reader = Dal.ExecuteReader(_Comm))
                {
                    //判断返回记录集是否为空
                    if (reader != null)
                    {
                        //如果大结果集有值则循环读取数据
                        while (reader.Read())
                        {
                            // ReaderToModel is given null columns here, not aColumns, so every row
                            // must carry all eight standard columns. If one is missing,
                            // ReaderToModel logs the error and the model keeps whatever it had set
                            // before that point.
                            VAccountRpt vmodel = new VAccountRpt();
                            MAccountRpt tmodel = new MAccountRpt();
                            ReaderToModel(reader, tmodel, null);
                            // The view model takes its values from the table model. The two lines
                            // below then set the fields that exist only in the view.
                            vmodel.CopyNew(tmodel);
                            vmodel.AccountName = fileFilter.AccountName;
                            // The range text is built from the two dates in the current culture's
                            // short date format, joined by 到. It is the same for every row.
                            vmodel.VDataRange = fileFilter.StartDate.ToShortDateString() + "到" + fileFilter.EndDate.ToShortDateString();
                            list.Add(vmodel);
                        }
                    }
                }
                return list;
            }
            catch (Exception ex)
            {
                // One bad row fails the whole call, and the caller gets null rather than the rows
                // read before it.
                MyLog.Log.Print.Error(ex);
                return null;
            }

        }
        /// <summary>
        /// 获得模式列表数据
        /// </summary>
        /// <param name="aKey">key</param>
        /// <param name="IDs">索引</param>
        /// <param name="fileFilter">查找的报告文件信息</param>
        /// <param name="aColumns">选择的列，如果不传人则选着全部</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]//防止内部实现被换成目标代码
        public static List<VAccountRpt> GetListData(DBKey aKey, BaseReportFileFilter fileFilter, List<long> IDs, params SqlColumn[] aColumns)
        {
            // Picks the query by day span. The aColumns selection passes through to either path.
            try
            {
                // An empty ID list returns a new empty list, not null, without touching the
                // database.
                if (IDs == null || IDs.Count == 0)
                {
                    return new List<VAccountRpt>();
                }
                var list = new List<VAccountRpt>();
                //非单天，多天数据
                if (!fileFilter.IsSingleDay)
                {
                    // The multi-day path gets null wheres, sorts and groups, and IDs is not passed
                    // to it.
                    list = GetListAll(aKey, fileFilter, null, null, null, aColumns);
                }
                else
                {
                    // Only the single-day path limits the query to the requested IDs.
                    list = GetListSingle(aKey, fileFilter, IDs, null, null, null, aColumns);
                }
                return list;
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                // GetListAll and GetListSingle catch their own exceptions, so this catch sees
                // failures from the filter access and the branch itself.
                return null;
            }
        }
        /// <summary>
        /// 获得单天数据
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="fileFilter"></param>
        /// <param name="aColumns"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]//防止内部实现被换成目标代码
        public static List<VAccountRpt> GetListSingle(DBKey aKey, BaseReportFileFilter fileFilter, List<long> IDs, List<SqlWhere> aWheres, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            // Declared outside the try block, but the catch returns null, so callers never receive
            // a partly filled list from this method.
            var list = new List<VAccountRpt>();

            try
            {
                //得到返回集
                //声明连接
                DbConnection conn = GetConn(aKey);
                //通过sql组合得到Select命令对象
                DbCommand _Comm = Dal.GetSelectSingleCommand(conn, fileFilter.StartDate, fileFilter.EndDate, IDs, aWheres, aSorts, aGroups, aColumns);
                //声明读取的大结果集
                using (DbDataReader reader = Dal.ExecuteReader(_Comm))
                {
                    //判断返回记录集是否为空
                    if (reader != null)
                    {
                        //如果大结果集有值则循环读取数据
                        while (reader.Read())
                        {
                            // A fresh table model and view model are made for each row, so no
                            // values carry over between rows.
                            VAccountRpt vmodel = new VAccountRpt();
                            MAccountRpt tmodel = new MAccountRpt();
                            ReaderToModel(reader, tmodel, aColumns);
                            // The result columns named by ReportFileFilter are read after
                            // ReaderToModel and overwrite its values when not DBNull. If the
                            // reader lacks one of these columns, the indexer throws and the whole
                            // method returns null.
                            var t = reader[ReportFileFilter.RPT_RESCTR];
                            if (t != DBNull.Value)
                            {
                                tmodel.RCtr = MyConvert.ToDouble(t);
                            }
                            t = reader[ReportFileFilter.RPT_RESIMPRESSION];
                            if (t != DBNull.Value)
                            {
                                // A direct unboxing cast: the provider must return a boxed Int64
                                // here. Any other type throws InvalidCastException, and the method
                                // returns null.
                                tmodel.RImpression = (long)t;
                            }
                            t = reader[ReportFileFilter.RPT_RESCLICK];
                            if (t != DBNull.Value)
                            {
                                // Same Int64 requirement as the impression column above.
                                tmodel.RClick = (long)t;
                            }
                            t = reader[ReportFileFilter.RPT_RESCPC];
                            if (t != DBNull.Value)
                            {
                                tmodel.RCpc = MyConvert.ToDouble(t);
                            }
                            t = reader[ReportFileFilter.RPT_RESCOST];
                            if (t != DBNull.Value)
                            {
                                tmodel.RCost = MyConvert.ToDouble(t);
                            }
                            // Copy after the overrides so the view model gets the result-column
                            // values.
                            vmodel.CopyNew(tmodel);
                            vmodel.AccountName = fileFilter.AccountName;
                            // A row without a date is labelled with today's date.
                            if (tmodel.RDate == default(DateTime))
                            {
                                // Uses the local clock at call time, so one result can show
                                // different dates if it is read across midnight.
                                vmodel.VDataRange = DateTime.Now.ToShortDateString();
                            }
                            else
                            {
                                // The per-row date replaces the start-to-end range text that
                                // GetListAll uses.
                                vmodel.VDataRange = tmodel.RDate.ToShortDateString();
                            }
                            list.Add(vmodel);
                        }
                    }
                }
                // An empty list means the single-day query matched no rows.
                return list;
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                // Exceptions from the indexers and casts above end here, discarding every row
                // already read.
                return null;
            }
        }

        /// <summary>
        /// 得到连接
        /// </summary>
        /// <param name="a">key</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]//防止内部实现被换成目标代码
        private static DbConnection GetConn(DBKey a)
        {
            // Every method that takes a DBKey gets its connection here. GetByIndex is the one that
            // takes a connection from its caller.
            return BLLManager.BLLFactory.DBManager.DbCon.GetConn(a);
        }


        /// <summary>
        /// 添加方法
        /// </summary>
        /// <param name="aKey">key</param>
        /// <param name="aList">添加数据列表</param>
        /// <returns>返回的是影响的行数,-1:异常</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]//防止内部实现被换成目标代码
        public static int Insert(DBKey aKey, List<MAccountRpt> aList)
        {
            try
            {
                // An empty aList gives 0. A null aList throws in the foreach and returns -1.
                int totalRecordAffect = 0;
                //得到连接
                DbConnection conn = GetConn(aKey);
                //通过sql组合得到插入命令对象
                DbCommand _Comm = Dal.GetInsertCommand(conn);
                //循环处理插入对象
                foreach (MAccountRpt model in aList)
                {
                    //设定插入命令的参数
                    Dal.SetParameter(_Comm, model);
                    //执行插入命令，得到执行后的影响行数
                    int recordAffect = Dal.ExecuteNonQuery(_Comm);
                    // One command is built once and rebound for each model. This method uses no
                    // transaction, so rows run before a failure are not rolled back by it.
                    totalRecordAffect += recordAffect;
                }
                // The sum of the affected-row counts from each execution.
                return totalRecordAffect;
            }
            catch (Exception ex)
            {
                // -1 is returned even when some rows were already inserted, so it does not mean
                // nothing was written.
                BllLog.Bll.Print.Error(ex);
                return -1;
            }
        }
        /// <summary>
        /// 替换方法
        /// </summary>
        /// <param name="aKey">key</param>
        /// <param name="aList">替换数据列表</param>
        /// <returns>返回的是影响的行数,-1:异常</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]//防止内部实现被换成目标代码
        public static int Replace(DBKey aKey, List<MAccountRpt> aList)
        {
            // Same flow as Insert, but with the replace command. The per-row counts it adds up
            // come from the provider's replace semantics.
            try
            {
                int totalRecordAffect = 0;
                //得到连接
                DbConnection conn = GetConn(aKey);
                //通过sql组合得到Replace命令对象
                DbCommand _Comm = Dal.GetReplaceCommand(conn);
                //循环处理Replace对象
                foreach (MAccountRpt model in aList)
                {
                    //设定Replace命令的参数
                    Dal.SetParameter(_Comm, model);
                    //执行Replace命令，得到执行后的影响行数
                    int recordAffect = Dal.ExecuteNonQuery(_Comm);
                    // Summed across all models, as in Insert.
                    totalRecordAffect += recordAffect;
                }
                return totalRecordAffect;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                // As with Insert, -1 can follow partial writes.
                return -1;
            }
        }

        /// <summary>
        /// 删除方法
        /// </summary>
        /// <param name="aKey">key</param>
        /// <param name="aWheres">Where查询条件集</param>
        /// <returns>返回的是影响的行数,-1:异常</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]//防止内部实现被换成目标代码
        public static int Delete(DBKey aKey, List<SqlWhere> aWheres)
        {
            // A single statement, so the count returned is the provider's affected-row count for
            // that one delete.
            try
            {
                //得到连接
                DbConnection conn = GetConn(aKey);
                //通过sql组合得到Delete命令对象
                DbCommand _Comm = Dal.GetDeleteCommand(conn, aWheres);
                //执行Delete命令，得到执行后的影响行数
                return Dal.ExecuteNonQuery(_Comm);
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                // -1 cannot be confused with a real count, which is never negative.
                return -1;
            }
        }

        /// <summary>
        /// 修改方法
        /// </summary>
        /// <param name="aKey">key</param>
        /// <param name="aWheres">sql的where集合</param>
        /// <param name="aValue">修改数据列表</param>
        /// <param name="aValueColumns">修改列集合</param>
        /// <returns>返回的是影响的行数,-1:异常</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]//防止内部实现被换成目标代码
        public static int Update(DBKey aKey, List<SqlWhere> aWheres, List<MAccountRpt> aValueList, params string[] aValueColumns)
        {
            // Builds the command once, with the shared where list and the value columns, then
            // binds and runs it for each model.
            try
            {
                //记录影响的行数
                int totalRecordAffect = 0;
                //得到连接
                DbConnection conn = GetConn(aKey);
                //通过sql组合得到Update命令对象
                DbCommand _Comm = Dal.GetUpdateCommand(conn, aWheres, aValueColumns);
                //循环处理修改列表
                foreach (MAccountRpt model in aValueList)
                {
                    //设定Update命令的参数
                    Dal.SetParameter(_Comm, model, aValueColumns);
                    //执行Update命令，得到执行后的影响行数
                    int recordAffect = Dal.ExecuteNonQuery(_Comm);
                    // Each model is bound against the same aWheres, so every execution updates the
                    // same matching rows with that model's values.
                    totalRecordAffect += recordAffect;
                }
                // The total over all executions. A row that matches on several executions is
                // counted each time.
                return totalRecordAffect;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return -1;
            }
        }

        /// <summary>
        /// 修改方法重载,只修改单个字段
        /// </summary>
        /// <param name="aKey">key</param>
        /// <param name="aWheres">sql的where集合</param>
        /// <param name="aValue">修改的值</param>
        /// <param name="aValueColumn">修改列名称</param>
        /// <returns>返回的是影响的行数,-1:异常</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]//防止内部实现被换成目标代码
        public static int Update(DBKey aKey, List<SqlWhere> aWheres, object aValue, String aValueColumn)
        {
            // Binds one value to one column, so only that column changes in the rows that match
            // aWheres.
            try
            {
                //得到连接
                DbConnection conn = GetConn(aKey);
                //通过sql组合得到Update命令对象
                DbCommand _Comm = Dal.GetUpdateCommand(conn, aWheres, aValueColumn);
                //设定Update命令的参数
                Dal.SetParameter(_Comm, aValueColumn, aValue);
                //执行Update命令，得到执行后的影响行数
                return Dal.ExecuteNonQuery(_Comm);
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                // Returns -1 on any failure, as the list overload does.
                return -1;
            }
        }
        /// <summary>
        /// 根据索引得到一行数据
        /// </summary>
        /// <param name="aConn">conn</param>
        /// <param name="aAccountID">索引</param>
        /// <param name="aRType">索引</param>
        /// <param name="aRDate">索引</param>
        /// <param name="aColumns">选择列集合</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]//防止内部实现被换成目标代码
        public static MAccountRpt GetByIndex(DbConnection aConn, long aAccountID, short aRType, DateTime aRDate, params SqlColumn[] aColumns)
        {
            // Uses the caller's connection directly, with no DBKey lookup.
            try
            {
                List<SqlWhere> wheres = new List<SqlWhere>();
                // Equality on the account ID.
                SqlWhere w = Dal.GetWhereEqual(ESqlConnectionSign.And, "AccountID", aAccountID);
                wheres.Add(w);
                // The table has no report type column, so aRType is not filtered on.
                w = Dal.GetWhereEqual(ESqlConnectionSign.And, "RDate", aRDate);
                // An exact DateTime match, so a stored RDate with a time part only matches an
                // aRDate with the same time.
                wheres.Add(w);
                //实例化列表
                List<MAccountRpt> list = new List<MAccountRpt>();
                //通过sql组合得到Select命令对象
                DbCommand _Comm = Dal.GetSelectCommand(aConn, wheres, null, null, aColumns);
                //声明读取的大结果集
                using (DbDataReader reader = Dal.ExecuteReader(_Comm))
                {
                    //判断返回记录集是否为空
                    if (reader != null)
                    {
                        //如果大结果集有值则循环读取数据
                        while (reader.Read())
                        {
                            MAccountRpt model = new MAccountRpt();
                            ReaderToModel(reader, model, aColumns);
                            list.Add(model);
                            // Only the first row is mapped. With no sort given, which row comes
                            // first among several matches depends on the database.
                            break;
                        }
                    }
                }
                // Null here means either no matching row or a logged failure.
                return list.Count == 0 ? null : list[0];
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return null;
            }
        }
        #endregion

        #region 特殊查询

        /// <summary>
        /// 查询特殊返回第一行第一列数据
        /// </summary>
        /// <param name="aKey">key</param>
        /// <param name="aWheres">条件集合</param>
        /// <param name="aSorts">排序集合</param>
        /// <param name="aGroups">分组集合</param>
        /// <param name="aColumns">返回列集合</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]//防止内部实现被换成目标代码
        public static object GetScalar(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            // Uses the same select builder as GetList and returns only the first column of the
            // first row from ExecuteScalar.
            try
            {
                //得到连接
                DbConnection conn = GetConn(aKey);
                //通过sql组合得到Select命令对象
                DbCommand _Comm = Dal.GetSelectCommand(conn, aWheres, aSorts, aGroups, aColumns);
                //执行得到第一行第一列
                return Dal.ExecuteScalar(_Comm);
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                // A null return also covers a logged failure, so it cannot be told apart from a
                // query that produced null.
                return null;
            }
        }

        /// <summary>
        /// 获得数读取器（不推荐使用）
        /// </summary>
        /// <param name="aKey">key</param>
        /// <param name="aWheres">条件集合</param>
        /// <param name="aSorts">排序集合</param>
        /// <param name="aGroups">分组集合</param>
        /// <param name="aColumns">返回列集合</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]//防止内部实现被换成目标代码
        public static void GetDataReader(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts, List<SqlGroup> aGroups, IDbDataReaderCallBack aCallback, params SqlColumn[] aColumns)
        {
            // The callback runs while the reader is open, inside the using block. It must finish
            // all reading before it returns and must not keep the reader, which is disposed
            // afterwards.
            try
            {
                //得到连接
                DbConnection conn = GetConn(aKey);
                //通过sql组合得到Select命令对象
                DbCommand _Comm = Dal.GetSelectCommand(conn, aWheres, aSorts, aGroups, aColumns);
                //声明读取的大结果集
                using (DbDataReader reader = Dal.ExecuteReader(_Comm))
                {
                    //判断返回记录集是否为空
                    if (reader != null)
                    {
                        // The callback is called only once. Looping with Read is the callback's
                        // job.
                        aCallback(reader);
                    }
                }
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                // Passed on, so the caller does not take a failed read for days without data.
                throw;
            }
        }

        /// <summary>
        /// 获得数读取器（外部Command，不推荐使用）
        /// </summary>
        /// <param name="_Comm">外部Command</param>
        /// <param name="aCallback"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]//防止内部实现被换成目标代码
        public static void GetDataReader(DbCommand _Comm, IDbDataReaderCallBack aCallback)
        {
            // Runs a command the caller has already built, such as the one from
            // GridSelectIndexCommand. Unlike the DBKey overload, it logs failures and does not
            // rethrow.
            try
            {
                //声明读取的大结果集
                using (DbDataReader reader = Dal.ExecuteReader(_Comm))
                {
                    //判断返回记录集是否为空
                    if (reader != null)
                    {
                        aCallback(reader);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the callback are also swallowed here, so the caller cannot tell
                // a failed read from an empty one.
                BllLog.Bll.Print.Error(ex);
            }
        }

        #endregion
        #region 关于实体颗粒化

        /// <summary>
        /// 填充基本方法
        /// </summary>
        /// <param name="aReader">数据集</param>
        /// <param name="aTargetModel">源对象</param>
        /// <param name="aColumns">列选择</param>
        [MethodImpl(MethodImplOptions.NoInlining)]//防止内部实现被换成目标代码
        public static void ReaderToModel(DbDataReader aReader, MAccountRpt aTargetModel, params SqlColumn[] aColumns)
        {
            // Maps the current reader row onto the model through its Set methods, which take the
            // raw column object.
            try
            {
                // A null model is skipped without touching the reader.
                if (aTargetModel == null)
                    return;
                // Null or empty aColumns selects the full mapping of all eight standard columns.
                if (aColumns == null || aColumns.Length == 0)
                {
                    aTargetModel.SetID(aReader["ID"]);
                    aTargetModel.SetAccountID(aReader["AccountID"]);
                    aTargetModel.SetRDate(aReader["RDate"]);
                    aTargetModel.SetRCost(aReader["RCost"]);
                    aTargetModel.SetRImpression(aReader["RImpression"]);
                    aTargetModel.SetRClick(aReader["RClick"]);
                    aTargetModel.SetRCpc(aReader["RCpc"]);
                    aTargetModel.SetRCtr(aReader["RCtr"]);
                }
                else
                {
                    // Only the eight names in the switch are mapped. Any other column name is read
                    // and then ignored.
                    foreach (SqlColumn column in aColumns)
                    {
                        // The column is read before the switch, so a name missing from the reader
                        // throws even if the switch would ignore it, and the remaining columns are
                        // not mapped.
                        Object o = aReader[column.ColumnName];
                        switch (column.ColumnName)
                        {
                            case "ID":
                                aTargetModel.SetID(o);
                                break;
                            case "AccountID":
                                aTargetModel.SetAccountID(o);
                                break;
                            case "RDate":
                                aTargetModel.SetRDate(o);
                                break;
                            case "RCost":
                                aTargetModel.SetRCost(o);
                                break;
                            case "RImpression":
                                aTargetModel.SetRImpression(o);
                                break;
                            case "RClick":
                                aTargetModel.SetRClick(o);
                                break;
                            case "RCpc":
                                aTargetModel.SetRCpc(o);
                                break;
                            case "RCtr":
                                aTargetModel.SetRCtr(o);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The model keeps whatever was set before the failure, and the caller is not told.
                BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        /// 设置增加方法默认值
        /// </summary>
        /// <param name="aKey">key</param>
        /// <param name="aSource">源对象</param>
        [MethodImpl(MethodImplOptions.NoInlining)]//防止内部实现被换成目标代码 
        public static void SetAddDefault(DBKey aKey, MAccountRpt aSource)
        {
            // Resets every field to its default, with RDate set to the current time rather than to
            // a date alone.
            try
            {
                if (aSource != null)
                {
                    // Zero for the account and the numeric fields, and an empty string for the
                    // name.
                    aSource.AccountID = default(long);
                    aSource.AccountName = string.Empty;
                    // DateTime.Now keeps the time of day, so this value will not equal a
                    // midnight-only RDate.
                    aSource.RDate = DateTime.Now;
                    aSource.RCost = default(double);
                    aSource.RImpression = default(long);
                    aSource.RClick = default(long);
                    aSource.RCpc = default(double);
                    aSource.RCtr = default(double);
                }
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        /// 修改方法
        /// </summary>
        /// <param name="aSource">源对象</param>
        /// <param name="aValue">新值对象</param>
        [MethodImpl(MethodImplOptions.NoInlining)]//防止内部实现被换成目标代码
        public static void Edit(MAccountRpt aSource, MAccountRpt aValue, params String[] aValueColumns)
        {
            // Copies from aValue to aSource only the fields named in aValueColumns. This list
            // includes AccountName, which ReaderToModel never sets.
            try
            {
                if (aSource != null && aValue != null)
                {
                    // Names that match no case are ignored. A null aValueColumns throws here and
                    // is only logged.
                    foreach (String column in aValueColumns)
                    {
                        switch (column)
                        {
                            case "AccountID":
                                aSource.AccountID = aValue.AccountID;
                                break;
                            case "AccountName":
                                aSource.AccountName = aValue.AccountName;
                                break;
                            case "RDate":
                                aSource.RDate = aValue.RDate;
                                break;
                            case "RCost":
                                aSource.RCost = aValue.RCost;
                                break;
                            case "RImpression":
                                aSource.RImpression = aValue.RImpression;
                                break;
                            case "RClick":
                                aSource.RClick = aValue.RClick;
                                break;
                            case "RCpc":
                                aSource.RCpc = aValue.RCpc;
                                break;
                            case "RCtr":
                                aSource.RCtr = aValue.RCtr;
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]//防止内部实现被换成目标代码
        public static void UpdateBak(MAccountRpt aSource)
        {
            try
            {

            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]//防止内部实现被换成目标代码
        public static void RestoreBak(MAccountRpt aSource)
        {
            try
            {

            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
        }
        #endregion

        #region Others


        /// <summary>
        /// 检测是否要获取报告，(起始日期早于今天时返回true,并得到待获取日报的日期集合)
        /// </summary>
        /// <param name="startDate">待获取日报起始时间</param>
        /// <param name="endDate">待获取日报结束时间(超过今天以今天为准)</param>
        /// <param name="aaReportDateSet">Key:date</param>
        /// <returns>true:需要获取</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]//防止内部实现被换成目标代码
        private static bool CheckIfNeedReport(DateTime startDate, DateTime endDate,
                                out Dictionary<DateTime, DateTime> aaReportDateSet)
        {

            //当前日期
            DateTime dateNow = DateTime.Now.Date;
            //开始日期
            DateTime tmpStartDate = startDate.Date;
            //结束日期
            DateTime tmpEndDate = endDate.Date;
            //定义返回结果
            aaReportDateSet = new Dictionary<DateTime, DateTime>();
            // A start after the end returns false with an empty set.
            if (tmpStartDate > tmpEndDate)
            {
                return false;
            }
            // Only days strictly before today trigger a fetch. A start of today or later gives
            // Days of 0 or less and returns false.
            var distanceFromToday = dateNow - tmpStartDate;
            if (distanceFromToday.Days <= 0)
                return false;
            // The end is capped at today, so today itself can end up in the set. If today is D,
            // start D-3 and end D+5 give D-3, D-2, D-1 and D.
            if (tmpEndDate > dateNow)
            {
                tmpEndDate = dateNow;
            }

            DateTime temDate = tmpStartDate;
            // The loop runs at least once, which is sound because by now start is before today and
            // the end is at least the start.
            do
            {
                // Keys are added in ascending order. Callers take First and Last as the range
                // ends, relying on enumeration following insertion order.
                aaReportDateSet[temDate] = temDate;
                temDate = temDate.AddDays(1);

            } while (temDate <= tmpEndDate);

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]//防止内部实现被换成目标代码
        public static List<MAccountRpt> GetPcReportData(DBKey aKey, DateTime startDate, DateTime endDate)
        {
            try
            {
                // A null key returns null, the same value as the case where there is nothing to
                // fetch.
                if (aKey == null)
                {
                    return null;
                }
                else
                {
                    Dictionary<DateTime, DateTime> dateMap;//这是需要从数据源获取日报的日期列表

                    // dateMap now holds every day in the range. Matched days are removed below, so
                    // the ones left are the days with no stored row.
                    if (!CheckIfNeedReport(startDate, endDate, out dateMap))
                    {
                        return null;
                    }
                    var queryStartDate = dateMap.First().Key;//待获取日报起始日期时间

                    var queryEndDate = dateMap.Last().Key;//待获取日报结束日期时间
                    var pcReports = new List<MAccountRpt>();
                    // The upper bound is one second before midnight after the last day. If the
                    // last day is D-1, rows up to D-1 23:59:59 match, and a row in the last
                    // fraction of a second before midnight does not.
                    List<SqlWhere> wheres = new List<SqlWhere> { new SqlWhere {ColumnName="RDate",
                                      Connection=ESqlConnectionSign.And, Search=ESqlSearchSign.BetweenAnd,Value=new object[]{queryStartDate,
                                               queryEndDate.AddDays(1).AddSeconds(-1) } } };

                    List<SqlSort> orders = new List<SqlSort> { new SqlSort { ColumnName = "RDate", Order = ESqlOrder.Asc } };
                    // This overload rethrows, so a failed read reaches the outer catch and returns
                    // null instead of a list made only of filler rows.
                    GetDataReader(aKey, wheres, orders, null, delegate (DbDataReader reader)
                    {
                        if (reader != null)
                        {
                            while (reader.Read())
                            {
                                MAccountRpt moReport = new MAccountRpt();
                                // Reads the columns by name, including AccountName, so the query
                                // result must contain all of these columns.
                                moReport.SetID(reader["ID"]);
                                moReport.SetAccountID(reader["AccountID"]);
                                moReport.SetAccountName(reader["AccountName"]);
                                moReport.SetRDate(reader["RDate"]);
                                moReport.SetRCost(reader["RCost"]);
                                moReport.SetRImpression(reader["RImpression"]);
                                moReport.SetRClick(reader["RClick"]);
                                // A direct unboxing cast: RCpc must come back as a double. DBNull
                                // or any other type throws, and the whole method returns null.
                                var cpc = (Double)reader["RCpc"];

                                // Rounded to two decimals, so a stored 1.2345 becomes 1.23.
                                cpc = Math.Round(cpc, 2);

                                moReport.RCpc = cpc;
                                // The stored click-through value is read as Int64 and turned into
                                // the model's double by MyTools.ConvertCtrToPer.
                                var storedCtr = (Int64)reader["RCtr"];
                                moReport.RCtr = MyTools.ConvertCtrToPer(storedCtr);
                                pcReports.Add(moReport);
                                DateTime tmpRDate = moReport.RDate.Date;
                                // Removing a day that is already gone does nothing, so several
                                // rows on the same day are all kept, and that day is dropped only
                                // once.
                                dateMap.Remove(tmpRDate);
                            }
                        }
                    });
                    // 如果本地数据库日报不全，默认补一条只有日期的消耗数据
                    if (dateMap.Count != 0)
                    {
                        // Filler rows are appended after all stored rows, so the combined list is
                        // ordered by date only within each of the two groups.
                        foreach (var date in dateMap)
                        {
                            // Only RDate is set, so every other field keeps the value
                            // MAccountRpt's constructor gives it.
                            MAccountRpt pcReport = new MAccountRpt();
                            pcReport.SetRDate(date.Key);
                            pcReports.Add(pcReport);

                        }
                    }
                    // Holds stored rows for the covered days plus one filler row for each missing
                    // day.
                    return pcReports;
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and returns null, the same value as the "nothing to
                // fetch" case.
                BllLog.Bll.Print.Error(ex);
                return null;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]//防止内部实现被换成目标代码
        public static List<MAccountRpt> GetMobileReportData(DBKey aKey, DateTime startDate, DateTime endDate)
        {
            try
            {
                if (aKey == null)
                {
                    return null;
                }
                else
                {
                    // Same flow as GetPcReportData, but AccountName is not read from the rows.
                    Dictionary<DateTime, DateTime> dateMap;

                    if (!CheckIfNeedReport(startDate, endDate, out dateMap))
                    {
                        return null;
                    }
                    var queryStartDate = dateMap.First().Key;

                    var queryEndDate = dateMap.Last().Key;
                    var moReports = new List<MAccountRpt>();
                    List<SqlWhere> wheres = new List<SqlWhere> { new SqlWhere {ColumnName="RDate",
                                 Connection=ESqlConnectionSign.And, Search=ESqlSearchSign.BetweenAnd,Value=new object[]{queryStartDate, queryEndDate.AddDays(1).AddSeconds(-1) } } };
                    List<SqlSort> orders = new List<SqlSort> { new SqlSort { ColumnName = "RDate", Order = ESqlOrder.Asc } };
                    GetDataReader(aKey, wheres, orders, null, delegate (DbDataReader reader)
                    {

                        if (reader != null)
                        {
                            while (reader.Read())
                            {
                                var moReport = new MAccountRpt();
                                moReport.SetID(reader["ID"]);
                                moReport.SetAccountID(reader["AccountID"]);
                                // The date read here is used below to take the day out of dateMap.
                                moReport.SetRDate(reader["RDate"]);
                                moReport.SetRCost(reader["RCost"]);
                                moReport.SetRImpression(reader["RImpression"]);
                                moReport.SetRClick(reader["RClick"]);
                                // Same double-unboxing requirement and two-decimal rounding as in
                                // the PC reader.
                                var cpc = (Double)reader["RCpc"];
                                cpc = Math.Round(cpc, 2);
                                moReport.RCpc = cpc;
                                var storedCtr = (Int64)reader["RCtr"];
                                // Click-through conversion as in the PC reader.
                                moReport.RCtr = MyTools.ConvertCtrToPer(storedCtr);
                                moReports.Add(moReport);
                                DateTime tmpRDate = moReport.RDate.Date;
                                // Time of day is dropped so the key matches the midnight keys
                                // CheckIfNeedReport added.
                                dateMap.Remove(tmpRDate);
                            }
                        }
                    });
                    // The days still in dateMap have no stored row.
                    if (dateMap.Count != 0)
                    {
                        foreach (var date in dateMap)
                        {
                            var moReport = new MAccountRpt();
                            moReport.SetRDate(date.Key);
                            moReports.Add(moReport);

                        }
                    }
                    // Null is returned only for a null key, nothing to fetch, or a failure.
                    return moReports;
                }
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Same flow as the PC and mobile readers, but with column names taken from the
        /// ReportFileFilter constants, and without ID or AccountName.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]//防止内部实现被换成目标代码          
        public static List<MAccountRpt> GetAllReportData(DBKey aKey, DateTime startDate, DateTime endDate)
        {
            try
            {
                if (aKey == null)
                {
                    return null;
                }
                else
                {
                    Dictionary<DateTime, DateTime> dateMap;

                    if (!CheckIfNeedReport(startDate, endDate, out dateMap))
                    {
                        return null;
                    }
                    var queryStartDate = dateMap.First().Key;

                    var queryEndDate = dateMap.Last().Key;
                    var moReports = new List<MAccountRpt>();
                    // The SQL range comes from the raw startDate and endDate, not from the capped
                    // queryStartDate and queryEndDate, so rows after today inside the request are
                    // read too. Their days are not in dateMap.
                    List<SqlWhere> wheres = new List<SqlWhere> { new SqlWhere {ColumnName=ReportFileFilter.RPT_RESDATE,
                                 Connection=ESqlConnectionSign.And, Search=ESqlSearchSign.BetweenAnd,Value=new object[]{startDate.Date,
                                               endDate.AddDays(1).Date.AddSeconds(-1) } } };
                    // Sorted by the same date constant used in the filter.
                    List<SqlSort> orders = new List<SqlSort> { new SqlSort { ColumnName = ReportFileFilter.RPT_RESDATE, Order = ESqlOrder.Asc } };
                    GetDataReader(aKey, wheres, orders, null, delegate (DbDataReader reader)
                    {

                        if (reader != null)
                        {
                            while (reader.Read())
                            {
                                var moReport = new MAccountRpt();
                                // No ID is set, so every row returned here keeps the default ID.
                                moReport.SetAccountID(reader[ReportFileFilter.RPT_RESACCOUNTID]);
                                moReport.SetRDate(reader[ReportFileFilter.RPT_RESDATE]);
                                moReport.SetRCost(reader[ReportFileFilter.RPT_RESCOST]);
                                moReport.SetRImpression(reader[ReportFileFilter.RPT_RESIMPRESSION]);
                                moReport.SetRClick(reader[ReportFileFilter.RPT_RESCLICK]);
                                // Requires a boxed double, as in the other two readers.
                                var cpc = (Double)reader[ReportFileFilter.RPT_RESCPC];
                                cpc = Math.Round(cpc, 2);

                                moReport.RCpc = cpc;
                                var storedCtr = (Int64)reader[ReportFileFilter.RPT_RESCTR];
                                moReport.RCtr = MyTools.ConvertCtrToPer(storedCtr);
                                moReports.Add(moReport);
                                // Days outside dateMap, such as ones after today, leave the map
                                // unchanged.
                                dateMap.Remove(moReport.RDate.Date);
                            }
                        }
                    });
                    // Only the days without a stored row are left in dateMap and get filler rows.
                    if (dateMap.Count != 0)
                    {
                        foreach (var date in dateMap)
                        {
                            var moReport = new MAccountRpt();
                            moReport.SetRDate(date.Key);
                            moReports.Add(moReport);
                        }
                    }
                    // Stored rows come first in date order, followed by the filler rows.
                    return moReports;
                }
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return null;
            }
        }
        /// <summary>
        /// Combines live account figures from the remote API with sums over the stored rows from
        /// the last seven days.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]//防止内部实现被换成目标代码
        public static AccountSevenCost GetSevenDaysReport(DBKey aKey, TaskCommand taskCommand)
        {
            try
            {
                // If the API call fails, the balance, budget, name, ID and status keep their
                // default values.
                AccountSevenCost eDto = new AccountSevenCost();
                // The auth header is looked up by aKey.Key. A null aKey throws here, and the
                // method returns null.
                AccountService accServices = new AccountService(AuthHeaderFactory.GetAuthHeaderByID(aKey.Key));
                AccountInfoType info = null;
                var r = accServices.getAccountInfo();
                // The account fields are filled only when the API reports success.
                if (r.status == Jwsem.shenmaapi.ResultStatus.Success)
                {
                    info = r.body.accountInfoType;
                    if (r.body != null)
                    {
                        // The balance is rounded to two decimals. The budget is stored without
                        // rounding.
                        eDto.Blance = Math.Round((double)info.balance, 2);
                        eDto.Budget = (double)info.budget;
                        eDto.AccName = info.userName;
                        eDto.AccId = (long)info.userId;
                        // The numeric user state is cast to EOnlineStatus and turned into its
                        // attached display data.
                        eDto.AccStatus = EnumExtensions.GetAttachBinderData((EOnlineStatus)info.userStat.Value);
                    }
                }
                // Both bounds keep the current time of day, so the range is exactly seven days
                // back to one day back at this moment.
                DateTime startDate = DateTime.Now.AddDays(-7);
                DateTime endDate = DateTime.Now.AddDays(-1);
                var accFDowner = new AccountReportManage(taskCommand);
                // The download runs before the local query, which then reads the table as it
                // stands afterwards.
                accFDowner.Download(startDate, endDate);
                List<SqlWhere> wheres = new List<SqlWhere> { };
                // The bounds are compared as exact instants. A row dated at midnight seven days
                // ago lies before startDate, which carries today's time, so it is not counted.
                SqlWhere swhere = Dal.GetWhereBetweenAnd(ESqlConnectionSign.And, ("RDate"), startDate, endDate);
                wheres.Add(swhere);
                // A null params array makes ReaderToModel map all eight standard columns.
                var list = GetList(aKey, wheres, null, null, null);
                if (list != null && list.Count > 0)
                {
                    var size = list.Count();
                    // Sums are taken over every matching row, including several rows on one day.
                    var sumCost = list.Select(acc => acc.RCost).Sum();
                    var sumImpression = list.Select(acc => acc.RImpression).Sum();
                    var sumClick = list.Select(acc => acc.RClick).Sum();
                    // Always divided by 7, whatever the row count: a total of 700 gives 100.
                    var costAvg = Math.Round(sumCost / 7, 2);
                    eDto.SevenCostAvg = costAvg;
                    eDto.RCost = sumCost;
                    eDto.RImpression = sumImpression;
                    eDto.RClick = sumClick;
                    Double temleftDays = 0;
                    if (size == 0)
                    {
                        temleftDays = eDto.Blance / costAvg;
                    }
                    else
                    {
                        // This is the average per stored row, not per calendar day.
                        double tcost = sumCost / size;
                        // With a balance of 250 and rows averaging 100, LeftDays is 2. Double
                        // division does not throw, so zero spending gives infinity or NaN instead
                        // of an error.
                        temleftDays = Math.Floor(eDto.Blance / tcost);
                    }
                    eDto.LeftDays = temleftDays;

                }
                // With no rows, only the account fields from the API are set, and the sums stay at
                // their defaults.
                return eDto;
            }
            catch (Exception e)
            {
                // The exception text is appended to a fixed prefix before logging.
                BllLog.Bll.Print.Error("error--sevenDaysReport:" + e);
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]//防止内部实现被换成目标代码
        public static AccountSevenCost GetAccountReportFromDateRange(DBKey aKey, DateTime startDate, DateTime endDate, TaskCommand taskCommand)
        {
            try
            {
                // Unlike GetSevenDaysReport, no account API call is made, so the balance, name, ID
                // and status fields are not filled here.
                AccountSevenCost eDto = new AccountSevenCost();
                AuthHeaderFactory.GetAuthHeaderByID(aKey.Key);
                var accFDowner = new AccountReportManage(taskCommand);
                // Downloads the requested range before reading it from the table.
                accFDowner.Download(startDate, endDate);
                List<SqlWhere> wheres = new List<SqlWhere> { };
                // The bounds are exact instants, so a time part on either date narrows the days
                // that are counted.
                SqlWhere swhere = Dal.GetWhereBetweenAnd(ESqlConnectionSign.And, ("RDate"), startDate, endDate);
                wheres.Add(swhere);
                var list = GetList(aKey, wheres, null, null, null);
                if (list != null && list.Count > 0)
                {
                    var size = list.Count();
                    var sumCost = list.Select(acc => acc.RCost).Sum();
                    var sumImpression = list.Select(acc => acc.RImpression).Sum();
                    var sumClick = list.Select(acc => acc.RClick).Sum();
                    // The sum is divided by the number of days in the requested range.
                    var costAvg = Math.Round(sumCost / ((endDate.Date - startDate.Date).Days + 1), 2);
                    eDto.SevenCostAvg = costAvg;
                    eDto.RCost = sumCost;
                    eDto.RImpression = sumImpression;
                    eDto.RClick = sumClick;
                    Double temleftDays = 0;
                    if (size == 0)
                    {
                        temleftDays = eDto.Blance / costAvg;
                    }
                    else
                    {
                        double tcost = sumCost / size;
                        // Rounded down to whole days, using the per-row average cost as in
                        // GetSevenDaysReport.
                        temleftDays = Math.Floor(eDto.Blance / tcost);
                    }
                    eDto.LeftDays = temleftDays;

                }
                // Returns an empty summary object, not null, when the range has no stored rows.
                return eDto;
            }
            catch (Exception e)
            {
                BllLog.Bll.Print.Error("error--GetAccountReportFromDateRange:" + e);
                return null;
            }
        }
        #endregion
    }
}
