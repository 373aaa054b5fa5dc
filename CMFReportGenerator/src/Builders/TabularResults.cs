/*
 * Adds a page-broken table of bending moment, shear force and deflection at each tabulated
 * distance, read from the TabularResults of the analysis output.
 */
namespace CMFReportGenerator.Builders
{
    using System.Linq;
    using CMFAnalysisOutput;
    using CMFDataModel;
    using CMFReportGenerator.Core;
    using CMFReportGenerator.Tables;
    using CMFShared;
    using CMFShared.DataStructure;

    internal class TabularResults
    {
        public static void Build(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData m)
        {
            // The table is skipped under the same four conditions as the graphical results: an
            // unanalysed model, permanent shuttering, or the full-output or tabular option
            // switched off.
            if (!m.IsAnalysed() || m.ProfileData.PermanentShuttering == LorvaraCMFPermanentShuttering.Yes || !LorvaraReportHelper.Options.PrintingFullOutput || !LorvaraReportHelper.Options.PrintingTabular)
                return;

            // Heading
            reportGenerator.AddPageBreak(BreakLocation.Start, false);
            reportGenerator.AddHeader2(string.Format("• Tabular Results"));

            var tbl = new LorvaraCMFCommonTable();
            tbl.ColWidths = new double[] { 1.5, 1.5, 1.5, 1.5 };
            reportGenerator.AddCommonTable(tbl);

            tbl.AddRow("Distance from left (m)", "Bending Moment (kNm)", "Shear Force (kN)", "Deflection (mm)");

            var analysisOutput = LorvaraReportHelper.GetAnalysisOutput(m);

            // Each entry adds one row, in array order, with each of its four values passed through
            // FM; an empty array leaves only the header row.
            for (int i = 0; i < analysisOutput.TabularResults.Length; i++)
            {
                var res = analysisOutput.TabularResults[i];
                tbl.AddRow(LorvaraReportHelper.FM(res.Dis), LorvaraReportHelper.FM(res.Mom), LorvaraReportHelper.FM(res.Shear), LorvaraReportHelper.FM(res.Def));
            }
        }
    }
}
