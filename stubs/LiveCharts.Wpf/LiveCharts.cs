// Stand-in for LiveCharts.Wpf 0.9 (not served): the chart members that the minute report and the
// overview's charts call. A CartesianChart is a Canvas that draws each LineSeries as a Polyline (its Fill
// as the area under it) scaled to the Y axis that the series names, the X labels under the lines, each Y
// axis's labels from its LabelFormatter at that axis's side, and a legend of the series' titles. It draws
// again when a series' values, an axis's labels or the chart's size change. It neither animates nor zooms:
// those settings are only kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace LiveCharts
{
    /// <summary>
    /// Only three of LiveCharts' legend places are offered here; the library also has Bottom and
    /// Right.
    /// </summary>
    public enum LegendLocation { None, Top, Left }

    public enum AxisPosition { LeftBottom, RightTop }

    /// <summary>The values of one series: a list that tells its changes.</summary>
    public interface IChartValues : IList, INotifyCollectionChanged
    {
    }

    public class ChartValues<T> : ObservableCollection<T>, IChartValues
    {
    }

    /// <summary>
    /// This stub holds only LineSeries, while LiveCharts' SeriesCollection takes any series type.
    /// </summary>
    public class SeriesCollection : ObservableCollection<LiveCharts.Wpf.LineSeries>
    {
    }
}

namespace LiveCharts.Wpf
{
    /// <summary>The spacing of an axis's labels.</summary>
    public class Separator
    {
        internal Action Changed;
        private double step = double.NaN;

        /// <summary>Every how many points an X label is shown; NaN: as many as fit.</summary>
        public double Step { get { return step; } set { step = value; Changed?.Invoke(); } }
    }

    public class Axis : FrameworkElement
    {
        internal Action Changed;
        private AxisPosition position;
        private IList<string> labels;
        private Func<double, string> labelFormatter;
        private string title;

        public Axis()
        {
            Separator = new Separator { Changed = () => Changed?.Invoke() };
        }

        public Separator Separator { get; private set; }

        /// <summary>RightTop puts a Y axis's labels right of the lines.</summary>
        public AxisPosition Position { get { return position; } set { position = value; Changed?.Invoke(); } }

        /// <summary>The X labels, one per point.</summary>
        public IList<string> Labels { get { return labels; } set { labels = value; Changed?.Invoke(); } }

        public Func<double, string> LabelFormatter { get { return labelFormatter; } set { labelFormatter = value; Changed?.Invoke(); } }

        public string Title { get { return title; } set { title = value; Changed?.Invoke(); } }

        internal string Label(double aValue)
        {
            return labelFormatter == null ? aValue.ToString() : labelFormatter(aValue);
        }
    }

    public class LineSeries : FrameworkElement
    {
        internal Action Changed;
        private IChartValues values;
        private Brush stroke;
        private Brush fill;
        private string title;
        private int scalesYAt;

        public IChartValues Values
        {
            get { return values; }
            set
            {
                if (values != null)
                    values.CollectionChanged -= ValuesChanged;
                values = value;
                if (values != null)
                    values.CollectionChanged += ValuesChanged;
                Changed?.Invoke();
            }
        }

        public Brush Stroke { get { return stroke; } set { stroke = value; Changed?.Invoke(); } }

        public Brush Fill { get { return fill; } set { fill = value; Changed?.Invoke(); } }

        public string Title { get { return title; } set { title = value; Changed?.Invoke(); } }

        /// <summary>The index in the chart's AxisY of the axis that the values are scaled to.</summary>
        public int ScalesYAt { get { return scalesYAt; } set { scalesYAt = value; Changed?.Invoke(); } }

