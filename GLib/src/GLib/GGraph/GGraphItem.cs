/*
 * Wraps one ZedGraph pane as a GGraphItem, with nested GAxisInfo and GCurveInfo types that
 * describe axes and curves. GCurveInfo owns its engine curve from construction, so its properties
 * write straight through to it. GAxisInfo instead stores its settings until SetAxisInfo binds it
 * to the pane's X or Y axis and copies them across; after that, each setter also updates the bound
 * axis. Curves join the pane through AddCurve, which recalculates the axis scales, and the pane is
 * shown once a GGraphCanvas adds this item.
 */
using System;
using System.Collections.Generic;
using GGraphCanvas=GLib.GGraph.GGraphCanvas;
using System.Drawing;

namespace GLib.GGraph
{
    public class GGraphItem
    {
        public enum GGraphAxis
        { 
            X,
            Y
        }

        /// <summary>
        /// Converted to the engine's symbol type by a plain integer cast, so each number here must
        /// equal the engine's value for the same shape.
        /// </summary>
        public enum GSymbolShape
        {
            Square = 0,
            Diamond = 1,
            Triangle = 2,
            Circle = 3,
            XCross = 4,
            Plus = 5,
            Star = 6,
            TriangleDown = 7,
            HDash = 8,
            VDash = 9,
            Default = 11,
            None = 12
        }

        /// <summary>
        /// The scale fields start at Double.MaxValue, which SetAxisInfo reads as not set, leaving
        /// the engine's own value in place. For example, setting MinScale to 0 and leaving MaxScale
        /// untouched fixes only the lower end.
        /// </summary>
        public class GAxisInfo
        {
            public GGraphAxis Axis
            {
                get { return this.m_Axis; }
                // Takes effect only before binding. Once SetAxisInfo has attached an engine axis,
                // assignments are silently ignored, so the info cannot move to the other axis.
                set { if (this.m_WrappedAxis == null) { this.m_Axis = value; } }
            }
            public String Text
            {
                get { return this.m_Text; }
                set
                {
                    this.m_Text = value;
                    if (this.m_WrappedAxis != null)
                    {
                        this.m_WrappedAxis.Title.Text = this.m_Text;
                    }
                }
            }
            public Font Font
            {
                get { return this.m_Font; }
                // While bound, this edits the existing engine font spec in place and keeps its
                // other settings, whereas SetAxisInfo replaces the font spec.
                set
                {
                    this.m_Font = value;
                    if (this.m_WrappedAxis != null)
                    {
                        this.m_WrappedAxis.Title.FontSpec.Family = Font.FontFamily.Name;
                        this.m_WrappedAxis.Title.FontSpec.Size = Font.Size;
                        this.m_WrappedAxis.Title.FontSpec.IsBold = Font.Bold;
                        this.m_WrappedAxis.Title.FontSpec.IsItalic = Font.Italic;
                        this.m_WrappedAxis.Title.FontSpec.IsUnderline = Font.Underline;
                    }
                }
            }
            public Color Color
            {
                get { return this.m_Color; }
                set
                {
                    this.m_Color = value;
                    if (this.m_WrappedAxis != null)
                    {
                        this.m_WrappedAxis.Title.FontSpec.FontColor = this.m_Color;
                    }
                }
            }
            public bool Visible
            {
                get { return this.m_Visible; }
                set
                {
                    this.m_Visible = value;
                    if (this.m_WrappedAxis != null)
                    {
                        this.m_WrappedAxis.IsVisible = this.m_Visible;
                    }
                }
            }
            public bool ReverseScale
            {
                get { return this.m_ReverseScale; }
                // While bound, a reversed scale also turns the title 180 degrees and a normal
                // scale sets it back to 0. Before binding, only the flag is stored.
                set
                {
                    this.m_ReverseScale = value;
                    if (this.m_WrappedAxis != null)
                    {
                        this.m_WrappedAxis.Scale.IsReverse = this.m_ReverseScale;
                        if (this.m_ReverseScale)
                        {
                            this.m_WrappedAxis.Title.FontSpec.Angle = 180.0f;
                        }
                        else
                        {
                            this.m_WrappedAxis.Title.FontSpec.Angle = 0.0f;
                        }
                    }
                }
            }
            /// <summary>
            /// Assigning Double.MaxValue before binding makes SetAxisInfo skip the value. After
            /// binding, any value, Double.MaxValue included, is written to the engine as is.
            /// </summary>
            public double MaxScale
            {
                get { return this.m_MaxScale; }
                set
                {
                    this.m_MaxScale = value;
                    if (this.m_WrappedAxis != null)
                    {
                        this.m_WrappedAxis.Scale.Max = this.m_MaxScale;
                    }
                }
            }
            public double MinScale
            {
                get { return this.m_MinScale; }
                set
                {
                    this.m_MinScale = value;
                    if (this.m_WrappedAxis != null)
                    {
                        this.m_WrappedAxis.Scale.Min = this.m_MinScale;
                    }
                }
            }
            public double MajorStep
            {
                get { return this.m_MajorStep; }
                set
                {
                    this.m_MajorStep = value;
                    if (this.m_WrappedAxis != null)
                    {
                        this.m_WrappedAxis.Scale.MajorStep = this.m_MajorStep;
                    }
                }
            }
            public double MinorStep
            {
                get { return this.m_MinorStep; }
                set
                {
                    this.m_MinorStep = value;
                    if (this.m_WrappedAxis != null)
                    {
                        this.m_WrappedAxis.Scale.MinorStep = this.m_MinorStep;
                    }
                }
            }
            public bool IsMinorStepVisible
            {
                get { return this.m_IsMinorStepVisible; }
                set
                {
                    this.m_IsMinorStepVisible = value;
                    if (this.m_WrappedAxis != null)
                    {
                        this.m_WrappedAxis.MinorTic.IsAllTics = value;
                    }
                }
            }
            /// <summary>
            /// Set only by SetAxisInfo, and there is no getter. If a later SetAxisInfo call binds a
            /// different info to the same axis, this one stays bound and its setters keep changing
            /// that axis.
            /// </summary>
            internal ZedGraph.Axis WrappedAxis
            {
                set { this.m_WrappedAxis = value; }
            }

