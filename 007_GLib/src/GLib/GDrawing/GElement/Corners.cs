using System.Drawing.Drawing2D;

namespace GLib.GDrawing.GElement
{
    /// <summary>
    /// A piece of a corner outline that appends itself to a path. Items with Visible set to false
    /// add nothing.
    /// </summary>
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

    /// <summary>
    /// Arc given by its bounding box and angles in degrees. The values are held as doubles and cast
    /// to float only when added to a path.
    /// </summary>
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

        public override void addToPath(System.Drawing.Drawing2D.GraphicsPath path)
        {
            if (this.Visible)
                path.AddArc((float)this.x, (float)this.y, (float)this.width, (float)this.height, (float)this.startAngle, (float)this.sweepAngle);
        }
    }
}
