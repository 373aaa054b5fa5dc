/*
 * Draws a rectangle around the inherited centre. Each corner is either rounded with the corner
 * radius or left square, as the RectangleCorners flags choose. Size and radius are stored in
 * graphic units. DrawPath traces one closed figure clockwise on screen from the left-top corner:
 * it adds an arc or two short lines at each corner and a straight edge between corners. The figure
 * is built in a temporary GraphicsPath and then appended to MyPath.
 */
using System.Drawing.Drawing2D;

namespace GLib.GDrawing.GElement
{
   public class GRoundedRectangle : GElementWithCenter
   {
      /// <summary>
      /// A bit mask in which each corner flag that is set makes that corner rounded.
      /// </summary>
      RectangleCorners m_Corners;
      double m_Radius;
      double m_RecHeight;
      double m_RecWidth;

      public override double Width
      {
         get
         {
            return GraphicToInputUnit(m_RecWidth);
         }
         set
         {
            m_RecWidth = InputUnitToGraphic(value);
            ReDraw();
         }
      }

      public override double Height
      {
         get
         {
            return GraphicToInputUnit(m_RecHeight);
         }
         set
         {
            m_RecHeight = InputUnitToGraphic(value);
            ReDraw();
         }
      }

      public RectangleCorners RoundedCorners
      {
         get
         {
            return m_Corners;
         }
         set
         {
            m_Corners = value;
            ReDraw();
         }
      }

      public double CornerRadius
      {
         get
         {
            return GraphicToInputUnit(m_Radius);
         }
         set
         {
            m_Radius = this.InputUnitToGraphic(value);
            ReDraw();
         }
      }

      public static GRoundedRectangle CreateRoundedRectangle()
      {
         return new GRoundedRectangle();
      }

      /// <summary>
      /// x1 and y1 give the corner at the smallest x and y, and the centre is found by adding half
      /// the size. Example: at scale 1, (0, 0) with width 10 and height 4 gives centre (5, 2). The
      /// radius is taken as an int.
      /// </summary>
      public void SetData(double x1, double y1, double width, double height, int radius,
                          RectangleCorners corners, GCoordinateSystem coorSys)
      {
         Vector3 wp = ToOrigin(InputUnitToGraphic(new Vector3(x1, y1)), coorSys);
         m_Center = wp + InputUnitToGraphic(new Vector3(width / 2, height / 2));
         m_RecWidth = InputUnitToGraphic(width);
         m_RecHeight = InputUnitToGraphic(height);
         m_Radius = InputUnitToGraphic(radius);
         m_Corners = corners;
         ReDraw();
      }

      public void SetDimensions(double width, double height)
      {
         m_RecWidth = InputUnitToGraphic(width);
         m_RecHeight = InputUnitToGraphic(height);
         ReDraw();
      }

      protected override void DrawPath()
      {
         if (m_RecWidth <= 0 || m_RecHeight <= 0)
         {
            return;
         }

         Vector3 wp = ToLocal(m_Center, GCoordinateSystem.Origin);

         float r = (float)m_Radius; // Radius of the corners
         float w = (float)m_RecWidth;
         float h = (float)m_RecHeight;
         RectangleCorners c = RoundedCorners;

         // Top-left corner of the rectangle in local coordinates.
         float x = (float)(wp.X - w / 2), y = (float)(wp.Y - h / 2);

         //--Internal Points----------------------
         float x2 = x + w;
         float y2 = y + h;
         // Edge points inset by the radius, where each rounded corner starts and ends.
         float x2r = x2 - r;
         float y2r = y2 - r;
         float xr = x + r;
         float yr = y + r;
         //---------------------------------------
         float rr = r * 2;
         // Left and top of the bounding square, twice the radius on a side, for the arcs on the
         // right and bottom corners. Example: x = 0, w = 20 and r = 3 give rr = 6 and dr = 14, so
         // the square spans 14 to 20.
         float dr = x2 - rr;
         float dd = y2 - rr;
         //---------------------------------------
         GraphicsPath gPath = new GraphicsPath();

         gPath.StartFigure();
         if ((c & RectangleCorners.LeftTop) == RectangleCorners.LeftTop)
         {
            // GDI+ measures angles clockwise from the +x axis, so a start of 180 with a 90-degree
            // sweep runs from the left edge up to the top edge.
            gPath.AddArc(x, y, rr, rr, 180, 90);
         }
         else
         {
            // A square corner is drawn as two segments meeting at the corner, through the same
            // inset points an arc would use, so the edges that follow line up either way.
            gPath.AddLine(x, yr, x, y);
            gPath.AddLine(x, y, xr, y);
         }

         gPath.AddLine(xr, y, x2r, y);

         if ((c & RectangleCorners.RightTop) == RectangleCorners.RightTop)
         {
            gPath.AddArc(dr, y, rr, rr, 270, 90);
         }
         else
         {
            gPath.AddLine(x2r, y, x2, y);
            gPath.AddLine(x2, y, x2, yr);
         }

         gPath.AddLine(x2, yr, x2, y2r);

         if ((c & RectangleCorners.RightBottom) == RectangleCorners.RightBottom)
         {
            // The sweep from 0 to 90 runs from the right edge down to the bottom edge.
            gPath.AddArc(dr, dd, rr, rr, 0, 90);
         }
         else
         {
            gPath.AddLine(x2, y2r, x2, y2);
            gPath.AddLine(x2, y2, x2r, y2);
         }

         gPath.AddLine(x2r, y2, xr, y2);

         if ((c & RectangleCorners.LeftBottom) == RectangleCorners.LeftBottom)
         {
            gPath.AddArc(x, dd, rr, rr, 90, 90);
         }
         else
         {
            gPath.AddLine(xr, y2, x, y2);
            gPath.AddLine(x, y2, x, y2r);
         }

         gPath.AddLine(x, y2r, x, yr);
         // Closes the last edge back to the start of the left-top corner.
         gPath.CloseFigure();

         // With connect set to false the figure stays separate from anything already in MyPath;
         // the temporary path is then disposed.
         MyPath.AddPath(gPath, false);
         gPath.Dispose();
      }
   }
}
