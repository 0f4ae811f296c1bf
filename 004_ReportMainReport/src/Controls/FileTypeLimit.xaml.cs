/*
 * Shows a popup saying a given file type is not supported, with one button that closes it and one
 * that opens a mail link through the shell. The XAML controls must exist before InitData fills in
 * the text and attaches both click handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

using log4net;

using Report.Model;
using Report.ExControls.Windows;
using Report.MainReport.Log;

namespace Report.MainReport.Controls
{
    /// <summary>
    /// FileTypeLimit.xaml 的交互逻辑
    /// </summary>
    public partial class FileTypeLimit : PopupWindow
    {
        /// <summary>
        /// Read both for the message text and when the contact button is clicked.
        /// </summary>
        private FileExtension FileExtension;
        public FileTypeLimit(FileExtension aFileExtension)
        {
            this.InitializeComponent();

            FileExtension = aFileExtension;
            InitData();
        }

        private void InitData()
        {
            // Errors here are only logged, so the popup can still open without its text or its
            // handlers.
            try
            {
                // The enum is formatted by its member name, so {0} shows e.g. "PPT", the type that is
                // not available, used twice in the message.
                TextBlock_Desc.Text = string.Format("目前不支持：{0}文件类型。\r\n若要使用{0}文件，您可以使用以下方式联系我们。",FileExtension);
                Button_Add.Click += Button_Add_Click;
                Button_OK.Click += Button_OK_Click;
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void Button_Add_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                switch (FileExtension)
                {
                    case FileExtension.EXCEL:
                        // UseShellExecute lets the system's registered mail handler open the
                        // mailto: URI; without it Process.Start would try to run the URI as a
                        // program and throw.
                        System.Diagnostics.Process.Start(new ProcessStartInfo(string.Format("mailto:{0}", "support.team@example.com")) { UseShellExecute = true });
                        break;
                    case FileExtension.txt:
                        System.Diagnostics.Process.Start(new ProcessStartInfo(string.Format("mailto:{0}", "support.team@example.com")) { UseShellExecute = true });
                        break;
                    case FileExtension.oll:
                        System.Diagnostics.Process.Start(new ProcessStartInfo(string.Format("mailto:{0}", "support.team@example.com")) { UseShellExecute = true });
                        break;
                    default:
                        System.Diagnostics.Process.Start(new ProcessStartInfo(string.Format("mailto:{0}", "support.team@example.com")) { UseShellExecute = true });
                        break;
                }
            }
            catch (Exception ex)
            {
                // If no mail handler is registered, the error is only logged and the popup stays
                // open.
                ReportLog.Report.Print.Error(ex);
            }
        }
    }
}
