/*
 * Two handlers gate panning and zooming on the flags of a shared GInputEventManager. The zoom
 * handler narrows acceptance to unhandled left-button mouse events. When a zoom gesture's mouse-up
 * arrives, it reads the camera's view scale and passes its inverse to
 * GElementBase.UpdateFixedScales for each layer the camera references.
 */
using System.Windows.Forms;

using GLib.GDrawing;

using GCore;
using GCore.Event;
using GCore.Util;

using GLib.GDrawing.GElement;
using Microsoft.Win32;

namespace GLib.GDrawing
{
    internal class GCanvasPanEventHandler : PPanEventHandler
    {
        private readonly GInputEventManager m_InputEventManager;
        public GCanvasPanEventHandler(GInputEventManager manager)
            : base()
        {
            this.m_InputEventManager = manager;
        }

        public override bool DoesAcceptEvent(PInputEventArgs e)
        {
            // The manager flag is checked first, so while panning is disabled the base filter is
            // never consulted.
            if (!this.m_InputEventManager.AllowPanning) return false;

            if (base.DoesAcceptEvent(e)) return true;
            else return false;
        }
    }

    internal class GCanvasZoomEventHandler : PZoomEventHandler
    {
        private readonly GInputEventManager m_InputEventManager;
        public GCanvasZoomEventHandler(GInputEventManager manager)
            : base()
        {
            this.m_InputEventManager = manager;
        }

        private float m_CurrentClientCameraScale = 1f;
        internal float CurrentClientCameraScale
        { set { this.m_CurrentClientCameraScale = value; } }

        public override bool DoesAcceptEvent(PInputEventArgs e)
        {
            if (!this.m_InputEventManager.AllowZooming) return false;

            // The base filter is not called here; acceptance rests only on these three conditions.
            if (!e.Handled && e.IsMouseEvent && e.Button == MouseButtons.Left)
                return true;
            else
                return false;
        }

        public override void OnMouseUp(object sender, PInputEventArgs e)
        {
            base.OnMouseUp(sender, e);

            // This is read after base.OnMouseUp has run.
            float scaleFactor = this.m_InputEventManager.Canvas.Camera.ViewScale;

            foreach (PLayer l in this.m_InputEventManager.Canvas.Camera.LayersReference)
            {
                // Example: a view scale of 2 passes 0.5; a scale of 0.5 passes 2.
                GElementBase.UpdateFixedScales(l, 1f / scaleFactor);
            }
        }

    }
}
