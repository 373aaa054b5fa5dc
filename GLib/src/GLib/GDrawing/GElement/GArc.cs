/*
 * Describes an elliptical arc element. SetArcData stores the arc's position, size, angles and
 * closed flag and calls ReDraw. DrawPath then appends the arc to the element's path and closes it
 * when asked.
 */
using System.Drawing.Drawing2D;
using GCore.Nodes;
using System.Drawing.Design;
using GCore;

namespace GLib.GDrawing.GElement
{
    public class GArc : GGeometryElement
    {
        bool m_Closed;
        double m_Height;
        double m_StartAngle;
        double m_SweepAngle;
        double m_Width;
        double m_X;
        double m_Y;

        public GArc(double x, double y, double width, double height, double startAngle, double sweepAngle, bool closed)
        {
            this.SetArcData(x, y, width, height, startAngle, sweepAngle, closed);
        }
        public static GArc CreateArc(float x, float y, float width, float height, float startAngle, float sweepAngle, bool closed)
        {
            return new GArc(x, y, width, height, startAngle, sweepAngle, closed);
        }
        /// <summary>
        /// Only the rectangle values go through InputUnitToGraphic, so they are kept in graphic
        /// units. The angles are stored as given: a start of 0 and a sweep of 90 stay 0 and 90
        /// whatever the unit scale.
        /// </summary>
        public void SetArcData(double x, double y, double width, double height, double startAngle, double sweepAngle, bool closed)
        {

            m_X = InputUnitToGraphic(x);
            m_Y = InputUnitToGraphic(y);
            m_Width = InputUnitToGraphic(width);
            m_Height = InputUnitToGraphic(height);

            m_StartAngle = startAngle;
            m_SweepAngle = sweepAngle;
            m_Closed = closed;

            ReDraw();
        }
        protected override void DrawPath()
        {

            this.MyPath.AddArc((float)m_X, (float)m_Y, (float)m_Width, (float)m_Height, (float)m_StartAngle, (float)m_SweepAngle);
            // When the arc is closed, CloseFigure joins its end back to its start.
            if (m_Closed)
            {
                this.MyPath.CloseFigure();
            }
        }
    }
}
