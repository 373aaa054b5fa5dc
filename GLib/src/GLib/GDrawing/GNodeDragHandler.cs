using System.Drawing;
using System.Windows.Forms;
using GCore;
using GCore.Event;
using GLib.GDrawing.GElement;

namespace GLib.GDrawing
{
	/// <summary>
	/// Listens on the layers in normal mode: a left press records the element under the mouse as
	/// the canvas's picked element, and dragging moves it when dragging is allowed and the element
	/// is draggable.
	/// </summary>
	internal class GNodeDragHandler : PBasicInputEventHandler
	{
		private readonly GInputEventManager m_InputEventManager;
		private PNode m_DraggedNode;
		private PointF m_LastPoint;

		public GNodeDragHandler(GInputEventManager manager)
		{
			m_InputEventManager = manager;
		}

		public override void OnMouseDown(object sender, PInputEventArgs e)
		{
			base.OnMouseDown(sender, e);
			PNode node = e.PickedNode;
			GElementBase element = node == null ? null : node.Tag as GElementBase;
			m_InputEventManager.Canvas.PickedElementBase = element;
			if (e.Button != MouseButtons.Left || element == null || node.Parent == null)
				return;
			if (!element.Draggable || !m_InputEventManager.AllowDragging)
				return;
			m_DraggedNode = node;
			m_LastPoint = e.Path.CanvasToLocal(e.CanvasPosition, node.Parent);
			m_InputEventManager.Canvas.Cursor = m_InputEventManager.DraggingCursor;
			e.Handled = true;
		}

		public override void OnMouseDrag(object sender, PInputEventArgs e)
		{
			base.OnMouseDrag(sender, e);
			if (m_DraggedNode == null)
				return;
			PointF p = e.Path.CanvasToLocal(e.CanvasPosition, m_DraggedNode.Parent);
			m_DraggedNode.OffsetBy(p.X - m_LastPoint.X, p.Y - m_LastPoint.Y);
			m_LastPoint = p;
			e.Handled = true;
		}

		public override void OnMouseUp(object sender, PInputEventArgs e)
		{
			base.OnMouseUp(sender, e);
			if (m_DraggedNode == null)
				return;
			m_DraggedNode = null;
			m_InputEventManager.Canvas.Cursor = m_InputEventManager.NormalCursor;
		}
	}
}
