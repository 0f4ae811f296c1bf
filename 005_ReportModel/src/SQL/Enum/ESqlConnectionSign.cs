using System;
using Pro.Common;

namespace Report.Model.SQL.Enum
{
    /// <summary>
    /// 连接符号 比如 或 还是 且
    /// </summary>
    public enum ESqlConnectionSign
    {
        /// <summary>
        /// 或
        /// </summary>
        [AttachBinderData("或")]
        OR,

        /// <summary>
        /// 且
        /// </summary>
        [AttachBinderData("且")]
        And
    }
}
