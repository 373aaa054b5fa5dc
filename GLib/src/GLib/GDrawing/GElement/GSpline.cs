/*
 * Draws the stored points as a smooth curve through each of them, using the default tension of
 * GraphicsPath.AddCurve, and closes the figure when m_Closed is set.
 */
namespace GLib.GDrawing.GElement
{
   public class GSpline : GPointSeriesElement
   {
      public static GSpline CreateSpline()
      {
         return new GSpline();
      }

      protected override void DrawPath()
      {
         Vector3[] points = ToLocal(m_Points.ToArray(), GCoordinateSystem.Origin);

         MyPath.AddCurve(GElementBase.ToPointF(points));

         if (m_Closed)
         {
            MyPath.CloseFigure();
         }
      }
   }
}
