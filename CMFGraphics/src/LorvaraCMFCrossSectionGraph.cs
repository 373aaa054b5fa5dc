/*
 * Draws a slab cross-section over two 300 mm deck pitches, with y growing downward from the slab
 * top. It builds the sheet outline first, then reuses those points in reverse to close the
 * concrete polygon, so concrete and sheet share one edge. The reinforcement note depends on
 * whether mesh is selected, and a bar is drawn only when the model says one applies. Dimensions
 * and labels are added last, before EndView fits the view.
 */
using System.Collections.Generic;
using System.Drawing;
using CMFDataModel;
using CMFShared.DataStructure;

namespace CMFGraphics
{
    /// <summary>
    /// Cross-section of the slab over two pitches of the deck: concrete, sheet, mesh or fibre
    /// note, bar, and dimension texts (mm, y downwards from the slab top).
    /// </summary>
    public class LorvaraCMFCrossSectionGraph : LorvaraCMFGraphBase
    {
        private const double Pitch = 300;
        private const int Pitches = 2;

        public void UpdateView(LorvaraCMFModelData model)
        {
            BeginView(18);
            double h = model.SlabData.Depth;
            double dp = model.GetProfileDepth();
            double w = Pitch * Pitches;

            // sheet: per pitch half a crest, a web down, the trough, a web up, half a crest
            var sheet = new List<PointF>();
            for (int i = 0; i < Pitches; i++)
            {
                double x0 = i * Pitch;
                // Each pair is (fraction of the pitch, depth). With h = 130 and dp = 60, the first
                // pitch runs (0,70), (60,70), (90,130), (210,130), (240,70), (300,70). The crests
                // therefore sit at h - dp and the trough at the slab soffit h.
                foreach (double[] p in new[] { new[] { 0, h - dp }, new[] { 0.2, h - dp }, new[] { 0.3, h }, new[] { 0.7, h }, new[] { 0.8, h - dp }, new[] { 1, h - dp } })
                    sheet.Add(new PointF((float)(x0 + p[0] * Pitch), (float)p[1]));
            }
            var concrete = new List<PointF> { new PointF(0, 0), new PointF((float)w, 0) };
            // After the two top corners, walking the sheet from right to left closes the outline
            // without it crossing itself.
            for (int i = sheet.Count - 1; i >= 0; i--)
                concrete.Add(sheet[i]);
            AddPolyline(concrete.ToArray(), Color.Gray, 0, new SolidBrush(Color.Gainsboro));
            AddPolyline(sheet.ToArray(), Color.SteelBlue, (float)model.ProfileData.Thk, null);

            if (model.IsMeshSelected())
            {
                double cover = model.ReinforcementData.MeshCover;
                AddLine(0, cover, w, cover, Color.Red);
                string text = string.Format("{0} mesh, cover {1} mm", model.ReinforcementData.MeshType, cover);
                // the second layer lies at the cover above the deck crests
                if (model.ReinforcementData.MeshLayer == LorvaraCMFMeshLayer.Double)
                {
                    AddLine(0, h - dp - cover, w, h - dp - cover, Color.Red);
                    text += ", 2 layers";
                }
                AddText(text, w / 2, -m_FontSize);
            }
            else
            {
                AddText(string.Format("Fibre reinforcement {0}", model.ReinforcementData.FibreType), w / 2, -m_FontSize);
            }

            if (model.IsBarApplicable())
            {
                double axis = model.BarData.AxisDistance;
                for (int i = 0; i < Pitches; i++)
                    AddCircle((i + 0.5) * Pitch, h - axis, model.BarData.Diameter.Value, Color.DarkRed);
                AddText(string.Format("Bar {0} mm, axis distance {1} mm", model.BarData.Diameter, axis), w / 2, h + 3 * m_FontSize);
            }

            AddDimension(w + m_FontSize, 0, w + m_FontSize, h);
            AddText(string.Format("{0} mm", h), w + 2 * m_FontSize, h / 2, true);
            AddDimension(-m_FontSize, h - dp, -m_FontSize, h);
            AddText(string.Format("{0} mm", dp), -6 * m_FontSize, h - dp / 2);
            AddText(string.Format("{0}, t = {1} mm", model.ProfileData.Name, model.ProfileData.Thk), w / 2, h + 1.5 * m_FontSize);
            EndView();
        }
    }
}