            private GGraphAxis m_Axis;
            private String m_Text = string.Empty;
            private Font m_Font;
            private Color m_Color = Color.Black;
            private bool m_Visible = true;
            private bool m_ReverseScale = false;
            private double m_MaxScale = Double.MaxValue;
            private double m_MinScale = Double.MaxValue;
            private double m_MajorStep = Double.MaxValue;
            private double m_MinorStep = Double.MaxValue;
            private bool m_IsMinorStepVisible = true;
            private ZedGraph.Axis m_WrappedAxis;
        }

        /// <summary>
        /// Unlike GAxisInfo, the engine curve exists from construction, so every property reads and
        /// writes it directly and settings made before AddCurve are kept.
        /// </summary>
        public class GCurveInfo
        {
            public GCurveInfo()
            {
                this.m_WrappedCurve = new ZedGraph.LineItem("");
            }

            public bool Visible
            {
                get { return this.m_WrappedCurve.IsVisible; }
                set { this.m_WrappedCurve.IsVisible = value; }
            }
            public String Label
            {
                get { return this.m_WrappedCurve.Label.Text; }
                // Replaces the whole label object rather than only its text, so formatting from
                // the previous label is not carried over.
                set { this.m_WrappedCurve.Label = new ZedGraph.Label(value, null); }
            }
            /// <summary>
            /// Only X and Y pass between this array and the engine. The getter builds a fresh array
            /// on each call and returns an empty array when the curve has no point list, and the
            /// setter replaces the whole point list.
            /// </summary>
            public Vector3[] Data
            {
                get
                {
                    List<Vector3> data = new List<Vector3>();
                    if (null == this.m_WrappedCurve.Points)
                    {
                        return data.ToArray();
                    }

                    for (int i = 0; i < this.m_WrappedCurve.Points.Count; ++i)
                    {
                        data.Add(new Vector3(this.m_WrappedCurve.Points[i].X, this.m_WrappedCurve.Points[i].Y));
                    }

                    return data.ToArray();
                }
                set
                {
                    ZedGraph.PointPairList points = new ZedGraph.PointPairList();
                    for (int i = 0; i < value.Length; ++i)
                    {
                        points.Add(value[i].X, value[i].Y);
                    }

                    this.m_WrappedCurve.Points = points;
                }
            }
            public Color CurveColor
            {
                get { return this.m_WrappedCurve.Color; }
                set { this.m_WrappedCurve.Color = value; }
            }
            public double CurveLineWidth
            {
                get { return this.m_WrappedCurve.Line.Width; }
                set { this.m_WrappedCurve.Line.Width = (float)value; }
            }
            public System.Drawing.Drawing2D.DashStyle CurveLineStyle
            {
                get { return this.m_WrappedCurve.Line.Style; }
                set { this.m_WrappedCurve.Line.Style = value; }
            }
            /// <summary>
            /// The getter returns the wrapper last assigned here, so it is null until set even
            /// though the engine curve has a fill of its own.
            /// </summary>
            public GGraphCanvas.GFill CurveAreaFill
            {
                get { return this.m_CurveAreaFill; }
                set
                {
                    this.m_CurveAreaFill = value;
                    this.m_WrappedCurve.Line.Fill = value.WrappedFill;
                }
            }
            public GSymbolShape Symbol
            {
                get { return (GSymbolShape)this.m_WrappedCurve.Symbol.Type; }
                set { this.m_WrappedCurve.Symbol.Type = (ZedGraph.SymbolType)value; }
            }
            /// <summary>
            /// As with CurveAreaFill, the getter reports only what was assigned through this
            /// property.
            /// </summary>
            public GGraphCanvas.GFill SymbolFill
            {
                get { return this.m_SymbolFill; }
                set
                {
                    this.m_SymbolFill = value;
                    this.m_WrappedCurve.Symbol.Fill = this.m_SymbolFill.WrappedFill;
                }
            }
            public double SymbolSize
            {
                get { return this.m_WrappedCurve.Symbol.Size; }
                set { this.m_WrappedCurve.Symbol.Size = (float)value; }
            }

