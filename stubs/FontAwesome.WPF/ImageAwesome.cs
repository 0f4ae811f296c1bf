// Stand-in for FontAwesome.WPF (not served): ImageAwesome with its one called icon, the spinner, drawn as
// a three-quarter ring (no icon font) that turns while Spin is true.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

[assembly: XmlnsDefinition("http://schemas.fontawesome.io/icons/", "FontAwesome.WPF")]

namespace FontAwesome.WPF
{
    public enum FontAwesomeIcon { Spinner }

    public class ImageAwesome : Viewbox
    {
        private readonly RotateTransform rotate = new RotateTransform();
        private bool spin;

        public ImageAwesome()
        {
            Child = new Path { Data = Geometry.Parse("M 50,5 A 45,45 0 1 1 5,50"), Stroke = Brushes.Gray, StrokeThickness = 10 };
            RenderTransformOrigin = new Point(0.5, 0.5);
            RenderTransform = rotate;
        }

        public FontAwesomeIcon Icon { get; set; }

        public bool Spin
        {
            get { return spin; }
            set
            {
                spin = value;
                rotate.BeginAnimation(RotateTransform.AngleProperty, value ? new DoubleAnimation(0, 360, TimeSpan.FromSeconds(1)) { RepeatBehavior = RepeatBehavior.Forever } : null);
            }
        }
    }
}
