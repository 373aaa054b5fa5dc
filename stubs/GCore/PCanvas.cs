// Replacement written for this project: the WinForms canvas that paints the camera and dispatches input.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GCore.Event;
using GCore.Util;

namespace GCore
{
	/// <summary>
	/// Paints its camera and turns WinForms input into PInputEventArgs, delivered to the listeners
	/// of the picked node and its ancestors, the camera, then the canvas. While a button is down the
	/// events keep going to the path picked at the press.
	/// </summary>
	public class PCanvas : Control
	{
		readonly PCamera m_Camera;
		readonly List<PInputEventListener> m_Listeners = new List<PInputEventListener>();
		readonly PPanEventHandler m_PanEventHandler;
		readonly PZoomEventHandler m_ZoomEventHandler;
		PPickPath m_MousePath;
		PPickPath m_PressPath;
		MouseButtons m_PressButton = MouseButtons.None;
		Keys m_KeyModifiers = Keys.None;

		public PCanvas()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
				| ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			BackColor = Color.White;
			m_Camera = CreateBasicScenegraph();
			m_Camera.SetBounds(0, 0, Width, Height);
			if (m_Camera.Root != null) m_Camera.Root.PaintInvalidated += delegate { Invalidate(); };
			m_PanEventHandler = new PPanEventHandler();
			m_ZoomEventHandler = new PZoomEventHandler();
			AddInputEventListener(m_PanEventHandler);
			AddInputEventListener(m_ZoomEventHandler);
		}

		/// <summary>Makes the root with a camera and a layer as its children; the camera views the layer.</summary>
		protected virtual PCamera CreateBasicScenegraph()
		{
			PRoot root = new PRoot();
			PCamera camera = new PCamera();
			PLayer layer = new PLayer();
			root.AddChild(camera);
			root.AddChild(layer);
			camera.AddLayer(layer);
			return camera;
		}

		public PCamera Camera { get { return m_Camera; } }
		public PLayer Layer { get { return m_Camera.LayersReference.Count > 0 ? m_Camera.LayersReference[0] : null; } }
		public PRoot Root { get { return m_Camera.Root; } }
		public PPanEventHandler PanEventHandler { get { return m_PanEventHandler; } }
		public PZoomEventHandler ZoomEventHandler { get { return m_ZoomEventHandler; } }

		public void AddInputEventListener(PInputEventListener listener) { m_Listeners.Add(listener); }
		public void RemoveInputEventListener(PInputEventListener listener) { m_Listeners.Remove(listener); }

