/*
 * Keeps numeric user settings in a text file under the user's local application data folder. Every
 * Load and Save rereads the whole file into a dictionary, and Save then rewrites every entry, so
 * settings stored under other names are kept. A shared lock keeps reads and writes from
 * overlapping within the process. The public pairs only fix the names "SelectAccount" and
 * "CreateReport".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Report.MainReport.Manage
{
    /// <summary>
    /// The user's remembered choices, kept as "name=value" lines in a small settings file; -1 is
    /// the value of a setting never saved.
    /// </summary>
    public static class ReportSettingManager
    {
        /// <summary>
        /// A public, writable field, so the file can be pointed elsewhere; its folder is created on
        /// the first save.
        /// </summary>
        public static string SettingFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Report", "ReportSetting.txt");

        private static readonly object mLock = new object();

        /// <summary>
        /// 上次选中的账户
        /// </summary>
        public static long LoadIsSelectSetting()
        {
            return Load("SelectAccount");
        }

        public static void SaveIsSelectSetting(long aAccountID)
        {
            Save("SelectAccount", aAccountID);
        }

        /// <summary>
        /// 生成报告的提示标志
        /// </summary>
        public static long LoadIsCreateReportSetting()
        {
            return Load("CreateReport");
        }

        public static void SaveIsCreateReportSetting(long aValue)
        {
            Save("CreateReport", aValue);
        }

        private static Dictionary<string, long> Read()
        {
            // Each line is split at '=' and its second part parsed as a long, so a line without
            // '=' or with a non-number value throws, and a repeated name throws in ToDictionary.
            return File.Exists(SettingFile)
                ? File.ReadAllLines(SettingFile).Select(l => l.Split('=')).ToDictionary(p => p[0], p => long.Parse(p[1]))
                : new Dictionary<string, long>();
        }

        private static long Load(string aName)
        {
            lock (mLock)
            {
                // Both an absent name and a missing file give -1.
                return Read().TryGetValue(aName, out long value) ? value : -1;
            }
        }

        private static void Save(string aName, long aValue)
        {
            lock (mLock)
            {
                Dictionary<string, long> settings = Read();
                // Replaces or adds only this name; the other entries read back are written out
                // again unchanged.
                settings[aName] = aValue;
                Directory.CreateDirectory(Path.GetDirectoryName(SettingFile));
                File.WriteAllLines(SettingFile, settings.Select(s => s.Key + "=" + s.Value));
            }
        }
    }
}
