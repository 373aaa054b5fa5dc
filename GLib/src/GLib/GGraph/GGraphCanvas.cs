/*
 * Wraps a ZedGraph control so that callers build charts with GGraphItem and GFill instead of
 * engine types. Each GGraphItem adds one pane to the control's master pane. Adding, removing or
 * clearing panes is followed by an axis recalculation that uses the Graphics object captured at
 * construction. Layout, zoom, context menu and image export are passed straight to the control.
 */
using System.Collections.Generic;
using GGraphItem = GLib.GGraph.GGraphItem;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GLib.GGraph
{
    public class GGraphCanvas
    {
        /// <summary>
        /// Holds one engine fill, and each constructor picks the matching engine overload.
        /// GGraphItem reads WrappedFill whenever a fill is assigned to a pane, a chart area, a
        /// curve area or a symbol.
        /// </summary>
        public class GFill
        {
            public GFill(Color color1, Color color2, float angle)
            {
                this.m_Fill = new ZedGraph.Fill(color1, color2, angle);
            }
            public GFill(Brush brush)
            {
                this.m_Fill = new ZedGraph.Fill(brush);
            }
            public GFill(Color color)
            {
                this.m_Fill = new ZedGraph.Fill(color);
            }
            public GFill(ColorBlend blend)
            {
                this.m_Fill = new ZedGraph.Fill(blend);
            }
            internal ZedGraph.Fill WrappedFill
            {
                get { return this.m_Fill; }
                set { this.m_Fill = value; }
            }

            private ZedGraph.Fill m_Fill;
        }

        /// <summary>
        /// The Graphics object is kept and reused by every later axis recalculation and layout
        /// call, so it must stay usable for as long as the canvas is.
        /// </summary>
        internal GGraphCanvas(Graphics g, ZedGraph.ZedGraphControl ctl)
        {
            this.m_Graphics = g;
            this.m_MasterPane = ctl.MasterPane;
            this.m_ZedGraphControl = ctl;
        }

        /// <summary>
        /// Replacing the pane here redirects GraphCount and the add, remove and layout methods to
        /// the new pane, while Update and GetImage still go to the control.
        /// </summary>
        internal ZedGraph.MasterPane MasterPane
        {
            get { return this.m_MasterPane; }
            set { this.m_MasterPane = value; }
        }
        public int GraphCount
        {
            get { return this.m_MasterPane.PaneList.Count; }
        }

        public GGraphItem CreateGraphItem()
        {
            return new GGraphItem();
        }
        public void AddGraphItem(GGraphItem item)
        {
            // The item's pane is added by reference, so later changes made through that GGraphItem
            // act on the same pane held here.
            this.m_MasterPane.Add(item.WrappedGraphPane);
            this.m_MasterPane.AxisChange(this.m_Graphics);
        }
        public void RemoveGraphItem(GGraphItem item)
        {
            this.m_MasterPane.PaneList.Remove(item.WrappedGraphPane);
            this.m_MasterPane.AxisChange(this.m_Graphics);
        }
        public void RemoveAllGraphs()
        {
            this.m_MasterPane.PaneList.Clear();
            this.m_MasterPane.AxisChange(this.m_Graphics);
        }

        /// <summary>
        /// Callers pass columns first, but the engine call receives rows before columns.
        /// </summary>
        public void SetLayout(int cols, int rows)
        {
            this.m_MasterPane.SetLayout(this.m_Graphics, rows, cols);
        }
        /// <summary>
        /// Flips the vertical scroll bar flag and then flips it back, so its value ends unchanged
        /// and only the effect of setting the property twice remains.
        /// </summary>
        public void Update()
        {
            this.m_ZedGraphControl.IsShowVScrollBar = !this.m_ZedGraphControl.IsShowVScrollBar;
            this.m_ZedGraphControl.IsShowVScrollBar = !this.m_ZedGraphControl.IsShowVScrollBar;
        }
        /// <summary>
        /// Write-only, so the current zoom setting cannot be read back through the canvas.
        /// </summary>
        public bool IsEnableZoom
        {
            set { this.m_ZedGraphControl.IsEnableZoom = value; }
        }
        public bool IsShowContextMenu
        {
            get { return this.m_ZedGraphControl.IsShowContextMenu; }
            set { this.m_ZedGraphControl.IsShowContextMenu = value; }
        }

        public Image GetImage()
        {
            return this.m_ZedGraphControl.GetImage();
        }

        private readonly System.Drawing.Graphics m_Graphics;
        private readonly ZedGraph.ZedGraphControl m_ZedGraphControl;
        private ZedGraph.MasterPane m_MasterPane;
    }
}
