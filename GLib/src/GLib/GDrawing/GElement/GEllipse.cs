/*
 * Draws an ellipse around the inherited centre point. Width and height are stored in graphic units
 * and converted from and to the input unit by the properties and SetDimensions. Every change calls
 * ReDraw, and DrawPath then builds the path.
 */
namespace GLib.GDrawing.GElement
{
   public class GEllipse : GElementWithCenter
   {
      public double EllipseWidth
      {
         get
         {
            return GraphicToInputUnit(m_Width);
         }

         set
         {
            m_Width = InputUnitToGraphic(value);
            ReDraw();
         }
      }

      public double EllipseHeight
      {
         get
         {
            return GraphicToInputUnit(m_Height);
         }
         set
         {
            m_Height = InputUnitToGraphic(value);
            ReDraw();
         }
      }

      public static GEllipse CreateEllipse()
      {
         return new GEllipse();
      }

      public void SetDimensions(double width, double height)
      {
         m_Width = InputUnitToGraphic(width);
         m_Height = InputUnitToGraphic(height);
         ReDraw();
      }

      protected override void DrawPath()
      {
         // A width or height of zero or less leaves the path empty.
         if (m_Width <= 0 || m_Height <= 0)
         {
            return;
         }

         Vector3 wp = ToLocal(m_Center, GCoordinateSystem.Origin);

         // AddEllipse takes the top-left corner of the bounding box, so the centre is shifted by
         // half the size; centre (10, 10), width 4, height 2 gives corner (8, 9).
         wp -= new Vector3(m_Width / 2, m_Height / 2);

         MyPath.AddEllipse((float)wp.X, (float)wp.Y, (float)m_Width, (float)m_Height);
      }

      double m_Height;
      double m_Width;
   }
}
