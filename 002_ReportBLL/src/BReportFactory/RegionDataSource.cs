/*
 * Holds the platform's region list as one JSON array literal, with keys that match RegionItem's
 * property names, so it can be read into RegionItem objects.
 */
namespace Report.Bll.BReportFactory
{
    /// <summary>
    /// The region list as JSON: the provinces (level 1) and two cities (level 2), by administrative division code.
    /// </summary>
    public class RegionDataSource
    {
        /// <summary>
        /// The list has 36 entries: 34 level-1 regions whose six-digit codes end in 0000, and two
        /// level-2 cities whose codes share their first two digits with their province (440100 and
        /// 440300 under 440000). The raw string literal keeps the text as written, except that the
        /// newlines right after the opening quotes and before the closing ones are not part of the
        /// value. The field is static but not readonly, so it can be reassigned.
        /// </summary>
        public static string Value = """
[
{"areacode":110000,"areaname":"北京","arealevel":1},
{"areacode":120000,"areaname":"天津","arealevel":1},
{"areacode":130000,"areaname":"河北","arealevel":1},
{"areacode":140000,"areaname":"山西","arealevel":1},
{"areacode":150000,"areaname":"内蒙古","arealevel":1},
{"areacode":210000,"areaname":"辽宁","arealevel":1},
{"areacode":220000,"areaname":"吉林","arealevel":1},
{"areacode":230000,"areaname":"黑龙江","arealevel":1},
{"areacode":310000,"areaname":"上海","arealevel":1},
{"areacode":320000,"areaname":"江苏","arealevel":1},
{"areacode":330000,"areaname":"浙江","arealevel":1},
{"areacode":340000,"areaname":"安徽","arealevel":1},
{"areacode":350000,"areaname":"福建","arealevel":1},
{"areacode":360000,"areaname":"江西","arealevel":1},
{"areacode":370000,"areaname":"山东","arealevel":1},
{"areacode":410000,"areaname":"河南","arealevel":1},
{"areacode":420000,"areaname":"湖北","arealevel":1},
{"areacode":430000,"areaname":"湖南","arealevel":1},
{"areacode":440000,"areaname":"广东","arealevel":1},
{"areacode":450000,"areaname":"广西","arealevel":1},
{"areacode":460000,"areaname":"海南","arealevel":1},
{"areacode":500000,"areaname":"重庆","arealevel":1},
{"areacode":510000,"areaname":"四川","arealevel":1},
{"areacode":520000,"areaname":"贵州","arealevel":1},
{"areacode":530000,"areaname":"云南","arealevel":1},
{"areacode":540000,"areaname":"西藏","arealevel":1},
{"areacode":610000,"areaname":"陕西","arealevel":1},
{"areacode":620000,"areaname":"甘肃","arealevel":1},
{"areacode":630000,"areaname":"青海","arealevel":1},
{"areacode":640000,"areaname":"宁夏","arealevel":1},
{"areacode":650000,"areaname":"新疆","arealevel":1},
{"areacode":710000,"areaname":"台湾","arealevel":1},
{"areacode":810000,"areaname":"香港","arealevel":1},
{"areacode":820000,"areaname":"澳门","arealevel":1},
{"areacode":440100,"areaname":"广州","arealevel":2},
{"areacode":440300,"areaname":"深圳","arealevel":2}
]
""";
    }
}
