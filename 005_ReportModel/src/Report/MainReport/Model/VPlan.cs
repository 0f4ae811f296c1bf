/*
 * Extends the stored plan record MPlan with display properties for one plan row: location, report
 * type, account, formatted cost, click-through and cost-per-click text, and a ProSelected flag.
 * Each setter raises a change notice through NotifyPropertyChanged, which is inherited. CopyNew
 * loads a database record: it copies it, sets the date text and formats the CPC and CTR strings.
 * CopyDate copies another VPlan's figures together with its already formatted strings. When the
 * global MyTools.IsIgnore flag is set, SetMaxCpcCtr and CopyDate return at once and do nothing.
 */
using System;
using Pro.Common;
using Report.Model;
using Report.Model.Log;
using Report.Model.ReportDB;

namespace Report.MainReport.Model
{
    /// <summary>
    /// 显示计划
    /// </summary>
    public class VPlan : MPlan
    {
        #region 属性
        private string _VProvinceName;
        /// <summary>
        /// 省份
        /// </summary>
        public string VProvinceName
        {
            get { return _VProvinceName; }
            set
            {
                _VProvinceName = value;
                NotifyPropertyChanged("VProvinceName");
            }
        }

        private DeviceType _VReportType;
        /// <summary>
        /// 设备类别
        /// </summary>
        public DeviceType VReportType
        {
            get { return _VReportType; }
            set
            {
                _VReportType = value;
                NotifyPropertyChanged("VReportType");
            }
        }

        private long _VRegionID;
        /// <summary>
        /// 地域Id
        /// </summary>
        public long VRegionID
        {
            get { return _VRegionID; }
            set
            {
                _VRegionID = value;
                NotifyPropertyChanged("VRegionID");
            }
        }

        private string _VRegionName;
        /// <summary>
        /// 地域
        /// </summary>
        public string VRegionName
        {
            get { return _VRegionName; }
            set
            {
                _VRegionName = value;
                NotifyPropertyChanged("VRegionName");
            }
        }

        private long _VCityID;
        /// <summary>
        /// 城市Id
        /// </summary>
        public long VCityID
        {
            get { return _VCityID; }
            set
            {
                _VCityID = value;
                NotifyPropertyChanged("VCityID");
            }
        }

        private string _VCityName;
        /// <summary>
        /// 城市
        /// </summary>
        public string VCityName
        {
            get { return _VCityName; }
            set
            {
                _VCityName = value;
                NotifyPropertyChanged("VCityName");
            }
        }

        private bool _ProSelected;
        /// <summary>
        /// 是否被专项选中
        /// </summary>
        public bool ProSelected
        {
            get { return _ProSelected; }
            set
            {
                _ProSelected = value;
                NotifyPropertyChanged("ProSelected");
            }
        }

        private long _VPlanID;
        /// <summary>
        /// 计划ID
        /// </summary>
        public long VPlanID
        {
            get { return _VPlanID; }
            set
            {
                _VPlanID = value;
                NotifyPropertyChanged("VPlanID");
            }
        }

        private string _VAccountName;
        /// <summary>
        /// 客户名称
        /// </summary>
        public string VAccountName
        {
            get { return _VAccountName; }
            set
            {
                _VAccountName = value;
                NotifyPropertyChanged("VAccountName");
            }
        }

        private string _VPlanName;
        public string VPlanName
        {
            get { return _VPlanName; }
            set
            {
                _VPlanName = value;
                NotifyPropertyChanged("VPlanName");
            }
        }

        private string _VReportEndDate;
        public string VReportEndDate
        {
            get { return _VReportEndDate; }
            set
            {
                _VReportEndDate = value;
                NotifyPropertyChanged("VReportEndDate");
            }
        }

        private string _VReportStartDate;
        public string VReportStartDate
        {
            get { return _VReportStartDate; }
            set
            {
                _VReportStartDate = value;
                NotifyPropertyChanged("VReportStartDate");
            }
        }

        /// <summary>
        /// Holds the row's date as text. CopyNew fills it from RDate, and CopyDate copies it from
        /// another row.
        /// </summary>
        private string _VDataRange;
        public string VDataRange
        {
            get { return _VDataRange; }
            set
            {
                _VDataRange = value;
                NotifyPropertyChanged("VDataRange");
            }
        }

        private double _VReportCost;
        public double VReportCost
        {
            get { return _VReportCost; }
            set
            {
                _VReportCost = value;
                NotifyPropertyChanged("VReportCost");
            }
        }

