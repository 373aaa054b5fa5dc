// Replacement written for this project: the path and text nodes GLib draws with.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using GCore.Util;

namespace GCore.Nodes
{
	/// <summary>A GraphicsPath filled with Brush and stroked with Pen; its bounds follow the path and pen.</summary>
	public class PPath : PNode
	{
		readonly GraphicsPath m_Path = new GraphicsPath();
		Pen m_Pen = new Pen(Color.Black);

		public GraphicsPath PathReference { get { return m_Path; } }
		public Pen Pen { get { return m_Pen; } set { m_Pen = value; UpdateBoundsFromPath(); } }

		public void AddLine(float x1, float y1, float x2, float y2) { m_Path.AddLine(x1, y1, x2, y2); UpdateBoundsFromPath(); }
		public void AddArc(float x, float y, float width, float height, float startAngle, float sweepAngle)
		{
			m_Path.AddArc(x, y, width, height, startAngle, sweepAngle);
			UpdateBoundsFromPath();
		}
		public void AddEllipse(float x, float y, float width, float height) { m_Path.AddEllipse(x, y, width, height); UpdateBoundsFromPath(); }
		public void AddRectangle(float x, float y, float width, float height)
		{
			m_Path.AddRectangle(new RectangleF(x, y, width, height));
			UpdateBoundsFromPath();
		}
		/// <summary>A cardinal spline through the points; fewer than two points make no curve.</summary>
		public void AddCurve(PointF[] points)
		{
			if (points.Length < 2) return;
			m_Path.AddCurve(points);
			UpdateBoundsFromPath();
		}
		public void AddPath(GraphicsPath path, bool connect) { m_Path.AddPath(path, connect); UpdateBoundsFromPath(); }
		public void CloseFigure() { m_Path.CloseFigure(); UpdateBoundsFromPath(); }
		public void Reset() { m_Path.Reset(); UpdateBoundsFromPath(); }

		/// <summary>Bounds of the path widened by half the pen.</summary>
		public void UpdateBoundsFromPath()
		{
			RectangleF r = RectangleF.Empty;
			if (m_Path.PointCount > 0)
			{
				r = m_Path.GetBounds();
				if (m_Pen != null)
				{
					float w = Math.Max(m_Pen.Width, 1f) / 2;
					r.Inflate(w, w);
				}
			}
			base.SetBounds(r.X, r.Y, r.Width, r.Height);
		}

		protected override void Paint(Graphics g)
		{
			if (m_Path.PointCount == 0) return;
			if (Brush != null) g.FillPath(Brush, m_Path);
			if (m_Pen != null) g.DrawPath(m_Pen, m_Path);
		}

		/// <summary>Hits the filled area when there is a brush, and the outline within a few pixels.</summary>
		protected override bool Pick(PPickPath pickPath)
		{
			if (m_Path.PointCount == 0) return false;
			PointF p = pickPath.CurrentLocalPoint;
			RectangleF b = Bounds;
			float tol = 3 * pickPath.CurrentPixelSize;
			b.Inflate(tol, tol);
			if (!b.Contains(p)) return false;
			if (Brush != null && m_Path.IsVisible(p)) return true;
			using (Pen wide = new Pen(Color.Black, (m_Pen == null ? 0 : m_Pen.Width) + 2 * tol))
				return m_Path.IsOutlineVisible(p, wide);
		}
	}

	/// <summary>Text drawn with Font and TextBrush; its size follows the measured text.</summary>
	public class PText : PNode
	{
		static readonly Graphics s_Measure = Graphics.FromImage(new Bitmap(1, 1));
		string m_Text = string.Empty;
		Font m_Font = new Font(FontFamily.GenericSansSerif, 12f);
		Brush m_TextBrush = Brushes.Black;
		StringAlignment m_TextAlignment = StringAlignment.Near;
		bool m_ConstrainWidthToTextWidth = true;

		public PText() { }
		public PText(string text) { Text = text; }

		public string Text { get { return m_Text; } set { m_Text = value ?? string.Empty; Recompute(); } }
		public Font Font { get { return m_Font; } set { m_Font = value; Recompute(); } }
		public Brush TextBrush { get { return m_TextBrush; } set { m_TextBrush = value; InvalidatePaint(); } }
		public StringAlignment TextAlignment { get { return m_TextAlignment; } set { m_TextAlignment = value; InvalidatePaint(); } }
		/// <summary>When set the width is the text's width; otherwise the width stays and the text wraps in it.</summary>
		public bool ConstrainWidthToTextWidth
		{
			get { return m_ConstrainWidthToTextWidth; }
			set { m_ConstrainWidthToTextWidth = value; Recompute(); }
		}

		public override void SetBounds(float x, float y, float width, float height)
		{
			SizeF s = Measure(width);
			base.SetBounds(x, y, m_ConstrainWidthToTextWidth ? s.Width : width, s.Height);
		}

		void Recompute()
		{
			RectangleF b = Bounds;
			SetBounds(b.X, b.Y, b.Width, b.Height);
		}

		SizeF Measure(float width)
		{
			if (m_Text.Length == 0) return SizeF.Empty;
			lock (s_Measure)
			{
				if (m_ConstrainWidthToTextWidth || width <= 0)
					return s_Measure.MeasureString(m_Text, m_Font);
				return s_Measure.MeasureString(m_Text, m_Font, (int)Math.Ceiling(width));
			}
		}

		StringFormat Format()
		{
			StringFormat f = new StringFormat();
			f.Alignment = m_TextAlignment;
			if (m_ConstrainWidthToTextWidth) f.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
			return f;
		}

		protected override void Paint(Graphics g)
		{
			base.Paint(g);
			if (m_Text.Length == 0 || m_TextBrush == null) return;
			using (StringFormat f = Format())
				g.DrawString(m_Text, m_Font, m_TextBrush, Bounds, f);
		}
	}
}
