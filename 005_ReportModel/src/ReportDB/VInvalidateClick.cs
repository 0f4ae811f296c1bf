/*
 * Wraps an invalid-click record from MInvalidClick for display, adding bindable text fields and a
 * selection flag whose setters each raise NotifyPropertyChanged under the property's name. CopyNew
 * loads a raw record and derives VInvalidCtr from InvalidCtr, while CopyDate copies another
 * display row including its already formatted text.
 */
using System;
using System.Runtime.CompilerServices;

namespace Report.Model.ReportDB
{
    public class VInvalidateClick:MInvalidClick
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VInvalidateClick()
        {
        }

        long levelID;
        public long LevelID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return this .levelID; }
             [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this .levelID = value;
                NotifyPropertyChanged("LevelID");
            }
        }

        string vAccountName;
        public string VAccountName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return this .vAccountName; }
             [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this .vAccountName = value;this .NotifyPropertyChanged("VAccountName");
            }
        }

        string vInvalidCtr;
        public string VInvalidCtr
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return this .vInvalidCtr; }
             [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this .vInvalidCtr = value;
                NotifyPropertyChanged("VInvalidCtr");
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

        /// <summary>
        /// Formats InvalidCtr the same way VGroup formats its CTR. Zero gives "-", values under
        /// 0.01 percent give "&lt;0.01%", and others are rounded to two decimals and capped at 100,
        /// so a ratio of 0.004567 to CtrMultiples prints "0.46%". Exceptions are logged and leave
        /// VInvalidCtr as it was.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void FormatInvalidCtr()
        {
            try
            {
                if (this.InvalidCtr == 0)
                    this.VInvalidCtr = "-";
                else
                {
                    // Casting before dividing keeps a ratio below one from being truncated to zero
                    // if both operands are integral.
                    double ctr = (double)this.InvalidCtr / Pro.Common.MyTools.CtrMultiples * 100;
                    if (ctr < 0.01) this.VInvalidCtr = "<0.01%";
                    else
                    {
                        ctr = Pro.Common.MyConvert.ToDouble(ctr.ToString("f2"));
                        if (ctr > 100) ctr = 100;
                        this.VInvalidCtr = ctr + "%";
                    }
                }
            }
            catch (Exception ex)
            {
                Model.Log.MyLog.Log.Print.Error(ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopyNew(MInvalidClick model)
        {
            if (model != null)
            {
                // Copy runs first because FormatInvalidCtr reads InvalidCtr from this object.
                // VDateRange and VAccountName are not set here and keep their previous values.
                Copy(model);
                FormatInvalidCtr();
                this.ProSelected = false;
            }
        }

        /// <summary>
        /// Takes the raw counts and the formatted strings from another display row without
        /// reformatting; LevelID is not copied.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopyDate(VInvalidateClick model)
        {
            if (model != null)
            {
                this.ID = model.ID;
                this.RDate=model.RDate;      
                this.Clicks=model.Clicks;  
                this.InvalidClicks=model.InvalidClicks;
                this.InvalidCost=model.InvalidCost;  
                this.InvalidCtr=model.InvalidCtr;
                this.VAccountName = model.VAccountName;
                this.VDateRange = model.VDateRange;
                this.VInvalidCtr = model.VInvalidCtr;
                this.ProSelected = model.ProSelected;
            }
        }
    }
}
