// Stand-in for the maker's WPF date controls (assembly Pro.Common): a date range, a month and a week
// picker, each giving the first and last day picked, none later than EndDate.
using System;
using System.Linq;
using System.Windows.Controls;

namespace Report.ExControls.Controls.Date
{
    /// <summary>A free date range: two date pickers.</summary>
    public class CalendarFrame : UserControl
    {
        private readonly DatePicker mStart = new DatePicker { SelectedDate = DateTime.Today.AddDays(-7) };
        private readonly DatePicker mEnd = new DatePicker { SelectedDate = DateTime.Today.AddDays(-1) };

        public CalendarFrame()
        {
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(mStart);
            panel.Children.Add(new TextBlock { Text = " 至 " });
            panel.Children.Add(mEnd);
            Content = panel;
        }

        public DateTime EndDate { set { mStart.DisplayDateEnd = value; mEnd.DisplayDateEnd = value; } }

        public DateTime SelectedStartDate { get { return mStart.SelectedDate ?? DateTime.Today; } set { mStart.SelectedDate = value; } }

        public DateTime SelectedEndDate { get { return mEnd.SelectedDate ?? DateTime.Today; } set { mEnd.SelectedDate = value; } }
    }

    /// <summary>One of the twelve periods that end at EndDate at the latest; PeriodStart gives the period a date falls in.</summary>
    public abstract class PeriodPicker : ComboBox
    {
        private DateTime mEndDate = DateTime.Today;

        protected PeriodPicker()
        {
            EndDate = DateTime.Today;
        }

        protected abstract DateTime PeriodStart(DateTime aDay);

        protected abstract DateTime NextStart(DateTime aStart);

        public DateTime EndDate
        {
            set
            {
                mEndDate = value.Date;
                DateTime start = PeriodStart(mEndDate);
                ItemsSource = Enumerable.Range(0, 12).Select(i =>
                {
                    DateTime s = start;
                    for (int n = 0; n < i; n++) s = PeriodStart(s.AddDays(-1));
                    return s;
                }).Select(s => new ComboBoxItem { Content = s.ToString("yyyy-MM-dd") + " 至 " + Last(s).ToString("yyyy-MM-dd"), Tag = s }).ToList();
                SelectedIndex = 0;
            }
        }

        public DateTime SelectedStartDate { get { return SelectedItem is ComboBoxItem item ? (DateTime)item.Tag : PeriodStart(mEndDate); } }

        public DateTime SelectedEndDate { get { return Last(SelectedStartDate); } }

        private DateTime Last(DateTime aStart)
        {
            DateTime last = NextStart(aStart).AddDays(-1);
            return last > mEndDate ? mEndDate : last;
        }
    }

    public class MonthPicker : PeriodPicker
    {
        protected override DateTime PeriodStart(DateTime aDay) { return new DateTime(aDay.Year, aDay.Month, 1); }

        protected override DateTime NextStart(DateTime aStart) { return aStart.AddMonths(1); }
    }

    /// <summary>Weeks from Monday to Sunday.</summary>
    public class WeekPicker : PeriodPicker
    {
        protected override DateTime PeriodStart(DateTime aDay) { return aDay.Date.AddDays(-(((int)aDay.DayOfWeek + 6) % 7)); }

        protected override DateTime NextStart(DateTime aStart) { return aStart.AddDays(7); }
    }
}
