/*
 * Renders the slab graphs from a built model to images and checks that each one follows changes to
 * the model. It also checks the image helpers for resizing, JPEG saving and encoder lookup. Model
 * builds one reference slab, and Differences compares two renders. Each graph test draws, edits
 * the model, draws again and expects the pictures to differ. LoadsProbe subclasses the loads graph
 * so a test can read where its rectangles were placed.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using CMFDataModel;
using CMFGraphics;
using CMFShared.DataStructure;
using GLib;
using GLib.GDrawing.GElement;
using Xunit;

namespace CMF.Tests
{
    public class CMFGraphicsTests
    {
        /// <summary>
        /// Returns a new model on each call, so a test can change it without affecting the others.
        /// It is a BS5950 slab with no props, Deck60 at 0.9, single A193 mesh, no bar, additional
        /// loading switched on and one parallel load running from 500 to 2500.
        /// </summary>
        private static LorvaraCMFModelData Model(LorvaraCMFSpanType spanType)
        {
            var model = new LorvaraCMFModelData() { DesignCode = LorvaraCMFDesignCode.BS5950, ApplyAddLoading = true };
            model.SpanData.SpanType = spanType;
            model.SpanData.SpanLength1 = 3;
            model.SpanData.SpanLength2 = 3;
            model.SpanData.SupportWidth = 100;
            model.SpanData.DeckPropWidth = 100;
            model.SpanData.DeckProppingNumber = LorvaraCMFDeckProppingNumber.NOPROPS;
            model.SlabData.Depth = 150;
            model.ProfileData.Name = "Deck60";
            model.ProfileData.Thk = 0.9;
            model.ReinforcementData.ReinforcementType = LorvaraCMFReinforcementType.Mesh;
            model.ReinforcementData.MeshType = LorvaraCMFMeshType.A193;
            model.ReinforcementData.MeshLayer = LorvaraCMFMeshLayer.Single;
            model.ReinforcementData.MeshCover = 30;
            model.BarData.Diameter = LorvaraCMFBarDiameter.None;
            model.AdditionalParallelLoads.Add(new LorvaraCMFParallelLoad() { Name = "P1", Width = 300, StartDistance = 500, EndDistance = 2500, LiveComponent = 1 });
            return model;
        }

        /// <summary>
        /// Subclass used only to read the graph's m_Drawing after UpdateView has filled it.
        /// </summary>
        private class LoadsProbe : LorvaraCMFAddLoadsGraph
        {
            /// <summary>The middle across the slab of each rectangle, the slab's first.</summary>
            public double[] Middles()
            {
                // Rounding to whole units lets the caller compare exact doubles. The order follows
                // the drawing's children, with non-rectangles skipped.
                return m_Drawing.Children.OfType<GRectangle>().Select(r => r.GetBounds(GCoordinateSystem.Global)).Select(r => Math.Round(r.Y + r.Height / 2)).ToArray();
            }
        }

        /// <summary>
        /// Samples every second column and row, a quarter of the pixels, which is enough to catch a
        /// changed drawing. Both images must be Bitmaps, and b must be at least as large as a, or
        /// the cast or GetPixel throws.
        /// </summary>
        private static int Differences(Image a, Image b)
        {
            Bitmap x = (Bitmap)a, y = (Bitmap)b;
            int count = 0;
            for (int i = 0; i < x.Width; i += 2)
                for (int j = 0; j < x.Height; j += 2)
                    if (x.GetPixel(i, j) != y.GetPixel(i, j))
                        count++;
            return count;
        }

        [Fact]
        public void ResizeStretchesToTheExactSizeAndKeepsResolution()
        {
            // Going from 40 by 20 to 10 by 30 changes the aspect ratio, so the result must be
            // stretched rather than fitted. The 150 dpi set here is expected to carry over.
            var image = new Bitmap(40, 20);
            image.SetResolution(150, 150);
            Bitmap resized = ImageUtilities.ResizeImage(image, 10, 30);
            Assert.Equal(new Size(10, 30), resized.Size);
            Assert.Equal(150, resized.HorizontalResolution);
        }

        [Fact]
        public void SaveJpegWritesAtTheQualityGivenAndRejectsQualityOutOfRange()
        {
            var image = new Bitmap(64, 64);
            // Diagonal lines in changing colours give the encoder detail to lose, so quality 5
            // writes a clearly smaller file than quality 100.
            using (Graphics g = Graphics.FromImage(image))
                for (int i = 0; i < 64; i += 4)
                    g.DrawLine(new Pen(Color.FromArgb(i * 4, 255 - i * 4, i)), 0, i, 64, 63 - i);
            // GetTempFileName creates both files empty. SaveJpeg overwrites them, and the finally
            // block deletes them even when an assertion fails.
            string low = Path.GetTempFileName(), high = Path.GetTempFileName();
            try
            {
                ImageUtilities.SaveJpeg(low, image, 5);
                ImageUtilities.SaveJpeg(high, image, 100);
                using (Image read = Image.FromFile(high))
                {
                    Assert.Equal(ImageFormat.Jpeg, read.RawFormat);
                    Assert.Equal(image.Size, read.Size);
                }
                Assert.True(new FileInfo(low).Length < new FileInfo(high).Length);
            }
            finally
            {
                File.Delete(low);
                File.Delete(high);
            }
            // Quality 100 was accepted above, while 101 and -1 must throw
            // ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => ImageUtilities.SaveJpeg(low, image, 101));
            Assert.Throws<ArgumentOutOfRangeException>(() => ImageUtilities.SaveJpeg(low, image, -1));
        }

        [Fact]
        public void EncoderLookupIgnoresCaseAndGivesNullForUnknownTypes()
        {
            // "IMAGE/PNG" still finds the PNG encoder, so the MIME type is matched regardless of
            // case. An unknown type yields null rather than an exception.
            Assert.Equal(ImageFormat.Png.Guid, ImageUtilities.GetEncoderInfo("IMAGE/PNG").FormatID);
            Assert.Null(ImageUtilities.GetEncoderInfo("image/unknown"));
        }

        [Fact]
        public void CrossSectionFollowsMeshLayersAndBar()
        {
            // Each call builds a fresh 300 by 200 graph, so renders taken before and after a model
            // change are independent.
            Func<LorvaraCMFModelData, Image> draw = m =>
            {
                var graph = new LorvaraCMFCrossSectionGraph() { Width = 300, Height = 200 };
                graph.UpdateView(m);
                return graph.ToImage();
            };
            var model = Model(LorvaraCMFSpanType.SINGLESPAN);
            Image single = draw(model);
            Assert.Equal(new Size(300, 200), single.Size);
            model.ReinforcementData.MeshLayer = LorvaraCMFMeshLayer.Double;
            Image two = draw(model);
            // The bar is set before both comparisons, so the third render, made inside the last
            // assertion, includes the 12 bar at axis distance 40.
            model.BarData.Diameter = LorvaraCMFBarDiameter._12;
            model.BarData.AxisDistance = 40;
            Assert.NotEqual(0, Differences(single, two));
            Assert.NotEqual(0, Differences(two, draw(model)));
        }

        [Fact]
        public void GeneralArrangementFollowsSpansAndProps()
        {
            // ToImage's argument scales the 500 by 150 control, so scale 2 gives a 1000 by 300
            // image.
            Func<LorvaraCMFModelData, float, Image> draw = (m, scale) =>
            {
                var graph = new LorvaraCMFGeneralArrangementGraph { Size = new Size(500, 150) };
                graph.UpdateView(m, 0.8f);
                return graph.ToImage(scale);
            };
            var model = Model(LorvaraCMFSpanType.SINGLESPAN);
            Image one = draw(model, 1f);
            Assert.Equal(new Size(500, 150), one.Size);
            Assert.Equal(new Size(1000, 300), draw(model, 2f).Size);
            model.SpanData.SpanType = LorvaraCMFSpanType.DOUBLESPAN;
            Image two = draw(model, 1f);
            // Props are added after the double-span render, so the last comparison isolates the
            // effect of one prop.
            model.SpanData.DeckProppingNumber = LorvaraCMFDeckProppingNumber.ONEPROPS;
            Assert.NotEqual(0, Differences(one, two));
            Assert.NotEqual(0, Differences(two, draw(model, 1f)));
        }

        [Fact]
        public void AdditionalLoadsDrawEachLoad()
        {
            Func<LorvaraCMFModelData, Image> draw = m =>
            {
                var graph = new LorvaraCMFAddLoadsGraph() { Width = 350, Height = 250 };
                graph.UpdateView(m);
                return graph.ToImage();
            };
            var model = Model(LorvaraCMFSpanType.SINGLESPAN);
            Image parallel = draw(model);
            // Each added load must change the picture: first the perpendicular load, then the
            // point load on top of it.
            model.AdditionalPerpendicularLoads.Add(new LorvaraCMFPerpendicularLoad() { Name = "L1", Width = 200, Location = 1000 });
            Image perpendicular = draw(model);
            model.AdditionalPointLoads.Add(new LorvaraCMFPointLoad() { Name = "Q1", Width = 300, Length = 300, Location = 2000 });
            Assert.NotEqual(0, Differences(parallel, perpendicular));
            Assert.NotEqual(0, Differences(perpendicular, draw(model)));

            // Parallel and point loads share one spread across the 1500 mm wide slab.
            var probe = new LoadsProbe();
            probe.UpdateView(model);
            // The first value, 750, is half of the 1500 slab width. The other three are the
            // middles of the three loads, in the order their rectangles appear among the drawing's
            // children.
            Assert.Equal(new double[] { 750, 500, 750, 1000 }, probe.Middles());
        }
    }
}
