/*
 * Registers, for each report database type, the upgrade commands keyed by the version they bring
 * the database to. UpdateDBHelper.GetVersionList picks one of these dictionaries, and
 * ExecuteUpdateDB applies each entry whose key is higher than the database's current version.
 */
namespace Report.Bll.UpdateDB
{
    public class UpdateVersion
    {
        /// <summary>
        /// Keys must be strings System.Version can parse, because CompareVersion converts them; a
        /// malformed key makes the whole upgrade of that database fail.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, IUpdateCommand> Version_PlanReport = new System.Collections.Generic.Dictionary<string, IUpdateCommand>() {
            {
                "1.0.0.0",
                new Account.PlanReport_20180106()
            }
        };
        public static System.Collections.Generic.Dictionary<string, IUpdateCommand> Version_KeywordReport = new System.Collections.Generic.Dictionary<string, IUpdateCommand>() {
            {
                "1.0.0.0",
                new Account.KeywordReport_20180106()
            }
        };
        public static System.Collections.Generic.Dictionary<string, IUpdateCommand> Version_AccountReport = new System.Collections.Generic.Dictionary<string, IUpdateCommand>() {
            {
                "1.0.0.0",
                new Account.AccountReport_20180106()
            }
        };
        public static System.Collections.Generic.Dictionary<string, IUpdateCommand> Version_QuerywordReport = new System.Collections.Generic.Dictionary<string, IUpdateCommand>() {
            {
                "1.0.0.0",
                new Account.QuerywordReport_20180106()
            },
            {
                "1.0.0.1",
                new Account.QuerywordReport_20180202()
            }
        };
        public static System.Collections.Generic.Dictionary<string, IUpdateCommand> Version_GroupReport = new System.Collections.Generic.Dictionary<string, IUpdateCommand>() {
            {
                "1.0.0.0",
                new Account.GroupReport_20180106()
            }
        };
        public static System.Collections.Generic.Dictionary<string, IUpdateCommand> Version_CreativeReport = new System.Collections.Generic.Dictionary<string, IUpdateCommand>() {
            {
                "1.0.0.0",
                new Account.CreativeReport_20180106()
            }
        };
        public static System.Collections.Generic.Dictionary<string, IUpdateCommand> Version_InvalidateReport = new System.Collections.Generic.Dictionary<string, IUpdateCommand>() {
            {
                "1.0.0.0",
                new Account.InvalidateReport_20180106()
            }
        };
        public static System.Collections.Generic.Dictionary<string, IUpdateCommand> Version_RegionReport = new System.Collections.Generic.Dictionary<string, IUpdateCommand>() {
            {
                "1.0.0.0",
                new Account.RegionReport_20180106()
            }
        };
        /// <summary>
        /// Each command instance is created once and reused by every database and every parallel
        /// thread that upgrades this type.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, IUpdateCommand> Version_ReportClient = new System.Collections.Generic.Dictionary<string, IUpdateCommand>() {
            {
                "1.0.0.0",
                new Account.ReportClient_20180106()
            }
        };
    }
}
