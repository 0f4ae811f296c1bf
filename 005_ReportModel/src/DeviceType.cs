/*
 * Device filter for report queries: none (-1) has no label, while all, mobile and computer (0 to
 * 2) carry display labels.
 */
using Pro.Common;

namespace Report.Model
{
    /// <summary>
    /// 用于查询报告的设备类型
    /// </summary>
    public enum DeviceType
    {
        none = -1,
        [AttachBinderData("全部设备")]
        all = 0,
        [AttachBinderData("移动设备")]
        mobile = 1,
        [AttachBinderData("计算机")]
        computer = 2   
    }
}
