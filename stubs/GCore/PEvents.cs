// Replacement written for this project: input events, listeners and the basic, pan and zoom handlers.
using System;
using System.Drawing;
using System.Windows.Forms;
using GCore.Util;

namespace GCore.Event
{
	public enum PInputType
	{
		KeyDown, KeyPress, KeyUp,
		Click, DoubleClick,
		MouseDown, MouseUp, MouseMove, MouseDrag,
		MouseEnter, MouseLeave, MouseWheel,
		DragEnter, DragLeave, DragOver, DragDrop,
		GotFocus, LostFocus
	}

	public delegate void PInputEventHandler(object sender, PInputEventArgs e);

	public interface PInputEventListener
	{
		bool DoesAcceptEvent(PInputEventArgs e);
		void OnEvent(object sender, PInputEventArgs e);
	}

	/// <summary>
	/// One input event as a listener sees it. Position is in the frame of the node whose listener
	/// receives it; for the camera's and the canvas's own listeners it is in the global (view) frame.
	/// </summary>
	public class PInputEventArgs
	{
		readonly PCanvas m_Canvas;
		readonly PPickPath m_Path;
		readonly PInputType m_Type;
		readonly PointF m_CanvasPosition;
		MouseButtons m_Button;
		int m_Clicks;
		int m_WheelDelta;
		Keys m_KeyData;
		Keys m_Modifiers;
		char m_KeyChar;
		PNode m_ListenerNode;

		public PInputEventArgs(PCanvas canvas, PPickPath path, PInputType type, PointF canvasPosition, Keys modifiers)
		{
			m_Canvas = canvas;
			m_Path = path;
			m_Type = type;
			m_CanvasPosition = canvasPosition;
			m_Modifiers = modifiers;
		}
		internal PInputEventArgs SetMouse(MouseButtons button, int clicks, int delta)
		{
			m_Button = button; m_Clicks = clicks; m_WheelDelta = delta;
			return this;
		}
		internal PInputEventArgs SetKey(Keys keyData, char keyChar)
		{
			m_KeyData = keyData; m_KeyChar = keyChar; m_Modifiers = keyData & Keys.Modifiers;
			return this;
		}
		internal PNode ListenerNode { set { m_ListenerNode = value; } }

		public PCanvas Canvas { get { return m_Canvas; } }
		public PPickPath Path { get { return m_Path; } }
		public PCamera Camera { get { return m_Path.TopCamera; } }
		public PNode PickedNode { get { return m_Path.PickedNode; } }
		public PInputType Type { get { return m_Type; } }
		public bool Handled { get; set; }

		public PointF CanvasPosition { get { return m_CanvasPosition; } }
		public PointF Position
		{
			get
			{
				if (m_ListenerNode == null || m_ListenerNode is PCamera) return m_Path.CanvasToGlobal(m_CanvasPosition);
				return m_Path.CanvasToLocal(m_CanvasPosition, m_ListenerNode);
			}
		}

		public MouseButtons Button { get { return m_Button; } }
		public int Clicks { get { return m_Clicks; } }
		public int WheelDelta { get { return m_WheelDelta; } }
		public Keys KeyData { get { return m_KeyData; } }
		public Keys KeyCode { get { return m_KeyData & Keys.KeyCode; } }
		public int KeyValue { get { return (int)(m_KeyData & Keys.KeyCode); } }
		public char KeyChar { get { return m_KeyChar; } }
		public Keys Modifiers { get { return m_Modifiers; } }
		public bool Shift { get { return (m_Modifiers & Keys.Shift) == Keys.Shift; } }
		public bool Alt { get { return (m_Modifiers & Keys.Alt) == Keys.Alt; } }
		public bool Control { get { return (m_Modifiers & Keys.Control) == Keys.Control; } }

