/*
 * Preset date ranges for report queries, numbered 0 to 5, each with a Chinese label; Custom (5)
 * marks a user-chosen range.
 */
using Pro.Common;



namespace Report.Model
{
    public enum ReportDateType
    {
        [AttachBinderData("昨天")]
        Yesterday = 0,
        [AttachBinderData("最近七天")]
        SevenDays = 1,
        [AttachBinderData("上周")]
        LastWeek = 2,
        [AttachBinderData("最近30天")]
        ThirtyDays = 3,
        [AttachBinderData("上月")]
        LastMonth = 4,
        [AttachBinderData("自定义")]
        Custom = 5
    }

}
