using System.Windows;

namespace Report.MainReport
{
    /// <summary>
    /// The main window: hosts the program's main screen.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
