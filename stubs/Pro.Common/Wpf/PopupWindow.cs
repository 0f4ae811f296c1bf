// Stand-in for the maker's WPF controls (assembly Pro.Common): the dialog window and the message box.
using System.Windows;

namespace Report.ExControls.Windows
{
    /// <summary>A dialog window, centred on the program's main window.</summary>
    public class PopupWindow : Window
    {
        public PopupWindow()
        {
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;
            if (Application.Current != null && Application.Current.MainWindow != this)
            {
                Owner = Application.Current.MainWindow;
            }
        }
    }

    /// <summary>The program's message box.</summary>
    public static class MessageDialog
    {
        public static MessageBoxResult Show(string aMessage)
        {
            return MessageBox.Show(aMessage);
        }

        public static MessageBoxResult Show(string aMessage, string aCaption)
        {
            return MessageBox.Show(aMessage, aCaption);
        }

        public static MessageBoxResult Show(string aMessage, string aCaption, MessageBoxButton aButton)
        {
            return MessageBox.Show(aMessage, aCaption, aButton);
        }

        public static MessageBoxResult Show(Window aOwner, string aMessage)
        {
            return MessageBox.Show(aOwner, aMessage);
        }
    }
}
