using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Report.MainReport.Common;
using Report.MainReport.Config;
using Report.Model.Common;
using Report.Model.Log;
using Report.Model.SQL.Model;

namespace Report.MainReport.CustomControls.CenterGrid
{
    /// <summary>
    /// The grid engine of a report panel. A load runs the index query (GridSelectIndexCommand, whose
    /// first column is each row's key), then reads the rows of those keys through GridLoadData (whole
    /// rows, in the keys' order, ReportConfig.TaskCount keys at a time) and binds them all to the grid,
    /// which virtualizes them, so the panel's separate scroll bar stays hidden. The engine keeps the
    /// ticked keys across reloads, handles the rows' tick boxes and the column-header sorting (handed
    /// to GridSortBindingDataIndex, which reloads in the new order), and says whether there is data.
    /// Loads run on the caller's thread; the grid is changed on its own thread.
    /// </summary>
    public class DataGridHelper
    {
        private readonly UserControl mOwner;
        private readonly DataGrid mGrid;
        private readonly ScrollBar mScrollBar;
        private readonly HashSet<long> mSelected = new HashSet<long>();
        private List<long> mIndexs = new List<long>();
        private List<object> mRows = new List<object>();
        private List<long> mRowKeys = new List<long>();

        public DataGridHelper(UserControl aOwner, DataGrid aGrid, ScrollBar aScrollBar)
        {
            mOwner = aOwner;
            mGrid = aGrid;
            mScrollBar = aScrollBar;
        }

        /// <summary>Copies a reloaded row into the bound row of the same key (else bound rows are replaced).</summary>
        public Action<object, object> GridCopyItem { get; set; }

        /// <summary>The rows of the given keys, in their order (columns null: whole rows).</summary>
        public Func<DBKey, List<long>, SqlColumn[], List<object>> GridLoadData { get; set; }

        /// <summary>A row's key, where a key may have several rows; without it the rows are taken one per key.</summary>
        public Func<object, long> GridRowKey { get; set; }

        /// <summary>Told the number of ticked keys and of all keys when either changes.</summary>
        public Action<int, int> GridSelectCountChanged { get; set; }

        /// <summary>The index query: each row's key first.</summary>
        public Func<DBKey, List<SqlWhere>, List<SqlSort>, SqlColumn, DbCommand> GridSelectIndexCommand { get; set; }

        /// <summary>Shows a row as ticked or not.</summary>
        public Action<object, bool> GridSetSelectValue { get; set; }

        /// <summary>Told the column and direction the user sorts by (none: back to the default order).</summary>
        public Action<string, ListSortDirection?> GridSortBindingDataIndex { get; set; }

        /// <summary>Told when the grid is cleared.</summary>
        public Action GridClearMateInfo { get; set; }

        /// <summary>Told after each binding whether there are rows.</summary>
        public Action<bool> NodataShowImage { get; set; }

        /// <summary>The helper's default sort order.</summary>
        public List<SqlSort> DefaultSorts { get; set; }

        /// <summary>The helper's shown columns (the rows are read whole, so each carries its key and date).</summary>
        public SqlColumn[] ShowColumns { get; set; }

        /// <summary>The column the index query selects after the keys.</summary>
        public SqlColumn IndexColumn { get; set; }

        /// <summary>False while a clear or load is running.</summary>
        public bool BindingComplate { get; private set; } = true;

        public void InitControl()
        {
            mGrid.AutoGenerateColumns = false;
            mGrid.CanUserAddRows = false;
            mGrid.IsReadOnly = true;
            mGrid.Sorting += Grid_Sorting;
            mGrid.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(Grid_CheckClick));
            mScrollBar.Visibility = Visibility.Collapsed;
        }

        public void ToBindingDataClear()
        {
            BindingComplate = false;
            lock (mSelected)
            {
                mIndexs = new List<long>();
                mSelected.Clear();
            }
            Bind(new List<object>(), new List<long>());
            GridClearMateInfo?.Invoke();
            BindingComplate = true;
        }

