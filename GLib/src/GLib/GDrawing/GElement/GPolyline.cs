/*
 * Draws a polyline from its stored points, either with rounded corners through Corners or as
 * straight segments split into separate figures at break points. The corner radius is kept in
 * graphic units and converted at the property boundary. The resulting figures are appended to
 * MyPath unconnected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace GLib.GDrawing.GElement
{
	/// <summary>
	/// Class that represent a polyline.
	/// </summary>
	public class GPolyline : GPointSeriesElement
	{

		#region Fields
		private double m_CornersRadius;
		#endregion

		#region Properties

		public double CornersRadius {
			get {
				return GraphicToInputUnit (m_CornersRadius);
			}
			set {
				m_CornersRadius = InputUnitToGraphic (value);
				ReDraw ();
			}
		}

		#endregion

		#region Methods

		public static GPolyline CreatePolyline ()
		{
			return new GPolyline ();
		}

		/// <summary>
		/// Sets the radius without redrawing, then hands the points to the base AddPoints.
		/// </summary>
		public void AddPoints (Vector3[] points, double radius, GCoordinateSystem coorSys)
		{
			m_CornersRadius = InputUnitToGraphic (radius);
			this.AddPoints (points, coorSys);
		}

		public void AddPoints (PointF[] points, double radius, GCoordinateSystem coorSys)
		{
			this.AddPoints (GElementBase.ToVector (points), radius, coorSys);
		}

		protected override void DrawPath ()
		{

			Vector3[] vector = this.ToLocal (m_Points.ToArray (), GCoordinateSystem.Origin);

			if (vector.Length == 0)
				return;

			PointF[] points = GElementBase.ToPointF (vector);

			GraphicsPath tempPath = new GraphicsPath ();


			// With a radius set, break points are not applied.
			if (this.CornersRadius > 0) {
				Corners corners = new Corners (points, m_CornersRadius);
				corners.Execute (tempPath);
			} else {

				if (m_BreakPoints.Count == 0)
					tempPath.AddLines (points);
				else {
					List<PointF> brokenPath = new List<PointF> ();

					int i = 0;

					// Break points are matched in order by exact X and Y against the stored
					// points. Example: points P0 to P4 with a break at P2 give the figures P0 to
					// P2 and P3 to P4.
					for (int j = 0; j < points.Length; j++) {
						brokenPath.Add (points [j]);
						if (i < m_BreakPoints.Count) {
							if (m_Points [j].X == m_BreakPoints [i].X) {
								if (m_Points [j].Y == m_BreakPoints [i].Y) {
									tempPath.StartFigure ();
									tempPath.AddLines (brokenPath.ToArray ());
									brokenPath.Clear ();
									i++;
								}
							}
						}
					}

					tempPath.StartFigure ();
					tempPath.AddLines (brokenPath.ToArray ());

				}
			}


			MyPath.AddPath (tempPath, false);
			tempPath.Dispose ();

			if (m_Closed)
				MyPath.CloseFigure ();
		}


		#endregion


	}
}
