/*
 * Adds a page-broken section of bending-moment, shear-force and deflection diagrams for an
 * analysed model. Each image name is built from a fixed prefix plus the model GUID.
 */
namespace CMFReportGenerator.Builders
{
    using System;
    using CMFAnalysisOutput;
    using CMFDataModel;
    using CMFReportGenerator.Core;
    using CMFReportGenerator.Tables;
    using CMFShared;
    using CMFShared.DataStructure;

    internal class GraphicalResults
    {
        public static void Build(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData m)
        {
            // Nothing is written when the model is unanalysed, when it uses permanent shuttering,
            // or when either the full-output option or the graphs option is off.
            if (!m.IsAnalysed() || m.ProfileData.PermanentShuttering == LorvaraCMFPermanentShuttering.Yes || !LorvaraReportHelper.Options.PrintingFullOutput || !LorvaraReportHelper.Options.PrintingGraphs)
                return;

            // Heading
            reportGenerator.AddPageBreak(BreakLocation.Start, false);
            reportGenerator.AddHeader1(string.Format("10.Graphical Results"));

            reportGenerator.AddHeader2(string.Format("• Bending Moment"));
            reportGenerator.AddImage(LorvaraReportHelper.CLSCompliant("MomentDiaImg" + m.GUID));

            reportGenerator.AddHeader2(string.Format("• Shear Force"));
            reportGenerator.AddImage(LorvaraReportHelper.CLSCompliant("ShearDiaImg" + m.GUID));

            reportGenerator.AddHeader2(string.Format("• Deflection"));
            reportGenerator.AddImage(LorvaraReportHelper.CLSCompliant("DefDiaImg" + m.GUID));
        }
    }
}
