// Stand-in for the WPF line chart's data classes (namespace LineCharts): the members CMFGraphics.ImageUtilities calls. WPF: built, not run under Mono.
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Shapes;

namespace LineCharts
{
    /// <summary>The series shown by a chart.</summary>
    public class DataCollection
    {
        public List<DataSeries> DataList { get; } = new List<DataSeries>();
    }

    /// <summary>One line of points with its symbols.</summary>
    public class DataSeries
    {
        public Polyline LineSeries { get; } = new Polyline();
        public Symbols Symbols { get; } = new Symbols();
        public Brush LineColor { get; set; } = Brushes.Black;
        public double LineThickness { get; set; } = 1;
    }

    /// <summary>Marker drawn at each point of a series.</summary>
    public class Symbols
    {
        public enum SymbolTypeEnum { None, Circle }

        public SymbolTypeEnum SymbolType { get; set; }
        public Brush BorderColor { get; set; } = Brushes.Black;
        public double SymbolSize { get; set; } = 4;
    }
}
