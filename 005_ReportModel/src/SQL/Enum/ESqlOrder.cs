using System;

using Pro.Common;

namespace Report.Model.SQL.Enum
{
    /// <summary>
    /// SqlOrder 排列方式
    /// </summary>
    public enum ESqlOrder
    {
        /// <summary>
        /// 正序
        /// </summary>
        [AttachBinderData("正序排列")]
        Asc, 
        
        /// <summary>
        /// 倒序
        /// </summary>
        [AttachBinderData("倒序排列")]
        Desc
    }
}
