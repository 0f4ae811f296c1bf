/*
 * Wraps a sublink report row with display text and a selection flag for binding. CopyNew runs the
 * inherited Copy, stores the row date in short form in VDateRange, and formats RCpc and RCtr
 * through ReCalculation. It then clears ProSelected. CopyDate transfers every raw and display
 * value from another VSublinkRpt, keeping its selection flag and skipping recalculation.
 * ReCalculation and CopyDate both act only when MyMacro.IsWCenter is false.
 */
using System;
using Report.Model.Log;
using Pro.Common;
using System.Runtime.CompilerServices;

namespace Report.Model.ReportDB
{
    public class VSublinkRpt : MSublinkRpt
    {
        #region Field
        string _VAccountName;
        /// <summary>
        /// Selection flag: reset by CopyNew and copied by CopyDate.
        /// </summary>
        bool _ProSelected;
        string _VDateRange;
        string _VRCpc;
        /// <summary>
        /// Percent text derived from RCtr; it is null until ReCalculation or CopyDate assigns it.
        /// </summary>
        string _VRCtr;
        #endregion

        #region Property

        /// <summary>
        /// Setters raise change notifications by literal name, so renaming a property means
        /// updating its string too.
        /// </summary>
        public string VRCtr
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _VRCtr; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _VRCtr = value; NotifyPropertyChanged("VRCtr"); }
        }
        public string VRCpc
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _VRCpc; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _VRCpc = value; NotifyPropertyChanged("VRCpc"); }
        }
        public string VDateRange
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _VDateRange; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _VDateRange = value; NotifyPropertyChanged("VDateRange"); }
        }

        public bool ProSelected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ProSelected; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ProSelected = value; NotifyPropertyChanged("ProSelected"); }
        }

        public string VAccountName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _VAccountName; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _VAccountName = value; NotifyPropertyChanged("VAccountName"); }
        }

        /// <summary>
        /// When MyMacro.IsWCenter is true this does nothing. Otherwise RCtr is turned into a
        /// percent as RCtr / MyTools.CtrMultiples * 100. A ratio of 0.034 gives 3.4 and "3.4%", a
        /// ratio of 0.000001 gives "&lt;0.01%", and a ratio of 1.2 is capped to "100%".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ReCalculation()
        {
            if (!MyMacro.IsWCenter)
            {
                try
                {
                    VRCpc = RCpc.ToString("f2");
                    // Zero is caught on the raw value before any division.
                    if (RCtr == 0)
                    {
                        VRCtr = "0%";
                    }
                    else
                    {
                        double ctr = ((double)RCtr / MyTools.CtrMultiples) * 100;
                        // Negative ratios also fall here, since they are below 0.01.
                        if (ctr < 0.01)
                        {
                            VRCtr = "<0.01%";
                        }
                        else
                        {
                            // Rounds through two-decimal text. The final text drops trailing zeros
                            // because it uses the default double format.
                            ctr = MyConvert.ToDouble(ctr.ToString("f2"));
                            if (ctr > 100)
                            {
                                ctr = 100;
                            }
                            VRCtr = ctr + "%";
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged and swallowed, so one display string may be updated
                    // while the other is not.
                    MyLog.Log.Print.Error(ex);
                }
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// Null input is ignored. The order matters: ReCalculation reads the RCpc and RCtr that
        /// Copy has just written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopyNew(MSublinkRpt model)
        {
            if (model != null)
            {
                this.Copy(model);
                // The short date format follows the current culture.
                this.VDateRange = model.RDate.ToShortDateString();
                this.ReCalculation();
                this.ProSelected = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopyDate(VSublinkRpt model)
        {
            // Copies only when MyMacro.IsWCenter is false.
            if (MyMacro.IsWCenter) { return; }
            if (model != null)
            {
                // Formatted strings are copied together with the raw values, so they match without
                // calling ReCalculation.
                this.ID = model.ID;
                this.AccountID = model.AccountID;
                this.AccountName = model.AccountName;
                this.SublinkID = model.SublinkID;
                this.SublinkDes = model.SublinkDes;
                this.PlanID = model.PlanID;
                this.PlanName = model.PlanName;
                this.GroupID = model.GroupID;
                this.GroupName = model.GroupName;
                this.RDate = model.RDate;
                this.RCost = model.RCost;
                this.RImpression = model.RImpression;
                this.RClick = model.RClick;
                this.RCpc = model.RCpc;
                this.RCtr = model.RCtr;
                this.VDateRange = model.VDateRange;
                this.VAccountName = model.VAccountName;
                this.VRCpc = model.VRCpc;
                this.VRCtr = model.VRCtr;
                this.ProSelected = model.ProSelected;
            }
        }

        #endregion

        #region Constructor
        public VSublinkRpt()
            : base()
        {

        }
        #endregion
    }
}
