// Replacement written for this project: the scene-graph node, layer, root and camera GLib is built on.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using GCore.Util;
using GCore.Event;
using GCore.Activities;

namespace GCore
{
	/// <summary>
	/// A node with an affine transform to its parent, bounds in its own frame, children, listeners,
	/// painting through System.Drawing and picking.
	/// </summary>
	public class PNode
	{
		PNode m_Parent;
		readonly PNodeList m_Children = new PNodeList();
		readonly PMatrix m_Matrix = new PMatrix();
		RectangleF m_Bounds = RectangleF.Empty;
		List<PInputEventListener> m_Listeners;
		bool m_Visible = true;
		bool m_Pickable = true;
		bool m_ChildrenPickable = true;
		Brush m_Brush;

		public object Tag { get; set; }
		public PNode Parent { get { return m_Parent; } }
		public PNodeList ChildrenReference { get { return m_Children; } }
		public PMatrix MatrixReference { get { return m_Matrix; } }

		public PRoot Root
		{
			get
			{
				PNode n = this;
				while (n.m_Parent != null) n = n.m_Parent;
				return n as PRoot;
			}
		}

		public bool IsDescendentOf(PNode node)
		{
			for (PNode p = m_Parent; p != null; p = p.m_Parent)
				if (p == node) return true;
			return false;
		}

		#region Children
		public void AddChild(PNode child) { AddChild(m_Children.Count, child); }
		public void AddChild(int index, PNode child)
		{
			if (child.m_Parent != null) child.m_Parent.RemoveChild(child);
			if (index > m_Children.Count) index = m_Children.Count;
			m_Children.Insert(index, child);
			child.m_Parent = this;
			InvalidatePaint();
		}
		public void RemoveChild(PNode child)
		{
			if (m_Children.Remove(child))
			{
				child.m_Parent = null;
				InvalidatePaint();
			}
		}
		public void RemoveAllChildren()
		{
			foreach (PNode c in m_Children) c.m_Parent = null;
			m_Children.Clear();
			InvalidatePaint();
		}
		public int IndexOfChild(PNode child) { return m_Children.IndexOf(child); }
		public void MoveToBack()
		{
			PNode p = m_Parent;
			if (p == null) return;
			p.RemoveChild(this);
			p.AddChild(0, this);
		}
		public void MoveToFront()
		{
			PNode p = m_Parent;
			if (p == null) return;
			p.RemoveChild(this);
			p.AddChild(this);
		}
		public void MoveInBackOf(PNode sibling)
		{
			PNode p = m_Parent;
			if (p == null || sibling.m_Parent != p) return;
			p.RemoveChild(this);
			p.AddChild(p.IndexOfChild(sibling), this);
		}
		public void MoveInFrontOf(PNode sibling)
		{
			PNode p = m_Parent;
			if (p == null || sibling.m_Parent != p) return;
			p.RemoveChild(this);
			p.AddChild(p.IndexOfChild(sibling) + 1, this);
		}
		#endregion

		#region Transform
		public PointF Offset
		{
			get { return new PointF(m_Matrix.OffsetX, m_Matrix.OffsetY); }
			set { m_Matrix.OffsetX = value.X; m_Matrix.OffsetY = value.Y; InvalidatePaint(); }
		}
		public float OffsetX { get { return m_Matrix.OffsetX; } set { m_Matrix.OffsetX = value; InvalidatePaint(); } }
		public float OffsetY { get { return m_Matrix.OffsetY; } set { m_Matrix.OffsetY = value; InvalidatePaint(); } }
		/// <summary>Moves the node by a distance in its parent's frame.</summary>
		public void OffsetBy(float dx, float dy) { m_Matrix.OffsetX += dx; m_Matrix.OffsetY += dy; InvalidatePaint(); }
		/// <summary>Moves the node by a distance in its own frame.</summary>
		public void TranslateBy(float dx, float dy) { m_Matrix.TranslateBy(dx, dy); InvalidatePaint(); }
		/// <summary>Rotation in degrees relative to the parent.</summary>
		public float Rotation
		{
			get { return m_Matrix.Rotation; }
			set { RotateBy(value - Rotation); }
		}
		public float GlobalRotation
		{
			get { return m_Parent == null ? Rotation : m_Parent.GlobalRotation + Rotation; }
			set { Rotation = value - (m_Parent == null ? 0 : m_Parent.GlobalRotation); }
		}
		public void RotateBy(float theta) { m_Matrix.RotateBy(theta); InvalidatePaint(); }
		/// <summary>Rotates about a point given in the parent's frame.</summary>
		public void RotateBy(float theta, float x, float y) { m_Matrix.RotateByAbout(theta, x, y); InvalidatePaint(); }
		public float Scale
		{
			get { return m_Matrix.Scale; }
			set
			{
				float s = Scale;
				if (s != 0) ScaleBy(value / s);
			}
		}
		public void ScaleBy(float scale) { m_Matrix.ScaleBy(scale); InvalidatePaint(); }
		/// <summary>Scales about a point given in the parent's frame.</summary>
		public void ScaleBy(float scale, float x, float y) { m_Matrix.ScaleByAbout(scale, x, y); InvalidatePaint(); }

