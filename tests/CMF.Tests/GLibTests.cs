/*
 * Drives the drawing and graph library through its public API and, where needed, through
 * reflection into protected WinForms handlers and private fields. It checks fitting and zoom,
 * rendering, the mouse modes, animation, the cache canvas and real-unit conversion. Most tests
 * build a 600 by 500 GEditor, add elements to its drawing canvas, and fire the canvas's mouse and
 * key handlers at positions the Camera converts from drawing units to control pixels. Rendering is
 * judged by counting dark pixels in small windows of a camera image. All tests share the GLib
 * collection, so xUnit runs them one at a time.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using GCore;
using GCore.Nodes;
using GCoreX.Activities;
using GCoreX.Components;
using GCoreX.Handles;
using GCoreX.Nodes;
using GLib;
using GLib.GDrawing;
using GLib.GDrawing.GElement;
using GLib.GGraph;
using Xunit;

namespace CMF.Tests
{
    // WinForms and libgdiplus under Mono are not safe to drive from parallel test threads.
    [CollectionDefinition("GLib", DisableParallelization = true)]
    public class GLibCollection
    {
    }

    /// <summary>
    /// The Collection attribute puts every test in this class into the GLib collection, whose
    /// DisableParallelization keeps them off parallel threads.
    /// </summary>
    [Collection("GLib")]
    public class GLibTests
    {
        /// <summary>
        /// Counts pixels whose HSB brightness is below 0.5, with the window clipped to the image,
        /// so a window hanging over an edge counts only its visible part. White counts as light,
        /// and the Brushes.Green fill, at about 0.25, counts as dark.
        /// </summary>
        private static int DarkPixels(Image image, Rectangle area)
        {
            var b = (Bitmap)image;
            int n = 0;
            for (int x = Math.Max(area.Left, 0); x < Math.Min(area.Right, b.Width); x++)
                for (int y = Math.Max(area.Top, 0); y < Math.Min(area.Bottom, b.Height); y++)
                    if (b.GetPixel(x, y).GetBrightness() < 0.5f)
                        n++;
            return n;
        }

        private static GEditor Editor()
        {
            // The 600 by 500 size matches the images the tests render from the camera.
            return new GEditor { Size = new Size(600, 500) };
        }

        // The canvas's own WinForms input entry points, with points given in drawing units.
        private static void Input(Control c, string method, EventArgs e)
        {
            // The method is looked up as a protected instance method on Control and invoked
            // directly, without a message loop. Because it is virtual, the canvas's own override
            // is the one that runs.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
        }

        private static MouseEventArgs At(GDrawingCanvas c, double x, double y, int clicks = 0)
        {
            // ViewToLocal maps drawing units to control pixels, which are then rounded to whole
            // pixels, so every input is off by up to half a pixel; hence the tolerances in the
            // assertions. Pass clicks as 1 for the press and the release and 0 for moves.
            PointF p = c.Camera.ViewToLocal(new PointF((float)x, (float)y));
            return new MouseEventArgs(MouseButtons.Left, clicks, (int)Math.Round(p.X), (int)Math.Round(p.Y), 0);
        }

        private static void Drag(GDrawingCanvas c, double x1, double y1, double x2, double y2)
        {
            // All points are placed before the press, as the view may move during the drag.
            MouseEventArgs[] e = { At(c, x1, y1, 1), At(c, (x1 + x2) / 2, (y1 + y2) / 2), At(c, x2, y2), At(c, x2, y2, 1) };
            // Press, a move to the midpoint, a move to the end, then release there. Equal start
            // and end points make a plain click.
            Input(c, "OnMouseDown", e[0]);
            Input(c, "OnMouseMove", e[1]);
            Input(c, "OnMouseMove", e[2]);
            Input(c, "OnMouseUp", e[3]);
        }

        private static GRectangle Box(GDrawingCanvas c, double x, double y)
        {
            // Adds a 100 by 50 green rectangle with its top-left corner at x, y in global units,
            // and returns it for later checks or edits.
            var r = GRectangle.CreateRectangle();
            r.SetData(x, y, 100, 50, GCoordinateSystem.Global);
            r.Brush = Brushes.Green;
            c.AddChild(r);
            return r;
        }

        [Fact]
        public void J8_DrawingEditorHoldsElementsZoomsToFitAndRendersThem()
        {
            var editor = Editor();
            GDrawingCanvas canvas = editor.DrawingCanvas;
            var rect = GRectangle.CreateRectangle();
            rect.SetData(1000, 1000, 400, 200, GCoordinateSystem.Global);
            canvas.AddChild(rect);
            var circle = GCircle.CreateCircle();
            circle.SetCenter(2000, 1100, GCoordinateSystem.Global);
            circle.Diameter = 200;
            canvas.AddChild(circle);
            var text = GText.CreateText();
            text.Text = "label";
            text.FixedTextHeight = true;
            // Placed by its offset: fixed-height texts scale about their own origin.
            text.OffsetTo(1500, 1500, GCoordinateSystem.Global);
            canvas.AddChild(text);
            GLayer layer = canvas.AddLayer();
            var far = GCircle.CreateCircle();
            far.SetCenter(3000, 1100, GCoordinateSystem.Global);
            far.Diameter = 200;
            canvas.AddChild(far, layer);

            // ZoomToFit has to take in every layer, including far on the added one.
            canvas.ZoomToFit();

            // The fitted drawing's right edge, near 3100, is far's centre at 3000 plus its 100
            // radius, which shows the second layer was included.
            RectangleF drawing = canvas.Camera.UnionOfLayerFullBounds;
            RectangleF view = canvas.Camera.ViewBounds;
            // The drawing is much wider than 600 pixels, so fitting zooms out below 1. The view
            // must contain the drawing shrunk by one unit on each side, which allows for rounding.
            Assert.True(canvas.Camera.ViewScale < 1);
            Assert.True(view.Contains(RectangleF.Inflate(drawing, -1, -1)));
            Assert.InRange(drawing.Right, 3099, 3102);
            // The fixed-height text is scaled against the zoom so it keeps its screen size.
            Assert.Equal(1 / canvas.Camera.ViewScale, text.GetFullBounds(GCoordinateSystem.ParentLocal).Width / text.GetBounds(GCoordinateSystem.Local).Width, 2);

            Image image = canvas.Camera.ToImage(600, 500, Brushes.White);
            // Drawing point (1000, 1100) lies on the rectangle's left edge, halfway down its 200
            // height, so a 7 by 7 window there must hit the outline. The window 10 pixels to the
            // right lies inside the rectangle and is expected to stay white, since the rectangle
            // has no brush.
            PointF c = canvas.Camera.ViewToLocal(new PointF(1000, 1100));
            Assert.True(DarkPixels(image, new Rectangle((int)c.X - 3, (int)c.Y - 3, 7, 7)) > 0);
            Assert.Equal(0, DarkPixels(image, new Rectangle((int)c.X + 10, (int)c.Y - 3, 7, 7)));
        }

        [Fact]
        public void AnElementWithItsOwnScaleIsDrawnWholeInsideTheCamera()
        {
            GDrawingCanvas canvas = Editor().DrawingCanvas;
            var circle = GCircle.CreateCircle();
            circle.SetCenter(100, 100, GCoordinateSystem.Global);
            circle.Diameter = 100;
            canvas.AddChild(circle);
            // The circle is centred at (100, 100) with diameter 100. Its own scale of 2 also
            // doubles its centre's position, so its bottom is expected at (200, 300) in drawing
            // units.
            circle.ScaleBy(2.0);
            // Shifts the view 150 pixels down without scaling. The window just above the converted
            // bottom point must still be dark, so the scaled circle is drawn whole and not cut off
            // at its unscaled bounds.
            canvas.Camera.ViewMatrix = new GCore.Util.PMatrix(1, 0, 0, 1, 0, 150);

            Image image = canvas.Camera.ToImage(600, 500, Brushes.White);
            PointF bottom = canvas.Camera.ViewToLocal(new PointF(200, 300));
            Assert.True(DarkPixels(image, new Rectangle((int)bottom.X - 3, (int)bottom.Y - 5, 7, 7)) > 0);
        }

        [Fact]
        public void J10_GraphEditorDrawsAnItemWithCurveAxesAndTitle()
        {
            var editor = Editor();
            editor.EditorType = EditorType.Graph;
            // Switching EditorType swaps the editor's single child control for a GGraphEditor,
            // checked here by type name.
            Assert.Equal("GGraphEditor", editor.Controls.Cast<Control>().Single().GetType().Name);
            GGraphCanvas graphs = editor.GraphCanvas;
            GGraphItem item = graphs.CreateGraphItem();
            var curve = new GGraphItem.GCurveInfo { Label = "deflection", CurveColor = Color.Red };
            curve.Data = new[] { new Vector3(0, 0), new Vector3(2, 4), new Vector3(4, 1) };
            item.AddCurve(curve);
            item.SetAxisInfo(new GGraphItem.GAxisInfo { Axis = GGraphItem.GGraphAxis.X, Text = "Span", MaxScale = 5 });
            item.SetAxisInfo(new GGraphItem.GAxisInfo { Axis = GGraphItem.GGraphAxis.Y, Text = "Load" });
            item.SetTitleInfo("Graph", new Font(FontFamily.GenericSansSerif, 12), Color.Blue, true);
            graphs.AddGraphItem(item);

            Assert.Equal(1, graphs.GraphCount);
            // The stored curve points must keep their values after AddCurve.
            Assert.Equal(new[] { 2.0, 4.0 }, new[] { curve.Data[1].X, curve.Data[1].Y });
            Image image = item.GetImage();
            // More than 100 dark pixels means the axes, labels and title rendered something beyond
            // the white background.
            Assert.True(image.Width > 0 && DarkPixels(image, new Rectangle(0, 0, image.Width, image.Height)) > 100);
            graphs.RemoveGraphItem(item);
            Assert.Equal(0, graphs.GraphCount);
        }

        [Fact]
        public void GraphTitleAndAxisSettingsApplyWithoutAFontAndAfterBinding()
        {
            var item = new GGraphItem();
            // The non-public WrappedGraphPane property exposes the ZedGraph pane, so the effect of
            // each setting can be read there directly.
            var pane = (ZedGraph.GraphPane)typeof(GGraphItem).GetProperty("WrappedGraphPane", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(item);
            // This overload takes no Font, yet the colour must still reach the title.
            item.SetTitleInfo("M", Color.Red, true);
            var y = new GGraphItem.GAxisInfo { Axis = GGraphItem.GGraphAxis.Y, Color = Color.Red, ReverseScale = true, IsMinorStepVisible = false };
            item.SetAxisInfo(y);
            // The minor-step flag is changed after SetAxisInfo. The pane then shows outside minor
            // tics and no minor grid, so changes to the bound axis info reach the pane.
            y.IsMinorStepVisible = true;

            Assert.Equal(Color.Red, pane.Title.FontSpec.FontColor);
            Assert.Equal(Color.Red, pane.YAxis.Title.FontSpec.FontColor);
            Assert.Equal(180f, pane.YAxis.Title.FontSpec.Angle);
            Assert.True(pane.YAxis.MinorTic.IsOutside);
            Assert.False(pane.YAxis.MinorGrid.IsVisible);
        }

        [Fact]
        public void ScrollBarsMeasureTheViewFromTheLeftAndTopOfTheDrawing()
        {
            var editor = Editor();
            GDrawingCanvas canvas = editor.DrawingCanvas;
            // Resizing the box to 3000 by 2000 makes the drawing far larger than the 600 pixel
            // editor, so the horizontal bar has a range to scroll.
            Box(canvas, 0, 0).SetData(0, 0, 3000, 2000, GCoordinateSystem.Global);
            editor.AutoScrollCanvas = true;
            // At scale 1 with no offset, the drawing's left edge sits at the view's left, so the
            // bar should read close to 0.
            canvas.Camera.ViewMatrix = new GCore.Util.PMatrix(1, 0, 0, 1, 0, 0);
            Control scroll = canvas.Parent;
            // The horizontal bar is read from the private m_HBar field of the canvas's parent, the
            // scrolling control.
            var bar = (ScrollBar)scroll.GetType().GetField("m_HBar", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(scroll);
            Assert.InRange(bar.Value, 0, 10);

            bar.Value = 1000;
            // Setting the bar's value does not move the view by itself; OnScrollBars applies it.
            // At scale 1, a value of 1000 should put drawing x of about 1000 at the control's left
            // edge.
            scroll.GetType().GetMethod("OnScrollBars", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(scroll, null);
            Assert.InRange(canvas.Camera.LocalToView(PointF.Empty).X, 990, 1000);
        }

        [Fact]
        public void J9_NormalModeDragsTheDraggableElementUnderTheMouseAndTellsTheDelegates()
        {
            GDrawingCanvas canvas = Editor().DrawingCanvas;
            GInputEventManager manager = canvas.InputEventManager;
            GRectangle box = Box(canvas, 0, 0);
            GRectangle pinned = Box(canvas, 300, 0);
            // pinned can still be picked but must not move when dragged.
            pinned.Draggable = false;
            canvas.ZoomToFit();
            GInputEventArgs down = null;
            int ups = 0, downs = 0;
            manager.MouseDown += (s, e) => { down = e; downs++; };
            manager.MouseUp += (s, e) => ups++;

            // The press at (50, 25) is box's centre, so this drag moves box 100 units down and
            // raises one MouseUp.
            Drag(canvas, 50, 25, 50, 125);
            Assert.Equal(1, ups);
            // A click at (200, 40) lands on empty canvas between the boxes, yet it still raises
            // MouseDown, making two.
            Drag(canvas, 200, 40, 200, 40);
            Assert.Equal(2, downs);
            // The press at (350, 25) is pinned's centre. pinned stays where it is but becomes the
            // picked element and the last MouseDown reported.
            Drag(canvas, 350, 25, 350, 125);

            Assert.InRange(box.GetOffset(GCoordinateSystem.Global).Y, 99, 101);
            Assert.Equal(0, pinned.GetOffset(GCoordinateSystem.Global).Y);
            Assert.Same(pinned, down.PickedElement);
            Assert.Same(pinned, canvas.PickedElementBase);
            Assert.Equal(GInputEventManager.GInputEventMode.Normal, down.CurrentMode);
            // The event position is in drawing units, near the 350 of the press.
            Assert.InRange(down.Position.X, 349, 351);

            manager.AllowDragging = false;
            // With AllowDragging off, this drag starts where box now is but leaves it at its moved
            // position.
            Drag(canvas, 50, 125, 50, 225);
            Assert.InRange(box.GetOffset(GCoordinateSystem.Global).Y, 99, 101);
        }

        [Fact]
        public void PanAndZoomModesMoveAndScaleTheViewAndFixedTextsKeepTheirSize()
        {
            GDrawingCanvas canvas = Editor().DrawingCanvas;
            GInputEventManager manager = canvas.InputEventManager;
            Box(canvas, 0, 0);
            Box(canvas, 300, 200);
            var text = GText.CreateText();
            text.Text = "fixed";
            text.FixedTextHeight = true;
            canvas.AddChild(text);
            canvas.ZoomToFit();
            PointF before = canvas.Camera.ViewToLocal(new PointF(200, 100));

            // The content follows the mouse: a 30-unit pan drag shows up as 30 times ViewScale
            // pixels, within 2 pixels for rounding, at the same drawing point.
            manager.BeginMode(GInputEventManager.GInputEventMode.Pan);
            Drag(canvas, 200, 100, 230, 120);
            manager.EndMode(GInputEventManager.GInputEventMode.Pan);
            PointF panned = canvas.Camera.ViewToLocal(new PointF(200, 100));
            Assert.InRange(panned.X - before.X, 30 * canvas.Camera.ViewScale - 2, 30 * canvas.Camera.ViewScale + 2);

            float scale = canvas.Camera.ViewScale;
            manager.BeginMode(GInputEventManager.GInputEventMode.Zoom);
            PointF press = canvas.Camera.ViewToLocal(new PointF(100, 100));
            // 80 divided by scale drawing units is 80 pixels. Zooming in must raise the scale by
            // more than 1.2 while the pressed drawing point stays under the mouse within 2 pixels.
            Drag(canvas, 100, 100, 100 + 80 / scale, 100);
            Assert.True(canvas.Camera.ViewScale > scale * 1.2f);
            PointF after = canvas.Camera.ViewToLocal(new PointF(100, 100));
            Assert.InRange(after.X, press.X - 2, press.X + 2);
            // After the zoom, the fixed-height text is still scaled by the inverse of ViewScale,
            // so it keeps its screen size.
            Assert.Equal(1 / canvas.Camera.ViewScale, text.GetFullBounds(GCoordinateSystem.ParentLocal).Width / text.GetBounds(GCoordinateSystem.Local).Width, 2);

            manager.AllowZooming = false;
            scale = canvas.Camera.ViewScale;
            // Zoom mode is still active, but with AllowZooming off this drag must leave the scale
            // unchanged.
            Drag(canvas, 100, 100, 200, 100);
            Assert.Equal(scale, canvas.Camera.ViewScale);
            // Pan was already ended and Zoom is still the current mode, so ending Pan again throws
            // NotSupportedException.
            Assert.Throws<NotSupportedException>(() => manager.EndMode(GInputEventManager.GInputEventMode.Pan));
        }

        [Fact]
        public void SelectionModeSelectsByMarqueeAndCtrlClickAndEndModeClearsIt()
        {
            GDrawingCanvas canvas = Editor().DrawingCanvas;
            GInputEventManager manager = canvas.InputEventManager;
            GRectangle a = Box(canvas, 100, 100), b = Box(canvas, 300, 100), c = Box(canvas, 100, 300);
            canvas.ZoomToFit();
            manager.BeginMode(GInputEventManager.GInputEventMode.Selection);

            // The marquee from (90, 90) to (450, 200) encloses a and b, whose bottoms are at 150,
            // but not c, which starts at 300.
            Drag(canvas, 90, 90, 450, 200);
            // The ordering puts a first, so the comparison ignores the order the manager keeps.
            Assert.Equal(new GElementBase[] { a, b }, manager.SelectedElements.OrderBy(e => e == a ? 0 : 1).ToArray());
            // Each selected element is expected to get four PBoundsHandle nodes. They are counted
            // on the element's node in the layer, found by its Tag, together with the element's
            // own children.
            Assert.Equal(4, a.Children.Length + canvas.Layer.ChildrenReference.Single(n => n.Tag == a).ChildrenReference.OfType<PBoundsHandle>().Count());

            // With Ctrl held from key down to key up, the click at (150, 325), the centre of c,
            // adds c to the selection instead of replacing it.
            Input(canvas, "OnKeyDown", new KeyEventArgs(Keys.ControlKey | Keys.Control));
            Drag(canvas, 150, 325, 150, 325);
            Input(canvas, "OnKeyUp", new KeyEventArgs(Keys.ControlKey));
            Assert.Equal(3, manager.SelectedElements.Length);

            // The same click without Ctrl replaces the selection with c alone.
            Drag(canvas, 150, 325, 150, 325);
            Assert.Equal(new GElementBase[] { c }, manager.SelectedElements);

            // Ending Selection mode clears the selection and removes c's handles from its node.
            manager.EndMode(GInputEventManager.GInputEventMode.Selection);
            Assert.Empty(manager.SelectedElements);
            Assert.Empty(canvas.Layer.ChildrenReference.Single(n => n.Tag == c).ChildrenReference.OfType<PBoundsHandle>());
        }

        [Fact]
        public void SnapshotModeKeepsTheDraggedPartOfTheCanvas()
        {
            GDrawingCanvas canvas = Editor().DrawingCanvas;
            GInputEventManager manager = canvas.InputEventManager;
            Box(canvas, 100, 100);
            canvas.ZoomToFit();
            int children = canvas.Layer.ChildrenReference.Count;
            // The drag from (120, 110) to (180, 140) lies inside the box. The captured image must
            // match the converted corners within 2 pixels, be green at its centre, and leave the
            // layer with no extra children once the mode ends.
            manager.BeginMode(GInputEventManager.GInputEventMode.Snapshot);
            PointF p1 = canvas.Camera.ViewToLocal(new PointF(120, 110));
            Drag(canvas, 120, 110, 180, 140);
            PointF p2 = canvas.Camera.ViewToLocal(new PointF(180, 140));
            manager.EndMode(GInputEventManager.GInputEventMode.Snapshot);

            Bitmap image = manager.MemoryImage;
            Assert.InRange(image.Width, p2.X - p1.X - 2, p2.X - p1.X + 2);
            Assert.InRange(image.Height, p2.Y - p1.Y - 2, p2.Y - p1.Y + 2);
            Color inside = image.GetPixel(image.Width / 2, image.Height / 2);
            Assert.Equal(Color.Green.ToArgb(), inside.ToArgb());
            Assert.Equal(children, canvas.Layer.ChildrenReference.Count);
        }

        private class Mover : PPositionPathActivity.Target
        {
            public readonly PNode Node = new PNode();
            public void SetPosition(float x, float y) { Node.Offset = new PointF(x, y); }
        }

        [Fact]
        public void J11_PositionPathActivityMovesItsTargetAlongThePathAndStops()
        {
            var root = new PRoot();
            var mover = new Mover();
            root.AddChild(mover.Node);
            var path = new GraphicsPath();
            path.AddLine(0, 0, 100, 0);
            // Uses 1000 as the duration. The path out to (100, 0) and closed back to the start is
            // 200 long, so the target moves 0.2 per time unit: 50 at 250 and 100 at 500.
            var activity = new PPositionPathActivity(1000, 10, mover);
            activity.PositionPath = path;
            root.AddActivity(activity);
            long t0 = activity.StartTime;
            // Calling ProcessActivities with chosen times steps the activity without waiting on a
            // real clock.
            PActivitySchedulerSteps(root, t0 + 250);
            Assert.Equal(new PointF(50, 0), mover.Node.Offset);
            PActivitySchedulerSteps(root, t0 + 500);
            Assert.Equal(new PointF(100, 0), mover.Node.Offset);
            // The path closes back to its first point, where the activity ends.
            PActivitySchedulerSteps(root, t0 + 1200);
            Assert.Equal(new PointF(0, 0), mover.Node.Offset);
            // Once the duration has passed, the finished activity is removed from the scheduler.
            Assert.Empty(root.ActivityScheduler.ActivitiesReference);
        }

        private static void PActivitySchedulerSteps(PRoot root, long time)
        {
            root.ActivityScheduler.ProcessActivities(time);
        }

        [Fact]
        public void J11_CacheCanvasShowsItsLayerThroughTheCacheCameraAndRefreshesIt()
        {
            var canvas = new PCacheCanvas { Size = new Size(100, 100) };
            Assert.IsType<PCacheCamera>(canvas.Camera);
            var box = new PPath();
            box.AddRectangle(10, 10, 20, 20);
            box.Brush = Brushes.Red;
            canvas.Layer.AddChild(box);
            // The red box covers 10 to 30 on both axes, so pixel (20, 20) is inside it.
            var image = (Bitmap)canvas.Camera.ToImage(100, 100, Brushes.White);
            Assert.Equal(Color.Red.ToArgb(), image.GetPixel(20, 20).ToArgb());

            // After the box moves by 50, the next image must show it at 60 to 80 with white where
            // it was, so the cache is refreshed rather than reused.
            box.OffsetBy(50, 50);
            image = (Bitmap)canvas.Camera.ToImage(100, 100, Brushes.White);
            Assert.Equal(Color.White.ToArgb(), image.GetPixel(20, 20).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), image.GetPixel(70, 70).ToArgb());
        }

        [Fact]
        public void RealUnitsAndTextScaleAreAppliedAndNearestPointProjectsOnTheLine()
        {
            GDrawingCanvas canvas = Editor().DrawingCanvas;
            canvas.UsedUnit = GDrawingCanvas.GUsedUnit.Real;
            // With real units at scale 1000, elements take real values, and their nodes in the
            // layer are 1000 times larger. A line starting at x 0.1 therefore has node bounds
            // starting near 100.
            canvas.RealToGraphicUnitScale = 1000;
            var line = GLine.CreateLine();
            canvas.AddChild(line);
            line.SetStartPoint(0.1, 0.2, GCoordinateSystem.Global);
            line.SetEndPoint(0.5, 0.2, GCoordinateSystem.Global);

            // The length is reported in real units: 0.5 minus 0.1 gives 0.4.
            Assert.Equal(0.4, line.GetLength(), 6);
            var text = GText.CreateText();
            text.Text = "scaled";
            canvas.AddChild(text);
            double height = text.GetBounds(GCoordinateSystem.Local).Height;
            canvas.TextScale = 2;
            // Doubling TextScale roughly doubles the text height, within 10 percent.
            Assert.InRange(text.GetBounds(GCoordinateSystem.Local).Height / height, 1.8, 2.2);
            Assert.Equal(0.1, line.GetStartPoint(GCoordinateSystem.Global).X, 6);
            Assert.InRange(canvas.Layer.ChildrenReference.Single(n => n.Tag == line).FullBounds.Left, 99, 100);
            // The line is horizontal at y 0.2, so the nearest point to (0.3, 0.7) is the foot of
            // the perpendicular, (0.3, 0.2).
            Vector3 nearest = line.GetNearestPointOnEntity(new Vector3(0.3, 0.7), GCoordinateSystem.Global);
            Assert.Equal(0.3, nearest.X, 6);
            Assert.Equal(0.2, nearest.Y, 6);

            // Moving the end onto the start makes the line zero-length, and the projection then
            // gives NaN.
            line.SetEndPoint(0.1, 0.2, GCoordinateSystem.Global);
            Assert.True(double.IsNaN(line.GetNearestPointOnEntity(new Vector3(0.3, 0.7), GCoordinateSystem.Global).X));
        }

        [Fact]
        public void RoundedRectangleRoundsOnlyTheFlaggedCornersAndPolylineCornersUseTheRadius()
        {
            var rr = GRoundedRectangle.CreateRoundedRectangle();
            // Only the LeftTop and RightBottom corners are rounded, with radius 20. The 3 by 3
            // windows at those image corners stay light, while the square top-right and
            // bottom-left corners hold outline pixels.
            rr.SetData(100, 60, 100, 60, 20, RectangleCorners.LeftTop | RectangleCorners.RightBottom, GCoordinateSystem.Global);
            var image = (Bitmap)rr.ToImage(1);
            int w = image.Width, h = image.Height;
            Assert.Equal(0, DarkPixels(image, new Rectangle(0, 0, 3, 3)));
            Assert.True(DarkPixels(image, new Rectangle(w - 3, 0, 3, 3)) > 0);
            Assert.True(DarkPixels(image, new Rectangle(0, h - 3, 3, 3)) > 0);
            Assert.Equal(0, DarkPixels(image, new Rectangle(w - 3, h - 3, 3, 3)));

            var poly = GPolyline.CreatePolyline();
            // The three points make one right-angle corner at (100, 0), rounded with radius 40.
            poly.AddPoints(new[] { new Vector3(0, 0), new Vector3(100, 0), new Vector3(100, 100) }, 40, GCoordinateSystem.Global);
            image = (Bitmap)poly.ToImage(1);
            // With a 40 radius the corner at (100, 0) is cut well inside its square.
            Assert.Equal(0, DarkPixels(image, new Rectangle(image.Width - 10, 0, 10, 10)));
            // The first segment runs along y 0, so the image's top-left strip must hold outline
            // pixels.
            Assert.True(DarkPixels(image, new Rectangle(0, 0, 10, 3)) > 0);
        }

        private static void Near(double x, double y, Vector3 v)
        {
            // Compares to three decimal places to absorb floating-point error from the transforms.
            Assert.Equal(x, v.X, 3);
            Assert.Equal(y, v.Y, 3);
        }

        [Fact]
        public void ElementsConvertRealUnitsAndCoordinateSystemsConsistently()
        {
            GDrawingCanvas canvas = Editor().DrawingCanvas;
            canvas.UsedUnit = GDrawingCanvas.GUsedUnit.Real;
            // Scale 10 turns one real unit into ten graphic units, which the rounded rectangle's
            // radius relies on below.
            canvas.RealToGraphicUnitScale = 10;
            GCoordinateSystem L = GCoordinateSystem.Local, G = GCoordinateSystem.Global, O = GCoordinateSystem.Origin, PL = GCoordinateSystem.ParentLocal;
            var parent = new GElementContainer();
            canvas.AddChild(parent);
            parent.SetOrigin(10, 20, L);
            parent.ScaleBy(2.0);
            var child = GRectangle.CreateRectangle();
            child.ScaleBy(2.0);
            parent.AddChild(child);
            child.SetData(0, 0, 10, 10, L);
            Vector3 p = child.ConvertToParentOrigin(new Vector3(5, 5), L);
            Near(0, -10, p);
            // Converting the point back from ParentOrigin to Local must give (5, 5) again.
            Near(5, 5, child.ConvertSysToSys(p, GCoordinateSystem.ParentOrigin, L));
            // The parent's and child's scales of 2 multiply, so global widths are 4 times local
            // widths for both plain and full bounds.
            Assert.Equal(4 * child.GetBounds(L).Width, child.GetBounds(G).Width, 3);
            Assert.Equal(4 * child.GetBounds(L).Width, child.GetFullBounds(G).Width, 3);
            Vector3 offset = child.GetOffset(PL);
            // A translation in ParentLocal must move the offset in that system by exactly 5.
            child.TranslateBy(5, 0, PL);
            Near(offset.X + 5, offset.Y, child.GetOffset(PL));

            var poly = GPolyline.CreatePolyline();
            canvas.AddChild(poly);
            poly.SetOrigin(1, 2, L);
            poly.AddPoint(3, 4, L);
            poly.AddPoint(5, 4, L);
            // StartNewSegment breaks the path, so the node's path has two figure starts. In GDI+
            // those are the path type entries equal to 0.
            poly.StartNewSegment();
            poly.AddLine(5, 6, 3, 6, L);
            poly.Update();
            Near(3, 4, poly.GetPoints(L)[0]);
            Assert.Equal(2, ((PPath)canvas.Layer.ChildrenReference.Single(n => n.Tag == poly)).PathReference.PathTypes.Count(t => t == 0));
            var spline = GSpline.CreateSpline();
            canvas.AddChild(spline);
            // A spline through the polyline's global points is expected to span about the same
            // width, within 0.1.
            spline.AddPoints(poly.GetPoints(G), G);
            Assert.Equal(poly.GetBounds(L).Width, spline.GetBounds(L).Width, 1);

            var rect = GRectangle.CreateRectangle();
            canvas.AddChild(rect);
            rect.SetOrigin(1, 2, L);
            rect.SetData(3, 4, 2, 2, L);
            // A 2 by 2 rectangle at (3, 4) has its centre at (4, 5).
            Near(4, 5, rect.GetCenter(L));
            Vector3 origin = rect.ConvertToGlobal(new Vector3(0, 0), O);
            // Two quarter turns in place must leave the global position of the Origin point
            // unchanged.
            rect.RotateInPlaceBy(90);
            rect.RotateInPlaceBy(90);
            Near(origin.X, origin.Y, rect.ConvertToGlobal(new Vector3(0, 0), O));

            var rounded = GRoundedRectangle.CreateRoundedRectangle();
            canvas.AddChild(rounded);
            rounded.SetData(10, 20, 40, 10, 1, RectangleCorners.LeftTop, G);
            // A 40 by 10 rectangle at (10, 20) has its centre at (30, 25).
            Near(30, 25, rounded.GetCenter(G));
            Assert.Equal(40, rounded.Width, 3);
            // The top-left arc starts one radius, 10 graphic units, below the top edge.
            PointF[] outline = ((PPath)canvas.Layer.ChildrenReference.Single(n => n.Tag == rounded)).PathReference.PathPoints;
            Assert.Equal(10, outline[0].Y - outline.Min(q => q.Y), 3);
        }
    }
}
