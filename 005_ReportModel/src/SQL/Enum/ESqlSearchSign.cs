using System;
using Pro.Common;

namespace Report.Model.SQL.Enum
{
    /// <summary>
    /// Sql搜索条件的查询类型
    /// </summary>
    public enum ESqlSearchSign
    {
        /// <summary>
        /// 没有任何设置
        /// </summary>
        [AttachBinderData("无设置")]
        None = 0,


        /// <summary>
        /// 等于
        /// </summary>
        [AttachBinderData("等于")]
        Equal,

        /// <summary>
        /// 包含
        /// </summary>
        [AttachBinderData("包含")]
        Contain,

        /// <summary>
        /// 不包含
        /// </summary>
        [AttachBinderData("不包含")]
        NotContain,

        /// <summary>
        /// 模糊匹配
        /// </summary>
        [AttachBinderData("模糊匹配")]
        Like,
        /// <summary>
        /// 不模糊匹配
        /// </summary>
        [AttachBinderData("模糊不匹配")]
        NotLike,

        /// <summary>
        /// 大于 >
        /// </summary>
        [AttachBinderData("大于")]
        Greater,

        /// <summary>
        /// 小于 ＜
        /// </summary>
        [AttachBinderData("小于")]
        Lesser,


        /// <summary>
        /// 大于等于 ≥ 
        /// </summary>
        [AttachBinderData("大于等于")]
        GreaterEqual,

        /// <summary>
        /// 小于等于 ≤
        /// </summary>
        [AttachBinderData("小于等于")]
        LesserEqual,


        /// <summary>
        /// 某某之间
        /// </summary>
        [AttachBinderData("某某之间")]
        BetweenAnd,

        /// <summary>
        /// 不等于
        /// </summary>
        [AttachBinderData("不等于")]
        UnEqual,

        /// <summary>
        /// 为空
        /// </summary>
        [AttachBinderData("为空")]
        IsNull,

        /// <summary>
        /// 不为空
        /// </summary>
        [AttachBinderData("不为空")]
        NotNull,

        /// <summary>
        /// 不存在
        /// </summary>
         [AttachBinderData("不存在")]
        NotExists,

        /// <summary>
        /// 自定义
        /// </summary>
        [AttachBinderData("自定义")]
        Custom,

        /// <summary>
        /// 等于（值直接写成SQL字符串）
        /// </summary>
        [AttachBinderData("字符串等于")]
        StringEqual,

        /// <summary>
        /// 不等于（值直接写成SQL字符串）
        /// </summary>
        [AttachBinderData("字符串不等于")]
        StringNotEqual,

        /// <summary>
        /// 存在
        /// </summary>
        [AttachBinderData("存在")]
        Exists,

        /// <summary>
        /// 括号内的一组条件
        /// </summary>
        [AttachBinderData("括号")]
        Bracket
    }
}
