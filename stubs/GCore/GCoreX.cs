// Replacement written for this project: the GCoreX scroll control, cache camera, bounds handles and selection handler.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GCore;
using GCore.Event;
using GCore.Nodes;
using GCore.Util;

namespace GCoreX.Components
{
	/// <summary>
	/// Maps between scroll bar positions and the camera's view: the document is the union of the
	/// layers' full bounds and the camera's bounds, in camera pixels.
	/// </summary>
	public class PDefaultScrollDirector
	{
		protected PCamera camera;
		protected bool scrollInProgress;

		public virtual void Install(PScrollableControl control, PCamera camera)
		{
			this.camera = camera;
		}

		RectangleF Document
		{
			get
			{
				RectangleF union = camera.UnionOfLayerFullBounds;
				union = union == RectangleF.Empty ? RectangleF.Empty : camera.ViewToLocal(union);
				return PUtil.Union(union, camera.Bounds);
			}
		}

		public virtual Size GetDocumentSize()
		{
			if (camera == null) return Size.Empty;
			RectangleF d = Document;
			return new Size((int)Math.Ceiling(d.Width), (int)Math.Ceiling(d.Height));
		}

		/// <summary>Position of the camera's bounds (camera pixels) inside the document.</summary>
		public virtual Point GetViewPosition(RectangleF bounds)
		{
			if (camera == null) return Point.Empty;
			RectangleF d = PUtil.Union(Document, bounds);
			return new Point((int)(bounds.X - d.X + 0.5), (int)(bounds.Y - d.Y + 0.5));
		}

		/// <summary>Moves the view so the camera shows the document from position (x, y).</summary>
		public virtual void SetViewPosition(float x, float y)
		{
			if (camera == null || scrollInProgress) return;
			scrollInProgress = true;
			RectangleF d = Document;
			PointF target = new PointF(d.X + x, d.Y + y);
			PMatrix m = camera.ViewMatrix;
			m.MultiplyAppend(new PMatrix(1, 0, 0, 1, -target.X, -target.Y));
			camera.ViewMatrix = m;
			scrollInProgress = false;
		}
	}

	/// <summary>Hosts a canvas with scroll bars driven through a scroll director when Scrollable is on.</summary>
	public class PScrollableControl : Control
	{
		readonly PCanvas m_Canvas;
		readonly HScrollBar m_HBar = new HScrollBar();
		readonly VScrollBar m_VBar = new VScrollBar();
		PDefaultScrollDirector m_ScrollDirector;
		bool m_Scrollable = true;
		bool m_Updating;

		public PScrollableControl(PCanvas canvas)
		{
			m_Canvas = canvas;
			Controls.Add(m_Canvas);
			Controls.Add(m_HBar);
			Controls.Add(m_VBar);
			m_HBar.Scroll += delegate { OnScrollBars(); };
			m_VBar.Scroll += delegate { OnScrollBars(); };
			m_Canvas.Camera.ViewTransformChanged += delegate { UpdateScrollbars(); };
			m_Canvas.Root.PaintInvalidated += delegate { if (m_Scrollable) UpdateScrollbars(); };
			ScrollDirector = new PDefaultScrollDirector();
		}

		public PDefaultScrollDirector ScrollDirector
		{
			get { return m_ScrollDirector; }
			set
			{
				m_ScrollDirector = value;
				m_ScrollDirector.Install(this, m_Canvas.Camera);
				UpdateScrollbars();
			}
		}

		public bool Scrollable
		{
			get { return m_Scrollable; }
			set
			{
				m_Scrollable = value;
				LayoutChildren();
				UpdateScrollbars();
			}
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			LayoutChildren();
			UpdateScrollbars();
		}

		void LayoutChildren()
		{
			int bar = m_Scrollable ? SystemInformation.VerticalScrollBarWidth : 0;
			int hbar = m_Scrollable ? SystemInformation.HorizontalScrollBarHeight : 0;
			m_HBar.Visible = m_VBar.Visible = m_Scrollable;
			m_Canvas.SetBounds(0, 0, Math.Max(ClientSize.Width - bar, 0), Math.Max(ClientSize.Height - hbar, 0));
			m_HBar.SetBounds(0, ClientSize.Height - hbar, Math.Max(ClientSize.Width - bar, 0), hbar);
			m_VBar.SetBounds(ClientSize.Width - bar, 0, bar, Math.Max(ClientSize.Height - hbar, 0));
		}

