/*
 * Lets the user pick which accounts get a report, using two list boxes: one holds each account
 * whose ShenmaData.IsCloud is 1 and that is not yet chosen, the other holds the chosen ones. Add
 * and Remove move a view model between the _allAccount and _chosedAccount collections. Each list
 * box is bound to a List snapshot of its collection, so every change must be followed by a rebind,
 * either directly or through a search timer. Each search box restarts its own DispatcherTimer,
 * whose tick filters the matching collection by account name and rebinds it. On OK the chosen
 * collection becomes ResultAccount, which the caller reads after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Jwsem.MainSDK.Models;
using log4net;
using Report.Bll;
using BLLManager = Report.Bll.BLLManager;
using Report.ExControls.Windows;
using Report.MainReport.Config;
using Report.Model.Common;
using Report.Model.Log;

namespace Report.MainReport.Windows
{
    /// <summary>
    /// AddReport.xaml 的交互逻辑
    /// </summary>
    public partial class AddReport : PopupWindow
    {
        /// <summary>
        /// Accounts still available to add. The list box rows are these same instances, so removing
        /// the selected item works by reference.
        /// </summary>
        private ObservableCollection<MoudleAccountViewModel> _allAccount = new ObservableCollection<MoudleAccountViewModel>();
        /// <summary>
        /// Accounts picked for a report; Add keeps its count at or below MaxCount.
        /// </summary>
        private ObservableCollection<MoudleAccountViewModel> _chosedAccount = new ObservableCollection<MoudleAccountViewModel>();
        /// <summary>
        /// Read by the caller after closing: it is the caller's own collection after Cancel and the
        /// dialog's chosen collection after OK.
        /// </summary>
        public ObservableCollection<MoudleAccountViewModel> ResultAccount = new ObservableCollection<MoudleAccountViewModel>();
        /// <summary>
        /// One-shot debounce timers: each is started or restarted on every change and stopped by
        /// its own tick handler.
        /// </summary>
        private DispatcherTimer _allAccTimer;
        private DispatcherTimer _chosedTimer;
        /// <summary>
        /// Add refuses at count &gt;= MaxCount, while OK refuses only at count &gt; MaxCount.
        /// </summary>
        public int MaxCount = 1;//可添加最多报表数量
        /// <summary>
        /// _init runs before MaxCount is assigned, which works because MaxCount is read only in
        /// click handlers.
        /// </summary>
        public AddReport(ObservableCollection<MoudleAccountViewModel> aHadAcc,int aMax)
        {
            InitializeComponent();
            _init(aHadAcc);
            this.ResultAccount = aHadAcc;
            this.MaxCount = aMax;
        }

        private void _init(ObservableCollection<MoudleAccountViewModel> aHadAcc)
        {
            _init_GetLocalData(aHadAcc);

            this.Button_AddAcc.Click += _btn_Add_Click;
            this.Button_RemoveAcc.Click += _btn_Remove_Click;
            this.Button_Sure.Click += OnSureClick;
            this.Button_Cancle.Click += OnCancleClick;
            this.textBox_SearchAll.TextChanged += textBox_SearchAll_TextChanged;
            this.textBox_Search.TextChanged += textBox_Search_TextChanged;
            // 清空 empties the search box beside it; its list then shows all its accounts again.
            this.Button_ClearAll.Click += (d, e) => this.textBox_SearchAll.Clear();
            this.Button_Clear.Click += (d, e) => this.textBox_Search.Clear();

            this._allAccTimer = new DispatcherTimer();
            // The five-argument TimeSpan takes days, hours, minutes, seconds and milliseconds, so
            // TextSearchDelay is in milliseconds; for example, 300 gives a 0.3 s pause before
            // filtering.
            this._allAccTimer.Interval = new TimeSpan(0, 0,0,0, ReportConfig.TextSearchDelay);
            this._allAccTimer.Tick += _textAll_SearchChange;
            this._chosedTimer = new DispatcherTimer();
            this._chosedTimer.Interval = new TimeSpan(0, 0, 0, 0, ReportConfig.TextSearchDelay);
            this._chosedTimer.Tick += _text_SearchChange;
        }


        /// <summary>
        /// 获取总帐号列表
        /// </summary>
        private void _init_GetLocalData(ObservableCollection<MoudleAccountViewModel> aHadAcc)
        {
            try
            {
                // D_GetAccountList is a delegate; when none is set the method returns before
                // either list box is bound.
                if (BLLManager.AccountManager.D_GetAccountList == null)
                    return;
                var allList = BLLManager.AccountManager.D_GetAccountList();
                var cloudList = allList.FindAll(d => d.ShenmaData.IsCloud == 1);  //只取自动化 1：正常/自动化 0:正常/人工
                // When no account qualifies, _allAccount keeps its current content, which is empty
                // on first use.
                if (cloudList != null && cloudList.Count > 0)
                {
                    this._allAccount.Clear();
                    this._chosedAccount.Clear();
                    for (int i = 0; i < cloudList.Count; i++)
                    {
                        var item = cloudList[i];
                        var model = new MoudleAccountViewModel();
                        model.LoginName = item.LName;
                        model.VAccountName = item.AccName;
                        model.VAccountID = item.AccID;
                        model.VOnlineStatus = item.ShenmaData.OnlineStatus;
                        _allAccount.Add(model);
                    }
                }
                if (aHadAcc != null && aHadAcc.Count > 0)
                {
                    var _list = _allAccount.ToList();
                    var _remove = new List<MoudleAccountViewModel>();
                    foreach (var hadItem in aHadAcc)
                    {
                        // The caller's models are different instances from the ones built above,
                        // so they are matched by VAccountID rather than by reference. Example:
                        // available IDs 1, 2, 3 and caller ID 2 give an available list of 1 and 3
                        // and a chosen list of 2.
                        var listed = _list.Find(d => d.VAccountID == hadItem.VAccountID);
                        if (listed != null)
                            _remove.Add(listed);
                    }
                    _list.RemoveAll(d => _remove.Contains(d));
                    this._allAccount = new ObservableCollection<MoudleAccountViewModel>(_list);
                    // The chosen list is a copy of the caller's collection, so Add and Remove reach
                    // the caller only through ResultAccount when the dialog closes by OK.
                    this._chosedAccount = new ObservableCollection<MoudleAccountViewModel>(aHadAcc);
                }

                // Both list boxes get List snapshots, not the collections themselves, so later Add
                // or Remove on the collections stays invisible until an update method runs again.
                _init_UpdateListBox_AllAccountView(_allAccount.ToList());
                _init_UpdateListBox_RepoAccountView(_chosedAccount.ToList());
            }
            catch(Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        #region add/remove信号

        private void _btn_Add_Click(object sender, RoutedEventArgs e)
        {
            InvokeHelper.Invoke(this, () =>
            {
                try
                {
                    if (this.ListBox_AllAccount.SelectedItem == null)
                    {
                        MessageDialog.Show("请选择要添加的子账号");
                        return;
                    }
                    // Uses >= so an add that would pass the limit is refused: with MaxCount 1 and
                    // one chosen account, a second add shows the message.
                    if (this._chosedAccount != null && this._chosedAccount.Count >= MaxCount)
                    {
                        MessageDialog.Show(string.Format("最多添加{0}条报表", MaxCount));
                        return;
                    }
                    // SelectedItem comes from a filtered snapshot whose elements are the same
                    // objects as in _allAccount, so the Remove below finds it.
                    var selItem = this.ListBox_AllAccount.SelectedItem as MoudleAccountViewModel;
                    this._chosedAccount.Add(selItem);
                    this._allAccount.Remove(selItem);
                    // Restarting both timers rebinds the two lists after the delay, filtered by
                    // whatever text each search box holds.
                    this._restart_ChosedSearchTimer();
                    this._restart_AllSearchTimer();
                }
                catch(Exception ex)
                {
                    MyLog.Log.Print.Error(ex);
                }
            }, DispatcherPriority.Normal);
        }
        private void _btn_Remove_Click(object sender, RoutedEventArgs e)
        {
            InvokeHelper.Invoke(this, () =>
            {
                var selItem = this.ListBox_ReportAcc.SelectedItem as MoudleAccountViewModel;
                if (selItem == null)
                    return;
                this._chosedAccount.Remove(selItem);
                // Both lists are rebound here at once and unfiltered, without regard to any text
                // still in the search boxes.
                this._allAccount.Add(selItem);
                this._init_UpdateListBox_AllAccountView(_allAccount.ToList());
                this._init_UpdateListBox_RepoAccountView(_chosedAccount.ToList());
            }, DispatcherPriority.Normal);
        }

        #endregion

        #region 点击确认/取消时的操作

        /// <summary>
        /// 确定
        /// </summary>
        private void OnSureClick(object d, RoutedEventArgs e)
        {
            // Uses > because Add already stops at MaxCount, so only a caller collection larger
            // than aMax reaches this. For example, four accounts passed with aMax 3 keep the
            // dialog open until one is removed.
            if (this._chosedAccount != null && this._chosedAccount.Count > MaxCount)
            {
                MessageDialog.Show(string.Format("最多添加{0}条报表", MaxCount));
                return;
            }
            // Assigned before closing so the caller sees the chosen collection once the window is
            // gone.
            ResultAccount = _chosedAccount;
            InvokeHelper.Invoke(this, () =>
            {
                this.Close();
            }, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Cancel leaves ResultAccount as the collection passed to the constructor.
        /// </summary>
        private void OnCancleClick(object d, RoutedEventArgs e)
        {
            InvokeHelper.Invoke(this, () =>
            {
                this.Close();
            }, DispatcherPriority.Normal);
        }

        #endregion

        #region 文本改变时的操作

        private void _textAll_SearchChange(object d, EventArgs e)
        {
            try
            {
                // Filters a snapshot of the available accounts rather than the live collection.
                this._text_SearchAllChange(this._allAccount.ToList());
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
            finally
            {
                // Stopping in finally makes the timer fire once per pause in typing, even when
                // filtering throws.
                this._allAccTimer.Stop();
            }
        }

        private void _text_SearchChange(object d, EventArgs e)
        {
            try
            {
                // Calls the List overload of the same name, which does the filtering.
                this._text_SearchChange(this._chosedAccount.ToList());
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
            finally
            {
                this._chosedTimer.Stop();
            }
        }
        /// <summary>
        /// 搜索等待
        /// </summary>
        private void textBox_Search_TextChanged(object d, TextChangedEventArgs e)
        {
            try
            {
                // Each keystroke pushes the filter back by a full interval, so it runs only after
                // typing pauses.
                this._restart_ChosedSearchTimer();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        private void textBox_SearchAll_TextChanged(object d, TextChangedEventArgs e)
        {
            try
            {
                // Same restart logic as _restart_AllSearchTimer, written inline.
                if (this._allAccTimer.IsEnabled)
                    this._allAccTimer.Stop();
                this._allAccTimer.Start();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        #endregion

        #region 搜索账户等待状态
        /// <summary>
        /// 账号搜索
        /// </summary>
        private void _restart_ChosedSearchTimer()
        {
            try
            {
                // Stop followed by Start counts the interval again from zero instead of letting a
                // running interval end early.
                if (this._chosedTimer.IsEnabled)
                    this._chosedTimer.Stop();
                this._chosedTimer.Start();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 账户筛选
        /// </summary>
        private void _restart_AllSearchTimer()
        {
            try
            {
                if (this._allAccTimer.IsEnabled)
                    this._allAccTimer.Stop();
                this._allAccTimer.Start();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        #endregion

        #region 根据文本搜索
        /// <summary>
        /// 根据搜索文字筛选全部账户
        /// </summary>
        /// <param name="aList"></param>
        private void _text_SearchAllChange(List<MoudleAccountViewModel> aList)
        {
            try
            {
                string _searchText = string.Empty;
                // The box text is read inside InvokeHelper.Invoke on textBox_SearchAll and
                // trimmed, so a search made only of spaces shows the whole list.
                InvokeHelper.Invoke(textBox_SearchAll, () => { _searchText = textBox_SearchAll.Text.Trim(); }, DispatcherPriority.Normal);
                // With empty search text the input list is passed through unchanged.
                var resultList = aList;
                if (!string.IsNullOrEmpty(_searchText))
                {
                    resultList = new List<MoudleAccountViewModel>();
                    foreach (var item in aList)
                    {
                        // Matching is a case-insensitive substring test on the displayed name:
                        // searching "ab" keeps "XAbc" but not "XAcb".
                        if(item.VAccountName.ToLower().Contains(_searchText.ToLower()))
                        {
                            resultList.Add(item);
                        }
                    }
                }
                this._init_UpdateListBox_AllAccountView(resultList);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 根据搜索文字筛选已添加账户
        /// </summary>
        /// <param name="aList"></param>
        private void _text_SearchChange(List<MoudleAccountViewModel> aList)
        {
            try
            {
                string _searchText = string.Empty;
                // Works like _text_SearchAllChange but reads textBox_Search and rebinds the chosen
                // list.
                InvokeHelper.Invoke(textBox_Search, () => { _searchText = textBox_Search.Text.Trim(); }, DispatcherPriority.Normal);
                var resultList = aList;
                if (!string.IsNullOrEmpty(_searchText))
                {
                    resultList = new List<MoudleAccountViewModel>();
                    foreach (var item in aList)
                    {
                        if(item.VAccountName.ToLower().Contains(_searchText.ToLower()))
                        {
                            resultList.Add(item);
                        }
                    }
                }
                this._init_UpdateListBox_RepoAccountView(resultList);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        #endregion

        #region 刷新界面

        /// <summary>
        /// 刷新账户筛选界面
        /// </summary>
        /// <param name="aAccountList"></param>
        private void _init_UpdateListBox_AllAccountView(List<MoudleAccountViewModel> aAccountList)
        {
            InvokeHelper.Invoke(this, () =>
            {
                try
                {
                    // DisplayMemberPath makes each row show the VAccountName of its model.
                    this.ListBox_AllAccount.DisplayMemberPath = "VAccountName";
                    // Each call passes a fresh List, so the ListBox shows exactly this snapshot
                    // until the next call.
                    this.ListBox_AllAccount.ItemsSource = aAccountList;
                }
                catch (Exception ex)
                {
                    MyLog.Log.Print.Error(ex);
                }
            }, DispatcherPriority.Normal);
        }

        /// <summary>
        /// 刷新选中账户
        /// </summary>
        /// <param name="aAccountList"></param>
        private void _init_UpdateListBox_RepoAccountView(List<MoudleAccountViewModel> aAccountList)
        {
            InvokeHelper.Invoke(this, () =>
            {
                try
                {
                    // Same binding as for the available list, applied to ListBox_ReportAcc.
                    this.ListBox_ReportAcc.DisplayMemberPath = "VAccountName";
                    this.ListBox_ReportAcc.ItemsSource = aAccountList;
                }
                catch (Exception ex)
                {
                    MyLog.Log.Print.Error(ex);
                }
            }, DispatcherPriority.Normal);
        }
        #endregion
    }
}