		public PointF LocalToParent(PointF p) { return m_Matrix.Transform(p); }
		public RectangleF LocalToParent(RectangleF r) { return m_Matrix.Transform(r); }
		public PointF ParentToLocal(PointF p) { return m_Matrix.InverseTransform(p); }
		public RectangleF ParentToLocal(RectangleF r) { return m_Matrix.InverseTransform(r); }
		public PMatrix LocalToGlobalMatrix
		{
			get
			{
				PMatrix m = m_Matrix.Clone();
				for (PNode p = m_Parent; p != null; p = p.m_Parent)
					m.MultiplyAppend(p.m_Matrix);
				return m;
			}
		}
		public PointF LocalToGlobal(PointF p) { return LocalToGlobalMatrix.Transform(p); }
		public RectangleF LocalToGlobal(RectangleF r) { return LocalToGlobalMatrix.Transform(r); }
		public PointF GlobalToLocal(PointF p) { return LocalToGlobalMatrix.InverseTransform(p); }
		public RectangleF GlobalToLocal(RectangleF r) { return LocalToGlobalMatrix.InverseTransform(r); }
		#endregion

		#region Bounds
		public virtual RectangleF Bounds { get { return m_Bounds; } }
		public virtual void SetBounds(float x, float y, float width, float height)
		{
			m_Bounds = new RectangleF(x, y, width, height);
			InvalidatePaint();
		}
		public float X { get { return Bounds.X; } set { RectangleF b = Bounds; SetBounds(value, b.Y, b.Width, b.Height); } }
		public float Y { get { return Bounds.Y; } set { RectangleF b = Bounds; SetBounds(b.X, value, b.Width, b.Height); } }
		public float Width { get { return Bounds.Width; } set { RectangleF b = Bounds; SetBounds(b.X, b.Y, value, b.Height); } }
		public float Height { get { return Bounds.Height; } set { RectangleF b = Bounds; SetBounds(b.X, b.Y, b.Width, value); } }

		/// <summary>Union of the children's full bounds, in this node's frame.</summary>
		public RectangleF UnionOfChildrenBounds
		{
			get
			{
				RectangleF r = RectangleF.Empty;
				foreach (PNode c in m_Children)
					if (c.Visible) r = PUtil.Union(r, c.FullBounds);
				return r;
			}
		}
		/// <summary>Own bounds and all children's, in the parent's frame.</summary>
		public virtual RectangleF FullBounds
		{
			get
			{
				RectangleF r = PUtil.Union(Bounds, UnionOfChildrenBounds);
				if (r == RectangleF.Empty) return r;
				return LocalToParent(r);
			}
		}
		public void CenterFullBoundsOnPoint(float x, float y)
		{
			PointF c = PUtil.CenterOfRectangle(FullBounds);
			OffsetBy(x - c.X, y - c.Y);
		}
		#endregion

		#region Look
		public bool Visible { get { return m_Visible; } set { m_Visible = value; InvalidatePaint(); } }
		public bool Pickable { get { return m_Pickable; } set { m_Pickable = value; } }
		public bool ChildrenPickable { get { return m_ChildrenPickable; } set { m_ChildrenPickable = value; } }
		public Brush Brush { get { return m_Brush; } set { m_Brush = value; InvalidatePaint(); } }

		/// <summary>Tells the root, and through it the canvases, that the picture changed.</summary>
		public virtual void InvalidatePaint()
		{
			PNode top = this;
			while (top.m_Parent != null) top = top.m_Parent;
			if (top is PRoot)
				((PRoot)top).OnPaintInvalidated();
			else if (top is PLayer)
				foreach (PCamera c in ((PLayer)top).CamerasReference.ToArray())
					c.InvalidatePaint();
		}
		#endregion

		#region Painting
		/// <summary>Paints this node and its children; g is in the parent's frame.</summary>
		public virtual void FullPaint(Graphics g)
		{
			if (!m_Visible) return;
			GraphicsState state = g.Save();
			using (Matrix m = m_Matrix.ToMatrix()) g.MultiplyTransform(m);
			Paint(g);
			PaintChildren(g);
			g.Restore(state);
		}
		protected virtual void PaintChildren(Graphics g)
		{
			foreach (PNode c in m_Children.ToArray()) c.FullPaint(g);
		}
		/// <summary>Paints the node itself in its own frame.</summary>
		protected virtual void Paint(Graphics g)
		{
			if (m_Brush != null && !Bounds.IsEmpty) g.FillRectangle(m_Brush, Bounds);
		}

