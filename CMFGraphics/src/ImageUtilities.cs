using System.Collections.Generic;
using System.IO;
using CMFAnalysisOutput;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LineCharts;
using LineChartControl;
using System.Drawing;
using System.Drawing.Imaging;
using Image = System.Drawing.Image;
using Size = System.Windows.Size;
using Point = System.Windows.Point;

namespace CMFGraphics
{
    /// <summary>
    /// Basic Image utilities
    /// </summary>
    public static class ImageUtilities
    {
        // Build the encoder dictionary
        private static Dictionary<string, ImageCodecInfo> encoders;
        public static Dictionary<string, ImageCodecInfo> Encoders
        {

            get
            {
                //get accessor that creates the dictionary on demand
                if (encoders == null)
                {
                    // The dictionary is created lazily and filled only while empty; it is keyed by
                    // lower-case MIME type, so two encoders with the same MIME type would make Add
                    // throw.
                    encoders = new Dictionary<string, ImageCodecInfo>();
                }

                //if the quick lookup isn't initialised, initialise it
                if (encoders.Count == 0)
                {
                    //get all the codecs
                    foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
                    {
                        // Keys are lower-cased so GetEncoderInfo can match regardless of the
                        // caller's casing.
                        encoders.Add(codec.MimeType.ToLower(), codec);
                    }
                }

                return encoders;
            }
        }


        /// <summary>
        /// Exact resize image to Width and Height
        /// </summary>
        /// <param name="image"></param>
        /// <param name="width">Exact Newly resize Image Width</param>
        /// <param name="height">Exact Newly resize Image Height</param>
        /// <returns></returns>
        public static Bitmap ResizeImage(Image image, int width, int height)
        {

            var destImage = new Bitmap(width, height);
            // The source DPI is copied so the resized bitmap keeps the same physical size
            // metadata.
            destImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            using (var graphics = Graphics.FromImage(destImage))
            {
                graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                // Drawing to the full target rectangle stretches the image without preserving
                // aspect ratio.
                graphics.DrawImage(image, 0, 0, destImage.Width, destImage.Height);
            }
            return destImage;
        }


        /// <summary>
        /// SaveJpeg - saves the image as a JPEG file with the given compression quality
        /// </summary>
        /// <param name="path">file name to save to</param>
        /// <param name="image">image instance</param>
        /// <param name="quality">compression between 0 and 100: over 75 is most effective</param>
        public static void SaveJpeg(string path, Image image, int quality)
        {
            // Jpeg image quality must be between 0 and 100, with 100 being the highest quality.
            if (quality < 0 || quality > 100)
            {
                // The message is passed as the parameter name argument, so it appears as ParamName
                // in the exception.
                throw new ArgumentOutOfRangeException(string.Format("Jpeg image quality must be between 0 and 100, with 100 being the highest quality.  A value of {0} was specified.", quality));
            }
            //create an encoder parameter for the image quality
            var qualityParam = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
            // get the jpeg codec
            var jpegCodec = GetEncoderInfo("image/jpeg");
            // Only the quality parameter is sent; the JPEG encoder uses its defaults for
            // everything else.
            var encoderParams = new EncoderParameters(1);
            encoderParams.Param[0] = qualityParam;
            // save the image using the codec and the encoder parameter
            image.Save(path, jpegCodec, encoderParams);
        }

        /// <summary>
        /// Helper method to retrieve the ImageCodecInfo instance with the given mime type
        /// </summary>
        /// <param name="mimeType"></param>
        /// <returns></returns>
        public static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            //do a case insensitive search for the mime type

            var lookupKey = mimeType.ToLower();

            ImageCodecInfo foundCodec = null;

            // Returns null when no encoder for the MIME type is installed rather than throwing.
            if (Encoders.ContainsKey(lookupKey))
            {
                foundCodec = Encoders[lookupKey];
            }
            return foundCodec;
        }

        public static Image DiaImg(LorvaraCMFGraphOutput data, string unit)
        {
            var chart = new LineChartControlLib();
            chart.RenderSize = new Size(400, 300);
            chart.Background = new SolidColorBrush(Colors.White);

            // The chart data and axes are set before layout so the measured chart reflects them.
            UpdateOutputCharts(chart, data, unit);
            double renderHeight = chart.RenderSize.Height;
            double renderWidth = chart.RenderSize.Width;
            // The chart is hosted in a Grid only so it can be laid out and rendered off-screen; it
            // never enters a visual tree on screen.
            var grid = new System.Windows.Controls.Grid { Children = { chart } };


            // Measure, Arrange and UpdateLayout must run before rendering, otherwise the grid has
            // no RenderSize and nothing is drawn into the bitmap.
            grid.Measure(new Size(renderWidth, renderHeight));

            grid.Arrange(new Rect(0, 0, renderWidth, renderHeight));

            grid.UpdateLayout();
           
            return GetBmpImage(grid, 0.8);
        }

