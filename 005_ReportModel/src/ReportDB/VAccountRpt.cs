using System;

namespace Report.Model.ReportDB
{
    /// <summary>
    /// Display row for an account report: the stored row plus the account name and the date
    /// range text shown with it.
    /// </summary>
    public class VAccountRpt : MAccountRpt
    {
        string _VAccountName;
        string _VDataRange;
        bool _ProSelected;

        public string VAccountName
        {
            get { return _VAccountName; }
            set { _VAccountName = value; NotifyPropertyChanged("VAccountName"); }
        }

        public string VDataRange
        {
            get { return _VDataRange; }
            set { _VDataRange = value; NotifyPropertyChanged("VDataRange"); }
        }

        /// <summary>
        /// Whether the row is ticked (for export).
        /// </summary>
        public bool ProSelected
        {
            get { return _ProSelected; }
            set { _ProSelected = value; NotifyPropertyChanged("ProSelected"); }
        }

        /// <summary>
        /// Loads a stored row and shows its own date as the range. A null model is ignored.
        /// </summary>
        public void CopyNew(MAccountRpt model)
        {
            if (model != null)
            {
                this.Copy(model);
                this.VDataRange = model.RDate.ToShortDateString();
            }
        }

        public VAccountRpt()
            : base()
        {
        }
    }
}
