/*
 * Draws the slab in elevation over one or two spans, converting span lengths from m to mm so they
 * share units with the support and prop widths. A single loop walks the support positions. It
 * draws a support at each one and, between supports, evenly spaced props and the span dimension.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using CMFDataModel;

namespace CMFGraphics
{
    /// <summary>
    /// General arrangement in elevation (mm): the slab over its span or spans, the supports and
    /// the props at their widths, with span lengths and widths written below.
    /// </summary>
    public class LorvaraCMFGeneralArrangementGraph : LorvaraCMFGraphBase
    {
        public void UpdateView(LorvaraCMFModelData model, float textScale)
        {
            DrawingCanvas.TextScale = textScale;
            var spans = new List<double> { model.SpanData.SpanLength1 * 1000 };
            if (model.IsSpan2Applicable())
                spans.Add(model.SpanData.SpanLength2 * 1000);
            double total = spans.Sum();
            BeginView(total / 40);

            double h = model.SlabData.Depth;
            double post = total / 12;
            double sw = model.SpanData.SupportWidth;
            double pw = model.SpanData.DeckPropWidth;
            int props = model.IsDeckProppingWidthApplicable() ? model.SpanData.DeckProppingNumber.PrisaviaValue : 0;
            double widthRow = h + post + m_FontSize;
            double spanRow = widthRow + 2 * m_FontSize;

            AddRectangle(0, 0, total, h, Color.Gray, Color.Gainsboro);
            double x = 0;
            // The loop runs spans.Count + 1 times so the last support is drawn at the far end. The
            // break stops there before spans[s] would be read past the list.
            for (int s = 0; s <= spans.Count; s++)
            {
                AddRectangle(x - sw / 2, h, sw, post, Color.Black, Color.DimGray);
                AddText(string.Format("{0} mm", sw), x, widthRow);
                if (s == spans.Count)
                    break;

                for (int i = 1; i <= props; i++)
                {
                    // Props split each span into props + 1 equal parts. With a 6000 mm span and 2
                    // props, they stand at 2000 and 4000 mm from the span start.
                    double px = x + spans[s] * i / (props + 1);
                    AddRectangle(px - pw / 2, h, pw, post, Color.DimGray, Color.White);
                    AddText(string.Format("{0} mm", pw), px, widthRow);
                }
                AddDimension(x, spanRow, x + spans[s], spanRow);
                AddText(string.Format("{0:0.00} m", spans[s] / 1000), x + spans[s] / 2, spanRow + m_FontSize);
                x += spans[s];
            }
            EndView();
        }
    }
}
