/*
 * Geometry elements keep their points in graphic units in the origin coordinate system and rebuild
 * a PPath node from them on demand. Input goes through InputUnitToGraphic and then ToOrigin when
 * it is stored. Reading it back reverses this with SysToSys from Origin and then
 * GraphicToInputUnit. ReDraw clears the path through Reset and then calls DrawPath, which
 * subclasses override to append their geometry. SetPath, SetCenter, AddPoints and the Closed
 * setter redraw at once, while AddPoint and AddLine only store points, so Update must follow them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using GCore.Nodes;

namespace GLib.GDrawing.GElement
{
    #region GElementContainer

    public
        class GElementContainer
            : GElementBase
    {
        public GElementContainer()
        {
            // A container wraps a plain PNode rather than a PPath, so it carries no path geometry
            // of its own.
            WrappedNode = new GCore.PNode();
        }
    }

    #endregion;

    

    #region GGeometryElement

    public
        abstract class GGeometryElement
            : GElementBase
    {
        protected GGeometryElement()
        {
            // This virtual call runs from the base constructor, before the body of any derived
            // constructor, so overrides must not depend on state that those bodies set.
            CreateWrappedNode();
        }

        protected
            PPath
                MyPath
        {
            get
            {
                // The path node is created lazily if nothing has been wrapped yet.
                if (WrappedNode == null)
                {
                    WrappedNode = new PPath();
                }
                // The 'as' cast yields null when WrappedNode holds a node that is not a PPath. Pen
                // then reads null and ignores writes.
                return WrappedNode as PPath;
            }
            set { WrappedNode = value; }
        }

        public override Pen Pen
        {
            get
            {
                if (MyPath != null) return MyPath.Pen;
                return null;
            }
            set
            {
                if (MyPath != null) MyPath.Pen = value;
            }
        }

        protected virtual void CreateWrappedNode()
        {
            WrappedNode = new PPath();
            ((PPath) WrappedNode).Pen = m_DefaultPen;
        }

        protected override void Reset()
        {
            if (MyPath != null)
            {
                // The path geometry is cleared before the base reset runs.
                MyPath.Reset();
            }
            base.Reset();
        }

        protected override void ReDraw()
        {
            // Reset must come first because DrawPath appends to MyPath. Without it, each redraw
            // would stack the new geometry on top of the old.
            Reset();
            DrawPath();
        }

        /// <summary>
        /// By default nothing is drawn, so the element stays empty after a redraw.
        /// </summary>
        protected virtual void DrawPath()
        {
            
        }
    }

    #endregion;

    #region GUserDefinedPath

    public
        class GUserDefinedPath
            : GGeometryElement
    {
        #region Fields (1) 

        /// <summary>
        /// Holds the user path already converted to graphic units in the origin system, or null
        /// until SetPath is first called.
        /// </summary>
        private GraphicsPath m_Path;

        #endregion Fields 

        #region Methods (2) 

        // Public Methods (1) 

        public
            void
                SetPath(
                    GraphicsPath   path
                    , GCoordinateSystem coorSys
                          )
        {
            // Only the points are converted. PathTypes and FillMode are reused unchanged, so each
            // converted point keeps the type at the same index.
            PointF[] points = path.PathPoints;
            Vector3[] vectors = InputUnitToGraphic(ToVector(points));
            vectors = ToOrigin(vectors, coorSys);

            m_Path =
                new GraphicsPath(
                    ToPointF(vectors)
                    ,path.PathTypes
                    ,path.FillMode
                                );
            ReDraw();
        }

        // Protected Methods (1) 

        protected override void DrawPath()
        {
            // Before any SetPath call, a redraw leaves the path empty.
            if (m_Path == null) return;

            var vectors = ToVector(m_Path.PathPoints);
            // On each redraw the stored origin-system points are mapped back into the element's
            // local frame before being added.
            vectors = ToLocal(vectors, GCoordinateSystem.Origin);
            var path =
                new GraphicsPath(
                    ToPointF(vectors)
                    ,m_Path.PathTypes
                    ,m_Path.FillMode
                                );
            
            MyPath.AddPath(path, false);
            path.Dispose();
        }

        #endregion Methods 
    }

    #endregion;

    #region GElementWithCenter

    public
        abstract class GElementWithCenter
            : GGeometryElement
    {
        /// <summary>
        /// The center is stored in graphic units relative to the origin system. GetCenter converts
        /// it back for any requested system.
        /// </summary>
        protected Vector3 m_Center;

        public
            void
                SetCenter(
                    double x
                    , double y
                    , GCoordinateSystem coorSys
                )
        {
            SetCenter(new Vector3(x, y), coorSys);
        }

        public
            void
                SetCenter(
                    Vector3 point,
                    GCoordinateSystem coorSys
                    )
        {
            // The point is first converted from input units and then moved into the origin system,
            // which is the reverse of the order used in GetCenter.
            point = InputUnitToGraphic(point);
            m_Center = ToOrigin(point, coorSys);

            ReDraw();
        }

        public
            Vector3
                GetCenter(GCoordinateSystem coorSys)
        {
            return
                GraphicToInputUnit(
                    SysToSys(
                        m_Center
                        , GCoordinateSystem.Origin
                        , coorSys
                        ));
        }
    }
    #endregion;

    #region GPointSeriesElement

    public abstract
        class GPointSeriesElement
            : GGeometryElement
    {
        #region Fields (3) 

        /// <summary>
        /// Points are kept in graphic units in the origin system. m_BreakPoints stores copies of
        /// point values that mark where a new segment begins.
        /// </summary>
        protected readonly List<Vector3> m_Points = new List<Vector3>();
        protected readonly List<Vector3> m_BreakPoints = new List<Vector3>();
        protected bool m_Closed;

        #endregion Fields 

        #region Methods (9) 

        // Public Methods (9) 

        public
            Vector3[]
                GetPoints(
                    GCoordinateSystem coorSys
                    )
        {
            return
                GraphicToInputUnit(
                    SysToSys(
                        m_Points.ToArray()
                        ,GCoordinateSystem.Origin
                        ,coorSys
                        ));
        }

        public
            void
                AddLine(
                    double x1
                    , double y1
                    , double x2
                    , double y2
                    , GCoordinateSystem coorSys
                    )
        {
            // Two points are appended without a redraw, so Update is needed to show the line.
            AddPoint(new Vector3(x1, y1), coorSys);
            AddPoint(new Vector3(x2, y2), coorSys);
        }

        public
            void
                AddPoint(
                    double x
                    , double y
                    , GCoordinateSystem coorSys
                    )
        {
            AddPoint(new Vector3(x, y), coorSys);
        }

        public
            void
                AddPoint(
                    Vector3 point
                    , GCoordinateSystem coorSys
                    )
        {
            // Unlike AddPoints, no redraw happens here, so several points can be added cheaply
            // before one call to Update.
            Vector3 tmpPoint = InputUnitToGraphic(point);
            tmpPoint = ToOrigin(tmpPoint, coorSys);
            m_Points.Add(tmpPoint);
        }

        public
            void
                AddPoints(
                    Vector3[] points
                    , GCoordinateSystem coorSys
                    )
        {
            // The whole array is converted and appended, then the element redraws once.
            points = InputUnitToGraphic(points);
            Vector3[] vectors = ToOrigin(points, coorSys);
            m_Points.AddRange(vectors);
            ReDraw();
        }

        public
            void
                AddPoints(
                    PointF[] points
                    , GCoordinateSystem coorSys
                    )
        {
            AddPoints(ToVector(points), coorSys);
        }

        public
            void
                ClearAllPoints()
        {
            m_Points.Clear();
            m_BreakPoints.Clear();
            // The path is cleared directly instead of through ReDraw. Closed keeps its value for
            // later points.
            MyPath.Reset();
        }

        public
            void
                StartNewSegment()
        {
            // The value of the last point is recorded, not its index. With points A, B, C the
            // break is at C. On an empty list nothing is recorded.
            if (m_Points.Count > 0)
                m_BreakPoints.Add(m_Points[m_Points.Count - 1]);
        }

        public
            bool
                Closed
        {
            get { return m_Closed; }
            set
            {
                m_Closed = value;
                // Every assignment redraws, even when the value is unchanged.
                ReDraw();
            }
        }

        public void Update()
        {
            ReDraw();
        }

        #endregion Methods 
    }

    #endregion;
}
