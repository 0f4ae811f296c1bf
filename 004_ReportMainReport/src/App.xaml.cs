using System.Windows;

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
            new MainWindow().Show();
        }
    }
}
