/*
 * Holds a line segment as two points kept in the origin coordinate system and in graphic units.
 * Setters convert from the input unit and the caller's coordinate system before they call ReDraw.
 * Getters convert back the other way, so a point is returned in whatever system is asked for.
 * GetNearestPointOnEntity projects a point onto the line through both ends, and DrawPath maps the
 * stored points into local coordinates for drawing.
 */
namespace GLib.GDrawing.GElement
{
   public class GLine : GGeometryElement
   {
      public void SetStartPoint(double x, double y, GCoordinateSystem coorSys)
      {
         SetStartPoint(new Vector3(x, y), coorSys);
      }

      public void SetStartPoint(Vector3 point, GCoordinateSystem coorSys)
      {
         point = InputUnitToGraphic(point);
         // Stored relative to GCoordinateSystem.Origin, so the getters can express the point in
         // any other system.
         m_StartPoint = ToOrigin(point, coorSys);
         ReDraw();
      }

      public void SetEndPoint(double x, double y, GCoordinateSystem coorSys)
      {
         SetEndPoint(new Vector3(x, y), coorSys);
      }

      public void SetEndPoint(Vector3 point, GCoordinateSystem coorSys)
      {
         point = InputUnitToGraphic(point);
         m_EndPoint = ToOrigin(point, coorSys);
         ReDraw();
      }

      public Vector3 GetStartPoint(GCoordinateSystem coorSys)
      {
         return GraphicToInputUnit(SysToSys(m_StartPoint, GCoordinateSystem.Origin, coorSys));
      }

      public Vector3 GetEndPoint(GCoordinateSystem coorSys)
      {
         return GraphicToInputUnit(SysToSys(m_EndPoint, GCoordinateSystem.Origin, coorSys));
      }

      public double GetLength()
      {
         // The distance is measured in graphic units and then converted to the input unit.
         return this.GraphicToInputUnit(m_StartPoint.Distance(m_EndPoint));
      }

      public static GLine CreateLine()
      {
         return new GLine();
      }

      /// <summary>
      /// The result is the projection onto the infinite line and is not clamped to the segment.
      /// Example: start (0,0), end (10,0) and point (15,3) give dot 150 / 100 = 1.5, so the result
      /// is (15,0), past the end.
      /// </summary>
      public Vector3 GetNearestPointOnEntity(Vector3 point, GCoordinateSystem coorSys)
      {
         point = this.InputUnitToGraphic(point);

         Vector3 wp = SysToSys(point, coorSys, GCoordinateSystem.Origin);

         Vector3 v1 = m_EndPoint - m_StartPoint;
         Vector3 v2 = m_StartPoint - m_EndPoint;
         Vector3 wpm1 = wp - m_StartPoint;

         // A segment shorter than 1e-6 has no direction, so the value built by Vector3(false) is
         // returned instead of dividing by almost zero.
         if (v1.Magnitude < 1e-6 || v2.Magnitude < 1e-6)
         {
            return new Vector3(false);
         }

         Vector3 proj1 = v1 * Vector3.DotProduct(v1, wpm1) / (v1.Magnitude * v1.Magnitude);

         Vector3 ret = m_StartPoint + proj1;

         return this.GraphicToInputUnit(SysToSys(ret, GCoordinateSystem.Origin, coorSys));
      }

      protected override void DrawPath()
      {
         // A zero-length line adds nothing to the path. The test is repeated after ToLocal because
         // it is then made on the converted coordinates.
         if (m_StartPoint == m_EndPoint)
         {
            return;
         }
         Vector3 start = ToLocal(m_StartPoint, GCoordinateSystem.Origin);
         Vector3 end = ToLocal(m_EndPoint, GCoordinateSystem.Origin);

         if (start == end)
         {
            return;
         }

         MyPath.AddLine((float)start.X, (float)start.Y, (float)end.X, (float)end.Y);
      }

      Vector3 m_EndPoint;
      Vector3 m_StartPoint;
   }
}