		public bool IsKeyEvent { get { return m_Type == PInputType.KeyDown || m_Type == PInputType.KeyUp; } }
		public bool IsKeyPressEvent { get { return m_Type == PInputType.KeyPress; } }
		public bool IsClickEvent { get { return m_Type == PInputType.Click || m_Type == PInputType.DoubleClick; } }
		public bool IsMouseEnterOrMouseLeave { get { return m_Type == PInputType.MouseEnter || m_Type == PInputType.MouseLeave; } }
		public bool IsDragDropEvent
		{
			get { return m_Type == PInputType.DragEnter || m_Type == PInputType.DragLeave || m_Type == PInputType.DragOver || m_Type == PInputType.DragDrop; }
		}
		public bool IsFocusEvent { get { return m_Type == PInputType.GotFocus || m_Type == PInputType.LostFocus; } }
		public bool IsMouseEvent
		{
			get { return !IsKeyEvent && !IsKeyPressEvent && !IsDragDropEvent && !IsFocusEvent; }
		}
	}

	/// <summary>Turns each event into a call of its On... method, which raises the matching event.</summary>
	public class PBasicInputEventHandler : PInputEventListener
	{
		public event PInputEventHandler KeyDown, KeyPress, KeyUp, Click, DoubleClick,
			MouseDown, MouseUp, MouseMove, MouseDrag, MouseEnter, MouseLeave, MouseWheel,
			DragEnter, DragLeave, DragOver, DragDrop, GotFocus, LostFocus;

		/// <summary>Takes every event, handled or not; subclasses narrow it down.</summary>
		public virtual bool DoesAcceptEvent(PInputEventArgs e)
		{
			return true;
		}

		public virtual void OnEvent(object sender, PInputEventArgs e)
		{
			switch (e.Type)
			{
				case PInputType.KeyDown: OnKeyDown(sender, e); break;
				case PInputType.KeyPress: OnKeyPress(sender, e); break;
				case PInputType.KeyUp: OnKeyUp(sender, e); break;
				case PInputType.Click: OnClick(sender, e); break;
				case PInputType.DoubleClick: OnDoubleClick(sender, e); break;
				case PInputType.MouseDown: OnMouseDown(sender, e); break;
				case PInputType.MouseUp: OnMouseUp(sender, e); break;
				case PInputType.MouseMove: OnMouseMove(sender, e); break;
				case PInputType.MouseDrag: OnMouseDrag(sender, e); break;
				case PInputType.MouseEnter: OnMouseEnter(sender, e); break;
				case PInputType.MouseLeave: OnMouseLeave(sender, e); break;
				case PInputType.MouseWheel: OnMouseWheel(sender, e); break;
				case PInputType.DragEnter: OnDragEnter(sender, e); break;
				case PInputType.DragLeave: OnDragLeave(sender, e); break;
				case PInputType.DragOver: OnDragOver(sender, e); break;
				case PInputType.DragDrop: OnDragDrop(sender, e); break;
				case PInputType.GotFocus: OnGotFocus(sender, e); break;
				case PInputType.LostFocus: OnLostFocus(sender, e); break;
			}
		}

		static void Raise(PInputEventHandler h, object sender, PInputEventArgs e) { if (h != null) h(sender, e); }
		public virtual void OnKeyDown(object sender, PInputEventArgs e) { Raise(KeyDown, sender, e); }
		public virtual void OnKeyPress(object sender, PInputEventArgs e) { Raise(KeyPress, sender, e); }
		public virtual void OnKeyUp(object sender, PInputEventArgs e) { Raise(KeyUp, sender, e); }
		public virtual void OnClick(object sender, PInputEventArgs e) { Raise(Click, sender, e); }
		public virtual void OnDoubleClick(object sender, PInputEventArgs e) { Raise(DoubleClick, sender, e); }
		public virtual void OnMouseDown(object sender, PInputEventArgs e) { Raise(MouseDown, sender, e); }
		public virtual void OnMouseUp(object sender, PInputEventArgs e) { Raise(MouseUp, sender, e); }
		public virtual void OnMouseMove(object sender, PInputEventArgs e) { Raise(MouseMove, sender, e); }
		public virtual void OnMouseDrag(object sender, PInputEventArgs e) { Raise(MouseDrag, sender, e); }
		public virtual void OnMouseEnter(object sender, PInputEventArgs e) { Raise(MouseEnter, sender, e); }
		public virtual void OnMouseLeave(object sender, PInputEventArgs e) { Raise(MouseLeave, sender, e); }
		public virtual void OnMouseWheel(object sender, PInputEventArgs e) { Raise(MouseWheel, sender, e); }
		public virtual void OnDragEnter(object sender, PInputEventArgs e) { Raise(DragEnter, sender, e); }
		public virtual void OnDragLeave(object sender, PInputEventArgs e) { Raise(DragLeave, sender, e); }
		public virtual void OnDragOver(object sender, PInputEventArgs e) { Raise(DragOver, sender, e); }
		public virtual void OnDragDrop(object sender, PInputEventArgs e) { Raise(DragDrop, sender, e); }
		public virtual void OnGotFocus(object sender, PInputEventArgs e) { Raise(GotFocus, sender, e); }
		public virtual void OnLostFocus(object sender, PInputEventArgs e) { Raise(LostFocus, sender, e); }
	}