        /// <summary>
        /// Reads the keys in the given order, drops the ticks of keys no longer there, and binds their rows.
        /// </summary>
        public void ToLoadBindingDataIndex(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts, BaseReportFileFilter aFilter)
        {
            BindingComplate = false;
            try
            {
                List<long> indexs = new List<long>();
                HashSet<long> seen = new HashSet<long>();
                using (DbDataReader reader = GridSelectIndexCommand(aKey, aWheres, aSorts, IndexColumn).ExecuteReader())
                {
                    while (reader.Read())
                    {
                        long key = Convert.ToInt64(reader[0]);
                        if (seen.Add(key))
                        {
                            indexs.Add(key);
                        }
                    }
                }
                lock (mSelected)
                {
                    mIndexs = indexs;
                    mSelected.IntersectWith(seen);
                }
                LoadRows(aKey);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
            finally
            {
                BindingComplate = true;
            }
        }

        /// <summary>
        /// Reads the rows of the same keys again (their figures and ticks) and binds them.
        /// </summary>
        public void ToBindingDataUpdate(DBKey aKey)
        {
            BindingComplate = false;
            try
            {
                LoadRows(aKey);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
            finally
            {
                BindingComplate = true;
            }
        }

        /// <summary>The ticked keys, in the grid's order.</summary>
        public List<long> ToGetSelected()
        {
            lock (mSelected)
            {
                return mIndexs.Where(mSelected.Contains).ToList();
            }
        }

        public void ToClearSelect()
        {
            lock (mSelected)
            {
                mSelected.Clear();
            }
        }

        public List<long> ToGetIndexAll()
        {
            lock (mSelected)
            {
                return new List<long>(mIndexs);
            }
        }

        /// <summary>Ticks the key; its rows show it at the next binding.</summary>
        public void ToSetSelect(long aUuid)
        {
            lock (mSelected)
            {
                mSelected.Add(aUuid);
            }
        }

        public int ToGetSelectCount()
        {
            lock (mSelected)
            {
                return mSelected.Count;
            }
        }

        private void LoadRows(DBKey aKey)
        {
            List<object> rows = new List<object>();
            List<long> keys = new List<long>();
            foreach (List<long> part in TaskSplitHelper<long>.SplitCollectionsByPer(ToGetIndexAll(), ReportConfig.TaskCount))
            {
                List<object> partRows = GridLoadData(aKey, part, null);
                for (int i = 0; i < partRows.Count; i++)
                {
                    rows.Add(partRows[i]);
                    keys.Add(GridRowKey != null ? GridRowKey(partRows[i]) : part[i]);
                }
            }
            lock (mSelected)
            {
                for (int i = 0; i < rows.Count; i++)
                {
                    GridSetSelectValue?.Invoke(rows[i], mSelected.Contains(keys[i]));
                }
            }
            Bind(rows, keys);
        }

        private void Bind(List<object> aRows, List<long> aKeys)
        {
            mOwner.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (GridCopyItem != null && aKeys.Count > 0 && aKeys.SequenceEqual(mRowKeys))
                {
                    for (int i = 0; i < aRows.Count; i++)
                    {
                        GridCopyItem(mRows[i], aRows[i]);
                    }
                }
                else
                {
                    mRows = aRows;
                    mRowKeys = aKeys;
                    mGrid.ItemsSource = aRows;
                }
                NodataShowImage?.Invoke(aRows.Count > 0);
                GridSelectCountChanged?.Invoke(ToGetSelectCount(), ToGetIndexAll().Count);
            }));
        }

        /// <summary>
        /// A row's tick box (bound to the row) ticks or unticks its key, and every row of that key.
        /// </summary>
        private void Grid_CheckClick(object sender, RoutedEventArgs e)
        {
            CheckBox box = e.OriginalSource as CheckBox;
            int row = box == null ? -1 : mRows.IndexOf(box.DataContext);
            if (row < 0)
            {
                return;
            }
            long key = mRowKeys[row];
            bool check = box.IsChecked == true;
            lock (mSelected)
            {
                if (check)
                {
                    mSelected.Add(key);
                }
                else
                {
                    mSelected.Remove(key);
                }
            }
            for (int i = 0; i < mRows.Count; i++)
            {
                if (mRowKeys[i] == key)
                {
                    GridSetSelectValue?.Invoke(mRows[i], check);
                }
            }
            GridSelectCountChanged?.Invoke(ToGetSelectCount(), ToGetIndexAll().Count);
        }

        /// <summary>
        /// A header click sorts ascending, then descending, then back to the default order; the helper reloads.
        /// </summary>
        private void Grid_Sorting(object sender, DataGridSortingEventArgs e)
        {
            e.Handled = true;
            ListSortDirection? direction = e.Column.SortDirection == null ? ListSortDirection.Ascending
                : e.Column.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : (ListSortDirection?)null;
            foreach (DataGridColumn column in mGrid.Columns)
            {
                column.SortDirection = null;
            }
            e.Column.SortDirection = direction;
            GridSortBindingDataIndex?.Invoke(e.Column.SortMemberPath, direction);
        }
    }
}
