/*
 * Builds, in code, a notice popup whose message names the refused date type and whose OK button
 * closes it.
 */
using System.Windows;
using System.Windows.Controls;
using Pro.Common;
using Report.ExControls.Windows;
using Report.Model.CommonEnum;

namespace Report.MainReport.Controls
{
    /// <summary>
    /// Tells the user that the current permission does not allow reports of this date type.
    /// </summary>
    public class DateRangeLimit : PopupWindow
    {
        public DateRangeLimit(EDateType aDateType)
        {
            Title = "提示";
            Width = 360;
            // Width stays fixed at 360 while the height follows the wrapped message, so a long
            // date-type text adds lines instead of widening the window.
            SizeToContent = SizeToContent.Height;
            Button ok = new Button { Content = "确定", Width = 80, HorizontalAlignment = HorizontalAlignment.Right };
            ok.Click += (d, e) => Close();
            StackPanel panel = new StackPanel { Margin = new Thickness(20) };
            panel.Children.Add(new TextBlock { Text = string.Format("当前权限不支持生成{0}。", aDateType.GetAttachBinderData()), TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 15) });
            panel.Children.Add(ok);
            Content = panel;
        }
    }
}
