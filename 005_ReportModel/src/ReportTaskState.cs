using System;
using Pro.Common;

namespace Report.Model
{
    public enum ReportTaskState
    {
        /// <summary>
        /// None is 0 and has no label. A task that is generating, failed or done is shown with the
        /// same labels as ReportFileState.
        /// </summary>
        None,

        /// <summary>
        /// 暂停
        /// </summary>
         [AttachBinderData("暂停")]
        Pause,
        /// <summary>
        /// 生成中
        /// </summary>
         [AttachBinderData("生成中...")]
        Progress,

        /// <summary>
        /// 生成失败
        /// </summary>
        [AttachBinderData("生成失败")]
        Fail,

        /// <summary>
        /// 生成成功
        /// </summary>
          [AttachBinderData("生成成功")]
        Success,
    }
}
