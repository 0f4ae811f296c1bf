namespace Report.BLL.Report
{
    /// <summary>
    /// The column positions of the account report file (date, account id, account, impressions, clicks,
    /// cost, ctr, cpc).
    /// </summary>
    public enum EAccountHeadEx
    {
        RDate = 0,
        AccountID = 1,
        AccountName = 2,
        RImpression = 3,
        RClick = 4,
        RCost = 5,
        RCpc = 7
    }
}
