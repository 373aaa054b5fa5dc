/*
 * Draws a circle around the inherited centre. The diameter is kept in graphic units and reported
 * back in input units.
 */
using GCore;

namespace GLib.GDrawing.GElement
{
    public class GCircle : GElementWithCenter
    {
        double m_Diameter;

        public double Diameter
        {
            get { return this.GraphicToInputUnit(m_Diameter); }
            set
            {
                m_Diameter = InputUnitToGraphic(value);
                ReDraw();
            }
        }

        public static GCircle CreateCircle()
        {
            return new GCircle();
        }

        protected override void DrawPath()
        {
            if (m_Diameter <= 0) return;
            // The bounding square's corner is the local centre minus the radius: a centre of
            // (10,10) and a diameter of 4 give a 4 by 4 square at (8,8).
            Vector3 v = ToLocal(m_Center, GCoordinateSystem.Origin);
            v -= new Vector3(m_Diameter / 2, m_Diameter / 2);
            this.MyPath.AddEllipse((float)v.X, (float)v.Y, (float)m_Diameter, (float)m_Diameter);
        }
    }
}
