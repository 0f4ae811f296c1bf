/*
 * Splits a list into sublists in two ways: consecutive chunks of at most a given size, or a given
 * number of groups filled round-robin. Both static methods return an empty list for null or empty
 * input or a non-positive count. On an exception they log it and return whatever sublists were
 * built so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Report.Model.Log;

namespace Report.MainReport.Common
{
    public class TaskSplitHelper<T>
    {
        /// <summary>
        /// 根据每行的数量做拆分
        /// </summary>
        /// <param name="aUuids"></param>
        /// <param name="perCount"></param>
        /// <returns></returns>
        public static List<List<T>> SplitCollectionsByPer(List<T> aUuids, int perCount)
        {
            List<List<T>> result = new List<List<T>>();

            try
            {
                if (aUuids == null
                    || aUuids.Count == 0
                    || perCount <= 0)
                {
                    return new List<List<T>>();
                }

                List<T> nowEntitys = new List<T>();
                // A list no longer than perCount becomes a single chunk holding every item.
                if (aUuids.Count > perCount)
                {
                    foreach (T entity in aUuids)
                    {
                        if (nowEntitys.Count < perCount)
                        {
                            nowEntitys.Add(entity);
                        }
                        else
                        {
                            // A full chunk is stored only when the next item arrives, so the last
                            // chunk is added after the loop; e.g. 5 items with perCount 2 give
                            // [a,b], [c,d], [e].
                            result.Add(nowEntitys);
                            nowEntitys = new List<T>();
                            nowEntitys.Add(entity);
                        }
                    }
                }
                else
                {
                    nowEntitys.AddRange(aUuids);
                }

                if (nowEntitys.Count > 0)
                {
                    result.Add(nowEntitys);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }

            return result;
        }

        /// <summary>
        /// 根据组的数量做拆分
        /// </summary>
        /// <param name="aUuids"></param>
        /// <param name="groupCount"></param>
        /// <returns></returns>
        public static List<List<T>> SplitCollectionsByGroup(List<T> aUuids, int groupCount)
        {
            List<List<T>> result = new List<List<T>>();

            try
            {
                if (aUuids == null
                    || aUuids.Count == 0
                    || groupCount <= 0)
                {
                    return new List<List<T>>();
                }

                int allCount = aUuids.Count;
                // The number of groups is capped at the item count, so no group stays empty.
                for (int i = 0; i < groupCount && i < allCount; i++)
                {
                    List<T> everyEntity = new List<T>();
                    result.Add(everyEntity);
                }

                for (int i = 0; i < aUuids.Count; i++)
                {
                    // Items are dealt in turn; 5 items into 3 groups give indexes [0,3], [1,4],
                    // [2]. When groupCount exceeds the item count, i % groupCount equals i, which
                    // stays within the capped groups.
                    int myIndex = i % groupCount;
                    result[myIndex].Add(aUuids[i]);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }

            return result;
        }
    }
}
