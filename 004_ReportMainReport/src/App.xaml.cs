using System.Windows;
using Jwsem.MainSDK;
using Report.Bll.BCommons;
using Report.Bll.BLLManager;
using Report.Bll.UpdateDB;

namespace Report.MainReport
{
    /// <summary>
    /// The program's start: does the part the hosting program would do, then opens the main window.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // The host hands over its report permission and its account list; the report folders keep
            // their settings' defaults.
            BGlobalConfig.ReportPermission = SdkManager.GetReportPermission();
            AccountManager.D_GetAccountList = SdkManager.GetAccountList;
            // The host's accounts' report databases are brought up to the newest version first.
            UpdateDBHelper.ToUpdateDB(SdkManager.GetAccountList());
            new MainWindow().Show();
        }
    }
}
