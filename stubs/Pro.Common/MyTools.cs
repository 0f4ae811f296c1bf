// Stand-in for the maker's common library (Pro.Common): shared report helpers.
using System;

namespace Pro.Common
{
    public static class MyTools
    {
        /// <summary>A click rate is stored as the ratio times this (4.8667% is 486.67 -> 487 of 10000).</summary>
        public const long CtrMultiples = 10000;

        /// <summary>While set, the grid rows leave their display text as it is.</summary>
        public static bool IsIgnore;

        /// <summary>A stored click rate in hundredths of a percent, as a whole percent.</summary>
        public static long ConvertCtrToPer(long ctr) { return ctr * 100 / CtrMultiples; }

        public static DateTime CurrentDateTime() { return DateTime.Now; }

        public static string NewGuid() { return Guid.NewGuid().ToString(); }
    }
}
