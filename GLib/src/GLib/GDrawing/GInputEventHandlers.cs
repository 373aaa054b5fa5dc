/*
 * Three Piccolo input handlers serve the drawing canvas, and each consults a shared
 * GInputEventManager. The selection handler starts selection on mouse down only when
 * AllowSelection is set, and after mouse up it makes the bounds handles of selected nodes
 * unpickable. The snapshot handler follows left-button drags and rewrites a rectangle path, which
 * SetRectangle must supply before any mouse event reaches it. The tip handler shows the picked
 * element's tooltip on mouse move and hides it on press or drag. It ignores events in Selection
 * and Snapshot modes.
 */
using System.Drawing;
using System.Windows.Forms;
using GCore;
using GCore.Nodes;
using GCore.Event;
using GCoreX.Handles;
using GCoreX.Events;

namespace GLib.GDrawing
{
    #region GSelectionEventHandler

    internal
        class GSelectionEventHandler
            : PSelectionEventHandler
    {
        ////////////////////////////////////////////////////////////////////
        #region Constructor

        public GSelectionEventHandler(
            GInputEventManager  manager
            , PNode              marqueeParent
            , PNode              selectableParent
            )
            : base(marqueeParent, selectableParent)
        {
            m_InputEventManager = manager;
        }

        #endregion;

        ////////////////////////////////////////////////////////////////////
        #region Methods

        public override void OnMouseDown(object sender, PInputEventArgs e)
        {
            // When selection is disallowed, the base handler never sees the press, so no marquee
            // or selection starts. Mouse up still reaches the base.
            if(m_InputEventManager.AllowSelection)
                base.OnMouseDown(sender, e);
        }

        public override void OnMouseUp(object sender, PInputEventArgs e)
        {
            base.OnMouseUp(sender, e);
            
            // After the base has finished selecting, bounds handles under each selected node are
            // made unpickable so later mouse events do not pick them.
            foreach (PNode n in SelectionReference)
            {
                foreach (PNode m in n.ChildrenReference)
                {
                    if(m is PBoundsHandle)
                    {
                        m.Pickable = false;
                    }
                }
            }
        }

        public override bool IsOptionSelection(PInputEventArgs e)
        {
                // Holding Control makes the selection an option selection. Any other modifier
                // combination without Control does not.
                return ((e.Modifiers & Keys.Control)
                        == Keys.Control);
        }
        #endregion;

        private readonly GInputEventManager m_InputEventManager;
    }
    #endregion;
    #region GSnapshotEventHandler

    internal
        class GSnapshotEventHandler
            : PBasicInputEventHandler
    {
        #region Fields (3) 

        /// <summary>
        /// Both points hold e.Position values from the latest press and drag.
        /// </summary>
        protected PointF dragPoint;
        protected PointF pressPoint;
        private PPath m_Rectangle;

        #endregion Fields 

        #region Methods (6) 

        // Public Methods (6) 

        public 
            override 
            bool 
                DoesAcceptEvent(
                    PInputEventArgs  e
                    )
        {
            // Only left-button mouse events are handled. Other buttons and keyboard events pass
            // through.
            return base.DoesAcceptEvent(e) 
                    && e.IsMouseEvent
                    && e.Button == MouseButtons.Left;
        }

        public
            override
            void
                OnMouseDown(
                    object           sender
                    , PInputEventArgs  e
                    )
        {
            base.OnMouseDown(sender, e);
            pressPoint = e.Position;
            // The drag point starts at the press point, so the first rectangle drawn has zero
            // size.
            dragPoint = pressPoint;
            UpdateRectangle();
        }

        public
            override
            void
                OnMouseDrag(
                    object           sender
                    , PInputEventArgs  e
                    )
        {
            base.OnMouseDrag(sender, e);
            dragPoint = e.Position;
            
            UpdateRectangle();
        }

        public
            override
            void
                OnMouseUp(
                    object           sender
                    , PInputEventArgs  e
                    )
        {
            base.OnMouseUp(sender, e);
            // Mouse up does not read its own position. The rectangle keeps the extent from the
            // last drag.
            UpdateRectangle();
        }

        public
            void
                SetRectangle(
                    PPath rectangle
                    )
        {
            m_Rectangle = rectangle;
        }

        public
            void
                UpdateRectangle()
        {
            // m_Rectangle must already be set by SetRectangle. Each call clears its path and adds
            // a single rectangle built from the press and drag points, so only the current extent
            // is shown.
            var r = RectangleF.Empty;

            r = GCore.Util.PUtil.AddPointToRect(r, pressPoint);
            r = GCore.Util.PUtil.AddPointToRect(r, dragPoint);
            
            m_Rectangle.PathReference.Reset();
            m_Rectangle.AddRectangle(r.X, r.Y, r.Width, r.Height);
        }

        #endregion Methods 
    }




