using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows.Controls;
using Report.Model.Config;
using Report.Model.ReportDB;

namespace Report.MainReport.View.MinReport
{
    /// <summary>
    /// 分钟报表: hosts one account's minute report and keeps the minute rows downloaded for each account.
    /// </summary>
    public class MinuteReport : UserControl
    {
        private readonly ConcurrentDictionary<long, List<MAccountRpt>> mDataSource = new ConcurrentDictionary<long, List<MAccountRpt>>();

        /// <summary>
        /// The report permission; the hosting screen sets it.
        /// </summary>
        public Func<PermissionConfig> GetPermission;

        public MinuteReport()
        {
            Content = new SameAccountReport
            {
                GetPermission = () => GetPermission(),
                GetDataSource = aAccountID => mDataSource.TryGetValue(aAccountID, out List<MAccountRpt> list) ? list : null,
                EditDataSource = aData =>
                {
                    foreach (var item in aData)
                    {
                        mDataSource[item.Key] = item.Value;
                    }
                },
                freshTokenLock = new object(),
            };
        }

        /// <summary>
        /// The countdown's text, e.g. "04:59后刷新".
        /// </summary>
        public static string GetTotalTime(TimeSpan aTime)
        {
            return aTime.ToString(@"mm\:ss") + "后刷新";
        }
    }
}
