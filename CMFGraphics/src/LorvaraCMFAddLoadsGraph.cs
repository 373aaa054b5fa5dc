using System.Collections.Generic;
using System.Drawing;
using CMFDataModel;

namespace CMFGraphics
{
    /// <summary>
    /// The slab in plan (mm, x along the spans) with its additional loads: parallel loads as
    /// strips from their start to end distance, perpendicular loads across the slab at their
    /// location, point loads as patches of their length and width; each labelled with its name.
    /// The model gives no position across the slab, so parallel and point loads are spread evenly
    /// across it together, each on its own line.
    /// </summary>
    public class LorvaraCMFAddLoadsGraph : LorvaraCMFGraphBase
    {
        public void UpdateView(LorvaraCMFModelData model)
        {
            double l1 = model.SpanData.SpanLength1 * 1000;
            double total = model.IsSpan2Applicable() ? l1 + model.SpanData.SpanLength2 * 1000 : l1;
            double b = total / 2;
            BeginView(total / 35);

            AddRectangle(0, 0, total, b, Color.Gray, Color.WhiteSmoke);
            foreach (double x in model.IsSpan2Applicable() ? new[] { 0, l1, total } : new[] { 0, total })
                AddLine(x, 0, x, b, Color.Black);

            int p = model.AdditionalParallelLoads.Count, n = p + model.AdditionalPointLoads.Count;
            for (int i = 0; i < p; i++)
            {
                LorvaraCMFParallelLoad load = model.AdditionalParallelLoads[i];
                double y = b * (i + 1) / (n + 1);
                AddLoad(load, load.StartDistance, y - load.Width / 2, load.EndDistance - load.StartDistance, load.Width, (load.StartDistance + load.EndDistance) / 2, y);
            }
            foreach (LorvaraCMFPerpendicularLoad load in model.AdditionalPerpendicularLoads)
                AddLoad(load, load.Location - load.Width / 2, 0, load.Width, b, load.Location, -m_FontSize);

            for (int i = p; i < n; i++)
            {
                LorvaraCMFPointLoad load = model.AdditionalPointLoads[i - p];
                double y = b * (i + 1) / (n + 1);
                AddLoad(load, load.Location - load.Length / 2, y - load.Width / 2, load.Length, load.Width, load.Location, y + load.Width / 2 + m_FontSize);
            }
            EndView();
        }

        private void AddLoad(LorvaraCMFLoad load, double x, double y, double width, double height, double textX, double textY)
        {
            Color color = Color.FromName(load.Color);
            AddRectangle(x, y, width, height, color, Color.FromArgb(90, color));
            AddText(load.Name, textX, textY);
        }
    }
}