    #endregion;

    #region GTipEventHandler

    internal class GTipEventHandler
        : PBasicInputEventHandler
    {
        /// <summary>
        /// Holds the last canvas position handled, so repeated moves to the same spot are skipped.
        /// </summary>
        private PointF m_LastPoint = PointF.Empty;
        private readonly IWin32Window m_ParClt;
        private readonly ToolTip m_Tooltip = new ToolTip();
        private readonly GInputEventManager m_InputEventManager;

        internal GTipEventHandler(
                GInputEventManager inputEventManager
                , IWin32Window parentControl)
        {
            m_InputEventManager = inputEventManager;
            m_ParClt = parentControl;

            // ShowAlways lets the tip appear even when the parent window is not active.
            m_Tooltip.ShowAlways = true;
            // The Draw event fires only while OwnerDraw is true, which UpdateToolTip sets per
            // element.
            m_Tooltip.Draw += ToolTip_Draw;
        }

        public override bool DoesAcceptEvent(PInputEventArgs e)
        {
            // In Selection and Snapshot modes, no events are accepted, so tooltips neither show
            // nor hide.
            if (m_InputEventManager.Mode == GInputEventManager.GInputEventMode.Selection
                || m_InputEventManager.Mode == GInputEventManager.GInputEventMode.Snapshot)
            {
                return false;
            }

            return base.DoesAcceptEvent(e); 
        }

        public override void OnMouseMove(object sender, PInputEventArgs e)
        {
            base.OnMouseMove(sender, e);
            UpdateToolTip(e);
        }
        public override void OnMouseDrag(object sender, PInputEventArgs e)
        {
            base.OnMouseDrag(sender, e);
            m_Tooltip.Hide(m_ParClt);
        }
        public override void OnMouseDown(object sender, PInputEventArgs e)
        {
            base.OnMouseDown(sender, e);
            m_Tooltip.Hide(m_ParClt);
        }
        private void UpdateToolTip(PInputEventArgs e)
        {
            if (m_LastPoint == e.CanvasPosition) return;
            var
                element 
            =   e.PickedNode.Tag as GLib.GDrawing.GElement.GElementBase;
            if(element != null
                    && !string.IsNullOrEmpty(element.Tooltip))
            {
                var
                    s
                =   element.Tooltip;

                var p = e.CanvasPosition;
                p
                =   e.Path.CanvasToLocal(
                        p,m_InputEventManager.Canvas.Camera
                        );
                
                if (string.IsNullOrEmpty(s))
                {
                    m_Tooltip.Hide(m_ParClt);
                }
                else
                {
                    m_Tooltip.Tag = element;
                    // Owner drawing is turned on only when the element has a brush, so
                    // ToolTip_Draw always finds a brush through the Tag set just above.
                    m_Tooltip.OwnerDraw = element.TooltipBrush != null;

                    // The offset is added to the position. For example, a position of (100.7, 50)
                    // with an offset of (5, 10) shows at (105, 60).
                    m_Tooltip.Show(
                        s
                        , m_ParClt
                        , (int)e.CanvasPosition.X + element.TooltipOffset.X
                        , (int)e.CanvasPosition.Y + element.TooltipOffset.Y
                        );
                }
            }
            else
            {
                m_Tooltip.Hide(m_ParClt);
            }
            // The position is recorded whether the tip was shown or hidden.
            m_LastPoint = e.CanvasPosition;
        }

        private void ToolTip_Draw(object sender, DrawToolTipEventArgs args)
        {
            // The background is filled with the element's brush, and then the default border and
            // text are drawn over it.
            args.Graphics.FillRectangle(
                    ((GLib.GDrawing.GElement.GElementBase) m_Tooltip.Tag).TooltipBrush
                    , args.Bounds
                    );

            args.DrawBorder();
            args.DrawText(TextFormatFlags.Default);
        }
    }

    #endregion;
}
