/*
 * Extends the stored query-word record MQueryword with display properties for one row: account
 * name, a date range, formatted CTR and CPC text, and a ProSelected flag. Every setter raises
 * NotifyPropertyChanged. CopyNew loads a single-day record, and CopySumNew loads a summary that
 * covers a range of dates. Both then call SetMaxCpcCtr to build the display strings and clear
 * ProSelected. CopyDate copies another VQueryword, including its formatted strings.
 * MyTools.IsIgnore makes SetMaxCpcCtr, CopySumNew and CopyDate return without acting.
 */
using System;
using Report.Model;
using Report.Model.ReportDB;
using Report.Model.Log;
using Pro.Common;

namespace Report.MainReport.Model
{
    /// <summary>
    /// 显示关键词
    /// </summary>
    public class VQueryword : MQueryword
    {
        #region 属性
        private string _VAccountName;
        public string VAccountName
        {
            get { return _VAccountName; }
            set
            {
                _VAccountName = value;
                NotifyPropertyChanged("VAccountName");
            }
        }

        private bool _ProSelected;
        public bool ProSelected
        {
            get { return _ProSelected; }
            set
            {
                _ProSelected = value;
                NotifyPropertyChanged("ProSelected");
            }
        }

        /// <summary>
        /// Only CopySumNew sets RStartDate and REndDate. CopyNew and CopyDate leave both as they
        /// were.
        /// </summary>
        private DateTime _RStartDate;
        public DateTime RStartDate
        {
            get { return _RStartDate; }
            set
            {
                _RStartDate = value;
                NotifyPropertyChanged("RStartDate");
            }
        }

        private DateTime _REndDate;
        public DateTime REndDate
        {
            get { return _REndDate; }
            set
            {
                _REndDate = value;
                NotifyPropertyChanged("REndDate");
            }
        }
        
        private string _VDateRange;
        public string VDateRange
        {
            get { return _VDateRange; }
            set
            {
                _VDateRange = value;
                NotifyPropertyChanged("VDateRange");
            }
        }

        /// <summary>
        /// Holds text, such as "0.00%", "&lt;0.01%" or "12.5%", that SetMaxCpcCtr builds from RCtr.
        /// </summary>
        private string _VRCtr;
        /// <summary>
        /// 最高点击率
        /// </summary>
        public string VRCtr
        {
            get { return _VRCtr; }
            set
            {
                _VRCtr = value;
                NotifyPropertyChanged("VRCtr");
            }
        }

        /// <summary>
        /// Holds RCpc formatted with two decimals; for example, 1.5 becomes "1.50".
        /// </summary>
        private string _VRCpc;
        /// <summary>
        /// 最高点击价格
        /// </summary>
        public string VRCpc
        {
            get { return _VRCpc; }
            set
            {
                _VRCpc = value;
                NotifyPropertyChanged("VRCpc");
            }
        }


        #endregion

        #region 功能函数
        /// <summary>
        /// 计算 点击率，最高价格
        /// </summary>
        void SetMaxCpcCtr()
        {
            if (MyTools.IsIgnore)
            {
                return;
            }
            try
            {
                this.VRCpc = this.RCpc.ToString("0.00");

                // Zero is treated on its own and shown as "0.00%". Any other ratio is shown with
                // the default double format instead.
                if (RCtr == 0)
                {
                    this.VRCtr = "0.00%";
                }
                else
                {
                    // RCtr is scaled by MyTools.CtrMultiples, so dividing by it and multiplying by
                    // 100 gives a percent. For example, an RCtr equal to a quarter of CtrMultiples
                    // gives 25 and the text "25%".
                    double ctr = (double)RCtr / MyTools.CtrMultiples * 100.00;
                    if (ctr < 0.01)
                        VRCtr = "<0.01%";
                    else
                    {
                        // The value is rounded to two decimals through a string, then capped at
                        // 100, so a ratio above CtrMultiples shows as "100%".
                        ctr = MyConvert.ToDouble(ctr.ToString("0.00"));
                        if (ctr > 100.00)
                            ctr = 100.00;
                        VRCtr = ctr + "%";
                    }
                }
            }
            catch (Exception ex)
            {
                // By this point VRCpc may already hold its new text while VRCtr still holds the
                // old text.
                MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// 从数据库数据中刷新数据
        /// </summary>
        public void CopyNew(MQueryword model)
        {
            if (model != null)
            {
                // Copy must run first, because SetMaxCpcCtr formats the RCpc and RCtr copied here.
                // IsIgnore is not checked before copying.
                Copy(model);
                // A single-day record shows one date in the culture's short pattern.
                VDateRange = model.RDate.ToShortDateString();
                SetMaxCpcCtr();
                ProSelected = false;
            }
        }

        /// <summary>
        /// 从汇总数据中刷新数据
        /// </summary>
        public void CopySumNew(MSumQueryword model)
        {
            if (MyTools.IsIgnore)
                return;
            if (model != null)
            {
                this.ID = model.ID;
                // The summary spans a date range; VDateRange shows its start and end dates.
                this.RStartDate = model.RStartDate;
                this.REndDate = model.REndDate;
                this.AccountID = model.AccountID;
                this.AccountName = model.AccountName;
                this.PlanID = model.PlanID;
                this.PlanName = model.PlanName;
                this.GroupID = model.GroupID;
                this.GroupName = model.GroupName;
                this.IdeaID = model.IdeaID;
                this.IdeaName = model.IdeaName;
                this.KeywordID = model.KeywordID;
                this.Keyword = model.Keyword;
                this.Queryword = model.Queryword;
                this.RImpression = model.RImpression;
                this.RClick = model.RClick;
                this.RCost = model.RCost;
                this.RCtr = model.RCtr;
                this.RCpc = model.RCpc;
                // The two dates are joined by " 到 " in the current culture's short date pattern.
                VDateRange = model.RStartDate.ToShortDateString() + " 到 " + model.REndDate.ToShortDateString();
                // The formatting runs after RCtr and RCpc are assigned above, so the strings match
                // this summary.
                SetMaxCpcCtr();
                ProSelected = false;
            }
        }
        /// <summary>
        /// 复制关键词数据
        /// </summary>
        public void CopyDate(VQueryword model)
        {
            if (MyTools.IsIgnore)
                return;
            if(model!=null)
            {
                try
                {
                    // The summary's start and end dates and RStartDate, REndDate, AccountID,
                    // AccountName, PlanID and KeywordID are not copied. The display strings are
                    // copied as they are instead of being formatted again.
                    this.ID = model.ID;
                    this.RDate = model.RDate;
                    this.Queryword = model.Queryword;
                    this.Keyword = model.Keyword;
                    this.PlanName = model.PlanName;
                    this.GroupID = model.GroupID;
                    this.GroupName = model.GroupName;
                    this.IdeaID = model.IdeaID;
                    this.IdeaName = model.IdeaName;
                    this.RCost = model.RCost;
                    this.RImpression = model.RImpression;
                    this.RClick = model.RClick;
                    this.RCtr = model.RCtr;
                    this.RCpc = model.RCpc;
                    this.VDateRange = model.VDateRange;
                    this.VRCtr = model.VRCtr;
                    this.VRCpc = model.VRCpc;
                    this.VAccountName = model.VAccountName;
                    this.ProSelected = model.ProSelected;
                }
                catch (Exception ex)
                {
                    // A failure partway through leaves the fields assigned so far with their new
                    // values and the rest unchanged. The error is only logged.
                    MyLog.Log.Print.Error(ex);
                }
            }
        }
        #endregion
    }
}
