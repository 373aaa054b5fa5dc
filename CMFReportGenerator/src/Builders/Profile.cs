/*
 * Writes the profile section for an analysed model: deck details, deck and composite section
 * properties, and an optional cross-section image, all inside a keep-together container that
 * SetDefaultContainer closes at the end. The same variable tbl is reused for three tables. Each
 * caption placed with AddTableText takes its left edge from whichever table tbl holds at that
 * moment.
 */
namespace CMFReportGenerator.Builders
{
    using CMFAnalysisOutput;
    using CMFDataModel;
    using CMFReportGenerator.Core;
    using CMFReportGenerator.Tables;
    using CMFShared;
    using CMFShared.DataStructure;

    internal class Profile
    {
        public static void Build(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model)
        {
            // The return comes before StartKeepTogetherContainer, so an unanalysed model leaves no
            // container open.
            if (model.IsAnalysed() == false)
                return;

            var analysisOutput = LorvaraReportHelper.GetAnalysisOutput(model);

            reportGenerator.AddEmptyLine();
            reportGenerator.StartKeepTogetherContainer();

            // Heading
            reportGenerator.AddHeader1(string.Format("5.Profile"));

            // Profile Details
            reportGenerator.AddHeader2(string.Format("• Profile Details"));
            LorvaraCMFCommonTable tbl = new LorvaraCMFCommonTable();

            tbl.AddRow("Profile Type", model.ProfileData.Name, "Nominal Sheet Thickness", string.Format("{0} mm", LorvaraReportHelper.FM(analysisOutput.NominalSheetThk)));
            tbl.AddRow("Profile Yield", string.Format("{0} N/mm²", analysisOutput.DeckYield), "Effective Sheet Thickness", string.Format("{0} mm", LorvaraReportHelper.FM(analysisOutput.DesignSheetThk)));
            tbl.AddRow("Permanent Shuttering?", model.ProfileData.PermanentShuttering.Label, "", "");
            reportGenerator.AddCommonTable(tbl);

            // Section Properties
            reportGenerator.AddHeader2(string.Format("• Section Properties"));
            reportGenerator.AddText("*** Note - 1: All values of inertia are expressed in steel units");
            reportGenerator.AddText("*** Note - 2: Average inertia is used for deflection calculations for the composite stage");
            reportGenerator.AddText("*** Note - 3: Cracked dynamic inertia is used for natural frequency calculation");
            // At this point tbl is still the profile-details table, so the DECK PROFILE caption
            // aligns with it; reassigning tbl earlier would move the caption.
            reportGenerator.AddTableText("DECK PROFILE", tbl.ReportItem.Left);

            tbl = new LorvaraCMFCommonTable();

            // Inertias are divided by 10000, the mm4-to-cm4 factor; for example, 4,500,000 becomes
            // 450 cm4/m.
            tbl.AddRow("Sagging Inertia, Iy", string.Format("{0} cm4/m", LorvaraReportHelper.FM(analysisOutput.deck_Ix / 10000)), "Cross section area", string.Format("{0} mm²/m", LorvaraReportHelper.FM(analysisOutput.deck_ap)));

            // Only Eurocode adds the effective cross-section cell; other codes get a two-cell
            // hogging row.
            if (model.DesignCode == LorvaraCMFDesignCode.Eurocode)
                tbl.AddRow("Hogging Inertia, Iy", string.Format("{0} cm4/m", LorvaraReportHelper.FM(analysisOutput.deck_Ixh / 10000)), "Effective cross section", string.Format("{0} mm²/m", LorvaraReportHelper.FM(analysisOutput.deck_ape)));
            else
                tbl.AddRow("Hogging Inertia, Iy", string.Format("{0} cm4/m", LorvaraReportHelper.FM(analysisOutput.deck_Ixh / 10000)));

            reportGenerator.AddCommonTable(tbl);

            // Here tbl is the deck-properties table, which gives the COMPOSITE caption the same
            // left edge.
            reportGenerator.AddTableText("COMPOSITE", tbl.ReportItem.Left);

            tbl = new LorvaraCMFCommonTable();

            tbl.AddRow("Inertia, Iy - Uncracked", string.Format("{0} cm4/m", LorvaraReportHelper.FM(analysisOutput.slab_Ixu / 10000)), "Inertia, Iy - Cracked", string.Format("{0} cm4/m", LorvaraReportHelper.FM(analysisOutput.slab_Ixc / 10000)));
            // These average and dynamic cracked inertias are the values the notes above name for
            // deflection and natural frequency.
            tbl.AddRow("Average inertia", string.Format("{0} cm4/m", LorvaraReportHelper.FM(analysisOutput.AverageInertia / 10000)), "Cracked inertia (dynamic)", string.Format("{0}  cm4/m", LorvaraReportHelper.FM(analysisOutput.deck_Ix_dyn / 10000)));

            // The mk method shows both Mr and Kr, with Kr fixed to six decimals (0.0123 prints as
            // 0.012300). Any other method shows a single Tau value read from the same
            // ShearBondCoeff field.
            if (model.DesignSettings.ShearDesignMethod == LorvaraCMFShearDesignMethod.mk)
                tbl.AddRow("Shear bond coefficient, Mr", string.Format("{0}", LorvaraReportHelper.FM(analysisOutput.ShearBondCoeff)), "Shear bond coefficient, Kr", string.Format("{0:0.000000}", analysisOutput.DeckKr));
            else
                tbl.AddRow("Shear bond coefficient, Tau", string.Format("{0}", LorvaraReportHelper.FM(analysisOutput.ShearBondCoeff)), "", "");

            tbl.AddRow("Concrete volume", string.Format("{0}  m³/m/m", LorvaraReportHelper.FM(analysisOutput.ConcreteVolume)));
            reportGenerator.AddCommonTable(tbl);

            // 3D Diagram
            if (LorvaraReportHelper.Options.PrintingFullOutput && LorvaraReportHelper.Options.PrintingProfileDetails)
            {
                reportGenerator.AddHeader2(string.Format("• Cross Section Details"));
                reportGenerator.AddImage(LorvaraReportHelper.CLSCompliant("ProfileImg" + model.GUID));
            }

            reportGenerator.SetDefaultContainer();
        }
    }
}