            internal ZedGraph.LineItem WrappedCurve
            {
                get { return this.m_WrappedCurve; }
            }

            private readonly ZedGraph.LineItem m_WrappedCurve;
            private GGraphCanvas.GFill m_CurveAreaFill;
            private GGraphCanvas.GFill m_SymbolFill;
        }

        /// <summary>
        /// A new pane has the engine's default axes and no curves. Its axis and title settings come
        /// from SetAxisInfo and SetTitleInfo.
        /// </summary>
        public GGraphItem()
        {
            this.m_WrappedGraphPane = new ZedGraph.GraphPane();
        }

        internal ZedGraph.GraphPane WrappedGraphPane
        {
            get { return this.m_WrappedGraphPane; }
            set { this.m_WrappedGraphPane = value; }
        }
        /// <summary>
        /// Write-only: Background fills the whole pane, while ChartBackground fills only the chart
        /// area inside it.
        /// </summary>
        public GGraphCanvas.GFill Background
        {
            set { this.m_WrappedGraphPane.Fill = value.WrappedFill; }
        }
        public GGraphCanvas.GFill ChartBackground
        {
            set { this.m_WrappedGraphPane.Chart.Fill = value.WrappedFill; }
        }
        public double GraphDimensionScale
        {
            get { return this.m_WrappedGraphPane.BaseDimension; }
            set { this.m_WrappedGraphPane.BaseDimension = (float)value; }
        }

