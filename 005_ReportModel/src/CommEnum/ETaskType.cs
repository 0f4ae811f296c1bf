using Pro.Common;

namespace Report.Model.CommEnum
{
    /// <summary>
    /// 任务类型
    /// </summary>
    public enum ETaskType
    {
        /// <summary>
        /// 空
        /// </summary>
        [AttachBinderData("无")]
        None = 0,

        /// <summary>
        /// 初始化报告
        /// </summary>
        [AttachBinderData("初始化报告")]
        ReportLoad = 1,

        /// <summary>
        /// 报告文件导出
        /// </summary>
        [AttachBinderData("报告导出")]
        File = 2,
    }
}
