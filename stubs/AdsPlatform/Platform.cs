// Stand-in for the ads platform's report service: checks the caller's credentials, builds each
// requested report from the daily figures (grouped at the report's level, summed per time unit)
// and keeps the finished file until the caller fetches it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;

namespace AdsPlatform
{
    /// <summary>The platform's refusal: a failure code and message.</summary>
    public class PlatformException : Exception
    {
        public int Code;

        public PlatformException(int aCode, string aMessage) : base(aMessage)
        {
            Code = aCode;
        }
    }

    public static class Platform
    {
        public const int InvalidClickReport = 24;
        public const int Day = 5;
        public const int Range = 8;
        public const int Minute = 9;

        /// <summary>
        /// The report types offered and the columns after the first ("date") of each: the keys a row
        /// is grouped by (daily.csv columns; "account" is the account's name), then the measures.
        /// </summary>
        static readonly Dictionary<int, string[]> KeyColumns = new Dictionary<int, string[]>
        {
            { 2, new[] { "accountId", "account" } },
            { 10, new[] { "accountId", "account", "planId", "plan" } },
            { 11, new[] { "accountId", "account", "planId", "plan", "groupId", "group" } },
            { 14, new[] { "accountId", "account", "planId", "plan", "groupId", "group", "keywordId", "keyword" } },
            { 12, new[] { "accountId", "account", "planId", "plan", "groupId", "group", "creativeId", "creative" } },
            { 6, new[] { "accountId", "account", "planId", "plan", "groupId", "group", "creativeId", "creative", "keywordId", "keyword", "searchTerm", "matchType" } },
            { 8, new[] { "accountId", "account", "planId", "plan", "regionId", "region" } },
            { 9, new[] { "accountId", "account", "planId", "plan", "region", "cityId", "city" } },
            { InvalidClickReport, new string[0] },
        };
        static readonly string[] Measures = { "impressions", "clicks", "cost", "ctr", "cpc" };
        static readonly string[] InvalidMeasures = { "clicks", "invalidClicks", "invalidCost" };
        static readonly string[] Summed = { "impressions", "clicks", "cost", "invalidClicks", "invalidCost" };
        static readonly string[] DateForms = { "yyyy-MM-dd", "yyyy-MM-dd HH:mm", "yyyy-MM-dd HH:mm:ss" };

        static long lastTaskId;
        static readonly ConcurrentDictionary<long, Tuple<long, byte[]>> files = new ConcurrentDictionary<long, Tuple<long, byte[]>>();

        /// <summary>The account whose credentials these are; unknown credentials are refused.</summary>
        public static PlatformAccount Login(string aUserName, string aPassword, string aToken)
        {
            PlatformAccount account = string.IsNullOrEmpty(aUserName) ? null : PlatformData.ReadAccounts()
                .FirstOrDefault(a => a.UserName == aUserName && a.Password == aPassword && a.Token == aToken);
            if (account == null)
            {
                throw new PlatformException(401, "authentication failed");
            }
            return account;
        }