        public Image GetImage()
        {
            return this.m_WrappedGraphPane.GetImage();
        }
        /// <summary>
        /// The engine curve is added by reference, so later GCurveInfo changes act on the plotted
        /// curve. The axis recalculation lets the scales take the new data into account.
        /// </summary>
        public void AddCurve(GCurveInfo info)
        {
            this.m_WrappedGraphPane.CurveList.Add(info.WrappedCurve);
            this.Update();
        }
        public void SetTitleInfo(String text, Color color, bool visible)
        {
            SetTitleInfo(text, null, color, visible);
        }
        /// <summary>
        /// With a null font the title keeps its font and only takes the colour.
        /// </summary>
        public void SetTitleInfo(String text, Font font, Color color, bool visible)
        {
            this.m_WrappedGraphPane.Title.Text = text;
            if (font != null)
            {
                // A non-null font replaces the whole font spec, so any border or angle set on the
                // previous spec is lost.
                this.m_WrappedGraphPane.Title.FontSpec = new ZedGraph.FontSpec(font.FontFamily.Name, font.Size, color, font.Bold, font.Italic, font.Underline);
            }
            this.m_WrappedGraphPane.Title.FontSpec.FontColor = color;
            this.m_WrappedGraphPane.Title.IsVisible = visible;
        }
        /// <summary>
        /// Binds info to the X axis when its Axis is X and to the Y axis otherwise, stores it for
        /// GetXAxis or GetYAxis, then copies each stored setting onto the engine axis.
        /// </summary>
        public void SetAxisInfo(GAxisInfo info)
        {
            ZedGraph.Axis axis;
            if (info.Axis == GGraphAxis.X)
            {
                axis = this.m_WrappedGraphPane.XAxis;
                this.m_XAxis = info;
            }
            else
            {
                axis = this.m_WrappedGraphPane.YAxis;
                this.m_YAxis = info;
            }
            info.WrappedAxis = axis;
            axis.Title.Text = info.Text;
            axis.IsVisible = info.Visible;
            axis.Scale.IsReverse = info.ReverseScale;
            axis.MinorTic.IsAllTics = info.IsMinorStepVisible;
            // With no font, the title keeps the engine's font but still takes the colour and the
            // 180 degree angle of a reversed scale.
            if (info.Font != null)
            {
                axis.Title.FontSpec = new ZedGraph.FontSpec(info.Font.FontFamily.Name, info.Font.Size, info.Color, info.Font.Bold, info.Font.Italic, info.Font.Underline);
                // The border of the fresh font spec is switched off, so the axis title shows no
                // frame.
                axis.Title.FontSpec.Border.IsVisible = false;
            }
            axis.Title.FontSpec.FontColor = info.Color;
            // Only the reversed case sets the angle here. A normal scale keeps whatever angle the
            // title's font spec already had, unlike the ReverseScale setter, which writes 0.
            if (axis.Scale.IsReverse)
            {
                axis.Title.FontSpec.Angle = 180.0f;
            }
            // Each scale value is copied only when it differs from the Double.MaxValue default, so
            // untouched values keep the engine's own settings.
            if (info.MaxScale != Double.MaxValue)
            {
                axis.Scale.Max = info.MaxScale;
            }
            if (info.MinScale != Double.MaxValue)
            {
                axis.Scale.Min = info.MinScale;
            }
            if (info.MajorStep != Double.MaxValue)
            {
                axis.Scale.MajorStep = info.MajorStep;
            }
            if (info.MinorStep != Double.MaxValue)
            {
                axis.Scale.MinorStep = info.MinorStep;
            }
        }
        public void SetLegendInfo(bool visible)
        {
            this.m_WrappedGraphPane.Legend.IsVisible = visible;
        }

        /// <summary>
        /// Indices follow the order of AddCurve calls. Neither removal method recalculates the
        /// axes.
        /// </summary>
        public void RemoveCurve(int index)
        {
            this.m_WrappedGraphPane.CurveList.RemoveAt(index);
        }
        public void RemoveAllCurves()
        {
            this.m_WrappedGraphPane.CurveList.Clear();
        }
        /// <summary>
        /// Returns null until SetAxisInfo has been called for that axis, and after several calls
        /// returns the most recent info.
        /// </summary>
        public GAxisInfo GetXAxis()
        {
            return this.m_XAxis;
        }
        public GAxisInfo GetYAxis()
        {
            return this.m_YAxis;
        }

        /// <summary>
        /// Recalculates the scales from the curves now in the pane without passing a Graphics
        /// object, unlike the canvas, which passes its own.
        /// </summary>
        public void Update()
        {
            this.m_WrappedGraphPane.AxisChange();
        }

        private ZedGraph.GraphPane m_WrappedGraphPane;
        private GAxisInfo m_XAxis;
        private GAxisInfo m_YAxis;
    }
}
