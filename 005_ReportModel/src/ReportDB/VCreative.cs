/*
 * Wraps a creative report row with display text and a selection flag for binding. CopyNew copies a
 * base row through the inherited Copy, then sets VDateRange to that row's date in short form. It
 * then runs ReCalculation to format RCpc and RCtr, and finally clears ProSelected. CopyDate copies
 * every raw and display value from another VCreative, selection flag included, without
 * recalculating. ReCalculation and CopyDate both act only when MyMacro.IsWCenter is true.
 */
using System;
using Report.Model.Log;
using Pro.Common;
using System.Runtime.CompilerServices;

namespace Report.Model.ReportDB
{
    public class VCreative : MIdeaRpt
    {
        #region Field
        string _VAccountName;
        /// <summary>
        /// Selection flag: cleared by CopyNew and carried over by CopyDate.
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
        /// Each setter stores the value and then raises a notification whose name string must stay
        /// equal to the property name.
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
        /// When MyMacro.IsWCenter is false this does nothing, and the display strings keep whatever
        /// they held. RCtr is scaled to a percent as RCtr / MyTools.CtrMultiples * 100. A ratio of
        /// 0.12 gives 12 and "12%", and a ratio of 0.00004 gives 0.004 and "&lt;0.01%".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ReCalculation()
        {
            if (MyMacro.IsWCenter)
            {
                try
                {
                    // Two fixed decimals, so 1.5 becomes "1.50".
                    VRCpc = RCpc.ToString("f2");
                    if (RCtr == 0)
                    {
                        VRCtr = "0%";
                    }
                    else
                    {
                        double ctr = ((double)RCtr / MyTools.CtrMultiples) * 100;
                        // Negative ratios land here too, since they are below 0.01.
                        if (ctr < 0.01)
                        {
                            VRCtr = "<0.01%";
                        }
                        else
                        {
                            // The round trip through two-decimal text rounds the value. The later
                            // concatenation uses the default double format, so 12.50 prints as
                            // "12.5%".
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
                    // Errors are logged, not rethrown, so a failure can leave VRCpc updated and
                    // VRCtr stale.
                    MyLog.Log.Print.Error(ex);
                }
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// Null input is ignored. ReCalculation reads RCpc and RCtr, so it has to follow Copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopyNew(MIdeaRpt model)
        {
            if (model != null)
            {
                this.Copy(model);
                // ToShortDateString follows the current culture, so this text depends on machine
                // settings.
                this.VDateRange = model.RDate.ToShortDateString();
                this.ReCalculation();
                this.ProSelected = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopyDate(VCreative model)
        {
            // Copies only when MyMacro.IsWCenter is true.
            if (!MyMacro.IsWCenter) { return; }
            if (model != null)
            {
                // Display strings are copied as-is alongside the raw figures, which keeps them in
                // step without recalculation.
                this.ID = model.ID;
                this.AccountID = model.AccountID;
                this.AccountName = model.AccountName;
                this.IdeaID = model.IdeaID;
                this.IdeaTitle = model.IdeaTitle;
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
        public VCreative()
            : base()
        {

        }
        #endregion
    }
}
