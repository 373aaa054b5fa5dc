using System;
using System.Linq;

using System.Drawing;
using System.Windows.Forms;

using GCore.Util;
using GCoreX.Components;
using GLib.GDrawing;

namespace GLib.GDrawing
{
    class DocumentScrollDirector:PDefaultScrollDirector
    {
        /// <summary>
        /// The position is measured from the left and top edges of the union of the document and
        /// the visible bounds.
        /// </summary>
        public override Point GetViewPosition(RectangleF bounds)
        {
            Point pos = Point.Empty;

            if (this.camera != null)
            {
                RectangleF union = this.camera.UnionOfLayerFullBounds;
                union = this.camera.ViewToLocal(union);
                union = RectangleF.Union(union, bounds);
                // Adding 0.5 before truncating rounds to nearest. Example: union X 0, width 1000,
                // bounds X 200, width 300 gives x 200.
                int x = (int)(bounds.X - union.X + 0.5);
                int y = (int)(bounds.Y - union.Y + 0.5);
                x = (int)Math.Min(x, union.Width-1);
                y = (int)Math.Min(y, union.Height-1);
                pos = new Point(x,y);
            }

            return pos;
        }

        public override void SetViewPosition(float x, float y)
        {
            // The flag drops nested calls made while the view matrix is replaced.
            if (this.camera != null && !scrollInProgress)
            {
                this.scrollInProgress = true;

                RectangleF union = this.camera.UnionOfLayerFullBounds;
                PMatrix mcamera = this.camera.ViewMatrix;
                union = mcamera.Transform(union);
                union = RectangleF.Union(union, this.camera.Bounds);
                // Reverses GetViewPosition by measuring from the union's near edge.
                PointF p = new PointF(union.X + x, union.Y + y);
                p = this.camera.LocalToView(p);
                float[] m = mcamera.Elements;
                // Scale elements are kept; only the translation is rebuilt from p.
                m[4] = -(m[0] * p.X + m[1] * p.Y);
                m[5] = -(m[2] * p.X + m[3] * p.Y);
                mcamera = new PMatrix(m[0], m[1], m[2], m[3], m[4], m[5]); 
                camera.ViewMatrix = mcamera;

                this.scrollInProgress = false;
            }
        }
    }
}
