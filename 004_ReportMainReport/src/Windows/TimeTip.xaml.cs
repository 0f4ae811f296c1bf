/*
 * WPF user control whose constructor only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace Report.MainReport.Windows
{
    /// <summary>
    /// TimeTip.xaml 的交互逻辑
    /// </summary>
    public partial class TimeTip : UserControl
    {
        public TimeTip()
        {
            // Builds the XAML content; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
