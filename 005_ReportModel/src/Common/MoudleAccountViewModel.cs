namespace Report.Model.Common
{
    /// <summary>
    /// One account as the account pickers list it.
    /// </summary>
    public class MoudleAccountViewModel
    {
        public long VAccountID { get; set; }

        public string VAccountName { get; set; }

        public string LoginName { get; set; }

        /// <summary>
        /// The platform's online status code of the account.
        /// </summary>
        public int VOnlineStatus { get; set; }
    }
}
