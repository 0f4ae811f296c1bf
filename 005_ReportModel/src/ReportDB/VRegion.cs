/*
 * Extends the account-region row with display-only values: province and account names, a date
 * range, a selection flag, and CPC and CTR as ready-formatted text. Each setter stores its value
 * and then raises a change notification named after the property. CopyNew takes a base row, copies
 * it in, and only then derives the formatted text from the copied figures. CopyDate instead copies
 * every field, display text included, from another VRegion and does not reformat anything.
 */
using System;
using System.Runtime.CompilerServices;
using Pro.Common;

namespace Report.Model.ReportDB
{
    public class VRegion : MAccountRegion
    {
        private string _VProvinceName;//省份名称
        private string _VAccountName;//账户名称
        private string _VDateRange;   // 日期区间
        private bool _ProSelected;  // 是否选中
        private string _VRCtr;
        private string _VRCpc;
        /// <summary>
        /// Every setter in this class passes its property name as a string literal to
        /// NotifyPropertyChanged. Renaming a property means changing that string as well.
        /// </summary>
        public string VProvinceName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._VProvinceName; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this._VProvinceName = value; this.NotifyPropertyChanged("VProvinceName"); }
        }
        public string VAccountName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._VAccountName; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this._VAccountName = value; this.NotifyPropertyChanged("VAccountName"); }
        }
        public string VDateRange
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._VDateRange; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this._VDateRange = value; this.NotifyPropertyChanged("VDateRange"); }
        }
        public bool ProSelected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._ProSelected; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this._ProSelected = value; this.NotifyPropertyChanged("ProSelected"); }
        }
        public string VRCtr
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._VRCtr; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this._VRCtr = value; this.NotifyPropertyChanged("VRCtr"); }
        }
        public string VRCpc
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._VRCpc; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this._VRCpc = value; this.NotifyPropertyChanged("VRCpc"); }
        }

        /// <summary>
        /// Turns the numeric RCpc and RCtr into display text. VRCpc uses the "C" currency format of
        /// the current culture. For VRCtr, zero shows as "0.00%". Any other value is divided by
        /// MyTools.CtrMultiples and multiplied by 100 to give a percentage.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FormatReportValues()
        {
            // Any exception raised while formatting is logged and swallowed. VRCpc and VRCtr then
            // keep whatever was last assigned before the failure.
            try
            {
                VRCpc = RCpc.ToString("C");
                if (RCtr == 0) VRCtr = "0.00%";
                else
                {
                    // The cast to double makes the division floating-point even if RCtr is an
                    // integer type. A ratio of 0.1234 gives a ctr of 12.34.
                    double ctr = (double)RCtr / MyTools.CtrMultiples * 100;
                    // Positive values below 0.01, and any negative value, show as "<0.01%" rather
                    // than rounding to zero.
                    if (ctr < 0.01) VRCtr = "<0.01%";
                    else
                    {
                        // Rounds by formatting to two decimals and parsing back, then caps the
                        // result at 100, so 150 shows as "100%". Concatenation uses the default
                        // double format, so 12.50 shows as "12.5%", not "12.50%".
                        ctr = MyConvert.ToDouble(ctr.ToString("F2")); if (ctr > 100) ctr = 100;
                        VRCtr = ctr + "%";
                    }
                }
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// A null model leaves the object unchanged. This method does not set VProvinceName,
        /// VAccountName or VDateRange itself, and it clears ProSelected after each copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopyNew(MAccountRegion model)
        {
            if (model != null)
            {
                // Copy must run before FormatReportValues, which reads the freshly copied RCpc and
                // RCtr.
                Copy(model);
                FormatReportValues();
                ProSelected = false;
            }
        }
        /// <summary>
        /// Copies field by field from another VRegion. A null model leaves the object unchanged.
        /// FormatReportValues is not called, so VRCpc and VRCtr keep the source's text exactly as
        /// it was formatted there.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopyDate(VRegion model)
        {
            if (model != null)
            {
                this.ID = model.ID;
                this.RegionID = model.RegionID;
                this.RegionName = model.RegionName;
                this.PlanID = model.PlanID;
                this.PlanName = model.PlanName;
                this.RDate = model.RDate;
                this.RCost = model.RCost;
                this.RImpression = model.RImpression;
                this.RClick = model.RClick;
                this.RCtr = model.RCtr;
                this.RCpc = model.RCpc;

                // The display fields and the selection flag are copied as they stand rather than
                // rederived from the numeric fields above.
                this.VAccountName = model.VAccountName;
                this.VDateRange = model.VDateRange;
                this.VRCpc = model.VRCpc;
                this.VRCtr = model.VRCtr;
                this.VProvinceName = model.VProvinceName;
                this.ProSelected = model.ProSelected;
            }
        }
    }
}
