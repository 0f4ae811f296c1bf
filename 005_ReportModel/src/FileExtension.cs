/*
 * Report file formats, each labeled with its extension text without a leading dot, for example
 * EXCEL with xlsx and xls with xls.
 */
using Pro.Common;

namespace Report.Model
{
    /// <summary>
    /// 报告文件扩展格式
    /// </summary>
    public enum FileExtension
    {
        [AttachBinderData("pptx")]
        PPT = 0,
        [AttachBinderData("xlsx")]
        EXCEL = 1,
        [AttachBinderData("pdf")]
        PDF = 2,
        [AttachBinderData("txt")]
        txt = 3,
        [AttachBinderData("oll")]
        oll = 4,
        [AttachBinderData("R")]
        R = 5,
        [AttachBinderData("xls")]
        xls = 6
    }
}
