/*
 * Builds a polyline outline with rounded corners as a list of line and arc items and writes them
 * into a GraphicsPath. Corners.Execute walks each inner point, works out where a circle of the
 * wanted radius touches both adjoining segments, and emits a line up to the first touch point
 * followed by an arc to the second. The next line then starts from that second touch point.
 * CornersItem gives each piece a Visible flag, and invisible pieces add nothing to the path.
 */
using System.Drawing.Drawing2D;

namespace GLib.GDrawing.GElement
{
    abstract class CornersItem
    {
        private  bool visible;

        public CornersItem(){
            this.visible = true;
        }

        public bool Visible {
            get { return this.visible; }
            set { this.visible = value; }
        }


        public abstract void addToPath(System.Drawing.Drawing2D.GraphicsPath path);

    
    }

    class CornersArc : CornersItem
    {
        private double x;
        private double y;
        private double width;
        private double height;
        private double startAngle;
        private double sweepAngle;



        public double X
        {
            get { return this.x; }
            set { this.x = value; }
        }


        public double Y
        {
            get { return this.y; }
            set { this.y = value; }
        }

        public double Width
        {
            get { return this.width; }
            set { this.width = value; }
        }


        public double Height
        {
            get { return this.height; }
            set { this.height = value; }
        }

        public double StartAngle
        {
            get { return this.startAngle; }
            set { this.startAngle = value; }
        }

        public double SweepAngle
        {
            get { return this.sweepAngle; }
            set { this.sweepAngle = value; }
        }

        /// <summary>
        /// Angles are in degrees, as GraphicsPath.AddArc expects; the double fields are narrowed to
        /// float here.
        /// </summary>
        public override void addToPath(System.Drawing.Drawing2D.GraphicsPath path)
        {
            if (this.Visible)
                path.AddArc((float)this.x, (float)this.y, (float)this.width, (float)this.height, (float)this.startAngle, (float)this.sweepAngle);
        }
    }
}

namespace GLib.GDrawing.GElement
{
    /// <summary>
    /// Straight piece of a corner outline from one point to another.
    /// </summary>
    class CornersLine : CornersItem
    {
        private System.Drawing.PointF start;
        private System.Drawing.PointF end;

        public CornersLine(System.Drawing.PointF start, System.Drawing.PointF end)
        {
            this.start = start;
            this.end = end;
        }

        public override void addToPath(System.Drawing.Drawing2D.GraphicsPath path)
        {
            if (this.Visible)
                path.AddLine(this.start, this.end);
        }
    }

    /// <summary>
    /// Turns a polyline into lines joined by arcs of the given radius at each inner point. The
    /// radius shrinks where a segment is too short to hold it, so two neighbouring arcs never use
    /// more than half of the segment between them. Straight-through points get no arc.
    /// </summary>
    class Corners
    {
        private readonly System.Drawing.PointF[] points;
        private readonly double radius;
        private readonly System.Collections.Generic.List<CornersItem> items = new System.Collections.Generic.List<CornersItem>();

        public Corners(System.Drawing.PointF[] points, double radius)
        {
            this.points = points;
            this.radius = radius;
        }

        /// <summary>
        /// Fewer than two points add nothing, not even a new figure. The item list is rebuilt on
        /// every call.
        /// </summary>
        public void Execute(System.Drawing.Drawing2D.GraphicsPath path)
        {
            this.items.Clear();
            if (this.points.Length < 2)
                return;

            System.Drawing.PointF from = this.points[0];
            for (int i = 1; i < this.points.Length - 1; i++)
            {
                System.Drawing.PointF a = this.points[i - 1];
                System.Drawing.PointF b = this.points[i];
                System.Drawing.PointF c = this.points[i + 1];

                double ux = a.X - b.X, uy = a.Y - b.Y, vx = c.X - b.X, vy = c.Y - b.Y;
                double lu = System.Math.Sqrt(ux * ux + uy * uy), lv = System.Math.Sqrt(vx * vx + vy * vy);
                // A zero-length or straight-through corner adds no item, so the next line runs
                // from the current start straight on rather than through b.
                if (lu < 1e-9 || lv < 1e-9)
                    continue;
                ux /= lu; uy /= lu; vx /= lv; vy /= lv;

                // theta is the angle between the two segments at b.
                double theta = System.Math.Acos(System.Math.Max(-1.0, System.Math.Min(1.0, ux * vx + uy * vy)));
                if (theta < 1e-6 || System.Math.PI - theta < 1e-6)
                    continue;

                double half = theta / 2;
                // d is the distance from b to each touch point. Example: a right angle gives
                // tan(45°) = 1, so d equals the radius; with radius 10 and a shorter segment of 8,
                // d is capped at 4 and r becomes 4.
                double d = this.radius / System.Math.Tan(half);
                double dmax = System.Math.Min(lu, lv) / 2;
                if (d > dmax)
                    d = dmax;
                double r = d * System.Math.Tan(half);
                // A zero or negative radius makes r non-positive, and this corner then adds no
                // item.
                if (r <= 0)
                    continue;

                System.Drawing.PointF t1 = new System.Drawing.PointF((float)(b.X + ux * d), (float)(b.Y + uy * d));
                System.Drawing.PointF t2 = new System.Drawing.PointF((float)(b.X + vx * d), (float)(b.Y + vy * d));

                // The circle centre lies on the bisector of the two unit vectors, h = r /
                // sin(theta/2) from b; for a right angle that is r times the square root of 2.
                double wx = ux + vx, wy = uy + vy;
                double lw = System.Math.Sqrt(wx * wx + wy * wy);
                double h = r / System.Math.Sin(half);
                double ox = b.X + wx / lw * h, oy = b.Y + wy / lw * h;

                double start = System.Math.Atan2(t1.Y - oy, t1.X - ox) * 180 / System.Math.PI;
                double endAngle = System.Math.Atan2(t2.Y - oy, t2.X - ox) * 180 / System.Math.PI;
                double sweep = endAngle - start;
                while (sweep > 180) sweep -= 360;
                while (sweep <= -180) sweep += 360;

                this.items.Add(new CornersLine(from, t1));
                CornersArc arc = new CornersArc();
                // AddArc takes the circle's bounding square, so its corner is the centre minus r
                // on each axis.
                arc.X = ox - r;
                arc.Y = oy - r;
                arc.Width = 2 * r;
                arc.Height = 2 * r;
                arc.StartAngle = start;
                arc.SweepAngle = sweep;
                this.items.Add(arc);
                from = t2;
            }
            this.items.Add(new CornersLine(from, this.points[this.points.Length - 1]));

            // A new figure keeps the first line from joining whatever the path already holds; each
            // following item starts where the previous one ended, so the outline is continuous.
            path.StartFigure();
            foreach (CornersItem item in this.items)
                item.addToPath(path);
        }
    }
}
