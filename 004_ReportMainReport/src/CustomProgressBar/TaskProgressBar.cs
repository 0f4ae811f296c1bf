using System.Windows;
using System.Windows.Controls;
using Report.ExControls.Windows;
using Report.Model.Common;

namespace Report.MainReport.CustomProgressBar
{
    /// <summary>
    /// The modal progress window of one task command: showing it starts the command, it shows the
    /// command's progress and message, and it closes when the command completes, telling of a
    /// failure. Cancel cancels the command.
    /// </summary>
    public class TaskProgressBar : PopupWindow
    {
        private readonly TaskCommand mCommand;
        private readonly ProgressBar mBar = new ProgressBar { Height = 16, Maximum = 100 };
        private readonly TextBlock mMessage = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 10) };

        public TaskProgressBar(TaskCommand aCommand)
        {
            mCommand = aCommand;
            Width = 400;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            Button cancel = new Button { Content = "取消", Width = 80, Margin = new Thickness(0, 10, 0, 0), HorizontalAlignment = HorizontalAlignment.Right };
            cancel.Click += (d, e) => mCommand.Cancel();
            StackPanel panel = new StackPanel { Margin = new Thickness(20) };
            panel.Children.Add(mMessage);
            panel.Children.Add(mBar);
            panel.Children.Add(cancel);
            Content = panel;
            mCommand.ReportValueEvent += (d, value, max, data) => InvokeHelper.InvokeOnCheck(this, () =>
            {
                mBar.Maximum = max;
                mBar.Value = value;
            });
            mCommand.ReportMessageEvent += (d, message) => InvokeHelper.InvokeOnCheck(this, () => mMessage.Text = message + "");
            mCommand.CompleteEvent += (d, result, message, data) => Dispatcher.BeginInvoke(new System.Action(() =>
            {
                Close();
                if (result == false && !d.IsCancel) MessageDialog.Show(message + "失败", "系统提示");
            }));
        }

        /// <summary>
        /// Starts the command with its parameters and shows its progress until it completes.
        /// </summary>
        public bool? ShowDialog(params object[] args)
        {
            mCommand.AsynExcute(args);
            return base.ShowDialog();
        }
    }
}
