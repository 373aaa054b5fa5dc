/*
 * Draws a pair of labelled coordinate axes. Each axis is an arrow-tipped line child, with a
 * caption at its tip and an origin caption above the meeting point. The origin is held in the
 * origin coordinate system and mapped back to local coordinates on each DrawPath. DrawPath
 * rebuilds fonts, caption positions, lines and pens from the current colors, texts and text scale,
 * and the color and text setters call ReDraw.
 */
using System.Drawing;
using GCore.Nodes;
using System.Drawing.Drawing2D;
using GCore;

namespace GLib.GDrawing.GElement
{
    public class GAxes : GGeometryElement
    {
        readonly PPath m_XAxis = new PPath();
        readonly PText m_XText = new PText("X");
        readonly PPath m_YAxis = new PPath();
        readonly PText m_YText = new PText("Y");


        Color m_XAxisColor = Color.Red;
        Color m_YAxisColor = Color.Blue;
        readonly PText m_OriginText = new PText("");

        /// <summary>
        /// Axes origin in graphic units, expressed in the origin coordinate system; DrawPath maps
        /// it back with ToLocal.
        /// </summary>
        double X0;
        double Y0;

        public GAxes()
        {
            this.MyPath.AddChild(m_XAxis);
            this.MyPath.AddChild(m_YAxis);

            this.MyPath.AddChild(m_XText);
            this.MyPath.AddChild(m_YText);

            this.MyPath.AddChild(m_OriginText);
            // With children unpickable, a pick lands on the axes element itself rather than on one
            // of its lines or captions.
            this.MyPath.ChildrenPickable = false;

            this.SetOrigin(0, 0, GCoordinateSystem.Local);
        }

        public System.Drawing.Color XAxisColor
        {
            set
            {
                this.m_XAxisColor = value;
                ReDraw();

            }
            get { return this.m_XAxisColor; }
        }
        public System.Drawing.Color YAxisColor
        {
            set
            {
                this.m_YAxisColor = value;
                ReDraw();

            }
            get { return this.m_YAxisColor; }
        }

        public string XAxisText
        {
            set
            {
                this.m_XText.Text = value;

                ReDraw();

            }
            get { return this.m_XText.Text; }
        }

        public string YAxisText
        {
            set
            {
                this.m_YText.Text = value;

                ReDraw();

            }
            get { return this.m_YText.Text; }
        }

        public string OriginText
        {
            get { return this.m_OriginText.Text; }
            set
            {
                this.m_OriginText.Text = value;
                this.ReDraw();
            }
        }
        public void SetAxesLocation(double x0, double y0, GCoordinateSystem coorSys)
        {
            // Converts the input to graphic units, then to origin coordinates from whichever
            // system the caller names.
            X0 = InputUnitToGraphic(x0);
            Y0 = InputUnitToGraphic(y0);
            Vector3 p = ToOrigin(X0, Y0, coorSys);
            X0 = p.X;
            Y0 = p.Y;
        }
        protected override void DrawPath()
        {
            // The old fonts are captured first so their names can seed the replacements, and only
            // then disposed. Sizes scale with m_TextScale: 8 for the axis captions and 6 for the
            // origin caption.
            Font xFont = m_XText.Font, yFont = m_YText.Font, originFont = m_OriginText.Font;
            m_XText.Font = new Font(m_XText.Font.Name, (float)(m_TextScale * 8));
            m_YText.Font = new Font(m_YText.Font.Name, (float)(m_TextScale * 8));
            m_OriginText.Font = new Font(m_OriginText.Font.Name, (float)(m_TextScale * 6));
            xFont.Dispose(); yFont.Dispose(); originFont.Dispose();

            Vector3 o = ToLocal(X0, Y0, GCoordinateSystem.Origin);
            double x0 = o.X;
            double y0 = o.Y;

            // Each axis is 50 graphic units long and its caption sits 3 units past the tip. With
            // the origin at (0,0), the X caption starts at x 53, centred on y 0, and the Y caption
            // starts at y 53, centred on x 0.
            m_XText.X = (float)(x0 + 50 + 3);
            m_XText.Y = (float)(y0 - m_XText.Height / 2);

            m_YText.X = (float)(x0 - m_YText.Width / 2);
            m_YText.Y = (float)(y0 + 50 + 3);

            m_OriginText.X = (float)(x0 - m_OriginText.Width / 2);
            m_OriginText.Y = (float)(y0 - m_OriginText.Height);

            m_XAxis.AddLine((float)x0, (float)y0, (float)(x0 + 50), (float)y0);
            m_YAxis.AddLine((float)x0, (float)y0, (float)x0, (float)(y0 + 50));

            //x-轴
            Pen xAxisPen = new Pen(this.XAxisColor);
            xAxisPen.EndCap = LineCap.ArrowAnchor;
            // The previous pen is disposed before the new arrow-capped pen takes its place.
            m_XAxis.Pen.Dispose();
            m_XAxis.Pen = xAxisPen;

            Pen yAxisPen = new Pen(this.YAxisColor);
            yAxisPen.EndCap = LineCap.ArrowAnchor;
            m_YAxis.Pen.Dispose();
            m_YAxis.Pen = yAxisPen;
        }

        protected override void Reset()
        {
            // Resets the two axis child paths that DrawPath appends its lines to.
            this.m_YAxis.Reset();
            this.m_XAxis.Reset();
        }
    }
}
