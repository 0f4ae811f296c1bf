using System;
using System.IO;

namespace Report.MainReport.Config
{
    /// <summary>
    /// Every setting is a public static field, so one value is shared by the whole process and any
    /// assignment is seen by every later reader. Nothing here checks ranges, so a caller that
    /// writes a zero or negative count or delay gets it as is.
    /// </summary>
    public class ReportConfig
    {
        /// <summary>
        /// 数据库锁定时间
        /// </summary>
        public static int DBLockTimeout = 10000;

        /// <summary>
        /// 进度条显示延迟
        /// </summary>
        public static int ProgressBarShowDelay = 100;

        /// <summary>
        /// 进度条刷新延迟
        /// </summary>
        public static int ProgressBarReportDelay = 100;

        /// <summary>
        /// 查看日志时刷新延迟
        /// </summary>
        public static int LIFODelay = 100;

        /// <summary>
        /// 文本查询延迟
        /// </summary>
        public static int TextSearchDelay = 200;

        /// <summary>
        /// 文本预览延迟
        /// </summary>
        public static int TextPreviewDelay = 20;
        
        /// <summary>
        /// DataGrid刷新每次数量
        /// </summary>
        public static int DataGridPerReadCount = 50;

        /// <summary>
        /// DataGrid刷新最大数量
        /// </summary>
        public static int DataGridMaxReadCount = 5000;

        /// <summary>
        /// 树面板选择时的模式
        /// </summary>
        public static int TreeSelectModel = 1;

        /// <summary>
        /// 任务队列上限
        /// </summary>
        public static int TaskCount = 20000;

        /// <summary>
        /// 删除数据时不检测仍存在
        /// </summary>
        public static int IgnoreValidate = 0;

        /// <summary>
        /// 删除数据时不检测被可疑引用
        /// </summary>
        public static int IgnoreTagCheck = 0;

        /// <summary>
        /// 删除数据时重复删除检测
        /// </summary>
        public static int IgnoreRepeatCheck = 0;

        /// <summary>
        /// 树状态的绑定逻辑
        /// </summary>
        public static int IgnoreTreeStatusUpdate = 0;

        /// <summary>
        /// 后台任务的可见数量
        /// </summary>
        public static int BackTaskMaxShow = 3;

        /// <summary>
        /// 后台任务的额外数量
        /// </summary>
        public static int BackTaskMaxLive = 10;
        
        /// <summary>
        /// 任务显示框的宽度
        /// </summary>
        public static int BackTaskWidth = 200;

        /// <summary>
        /// 面板动画速度，1=无动画，越大越是弱动画
        /// </summary>
        public static int ReportAnimationsSpeed = 100;

        /// <summary>
        /// 鼠标滚轴放大 
        /// </summary>
        public static double ReportZoomingSpeed = 0.2;

        /// <summary>
        /// 图表关闭动画
        /// </summary>
        public static bool DisableAnimations = false;

        /// <summary>
        /// 图表x轴默认标签间隔
        /// </summary>
        public static int Chart_X_DefaultNum = 1;

        /// <summary>
        /// 图表x轴最多标签数
        /// </summary>
        public static int Chart_X_PrettyNum = 7;


        /// <summary>
        /// 批处理的数据量从这里读取
        /// </summary>
        public static int BatchGridRowCount = 200000;

        /// <summary>
        /// 当前登陆的用户ID
        /// </summary>
        public static string UserIndex = "";

        /// <summary>
        /// 当前登陆的方式
        /// </summary>
        public static Jwsem.MainSDK.Enums.ELogonWayType LogonWayType;

        /// <summary>
        /// 产品级的区分
        /// </summary>
        public static Jwsem.MainSDK.EProductUserType ProductUserType;

        /// <summary>
        /// 产品级的区分
        /// </summary>
        public static Jwsem.MainSDK.Models.ResPermissions ProductPermission;

        /// <summary>
        /// 系统存储的默认路径类文件
        /// </summary>
        public static string SysBaseFilePath;

        /// <summary>
        /// 账户报表设置的部分
        /// </summary>
        public static int AccountReport_QuerywordCount = 10;
        /// <summary>
        /// These two counts fall under the account report summary above, as does the query word
        /// count.
        /// </summary>
        public static int AccountReport_KeywordCount = 50;
        /// <summary>
        /// Each count is a plain default and is not checked against the other two.
        /// </summary>
        public static int AccountReport_RegionCount = 5;

        /// <summary>
        /// 批处理修改的编辑模版
        /// </summary>
        public static string EditorImportTemplate
        {
            // The path is built again on every read, so it follows the application base directory
            // rather than the working directory. Nothing here checks that the file exists.
            get
            {
                // For example, a base directory of "C:\App\" gives
                // "C:\App\Config\Templates\import_1.csv".
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "Templates", "import_1.csv");
            }
        }
    }
}
