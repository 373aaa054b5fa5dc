/*
 * Keeps a rectangle as a centre plus width and height in graphic units and draws it as one
 * rectangle in MyPath. SetData takes a corner instead and derives the centre from it, while
 * SetDimensions keeps the centre so the rectangle resizes around it.
 */
using System.Drawing.Drawing2D;

namespace GLib.GDrawing.GElement
{
    /// <summary>
    /// Class that represent a rectangle
    /// </summary>
    public class GRectangle : GElementWithCenter
    {
        #region Fields
        private double m_RecHeight;
        private double m_RecWidth;
        #endregion

        #region Properties

        public override double Width
        {
            get { return GraphicToInputUnit(m_RecWidth); }
            set { m_RecWidth = InputUnitToGraphic(value); ReDraw(); }
        }


        public override double Height
        {
            get { return GraphicToInputUnit(m_RecHeight); }
            set { m_RecHeight = InputUnitToGraphic(value); ReDraw(); }
        }

        #endregion

        #region Methods

        public static GRectangle CreateRectangle()
        {
            return new GRectangle();
        }

        public void SetData(double x1, double y1, double width, double height, GCoordinateSystem coorSys)
        {

            Vector3 p = this.ToOrigin(this.InputUnitToGraphic(new Vector3(x1, y1)), coorSys);
            // Example: corner (0,0) with width 10 and height 4 puts the centre at the converted
            // corner plus the converted offset (5, 2).
            m_Center = p + this.InputUnitToGraphic(new Vector3(width / 2, height / 2));
            m_RecWidth = this.InputUnitToGraphic(width);
            m_RecHeight = this.InputUnitToGraphic(height);
            ReDraw();
        }

        public void SetDimensions(double width, double height)
        {
            m_RecWidth = this.InputUnitToGraphic(width);
            m_RecHeight = this.InputUnitToGraphic(height);
            ReDraw();

        }

        protected override void DrawPath()
        {

            // A zero or negative width or height draws nothing.
            if (m_RecWidth <= 0 || m_RecHeight <= 0)
                return;

            Vector3 p = this.ToLocal(m_Center, GCoordinateSystem.Origin);
            // Shifting by half the size turns the centre into the top-left corner that
            // AddRectangle needs.
            p -= new Vector3(m_RecWidth / 2, m_RecHeight / 2);

            MyPath.AddRectangle((float)p.X, (float)p.Y, (float)m_RecWidth, (float)m_RecHeight);

        }

        #endregion
    }
}
