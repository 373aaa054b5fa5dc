/*
 * Defines an abstract drawing element that wraps a PNode, tags that node with the element, and
 * keeps its element children in a parallel list so settings can be pushed down the tree. Public
 * members take and return values in the input unit. When the unit is Real, values are multiplied
 * by RealToGraphicUnitScale on the way in and divided by it on the way out, with all work done in
 * graphic units in between. Points move between five frames: Global, Local, ParentLocal, Origin
 * (Local shifted by the stored origin point) and ParentOrigin (ParentLocal shifted by the parent
 * element's origin). The To* methods dispatch on the source frame and SysToSys dispatches on the
 * target. Members that use the node need WrappedNode to be set first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GCore;
using GCore.Util;

namespace GLib.GDrawing.GElement
{
    public abstract class GElementBase
    {
        /// <summary>
        /// Starts as Graphic, so every unit conversion passes values through unchanged until
        /// UpdateScales sets another unit. AddChild calls UpdateScales when this element is added
        /// to a parent.
        /// </summary>
        protected GDrawingCanvas.GUsedUnit m_UsedUnit = GDrawingCanvas.GUsedUnit.Graphic;
        /// <summary>
        /// Number of graphic units per real unit. Real values are multiplied by it on input and
        /// divided by it on output; with a factor of 4, a real length of 5 becomes 20 graphic
        /// units.
        /// </summary>
        protected double m_RealToGraphicUnitScale = 1;
        protected double m_TextScale = 1;
        /// <summary>
        /// Element-level list of the children added through AddChild. UpdateScales walks this list,
        /// while FixedTextHeight and UpdateFixedScales walk the node tree instead.
        /// </summary>
        protected List<GElementBase> m_Children = new List<GElementBase>();

        /// <summary>
        /// Helper children shown on request. Each is null while hidden, and IsOriginAxesVisible and
        /// IsLocalAxesVisible test exactly that.
        /// </summary>
        protected GAxes m_OriginAxes = null;
        protected GAxes m_LocalAxes = null;
        protected GRectangle m_Bounds = null;

        protected Pen m_DefaultPen = Pens.Black;
        internal static Pen CurrentCanvasDefaultPen;

        protected ContextMenuStrip m_ContextMenu = null;

        private bool m_Draggable = true;
        private object m_Tag = null;
        private string m_Tooltip = null;
        private Brush m_TooltipBrush = null;
        private Point m_TooltipOffset = new Point(8, 8);

        private PNode m_WrappedNode = null;
        private bool m_FixedTextHeight = false;

        /// <summary>
        /// The origin point in this element's Local frame, in graphic units. Origin-system
        /// coordinates are Local coordinates minus this point.
        /// </summary>
        protected Vector3 m_Origin;

        private bool m_ShowBounds = false;

        protected GElementBase()
        {
            // The origin starts at local (0,0), so Origin and Local coordinates coincide until
            // SetOrigin or an in-place scale or rotation changes it.
            m_Origin = new Vector3(0, 0);
            // The pen comes from the canvas-wide static field set before construction. While that
            // field is null, the Pens.Black initializer stays.
            m_DefaultPen = CurrentCanvasDefaultPen ?? m_DefaultPen;
        }

        /// <summary>
        /// The setter tags the node with this element, which is how ParentOrigin, FixedTextHeight
        /// and UpdateFixedScales find the element from a node. Assigning null throws when the tag
        /// is set.
        /// </summary>
        internal PNode WrappedNode
        {
            get { return m_WrappedNode; }
            set
            {
                m_WrappedNode = value;
                m_WrappedNode.Tag = this;
            }
        }
        internal Pen DefaultPen
        {
            get { return m_DefaultPen; }
            set { m_DefaultPen = value; }
        }
        /// <summary>
        /// The private setter redraws, and only UpdateScales assigns it.
        /// </summary>
        public double TextScale
        {
            get { return m_TextScale; }
            private set
            {
                m_TextScale = value;
                ReDraw();
            }
        }
        /// <summary>
        /// Assigning this does not redraw by itself; UpdateScales redraws after all three settings
        /// are in place.
        /// </summary>
        public double RealToGraphicUnitScale
        {
            get { return m_RealToGraphicUnitScale; }
            private set
            {
                m_RealToGraphicUnitScale = value;
            }
        }
        public GDrawingCanvas.GUsedUnit UsedUnit
        {
            get { return m_UsedUnit; }
            private set { m_UsedUnit = value; }
        }
        /// <summary>
        /// The setter passes the flag to every child node whose tag is an element, through that
        /// element's own setter, so the whole tagged subtree gets the same value. A child node
        /// without an element tag is skipped together with everything below it.
        /// </summary>
        public bool FixedTextHeight
        {
            get { return m_FixedTextHeight; }
            set
            {
                m_FixedTextHeight = value;
                foreach (PNode childNode in m_WrappedNode.ChildrenReference)
                {
                    GElementBase childElement = childNode.Tag as GElementBase;
                    if (childElement != null)
                        childElement.FixedTextHeight = value;
                }
            }
        }

        /// <summary>
        /// Walks the node tree from pNode and sets the absolute scale s on each GText whose
        /// FixedTextHeight is true. Descent stops at the first GText on each branch, so nodes below
        /// a GText are not visited, and a GText with the flag off is left as it is.
        /// </summary>
        internal static void UpdateFixedScales(PNode pNode, float s)
        {
            GText gText = pNode.Tag as GText;
            if (gText == null)
            {
                foreach (PNode child in pNode.ChildrenReference)
                    UpdateFixedScales(child, s);
            }
            else if (gText.FixedTextHeight)
                gText.ScaleInPlace(s);
        }

        /// <summary>
        /// Same walk as UpdateFixedScales, but multiplies each matching text's current scale by s
        /// through ScaleInPlaceBy instead of setting it.
        /// </summary>
        internal static void UpdateFixedScalesBy(PNode pNode, double s)
        {
            GText gText = pNode.Tag as GText;
            if (gText == null)
            {
                foreach (PNode child in pNode.ChildrenReference)
                    UpdateFixedScalesBy(child, s);
            }
            else if (gText.FixedTextHeight)
                gText.ScaleInPlaceBy(s);
        }
        internal void UpdateScales(double textScale, GDrawingCanvas.GUsedUnit usedUnit, double realToGraphicUnitScale)
        {
            UpdateScales(this, textScale, usedUnit, realToGraphicUnitScale);
        }

        /// <summary>
        /// Sets all three values, redraws, then recurses over m_Children. Only children registered
        /// through AddChild receive the new settings.
        /// </summary>
        private static void UpdateScales(GElementBase gElementBase, double textScale, GDrawingCanvas.GUsedUnit usedUnit, double realToGraphicUnitScale)
        {
            gElementBase.TextScale = textScale;
            gElementBase.UsedUnit = usedUnit;
            gElementBase.RealToGraphicUnitScale = realToGraphicUnitScale;
            gElementBase.ReDraw();
            foreach (GElementBase child in gElementBase.m_Children)
                UpdateScales(child, textScale, usedUnit, realToGraphicUnitScale);
        }

        /// <summary>
        /// Keeps X and Y, narrowed to float, and drops any other component. An empty input gives an
        /// empty array.
        /// </summary>
        protected static PointF[] ToPointF(Vector3[] vectors)
        {
            List<PointF> l = new List<PointF>();
            foreach (Vector3 v in vectors)
                l.Add(new PointF((float)v.X, (float)v.Y));
            return l.ToArray();
        }

        /// <summary>
        /// Builds each vector from X and Y through the two-argument Vector3 constructor.
        /// </summary>
        protected static Vector3[] ToVector(PointF[] points)
        {
            List<Vector3> l = new List<Vector3>();
            foreach (PointF p in points)
                l.Add(new Vector3(p.X, p.Y));
            return l.ToArray();
        }

        /// <summary>
        /// Measures this node's own bounds together with its children's, then fits a transparent,
        /// non-pickable rectangle over that area. Hiding removes the rectangle and forgets it, so
        /// the next show creates a fresh one.
        /// </summary>
        private void ShowBoundsBox(bool show)
        {
            if (show)
            {
                // The axes and an earlier box are removed while the union of child bounds is
                // measured, so they do not widen the box. The axes are re-added afterwards, which
                // puts them at the end of the child list.
                if (m_OriginAxes != null)
                    RemoveChild(m_OriginAxes);
                if (m_LocalAxes != null)
                    RemoveChild(m_LocalAxes);
                if (m_Bounds != null)
                    RemoveChild(m_Bounds);

                // If the children's union is empty, the node's own bounds are used alone. If the
                // union is set and the node's bounds are not empty, the two rectangles are joined.
                RectangleF uob = m_WrappedNode.UnionOfChildrenBounds;
                //check if union bounds are set
                if (uob != RectangleF.Empty)
                {
                    if (m_WrappedNode.Bounds != Rectangle.Empty)
                        uob = RectangleF.Union(uob, m_WrappedNode.Bounds);
                }
                else
                    uob = m_WrappedNode.Bounds;

                if (m_OriginAxes != null)
                    AddChild(m_OriginAxes);
                if (m_LocalAxes != null)
                    AddChild(m_LocalAxes);

                // The bounds rectangle is created once and inserted at index 0, so it draws behind
                // all other children. Later calls put it back there, resized and recentred.
                if (m_Bounds == null)
                    m_Bounds = new GRectangle();
                AddChild(0, m_Bounds);
                // The centre is given in Local coordinates because the union rectangle is measured
                // in this node's local frame, in graphic units.
                m_Bounds.SetCenter(GraphicToInputUnit(new Vector3(PUtil.CenterOfRectangle(uob))), GCoordinateSystem.Local);
                m_Bounds.SetDimensions(GraphicToInputUnit(uob.Width), GraphicToInputUnit(uob.Height));
                m_Bounds.Transparent = true;
                m_Bounds.Pickable = false;
                m_Bounds.ReDraw();
            }
            if (!show && m_Bounds != null)
            {
                RemoveChild(m_Bounds);
                m_Bounds = null;
            }
        }

        /// <summary>
        /// Empty hook for subclasses; no member of this class calls it.
        /// </summary>
        protected virtual void Reset() { }

        protected void OffSetFromOrigin(double dx, double dy)
        {
            // Finds where local (0,0) currently sits in the parent frame and offsets by the
            // difference, so local (0,0) ends at (dx,dy). If it currently sits at (3,4),
            // OffSetFromOrigin(10,10) offsets by (7,6).
            PointF origin = WrappedNode.LocalToParent(new PointF(0, 0));
            OffsetBy(dx - origin.X, dy - origin.Y);
        }

        protected void CenterOnPoint(double x, double y)
        {
            // Values are passed straight to the node as graphic units, with no unit conversion.
            m_WrappedNode.CenterFullBoundsOnPoint((float)x, (float)y);
        }

        protected PointF FullBoundsCenter()
        {
            return PUtil.CenterOfRectangle(m_WrappedNode.FullBounds);
        }

        protected PointF BoundsCenter()
        {
            return PUtil.CenterOfRectangle(m_WrappedNode.Bounds);
        }

        protected void OffsetCenterBy(double dx, double dy)
        {
            RectangleF bounds = WrappedNode.FullBounds;
            // Offsets by (dx,dy) less half the full-bounds size. With full bounds 20 by 10,
            // OffsetCenterBy(0,0) moves the node by (-10,-5).
            OffsetBy(dx - bounds.Width / 2, dy - bounds.Height / 2);
        }

        protected void OffSetCenterFromOrigin(double dx, double dy)
        {
            RectangleF bounds = WrappedNode.FullBounds;
            // Places local (0,0) at (dx,dy) less half the full-bounds size in the parent frame,
            // through OffSetFromOrigin.
            OffSetFromOrigin(dx - bounds.Width / 2, dy - bounds.Height / 2);
        }

        internal double GraphicToReal(double value)
        {
            // Divides by the scale factor, so with a factor of 4, 20 graphic units become 5. A
            // factor of 0 gives infinity or NaN from double division.
            return value / m_RealToGraphicUnitScale;
        }

        internal Vector3 GraphicToReal(Vector3 p)
        {
            return p / m_RealToGraphicUnitScale;
        }

        internal Vector3[] GraphicToReal(Vector3[] list)
        {
            // Builds a new array; the input array is not modified.
            List<Vector3> l = new List<Vector3>();
            foreach (Vector3 p in list)
                l.Add(p / m_RealToGraphicUnitScale);
            return l.ToArray();
        }

        #region Geometric Transformations

        // geometric
        internal Vector3 GlobalToLocal(double x, double y)
        {
            // Coordinates are narrowed to float for the node's transform, so all of these frame
            // conversions carry float precision.
            return new Vector3(WrappedNode.GlobalToLocal(new PointF((float)x, (float)y)));
        }

        internal Vector3 GlobalToLocal(Vector3 v)
        {
            return GlobalToLocal(v.X, v.Y);
        }

        internal Vector3 LocalToGlobal(double x, double y)
        {
            return new Vector3(WrappedNode.LocalToGlobal(new PointF((float)x, (float)y)));
        }

        internal Vector3 LocalToGlobal(Vector3 v)
        {
            return LocalToGlobal(v.X, v.Y);
        }

        internal Vector3 LocalToParentLocal(double x, double y)
        {
            return new Vector3(WrappedNode.LocalToParent(new PointF((float)x, (float)y)));
        }

        internal Vector3 LocalToParentLocal(Vector3 v)
        {
            return LocalToParentLocal(v.X, v.Y);
        }

        internal Vector3 ParentLocalToLocal(double x, double y)
        {
            return new Vector3(WrappedNode.ParentToLocal(new PointF((float)x, (float)y)));
        }

        internal Vector3 ParentLocalToLocal(Vector3 v)
        {
            return ParentLocalToLocal(v.X, v.Y);
        }

        internal Vector3 ParentLocalToGlobal(double x, double y)
        {
            // Goes through this node's local frame: first parent to local, then local to global.
            PointF v = WrappedNode.ParentToLocal(new PointF((float)x, (float)y));
            return LocalToGlobal(v.X, v.Y);
        }

        internal Vector3 ParentLocalToGlobal(Vector3 v)
        {
            return ParentLocalToGlobal(v.X, v.Y);
        }

        internal Vector3 GlobalToParentLocal(double x, double y)
        {
            // Goes through this node's local frame: first global to local, then local to parent.
            PointF v = WrappedNode.GlobalToLocal(new PointF((float)x, (float)y));
            return LocalToParentLocal(v.X, v.Y);
        }

        internal Vector3 GlobalToParentLocal(Vector3 v)
        {
            return GlobalToParentLocal(v.X, v.Y);
        }

        // coordinate system
        internal Vector3 ToGlobal(Vector3 v, GCoordinateSystem coorSys)
        {
            // Origin and ParentOrigin inputs are first turned into Local or ParentLocal by adding
            // the matching origin point. With Origin (10,0), the Origin point (5,5) becomes local
            // (15,5) before it is mapped to Global. An unknown system throws
            // NotSupportedException.
            if (coorSys == GCoordinateSystem.Global)
                return v;
            else if (coorSys == GCoordinateSystem.Local)
                return LocalToGlobal(v);
            else if (coorSys == GCoordinateSystem.ParentLocal)
                return ParentLocalToGlobal(v);
            else if (coorSys == GCoordinateSystem.ParentOrigin)
                return ParentLocalToGlobal(v + ParentOrigin);
            else if (coorSys == GCoordinateSystem.Origin)
                return LocalToGlobal(v + Origin);
            else
                throw new NotSupportedException();
        }

        internal Vector3 ToGlobal(double x, double y, GCoordinateSystem coorSys)
        {
            return ToGlobal(new Vector3(x, y), coorSys);
        }

        internal Vector3[] ToGlobal(Vector3[] list, GCoordinateSystem coorSys)
        {
            List<Vector3> l = new List<Vector3>();
            foreach (Vector3 v in list)
                l.Add(ToGlobal(v, coorSys));
            return l.ToArray();
        }

        internal Vector3 ToOrigin(Vector3 v, GCoordinateSystem coorSys)
        {
            // Each branch reaches Local first and then subtracts Origin, because Origin
            // coordinates are Local coordinates shifted by that point.
            if (coorSys == GCoordinateSystem.Origin)
                return v;
            else if (coorSys == GCoordinateSystem.Global)
                return GlobalToLocal(v) - Origin;
            else if (coorSys == GCoordinateSystem.ParentLocal)
                return ParentLocalToLocal(v) - Origin;
            else if (coorSys == GCoordinateSystem.ParentOrigin)
                return ParentLocalToLocal(v + ParentOrigin) - Origin;
            else if (coorSys == GCoordinateSystem.Local)
                return v - Origin;
            else
                throw new NotSupportedException();
        }

        internal Vector3 ToOrigin(double x, double y, GCoordinateSystem coorSys)
        {
            return ToOrigin(new Vector3(x, y), coorSys);
        }

        internal Vector3[] ToOrigin(Vector3[] list, GCoordinateSystem coorSys)
        {
            List<Vector3> l = new List<Vector3>();
            foreach (Vector3 v in list)
                l.Add(ToOrigin(v, coorSys));
            return l.ToArray();
        }

        internal Vector3 ToLocal(Vector3 v, GCoordinateSystem coorSys)
        {
            // Inverse of ToOrigin: an Origin input gets the origin point added back, and the other
            // systems map directly to Local.
            if (coorSys == GCoordinateSystem.Local)
                return v;
            else if (coorSys == GCoordinateSystem.Global)
                return GlobalToLocal(v);
            else if (coorSys == GCoordinateSystem.ParentLocal)
                return ParentLocalToLocal(v);
            else if (coorSys == GCoordinateSystem.ParentOrigin)
                return ParentLocalToLocal(v + ParentOrigin);
            else if (coorSys == GCoordinateSystem.Origin)
                return v + Origin;
            else
                throw new NotSupportedException();
        }

        internal Vector3 ToLocal(double x, double y, GCoordinateSystem coorSys)
        {
            return ToLocal(new Vector3(x, y), coorSys);
        }

        internal Vector3[] ToLocal(Vector3[] list, GCoordinateSystem coorSys)
        {
            List<Vector3> l = new List<Vector3>();
            foreach (Vector3 v in list)
                l.Add(ToLocal(v, coorSys));
            return l.ToArray();
        }

        internal Vector3 ToParentLocal(Vector3 v, GCoordinateSystem coorSys)
        {
            // A ParentOrigin input adds the parent element's origin, which is (0,0) when the
            // parent node carries no element.
            if (coorSys == GCoordinateSystem.ParentLocal)
                return v;
            else if (coorSys == GCoordinateSystem.ParentOrigin)
                return v + ParentOrigin;
            else if (coorSys == GCoordinateSystem.Global)
                return GlobalToParentLocal(v);
            else if (coorSys == GCoordinateSystem.Local)
                return LocalToParentLocal(v);
            else if (coorSys == GCoordinateSystem.Origin)
                return LocalToParentLocal(v + Origin);
            else
                throw new NotSupportedException();
        }

        internal Vector3 ToParentLocal(double x, double y, GCoordinateSystem coorSys)
        {
            return ToParentLocal(new Vector3(x, y), coorSys);
        }

        internal Vector3[] ToParentLocal(Vector3[] list, GCoordinateSystem coorSys)
        {
            List<Vector3> l = new List<Vector3>();
            foreach (Vector3 v in list)
                l.Add(ToParentLocal(v, coorSys));
            return l.ToArray();
        }

        internal Vector3 ToParentOrigin(Vector3 v, GCoordinateSystem coorSys)
        {
            // Every branch first reaches ParentLocal and then subtracts ParentOrigin.
            if (coorSys == GCoordinateSystem.ParentOrigin)
                return v;
            else if (coorSys == GCoordinateSystem.ParentLocal)
                return v - ParentOrigin;
            else if (coorSys == GCoordinateSystem.Global)
                return GlobalToParentLocal(v) - ParentOrigin;
            else if (coorSys == GCoordinateSystem.Local)
                return LocalToParentLocal(v) - ParentOrigin;
            else if (coorSys == GCoordinateSystem.Origin)
                return LocalToParentLocal(v + Origin) - ParentOrigin;
            else
                throw new NotSupportedException();
        }

        internal Vector3 ToParentOrigin(double x, double y, GCoordinateSystem coorSys)
        {
            return ToParentOrigin(new Vector3(x, y), coorSys);
        }

        internal Vector3[] ToParentOrigin(Vector3[] list, GCoordinateSystem coorSys)
        {
            List<Vector3> l = new List<Vector3>();
            foreach (Vector3 v in list)
                l.Add(ToParentOrigin(v, coorSys));
            return l.ToArray();
        }

        internal Vector3 SysToSys(double x, double y, GCoordinateSystem from, GCoordinateSystem to)
        {
            // Dispatches on the target system, and the chosen To* method then dispatches on the
            // source. Every pair of the five systems is covered, and equal source and target
            // return the same coordinates.
            if (to == GCoordinateSystem.Global)
                return ToGlobal(x, y, from);
            if (to == GCoordinateSystem.ParentLocal)
                return ToParentLocal(x, y, from);
            if (to == GCoordinateSystem.ParentOrigin)
                return ToParentOrigin(x, y, from);
            if (to == GCoordinateSystem.Local)
                return ToLocal(x, y, from);
            if (to == GCoordinateSystem.Origin)
                return ToOrigin(x, y, from);
            throw new System.NotSupportedException();
        }

        internal Vector3 SysToSys(Vector3 v, GCoordinateSystem from, GCoordinateSystem to)
        {
            return SysToSys(v.X, v.Y, from, to);
        }

        internal Vector3[] SysToSys(Vector3[] points, GCoordinateSystem from, GCoordinateSystem to)
        {
            // The array form applies the same dispatch to each point and returns a new array.
            if (to == GCoordinateSystem.Global)
                return ToGlobal(points, from);
            if (to == GCoordinateSystem.ParentLocal)
                return ToParentLocal(points, from);
            if (to == GCoordinateSystem.ParentOrigin)
                return ToParentOrigin(points, from);
            if (to == GCoordinateSystem.Local)
                return ToLocal(points, from);
            if (to == GCoordinateSystem.Origin)
                return ToOrigin(points, from);
            throw new System.NotSupportedException();
        }             

        #endregion
        #region Properties

        public string Tooltip
        {
            get { return m_Tooltip; }
            set { m_Tooltip = value; }
        }

        public Brush TooltipBrush
        {
            get { return m_TooltipBrush; }
            set { m_TooltipBrush = value; }
        }

        public Point TooltipOffset
        {
            get { return m_TooltipOffset; }
            set { m_TooltipOffset = value; }
        }

        public object Tag
        {
            get { return m_Tag; }
            set { m_Tag = value; }
        }

        public GElementBase[] Children 
        { 
            // Returns a copy, so changing the returned array does not change this element's
            // children.
            get { return m_Children.ToArray(); } 
        }

        public virtual ContextMenuStrip ElementContextMenu
        {
            get { return m_ContextMenu; }
            set { m_ContextMenu = value; }
        }

        public void ShowOriginAxes(bool show)
        {
            ShowOriginAxes(show, "O", "X", Color.Orange, "Y", Color.Orange);
        }

        /// <summary>
        /// The axes are placed at the stored origin, converted to the input unit, in their
        /// ParentLocal frame. Because the axes are a child of this element, that frame is this
        /// element's Local frame.
        /// </summary>
        public void ShowOriginAxes(bool show, string originText, string xAxisTitle, Color xAxisColor, string yAxisTitle, Color yAxisColor)
        {
            if (show)
            {
                // Each call with show true replaces an earlier axes object with a new one, so only
                // one is shown and hiding removes it.
                if (m_OriginAxes != null)
                    RemoveChild(m_OriginAxes);
                m_OriginAxes = new GAxes();

                AddChild(m_OriginAxes);
                Vector3 location = GraphicToInputUnit(new Vector3(m_Origin.X, m_Origin.Y));
                m_OriginAxes.SetAxesLocation(location.X, location.Y, GCoordinateSystem.ParentLocal);
                m_OriginAxes.Pickable = false;
                m_OriginAxes.OriginText = originText;
                m_OriginAxes.XAxisText = xAxisTitle;
                m_OriginAxes.YAxisText = yAxisTitle;
                m_OriginAxes.XAxisColor = xAxisColor;
                m_OriginAxes.YAxisColor = yAxisColor;
                m_OriginAxes.ReDraw();
            }
            if (!show && m_OriginAxes != null)
            {
                RemoveChild(m_OriginAxes);
                m_OriginAxes = null;
            }
        }

        public void ShowLocalAxes(bool show)
        {
            ShowLocalAxes(show, "L", "X", Color.Lavender, "Y", Color.Lavender);
        }

        /// <summary>
        /// The local axes are placed at this element's local (0,0), in the axes' ParentLocal frame,
        /// which is this element's Local frame.
        /// </summary>
        public void ShowLocalAxes(bool show, string originText, string xAxisTitle, Color xAxisColor, string yAxisTitle, Color yAxisColor)
        {
            if (show)
            {
                // As with the origin axes, repeated show calls replace the earlier axes child.
                if (m_LocalAxes != null)
                    RemoveChild(m_LocalAxes);
                m_LocalAxes = new GAxes();
                AddChild(m_LocalAxes);

                Vector3 location = GraphicToInputUnit(new Vector3(0, 0));
                m_LocalAxes.SetAxesLocation(location.X, location.Y, GCoordinateSystem.ParentLocal);
                m_LocalAxes.Pickable = false;
                m_LocalAxes.OriginText = originText;
                m_LocalAxes.XAxisText = xAxisTitle;
                m_LocalAxes.YAxisText = yAxisTitle;
                m_LocalAxes.XAxisColor = xAxisColor;
                m_LocalAxes.YAxisColor = yAxisColor;
                m_LocalAxes.ReDraw();
            }
            if (!show && m_LocalAxes != null)
            {
                RemoveChild(m_LocalAxes);
                m_LocalAxes = null;
            }
        }

        public bool IsOriginAxesVisible { get { return m_OriginAxes != null;} }

        public bool IsLocalAxesVisible { get { return m_LocalAxes != null; } }

        /// <summary>
        /// Every assignment of true rebuilds the box, so assigning true again after children change
        /// refits it.
        /// </summary>
        public bool ShowBounds 
        {
            get { return m_ShowBounds; }
            set
            {
                m_ShowBounds = value;
                ShowBoundsBox(m_ShowBounds);
            }
        }

        public double GraphicToInputUnit(double value)
        {
            // Graphic returns the value as is, Real divides by RealToGraphicUnitScale, and any
            // other unit throws NotSupportedException.
            if (m_UsedUnit == GDrawingCanvas.GUsedUnit.Graphic)
                return value;
            else if (m_UsedUnit == GDrawingCanvas.GUsedUnit.Real)
                return GraphicToReal(value);
            else
                throw new NotSupportedException();
        }

        public Vector3 GraphicToInputUnit(Vector3 v)
        {
            if (m_UsedUnit == GDrawingCanvas.GUsedUnit.Graphic)
                return v;
            else if (m_UsedUnit == GDrawingCanvas.GUsedUnit.Real)
                return GraphicToReal(v);
            else
                throw new NotSupportedException();
        }

        public Vector3[] GraphicToInputUnit(Vector3[] list)
        {
            // For Graphic the same array instance is returned, not a copy.
            if (m_UsedUnit == GDrawingCanvas.GUsedUnit.Graphic)
                return list;
            else if (m_UsedUnit == GDrawingCanvas.GUsedUnit.Real)
                return GraphicToReal(list);
            else
                throw new NotSupportedException();
        }

        internal double InputUnitToGraphic(double value)
        {
            // Unlike GraphicToInputUnit, this has no throwing branch: every unit other than
            // Graphic is multiplied by the scale factor.
            if (m_UsedUnit == GDrawingCanvas.GUsedUnit.Graphic)
                return value;
            else
                return value * m_RealToGraphicUnitScale;
        }

        internal Vector3 InputUnitToGraphic(Vector3 p)
        {
            if (m_UsedUnit == GDrawingCanvas.GUsedUnit.Graphic)
                return p;
            return p * m_RealToGraphicUnitScale;
        }

        public Vector3[] InputUnitToGraphic(Vector3[] list)
        {
            // For Graphic the input array itself is returned; otherwise a new array of scaled
            // points is built.
            if (m_UsedUnit == GDrawingCanvas.GUsedUnit.Graphic)
                return list;
            else
            {
                List<Vector3> l = new List<Vector3>();
                foreach (Vector3 p in list)
                    l.Add(p * m_RealToGraphicUnitScale);
                return l.ToArray();
            }
        }
        #endregion

        #region Layering

        public virtual void MoveToBack()
        {
            // Changes only the drawing order within the parent node; the order of m_Children is
            // not updated.
            m_WrappedNode.MoveToBack();
        }

        public virtual void MoveToFront()
        {
            m_WrappedNode.MoveToFront();
        }

        public virtual void MoveInBackOf(GElementBase sibling)
        {
            // The sibling's wrapped node is used as the reference, so the sibling must have one.
            m_WrappedNode.MoveInBackOf(sibling.m_WrappedNode);
        }

        public virtual void MoveInFrontOf(GElementBase sibling)
        {
            m_WrappedNode.MoveInFrontOf(sibling.m_WrappedNode);
        }

        #endregion

        /// <summary>
        /// Empty hook that subclasses override to rebuild their drawing. It is called after changes
        /// to the origin, size, text scale or unit.
        /// </summary>
        protected virtual void ReDraw() { }

        /// <summary>
        /// Graphic units in the Local frame; the setter redraws.
        /// </summary>
        internal Vector3 Origin
        {
            get { return m_Origin; }
            set
            {
                m_Origin = value;
                ReDraw();
            }
        }

        internal Vector3 ParentOrigin
        {
            // Reads the origin of the element tagged on the parent node. A missing parent, or a
            // parent whose tag is not an element, gives (0,0).
            get
            {
                object tag = null;
                if (m_WrappedNode.Parent != null)
                    tag = m_WrappedNode.Parent.Tag;
                if (tag is GElementBase)
                    return (tag as GElementBase).Origin;
                else
                    return new Vector3(.0, .0);
            }
        }

        public void SetOrigin(Vector3 point, GCoordinateSystem coorSys)
        {
            SetOrigin(point.X, point.Y, coorSys);
        }

        public void SetOrigin(double x, double y, GCoordinateSystem coorSys)
        {
            // The origin is cleared first so that ToOrigin subtracts nothing and yields the
            // point's own local position. With the origin at (5,5), SetOrigin(10,0, Local) stores
            // (10,0); without the reset it would store (5,-5). For the Origin system the converted
            // point is stored unchanged.
            Origin = new Vector3(.0, .0);            
            Vector3 p = InputUnitToGraphic(new Vector3(x, y));
            Origin = ToOrigin(p, coorSys);
            ReDraw(); 
        }

        public void RotateBy(double theta, double x, double y, GCoordinateSystem coorSys)
        {
            // The pivot is converted to graphic units and then to ParentLocal before the node
            // rotation; theta is passed through unchanged.
            Vector3 point = InputUnitToGraphic(new Vector3(x, y));
            point = ToParentLocal(point, coorSys);
            RotateBy(theta, point.X, point.Y);
        }

        public void SetRotation(double theta, GCoordinateSystem coorSys)
        {
            // Only ParentLocal, ParentOrigin and Global are handled; Local and Origin leave the
            // rotation unchanged and raise no error.
            if (coorSys == GCoordinateSystem.ParentLocal || coorSys == GCoordinateSystem.ParentOrigin)
                WrappedNode.Rotation = (float)theta;
            if (coorSys == GCoordinateSystem.Global)
                WrappedNode.GlobalRotation = (float)theta;
        }

        public double GetRotation(GCoordinateSystem coorSys)
        {
            if (coorSys == GCoordinateSystem.ParentLocal || coorSys == GCoordinateSystem.ParentOrigin)
                return WrappedNode.Rotation;
            if (coorSys == GCoordinateSystem.Global)
                return WrappedNode.GlobalRotation;
            // Local and Origin fall through to this 0.
            return 0;
        }

        public RectangleF GetFullBounds(GCoordinateSystem coorSys)
        {
            // FullBounds is measured in the parent's frame, so its corners are converted from
            // ParentLocal. GetBounds below converts from Local instead. All four corners are
            // mapped, and the result is the rectangle around them.
            RectangleF r = FullBounds;
            Vector3[] c = { new Vector3(r.Left, r.Top), new Vector3(r.Right, r.Top), new Vector3(r.Left, r.Bottom), new Vector3(r.Right, r.Bottom) };
            c = GraphicToInputUnit(SysToSys(c, GCoordinateSystem.ParentLocal, coorSys));
            // Takes the bounding box of the four mapped corners. When the target frame is rotated
            // 90 degrees from the source, a 20 by 10 rectangle gives a 10 by 20 result.
            return RectangleF.FromLTRB((float)c.Min(p => p.X), (float)c.Min(p => p.Y), (float)c.Max(p => p.X), (float)c.Max(p => p.Y));
        }

        public RectangleF GetBounds(GCoordinateSystem coorSys)
        {
            RectangleF r = Bounds;
            Vector3[] c = { new Vector3(r.Left, r.Top), new Vector3(r.Right, r.Top), new Vector3(r.Left, r.Bottom), new Vector3(r.Right, r.Bottom) };
            c = GraphicToInputUnit(SysToSys(c, GCoordinateSystem.Local, coorSys));
            return RectangleF.FromLTRB((float)c.Min(p => p.X), (float)c.Min(p => p.Y), (float)c.Max(p => p.X), (float)c.Max(p => p.Y));
        }

        public void OffsetTo(double x, double y, GCoordinateSystem coorSys)
        {
            ///// clear absolute offset
            Vector3 v = InputUnitToGraphic(new Vector3(x, y));
            x = v.X;
            y = v.Y;
            // The offset is cleared first, so the origin position measured below does not depend
            // on where the node was, and the move is absolute rather than relative.
            OffsetX = 0;
            OffsetY = 0;
            v = ToParentLocal(x, y, coorSys);
            Vector3 p = ToParentLocal(m_Origin, GCoordinateSystem.Local);
            // With graphic units, an identity transform and origin (10,0), OffsetTo(50,30,
            // ParentLocal) finds the origin at parent (10,0) and offsets by (40,30), leaving the
            // origin at (50,30). The difference is turned back into input units because the
            // OffsetBy overload called next converts its arguments to graphic again.
            Vector3 d = v - p;
            //// convert to input unit
            d = GraphicToInputUnit(d);
            ///// apply offset
            OffsetBy(d.X, d.Y, GCoordinateSystem.ParentLocal);
        }

        public void OffsetTo(Vector3 v, GCoordinateSystem coorSys)
        {
            OffsetTo(v.X, v.Y, coorSys);
        }

        public void OffsetBy(double dx, double dy, GCoordinateSystem coorSys)
        {
            dx = InputUnitToGraphic(dx);
            dy = InputUnitToGraphic(dy);
            // Both (0,0) and (dx,dy) are mapped into ParentLocal and subtracted, so the result is
            // a displacement. Origin shifts cancel, while the source frame's rotation and scale
            // still apply: in Local with a node scale of 2, (5,0) becomes a parent offset of
            // (10,0).
            Vector3 oldP = ToParentLocal(.0, .0, coorSys);
            Vector3 newP = ToParentLocal(dx, dy, coorSys);
            Vector3 offset = newP - oldP;
            OffsetBy(offset.X, offset.Y);
        }

        public void TranslateBy(double dx, double dy, GCoordinateSystem coorSys)
        {
            dx = InputUnitToGraphic(dx);
            dy = InputUnitToGraphic(dy);
            // Same differencing as OffsetBy, but the displacement is expressed in the Local frame
            // and then handed to the node's TranslateBy.
            Vector3 oldP = ToLocal(.0, .0, coorSys);
            Vector3 newP = ToLocal(dx, dy, coorSys);
            Vector3 offset = newP - oldP;
            TranslateBy(offset.X, offset.Y);
        }

        public Vector3 GetOffset(GCoordinateSystem coorSys)
        {
            // The node offset is treated as a point in ParentLocal and converted to the requested
            // system and unit.
            Vector3 offset = new Vector3(Offset);
            return GraphicToInputUnit(SysToSys(offset, GCoordinateSystem.ParentLocal, coorSys));
        }

        public void ScaleBy(double scale)
        {
            // Scales the node without adjusting the offset or the origin; ScaleInPlaceBy keeps the
            // origin in place instead.
            m_WrappedNode.ScaleBy((float)scale);
        }

        public void ScaleInPlaceBy(double scale)
        {
            // The offset is saved and cleared, the origin's global position is captured, the node
            // is scaled, the origin is recomputed at that global point, and the offset is
            // restored. With no rotation, an identity parent, scale 1 and origin (10,0),
            // ScaleInPlaceBy(2) moves the origin to local (5,0) so it stays at global (10,0).
            double offsetX = OffsetX;
            double offsetY = OffsetY;
            OffsetX = 0;
            OffsetY = 0;

            Vector3 globalOrigin = ToGlobal(m_Origin, GCoordinateSystem.Local);  // in global coordinate system
            m_WrappedNode.ScaleBy((float)scale);
            Origin = ToLocal(globalOrigin, GCoordinateSystem.Global);

            OffsetX = (float)offsetX;
            OffsetY = (float)offsetY;
        }

        public void ScaleInPlace(double scale)
        {
            // Same steps as ScaleInPlaceBy, but the node's scale is set to an absolute value
            // instead of being multiplied.
            double offsetX = OffsetX;
            double offsetY = OffsetY;
            OffsetX = 0;
            OffsetY = 0;

            Vector3 globalOrigin = ToGlobal(m_Origin, GCoordinateSystem.Local);  // in global coordinate system
            m_WrappedNode.Scale = (float)scale;
            Origin = ToLocal(globalOrigin, GCoordinateSystem.Global);

            OffsetX = (float)offsetX;
            OffsetY = (float)offsetY;
        }

        public void ScaleBy(double scale, double x, double y, GCoordinateSystem coorSys)
        {
            // The pivot is converted to graphic units and then to ParentLocal before it is passed
            // to the node's ScaleBy.
            Vector3 v = InputUnitToGraphic(new Vector3(x, y));
            x = v.X;
            y = v.Y;
            v = ToParentLocal(x, y, coorSys);
            m_WrappedNode.ScaleBy((float)scale, (float)v.X, (float)v.Y);
        }

        public void RotateInPlaceBy(double theta)
        {
            // Rotation counterpart of ScaleInPlaceBy: the offset is cleared during the rotation,
            // and the origin is recomputed so it keeps its global position.
            double offsetX = OffsetX;
            double offsetY = OffsetY;
            OffsetX = 0;
            OffsetY = 0;

            Vector3 globalOrigin = ToGlobal(m_Origin, GCoordinateSystem.Local);  // in global coordinate system
            m_WrappedNode.RotateBy((float)theta);
            Origin = ToLocal(globalOrigin, GCoordinateSystem.Global);

            OffsetX = (float)offsetX;
            OffsetY = (float)offsetY;
        }

        /// <summary>
        /// Each Convert method takes and returns input units. The value is turned into graphic
        /// units, mapped by the internal method of the same name, and turned back.
        /// </summary>
        public Vector3 ConvertGlobalToLocal(double x, double y)
        {
            x = InputUnitToGraphic(x);
            y = InputUnitToGraphic(y);
            return GraphicToInputUnit(GlobalToLocal(x, y));
        }
        public Vector3 ConvertGlobalToLocal(Vector3 v)
        {
            v = InputUnitToGraphic(v);
            return GraphicToInputUnit(GlobalToLocal(v.X, v.Y));
        }

        public Vector3 ConvertLocalToGlobal(double x, double y)
        {
            x = InputUnitToGraphic(x);
            y = InputUnitToGraphic(y);
            return GraphicToInputUnit(LocalToGlobal(x, y));
        }
        public Vector3 ConvertLocalToGlobal(Vector3 v)
        {
            v = InputUnitToGraphic(v);
            return GraphicToInputUnit(LocalToGlobal(v.X, v.Y));
        }

        public Vector3 ConvertLocalToParentLocal(double x, double y)
        {
            x = InputUnitToGraphic(x);
            y = InputUnitToGraphic(y);
            return GraphicToInputUnit(LocalToParentLocal(x, y));
        }
        public Vector3 ConvertLocalToParentLocal(Vector3 v)
        {
            v = InputUnitToGraphic(v);
            return GraphicToInputUnit(LocalToParentLocal(v.X, v.Y));
        }

        public Vector3 ConvertParentLocalToLocal(double x, double y)
        {
            x = InputUnitToGraphic(x);
            y = InputUnitToGraphic(y);
            return GraphicToInputUnit(ParentLocalToLocal(x, y));
        }
        public Vector3 ConvertParentLocalToLocal(Vector3 v)
        {
            v = InputUnitToGraphic(v);
            return GraphicToInputUnit(ParentLocalToLocal(v.X, v.Y));
        }

        public Vector3 ConvertParentLocalToGlobal(double x, double y)
        {
            x = InputUnitToGraphic(x);
            y = InputUnitToGraphic(y);
            return GraphicToInputUnit(ParentLocalToGlobal(x, y));
        }
        public Vector3 ConvertParentLocalToGlobal(Vector3 v)
        {
            v = InputUnitToGraphic(v);
            return GraphicToInputUnit(ParentLocalToGlobal(v.X, v.Y));
        }

        public Vector3 ConvertGlobalToParentLocal(double x, double y)
        {
            x = InputUnitToGraphic(x);
            y = InputUnitToGraphic(y);
            return GraphicToInputUnit(GlobalToParentLocal(x, y));
        }
        public Vector3 ConvertGlobalToParentLocal(Vector3 v)
        {
            v = InputUnitToGraphic(v);
            return GraphicToInputUnit(GlobalToParentLocal(v.X, v.Y));
        }

        public Vector3 ConvertToGlobal(Vector3 v, GCoordinateSystem coorSys)
        {
            v = InputUnitToGraphic(v);
            return GraphicToInputUnit(ToGlobal(v, coorSys));
        }
        public Vector3 ConvertToGlobal(double x, double y, GCoordinateSystem coorSys)
        {
            x = InputUnitToGraphic(x);
            y = InputUnitToGraphic(y);
            return GraphicToInputUnit(ToGlobal(new Vector3(x, y), coorSys));
        }
        /// <summary>
        /// The array forms apply the same unit round trip to each point and return a new array.
        /// </summary>
        public Vector3[] ConvertToGlobal(Vector3[] list, GCoordinateSystem coorSys)
        {
            List<Vector3> l = new List<Vector3>();
            foreach (Vector3 v in list)
                l.Add(GraphicToInputUnit(ToGlobal(InputUnitToGraphic(v), coorSys)));
            return l.ToArray();
        }

        public Vector3 ConvertToOrigin(Vector3 v, GCoordinateSystem coorSys)
        {
            v = InputUnitToGraphic(v);
            return GraphicToInputUnit(ToOrigin(v, coorSys));
        }
        public Vector3 ConvertToOrigin(double x, double y, GCoordinateSystem coorSys)
        {
            x = InputUnitToGraphic(x);
            y = InputUnitToGraphic(y);            
            return GraphicToInputUnit(ToOrigin(new Vector3(x, y), coorSys));
        }
        public Vector3[] ConvertToOrigin(Vector3[] list, GCoordinateSystem coorSys)
        {
            List<Vector3> l = new List<Vector3>();
            foreach (Vector3 v in list)
                l.Add(GraphicToInputUnit(ToOrigin(InputUnitToGraphic(v), coorSys)));
            return l.ToArray();
        }

        public Vector3 ConvertToLocal(Vector3 v, GCoordinateSystem coorSys)
        {
            v = InputUnitToGraphic(v);
            return GraphicToInputUnit(ToLocal(v, coorSys));
        }
        public Vector3 ConvertToLocal(double x, double y, GCoordinateSystem coorSys)
        {
            x = InputUnitToGraphic(x);
            y = InputUnitToGraphic(y);
            return GraphicToInputUnit(ToLocal(new Vector3(x, y), coorSys));
        }
        public Vector3[] ConvertToLocal(Vector3[] list, GCoordinateSystem coorSys)
        {
            List<Vector3> l = new List<Vector3>();
            foreach (Vector3 v in list)
                l.Add(GraphicToInputUnit(ToLocal(InputUnitToGraphic(v), coorSys)));
            return l.ToArray();
        }

        public Vector3 ConvertToParentLocal(Vector3 v, GCoordinateSystem coorSys)
        {
            v = InputUnitToGraphic(v);
            return GraphicToInputUnit(ToParentLocal(v, coorSys));
        }
        public Vector3 ConvertToParentLocal(double x, double y, GCoordinateSystem coorSys)
        {
            x = InputUnitToGraphic(x);
            y = InputUnitToGraphic(y);
            return GraphicToInputUnit(ToParentLocal(new Vector3(x, y), coorSys));
        }
        public Vector3[] ConvertToParentLocal(Vector3[] list, GCoordinateSystem coorSys)
        {
            List<Vector3> l = new List<Vector3>();
            foreach (Vector3 v in list)
                l.Add(GraphicToInputUnit(ToParentLocal(InputUnitToGraphic(v), coorSys)));
            return l.ToArray();
        }

        public Vector3 ConvertToParentOrigin(Vector3 v, GCoordinateSystem coorSys)
        {
            v = InputUnitToGraphic(v);
            return GraphicToInputUnit(ToParentOrigin(v, coorSys));
        }
        public Vector3 ConvertToParentOrigin(double x, double y, GCoordinateSystem coorSys)
        {
            x = InputUnitToGraphic(x);
            y = InputUnitToGraphic(y);
            return GraphicToInputUnit(ToParentOrigin(new Vector3(x, y), coorSys));
        }
        public Vector3[] ConvertToParentOrigin(Vector3[] list, GCoordinateSystem coorSys)
        {
            List<Vector3> l = new List<Vector3>();
            foreach (Vector3 v in list)
                l.Add(GraphicToInputUnit(ToParentOrigin(InputUnitToGraphic(v), coorSys)));
            return l.ToArray();
        }
        
        public Vector3 ConvertSysToSys(double x, double y, GCoordinateSystem from, GCoordinateSystem to)
        {
            x = InputUnitToGraphic(x);
            y = InputUnitToGraphic(y);
            return GraphicToInputUnit(SysToSys(x, y, from, to));
        }
        public Vector3 ConvertSysToSys(Vector3 v, GCoordinateSystem from, GCoordinateSystem to)
        {
            v = InputUnitToGraphic(v);
            return GraphicToInputUnit(SysToSys(v.X, v.Y, from, to));
        }
        public Vector3[] ConvertSysToSys(Vector3[] points, GCoordinateSystem from, GCoordinateSystem to)
        {
            // Dispatches to the matching ConvertTo* array method, which does the unit round trip
            // for each point; an unknown target throws NotSupportedException.
            if (to == GCoordinateSystem.Global)
                return ConvertToGlobal(points, from);
            if (to == GCoordinateSystem.ParentLocal)
                return ConvertToParentLocal(points, from);
            if (to == GCoordinateSystem.ParentOrigin)
                return ConvertToParentOrigin(points, from);
            if (to == GCoordinateSystem.Local)
                return ConvertToLocal(points, from);
            if (to == GCoordinateSystem.Origin)
                return ConvertToOrigin(points, from);
            throw new System.NotSupportedException();
        }
        public Vector3 Convert(Vector3 point, GElementBase from, GCoordinateSystem fromsys, GCoordinateSystem tosys)
        {
            // The from element's transform maps the point to Global, and this element's transform
            // maps it onward. Both unit conversions use this element's unit settings, not those of
            // from.
            point = InputUnitToGraphic(point);
            Vector3 globalPoint = from.SysToSys(point, fromsys, GCoordinateSystem.Global);
            return GraphicToInputUnit(SysToSys(globalPoint, GCoordinateSystem.Global, tosys));
        }

        #region Attributes
        protected virtual float Rotation
        {
            get { return WrappedNode.Rotation; }
            set { WrappedNode.Rotation = value; }
        }

        public virtual double Width
        {
            // The getter converts the node width to input units. The setter converts back to
            // graphic units and redraws, so with Real and a factor of 4, assigning 5 stores 20.
            get { return GraphicToInputUnit(WrappedNode.Width); }
            set
            {
                WrappedNode.Width = (float)InputUnitToGraphic(value);
                ReDraw();
            }
        }

        public virtual double Height
        {
            get { return GraphicToInputUnit(WrappedNode.Height); }
            set
            {
                WrappedNode.Height = (float)InputUnitToGraphic(value);
                ReDraw();
            }
        }

        protected virtual RectangleF FullBounds
        {
            get { return WrappedNode.FullBounds; }
        }

        protected virtual RectangleF Bounds
        {
            get { return WrappedNode.Bounds; }
        }

        protected virtual PointF Offset
        {
            get { return WrappedNode.Offset; }
            set { WrappedNode.Offset = value; }
        }

        protected virtual float OffsetX
        {
            get { return WrappedNode.OffsetX; }
            set { WrappedNode.OffsetX = value; }
        }

        protected virtual float OffsetY
        {
            get { return WrappedNode.OffsetY; }
            set { WrappedNode.OffsetY = value; }
        }

        public virtual bool Pickable
        {
            get { return WrappedNode.Pickable; }
            set { WrappedNode.Pickable = value; }
        }

        public virtual bool Draggable
        {
            get { return m_Draggable; }
            set { m_Draggable = value; }
        }

        public virtual bool Visible
        {
            get { return m_WrappedNode.Visible; }
            set { m_WrappedNode.Visible = value; }
        }

        public virtual bool ChildrenPickable
        {
            get { return m_WrappedNode.ChildrenPickable; }
            set { m_WrappedNode.ChildrenPickable = value; }
        }

        public virtual Brush Brush
        {
            get { return m_WrappedNode.Brush; }
            set { m_WrappedNode.Brush = value; }
        }

        public virtual Pen Pen
        {
            get { return m_DefaultPen; }
            set { }
        }

        public virtual bool IsFilledArea
        {
            // Any non-null brush counts as filled. Assigning true installs a transparent brush, so
            // the area is filled but not painted visibly; assigning false removes the brush.
            get
            {
                if (WrappedNode.Brush == null)
                    return false;
                return true;
            }

            set
            {
                WrappedNode.Brush = value ? Brushes.Transparent : null;
            }
        }

        public virtual bool Transparent
        {
            // True only when the brush is exactly Brushes.Transparent. Assigning false installs a
            // white brush rather than restoring an earlier one.
            get { return WrappedNode.Brush == Brushes.Transparent ? true : false; }
            set { WrappedNode.Brush = value ? Brushes.Transparent : Brushes.White; }
        }
        #endregion
        #region Transformations

        protected virtual void RotateBy(double theta) { WrappedNode.RotateBy((float)theta); }

        protected virtual void RotateBy(double theta, double x, double y) { WrappedNode.RotateBy((float)theta, (float)x, (float)y); }

        protected void TranslateBy(double dx, double dy) { m_WrappedNode.TranslateBy((float)dx, (float)dy); }

        /// <summary>
        /// Takes graphic units and moves the node's offset; the public OffsetBy overload converts
        /// its input before calling this.
        /// </summary>
        protected virtual void OffsetBy(double dx, double dy) { WrappedNode.OffsetBy((float)dx, (float)dy); }

        #endregion

        /// <summary>
        /// A float argument binds to this overload rather than to ScaleBy(double), with the same
        /// effect on the node.
        /// </summary>
        public void ScaleBy(float scale) { m_WrappedNode.ScaleBy(scale); }

        public virtual void AddChild(GElementBase child)
        {
            // The child's node is attached and the child is recorded. Then this element's text
            // scale, unit and factor are pushed into the child and all of its registered
            // descendants.
            m_WrappedNode.AddChild(child.m_WrappedNode);
            m_Children.Add(child);
            UpdateScales(child, m_TextScale, m_UsedUnit, m_RealToGraphicUnitScale);
        }

        public virtual void RemoveAllChildren()
        {
            // Clears both the node's children and m_Children, so node children that were never
            // registered as elements are removed too.
            m_WrappedNode.RemoveAllChildren();
            m_Children.Clear();
        }

        public virtual void AddChild(int index, GElementBase child)
        {
            // The same index is used for the node list and m_Children, so positions match only
            // while both lists hold the same children in the same order.
            m_WrappedNode.AddChild(index, child.m_WrappedNode);
            m_Children.Insert(index, child);
            UpdateScales(child, m_TextScale, m_UsedUnit, m_RealToGraphicUnitScale);
        }

        public virtual void RemoveChild(GElementBase child)
        {
            m_WrappedNode.RemoveChild(child.m_WrappedNode);
            // m_Children.Remove returns false and changes nothing when the child is not in the
            // list.
            m_Children.Remove(child);
        }

        public virtual Image ToImage(float scale)
        {            
            RectangleF bounds = WrappedNode.FullBounds;

            // The size is rounded up, so a fractional bound still gets a full pixel. For example,
            // a width of 10.2 at a scale of 2 gives 21 pixels.
            using (Brush background = new SolidBrush(Color.White))
                return WrappedNode.ToImage((int)Math.Ceiling(bounds.Width * scale), (int)Math.Ceiling(bounds.Height * scale), background);
        }
    }
}
