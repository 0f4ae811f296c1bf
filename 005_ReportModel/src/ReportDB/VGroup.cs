/*
 * Holds one group-level report row for display. The numeric values it inherits from MGroup are
 * paired with text fields a view can bind to, and every setter raises NotifyPropertyChanged with
 * the property's own name so bound controls refresh. CopyNew fills the object from a plain MGroup:
 * it derives the date text, CPC text and CTR text and clears the selection flag. CopyDate copies
 * another VGroup, taking both the raw values and its already formatted strings without formatting
 * again. Each display string is only as current as the last CopyNew, CopyDate or direct set.
 */
using System;
using System.Runtime.CompilerServices;

namespace Report.Model.ReportDB
{
    public class VGroup: MGroup  
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VGroup()
        {
        }

        private long vRegionID;
        public long VRegionID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return this .vRegionID; }
             [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this .vRegionID = value;
                // The notification fires on every assignment, even when the new value equals the
                // old one. The literal must match the property name exactly or bindings to it will
                // not refresh, and the same holds for each setter below.
                NotifyPropertyChanged("VRegionID");
            }
        }

        string vRegionName;
        public string VRegionName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return this .vRegionName; }
             [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this .vRegionName = value;
                NotifyPropertyChanged("VRegionName");
            }
        }

        long vCityID;
        public long VCityID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return this .vCityID; }
             [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this .vCityID = value;
                NotifyPropertyChanged("VCityID");
            }
        }

        string vCityName;
        public string VCityName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return this .vCityName; }
             [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this .vCityName = value;
                NotifyPropertyChanged("VCityName");
            }
        }

        string vProvinceName;
        public string VProvinceName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return this .vProvinceName; }
             [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this .vProvinceName = value;
                NotifyPropertyChanged("VProvinceName");
            }
        }

        string vAccountName;
        public string VAccountName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return this .vAccountName; }
             [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this .vAccountName = value;
                NotifyPropertyChanged("VAccountName");
            }
        }

        bool proSelected;
        public bool ProSelected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return this .proSelected; }
             [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this .proSelected = value;
                NotifyPropertyChanged("ProSelected");
            }
        }

        long vPlanID;
        public long VPlanID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return this .vPlanID; }
             [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this .vPlanID = value;
                NotifyPropertyChanged("VPlanID");
            }
        }

        string vPlanName;
        public string VPlanName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return this .vPlanName; }
             [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this .vPlanName = value;
                NotifyPropertyChanged("VPlanName");
            }
        }

        long vGroupID;
        public long VGroupID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return this .vGroupID; }
             [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this .vGroupID = value;
                NotifyPropertyChanged("VGroupID");
            }
        }

        string vGroupName;
        public string VGroupName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return this .vGroupName; }
             [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this .vGroupName = value;
                NotifyPropertyChanged("VGroupName");
            }
        }

        string vReportEndDate;
        public string VReportEndDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return this .vReportEndDate; }
             [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this .vReportEndDate = value;
                NotifyPropertyChanged("VReportEndDate");
            }
        }

        string vReportStartDate;
        public string VReportStartDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return this .vReportStartDate; }
             [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this .vReportStartDate = value;
                NotifyPropertyChanged("VReportStartDate");
            }
        }

        string vDataRange;
        public string VDataRange
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return this .vDataRange; }
             [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.vDataRange = value;
                NotifyPropertyChanged("VDataRange");
            }
        }

        DeviceType vReportType;
        public DeviceType VReportType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return this .vReportType; }
             [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this .vReportType = value;
                NotifyPropertyChanged("VReportType");
            }
        }

        double vReportCost;
        public double VReportCost
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return this .vReportCost; }
             [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this .vReportCost = value;
                NotifyPropertyChanged("VReportCost");
            }
        }

        long vReportImpression;
        public long VReportImpression
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return this .vReportImpression; }
             [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this .vReportImpression = value;
                NotifyPropertyChanged("VReportImpression");
            }
        }

        long vReportClick;
        public long VReportClick
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return this .vReportClick; }
             [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this .vReportClick = value;
                NotifyPropertyChanged("VReportClick");
            }
        }

        /// <summary>
        /// Kept as text rather than a number because FormatReportValues stores a percentage string
        /// such as "12.35%", the marker "&lt;0.01%", or "-" when the raw CTR is zero.
        /// </summary>
        string vReportCtr;
        public string VReportCtr
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return this .vReportCtr; }
             [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this .vReportCtr = value;
                NotifyPropertyChanged("VReportCtr");
            }
        }

        /// <summary>
        /// Two-decimal text of RCpc, written by FormatReportValues; for example an RCpc of 1.5
        /// becomes "1.50".
        /// </summary>
        string vReportCpc;
        public string VReportCpc
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return this .vReportCpc; }
             [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this .vReportCpc = value;
                NotifyPropertyChanged("VReportCpc");
            }
        }

        /// <summary>
        /// Builds VReportCpc and VReportCtr from RCpc and RCtr on this object, so it must run after
        /// those raw values are in place. Any exception is logged and swallowed. Fields assigned
        /// before the failure keep their new values and the rest keep their old ones, so a failure
        /// in the CTR branch leaves VReportCpc updated and VReportCtr stale.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void FormatReportValues()
        {
            try
            {
                this.VReportCpc = this.RCpc.ToString("f2");
                // A zero raw CTR shows as a dash instead of "0%".
                if (this.RCtr == 0)
                    this.VReportCtr = "-";
                else
                {
                    // Casting to double first keeps the division in floating point, and the
                    // quotient is scaled by 100 into a percentage, so a quotient of 0.123456 gives
                    // ctr 12.3456.
                    double ctr = (double)this.RCtr / Pro.Common.MyTools.CtrMultiples * 100;
                    // Any value under 0.01, including a negative one, shows as "<0.01%" instead of
                    // rounding to 0.00.
                    if (ctr < 0.01) this.VReportCtr = "<0.01%";
                    else
                    {
                        // Rounds to two decimals by formatting with f2 and parsing back, so
                        // 12.3456 becomes 12.35. Because the result is a double again, trailing
                        // zeros are lost, and 12.5 later prints as "12.5%" not "12.50%".
                        ctr = Pro.Common.MyConvert.ToDouble(ctr.ToString("f2"));
                        // Caps the displayed percentage at 100 whatever the raw ratio is.
                        if (ctr > 100) ctr = 100;
                        this.VReportCtr = ctr + "%";
                    }
                }
            }
            catch (Exception ex)
            {
                Model.Log.MyLog.Log.Print.Error(ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopyNew(MGroup model)
        {
            // A null source leaves every field unchanged and raises no notifications.
            if (model != null)
            {
                // Copy runs first because FormatReportValues reads RCpc and RCtr from this object
                // rather than from model.
                Copy(model);
                // VDataRange holds only the single day of the source row's RDate, as short date
                // text.
                this.VDataRange = model.RDate.ToShortDateString();              
                FormatReportValues();
                // Each freshly loaded row starts unselected.
                this.ProSelected = false;
            }
        }

        /// <summary>
        /// Copies from another display row rather than a raw MGroup. The formatted strings are
        /// taken as they are instead of being rebuilt, so they match the source's display even if
        /// its raw values changed after formatting. VAccountName, the region, city and province
        /// fields, VPlanID, VPlanName, VGroupID, VGroupName and the VReport date, type, cost,
        /// impression and click fields are not copied and keep their current values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopyDate(VGroup model)
        {
            if (model != null)
            {
                this.ID = model.ID;//ID
                this.PlanID = model.PlanID;//计划id
                this.PlanName = model.PlanName;//计划名称
                this.GroupID = model.GroupID;//组id
                this.GroupName = model.GroupName;//组名称
                this.RDate=model.RDate;
                this.RCost=model.RCost;
                this.RImpression=model.RImpression;
                this.RClick=model.RClick;
                this.RCtr=model.RCtr;
                this.RCpc=model.RCpc ;
                this.VDataRange = model.VDataRange;
                this.VReportCpc = model.VReportCpc;
                this.VReportCtr = model.VReportCtr;
                this.ProSelected = model.ProSelected;
            }
        }
    }
}
