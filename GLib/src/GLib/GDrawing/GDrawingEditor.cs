using System;
using System.Drawing;
using System.Windows.Forms;
using GCore;

namespace GLib.GDrawing
{
	internal partial class GDrawingEditor : System.Windows.Forms.UserControl
	{
		#region Private Data Members
        private GDrawingCanvas				m_Canvas;
		private GCoreX.Components.PScrollableControl	m_ScrollableControl;
		#endregion

		#region Construction and initialization
		public GDrawingEditor()
		{
			InitializeComponent();
            InitializePiccolo(null);
		}
        /// <summary>
        /// Read during construction, so an override runs before the derived constructor body and
        /// cannot rely on its fields.
        /// </summary>
        public virtual System.Drawing.Rectangle DefaultFormBounds
        {
            get
            {
                return new System.Drawing.Rectangle(100, 100, 400, 400);
            }
        }
        public virtual bool AutoScrollCanvas
        {
            get { return m_ScrollableControl.Scrollable; }
            set { m_ScrollableControl.Scrollable = value; }
        }
        public virtual GCoreX.Components.PScrollableControl ScrollControl
        {
            get { return m_ScrollableControl; }
        }

        public GDrawingCanvas Canvas
        {
            get { return m_Canvas;}
        }

        protected void InitializePiccolo(GDrawingCanvas aCanvas)
		{
			// Use the given canvas or create a new one.
            m_Canvas = aCanvas ?? new GDrawingCanvas();
			m_Canvas.InitializePiccolo();

			// We want to get keyboard events for deleting, etc. so set the focus to the
			// canvas.
			m_Canvas.Focus();

            // Set a good default size and shape for the window.
            this.Bounds = DefaultFormBounds;
			
            m_ScrollableControl = new GCoreX.Components.PScrollableControl(m_Canvas);
            m_ScrollableControl.ScrollDirector = new DocumentScrollDirector();
            // The setter writes to m_ScrollableControl, so this must stay after the control is
            // created on the line above.
            AutoScrollCanvas = false;//has an annoying scroll bar appear 
			// Add the piccolo canvas to the form
			this.SuspendLayout();
			// ClientSize here already reflects DefaultFormBounds.
			m_Canvas.Size = this.ClientSize;
			m_ScrollableControl.Size = this.ClientSize;

			this.Controls.Add(m_ScrollableControl);

			// Allow the form to resize.
			m_ScrollableControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)
				);

            //when the window is resized, re-zoom to fit all objects
            this.Resize += new EventHandler(GDrawingEditor_Resize);
            this.ResumeLayout(false);
		}
        /// <summary>
        /// Subscribed only after Bounds and the scrollable control are set, so the earlier size
        /// changes never reach this handler while m_ScrollableControl is still null.
        /// </summary>
        private void GDrawingEditor_Resize(object sender, EventArgs e)
        {
            if (Canvas.AutoZoomToFitOnResize == false) return;

            //temporarily turn scrolling off, so the canvas always zooms
            //to maximize the area used by all objects in the canvas
            bool oldautoscroll = m_ScrollableControl.Scrollable;
            m_ScrollableControl.Scrollable = false;
            Canvas.ZoomToFit();
            // Restore the caller's setting so AutoScrollCanvas keeps its value across resizes.
            m_ScrollableControl.Scrollable = oldautoscroll;

        }
		#endregion
	}
}