		/// <summary>Sets the bars' ranges and positions from the director.</summary>
		public void UpdateScrollbars()
		{
			if (!m_Scrollable || m_ScrollDirector == null || m_Updating) return;
			m_Updating = true;
			RectangleF view = m_Canvas.Camera.Bounds;
			Size doc = m_ScrollDirector.GetDocumentSize();
			Point pos = m_ScrollDirector.GetViewPosition(view);
			SetBar(m_HBar, doc.Width, (int)view.Width, pos.X);
			SetBar(m_VBar, doc.Height, (int)view.Height, pos.Y);
			m_Updating = false;
		}

		static void SetBar(ScrollBar bar, int doc, int view, int pos)
		{
			bar.Minimum = 0;
			bar.Maximum = Math.Max(doc, 1);
			bar.LargeChange = Math.Max(Math.Min(view, bar.Maximum), 1);
			bar.SmallChange = Math.Max(bar.LargeChange / 10, 1);
			bar.Value = Math.Max(0, Math.Min(pos, bar.Maximum));
		}

		void OnScrollBars()
		{
			if (m_Updating) return;
			m_Updating = true;
			m_ScrollDirector.SetViewPosition(m_HBar.Value, m_VBar.Value);
			m_Updating = false;
		}
	}
}

namespace GCoreX.Nodes
{
	/// <summary>A camera that keeps its picture in a bitmap and repaints it only after the scene changes.</summary>
	public class PCacheCamera : PCamera
	{
		Bitmap m_Cache;
		int m_CacheVersion = -1;

		protected override void PaintLayers(Graphics g)
		{
			RectangleF b = Bounds;
			int w = Math.Max((int)Math.Ceiling(b.Width), 1), h = Math.Max((int)Math.Ceiling(b.Height), 1);
			int version = Root == null ? 0 : Root.PaintVersion;
			if (m_Cache == null || m_Cache.Width != w || m_Cache.Height != h || version != m_CacheVersion)
			{
				if (m_Cache == null || m_Cache.Width != w || m_Cache.Height != h)
				{
					if (m_Cache != null) m_Cache.Dispose();
					m_Cache = new Bitmap(w, h);
				}
				using (Graphics cg = Graphics.FromImage(m_Cache))
				{
					cg.Clear(Color.Transparent);
					cg.SmoothingMode = SmoothingMode.AntiAlias;
					cg.TranslateTransform(-b.X, -b.Y);
					base.PaintLayers(cg);
				}
				m_CacheVersion = version;
			}
			g.DrawImage(m_Cache, b.X, b.Y, w, h);
		}
	}
}

namespace GCoreX.Handles
{
	/// <summary>A small square marking a corner of its parent's bounds.</summary>
	public class PBoundsHandle : PPath
	{
		/// <summary>Puts a handle on each corner of the node's bounds, sized for the given pixel size.</summary>
		public static void AddBoundsHandlesTo(PNode node, float pixelSize)
		{
			RectangleF b = node.Bounds;
			if (b == RectangleF.Empty) b = node.UnionOfChildrenBounds;
			float s = 6 * pixelSize;
			foreach (PointF p in new PointF[] { new PointF(b.Left, b.Top), new PointF(b.Right, b.Top), new PointF(b.Left, b.Bottom), new PointF(b.Right, b.Bottom) })
			{
				PBoundsHandle h = new PBoundsHandle();
				h.Pen = new Pen(Color.Black, pixelSize);
				h.Brush = Brushes.White;
				h.AddRectangle(p.X - s / 2, p.Y - s / 2, s, s);
				node.AddChild(h);
			}
		}

		public static void RemoveBoundsHandlesFrom(PNode node)
		{
			foreach (PNode c in node.ChildrenReference.ToArray())
				if (c is PBoundsHandle) node.RemoveChild(c);
		}
	}
}

namespace GCoreX.Events
{
	using GCoreX.Handles;

	/// <summary>
	/// Selects children of the selectable parents: a press on one selects it alone (an option press
	/// toggles it in the selection), a press on empty space drags a marquee that selects every child it touches.
	/// Selected nodes carry bounds handles.
	/// </summary>
	public class PSelectionEventHandler : PBasicInputEventHandler
	{
		readonly PNode m_MarqueeParent;
		PNodeList m_SelectableParents = new PNodeList();
		readonly PNodeList m_Selection = new PNodeList();
		PNodeList m_MarqueeStart = new PNodeList();
		PPath m_Marquee;
		PointF m_PressPoint;

