/*
 * Keeps an in-memory region table loaded from the JSON in RegionDataSource.Value and indexes it
 * three ways: by area code, by exact area name, and as a list in load order for substring
 * searches. Every lookup first calls Preload, which loads under a lock only while the code index
 * is still null. The first lookup therefore triggers loading, and a load that produced nothing is
 * retried on the next lookup. Lookups log any exception and return null, which is also what they
 * return when nothing matches or no data is loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Report.Model.Common;
using Report.Model.ReportDB;
using MyLog = Report.Model.Log.MyLog;
using Report.Model;
using Report.Model.CommEnum;
using Report.Bll.ReportDB;
using Report.Bll.KeywordReport;
using Report.Bll.QuerywordReport;
using Report.Bll.PlanReport;
using Pro.Common;

namespace Report.Bll.BReportFactory
{
    public class RegionFactory
    {
        /// <summary>
        /// The indexes stay null until a load gets a non-null list; Preload treats a null DicCode
        /// as not loaded.
        /// </summary>
        private static Dictionary<long,RegionItem> DicCode;
        private static Dictionary<string, RegionItem> DicName;
        private static List<RegionItem> ListName;
        /// <summary>
        /// Serves only as the lock object in Preload.
        /// </summary>
        private static object lockObj = MyTools.NewGuid();

 
        /// <summary>
        /// 加载
        /// </summary>
        public static void Preload()
        {
            try
            {
                lock (lockObj)
                {
                    // Checked inside the lock, so concurrent first callers load only once.
                    if (DicCode == null)
                    {
                        Load();
                    }
                }
            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error(e);
            }
        }

        /// <summary>
        /// 加载
        /// </summary>
        public static void Load()
        {
            // Can be called directly; unlike Preload, it loads without checking whether data is
            // already present.
            try
            {
                PLoad();
            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error(e);
            }
        }

        /// <summary>
        /// 私有加载
        /// </summary>
        private static void PLoad()
        {
            try
            {
                // If deserialization yields null, nothing is built and the indexes stay null.
                List<RegionItem> list = JsonHelper.Deserialize<List<RegionItem>>(RegionDataSource.Value);
                if (list != null)
                {
                    // The indexes are created only once, so a later load adds to the existing
                    // ones.
                    if (DicCode == null)
                    {
                        DicCode = new Dictionary<long, RegionItem>();
                        DicName = new Dictionary<string,RegionItem>();
                        ListName = new List<RegionItem>();
                    }
                    foreach (var rr in list)
                    {
                        // For duplicate codes or names, the dictionaries keep the last item, while
                        // the list keeps every item, duplicates included.
                        DicCode[rr.areacode] = rr;
                        DicName[rr.areaname] = rr;
                        ListName.Add(rr);
                    }
                }
            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error(e);
            }
        }

        #region 辅助函数
        /// <summary>
        /// 获取指定Code
        /// </summary>
        /// <param name="aCode"></param>
        /// <returns></returns>
        public static RegionItem GetRegionByAreaCode(long aCode)
        {
            try
            {
                Preload();
                if (DicCode == null)
                {
                    return null;
                }
                RegionItem o = null;
                if (DicCode.TryGetValue(aCode, out o))
                {
                    return o;
                }
                return null;
            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error(e);
                return null;
            }
        }

        /// <summary>
        /// 获取指定区域名
        /// </summary>
        /// <param name="aName"></param>
        /// <returns></returns>
        public static RegionItem GetRegionByAreaName(string aName)
        {
            try
            {
                Preload();
                if (DicName == null)
                {
                    return null;
                }
                RegionItem o = null;
                // A null name makes the dictionary throw; the catch below logs it and returns
                // null.
                if (DicName.TryGetValue(aName, out o))
                {
                    return o;
                }
                return null;
            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error(e);
                return null;
            }
        }

        public static RegionItem GetRegionContainAreaName(int arealevel,string aName)
        {
            try
            {
                Preload();
                if (ListName == null)
                {
                    return null;
                }
                // Returns the first item in load order at the given level whose name contains
                // aName, so when several match, the earliest loaded wins. A null aName or item
                // name throws, and the catch returns null.
                return ListName.Find(o => o.arealevel == arealevel && o.areaname.Contains(aName)); 
            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error(e);
                return null;
            }
        }

        public static RegionItem GetRegionContainAreaName(string aName)
        {
            try
            {
                Preload();
                if (ListName == null)
                {
                    return null;
                }
                // Same substring search without the level filter.
                return ListName.Find(o => o.areaname.Contains(aName));
            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error(e);
                return null;
            }
        }

        /// <summary>
        /// 获取地域列表
        /// </summary>
        /// <returns></returns>
        public static List<RegionItem> GetAllRegion()
        {
            try
            {
                Preload();
                if (DicCode == null)
                {
                    return null;
                }
                // Returns a new list on each call, with one entry per distinct code, so callers
                // can change it without touching the index.
                return DicCode.Values.ToList();
            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error(e);
                return null;
            }
        }

        #endregion
    }
}
