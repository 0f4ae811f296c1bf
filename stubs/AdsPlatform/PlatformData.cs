// Stand-in for the ads platform's own records: the accounts and daily figures it keeps, read from
// the data folder named by the environment variable ADS_PLATFORM_DATA (accounts.csv, daily.csv).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace AdsPlatform
{
    /// <summary>One row of accounts.csv.</summary>
    public class PlatformAccount
    {
        public long Id;
        public string Name;
        public string UserName;
        public string Password;
        public string Token;
        public double Balance;
        public double Budget;
        public int Status;
    }

    /// <summary>
    /// Reads the data folder. Both files are UTF-8 text, comma-separated, with a header line that
    /// names the columns (any order; values hold no commas). A missing folder or file reads as empty.
    /// accounts.csv: id,name,username,password,token,balance,budget,status
    /// daily.csv: date,accountId,planId,plan,groupId,group,keywordId,keyword,creativeId,creative,
    /// creativeStyle,searchTerm,regionId,region,cityId,city,impressions,clicks,cost,invalidClicks,invalidCost
    /// (date is yyyy-MM-dd, or yyyy-MM-dd HH:mm for figures of one minute).
    /// </summary>
    public static class PlatformData
    {
        public const string FolderVariable = "ADS_PLATFORM_DATA";

        public static List<PlatformAccount> ReadAccounts()
        {
            return ReadRows("accounts.csv").Select(r => new PlatformAccount
            {
                Id = (long)Number(r, "id"),
                Name = Text(r, "name"),
                UserName = Text(r, "username"),
                Password = Text(r, "password"),
                Token = Text(r, "token"),
                Balance = Number(r, "balance"),
                Budget = Number(r, "budget"),
                Status = (int)Number(r, "status"),
            }).ToList();
        }

        /// <summary>The rows of daily.csv, each as column name to text.</summary>
        public static IEnumerable<Dictionary<string, string>> ReadDaily()
        {
            return ReadRows("daily.csv");
        }

        public static string Text(Dictionary<string, string> aRow, string aColumn)
        {
            string value;
            return aRow.TryGetValue(aColumn, out value) ? value : "";
        }

        public static double Number(Dictionary<string, string> aRow, string aColumn)
        {
            double value;
            return double.TryParse(Text(aRow, aColumn), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        static IEnumerable<Dictionary<string, string>> ReadRows(string aFileName)
        {
            string folder = Environment.GetEnvironmentVariable(FolderVariable);
            string path = string.IsNullOrEmpty(folder) ? null : Path.Combine(folder, aFileName);
            if (path == null || !File.Exists(path))
            {
                yield break;
            }
            string[] lines = File.ReadAllLines(path, Encoding.UTF8);
            string[] names = lines.Length == 0 ? new string[0] : lines[0].Split(',').Select(n => n.Trim()).ToArray();
            foreach (string line in lines.Skip(1).Where(l => l.Trim().Length > 0))
            {
                string[] values = line.Split(',');
                var row = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < names.Length; i++)
                {
                    row[names[i]] = i < values.Length ? values[i].Trim() : "";
                }
                yield return row;
            }
        }
    }
}
