// Stand-in for the WPF line chart control (namespace LineChartControl): the members CMFGraphics.ImageUtilities calls; it draws axes and series itself. WPF: built, not run under Mono.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LineCharts;

namespace LineChartControl
{
    /// <summary>Plots each series of DataCollection inside the axis ranges, with tick marks and labels.</summary>
    public class LineChartControlLib : UserControl
    {
        private const double AxisMargin = 40;

        public DataCollection DataCollection { get; } = new DataCollection();
        public double Xmin { get; set; }
        public double Xmax { get; set; } = 10;
        public double XTick { get; set; } = 1;
        public double Ymin { get; set; }
        public double Ymax { get; set; } = 10;
        public double YTick { get; set; } = 1;
        public string XLabel { get; set; } = "";
        public string YLabel { get; set; } = "";
        public string Title { get; set; } = "";

        private Point ToChart(Point p, Rect area)
        {
            double sx = Xmax == Xmin ? 0 : (p.X - Xmin) / (Xmax - Xmin);
            double sy = Ymax == Ymin ? 0 : (p.Y - Ymin) / (Ymax - Ymin);
            return new Point(area.Left + sx * area.Width, area.Bottom - sy * area.Height);
        }

        private void DrawText(DrawingContext dc, string text, Point at)
        {
            var ft = new FormattedText(text ?? "", CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Arial"), 10, Brushes.Black);
            dc.DrawText(ft, new Point(at.X - ft.Width / 2, at.Y - ft.Height / 2));
        }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            var area = new Rect(AxisMargin, AxisMargin / 2, System.Math.Max(1, RenderSize.Width - 1.5 * AxisMargin), System.Math.Max(1, RenderSize.Height - 1.5 * AxisMargin));
            var axisPen = new Pen(Brushes.Black, 1);
            dc.DrawRectangle(null, axisPen, area);
            if (XTick > 0)
                for (double x = Xmin; x <= Xmax + XTick / 2; x += XTick)
                {
                    var p = ToChart(new Point(x, Ymin), area);
                    dc.DrawLine(axisPen, p, new Point(p.X, p.Y + 4));
                    DrawText(dc, x.ToString("0.##"), new Point(p.X, p.Y + 10));
                }
            if (YTick > 0)
                for (double y = Ymin; y <= Ymax + YTick / 2; y += YTick)
                {
                    var p = ToChart(new Point(Xmin, y), area);
                    dc.DrawLine(axisPen, p, new Point(p.X - 4, p.Y));
                    DrawText(dc, y.ToString("0.##"), new Point(p.X - 18, p.Y));
                }
            DrawText(dc, XLabel, new Point(area.Right, area.Bottom + 24));
            DrawText(dc, YLabel, new Point(area.Left - 20, area.Top - 10));
            DrawText(dc, Title, new Point(area.Left + area.Width / 2, area.Top - 10));

            foreach (DataSeries series in DataCollection.DataList)
            {
                var pen = new Pen(series.LineColor, series.LineThickness);
                var symbolPen = new Pen(series.Symbols.BorderColor, 1);
                var points = series.LineSeries.Points;
                for (int i = 0; i < points.Count; i++)
                {
                    var p = ToChart(points[i], area);
                    if (i > 0)
                        dc.DrawLine(pen, ToChart(points[i - 1], area), p);
                    if (series.Symbols.SymbolType == Symbols.SymbolTypeEnum.Circle)
                        dc.DrawEllipse(null, symbolPen, p, series.Symbols.SymbolSize / 2, series.Symbols.SymbolSize / 2);
                }
            }
        }
    }
}
