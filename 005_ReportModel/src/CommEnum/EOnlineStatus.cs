/*
 * Status codes for accounts and report entities, each with a Chinese display label from
 * AttachBinderData. Values are grouped by range: 9999 to 10001 for no status and request problems,
 * 0 to 100 for accounts, then the 200s for plans, 300s for groups, 400s for keywords and 500s for
 * ideas, with mobile variants from 450 and 550. Labels repeat across ranges, such as 有效 at 200,
 * 300, 400 and 500, so a label alone does not identify a member.
 */
using Pro.Common;

namespace Report.Model.CommEnum
{
    /// <summary>
    /// 1.99推广质量度计算字段
    /// </summary>
    public enum EOnlineStatus
    {
        /// <summary>
        /// None is 9999, so an unset EOnlineStatus defaults to 0, which is MatterDeleteAndStop.
        /// </summary>
        [AttachBinderData("-")]
        None = 9999,
        /// <summary>
        /// TokenExpire and NotEnoughQuota lie outside every entity range, at 10000 and 10001.
        /// </summary>
        [AttachBinderData("登录授权过期")]
        TokenExpire = 10000,
        [AttachBinderData("配额不足")]
        NotEnoughQuota = 10001,
        /// <summary>
        /// 物料删除/被停用
        /// </summary>
        [AttachBinderData("物料删除/被停用")]
        MatterDeleteAndStop = 0,
        /// <summary>
        /// 用户暂未生效
        /// </summary>
        [AttachBinderData("用户暂未生效")]
        AccountNoEffect = 1,
        /// <summary>
        /// 被暂停
        /// </summary>
        [AttachBinderData("被暂停")]
        AccountStop = 2,
        /// <summary>
        /// 资质文件尚未提交
        /// </summary>
        [AttachBinderData("资质文件尚未提交")]
        AccountNoRefer = 10,
        /// <summary>
        /// 审核被拒绝
        /// </summary>
        [AttachBinderData("审核被拒绝")]
        AccountUnaudit = 11,
        /// <summary>
        /// 待审核
        /// </summary>
        [AttachBinderData("待审核")]
        AccountCheckPending = 12,
        /// <summary>
        /// 余额为0
        /// </summary>
        [AttachBinderData("余额为零")]
        AccountBalanceZero = 20,
        /// <summary>
        /// 余额不足
        /// </summary>
        [AttachBinderData("余额不足")]
        AccountNoBalance = 21,
        /// <summary>
        /// 预算不足
        /// </summary>
        [AttachBinderData("预算不足")]
        BudgetDeficiency = 22,
        /// <summary>
        /// 正常状态
        /// </summary>
        [AttachBinderData("正常状态")]
        AccountNormal = 100,

        /// <summary>
        ///  计划报告 - 状态
        /// </summary>
        [AttachBinderData("有效")]
        Plan_Effective = 200,
        /// <summary>
        /// Plan codes run 200 to 205; every code above 200 names a reason the plan is not serving.
        /// </summary>
        [AttachBinderData("暂停投放")]
        Plan_PlanPause = 201,
        [AttachBinderData("搜索推广预算不足")]
        Plan_AccountBudgetNotEnough = 202,
        [AttachBinderData("推广计划预算不足")]
        Plan_PlanBudgetNotEnough = 203,
        [AttachBinderData("非投放日期")]
        Plan_NotinDate = 204,
        [AttachBinderData("非投放时段")]
        Plan_NotinSchedule = 205,

        /// <summary>
        ///  推广组报告 - 状态
        /// </summary>
        [AttachBinderData("有效")]
        Group_Effective = 300,
        [AttachBinderData("暂停投放")]
        Group_GroupPause = 301,
        /// <summary>
        /// Group_PlanPause (302) is a group held back by its plan, distinct from the group's own
        /// pause at 301.
        /// </summary>
        [AttachBinderData("推广计划暂停")]
        Group_PlanPause = 302,

        /// <summary>
        /// 关键词报告 - 状态
        /// </summary>
        [AttachBinderData("有效")]
        Keyword_Effective = 400,
        [AttachBinderData("暂停")]
        Keyword_Pause = 401,
        [AttachBinderData("待审核")]
        Keyword_Pending = 402,
        [AttachBinderData("审核中")]
        Keyword_Auditing = 403,
        [AttachBinderData("审核拒绝")]
        Keyword_Reject = 404,
        [AttachBinderData("搜索无效")]
        Keyword_Searchinvalid = 405,

        /// <summary>
        /// Mobile keyword states sit 50 above the block start: 450 pass, 451 reject, 452
        /// search-ineffective.
        /// </summary>
        [AttachBinderData("移动有效")]
        KeywordMobile_Pass = 450,
        [AttachBinderData("移动审核拒绝")]
        KeywordMobile_Reject = 451,
        [AttachBinderData("移动搜索无效")]
        KeywordMobile_InEffective = 452,

        /// <summary>
        /// 创意报告-状态
        /// </summary>
        [AttachBinderData("有效")]
        Idea_Effective = 500,
        [AttachBinderData("暂停投放")]
        Idea_Pause = 501,
        [AttachBinderData("待审核")]
        Idea_Pending = 502,
        [AttachBinderData("修改待审核")]
        Idea_EditPending = 503,
        [AttachBinderData("审核拒绝")]
        Idea_Reject = 504,

        [AttachBinderData("移动有效")]
        IdeaMobile_Pass = 550,
        [AttachBinderData("移动审核拒绝")]
        IdeaMobile_Reject = 551,
        [AttachBinderData("移动待审核")]
        IdeaMobile_Pending = 552,
        /// <summary>
        /// IdeaMobile_NoMobileUrl (553) has no counterpart among the desktop idea codes 500 to 504.
        /// </summary>
        [AttachBinderData("移动URL未填写")]
        IdeaMobile_NoMobileUrl = 553,
        [AttachBinderData("移动修改待审核")]
        IdeaMobile_UpdatePending = 554

    }

}
