/*
 * Wraps a PInputEventArgs and exposes its key, mouse, event-kind and position data unchanged. It
 * adds three things: the element behind the picked node, a position rescaled to real units, and
 * the input mode that the event manager stamps on when it builds the wrapper.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using GLib.GDrawing.GElement;
using GCore.Event;
using GCore;

namespace GLib.GDrawing
{
    public class GInputEventArgs
    {
        readonly PInputEventArgs m_InputEventArgs;
        GInputEventManager.GInputEventMode m_Mode;

        internal GInputEventArgs(PInputEventArgs args)
        {
            this.m_InputEventArgs = args;
        }
        public Keys KeyCode { get { return this.m_InputEventArgs.KeyCode; } }
        public Keys KeyData { get { return this.m_InputEventArgs.KeyData; } }
        public int KeyValue { get { return this.m_InputEventArgs.KeyValue; } }
        public Keys Modifiers { get { return this.m_InputEventArgs.Modifiers; } }
        public bool Shift { get { return this.m_InputEventArgs.Shift; } }
        public bool Alt { get { return this.m_InputEventArgs.Alt; } }
        public bool Control { get { return this.m_InputEventArgs.Control; } }

        public char KeyChar { get { return this.m_InputEventArgs.KeyChar; } }

        public MouseButtons Button { get { return this.m_InputEventArgs.Button; } }
        public int Clicks { get { return this.m_InputEventArgs.Clicks; } }

        public int WheelDelta { get { return this.m_InputEventArgs.WheelDelta; } }
        public GInputType Type
        {
            get
            {
                // This is a plain numeric cast, so each GInputType value must line up with the
                // wrapped type's value.
                return (GInputType)this.m_InputEventArgs.Type;
            }
        }

        public virtual bool IsKeyEvent { get { return this.m_InputEventArgs.IsKeyEvent; } }
        public virtual bool IsKeyPressEvent { get { return this.m_InputEventArgs.IsKeyPressEvent; } }
        public virtual bool IsMouseEvent { get { return this.m_InputEventArgs.IsMouseEvent; } }
        public bool IsDragDropEvent { get { return this.m_InputEventArgs.IsDragDropEvent; } }
        public bool IsClickEvent { get { return this.m_InputEventArgs.IsClickEvent; } }
        public bool IsFocusEvent { get { return this.m_InputEventArgs.IsFocusEvent; } }
        public bool IsMouseEnterOrMouseLeave { get { return this.m_InputEventArgs.IsMouseEnterOrMouseLeave; } }

        public PointF CanvasPosition { get { return this.m_InputEventArgs.CanvasPosition; } }
        //给出的point是鼠标位置下的坐标值
        public PointF Position { get { return this.m_InputEventArgs.Position; } }

        /// <summary>
        /// Divides each coordinate by the canvas's RealToGraphicUnitScale: with a scale of 2, a
        /// position of (10, 4) becomes (5, 2).
        /// </summary>
        public PointF RealPosition { get { return ToReal(this.m_InputEventArgs.Position); } }
        /// <summary>
        /// Null when the picked node's Tag is not a GElementBase.
        /// </summary>
        public GElementBase PickedElement { get { return this.m_InputEventArgs.PickedNode.Tag as GElementBase; } }
        /// <summary>
        /// Set by GInputEventManager from its current mode at the moment the wrapper is created.
        /// </summary>
        public GInputEventManager.GInputEventMode CurrentMode
        {
            get
            {
                return this.m_Mode;
            }
            internal set
            {
                this.m_Mode = value;
            }
        }

        PointF ToReal(PointF p)
        {
            // The event's canvas must be a GDrawingCanvas, otherwise this cast throws
            // InvalidCastException.
            double scale = ((GDrawingCanvas)m_InputEventArgs.Canvas).RealToGraphicUnitScale;

            return new PointF((float)(p.X / scale), (float)(p.Y / scale));
        }
    }
}
