/*
 * Shows a text string through a wrapped PText node, kept centred on the element's centre. The font
 * set by the caller is kept as a base in m_Font, and each DrawPath builds the node's font from it
 * scaled by m_TextScale, so repeated redraws do not compound the scale. The node's bounds are then
 * read after the font change and moved so the text's middle sits at the centre.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using GCore.Nodes;

namespace GLib.GDrawing.GElement
{
    /// <summary>
    /// GText is a derived class from GElementWithCenter, It represent a Text string
    /// </summary>
    public class GText : GElementWithCenter
    {

        #region Fields

        private Font m_Font;

        #endregion

        #region Properties


        public string Text
        {
            get
            {
                // Without a wrapped node the text reads as empty; the setter creates the node on
                // first use.
                if (this.WrappedNode == null)
                    return string.Empty;

                return ((PText)this.WrappedNode).Text;
            }

            set
            {
                if (this.WrappedNode == null)
                    this.WrappedNode = new PText(value);

                ((PText)this.WrappedNode).Text = value;

                ReDraw();
            }
        }

        public bool WrapText
        {
            get
            {
                // Wrapping is reported as the inverse of ConstrainWidthToTextWidth.
                return !((PText)this.WrappedNode).ConstrainWidthToTextWidth;
            }
            set
            {
                ((PText)this.WrappedNode).ConstrainWidthToTextWidth = !value;
                ReDraw();

            }

        }
        public Font Font
        {
            get
            {
                return (((PText)this.WrappedNode).Font);
            }
            set
            {
                ((PText)this.WrappedNode).Font = value;
                // Stores the base font whose size DrawPath scales; this setter does not redraw.
                m_Font = value;
            }

        }

        public Brush TextBrush
        {
            get
            {
                return (((PText)this.WrappedNode).TextBrush);
            }
            set
            {
                ((PText)this.WrappedNode).TextBrush = value;
            }

        }
        public StringAlignment TextAlignment
        {
            get
            {
                return (((PText)this.WrappedNode).TextAlignment);
            }
            set
            {
                ((PText)this.WrappedNode).TextAlignment = value;
            }

        }
        #endregion

        #region Methods

        /// <summary>
        /// Captures the new node's default font as the base for scaling.
        /// </summary>
        protected override void CreateWrappedNode()
        {
            this.WrappedNode = new PText();
            m_Font = ((PText)this.WrappedNode).Font;
        }
        public static GText CreateText()
        {
            return new GText();
        }

        #region Path Maker

        /// <summary>
        /// Nothing is cleared here; DrawPath repositions the node itself.
        /// </summary>
        protected override void Reset()
        {

        }

        protected override void DrawPath()
        {
            if (this.Text == string.Empty)
            { return; }

            Vector3 p = this.ToLocal(m_Center, GCoordinateSystem.Origin);

            ((PText)this.WrappedNode).Font = new Font(((PText)this.WrappedNode).Font.Name, (float)(m_Font.Size * m_TextScale), m_Font.Style);

            float width = this.WrappedNode.Bounds.Width;
            float height = this.WrappedNode.Bounds.Height;

            // Example: bounds of 40 by 12 around a centre at (100, 50) start at (80, 44).
            this.WrappedNode.SetBounds((float)(p.X - width / 2), (float)(p.Y - height / 2), width, height);

        }
        #endregion

        #endregion

    }
}