        private void ValuesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Changed?.Invoke();
        }
    }

    /// <summary>
    /// This stub's chart is a Canvas, while LiveCharts' chart is a UserControl. Each draw here
    /// clears every child, so any element added from outside is removed on the next redraw.
    /// </summary>
    public class CartesianChart : Canvas
    {
        /// <summary>
        /// A series with no Stroke takes these four colors in turn by its index. LiveCharts uses
        /// its own, longer default palette.
        /// </summary>
        private static readonly Brush[] Palette = { Brushes.DodgerBlue, Brushes.OrangeRed, Brushes.SeaGreen, Brushes.DarkOrchid };
        private const double LabelWidth = 60;
        private const double LabelHeight = 16;
        private LegendLocation legendLocation;
        private bool drawPending;

        public CartesianChart()
        {
            ClipToBounds = true;
            AxisX.CollectionChanged += (d, e) => Redraw();
            AxisY.CollectionChanged += (d, e) => Redraw();
            Series.CollectionChanged += (d, e) => Redraw();
            SizeChanged += (d, e) => Redraw();
        }

        /// <summary>The X axis: only the first is drawn.</summary>
        public ObservableCollection<Axis> AxisX { get; } = new ObservableCollection<Axis>();

        /// <summary>The Y axes, which the series name by ScalesYAt.</summary>
        public ObservableCollection<Axis> AxisY { get; } = new ObservableCollection<Axis>();

        public SeriesCollection Series { get; } = new SeriesCollection();

        public LegendLocation LegendLocation { get { return legendLocation; } set { legendLocation = value; Redraw(); } }

        /// <summary>Kept only: nothing is animated.</summary>
        public TimeSpan AnimationsSpeed { get; set; }

        /// <summary>Kept only: nothing is zoomed.</summary>
        public double ZoomingSpeed { get; set; }

        /// <summary>Kept only: nothing is animated.</summary>
        public bool DisableAnimations { get; set; }

        /// <summary>Draws once, on the chart's thread, after the changes at hand.</summary>
        private void Redraw()
        {
            if (drawPending)
                return;
            drawPending = true;
            Dispatcher.BeginInvoke(new Action(Draw), DispatcherPriority.Render);
        }

        private void Draw()
        {
            drawPending = false;
            Children.Clear();
            List<Axis> ys = AxisY.Count > 0 ? AxisY.ToList() : new List<Axis> { new Axis() };
            Axis x = AxisX.Count > 0 ? AxisX[0] : new Axis();
            foreach (Axis axis in ys.Append(x))
                axis.Changed = Redraw;
            foreach (LineSeries series in Series)
                series.Changed = Redraw;
            double left = 0, top = 0, right = ActualWidth, bottom = ActualHeight;
            if (right < 100 || bottom < 60)
                return;

            if (legendLocation != LegendLocation.None && Series.Count > 0)
            {
                bool atLeft = legendLocation == LegendLocation.Left;
                StackPanel legend = new StackPanel { Orientation = atLeft ? Orientation.Vertical : Orientation.Horizontal, Margin = new Thickness(4) };
                for (int i = 0; i < Series.Count; i++)
                {
                    StackPanel item = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(4, 2, 4, 2) };
                    item.Children.Add(new Rectangle { Width = 10, Height = 10, Fill = StrokeOf(i), Margin = new Thickness(0, 0, 4, 0) });
                    item.Children.Add(new TextBlock { Text = Series[i].Title });
                    legend.Children.Add(item);
                }
                legend.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                Size size = legend.DesiredSize;
                Add(legend, atLeft ? 0 : (right - size.Width) / 2, atLeft ? (bottom - size.Height) / 2 : 0);
                left += atLeft ? size.Width : 0;
                top += atLeft ? 0 : size.Height;
            }

            // Room for the axis titles and labels around the plot.
            double titleTop = top;
            top += (ys.Any(a => !string.IsNullOrEmpty(a.Title)) ? LabelHeight : 0) + LabelHeight / 2;
            bottom -= (string.IsNullOrEmpty(x.Title) ? 0 : LabelHeight) + LabelHeight + 4;
            left += ys.Any(a => a.Position == AxisPosition.LeftBottom) ? LabelWidth + 4 : 10;
            right -= ys.Any(a => a.Position == AxisPosition.RightTop) ? LabelWidth + 4 : 10;
            if (right - left < 20 || bottom - top < 20)
                return;

            double[] min = new double[ys.Count], max = new double[ys.Count];
            for (int k = 0; k < ys.Count; k++)
            {
                List<double> values = Series.Where(s => YIndex(s, ys.Count) == k).SelectMany(Values).ToList();
                double low = Math.Min(0, values.DefaultIfEmpty().Min()), high = Math.Max(0, values.DefaultIfEmpty().Max());
                double step = NiceStep((high - low) / 5);
                min[k] = Math.Floor(low / step) * step;
                max[k] = Math.Max(Math.Ceiling(high / step) * step, min[k] + step);
                bool atRight = ys[k].Position == AxisPosition.RightTop;
                for (int t = 0; t <= Math.Round((max[k] - min[k]) / step); t++)
                {
                    double value = Math.Round(min[k] + t * step, 10), y = Y(value, min[k], max[k], top, bottom);
                    if (k == 0)
                        Children.Add(new Line { X1 = left, X2 = right, Y1 = y, Y2 = y, Stroke = Brushes.Gainsboro });
                    Text(ys[k].Label(value), atRight ? right + 4 : left - 4 - LabelWidth, y - LabelHeight / 2, LabelWidth, atRight ? TextAlignment.Left : TextAlignment.Right);
                }
                if (!string.IsNullOrEmpty(ys[k].Title))
                    Text(ys[k].Title, atRight ? right - 200 : left, titleTop, 200, atRight ? TextAlignment.Right : TextAlignment.Left);
            }

            int count = Math.Max(Series.Select(s => s.Values == null ? 0 : s.Values.Count).DefaultIfEmpty().Max(), x.Labels == null ? 0 : x.Labels.Count);
            Func<int, double> X = i => count <= 1 ? (left + right) / 2 : left + i * (right - left) / (count - 1);
            int every = x.Separator.Step >= 1 ? (int)x.Separator.Step : Math.Max(1, (int)Math.Ceiling(count * LabelWidth / (right - left)));
            for (int i = 0; i < count; i += every)
                Text(x.Labels != null && i < x.Labels.Count ? x.Labels[i] : x.Label(i), X(i) - LabelWidth / 2, bottom + 4, LabelWidth, TextAlignment.Center);
            if (!string.IsNullOrEmpty(x.Title))
                Text(x.Title, left, bottom + 4 + LabelHeight, right - left, TextAlignment.Center);

            for (int i = 0; i < Series.Count; i++)
            {
                int k = YIndex(Series[i], ys.Count);
                PointCollection points = new PointCollection(Values(Series[i]).Select((v, j) => new Point(X(j), Y(v, min[k], max[k], top, bottom))));
                if (points.Count == 0)
                    continue;
                if (Series[i].Fill != null)
                    Children.Add(new Polygon { Points = new PointCollection(points) { new Point(points[points.Count - 1].X, bottom), new Point(points[0].X, bottom) }, Fill = Series[i].Fill });
                Children.Add(new Polyline { Points = points, Stroke = StrokeOf(i), StrokeThickness = 2 });
                foreach (Point point in points)
                    Add(new Ellipse { Width = 5, Height = 5, Fill = StrokeOf(i) }, point.X - 2.5, point.Y - 2.5);
            }
        }

        private Brush StrokeOf(int aIndex)
        {
            return Series[aIndex].Stroke ?? Palette[aIndex % Palette.Length];
        }

        private static int YIndex(LineSeries aSeries, int aAxisCount)
        {
            return Math.Max(0, Math.Min(aSeries.ScalesYAt, aAxisCount - 1));
        }

        private static IEnumerable<double> Values(LineSeries aSeries)
        {
            return aSeries.Values == null ? Enumerable.Empty<double>() : aSeries.Values.Cast<object>().Select(Convert.ToDouble);
        }

        private static double Y(double aValue, double aMin, double aMax, double aTop, double aBottom)
        {
            return aBottom - (aValue - aMin) / (aMax - aMin) * (aBottom - aTop);
        }

        /// <summary>The smallest 1, 2, …, 10 times a power of ten that is at least the given step.</summary>
        private static double NiceStep(double aRaw)
        {
            if (aRaw <= 0)
                return 1;
            double unit = Math.Pow(10, Math.Floor(Math.Log10(aRaw)));
            return Math.Ceiling(aRaw / unit) * unit;
        }

        private void Text(string aText, double aX, double aY, double aWidth, TextAlignment aAlignment)
        {
            Add(new TextBlock { Text = aText, Width = aWidth, TextAlignment = aAlignment, FontSize = 11 }, aX, aY);
        }

        private void Add(UIElement aElement, double aX, double aY)
        {
            SetLeft(aElement, aX);
            SetTop(aElement, aY);
            Children.Add(aElement);
        }
    }
}
