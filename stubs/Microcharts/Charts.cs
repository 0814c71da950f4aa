// Stand-in for the Microcharts and Microcharts.Forms packages (not served here): a renderer is not
// rebuilt. The chart keeps its settings and entries and draws nothing; the phone prints the entries.
using System.Collections.Generic;
using SkiaSharp;
using Xamarin.Forms;

namespace Microcharts
{
    public enum LineMode { None, Spline, Straight }
    public enum PointMode { None, Circle, Square }
    public enum Orientation { Default, Horizontal, Vertical }

    public class ChartEntry
    {
        public ChartEntry(float value) { Value = value; }
        public float Value { get; }
        public string Label { get; set; }
        public string ValueLabel { get; set; }
        public SKColor Color { get; set; }
        public SKColor TextColor { get; set; }
    }

    public abstract class Chart
    {
        public IEnumerable<ChartEntry> Entries { get; set; }
        public SKColor BackgroundColor { get; set; }
        public Orientation LabelOrientation { get; set; }
        public Orientation ValueLabelOrientation { get; set; }
        public bool IsAnimated { get; set; }
    }

    public class LineChart : Chart
    {
        public LineMode LineMode { get; set; }
        public PointMode PointMode { get; set; }
        public float PointSize { get; set; }
    }
}

namespace Microcharts.Forms
{
    /// <summary>
    /// ChartView is a plain View here, unlike Microcharts.Forms, where it is an SkiaSharp canvas
    /// view that paints its Chart.
    /// </summary>
    public class ChartView : View
    {
        public static readonly BindableProperty ChartProperty =
            BindableProperty.Create(nameof(Chart), typeof(Chart), typeof(ChartView));

        public Chart Chart
        {
            get => (Chart)GetValue(ChartProperty);
            set => SetValue(ChartProperty, value);
        }
    }
}
