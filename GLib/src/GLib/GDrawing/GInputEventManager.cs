/*
 * Owns the input handling of one GDrawingCanvas. It replaces the canvas's built-in pan and zoom
 * handlers with its own and adds snapshot, node-drag, selection and tooltip handlers, switching
 * which ones are attached as the input mode changes. BeginMode and EndMode are called in pairs for
 * the same mode; in between, SetListener detaches every mode handler and attaches only the one
 * that mode needs. The tooltip handler on the camera stays attached throughout. Raw events from
 * the linked handlers are rewrapped as GInputEventArgs carrying the current mode and re-raised
 * through the public delegates.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using GLib.GDrawing.GElement;
using GCore.Event;
using GCore.Nodes;
using GCore.Util;
using GCore;

namespace GLib.GDrawing
{
    /// <summary>
    /// 通过CGDrawingCanvas这一个类原则上将不允许用户去直接操作Canvas里面所包含的GDrawingCamera,
    /// 而是通过CGInputEventManager进行管理
    /// </summary>
    public class GInputEventManager
    {
        readonly GSnapshotManager m_SnapshotManager;
        /// <summary>
        /// The pan and zoom handler fields are typed as the base handler, and
        /// CurrentClientCameraScale casts the zoom one back to its concrete type.
        /// </summary>
        readonly PBasicInputEventHandler m_CanvasPanEventHandler;

        readonly GNodeDragHandler m_NodeDragHandler;
        readonly GSelectionEventHandler m_SelectionEventHandler;
        readonly GTipEventHandler m_TipEventHandler;
        readonly PBasicInputEventHandler m_ZoomEventHandler;
        GDrawingCanvas m_Canvas;
        /// <summary>
        /// The current mode, stamped onto every forwarded event; only BeginMode and EndMode change
        /// it.
        /// </summary>
        GInputEventMode m_Mode = GInputEventMode.Normal;

        /// <summary>
        /// Public hooks that receive each forwarded event; when a delegate is unset, that kind of
        /// event is dropped.
        /// </summary>
        public ClickDelegate Click;
        public DoubleClickDelegate DoubleClick;
        public DragDropDelegate DragDrop;
        public DragEnterDelegate DragEnter;
        public DragLeaveDelegate DragLeave;
        public DragOverDelegate DragOver;
        public GotFocusDelegate GotFocus;
        public KeyDownDelegate KeyDown;
        public KeyPressDelegate KeyPress;
        public KeyUpDelegate KeyUp;
        public LostFocusDelegate LostFocus;
        public MouseDownDelegate MouseDown;
        public MouseDragDelegate MouseDrag;
        public MouseEnterDelegate MouseEnter;
        public MouseLeaveDelegate MouseLeave;
        public MouseMoveDelegate MouseMove;
        public MouseUpDelegate MouseUp;
        public MouseWheelDelegate MouseWheel;


        private bool m_AllowDragging = true;
        private bool m_AllowPanning = true;
        private bool m_AllowSelection = true;
        private bool m_AllowSnapshot = true;
        private bool m_AllowZooming = true;
        private Cursor m_NormalCursor = Cursors.Default;
        private Cursor m_PanCursor = Cursors.Hand;
        private Cursor m_DraggingCursor = Cursors.Hand;
        /// <summary>
        /// The selection and zoom cursors start null. SetupCursors may load the zoom cursor, but
        /// the selection cursor is only set through its property.
        /// </summary>
        private Cursor m_SelectionCursor;

        private Cursor m_SnapshotCursor = Cursors.Cross;
        private Cursor m_ZoomCursor;

        internal GInputEventManager(GDrawingCanvas canvas)
        {
            // Set first, since every later step in the constructor goes through the Canvas
            // property.
            this.Canvas = canvas;
            //=======================================================
            m_SnapshotManager = new GSnapshotManager();
            // Removing before adding keeps the snapshot handler from being registered twice on the
            // canvas.
            Canvas.RemoveInputEventListener(m_SnapshotManager.SnapshotEventHandler);
            Canvas.AddInputEventListener(m_SnapshotManager.SnapshotEventHandler);
            // The canvas's own pan and zoom handlers are removed so that only these replacements
            // respond, each built with a reference back to this manager.
            Canvas.RemoveInputEventListener(Canvas.PanEventHandler);
            m_CanvasPanEventHandler = new GCanvasPanEventHandler(this);
            Canvas.AddInputEventListener(m_CanvasPanEventHandler);
            Canvas.RemoveInputEventListener(Canvas.ZoomEventHandler);
            m_ZoomEventHandler = new GCanvasZoomEventHandler(this);
            Canvas.AddInputEventListener(m_ZoomEventHandler);
            //=======================================================
            m_NodeDragHandler = new GNodeDragHandler(this);
            Canvas.Layer.AddInputEventListener(m_NodeDragHandler);
            // The selection handler is given the canvas layer for both layer arguments, and is
            // attached to the canvas only in Selection mode.
            m_SelectionEventHandler = new GSelectionEventHandler(this, Canvas.Layer, Canvas.Layer);
            //=======================================================
            m_TipEventHandler = new GTipEventHandler(this, canvas);
            // Attached to the camera rather than the canvas, so SuspendAllListeners never removes
            // it.
            Canvas.Camera.AddInputEventListener(m_TipEventHandler);

            //=======================================================
            this.SetupCursors();

            //开始设定界面的监听器
            SetListener(GInputEventMode.Normal);

            // The tip handler on the camera sees every event in normal, pan and zoom mode and takes
            // none in selection or snapshot mode, so it forwards the first three and the selection
            // and snapshot handlers their own: each event reaches the public delegates once.
            LinkwithListener(m_SelectionEventHandler);
            LinkwithListener(m_SnapshotManager.SnapshotEventHandler);

            LinkwithListener(m_TipEventHandler);
        }

        /// <summary>
        /// Subscribes this manager's forwarding methods to all 18 events of the given handler;
        /// linking the same handler twice would forward each of its events twice.
        /// </summary>
        void LinkwithListener(PBasicInputEventHandler Handler)
        {
            Handler.KeyDown += OnKeyDown;
            Handler.KeyPress += OnKeyPress;
            Handler.KeyUp += OnKeyUp;

            Handler.Click += OnClick;
            Handler.DoubleClick += OnDoubleClick;

            Handler.MouseDown += OnMouseDown;
            Handler.MouseUp += OnMouseUp;
            Handler.MouseMove += OnMouseMove;
            Handler.MouseDrag += OnMouseDrag;

            Handler.MouseEnter += OnMouseEnter;
            Handler.MouseLeave += OnMouseLeave;

            Handler.MouseWheel += OnMouseWheel;

            Handler.DragEnter += OnDragEnter;
            Handler.DragLeave += OnDragLeave;
            Handler.DragOver += OnDragOver;
            Handler.DragDrop += OnDragDrop;

            Handler.GotFocus += OnGotFocus;
            Handler.LostFocus += OnLostFocus;
        }

        /// <summary>
        /// This and each On method below work the same way. They return when no public delegate is
        /// attached; otherwise they wrap the event with the current mode and pass the original
        /// sender on unchanged.
        /// </summary>
        void OnKeyDown(object sender, PInputEventArgs e)
        {
            if (KeyDown != null)
            {
                KeyDown(sender, CreateInputEventArgs(e));
            }
        }
        void OnKeyPress(object sender, PInputEventArgs e)
        {
            if (KeyPress != null)
            {
                KeyPress(sender, CreateInputEventArgs(e));
            }
        }

        void OnKeyUp(object sender, PInputEventArgs e)
        {
            if (KeyUp != null)
            {
                KeyUp(sender, CreateInputEventArgs(e));
            }
        }

        void OnClick(object sender, PInputEventArgs e)
        {
            if (Click != null)
            {
                Click(sender, CreateInputEventArgs(e));
            }
        }
        void OnDoubleClick(object sender, PInputEventArgs e)
        {
            if (DoubleClick != null)
            {
                DoubleClick(sender, CreateInputEventArgs(e));
            }
        }
        void OnMouseDown(object sender, PInputEventArgs e)
        {
            if (MouseDown != null)
            {
                MouseDown(sender, CreateInputEventArgs(e));
            }
        }

        void OnMouseUp(object sender, PInputEventArgs e)
        {
            if (MouseUp != null)
            {
                MouseUp(sender, CreateInputEventArgs(e));
            }
        }

        void OnMouseMove(object sender, PInputEventArgs e)
        {
            if (MouseMove != null)
            {
                MouseMove(sender, CreateInputEventArgs(e));
            }
        }
        void OnMouseDrag(object sender, PInputEventArgs e)
        {
            if (MouseDrag != null)
            {
                MouseDrag(sender, CreateInputEventArgs(e));
            }
        }
        void OnMouseEnter(object sender, PInputEventArgs e)
        {
            if (MouseEnter != null)
            {
                MouseEnter(sender, CreateInputEventArgs(e));
            }
        }
        void OnMouseLeave(object sender, PInputEventArgs e)
        {
            if (MouseLeave != null)
            {
                MouseLeave(sender, CreateInputEventArgs(e));
            }
        }


        void OnMouseWheel(object sender, PInputEventArgs e)
        {
            if (MouseWheel != null)
            {
                MouseWheel(sender, CreateInputEventArgs(e));
            }
        }

        void OnDragEnter(object sender, PInputEventArgs e)
        {
            if (DragEnter != null)
            {
                DragEnter(sender, CreateInputEventArgs(e));
            }
        }
        void OnDragLeave(object sender, PInputEventArgs e)
        {
            if (DragLeave != null)
            {
                DragLeave(sender, CreateInputEventArgs(e));
            }
        }

        void OnDragOver(object sender, PInputEventArgs e)
        {
            if (DragOver != null)
            {
                DragOver(sender, CreateInputEventArgs(e));
            }
        }
        void OnDragDrop(object sender, PInputEventArgs e)
        {
            if (DragDrop != null)
            {
                DragDrop(sender, CreateInputEventArgs(e));
            }
        }
        void OnGotFocus(object sender, PInputEventArgs e)
        {
            if (GotFocus != null)
            {
                GotFocus(sender, CreateInputEventArgs(e));
            }
        }
        void OnLostFocus(object sender, PInputEventArgs e)
        {
            if (LostFocus != null)
            {
                LostFocus(sender, CreateInputEventArgs(e));
            }
        }

        /// <summary>
        /// A new wrapper is made per call, so a subscriber that keeps one sees the mode that was
        /// current when that event arrived.
        /// </summary>
        GInputEventArgs CreateInputEventArgs(PInputEventArgs e)
        {
            GInputEventArgs args = new GInputEventArgs(e);
            args.CurrentMode = m_Mode;
            return args;
        }


        /// <summary>
        /// 取消所有选定的对象
        /// </summary>
        public void UnselectAll()
        {
            // Clears the selection through the selection handler, whatever mode is active.
            m_SelectionEventHandler.UnselectAll();
        }


        /// <summary>
        /// 返回所有选定的对象
        /// </summary>
        public GLib.GDrawing.GElement.GElementBase[] SelectedElements
        {
            get
            {
                // Rebuilt into a new array on each read. Selected nodes whose Tag is not a
                // GElementBase are skipped, so the array can be shorter than the handler's
                // selection.
                if (m_SelectionEventHandler != null)
                {
                    List<GElementBase> cl = new List<GElementBase>();
                    PNodeList nl = m_SelectionEventHandler.Selection;
                    foreach (PNode n in nl)
                    {
                        if (n.Tag is GLib.GDrawing.GElement.GElementBase)
                        {
                            cl.Add(n.Tag as GLib.GDrawing.GElement.GElementBase);
                        }
                    }
                    return cl.ToArray();
                }
                return null;
            }
        }



        /// <summary>
        /// 返回截图的图像
        /// </summary>
        public Bitmap MemoryImage
        {
            get
            {
                // Gets and sets the snapshot manager's image; this class holds no image field of
                // its own.
                return m_SnapshotManager.MemoryImage;
            }
            set
            {
                m_SnapshotManager.MemoryImage = value;
            }
        }

        public GInputEventMode Mode
        {
            // Read-only here; only BeginMode and EndMode change the mode.
            get
            {
                return m_Mode;
            }
        }

        /// <summary>
        /// this object has refernce to the owner canvas
        /// </summary>
        public GDrawingCanvas Canvas
        {
            get { return m_Canvas; }
            internal set { m_Canvas = value; }
        }
        public bool AllowZooming
        {
            get { return m_AllowZooming; }
            set { m_AllowZooming = value; }
        }
        public bool AllowSelection
        {
            get { return m_AllowSelection; }
            set { m_AllowSelection = value; }
        }
        public bool AllowSnapshot
        {
            get { return m_AllowSnapshot; }
            set { m_AllowSnapshot = value; }
        }
        public bool AllowDragging
        {
            get { return m_AllowDragging; }
            set { m_AllowDragging = value; }
        }
        public bool AllowPanning
        {
            get { return m_AllowPanning; }
            set { m_AllowPanning = value; }
        }


        private void StartSelectionMode()
        {
            // Each Start method sets the cursor first and then swaps the listeners through
            // SetListener.
            Canvas.Cursor = m_SelectionCursor;
            SetListener(GInputEventMode.Selection);
        }
        private void FinishSelectionMode()
        {
            Canvas.Cursor = m_NormalCursor;
            //这里要将当前选择的目标去掉
            m_SelectionEventHandler.UnselectAll();

            SetListener(GInputEventMode.Normal);
        }

        private void StartPanMode()
        {
            Canvas.Cursor = m_PanCursor;
            SetListener(GInputEventMode.Pan);
        }
        private void FinishPanMode()
        {
            Canvas.Cursor = m_NormalCursor;
            SetListener(GInputEventMode.Normal);
        }
        private void StartZoomMode()
        {
            Canvas.Cursor = m_ZoomCursor;
            SetListener(GInputEventMode.Zoom);
        }
        private void FinishZoomMode()
        {
            Canvas.Cursor = m_NormalCursor;
            SetListener(GInputEventMode.Normal);
        }
        private void StartSnapshotMode()
        {
            Canvas.Cursor = m_SnapshotCursor;
            SetListener(GInputEventMode.Snapshot);
        }
        private void FinishSnapshotMode()
        {
            // The snapshot manager finishes its own mode before the listeners switch back to
            // Normal.
            m_SnapshotManager.FinishSnapshotMode();
            Canvas.Cursor = m_NormalCursor;
            SetListener(GInputEventMode.Normal);
        }
        void SetListener(GInputEventMode mode)
        {
            // Suspending first means that after each switch at most one mode handler is attached
            // to the canvas, whatever mode was active before.
            SuspendAllListeners();
            if (mode == GInputEventMode.Pan)
            {
                Canvas.AddInputEventListener(m_CanvasPanEventHandler);
            }
            if (mode == GInputEventMode.Zoom)
            {
                Canvas.AddInputEventListener(m_ZoomEventHandler);
            }
            if (mode == GInputEventMode.Selection)
            {
                Canvas.AddInputEventListener(m_SelectionEventHandler);
            }
            // For Snapshot, no canvas listener is added here; instead the snapshot manager is
            // pointed at the canvas and started.
            if (mode == GInputEventMode.Snapshot)
            {
                m_SnapshotManager.Canvas = Canvas;
                m_SnapshotManager.StartSnapshotMode();
            }

            // Node dragging is restored on every camera layer only in Normal mode, so dragging is
            // off during pan, zoom, snapshot and selection.
            if (mode == GInputEventMode.Normal)
            {
                foreach (PLayer l in Canvas.Camera.LayersReference)
                {
                    l.AddInputEventListener(m_NodeDragHandler);
                }
            }
        }
        void SuspendAllListeners()
        {
            // Removes each mode handler from the canvas and the drag handler from every camera
            // layer, but leaves the camera's tooltip handler in place.
            Canvas.RemoveInputEventListener(m_SnapshotManager.SnapshotEventHandler);
            Canvas.RemoveInputEventListener(m_CanvasPanEventHandler);
            Canvas.RemoveInputEventListener(m_ZoomEventHandler);
            foreach (PLayer l in Canvas.Camera.LayersReference)
            {
                l.RemoveInputEventListener(m_NodeDragHandler);
            }
            Canvas.RemoveInputEventListener(m_SelectionEventHandler);

        }

        /// <summary>
        /// The cursor properties only store a value; it takes effect at the next Start or Finish
        /// mode call.
        /// </summary>
        public Cursor NormalCursor
        {
            get { return m_NormalCursor; }
            set { m_NormalCursor = value; }
        }
        public Cursor ZoomCursor
        {
            get { return m_ZoomCursor; }
            set { m_ZoomCursor = value; }
        }
        public Cursor PanCursor
        {
            get { return m_PanCursor; }
            set { m_PanCursor = value; }
        }
        public Cursor SelectionCursor
        {
            get { return this.m_SelectionCursor; }
            set { m_SelectionCursor = value; }
        }
        public Cursor DraggingCursor
        {
            get { return this.m_DraggingCursor; }
            set { m_DraggingCursor = value; }
        }
        public Cursor SnapshotCursor
        {
            get { return m_SnapshotCursor; }
            set { m_SnapshotCursor = value; }
        }

        private void SetupCursors()
        {
            m_NormalCursor = Cursors.Default;
            m_PanCursor = Cursors.Hand;
            m_SnapshotCursor = Cursors.Cross;
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();

            // Loads the zoom cursor from an embedded resource; if the stream is not found, the
            // zoom cursor stays null.
            System.IO.Stream curStrm = assembly.GetManifestResourceStream("GLib.Zoom.cur");
            if (curStrm != null)
            {
                m_ZoomCursor = new System.Windows.Forms.Cursor(curStrm);
                curStrm.Dispose();
            }
        }
        internal void AttachLayer(GElement.GLayer layer)
        {

            // A newly attached layer gets the drag handler and joins the selection handler's
            // selectable parents.
            layer.AddInputEventListener(m_NodeDragHandler);
            PNodeList pl = m_SelectionEventHandler.SelectableParents;
            pl.Add(layer.WrappedNode);
            // The list is read, extended and assigned back, so the handler's setter receives the
            // updated list.
            m_SelectionEventHandler.SelectableParents = pl;
        }

        internal float CurrentClientCameraScale
        {
            // A write-only pass-through to the zoom handler; the cast holds because the
            // constructor always creates a GCanvasZoomEventHandler.
            set
            {
                ((GCanvasZoomEventHandler)m_ZoomEventHandler).CurrentClientCameraScale = value;
            }
        }


        /// <summary>
        /// Call this method to manage input mode but not Mode-Property
        /// </summary>
        /// <param name="mode"></param>
        public void BeginMode(GInputEventMode mode)
        {
            // The mode is recorded before dispatch. BeginMode(Normal) matches no branch, so it
            // only sets the mode and leaves the listeners as they are. BeginMode(Pan), for
            // example, shows the pan cursor and attaches only the pan handler to the canvas.
            this.m_Mode = mode;
            if (mode == GInputEventMode.Zoom)
            {
                StartZoomMode();
                return;
            }
            if (mode == GInputEventMode.Pan)
            {
                StartPanMode();
                return;
            }
            if (mode == GInputEventMode.Snapshot)
            {
                StartSnapshotMode();
                return;
            }
            if (mode == GInputEventMode.Selection)
            {
                StartSelectionMode();
                return;
            }
        }

        public void EndMode(GInputEventMode mode)
        {
            // Ending a mode other than the current one throws NotSupportedException and changes
            // nothing; BeginMode(Zoom) followed by EndMode(Pan) leaves Zoom active.
            if (m_Mode != mode) throw new NotSupportedException();

            if (mode == GInputEventMode.Zoom)
            {
                FinishZoomMode();
            }
            if (mode == GInputEventMode.Pan)
            {
                FinishPanMode();
            }
            if (mode == GInputEventMode.Snapshot)
            {
                FinishSnapshotMode();
            }
            if (mode == GInputEventMode.Selection)
            {
                FinishSelectionMode();
            }
            // Every successful call ends in Normal mode. This includes EndMode(Normal), which runs
            // no Finish method and so leaves the listeners untouched.
            m_Mode = GInputEventMode.Normal;
        }
        public enum GInputEventMode
        {
            /// <summary>
            /// Normal is the mode the manager starts in and returns to after every EndMode.
            /// </summary>
            Normal,
            Pan,
            Zoom,
            Snapshot,
            Selection
        }
    }
}