	/// <summary>Left-button drags move the camera's view with the mouse.</summary>
	public class PPanEventHandler : PBasicInputEventHandler
	{
		PointF m_Last;
		bool m_Panning;

		public override bool DoesAcceptEvent(PInputEventArgs e)
		{
			return base.DoesAcceptEvent(e) && e.IsMouseEvent && (e.Button == MouseButtons.Left || (m_Panning && e.Type == PInputType.MouseUp));
		}
		public override void OnMouseDown(object sender, PInputEventArgs e)
		{
			base.OnMouseDown(sender, e);
			m_Last = e.CanvasPosition;
			m_Panning = true;
		}
		public override void OnMouseDrag(object sender, PInputEventArgs e)
		{
			base.OnMouseDrag(sender, e);
			if (!m_Panning) return;
			PCamera c = e.Camera;
			PointF a = c.LocalToView(c.GlobalToLocal(m_Last));
			PointF b = c.LocalToView(c.GlobalToLocal(e.CanvasPosition));
			c.TranslateViewBy(b.X - a.X, b.Y - a.Y);
			m_Last = e.CanvasPosition;
			e.Handled = true;
		}
		public override void OnMouseUp(object sender, PInputEventArgs e)
		{
			base.OnMouseUp(sender, e);
			m_Panning = false;
		}
	}

	/// <summary>
	/// Right-button drags zoom the view about the press point: dragging right zooms in, left zooms out.
	/// </summary>
	public class PZoomEventHandler : PBasicInputEventHandler
	{
		PointF m_ViewZoomPoint;
		float m_PressX;
		float m_StartScale;
		bool m_Zooming;

		public override bool DoesAcceptEvent(PInputEventArgs e)
		{
			return base.DoesAcceptEvent(e) && e.IsMouseEvent && (e.Button == MouseButtons.Right || (m_Zooming && e.Type == PInputType.MouseUp));
		}
		public override void OnMouseDown(object sender, PInputEventArgs e)
		{
			base.OnMouseDown(sender, e);
			PCamera c = e.Camera;
			m_ViewZoomPoint = c.LocalToView(c.GlobalToLocal(e.CanvasPosition));
			m_PressX = e.CanvasPosition.X;
			m_StartScale = c.ViewScale;
			m_Zooming = true;
		}
		public override void OnMouseDrag(object sender, PInputEventArgs e)
		{
			base.OnMouseDrag(sender, e);
			if (!m_Zooming) return;
			PCamera c = e.Camera;
			float dx = e.CanvasPosition.X - m_PressX;
			float newScale = m_StartScale * (1 + 0.001f * dx * 5);
			newScale = Math.Max(newScale, m_StartScale * 0.01f);
			c.ScaleViewBy(newScale / c.ViewScale, m_ViewZoomPoint.X, m_ViewZoomPoint.Y);
			e.Handled = true;
		}
		public override void OnMouseUp(object sender, PInputEventArgs e)
		{
			base.OnMouseUp(sender, e);
			m_Zooming = false;
		}
	}
}
