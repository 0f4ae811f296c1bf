/*
 * Wraps a template report row with display text and a selection flag for binding. CopyNew applies
 * the inherited Copy, writes the row date in short form to VDateRange, and lets ReCalculation
 * format RCpc and RCtr. It then clears ProSelected. CopyDate mirrors another VTemplate field by
 * field, including its display strings and selection flag, with no recalculation. ReCalculation
 * and CopyDate both do their work only when MyMacro.IsWCenter is false.
 */
using System;
using Report.Model.Log;
using Pro.Common;
using System.Runtime.CompilerServices;

namespace Report.Model.ReportDB
{
    public class VTemplate : MTemplate
    {
        #region Field
        string _VAccountName;
        /// <summary>
        /// Selection flag: CopyNew sets it false, while CopyDate keeps the source's value.
        /// </summary>
        bool _ProSelected;
        string _VDateRange;
        string _VRCpc;
        /// <summary>
        /// Percent text built from RCtr; it is null until ReCalculation or CopyDate sets it.
        /// </summary>
        string _VRCtr;
        #endregion

        #region Property

        /// <summary>
        /// The literal passed to NotifyPropertyChanged must equal the property name, or listeners
        /// receive the wrong name.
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
        /// When MyMacro.IsWCenter is true this does nothing. Otherwise the percent is RCtr /
        /// MyTools.CtrMultiples * 100. A ratio of 0.2575 gives 25.75 and "25.75%", a ratio of
        /// 0.00003 gives "&lt;0.01%", and anything above 1 becomes "100%".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ReCalculation()
        {
            if (!MyMacro.IsWCenter)
            {
                try
                {
                    VRCpc = RCpc.ToString("f2");
                    // Zero is tested on the raw RCtr, so no division happens for it.
                    if (RCtr == 0)
                    {
                        VRCtr = "0%";
                    }
                    else
                    {
                        double ctr = ((double)RCtr / MyTools.CtrMultiples) * 100;
                        // Anything negative lands here as well, since it is below 0.01.
                        if (ctr < 0.01)
                        {
                            VRCtr = "<0.01%";
                        }
                        else
                        {
                            // Rounds by formatting to two decimals and converting back, so 25.7549
                            // becomes 25.75.
                            ctr = MyConvert.ToDouble(ctr.ToString("f2"));
                            if (ctr > 100)
                            {
                                ctr = 100;
                            }
                            // Default double formatting drops trailing zeros, so 25.50 shows as
                            // "25.5%".
                            VRCtr = ctr + "%";
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are logged, not rethrown, and values assigned before the failure
                    // stay in place.
                    MyLog.Log.Print.Error(ex);
                }
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// Null input is ignored. ReCalculation must follow Copy because it reads the copied RCpc
        /// and RCtr.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopyNew(MTemplate model)
        {
            if (model != null)
            {
                this.Copy(model);
                // The date text follows the current culture's short date pattern.
                this.VDateRange = model.RDate.ToShortDateString();
                this.ReCalculation();
                this.ProSelected = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopyDate(VTemplate model)
        {
            // Copies only when MyMacro.IsWCenter is false.
            if (MyMacro.IsWCenter) { return; }
            if (model != null)
            {
                // Raw figures and formatted strings are copied together, keeping the display
                // consistent without ReCalculation.
                this.ID = model.ID;
                this.AccountID = model.AccountID;
                this.AccountName = model.AccountName;
                this.TemplateID = model.TemplateID;
                this.TemIdeaID = model.TemIdeaID;
                this.TemIdeaDes = model.TemIdeaDes;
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
        public VTemplate()
            : base()
        {

        }
        #endregion
    }
}
