using Pro.Common;


namespace Report.Model
{
    /// <summary>
    /// 文件状态
    /// </summary>
    public enum ReportFileState
    {
        /// <summary>
        /// None is the unset default and has no label; real states begin at Waitting.
        /// </summary>
        None,

        /// <summary>
        /// 等待生成
        /// </summary>
         [AttachBinderData("等待生成")]
        Waitting,
        /// <summary>
        /// 生成中.....
        /// </summary>
         [AttachBinderData("生成中...")]
        Process,
        /// <summary>
        /// 成功
        /// </summary>
          [AttachBinderData("生成成功")]
        Success,
        /// <summary>
        /// 失败
        /// </summary>
        [AttachBinderData("生成失败")]
        Fail
    }
}
