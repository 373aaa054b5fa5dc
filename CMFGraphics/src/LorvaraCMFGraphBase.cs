using System;
using System.Drawing;
using GLib;
using GLib.GDrawing.GElement;

namespace CMFGraphics
{
    /// <summary>
    /// Base of the CMF drawings: a GLib drawing editor whose elements, in mm, are rebuilt by
    /// UpdateView and zoomed to fit the control; ToImage renders the control's view.
    /// </summary>
    public abstract class LorvaraCMFGraphBase : GEditor
    {
        protected GCompositeElement m_Drawing;
        protected double m_FontSize = 10;

        protected LorvaraCMFGraphBase()
        {
            DrawingCanvas.ShowAxes(false);
            DrawingCanvas.AutoZoomToFitOnResize = true;
            m_Drawing = GCompositeElement.CreateComposite();
            DrawingCanvas.AddChild(m_Drawing);
        }

        /// <summary>
        /// Renders the drawing at the control's size times scale.
        /// </summary>
        public Image ToImage(float scale = 1f)
        {
            Fit();
            return DrawingCanvas.Camera.ToImage((int)Math.Ceiling(Width * scale), (int)Math.Ceiling(Height * scale), Brushes.White);
        }

        protected GLine AddLine(double x1, double y1, double x2, double y2, Color color)
        {
            GLine line = GLine.CreateLine();
            line.Pen = new Pen(color, 0);
            line.SetStartPoint(x1, y1, GCoordinateSystem.Global);
            line.SetEndPoint(x2, y2, GCoordinateSystem.Global);
            m_Drawing.AddChild(line);
            return line;
        }

        protected GRectangle AddRectangle(double x, double y, double width, double height, Color color, Color fill)
        {
            GRectangle rect = GRectangle.CreateRectangle();
            rect.Pen = new Pen(color, 0);
            rect.Brush = new SolidBrush(fill);
            rect.SetData(x, y, width, height, GCoordinateSystem.Global);
            m_Drawing.AddChild(rect);
            return rect;
        }

        protected GPolyline AddPolyline(PointF[] points, Color color, float width, Brush fill)
        {
            GPolyline poly = GPolyline.CreatePolyline();
            poly.Pen = new Pen(color, width);
            poly.Brush = fill;
            poly.AddPoints(points, GCoordinateSystem.Global);
            poly.Closed = fill != null;
            m_Drawing.AddChild(poly);
            return poly;
        }

        protected GCircle AddCircle(double x, double y, double diameter, Color color)
        {
            GCircle circle = GCircle.CreateCircle();
            circle.Pen = new Pen(color, 0);
            circle.Brush = new SolidBrush(color);
            circle.Diameter = diameter;
            circle.SetCenter(x, y, GCoordinateSystem.Global);
            m_Drawing.AddChild(circle);
            return circle;
        }

        /// <summary>
        /// Text of m_FontSize drawing units centred at (x, y), or starting at x when leftAligned.
        /// </summary>
        protected GText AddText(string text, double x, double y, bool leftAligned = false)
        {
            GText label = GText.CreateText();
            label.Font = new Font("Arial", (float)m_FontSize);
            label.TextBrush = Brushes.Black;
            label.Text = text;
            m_Drawing.AddChild(label);
            label.SetCenter(leftAligned ? x + label.Width / 2 : x, y, GCoordinateSystem.Global);
            return label;
        }

        /// <summary>
        /// Dimension line from (x1, y1) to (x2, y2) with oblique end ticks.
        /// </summary>
        protected void AddDimension(double x1, double y1, double x2, double y2)
        {
            double tick = m_FontSize / 3;
            AddLine(x1, y1, x2, y2, Color.DimGray);
            AddLine(x1 - tick, y1 - tick, x1 + tick, y1 + tick, Color.DimGray);
            AddLine(x2 - tick, y2 - tick, x2 + tick, y2 + tick, Color.DimGray);
        }

        protected void BeginView(double fontSize)
        {
            m_Drawing.RemoveAllChildren();
            m_FontSize = fontSize;
        }

        protected void EndView()
        {
            Fit();
        }

        /// <summary>
        /// Zooms the drawing to fit the control, less a margin.
        /// </summary>
        private void Fit()
        {
            DrawingCanvas.ZoomToFit();
            RectangleF view = DrawingCanvas.Camera.ViewBounds;
            DrawingCanvas.Camera.ScaleViewBy(0.92f, view.X + view.Width / 2, view.Y + view.Height / 2);
        }
    }
}
