namespace Report.Model.MReportClient
{
    /// <summary>
    /// Report list row: the stored file row plus its selection flag and generation progress.
    /// </summary>
    public class VReportFileNew : MReportFile
    {
        bool _ProSelected;
        double _CurrentValue;

        public bool ProSelected
        {
            get { return _ProSelected; }
            set { _ProSelected = value; NotifyPropertyChanged("ProSelected"); }
        }

        /// <summary>
        /// Generation progress, 0 to 100.
        /// </summary>
        public double CurrentValue
        {
            get { return _CurrentValue; }
            set { _CurrentValue = value; NotifyPropertyChanged("CurrentValue"); }
        }

        public VReportFileNew()
            : base()
        {
        }
    }
}