        /// <summary>
        /// Create a Drawing form form a WPF Grid element
        /// </summary>
        /// <param name="grid"></param>
        /// <returns></returns>
        public static Image GetBmpImage(Grid grid, double scale)
        {
            //Get the height and width
            var renderHeight = grid.RenderSize.Height;

            var renderWidth = grid.RenderSize.Width;

            //Create bitmap at the right size, at 96 dpi.

            var target = new RenderTargetBitmap((int)renderWidth, (int)renderHeight, 96, 96, PixelFormats.Pbgra32);

            target.Render(grid);

            //Build the encoded image

            var encoder = new System.Windows.Media.Imaging.BmpBitmapEncoder();

            encoder.Frames.Add(BitmapFrame.Create(target));

            //Save the encoded bytes to a memory stream and then load them as a scaled image.
            byte[] dataArray;

            using (var ms = new MemoryStream())
            {

                encoder.Save(ms);
                dataArray = ms.ToArray();
              
            }

            // The bitmap is first encoded as BMP and reloaded through GDI+ so it can be resized
            // with System.Drawing; scale 0.8 on a 400x300 render gives a 320x240 result.
            using (var bmpStream = new MemoryStream(dataArray))
            using (var bmpImage = Image.FromStream(bmpStream))
                return ResizeImage(bmpImage, (int)(renderWidth * scale), (int)(renderHeight * scale));
        }

        /// <summary>
        /// Update caculated Data to the LineChart control and update chart to ui (Work for bot current and accumulated results)
        /// </summary>
        /// <param name="chartLib">LineChartControl</param>
        /// <param name="data">Chart data</param>
        /// <param name="YLabel">chart Y axis unit</param>
        public static void UpdateOutputCharts(LineChartControlLib chartLib, LorvaraCMFGraphOutput data, string YLabel)
        {
            //Clear all old Datas in the LineChart
            chartLib.DataCollection.DataList.Clear();

            //If no data then return an empty LineChart
            if (!data.Xi.Any(x => x != 0) && !data.Yi.Any(x => x != 0))
                return;

            //Create a DataSeries to load dash point's data into it, 
            //And then add the dataSeries to the LineChart
            var lineData = new DataSeries();

            // assemble results
            for (var i = 0; i < data.Xi.Count; i++)
            {
                // Xi and Yi are read by the same index, so Yi must have at least as many entries
                // as Xi or indexing throws.
                var x = data.Xi[i];
                var y = data.Yi[i];
                lineData.LineSeries.Points.Add(new Point(x, y));
            }

            // Bounds are rounded outward to whole numbers so every point stays inside the axes;
            // the casts to int truncate values beyond int range.
            var ceilingY = Math.Ceiling(data.MaxY);
            var floorY = Math.Floor(data.MinY);
            var ceilingX = Math.Ceiling(data.MaxX);
            var floorX = Math.Floor(data.MinX);

            chartLib.Ymax = (int)ceilingY;
            chartLib.Ymin = (int)floorY;
            // The Y axis is split into five ticks; with MinY 0.3 and MaxY 9.2 the range becomes 0
            // to 10 and YTick is 2. A zero-width range gives a tick of 0.
            chartLib.YTick = ((int)ceilingY - (int)floorY) / 5d;
            chartLib.Xmax = (int)ceilingX;
            chartLib.Xmin = (int)floorX;
            // The X axis is split into ten ticks; MinX 0 and MaxX 50 give XTick 5.
            chartLib.XTick = ((int)ceilingX - (int)floorX) / 10d;

            chartLib.XLabel = "m";
            chartLib.YLabel = YLabel;
            chartLib.Title = "";
            // Set the line style for the data series
            lineData.Symbols.SymbolType = Symbols.SymbolTypeEnum.Circle;
            // Symbols take the series line color, so markers and line always match.
            lineData.Symbols.BorderColor = lineData.LineColor;
            lineData.Symbols.SymbolSize = 3;
            lineData.LineThickness = 1;

            //Add Data series to LineChart
            chartLib.DataCollection.DataList.Add(lineData);
        }
    }
}
