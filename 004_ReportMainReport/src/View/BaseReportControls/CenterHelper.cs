using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Windows;
using System.Windows.Input;
using Report.Bll;
using Report.DataInterface.Basic;
using Report.ExControls.Windows;
using Report.MainReport.Command;
using Report.MainReport.CustomControls.CenterGrid;
using Report.MainReport.Manage;
using Report.Model.CommEnum;
using Report.Model.Common;
using Report.Model.Log;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;

namespace Report.MainReport.View.BaseReportControls
{
    /// <summary>
    /// What the base-report grid helpers share, in CenterCreativeHelper's pattern: the panel's grid
    /// engine and its LIFO load queue, select-all (box and shortcut), column sorting, the no-data text,
    /// loading by filter and the export of the ticked rows. A level's helper gives its model and view
    /// row with the row's key, the B* reading of its grid (index query and rows), its data-access
    /// object (for the date condition), its DataGridConfig section and its export columns.
    /// </summary>
    public abstract class CenterHelper<TModel, TView> where TModel : new() where TView : TModel
    {
        private DataGridHelper dataGridHelper;
        private readonly CenterPanel ownerCenterControl;
        private readonly IBasicTable<TModel> mDal;
        private readonly List<SqlSort> mDefaultSort;
        private readonly SqlColumn mIndexColumn;
        /// <summary>
        /// 搜索查询条件
        /// </summary>
        protected BaseReportFileFilter mRecordReportFilter = new BaseReportFileFilter();
        private DBKey dbKey;
        private List<SqlSort> sorts;
        private List<SqlSort> oldSorts;
        private List<SqlWhere> wheres;
        //显示中心关闭
        private bool isShowCenterClosed;
        private LIFOTaskTimer mAddLoadTask;
        private readonly RoutedCommand myCommand = new RoutedCommand();
        private bool UpdatingSelectAll;

        protected CenterHelper(CenterPanel aControl, IBasicTable<TModel> aDal, List<SqlSort> aDefaultSort, SqlColumn aIndexColumn)
        {
            ownerCenterControl = aControl;
            mDal = aDal;
            mDefaultSort = aDefaultSort;
            mIndexColumn = aIndexColumn;
            sorts = aDefaultSort;
            oldSorts = aDefaultSort;
            if (ReportApplication.Instance.NotTest)
            {
                try
                {
                    InvokeHelper.InvokeOnCheck(aControl, delegate
                    {
                        mAddLoadTask = new LIFOTaskTimer(ASyncDataSqlAdd);
                        dataGridHelper = new DataGridHelper(aControl, aControl.CenterAccountGrid, aControl.MyScrollBar);
                    });
                    aControl.SelectAllCheck.Checked += (d, e) => SelectAll();
                    aControl.SelectAllCheck.Unchecked += (d, e) => UnSelectAll();
                    dataGridHelper.GridLoadData = GridLoadData;
                    dataGridHelper.GridRowKey = row => Key((TModel)row);
                    dataGridHelper.GridSelectCountChanged = (selectCount, allCount) => ChangeSelectAllCheckState(selectCount == 0 || allCount == 0 ? false : selectCount == allCount ? true : (bool?)null);
                    dataGridHelper.GridSelectIndexCommand = GridSelectIndexCommand;
                    dataGridHelper.GridSetSelectValue = (row, check) => SetSelected((TView)row, check);
                    dataGridHelper.GridSortBindingDataIndex = GridDataSort;
                    dataGridHelper.GridClearMateInfo = () => ChangeSelectAllCheckState(false);
                    dataGridHelper.NodataShowImage = aHasData => InvokeHelper.InvokeOnCheck(aControl, () => aControl.NoDataImage.Visibility = aHasData ? Visibility.Collapsed : Visibility.Visible);
                    dataGridHelper.IndexColumn = aIndexColumn;
                    dataGridHelper.InitControl();

                    //定义快捷键
                    HotkeyModel hotKey = HotkeyManager.GetHotkey("ExportData");
                    if (hotKey != null)
                    {
                        aControl.selectQuickKey.Command = myCommand;
                        aControl.selectQuickKey.Executed += (d, e) => SelectAll();
                        aControl.newQuickKey.Key = hotKey.Key;
                        aControl.newQuickKey.Modifiers = hotKey.Modifier;
                        aControl.newQuickKey.Command = myCommand;
                    }
                }
                catch (Exception ex)
                {
                    MyLog.Log.Print.Error(ex);
                }
            }
        }

        /// <summary>
        /// The row's key: the value of the column its table's report query picks rows by.
        /// </summary>
        protected abstract long Key(TModel aRow);

        protected abstract void SetSelected(TView aRow, bool aCheck);

        /// <summary>
        /// 表格数据加载: the rows of the keys over mRecordReportFilter's dates, in the keys' order.
        /// </summary>
        protected abstract List<object> GridLoadData(DBKey aKey, List<long> aUUIDs, SqlColumn[] aColumns);

        /// <summary>
        /// 生成查询表格序号的查询命令: each row's key, then the index column.
        /// </summary>
        protected abstract DbCommand GridSelectIndexCommand(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts, SqlColumn aIndexColumn);

        /// <summary>
        /// The CSV header: one title per field of the level's GetContentData.
        /// </summary>
        protected abstract List<string> ExportTitles(BaseReportFileFilter aFilter);

        /// <summary>
        /// The filter's days on the table's date (the index column): today's rows when it starts today.
        /// </summary>
        protected virtual List<SqlWhere> GetWheres(BaseReportFileFilter aFilter)
        {
            return new List<SqlWhere>
            {
                aFilter.StartDate.Date == DateTime.Now.Date
                    ? mDal.GetWhereEqual(ESqlConnectionSign.And, mIndexColumn.ColumnName, DateTime.Now.Date)
                    : mDal.GetWhereBetweenAnd(ESqlConnectionSign.And, mIndexColumn.ColumnName, aFilter.StartDate, aFilter.EndDate)
            };
        }