		/// <summary>Renders the node's full bounds scaled into a width by height image.</summary>
		public Image ToImage(int width, int height, Brush backgroundPaint)
		{
			Bitmap image = new Bitmap(Math.Max(width, 1), Math.Max(height, 1));
			using (Graphics g = Graphics.FromImage(image))
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
				if (backgroundPaint != null) g.FillRectangle(backgroundPaint, 0, 0, image.Width, image.Height);
				RectangleF fb = FullBounds;
				if (fb.Width > 0 && fb.Height > 0)
				{
					float s = Math.Min(image.Width / fb.Width, image.Height / fb.Height);
					g.ScaleTransform(s, s);
					g.TranslateTransform(-fb.X, -fb.Y);
				}
				FullPaint(g);
			}
			return image;
		}
		#endregion

		#region Picking
		/// <summary>
		/// Pushes this node on the path and looks for the frontmost child, then itself, under the
		/// path's point; pops itself again when nothing is hit.
		/// </summary>
		public virtual bool FullPick(PPickPath pickPath)
		{
			if (!m_Visible || (!m_Pickable && !m_ChildrenPickable)) return false;
			pickPath.PushNode(this);
			pickPath.PushMatrix(m_Matrix);
			if (m_ChildrenPickable)
			{
				for (int i = m_Children.Count - 1; i >= 0; i--)
					if (m_Children[i].FullPick(pickPath)) return true;
			}
			if (m_Pickable && Pick(pickPath)) return true;
			pickPath.PopMatrix(m_Matrix);
			pickPath.PopNode(this);
			return false;
		}
		/// <summary>True when the path's point falls on this node; the path is at this node's frame.</summary>
		protected virtual bool Pick(PPickPath pickPath)
		{
			RectangleF b = Bounds;
			return b.Width > 0 && b.Height > 0 && b.Contains(pickPath.CurrentLocalPoint);
		}
		#endregion