        private long _VReportImpression;
        public long VReportImpression
        {
            get { return _VReportImpression; }
            set
            {
                _VReportImpression = value;
                NotifyPropertyChanged("VReportImpression");
            }
        }

        private long _VReportClick;
        public long VReportClick
        {
            get { return _VReportClick; }
            set
            {
                _VReportClick = value;
                NotifyPropertyChanged("VReportClick");
            }
        }

        /// <summary>
        /// Holds text written by SetMaxCpcCtr, such as "0.00%", "&lt;0.01%" or "12.5%", not a
        /// number.
        /// </summary>
        private string _VReportCtr;
        public string VReportCtr
        {
            get { return _VReportCtr; }
            set
            {
                _VReportCtr = value;
                NotifyPropertyChanged("VReportCtr");
            }
        }

        /// <summary>
        /// Holds RCpc formatted with two decimals by SetMaxCpcCtr; for example, 1.5 becomes "1.50".
        /// </summary>
        private string _VReportCpc;
        public string VReportCpc
        {
            get { return _VReportCpc; }
            set
            {
                _VReportCpc = value;
                NotifyPropertyChanged("VReportCpc");
            }
        }

        
        #endregion

        #region 功能函数
        /// <summary>
        /// 计算 点击率，最高价格
        /// </summary>
        void SetMaxCpcCtr()
        {
            // With IsIgnore set, both strings keep whatever text they held before.
            if (MyTools.IsIgnore)
            {
                return;
            }
            try
            {
                this.VReportCpc = this.RCpc.ToString("0.00");

                // A zero RCtr skips the arithmetic and shows two fixed decimals, unlike the result
                // of the else branch.
                if (RCtr == 0)
                {
                    this.VReportCtr = "0.00%";
                }
                else
                {


                    // RCtr is stored scaled by MyTools.CtrMultiples. Dividing by it and
                    // multiplying by 100 gives a percent, so an RCtr equal to half of CtrMultiples
                    // gives 50.
                    double ctr = (double)RCtr / MyTools.CtrMultiples * 100.00;
                    // This test also catches negative results, so any ratio under 0.01, including
                    // a negative one, shows as "<0.01%".
                    if (ctr < 0.01)
                        VReportCtr = "<0.01%";
                    else
                    {
                        // The value is rounded to two decimals through a string and back. It is
                        // then joined with "%" using the default double format, so 50.00 shows as
                        // "50%" and 12.5 shows as "12.5%".
                        ctr = MyConvert.ToDouble(ctr.ToString("0.00"));
                        // An RCtr larger than CtrMultiples would give more than 100, so the shown
                        // value is capped at "100%".
                        if (ctr > 100.00)
                            ctr = 100.00;
                        VReportCtr = ctr + "%";
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is only logged. VReportCpc has already been set by then, so the two
                // strings can be left out of step.
                MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// 从数据库数据中刷新数据
        /// </summary>
        public void CopyNew(MPlan model)
        {
            if (model != null)
            {
                // SetMaxCpcCtr reads RCpc and RCtr, so it must run after Copy for the strings to
                // match the new record. This method doesn't check IsIgnore itself, so under that
                // flag the copy and the date text still happen while the formatting is skipped.
                Copy(model);
                // ToShortDateString uses the current culture's short date pattern.
                VDataRange = model.RDate.ToShortDateString();
                SetMaxCpcCtr();
                // Every reload clears the selection flag.
                ProSelected = false;
            }
        }
        /// <summary>
        /// 复制计划数据汇总
        /// </summary>
        public void CopyDate(VPlan model)
        {
            // Under IsIgnore, not a single field is copied.
            if (MyTools.IsIgnore)
                return;
            if (model != null)
            {

                this.ID = model.ID;
                this.PlanID = model.PlanID;
                this.PlanName = model.PlanName;
                this.RDate = model.RDate;
                this.RCost = model.RCost;
                this.RImpression = model.RImpression;
                this.RClick = model.RClick;
                this.RCtr = model.RCtr;
                this.RCpc = model.RCpc;
                // The formatted strings are copied rather than worked out again, so they stay
                // exactly as the source row showed them. The location, account, report type,
                // VPlanID, report dates and the VReport cost, impression and click values are left
                // unchanged.
                this.VDataRange = model.VDataRange;
                this.VReportCpc = model.VReportCpc;
                this.VReportCtr = model.VReportCtr;
                this.ProSelected = model.ProSelected;
            }
        }

        #endregion
    }
}