		#region Painting
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			m_Camera.SetBounds(0, 0, ClientSize.Width, ClientSize.Height);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The clip handed in cuts scaled nodes under libgdiplus (see PCamera.Paint); the surface ends at the control.
			e.Graphics.ResetClip();
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			PaintCamera(e.Graphics);
			base.OnPaint(e);
		}

		/// <summary>Paints what the canvas shows into g, in canvas pixels.</summary>
		public void PaintCamera(Graphics g)
		{
			m_Camera.FullPaint(g);
		}
		#endregion

		#region Input
		PointF ToPoint(int x, int y) { return new PointF(x, y); }
		/// <summary>The pick path under the point; outside the camera it holds the camera alone.</summary>
		PPickPath PickAt(PointF p)
		{
			PPickPath path = m_Camera.Pick(p);
			if (path.PickedNode == null) path.PushNode(m_Camera);
			return path;
		}

		/// <summary>Delivers the event along the path (picked node first) and then to the canvas listeners.</summary>
		protected void Dispatch(PInputEventArgs e)
		{
			List<PNode> nodes = new List<PNode>(e.Path.NodeStackReference);
			nodes.Reverse();
			foreach (PNode n in nodes)
			{
				foreach (PInputEventListener l in n.InputEventListeners)
				{
					e.ListenerNode = n;
					if (l.DoesAcceptEvent(e)) l.OnEvent(n, e);
				}
			}
			foreach (PInputEventListener l in m_Listeners.ToArray())
			{
				e.ListenerNode = null;
				if (l.DoesAcceptEvent(e)) l.OnEvent(this, e);
			}
		}

		Keys CurrentModifiers { get { return m_KeyModifiers | Control.ModifierKeys; } }

		PInputEventArgs MouseArgs(PPickPath path, PInputType type, MouseEventArgs m)
		{
			return new PInputEventArgs(this, path, type, ToPoint(m.X, m.Y), CurrentModifiers).SetMouse(m.Button, m.Clicks, m.Delta);
		}

		void UpdateMousePath(PPickPath path, MouseEventArgs m)
		{
			PNode oldNode = m_MousePath == null ? null : m_MousePath.PickedNode;
			if (m_MousePath != null && oldNode != path.PickedNode)
				Dispatch(MouseArgs(m_MousePath, PInputType.MouseLeave, m));
			PPickPath old = m_MousePath;
			m_MousePath = path;
			if (old == null || oldNode != path.PickedNode)
				Dispatch(MouseArgs(path, PInputType.MouseEnter, m));
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (CanFocus && !Focused) Focus();
			PPickPath path = PickAt(ToPoint(e.X, e.Y));
			UpdateMousePath(path, e);
			m_PressPath = path;
			m_PressButton = e.Button;
			Dispatch(MouseArgs(path, PInputType.MouseDown, e));
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (m_PressPath != null && e.Button != MouseButtons.None)
			{
				PPickPath drag = new PPickPath(m_Camera, ToPoint(e.X, e.Y));
				foreach (PNode n in m_PressPath.NodeStackReference) drag.PushNode(n);
				Dispatch(MouseArgs(drag, PInputType.MouseDrag, e));
				return;
			}
			PPickPath path = PickAt(ToPoint(e.X, e.Y));
			UpdateMousePath(path, e);
			Dispatch(MouseArgs(path, PInputType.MouseMove, e));
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			PPickPath path = new PPickPath(m_Camera, ToPoint(e.X, e.Y));
			if (m_PressPath != null)
				foreach (PNode n in m_PressPath.NodeStackReference) path.PushNode(n);
			else
				path = PickAt(ToPoint(e.X, e.Y));
			m_PressPath = null;
			m_PressButton = MouseButtons.None;
			Dispatch(MouseArgs(path, PInputType.MouseUp, e));
			UpdateMousePath(PickAt(ToPoint(e.X, e.Y)), e);
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			Dispatch(MouseArgs(PickAt(ToPoint(e.X, e.Y)), PInputType.Click, e));
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			Dispatch(MouseArgs(PickAt(ToPoint(e.X, e.Y)), PInputType.DoubleClick, e));
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			Dispatch(MouseArgs(PickAt(ToPoint(e.X, e.Y)), PInputType.MouseWheel, e));
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if (m_MousePath == null || m_PressPath != null) return;
			Dispatch(MouseArgs(m_MousePath, PInputType.MouseLeave, new MouseEventArgs(MouseButtons.None, 0, -1, -1, 0)));
			m_MousePath = null;
		}

		/// <summary>Key and focus events go to the path under the mouse, or to the camera alone.</summary>
		PPickPath KeyPath
		{
			get
			{
				if (m_MousePath != null) return m_MousePath;
				PPickPath path = new PPickPath(m_Camera, PointF.Empty);
				path.PushNode(m_Camera);
				return path;
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			m_KeyModifiers = e.Modifiers;
			Dispatch(new PInputEventArgs(this, KeyPath, PInputType.KeyDown, KeyPath.CanvasPoint, e.Modifiers).SetKey(e.KeyData, '\0'));
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			m_KeyModifiers = e.Modifiers;
			Dispatch(new PInputEventArgs(this, KeyPath, PInputType.KeyUp, KeyPath.CanvasPoint, e.Modifiers).SetKey(e.KeyData, '\0'));
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			Dispatch(new PInputEventArgs(this, KeyPath, PInputType.KeyPress, KeyPath.CanvasPoint, m_KeyModifiers).SetKey(m_KeyModifiers, e.KeyChar));
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			Dispatch(new PInputEventArgs(this, KeyPath, PInputType.GotFocus, KeyPath.CanvasPoint, CurrentModifiers));
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			m_KeyModifiers = Keys.None;
			Dispatch(new PInputEventArgs(this, KeyPath, PInputType.LostFocus, KeyPath.CanvasPoint, Keys.None));
		}

		void DispatchDrag(PInputType type, DragEventArgs e)
		{
			PointF p = e == null ? KeyPath.CanvasPoint : (PointF)PointToClient(new Point(e.X, e.Y));
			Keys mods = e == null ? Keys.None : (Keys)(((e.KeyState & 4) != 0 ? (int)Keys.Shift : 0) | ((e.KeyState & 8) != 0 ? (int)Keys.Control : 0) | ((e.KeyState & 32) != 0 ? (int)Keys.Alt : 0));
			Dispatch(new PInputEventArgs(this, PickAt(p), type, p, mods));
		}
		protected override void OnDragEnter(DragEventArgs e) { base.OnDragEnter(e); DispatchDrag(PInputType.DragEnter, e); }
		protected override void OnDragOver(DragEventArgs e) { base.OnDragOver(e); DispatchDrag(PInputType.DragOver, e); }
		protected override void OnDragDrop(DragEventArgs e) { base.OnDragDrop(e); DispatchDrag(PInputType.DragDrop, e); }
		protected override void OnDragLeave(EventArgs e) { base.OnDragLeave(e); DispatchDrag(PInputType.DragLeave, null); }
		#endregion
	}
}
