/*
 * Wraps a keyword report row from MKeyword for display, adding text fields for position, CPC, CTR,
 * account and date, plus a selection flag; every setter raises NotifyPropertyChanged with its
 * property's name. CopyNew loads a raw MKeyword, copies its values, then derives the date, CPC,
 * CTR and average-position text. CopyDate duplicates another VKeyword, raw values and formatted
 * strings alike, without formatting again.
 */
using System;
using System.Runtime.CompilerServices;

namespace Report.Model.ReportDB
{
    public class VKeyword:MKeyword
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VKeyword()
        {
        }


        string vAvgPosition;
        public string VAvgPosition
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return this .vAvgPosition; }
             [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this .vAvgPosition = value;
                NotifyPropertyChanged("VAvgPosition");
            }
        }


        /// <summary>
        /// Not assigned anywhere in this class, including CopyNew and CopyDate, so it keeps
        /// whatever a caller last set.
        /// </summary>
        string vMAvgPosition;
        public string VMAvgPosition
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return this .vMAvgPosition; }
             [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this .vMAvgPosition = value;
                NotifyPropertyChanged("VMAvgPosition");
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

        string vDateRange;
        public string VDateRange
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return this .vDateRange; }
             [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this .vDateRange = value;
                NotifyPropertyChanged("VDateRange");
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
        /// Uses the same formatting as VGroup: RCpc becomes two-decimal text, and an RCtr of zero
        /// shows as "-". Values below 0.01 percent show as "&lt;0.01%"; others are rounded to two
        /// decimals, capped at 100 and suffixed with "%". Because the rounded value goes back
        /// through a double, 3.10 prints as "3.1%". A failure is logged and stops the remaining
        /// assignments.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void FormatReportValues()
        {
            try
            {
                this.VReportCpc = this.RCpc.ToString("f2");
                if (this.RCtr == 0)
                    this.VReportCtr = "-";
                else
                {
                    // The raw value is divided by CtrMultiples and then multiplied by 100, so a
                    // quotient of 0.5 becomes 50 and prints "50%".
                    double ctr = (double)this.RCtr / Pro.Common.MyTools.CtrMultiples * 100;
                    if (ctr < 0.01) this.VReportCtr = "<0.01%";
                    else
                    {
                        ctr = Pro.Common.MyConvert.ToDouble(ctr.ToString("f2"));
                        if (ctr > 100) ctr = 100;
                        this.VReportCtr = ctr + "%";
                    }
                }
            }
            catch (Exception ex)
            {
                Model.Log.MyLog.Log.Print .Error(ex);
            }
        }
 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopyNew(MKeyword model)
        {
            if (model != null)
            {
                // Copy must run before FormatReportValues, which reads RCpc and RCtr from this
                // object. VAvgPosition, in contrast, is read straight from model.RAvgPosition.
                Copy(model);
                this.VDateRange = model.RDate.ToShortDateString();
                FormatReportValues();
                // Average position as two-decimal text, so 2.4 becomes "2.40". Unlike the CTR,
                // trailing zeros are kept because the string is used directly.
                this.VAvgPosition=model.RAvgPosition.ToString("f2");
                this.ProSelected = false;
            }
        }

        /// <summary>
        /// Copies identifiers, raw values and formatted strings from another display row, so no
        /// formatting runs; VMAvgPosition is not copied.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopyDate(VKeyword model)
        {
            if (model != null)
            {
                this.ID = model.ID;//ID
                this.PlanID = model.PlanID;//计划id
                this.PlanName = model.PlanName;//计划名称
                this.GroupID = model.GroupID;//组id
                this.GroupName = model.GroupName;//组名称
                this.KeywordID = model.KeywordID;//关键词id
                this.KeywordName = model.KeywordName;//关键词名称
                this.RDate=model.RDate;
                this.RCost=model.RCost;
                this.RImpression=model.RImpression;
                this.RClick=model.RClick;
                this.RCtr = model.RCtr;
                this.RCpc = model.RCpc;
                this.RAvgPosition = model.RAvgPosition;
                this.VDateRange = model.VDateRange;
                this.VAccountName = model.VAccountName;
                this.VReportCpc = model.VReportCpc;
                this.VReportCtr = model.VReportCtr;
                this.VAvgPosition = model.VAvgPosition;
                this.ProSelected = model.ProSelected;
            }
        }
    }
}
