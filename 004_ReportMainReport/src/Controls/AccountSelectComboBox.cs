using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Report.Bll.BLLManager;
using Report.Model.Common;

namespace Report.MainReport.Controls
{
    /// <summary>
    /// An account as the account box lists it.
    /// </summary>
    public class MAccountSelect
    {
        public long AccounID { get; set; }

        public string AccountName { get; set; }
    }

    /// <summary>
    /// Picks one of the host's automated accounts; SelectedItemChanged gives the picked account's ID.
    /// </summary>
    public class AccountSelectComboBox : ComboBox
    {
        public event Action<long> SelectedItemChanged;

        public AccountSelectComboBox()
        {
            DisplayMemberPath = nameof(MAccountSelect.AccountName);
            SelectionChanged += (d, e) =>
            {
                if (SelectedItem != null && SelectedItemChanged != null)
                {
                    SelectedItemChanged(SelectedItem.AccounID);
                }
            };
        }

        public new MAccountSelect SelectedItem { get { return base.SelectedItem as MAccountSelect; } }

        /// <summary>
        /// Lists the host's automated accounts again and picks the given one.
        /// </summary>
        public void ToSelect(MoudleAccountViewModel aAccount)
        {
            List<MAccountSelect> accounts = AccountManager.D_GetAccountList == null ? new List<MAccountSelect>()
                : AccountManager.D_GetAccountList().Where(a => a.ShenmaData.IsCloud == 1).Select(a => new MAccountSelect { AccounID = a.AccID, AccountName = a.AccName }).ToList();
            ItemsSource = accounts;
            base.SelectedItem = accounts.FirstOrDefault(a => a.AccounID == aAccount.VAccountID);
        }

        public void ToClear()
        {
            base.SelectedItem = null;
        }
    }
}
