namespace Report.Model.Common
{
    /// <summary>
    /// An account's summary over a period: its balance, budget and status from the ad platform, the
    /// period's totals, the average daily cost and how many days the balance lasts at that cost.
    /// </summary>
    public class AccountSevenCost
    {
        public long AccId { get; set; }

        public string AccName { get; set; }

        public string AccStatus { get; set; }

        public double Blance { get; set; }

        public double Budget { get; set; }

        public double SevenCostAvg { get; set; }

        public double RCost { get; set; }

        public long RImpression { get; set; }

        public long RClick { get; set; }

        /// <summary>
        /// Infinity when the period had no cost.
        /// </summary>
        public double LeftDays { get; set; }

        public string LeftDaysString
        {
            get { return LeftDays.ToString(); }
        }
    }
}
