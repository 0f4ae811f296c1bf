/*
 * Wraps a city report row with display-ready text and a selection flag for binding. CopyNew fills
 * the row from a base report through the inherited Copy, then ReCal turns RCpc and RCtr into text,
 * then ProSelected is cleared. CopyDate instead copies every raw and display value from another
 * VCity, the selection flag included, so no recalculation runs. Each setter raises a change
 * notification named after its property. ReCal does work only when MyMacro.IsWCenter is true, and
 * CopyDate only when it is false.
 */
using System;
using Report.Model.Log;
using Pro.Common;
using System.Runtime.CompilerServices;

namespace Report.Model.ReportDB
{
    public class VCity : MCityReport
    {
        #region Field
        string _VProvinceName;
        string _VAccountName;
        string _VDateRange;
        /// <summary>
        /// Selection flag: CopyNew always resets it to false, while CopyDate carries over the
        /// source's value.
        /// </summary>
        bool _ProSelected;
        /// <summary>
        /// Percent text derived from RCtr; it stays null until ReCal or CopyDate assigns it.
        /// </summary>
        string _VRCtr;
        string _VRCpc;
        #endregion

        #region Property
        /// <summary>
        /// The string passed to NotifyPropertyChanged must match the property name, or listeners
        /// receive a name that no longer exists.
        /// </summary>
        public string VProvinceName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _VProvinceName; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _VProvinceName = value; NotifyPropertyChanged("VProvinceName"); }
        }
        public string VAccountName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _VAccountName; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _VAccountName = value; NotifyPropertyChanged("VAccountName"); }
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

        /// <summary>
        /// Formats RCpc with two decimals and RCtr as a percent, computed as RCtr /
        /// MyTools.CtrMultiples * 100. Example: a ratio of 0.0567 gives 5.67 and "5.67%", and a
        /// ratio of 0.055 gives "5.5%", because the trailing zero is lost once the value is a
        /// double again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ReCal()
        {
            if (MyMacro.IsWCenter)
            {
                try
                {
                    VRCpc = RCpc.ToString("f2");
                    // Tested on the raw value before dividing, so zero never reaches the "<0.01%"
                    // branch.
                    if (RCtr == 0)
                    {
                        VRCtr = "0%";
                    }
                    else
                    {
                        double ctr = ((double)RCtr / MyTools.CtrMultiples) * 100;
                        // Negative ratios also end up here, since they are below 0.01.
                        if (ctr < 0.01)
                        {
                            VRCtr = "<0.01%";
                        }
                        else
                        {
                            // Rounds by formatting to two decimals and converting the text back.
                            ctr = MyConvert.ToDouble(ctr.ToString("f2"));
                            // Caps the percent, so any ratio above 1 prints as "100%".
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
                    // The exception is logged and swallowed, so VRCpc can already hold new text
                    // while VRCtr keeps its old value.
                    MyLog.Log.Print.Error(ex);
                }
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// Null input is ignored. ReCal must come after Copy because it reads the RCpc and RCtr
        /// just copied. Unlike CopyNew in the sibling wrappers, this one leaves VDateRange
        /// untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopyNew(MCityReport model)
        {
            if (model != null)
            {
                this.Copy(model);
                this.ReCal();
                this.ProSelected = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopyDate(VCity model)
        {
            // Returns at once under MyMacro.IsWCenter, which is the condition under which ReCal
            // does its work.
            if (MyMacro.IsWCenter) { return; }
            if (model != null)
            {
                // Raw figures and the already formatted VRCpc and VRCtr are copied together, so
                // they stay consistent without calling ReCal.
                this.ID = model.ID;
                this.CityID = model.CityID;
                this.CityName = model.CityName;
                this.ProvinceName = model.ProvinceName;
                this.PlanID = model.PlanID;
                this.PlanName = model.PlanName;
                this.RDate = model.RDate;
                this.RCost = model.RCost;
                this.RImpression = model.RImpression;
                this.RClick = model.RClick;
                this.RCtr = model.RCtr;
                this.RCpc = model.RCpc;
                this.VAccountName = model.VAccountName;
                this.VDateRange = model.VDateRange;
                this.VRCpc = model.VRCpc;
                this.VRCtr = model.VRCtr;
                this.VProvinceName = model.VProvinceName;
                this.ProSelected = model.ProSelected;
            }
        }
        #endregion

        #region Constructor
        public VCity()
            : base()
        {

        }
        #endregion
    }
}
