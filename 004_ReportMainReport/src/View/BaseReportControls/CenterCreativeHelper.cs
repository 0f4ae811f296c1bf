/*
 * Drives the creative report grid in a CenterCreative control. It hands the grid to a
 * DataGridHelper and plugs in callbacks for loading rows, building the index query, copying rows,
 * marking selection and sorting. Load and clear requests from ToDisplayCenter,
 * ToClearDisplayCenter, GridDataSort and LoadDataByFilter are queued on mAddLoadTask. Its
 * callback, ASyncDataSqlAdd, decides whether to rebuild the row index or only refresh rows. That
 * decision rests on shared state: dbKey (written under lock(this)), the sorts/oldSorts pair, the
 * wheres list and the closed flag set when the center is cleared. The select-all checkbox follows
 * the selection through changeSelectAllCheckState, and the filter is a static field, so every
 * instance uses the one loaded last.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Windows.Input;
using Report.Model.CommEnum;
using Report.Model.Log;
using Report.Model.ReportDB;
using Report.MainReport.Config;
using Report.Bll.BCommons;
using Report.Model.Common;
using Report.Model.SQL.Model;
using System.ComponentModel;
using Report.MainReport.Command;
using Report.Bll.TemplateReport;
using Report.ExControls.Windows;
using Report.MainReport.Model.Export;
using Report.Model.SQL.Enum;
using Report.Bll.BLLManager;
using Report.MainReport.Manage;
using Report.MainReport.CustomControls.CenterGrid;

namespace Report.MainReport.View.BaseReportControls
{
    public class CenterCreativeHelper
    {
        /// <summary>
        /// Created in init on the control's thread. It stays null when the application runs in test
        /// mode, so every method that uses it depends on init having built it.
        /// </summary>
        DataGridHelper dataGridHelper;
        /// <summary>
        /// 关联的 CenterControl
        /// </summary>
        private CenterCreative ownerCenterControl;
        /// <summary>
        /// 当前显示数据的 DBkey 信息
        /// </summary>
        private DBKey dbKey;
        /// <summary>
        /// 搜索查询条件
        /// </summary>
        public static BaseReportFileFilter mRecordReportFilter = new BaseReportFileFilter();
        /// <summary>
        /// 多个排序
        /// </summary>
        private List<SqlSort> sorts;
        /// <summary>
        /// Sort list used for the last index load. ASyncDataSqlAdd compares it with sorts to see
        /// whether the order changed, then points it at sorts again.
        /// </summary>
        private List<SqlSort> oldSorts;
        /// <summary>
        /// Set only by LoadDataByFilter and passed to the index load; it is null until a filter has
        /// been loaded.
        /// </summary>
        private List<SqlWhere> wheres;
        //显示中心关闭
        private bool isShowCenterClosed;
        /// <summary>
        /// 中间表格数据加载任务队列
        /// </summary>
        private LIFOTaskTimer mAddLoadTask;
        /// <summary>
        /// Bound to the hotkey set up in init; executing it runs selectAll.
        /// </summary>
        private RoutedCommand myCommand = new RoutedCommand();
        /// <summary>
        /// True while changeSelectAllCheckState sets the checkbox, so the Checked/Unchecked
        /// handlers ignore that change instead of selecting or clearing rows again.
        /// </summary>
        private bool UpdatingSelectAll = false;

        /// <summary>
        /// The sort fields are set before init because init hands oldSorts to the grid helper as
        /// its default sorts.
        /// </summary>
        public CenterCreativeHelper(CenterCreative aControl)
        {
            sorts = DataGridConfig.Template.DefaultSort;
            oldSorts = DataGridConfig.Template.DefaultSort;
            ownerCenterControl = aControl;
            init();
        }

        /// <summary>
        /// 显示中心关闭
        /// </summary>
        private bool BClosed
        {
            get { return isShowCenterClosed; }
            set { isShowCenterClosed = value; }
        }

        private void init()
        {
            // In test mode nothing is built: the helper, the task timer and the checkbox handlers
            // all stay unset.
            if (ReportApplication.Instance.NotTest)
            {
                try
                {
                    InvokeHelper.InvokeOnCheck(ownerCenterControl, delegate
                    {
                        // The first four columns stay fixed while the grid scrolls sideways.
                        ownerCenterControl.CenterAccountGrid.FrozenColumnCount = 4;
                        // Each queued request is handled by ASyncDataSqlAdd.
                        mAddLoadTask = new LIFOTaskTimer(ASyncDataSqlAdd);
                        dataGridHelper = new DataGridHelper(
                            ownerCenterControl,ownerCenterControl.CenterAccountGrid, ownerCenterControl.MyScrollBar);
                    });

                    ownerCenterControl.SelectAllCheck.Checked += SelectAllCheck_Checked;
                    ownerCenterControl.SelectAllCheck.Unchecked += SelectAllCheck_Unchecked;
                
                    // The helper calls back into this class for row copy, row loading, selection
                    // counts, the index query, per-row selection, sorting, clearing and the
                    // empty-data image, so those methods run whenever the helper needs them.
                    dataGridHelper.GridCopyItem = ObjectRowCopy;
                    dataGridHelper.GridLoadData = DataGridLoadData;
                    dataGridHelper.GridSelectCountChanged = SelectCountChanged;
                    dataGridHelper.GridSelectIndexCommand = DataGridSelectIndexCommand;
                    dataGridHelper.GridSetSelectValue = DataGridSetSelectValue;
                    dataGridHelper.GridSortBindingDataIndex = GridDataSort;
                    dataGridHelper.GridClearMateInfo = ClearCheckBoxSelect;
                    dataGridHelper.NodataShowImage = NoDataImageShow;
                    dataGridHelper.DefaultSorts = oldSorts;
                    dataGridHelper.ShowColumns = DataGridConfig.Template.GridShowColumns.ToArray();
                    dataGridHelper.IndexColumn = DataGridConfig.Template.IndexColumn;

                    // Called only after every callback and setting above has been assigned.
                    dataGridHelper.InitControl();

                    //定义快捷键
                    HotkeyModel hotKey = null;
                    // When a hotkey named ExportData is configured, its key and modifier go to
                    // newQuickKey, which shares myCommand with selectQuickKey; the Executed
                    // handler on selectQuickKey then runs selectAll.
                    hotKey = HotkeyManager.GetHotkey("ExportData");

                    if (hotKey != null)
                    {
                        ownerCenterControl.selectQuickKey.Command = myCommand;
                        ownerCenterControl.selectQuickKey.Executed += myCommand_Executed;

                        ownerCenterControl.newQuickKey.Key = hotKey.Key;
                        ownerCenterControl.newQuickKey.Modifiers = hotKey.Modifier;
                        ownerCenterControl.newQuickKey.Command = ownerCenterControl.selectQuickKey.Command;
                    }
                }
                catch (Exception ex)
                {
                    // A failure during setup is only logged, and the constructor still returns.
                    MyLog.Log.Print.Error(ex);
                }
            }
        }

        #region 加载中间表的数据
        /// <summary>
        /// 外部调用的方式来清空显示中心
        /// </summary>
        public void ToClearDisplayCenter()
        {
            try
            {
                if (ownerCenterControl != null)
                {
                    // A state with no parameter makes ASyncDataSqlAdd take its clearing branch.
                    mAddLoadTask.AddTask(new LIFOTaskState(null));
                }
            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error(e);
            }
        }

        /// <summary>
        /// 去显示中心中的每条数据
        /// </summary>
        /// <param name="akey">搜索账户所在的DB</param>
        public void ToDisplayCenter(DBKey akey)
        {
            try
            {
                if (ownerCenterControl != null)
                {
                    // A null key queues a clear, the same as ToClearDisplayCenter.
                    if (akey == null)
                    {
                        mAddLoadTask.AddTask(new LIFOTaskState(null));
                    }
                    else
                    {
                        // The key travels as element 0 of an object array, which ASyncDataSqlAdd
                        // unpacks.
                        mAddLoadTask.AddTask(new LIFOTaskState(new object[] { akey }));
                    }
                }
            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error(e);
            }
        }

        /// <summary>
        /// 把中心区域清空
        /// </summary>
        public void ToClearCenter()
        {
            try
            {
                // Unlike ToClearDisplayCenter, this runs on the caller's thread and blocks,
                // polling every 10 ms until the helper reports its binding complete.
                ClearDataToComplate();
                while (dataGridHelper.BindingComplate == false)
                {
                    System.Threading.Thread.Sleep(10);
                }
            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error(e);
            }
        }

        private void ClearDataToComplate()
        {
            try
            {
                //清除原计划的信息数据
                lock (this)
                {
                    // With dbKey cleared, the next load creates a fresh key object.
                    dbKey = null;
                }
                // Marks the center closed, so the next ASyncDataSqlAdd rebuilds the row index
                // whatever the key or sort.
                isShowCenterClosed = true;
                dataGridHelper.ToBindingDataClear();
            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error(e);
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="param"></param>
        private void ASyncDataSqlAdd(LIFOTaskState param)
        {
            // In test mode, queued requests are dropped.
            if (ReportApplication.Instance.Test)
            {
                return;
            }
            try
            {
                if (param != null && param.TaskParam != null)
                {
                    //禁止添加再来的数据就无需处理，否者会卡界面
                    if (param.TaskCancel)
                    {
                        return ;
                    }

                    // Same layout that ToDisplayCenter builds: element 0 holds the DBKey.
                    DBKey aKeyInParam = (param.TaskParam as object[])[0] as DBKey;

                    bool isReloadDataIndex = false;
                    // Three checks choose a full index reload over a row refresh: the center was
                    // cleared, the key differs from the current one, or the sort order changed.
                    // Example: after LoadDataByFilter clears the center, BClosed is true, so the
                    // load rebuilds the index even for the same account.
                    if (BClosed)
                    {
                        BClosed = false;
                        isReloadDataIndex = true;
                    }

                    //如果是不同，就对视图创建或者刷新
                    if (isReloadDataIndex == false)
                    {
                        // This comparison has to run before dbKey is overwritten below, or the new
                        // key would always match.
                        if (DataGridCompare.CompareDBKey(aKeyInParam, dbKey) == false)
                        {
                            isReloadDataIndex = true;
                        }
                    }
                    // dbKey is kept as one object whose fields are overwritten. Holders of the
                    // reference, such as GridDataSort passing this.dbKey back in, therefore see
                    // the new key.
                    lock (this)
                    {
                        if (dbKey == null)
                        {
                            dbKey = new DBKey();
                        }
                        if (aKeyInParam != null)
                        {
                            dbKey.DBType = aKeyInParam.GetDBType();
                            dbKey.Key = aKeyInParam.Key;
                        }
                    }

                    if (isReloadDataIndex == false)
                    {
                        if (DataGridCompare.CompareSqlSort(oldSorts, sorts) == false)
                        {
                            isReloadDataIndex = true;
                        }
                    }
                    // From here both fields refer to the same list until GridDataSort assigns a
                    // new one.
                    oldSorts = sorts;

                    if (isReloadDataIndex)
                    {
                        // A reload rebuilds the index from the key, the filter's where list, the
                        // sorts and the shared filter; otherwise only the rows of the current key
                        // are refreshed.
                        dataGridHelper.ToLoadBindingDataIndex(this.dbKey,this.wheres, this.sorts, mRecordReportFilter);
                    }
                    else
                    {
                        dataGridHelper.ToBindingDataUpdate(this.dbKey);
                    }
                }
                else
                {
                    //禁止添加再来的数据就无需处理，否者会卡界面
                    if (param.TaskCancel)
                    {
                        return;
                    }
                    // Requests with no parameter empty the grid and set the closed flag.
                    ClearDataToComplate();
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        #endregion

        #region 加载表格数据
        public void ToBindingDataAddDelete(DBKey aKey, List<DataGridIndexData> aAddDatas, List<long> aDeleteUuids)
        {

        }
        /// <summary>
        /// 显示无数据图片
        /// </summary>
        /// <param name="aFlag"></param>
        private void NoDataImageShow(bool aFlag)
        {
            // A true flag means data exists, so the image is hidden; false shows it.
            if (aFlag)
            {
                InvokeHelper.InvokeOnCheck(ownerCenterControl, delegate
                {
                    ownerCenterControl.NoDataImage.Visibility = System.Windows.Visibility.Collapsed;
                });
            }
            else
            {
                InvokeHelper.InvokeOnCheck(ownerCenterControl, delegate
                {
                    ownerCenterControl.NoDataImage.Visibility = System.Windows.Visibility.Visible;
                });
            }
        }

        /// <summary>
        /// 表格--->全选按钮的状态
        /// </summary>
        /// <param name="value"></param>
        private void changeSelectAllCheckState(bool? value)
        {
            if (ownerCenterControl != null)
            {
                // A null value puts the checkbox in its indeterminate state. The flag is raised
                // around the assignment because setting IsChecked raises Checked or Unchecked, and
                // their handlers would otherwise select or clear every row again.
                InvokeHelper.Invoke(ownerCenterControl, delegate
                {
                    UpdatingSelectAll = true;
                    ownerCenterControl.SelectAllCheck.IsChecked = value;
                    UpdatingSelectAll = false;
                });
            }
        }

        private void SelectAllCheck_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                selectAll();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        private void SelectAllCheck_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                unSelectAll();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// Runs for the hotkey bound in init.
        /// </summary>
        void myCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                selectAll();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        private List<long> GetSelectedList()
        {
            // Returns the uuids of the selected rows; Export treats null or empty as nothing
            // selected.
            return this.dataGridHelper.ToGetSelected();
        }
        #endregion

        /// <summary>
        /// 全选操作
        /// </summary>
        private void selectAll()
        {
            if (ReportApplication.Instance.Test)
            {
                return;
            }
            try
            {
                //如果多选按钮正在更新，则所有表格操作失效
                if (UpdatingSelectAll)
                {
                    return;
                }
                // Read before selecting. If the helper has not finished binding, only the indexes
                // loaded so far get selected, and the checkbox is set indeterminate rather than
                // checked.
                bool isAllIndex = dataGridHelper.BindingComplate;

                // Selection is rebuilt from scratch: it is cleared, then every index returned by
                // ToGetIndexAll is marked.
                dataGridHelper.ToClearSelect();

                List<long> indexList = dataGridHelper.ToGetIndexAll();

                if (indexList != null && indexList.Count>0)
                {
                    foreach (var uuid in indexList)
                    {
                        dataGridHelper.ToSetSelect(uuid);
                    }
                }

                // Refreshes the rows of the current key so they show the new selection.
                dataGridHelper.ToBindingDataUpdate(this.dbKey);
                if (isAllIndex)
                {
                    changeSelectAllCheckState(true);
                }
                else
                {
                    changeSelectAllCheckState(null);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// 取消全选
        /// </summary>
        private void unSelectAll()
        {
            try
            {
                if (UpdatingSelectAll)
                {
                    return;
                }

                // With nothing selected there is nothing to clear or redraw, and the checkbox is
                // left as the user set it.
                if (dataGridHelper.ToGetSelectCount() != 0)
                {
                    dataGridHelper.ToClearSelect();
                    dataGridHelper.ToBindingDataUpdate(this.dbKey);
                    changeSelectAllCheckState(false);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        #region 表格委托
        /// <summary>
        /// 清理数据的时候可能重置选中设置等信息
        /// </summary>
        private void ClearCheckBoxSelect()
        {
            try
            {
                // Called by the helper when it clears its data, so the checkbox ends unchecked.
                changeSelectAllCheckState(false);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        private void ObjectRowCopy(object rowkey, object rowvalue)
        {
            try
            {
                // Data is copied from rowvalue into rowkey. An argument that is not a VTemplate
                // becomes null, and the resulting error is caught and logged.
                VTemplate aRow = rowkey as VTemplate;
                VTemplate aCopyRow = rowvalue as VTemplate;

                aRow.CopyDate(aCopyRow);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 表格数据加载
        /// </summary>
        /// <param name="akey"></param>
        /// <param name="aUUIDs"></param>
        /// <param name="columns"></param>
        /// <returns></returns>
        private List<object> DataGridLoadData(DBKey akey, List<long> aUUIDs, SqlColumn[] columns)
        {
            // Rows are loaded with the shared static filter, from whichever instance set it last.
            return BTemplate.GridLoadData(akey, aUUIDs, mRecordReportFilter, columns);
        }

        /// <summary>
        /// 选择框的选择数变化处理委托
        /// </summary>
        /// <param name="selectCount"></param>
        /// <param name="allCount"></param>
        private void SelectCountChanged(int selectCount, int allCount)
        {
            try
            {
                // Example: 0 of 10 or 0 of 0 gives unchecked, 10 of 10 gives checked, and 3 of 10
                // gives indeterminate (null).
                if (selectCount == 0 || allCount == 0)
                {
                    changeSelectAllCheckState(false);
                }
                else if (selectCount == allCount)
                {
                    changeSelectAllCheckState(true);
                }
                else
                {
                    changeSelectAllCheckState(null);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 生成查询计划中表格序号的查询命令
        /// </summary>
        private DbCommand DataGridSelectIndexCommand(DBKey d, List<SqlWhere> aWheres, List<SqlSort> aSorts, SqlColumn column)
        {
            // The shared filter is passed along with the wheres and sorts the helper hands in.
            return BTemplate.GridSelectIndexCommand(d, mRecordReportFilter, aWheres, aSorts, column);
        }

        /// <summary>
        /// 选中或是反选
        /// </summary>
        /// <param name="row"></param>
        /// <param name="check"></param>
        private void DataGridSetSelectValue(object row, bool check)
        {
            try
            {
                // A row that is not a VTemplate casts to null, and the error is caught and logged.
                VTemplate aRow = row as VTemplate;

                aRow.ProSelected = check;
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 处理排序事件
        /// </summary>
        /// <param name="sortMemberPath"></param>
        /// <param name="sortDirection"></param>
        private void GridDataSort(string sortMemberPath, ListSortDirection? sortDirection)
        {
            if (ReportApplication.Instance.Test)
            {
                return;
            }
            try
            {
                // No column or no direction, as when a sort is removed, restores the configured
                // default sort.
                if (string.IsNullOrEmpty(sortMemberPath) || sortDirection.HasValue == false)
                {
                    this.sorts = DataGridConfig.Template.DefaultSort;
                }
                else
                {
                    // A new list is built rather than changing the current one, so oldSorts still
                    // holds the previous order for the comparison in ASyncDataSqlAdd.
                    sorts = new List<SqlSort>();
                    ESqlOrder order=ESqlOrder.Asc;
                    // Any direction other than Ascending or Descending falls back to ascending.
                    switch (sortDirection)
                    {
                        case ListSortDirection.Ascending:
                            order = ESqlOrder.Asc;
                            break;
                        case ListSortDirection.Descending:
                            order = ESqlOrder.Desc;
                            break;
                        default:
                            order = ESqlOrder.Asc;
                            break;
                    }
                    // The account column is not a database column. Sorting by it orders by
                    // AccountName and then AccountID, both in the chosen direction.
                    if (sortMemberPath == "VAccountInfo")
                    {
                        // Example: a descending sort on VAccountInfo yields AccountName Desc, then
                        // AccountID Desc, both on the template table.
                        var nameSort = new SqlSort();
                        nameSort.ColumnName = Report.Model.ReportDB.TableColumn.ETemplate.AccountName;
                        nameSort.Order = order;
                        nameSort.TableName = MTemplate.TableName;
                        sorts.Add(nameSort);

					    var idSort = new SqlSort();
                        idSort.ColumnName = Report.Model.ReportDB.TableColumn.ETemplate.AccountID;
                        idSort.Order = order;
                        idSort.TableName = MTemplate.TableName;
                        sorts.Add(idSort);
                    }
                    else
                    {
                        var sort = new SqlSort();
                        sort.ColumnName = sortMemberPath;
                        sort.Order = order;
                        //默认排序
                        if (DataGridConfig.Template.ReportColumns.Contains(sortMemberPath))
                        {
                            sort.TableName = "";
                        }
                        else
                        {
                            sort.TableName = MTemplate.TableName;
                        }
                        this.sorts.Add(sort);
				    }
                }

                // Requeues the current dbKey object so the new order takes effect. If nothing is
                // loaded, dbKey is null and the request clears the center instead.
                ToDisplayCenter(this.dbKey);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        #endregion

        #region 一些方法

        /// <summary>
        /// 打印选中数据
        /// </summary>
        private void printSelect()
        {
            try
            {
                dataGridHelper.ToGetSelectCount();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 打印全部数据
        /// </summary>
        private void printAll()
        {
            return;
        }
        /// <summary>
        /// 跟据筛选器加载数据
        /// </summary>
        /// <param name="filter"></param>
        public void LoadDataByFilter(BaseReportFileFilter filter)
        {
            // Runs only outside debug mode.
            if (ReportApplication.Instance.NotDebug)
            {
                try
                {
                    //切换账户就清空原数据，让用户知道数据在重载
                    ToClearCenter();

                    // The clear above blocks until the grid is empty and sets the closed flag, so
                    // the load queued below always rebuilds the index. The filter and wheres are
                    // replaced after that clear and before queuing, since the load reads both.
                    // Because the filter is static, replacing it affects every instance.
                    mRecordReportFilter = filter;

                    wheres = new List<SqlWhere>();

                    // The key is built from the filter's account id with the TemplateRpt database
                    // type.
                    DBKey key = new DBKey();
                    key.Key = filter.AccountId.ToString();
                    key.DBType = EDBType.TemplateRpt;

                    // When the start date is today, the date-range filter is replaced by a single
                    // equality condition on RDate (today's date). Otherwise rows between StartDate
                    // and EndDate are selected.
                    if (filter.StartDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        wheres.Add(BLLFactory.Template.GetWhereEqual(ESqlConnectionSign.And, Report.Model.ReportDB.TableColumn.ETemplate.RDate, DateTime.Now.Date));
                    }
                    else
                    {
                        // EndDate is used only in this branch. With a start date of today, rows
                        // are limited to today even if EndDate is later.
                        wheres.Add(BLLFactory.Template.GetWhereBetweenAnd(ESqlConnectionSign.And, Report.Model.ReportDB.TableColumn.ETemplate.RDate, filter.StartDate, filter.EndDate));
                    }

                    ToDisplayCenter(key);
                }
                catch (Exception)
                {
                    // Only a fixed message is logged, not the exception itself.
                    MyLog.Log.Print.Error("加载数据到中心区时存在错误");
                }
            }
        }

        /// <summary>
        /// 导出CSV文件
        /// </summary>
        /// <param name="fileFilter"></param>
        /// <returns></returns>
        public bool Export(BaseReportFileFilter fileFilter)
        {
            // Only selected rows are exported. With none selected, a message is shown and false is
            // returned without calling the export command.
            List<long> lstIndex = GetSelectedList();
            List<List<string>> excelStrings = new List<List<string>>();
            if (lstIndex == null || lstIndex.Count == 0)
            {
                MessageDialog.Show(System.Windows.Application.Current.MainWindow, "请选择要导出数据的记录！");
                return false;
            }

            List<string> lstColumn = new List<string>();
            // Titles are looked up for each configured export column, in the configured order.
            lstColumn.AddRange(ExportColumnConfig.TemplateRpt);

            List<string> lstTitle = new List<string>();

            foreach (var column in lstColumn)
            {
                lstTitle.Add(ExportColumnSource.TemplateColumn[column].Title.ToString());
            }

            // The export key comes from fileFilter's account, not from the displayed dbKey; the
            // result is whatever the export command returns.
            return ReportCommand.ExportReportCommand(new DBKey { Key = fileFilter.AccountId.ToString(), DBType = EDBType.TemplateRpt }, lstTitle, lstIndex, fileFilter);
        }
        public static List<string> GetContentData(VTemplate templateRpt)
        {
            // A null row returns an empty list. A failure partway, such as a null field, is
            // logged, and the entries added so far are returned.
            List<string> lstContent = new List<string>();
            try
            {
                if (templateRpt != null)
                {
                    // Ten values in a fixed order: date range, account, plan, group, description,
                    // impressions, clicks, click rate, cost and average click price.
                    lstContent.Add(templateRpt.VDateRange);     //日期范围
                    lstContent.Add(templateRpt.VAccountName.ToString());             //账户名称
                    lstContent.Add(templateRpt.PlanName.ToString());                 //计划名称
                    lstContent.Add(templateRpt.GroupName.ToString());                //推广组名称
                    lstContent.Add(templateRpt.TemIdeaDes.ToString());  //创意描述
                    lstContent.Add(templateRpt.RImpression.ToString());       //展现次数
                    lstContent.Add(templateRpt.RClick.ToString());                   //点击次数
                    lstContent.Add(templateRpt.VRCtr);           //点击率
                    lstContent.Add(templateRpt.RCost.ToString());                    //花费
                    lstContent.Add(templateRpt.VRCpc);         //平均点击价格
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
            return lstContent;
        }
        #endregion
    }
}