		#region Input
		public void AddInputEventListener(PInputEventListener listener)
		{
			if (m_Listeners == null) m_Listeners = new List<PInputEventListener>();
			m_Listeners.Add(listener);
		}
		public void RemoveInputEventListener(PInputEventListener listener)
		{
			if (m_Listeners != null) m_Listeners.Remove(listener);
		}
		public PInputEventListener[] InputEventListeners
		{
			get { return m_Listeners == null ? new PInputEventListener[0] : m_Listeners.ToArray(); }
		}
		#endregion
	}

	public class PLayer : PNode
	{
		readonly List<PCamera> m_Cameras = new List<PCamera>();
		internal List<PCamera> CamerasReference { get { return m_Cameras; } }
	}

	/// <summary>Top of the scene: passes paint invalidations to the canvases and runs activities.</summary>
	public class PRoot : PNode
	{
		readonly PActivityScheduler m_ActivityScheduler;
		int m_PaintVersion;

		public PRoot()
		{
			m_ActivityScheduler = new PActivityScheduler(this);
		}

		public event EventHandler PaintInvalidated;
		public int PaintVersion { get { return m_PaintVersion; } }
		public PActivityScheduler ActivityScheduler { get { return m_ActivityScheduler; } }

		internal void OnPaintInvalidated()
		{
			m_PaintVersion++;
			if (PaintInvalidated != null) PaintInvalidated(this, EventArgs.Empty);
		}

		public bool AddActivity(PActivity activity)
		{
			m_ActivityScheduler.AddActivity(activity);
			return true;
		}
	}

	/// <summary>
	/// Looks at its layers through a view transform (view/global frame to camera frame) and paints
	/// them clipped to its bounds; its own children are painted on top in the camera's frame.
	/// </summary>
	public class PCamera : PNode
	{
		readonly List<PLayer> m_Layers = new List<PLayer>();
		readonly PMatrix m_ViewMatrix = new PMatrix();

		public event EventHandler ViewTransformChanged;

		public List<PLayer> LayersReference { get { return m_Layers; } }
		public void AddLayer(PLayer layer)
		{
			m_Layers.Add(layer);
			layer.CamerasReference.Add(this);
			InvalidatePaint();
		}

		public PMatrix ViewMatrix
		{
			get { return m_ViewMatrix.Clone(); }
			set { m_ViewMatrix.SetTo(value); OnViewChanged(); }
		}
		public float ViewScale { get { return m_ViewMatrix.Scale; } }
		/// <summary>The camera's bounds seen in the view (global) frame.</summary>
		public RectangleF ViewBounds { get { return LocalToView(Bounds); } }

		public RectangleF UnionOfLayerFullBounds
		{
			get
			{
				RectangleF r = RectangleF.Empty;
				foreach (PLayer l in m_Layers)
					{
						RectangleF fb = l.FullBounds;
						if (!l.Visible || fb == RectangleF.Empty) continue;
						r = PUtil.Union(r, l.Parent == null ? fb : l.Parent.LocalToGlobal(fb));
					}
				return r;
			}
		}

		public PointF ViewToLocal(PointF p) { return m_ViewMatrix.Transform(p); }
		public RectangleF ViewToLocal(RectangleF r) { return m_ViewMatrix.Transform(r); }
		public PointF LocalToView(PointF p) { return m_ViewMatrix.InverseTransform(p); }
		public RectangleF LocalToView(RectangleF r) { return m_ViewMatrix.InverseTransform(r); }

		public void TranslateViewBy(float dx, float dy)
		{
			m_ViewMatrix.TranslateBy(dx, dy);
			OnViewChanged();
		}
		/// <summary>Scales the view about a point in the view frame, which stays where it is on screen.</summary>
		public void ScaleViewBy(float scale, float x, float y)
		{
			m_ViewMatrix.TranslateBy(x, y);
			m_ViewMatrix.ScaleBy(scale);
			m_ViewMatrix.TranslateBy(-x, -y);
			OnViewChanged();
		}

		/// <summary>
		/// Centres the bounds (view frame) in the camera, scaling them to fit when asked. The view
		/// is set at once; a duration does not animate here.
		/// </summary>
		public PActivity AnimateViewToCenterBounds(RectangleF centerBounds, bool shouldScaleToFit, long duration)
		{
			RectangleF b = Bounds;
			float s = ViewScale;
			if (shouldScaleToFit)
			{
				float sx = centerBounds.Width > 0 ? b.Width / centerBounds.Width : float.PositiveInfinity;
				float sy = centerBounds.Height > 0 ? b.Height / centerBounds.Height : float.PositiveInfinity;
				float fit = Math.Min(sx, sy);
				if (!float.IsInfinity(fit) && fit > 0) s = fit;
			}
			PointF vc = PUtil.CenterOfRectangle(centerBounds);
			PointF cc = PUtil.CenterOfRectangle(b);
			PMatrix m = new PMatrix(s, 0, 0, s, cc.X - s * vc.X, cc.Y - s * vc.Y);
			ViewMatrix = m;
			return null;
		}

		void OnViewChanged()
		{
			InvalidatePaint();
			if (ViewTransformChanged != null) ViewTransformChanged(this, EventArgs.Empty);
		}

		protected override void Paint(Graphics g)
		{
			// No clip: under libgdiplus a clip set before the view and node transforms cuts nodes
			// that carry their own scale; the surface painted on ends at the camera's bounds.
			base.Paint(g);
			PaintLayers(g);
		}
		/// <summary>Paints the layers through the view transform; g is in the camera's frame.</summary>
		protected virtual void PaintLayers(Graphics g)
		{
			GraphicsState state = g.Save();
			using (Matrix m = m_ViewMatrix.ToMatrix()) g.MultiplyTransform(m);
			foreach (PLayer l in m_Layers.ToArray())
			{
				GraphicsState ls = g.Save();
				if (l.Parent != null)
					using (Matrix pm = l.Parent.LocalToGlobalMatrix.ToMatrix()) g.MultiplyTransform(pm);
				l.FullPaint(g);
				g.Restore(ls);
			}
			g.Restore(state);
		}

		/// <summary>Picks the camera's children, then the layers through the view, then the camera itself.</summary>
		public override bool FullPick(PPickPath pickPath)
		{
			if (!Visible) return false;
			pickPath.PushNode(this);
			pickPath.PushMatrix(MatrixReference);
			if (ChildrenPickable)
			{
				for (int i = ChildrenReference.Count - 1; i >= 0; i--)
					if (ChildrenReference[i].FullPick(pickPath)) return true;
			}
			pickPath.PushMatrix(m_ViewMatrix);
			for (int i = m_Layers.Count - 1; i >= 0; i--)
			{
				PLayer l = m_Layers[i];
				PMatrix pm = l.Parent == null ? new PMatrix() : l.Parent.LocalToGlobalMatrix;
				pickPath.PushMatrix(pm);
				if (l.FullPick(pickPath))
				{
					return true;
				}
				pickPath.PopMatrix(pm);
			}
			pickPath.PopMatrix(m_ViewMatrix);
			if (Pickable && Pick(pickPath)) return true;
			pickPath.PopMatrix(MatrixReference);
			pickPath.PopNode(this);
			return false;
		}

		/// <summary>The pick path under a point of the canvas.</summary>
		public PPickPath Pick(PointF canvasPoint)
		{
			PPickPath path = new PPickPath(this, canvasPoint);
			FullPick(path);
			return path;
		}
	}
}