		public PSelectionEventHandler(PNode marqueeParent, PNode selectableParent)
		{
			m_MarqueeParent = marqueeParent;
			m_SelectableParents.Add(selectableParent);
		}

		public PNodeList SelectableParents
		{
			get { return new PNodeList(m_SelectableParents); }
			set { m_SelectableParents = new PNodeList(value); }
		}
		public PNodeList Selection { get { return new PNodeList(m_Selection); } }
		public PNodeList SelectionReference { get { return m_Selection; } }

		public virtual bool IsOptionSelection(PInputEventArgs e) { return e.Shift; }

		public override bool DoesAcceptEvent(PInputEventArgs e)
		{
			return base.DoesAcceptEvent(e) && e.IsMouseEvent && (e.Button == MouseButtons.Left || (m_Marquee != null && e.Type == PInputType.MouseUp));
		}

		public bool IsSelectable(PNode node)
		{
			return node != null && node != m_Marquee && node.Visible && node.Pickable
				&& node.Parent != null && m_SelectableParents.Contains(node.Parent);
		}
		public bool IsSelected(PNode node) { return m_Selection.Contains(node); }

		public void Select(PNode node)
		{
			if (IsSelected(node)) return;
			m_Selection.Add(node);
			PMatrix m = node.LocalToGlobalMatrix;
			PCamera c = FindCamera(node);
			float scale = m.Scale * (c == null ? 1 : c.ViewScale);
			PBoundsHandle.AddBoundsHandlesTo(node, scale > 0 ? 1 / scale : 1);
		}
		public void Unselect(PNode node)
		{
			if (!m_Selection.Remove(node)) return;
			PBoundsHandle.RemoveBoundsHandlesFrom(node);
		}
		public void UnselectAll()
		{
			foreach (PNode n in m_Selection.ToArray()) Unselect(n);
		}

		static PCamera FindCamera(PNode node)
		{
			for (PNode n = node; n != null; n = n.Parent)
			{
				PLayer l = n as PLayer;
				if (l != null && l.CamerasReference.Count > 0)
					return l.CamerasReference[0];
			}
			return null;
		}

		PNode SelectableAncestor(PNode n)
		{
			for (; n != null; n = n.Parent)
				if (IsSelectable(n)) return n;
			return null;
		}

		public override void OnMouseDown(object sender, PInputEventArgs e)
		{
			base.OnMouseDown(sender, e);
			PNode picked = SelectableAncestor(e.PickedNode);
			bool option = IsOptionSelection(e);
			if (picked != null)
			{
				if (option)
				{
					if (IsSelected(picked)) Unselect(picked); else Select(picked);
				}
				else
				{
					UnselectAll();
					Select(picked);
				}
				return;
			}
			if (!option) UnselectAll();
			m_MarqueeStart = new PNodeList(m_Selection);
			m_PressPoint = e.Path.CanvasToGlobal(e.CanvasPosition);
			m_Marquee = new PPath();
			m_Marquee.Pickable = false;
			m_Marquee.Pen = new Pen(Color.Black, 1 / Math.Max(e.Camera.ViewScale, 1e-6f)) { DashStyle = DashStyle.Dash };
			m_MarqueeParent.AddChild(m_Marquee);
		}

		public override void OnMouseDrag(object sender, PInputEventArgs e)
		{
			base.OnMouseDrag(sender, e);
			if (m_Marquee == null) return;
			RectangleF r = PUtil.AddPointToRect(PUtil.AddPointToRect(RectangleF.Empty, m_PressPoint), e.Path.CanvasToGlobal(e.CanvasPosition));
			RectangleF local = m_MarqueeParent.GlobalToLocal(r);
			m_Marquee.Reset();
			m_Marquee.AddRectangle(local.X, local.Y, local.Width, local.Height);
			foreach (PNode parent in m_SelectableParents)
			{
				foreach (PNode child in parent.ChildrenReference.ToArray())
				{
					if (!IsSelectable(child)) continue;
					RectangleF fb = child.FullBounds;
					bool inside = fb != RectangleF.Empty && parent.LocalToGlobal(fb).IntersectsWith(r);
					if (inside) Select(child);
					else if (!m_MarqueeStart.Contains(child)) Unselect(child);
				}
			}
		}

		public override void OnMouseUp(object sender, PInputEventArgs e)
		{
			base.OnMouseUp(sender, e);
			if (m_Marquee == null) return;
			m_MarqueeParent.RemoveChild(m_Marquee);
			m_Marquee = null;
		}
	}
}
