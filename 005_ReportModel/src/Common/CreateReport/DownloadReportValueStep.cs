using Pro.Common;

namespace Report.Model.Common.CreateReport
{
    /// <summary>
    /// 构建报表的步骤
    /// </summary>
    public enum DownloadReportValueStep
    {
        /// <summary>
        /// 发送请求
        /// </summary>
        [AttachBinderData("发送请求")]
        SendReques = 0,

        /// <summary>
        /// 创建报告 任务
        /// </summary>
        [AttachBinderData("生成任务")]
        CreateTask = 1,

        /// <summary>
        /// 生成超级兵 报告 数据
        /// </summary>
        [AttachBinderData("生成数据")]
        CreateData,
        
        /// <summary>
        /// 下载超级兵文件
        /// </summary>
        [AttachBinderData("下载文件")]
        CreateFile,

        /// <summary>
        /// 保存数据
        /// </summary>
        [AttachBinderData("保存数据")]
        SaveData,

         /// <summary>
        /// 下载完成
        /// </summary>
        [AttachBinderData("下载完成")]
        Complate,

        /// <summary>
        /// 文件生成完成
        /// </summary>
        [AttachBinderData("生成完成")]
        AllFinish
    }
}
