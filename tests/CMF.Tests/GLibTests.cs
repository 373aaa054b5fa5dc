using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GCore;
using GCore.Nodes;
using GLib;
using GLib.GDrawing;
using GLib.GDrawing.GElement;
using GLib.GGraph;
using Xunit;

namespace CMF.Tests
{
    public class GLibTests
    {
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
            return new GEditor { Size = new Size(600, 500) };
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

            canvas.ZoomToFit();

            RectangleF drawing = canvas.Camera.UnionOfLayerFullBounds;
            RectangleF view = canvas.Camera.ViewBounds;
            Assert.True(canvas.Camera.ViewScale < 1);
            Assert.True(view.Contains(RectangleF.Inflate(drawing, -1, -1)));
            Assert.True(drawing.Width > 1000);
            // The fixed-height text is scaled against the zoom so it keeps its screen size.
            Assert.Equal(1 / canvas.Camera.ViewScale, text.GetFullBounds(GCoordinateSystem.Local).Width / text.GetBounds(GCoordinateSystem.Local).Width, 2);

            Image image = canvas.Camera.ToImage(600, 500, Brushes.White);
            PointF c = canvas.Camera.ViewToLocal(new PointF(1000, 1100));
            Assert.True(DarkPixels(image, new Rectangle((int)c.X - 3, (int)c.Y - 3, 7, 7)) > 0);
            Assert.Equal(0, DarkPixels(image, new Rectangle((int)c.X + 10, (int)c.Y - 3, 7, 7)));
        }

        [Fact]
        public void J10_GraphEditorDrawsAnItemWithCurveAxesAndTitle()
        {
            var editor = Editor();
            editor.EditorType = EditorType.Graph;
            Assert.Equal("GGraphEditor", editor.Controls.Cast<Control>().Single().GetType().Name);
            GGraphCanvas graphs = editor.GraphCanvas;
            GGraphItem item = graphs.CreateGraphItem();
            var curve = new GGraphItem.GCurveInfo { Lable = "deflection", CurveColor = Color.Red };
            curve.Data = new[] { new Vector3(0, 0), new Vector3(2, 4), new Vector3(4, 1) };
            item.AddCurve(curve);
            item.SetAxisInfo(new GGraphItem.GAxisInfo { Axis = GGraphItem.GGraphAxis.X, Text = "Span", MaxScale = 5 });
            item.SetAxisInfo(new GGraphItem.GAxisInfo { Axis = GGraphItem.GGraphAxis.Y, Text = "Load" });
            item.SetTitleInfo("Graph", new Font(FontFamily.GenericSansSerif, 12), Color.Blue, true);
            graphs.AddGraphItem(item);

            Assert.Equal(1, graphs.GraphCount);
            Assert.Equal(new[] { 2.0, 4.0 }, new[] { curve.Data[1].X, curve.Data[1].Y });
            Image image = item.GetImage();
            Assert.True(image.Width > 0 && DarkPixels(image, new Rectangle(0, 0, image.Width, image.Height)) > 100);
            graphs.RemoveGraphItem(item);
            Assert.Equal(0, graphs.GraphCount);
        }
    }
}