        /// <summary>
        /// Builds the report file of the account for the days startDate..endDate (yyyy-MM-dd): UTF-8,
        /// a header line, then one row per period and key, no total row. Rows are per day, per minute
        /// (tab-separated) or summed over the whole range ("start~end" in the date column). A creative
        /// style, when given, keeps only the figures of creatives of that style.
        /// </summary>
        public static long CreateReport(PlatformAccount aAccount, int aReportType, int aUnitOfTime, string aStartDate, string aEndDate, int? aCreativeStyle = null)
        {
            string[] keys;
            if (!KeyColumns.TryGetValue(aReportType, out keys))
            {
                throw new PlatformException(400, "reportType " + aReportType + " is not offered");
            }
            if (aUnitOfTime != Day && aUnitOfTime != Range && aUnitOfTime != Minute)
            {
                throw new PlatformException(400, "unitOfTime " + aUnitOfTime + " is not offered");
            }
            DateTime start = ParseDay(aStartDate);
            DateTime end = ParseDay(aEndDate);
            if (end < start)
            {
                throw new PlatformException(400, "endDate is before startDate");
            }
            string[] measures = aReportType == InvalidClickReport ? InvalidMeasures : Measures;
            string delimiter = aUnitOfTime == Minute ? "\t" : ",";
            string accountId = aAccount.Id.ToString(CultureInfo.InvariantCulture);

            // The row's leading fields (period and keys) -> its sums, in the order of Summed.
            var sums = new SortedDictionary<string, double[]>(StringComparer.Ordinal);
            foreach (var row in PlatformData.ReadDaily().Where(r => PlatformData.Text(r, "accountId") == accountId))
            {
                DateTime date = DateTime.ParseExact(PlatformData.Text(row, "date"), DateForms, CultureInfo.InvariantCulture, DateTimeStyles.None);
                if (date < start || date >= end.AddDays(1)
                    || aCreativeStyle != null && PlatformData.Text(row, "creativeStyle") != aCreativeStyle.Value.ToString(CultureInfo.InvariantCulture))
                {
                    continue;
                }
                row["account"] = aAccount.Name;
                string period = aUnitOfTime == Day ? date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
                    : aUnitOfTime == Minute ? date.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture)
                    : aStartDate + "~" + aEndDate;
                string lead = string.Join(delimiter, new[] { period }.Concat(keys.Select(k => Field(PlatformData.Text(row, k), delimiter))));
                double[] sum;
                if (!sums.TryGetValue(lead, out sum))
                {
                    sums[lead] = sum = new double[Summed.Length];
                }
                for (int i = 0; i < Summed.Length; i++)
                {
                    sum[i] += PlatformData.Number(row, Summed[i]);
                }
            }

            var text = new StringBuilder(string.Join(delimiter, new[] { "date" }.Concat(keys).Concat(measures))).Append('\n');
            foreach (var item in sums)
            {
                text.Append(item.Key).Append(delimiter).Append(string.Join(delimiter, measures.Select(m => Measure(m, item.Value)))).Append('\n');
            }
            long taskId = Interlocked.Increment(ref lastTaskId);
            files[taskId] = Tuple.Create(aAccount.Id, new UTF8Encoding(false).GetBytes(text.ToString()));
            return taskId;
        }

        /// <summary>The file of a task of this account. Reports are built at once, so every task is done.</summary>
        public static long GetTaskFile(PlatformAccount aAccount, long aTaskId)
        {
            Tuple<long, byte[]> file;
            if (!files.TryGetValue(aTaskId, out file) || file.Item1 != aAccount.Id)
            {
                throw new PlatformException(404, "no such task");
            }
            return aTaskId;
        }

        /// <summary>Hands out a report file once.</summary>
        public static byte[] ReadFile(PlatformAccount aAccount, long aFileId)
        {
            Tuple<long, byte[]> file;
            GetTaskFile(aAccount, aFileId);
            if (!files.TryRemove(aFileId, out file))
            {
                throw new PlatformException(404, "no such file");
            }
            return file.Item2;
        }

        static DateTime ParseDay(string aText)
        {
            DateTime day;
            if (!DateTime.TryParseExact(aText, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out day))
            {
                throw new PlatformException(400, "date '" + aText + "' is not yyyy-MM-dd");
            }
            return day;
        }

        static string Measure(string aName, double[] aSum)
        {
            double value = aName == "ctr" ? (aSum[0] == 0 ? 0 : Math.Round(aSum[1] / aSum[0], 4))
                : aName == "cpc" ? (aSum[1] == 0 ? 0 : Math.Round(aSum[2] / aSum[1], 2))
                : Math.Round(aSum[Array.IndexOf(Summed, aName)], 2);
            return value.ToString(CultureInfo.InvariantCulture);
        }

        static string Field(string aValue, string aDelimiter)
        {
            return aValue.Contains(aDelimiter) || aValue.Contains("\"") ? "\"" + aValue.Replace("\"", "\"\"") + "\"" : aValue;
        }
    }
}
