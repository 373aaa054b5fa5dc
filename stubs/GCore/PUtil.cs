// Replacement written for this project: the GCore.Util pieces GLib calls (matrix, node list, pick path, helpers).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GCore.Util
{
	/// <summary>Affine transform; Elements are m11, m12, m21, m22, dx, dy as in System.Drawing.</summary>
	public class PMatrix
	{
		double m11 = 1, m12, m21, m22 = 1, dx, dy;

		public PMatrix() { }
		public PMatrix(float m11, float m12, float m21, float m22, float dx, float dy)
		{
			this.m11 = m11; this.m12 = m12; this.m21 = m21; this.m22 = m22; this.dx = dx; this.dy = dy;
		}
		PMatrix(double a, double b, double c, double d, double e, double f)
		{
			m11 = a; m12 = b; m21 = c; m22 = d; dx = e; dy = f;
		}

		public float[] Elements
		{
			get { return new float[] { (float)m11, (float)m12, (float)m21, (float)m22, (float)dx, (float)dy }; }
		}
		public float OffsetX { get { return (float)dx; } set { dx = value; } }
		public float OffsetY { get { return (float)dy; } set { dy = value; } }
		public float Scale { get { return (float)Math.Sqrt(Math.Abs(m11 * m22 - m12 * m21)); } }
		public float Rotation { get { return (float)(Math.Atan2(m12, m11) * 180 / Math.PI); } }

		public PMatrix Clone() { return new PMatrix(m11, m12, m21, m22, dx, dy); }
		public void Reset() { m11 = 1; m12 = 0; m21 = 0; m22 = 1; dx = 0; dy = 0; }
		public void SetTo(PMatrix m) { m11 = m.m11; m12 = m.m12; m21 = m.m21; m22 = m.m22; dx = m.dx; dy = m.dy; }

		/// <summary>this = a applied after b (points go through b first).</summary>
		static PMatrix Compose(PMatrix a, PMatrix b)
		{
			return new PMatrix(
				b.m11 * a.m11 + b.m12 * a.m21, b.m11 * a.m12 + b.m12 * a.m22,
				b.m21 * a.m11 + b.m22 * a.m21, b.m21 * a.m12 + b.m22 * a.m22,
				b.dx * a.m11 + b.dy * a.m21 + a.dx, b.dx * a.m12 + b.dy * a.m22 + a.dy);
		}
		/// <summary>Prepend: m acts on points before this matrix.</summary>
		public void Multiply(PMatrix m) { SetTo(Compose(this, m)); }
		/// <summary>Append: m acts on points after this matrix.</summary>
		public void MultiplyAppend(PMatrix m) { SetTo(Compose(m, this)); }

		public void TranslateBy(double x, double y) { Multiply(new PMatrix(1, 0, 0, 1, x, y)); }
		public void ScaleBy(double s) { Multiply(new PMatrix(s, 0, 0, s, 0, 0)); }
		public void RotateBy(double degrees)
		{
			double r = degrees * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
			Multiply(new PMatrix(c, s, -s, c, 0, 0));
		}
		/// <summary>Scales about (x, y) given in the space the matrix maps into.</summary>
		public void ScaleByAbout(double s, double x, double y)
		{
			MultiplyAppend(new PMatrix(s, 0, 0, s, x - s * x, y - s * y));
		}
		public void RotateByAbout(double degrees, double x, double y)
		{
			double r = degrees * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
			MultiplyAppend(new PMatrix(c, s, -s, c, x - c * x + s * y, y - s * x - c * y));
		}
		public void Invert()
		{
			double det = m11 * m22 - m12 * m21;
			SetTo(new PMatrix(m22 / det, -m12 / det, -m21 / det, m11 / det,
				(m21 * dy - m22 * dx) / det, (m12 * dx - m11 * dy) / det));
		}

		public PointF Transform(PointF p)
		{
			return new PointF((float)(m11 * p.X + m21 * p.Y + dx), (float)(m12 * p.X + m22 * p.Y + dy));
		}
		public PointF InverseTransform(PointF p)
		{
			PMatrix m = Clone();
			m.Invert();
			return m.Transform(p);
		}
		public RectangleF Transform(RectangleF r)
		{
			return BoundsOf(Transform(new PointF(r.Left, r.Top)), Transform(new PointF(r.Right, r.Top)),
				Transform(new PointF(r.Left, r.Bottom)), Transform(new PointF(r.Right, r.Bottom)));
		}
		public RectangleF InverseTransform(RectangleF r)
		{
			PMatrix m = Clone();
			m.Invert();
			return m.Transform(r);
		}
		static RectangleF BoundsOf(params PointF[] pts)
		{
			float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
			foreach (PointF p in pts)
			{
				x0 = Math.Min(x0, p.X); y0 = Math.Min(y0, p.Y); x1 = Math.Max(x1, p.X); y1 = Math.Max(y1, p.Y);
			}
			return RectangleF.FromLTRB(x0, y0, x1, y1);
		}
		public Matrix ToMatrix()
		{
			return new Matrix((float)m11, (float)m12, (float)m21, (float)m22, (float)dx, (float)dy);
		}
	}

	public class PNodeList : List<PNode>
	{
		public PNodeList() { }
		public PNodeList(IEnumerable<PNode> nodes) : base(nodes) { }
	}

	/// <summary>
	/// The nodes and transforms from the canvas down to the picked node, found by the camera's pick.
	/// </summary>
	public class PPickPath
	{
		readonly PCamera m_TopCamera;
		readonly PointF m_CanvasPoint;
		readonly List<PNode> m_Nodes = new List<PNode>();
		readonly List<PMatrix> m_Matrices = new List<PMatrix>();
		readonly List<PMatrix> m_Totals = new List<PMatrix>();

		public PPickPath(PCamera topCamera, PointF canvasPoint)
		{
			m_TopCamera = topCamera;
			m_CanvasPoint = canvasPoint;
		}

		public PCamera TopCamera { get { return m_TopCamera; } }
		public PointF CanvasPoint { get { return m_CanvasPoint; } }
		public List<PNode> NodeStackReference { get { return m_Nodes; } }
		public PNode PickedNode { get { return m_Nodes.Count == 0 ? null : m_Nodes[m_Nodes.Count - 1]; } }

		public void PushNode(PNode node) { m_Nodes.Add(node); }
		public void PopNode(PNode node)
		{
			int i = m_Nodes.LastIndexOf(node);
			if (i >= 0) m_Nodes.RemoveAt(i);
		}
		public void PushMatrix(PMatrix m)
		{
			PMatrix total = m_Totals.Count == 0 ? new PMatrix() : m_Totals[m_Totals.Count - 1].Clone();
			total.Multiply(m);
			m_Matrices.Add(m);
			m_Totals.Add(total);
		}
		public void PopMatrix(PMatrix m)
		{
			if (m_Matrices.Count == 0) return;
			m_Matrices.RemoveAt(m_Matrices.Count - 1);
			m_Totals.RemoveAt(m_Totals.Count - 1);
		}

		/// <summary>Canvas point in the frame reached by the matrices pushed so far.</summary>
		public PointF CurrentLocalPoint
		{
			get { return m_Totals.Count == 0 ? m_CanvasPoint : m_Totals[m_Totals.Count - 1].InverseTransform(m_CanvasPoint); }
		}
		/// <summary>Local size of one canvas pixel at the current depth.</summary>
		public float CurrentPixelSize
		{
			get { return m_Totals.Count == 0 ? 1f : 1f / Math.Max(m_Totals[m_Totals.Count - 1].Scale, 1e-6f); }
		}

		/// <summary>
		/// A canvas point in the local frame of the node: the camera and its own children take it
		/// through their transforms only, nodes in the viewed layers also through the view.
		/// </summary>
		public PointF CanvasToLocal(PointF canvasPoint, PNode node)
		{
			if (node == null) return canvasPoint;
			if (node.IsDescendentOf(m_TopCamera) || node == m_TopCamera)
				return node.GlobalToLocal(canvasPoint);
			return node.GlobalToLocal(CanvasToGlobal(canvasPoint));
		}
		public PointF CanvasToGlobal(PointF canvasPoint)
		{
			if (m_TopCamera == null) return canvasPoint;
			return m_TopCamera.LocalToView(m_TopCamera.GlobalToLocal(canvasPoint));
		}
	}

	public static class PUtil
	{
		public static PointF CenterOfRectangle(RectangleF r)
		{
			return new PointF(r.X + r.Width / 2, r.Y + r.Height / 2);
		}
		/// <summary>An empty rectangle becomes the point itself; otherwise the rectangle grows to hold it.</summary>
		public static RectangleF AddPointToRect(RectangleF r, PointF p)
		{
			if (r == RectangleF.Empty)
				return new RectangleF(p.X, p.Y, 0, 0);
			return RectangleF.FromLTRB(Math.Min(r.Left, p.X), Math.Min(r.Top, p.Y), Math.Max(r.Right, p.X), Math.Max(r.Bottom, p.Y));
		}
		public static float DistanceBetweenPoints(PointF a, PointF b)
		{
			double dx = b.X - a.X, dy = b.Y - a.Y;
			return (float)Math.Sqrt(dx * dx + dy * dy);
		}
		/// <summary>Union that ignores empty rectangles.</summary>
		public static RectangleF Union(RectangleF a, RectangleF b)
		{
			if (a == RectangleF.Empty) return b;
			if (b == RectangleF.Empty) return a;
			return RectangleF.Union(a, b);
		}
	}
}
