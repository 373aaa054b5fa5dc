using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using GCore;
using GCore.Nodes;

namespace GLib.GDrawing
{
	/// <summary>
	/// Owns the snapshot handler and the rectangle it drags out. Starting the mode puts the
	/// rectangle on the canvas layer and the handler on the canvas; finishing takes them off and
	/// keeps the part of the canvas inside the rectangle in MemoryImage.
	/// </summary>
	internal class GSnapshotManager
	{
		private readonly GSnapshotEventHandler m_SnapshotEventHandler = new GSnapshotEventHandler();
		private readonly PPath m_Rectangle = new PPath();
		private GDrawingCanvas m_Canvas;
		private Bitmap m_MemoryImage;

		public GSnapshotManager()
		{
			m_Rectangle.Pickable = false;
			m_SnapshotEventHandler.SetRectangle(m_Rectangle);
		}

		public GSnapshotEventHandler SnapshotEventHandler
		{
			get { return m_SnapshotEventHandler; }
		}

		public GDrawingCanvas Canvas
		{
			get { return m_Canvas; }
			set { m_Canvas = value; }
		}

		public Bitmap MemoryImage
		{
			get { return m_MemoryImage; }
			set { m_MemoryImage = value; }
		}

		public void StartSnapshotMode()
		{
			m_Rectangle.Reset();
			Pen pen = new Pen(Color.Gray, 1f / Math.Max(m_Canvas.Camera.ViewScale, 1e-6f));
			pen.DashStyle = DashStyle.Dash;
			m_Rectangle.Pen = pen;
			if (m_Rectangle.Parent != m_Canvas.Layer)
				m_Canvas.Layer.AddChild(m_Rectangle);
			m_Canvas.RemoveInputEventListener(m_SnapshotEventHandler);
			m_Canvas.AddInputEventListener(m_SnapshotEventHandler);
		}

		/// <summary>
		/// The rectangle is taken off before the canvas is drawn, so it is not in the picture. A
		/// rectangle smaller than a pixel leaves MemoryImage as it was.
		/// </summary>
		public void FinishSnapshotMode()
		{
			if (m_Canvas == null)
				return;
			m_Canvas.RemoveInputEventListener(m_SnapshotEventHandler);
			RectangleF r = m_Rectangle.PathReference.PointCount == 0 ? RectangleF.Empty : m_Rectangle.PathReference.GetBounds();
			if (m_Rectangle.Parent != null)
				m_Rectangle.Parent.RemoveChild(m_Rectangle);
			m_Rectangle.Reset();

			RectangleF onCanvas = m_Canvas.Camera.LocalToGlobal(m_Canvas.Camera.ViewToLocal(r));
			Rectangle part = Rectangle.Intersect(Rectangle.Round(onCanvas), new Rectangle(Point.Empty, m_Canvas.ClientSize));
			if (part.Width < 1 || part.Height < 1)
				return;

			using (Bitmap whole = new Bitmap(m_Canvas.ClientSize.Width, m_Canvas.ClientSize.Height))
			{
				using (Graphics g = Graphics.FromImage(whole))
				{
					g.Clear(m_Canvas.BackColor);
					g.SmoothingMode = SmoothingMode.AntiAlias;
					m_Canvas.PaintCamera(g);
				}
				m_MemoryImage = whole.Clone(part, whole.PixelFormat);
			}
		}
	}
}