        /// <summary>
        /// 外部调用的方式来清空显示中心
        /// </summary>
        public void ToClearDisplayCenter()
        {
            ToDisplayCenter(null);
        }

        /// <summary>
        /// 跟据筛选器加载数据
        /// </summary>
        public void LoadDataByFilter(BaseReportFileFilter filter)
        {
            if (ReportApplication.Instance.NotDebug)
            {
                try
                {
                    //切换账户就清空原数据，让用户知道数据在重载
                    ClearDataToComplate();
                    while (dataGridHelper.BindingComplate == false)
                    {
                        System.Threading.Thread.Sleep(10);
                    }
                    mRecordReportFilter = filter;
                    wheres = GetWheres(filter);
                    ToDisplayCenter(new DBKey { Key = filter.AccountId.ToString(), DBType = EDBType.SQLite });
                }
                catch (Exception ex)
                {
                    MyLog.Log.Print.Error("加载数据到中心区时存在错误：" + ex);
                }
            }
        }

        /// <summary>
        /// 导出CSV文件（选中的行）
        /// </summary>
        public bool Export(BaseReportFileFilter fileFilter)
        {
            List<long> lstIndex = dataGridHelper.ToGetSelected();
            if (lstIndex == null || lstIndex.Count == 0)
            {
                MessageDialog.Show(Application.Current.MainWindow, "请选择要导出数据的记录！");
                return false;
            }
            return ReportCommand.ExportReportCommand(new DBKey { Key = fileFilter.AccountId.ToString(), DBType = EDBType.SQLite }, ExportTitles(fileFilter), lstIndex, fileFilter);
        }

        /// <summary>
        /// Queues a load of the key's rows (a null key: a clear); the newest request wins.
        /// </summary>
        private void ToDisplayCenter(DBKey akey)
        {
            try
            {
                mAddLoadTask.AddTask(new LIFOTaskState(akey));
            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error(e);
            }
        }

        private void ClearDataToComplate()
        {
            lock (this)
            {
                dbKey = null;
            }
            isShowCenterClosed = true;
            dataGridHelper.ToBindingDataClear();
        }

        /// <summary>
        /// 加载数据: the index again after a clear, another key or another order, else only the rows.
        /// </summary>
        private void ASyncDataSqlAdd(LIFOTaskState param)
        {
            if (ReportApplication.Instance.Test || param.TaskCancel)
            {
                return;
            }
            try
            {
                DBKey aKeyInParam = param.TaskParam as DBKey;
                if (aKeyInParam == null)
                {
                    ClearDataToComplate();
                    return;
                }
                bool isReloadDataIndex = isShowCenterClosed || !DataGridCompare.CompareDBKey(aKeyInParam, dbKey) || !DataGridCompare.CompareSqlSort(oldSorts, sorts);
                isShowCenterClosed = false;
                lock (this)
                {
                    dbKey = aKeyInParam;
                }
                oldSorts = sorts;
                if (isReloadDataIndex)
                {
                    dataGridHelper.ToLoadBindingDataIndex(dbKey, wheres, sorts, mRecordReportFilter);
                }
                else
                {
                    dataGridHelper.ToBindingDataUpdate(dbKey);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 表格--->全选按钮的状态 (without running the box's handlers)
        /// </summary>
        private void ChangeSelectAllCheckState(bool? value)
        {
            InvokeHelper.InvokeOnCheck(ownerCenterControl, delegate
            {
                UpdatingSelectAll = true;
                ownerCenterControl.SelectAllCheck.IsChecked = value;
                UpdatingSelectAll = false;
            });
        }

        /// <summary>
        /// 全选操作: ticks every key of the index (partly, while the index is still loading) and redraws the rows.
        /// </summary>
        private void SelectAll()
        {
            if (ReportApplication.Instance.Test || UpdatingSelectAll || dbKey == null)
            {
                return;
            }
            bool isAllIndex = dataGridHelper.BindingComplate;
            dataGridHelper.ToClearSelect();
            foreach (long uuid in dataGridHelper.ToGetIndexAll())
            {
                dataGridHelper.ToSetSelect(uuid);
            }
            ToDisplayCenter(dbKey);
            ChangeSelectAllCheckState(isAllIndex ? true : (bool?)null);
        }

        /// <summary>
        /// 取消全选
        /// </summary>
        private void UnSelectAll()
        {
            if (UpdatingSelectAll || dbKey == null || dataGridHelper.ToGetSelectCount() == 0)
            {
                return;
            }
            dataGridHelper.ToClearSelect();
            ToDisplayCenter(dbKey);
            ChangeSelectAllCheckState(false);
        }

        /// <summary>
        /// 处理排序事件: by the column's table column (a total by its name alone), or back to the default
        /// order; the index is loaded again.
        /// </summary>
        private void GridDataSort(string sortMemberPath, ListSortDirection? sortDirection)
        {
            if (ReportApplication.Instance.Test)
            {
                return;
            }
            if (string.IsNullOrEmpty(sortMemberPath) || sortDirection.HasValue == false)
            {
                sorts = mDefaultSort;
            }
            else
            {
                sorts = new List<SqlSort> { new SqlSort { ColumnName = sortMemberPath, TableName = BTable.Totals.ContainsKey(sortMemberPath) ? null : mIndexColumn.TableName, Order = sortDirection == ListSortDirection.Descending ? ESqlOrder.Desc : ESqlOrder.Asc } };
            }
            if (dbKey != null)
            {
                ToDisplayCenter(dbKey);
            }
        }
    }
}
