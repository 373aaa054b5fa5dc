/*
 * Writes the loading section for an analysed model. It starts with a table of uniform loads taken
 * from the analysis output, follows with tables of parallel, perpendicular and point additional
 * loads taken from the model, and ends with an optional loading diagram. Column labels switch
 * between BS5950 terms (Live, Super-dead) and the Variable/Permanent terms used for other codes.
 * Each additional-load block falls back to the text "Not applied" when additional loading is
 * switched off or its list is empty.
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

    internal class LoadingDetails
    {
        public static void Build(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model)
        {
            // For unanalysed models the whole section is skipped, before GetAnalysisOutput is
            // called.
            if (model.IsAnalysed() == false)
                return;

            var analysisOutput = LorvaraReportHelper.GetAnalysisOutput(model);

            reportGenerator.AddHeader1(string.Format("4.Loading Details"));
            var tbl = new LorvaraCMFCommonTable();

            // Every uniform-load value goes through Frm, so every one of these cells carries the
            // kN/m² unit.
            tbl.AddRow("Concrete weight (wet)", Frm(analysisOutput.WetConcreteWeight), "Concrete weight (dry)", Frm(analysisOutput.DryConcreteWeight));
            tbl.AddRow("Decking self weight", Frm(analysisOutput.DeckSelfWeight), "Imposed (occupancy)", Frm(analysisOutput.Imposed));
            tbl.AddRow("Reinforcement self weight", Frm(analysisOutput.ReinfSelfWeight), "Ceilings / services", Frm(analysisOutput.CeilingAndServices));
            tbl.AddRow("Construction load", Frm(analysisOutput.lLoad_ilc), "Finishes", Frm(analysisOutput.Finishes));

            string ctrlPatchLbl = "";
            string ctrlPatch = "";
            // The patch label and value are filled in only for Eurocode; otherwise the empty
            // strings keep Partitions in the right-hand columns of this row.
            if (model.DesignCode == LorvaraCMFDesignCode.Eurocode)
            {
                ctrlPatchLbl = "Construction load patch";
                ctrlPatch = Frm(analysisOutput.lLoad_ilc);
            }
            tbl.AddRow(ctrlPatchLbl, ctrlPatch, "Partitions", Frm(analysisOutput.Partitions));

            // The blank left cells place the screed entry alone in the right-hand pair.
            tbl.AddRow("", "", "Screed self weight", Frm(analysisOutput.Screeds));
            reportGenerator.AddCommonTable(tbl);

            // These labels carry kN/m units for the two line-load tables; they are rebuilt with kN
            // units before the point-load table.
            string variable = string.Format("{0}  (kN/m)", model.DesignCode == LorvaraCMFDesignCode.BS5950 ? "Live" : "Variable");
            string permanent = string.Format("{0}  (kN/m)", model.DesignCode == LorvaraCMFDesignCode.BS5950 ? "Super-dead" : "Permanent");

            reportGenerator.AddHeader2(string.Format("• Parallel Loading"));
            // Both the ApplyAddLoading switch and a non-empty list are required; if either is
            // missing, "Not applied" is printed under the heading instead.
            if (model.ApplyAddLoading && model.AdditionalParallelLoads.Count > 0)
            {
                var plTable = new LorvaraCMFCommonTable();
                plTable.ColWidths = new double[] { 0.75, 0.75, 0.75, 0.75, 0.75, 0.75, 0.75 };
                reportGenerator.AddCommonTable(plTable);

                // The first row holds the column titles. Each load then adds one row in the same
                // order: name, super-dead component, live component, width, thickness, start
                // distance and end distance.
                plTable.AddRow("Name", permanent, variable, "Width   (mm)", "Finishes Thk. (mm)", "Start Distance (mm)", "End Distance (mm)");

                foreach (var pl in model.AdditionalParallelLoads)
                    plTable.AddRow(pl.Name, pl.SuperDeadComponent.ToString(), pl.LiveComponent.ToString(), pl.Width.ToString(), pl.Thickness.ToString(), pl.StartDistance.ToString(), pl.EndDistance.ToString());
            }
            else
            {
                reportGenerator.AddText("Not applied");
            }

            reportGenerator.AddHeader2(string.Format("• Perpendicular Loading"));
            if (model.ApplyAddLoading && model.AdditionalPerpendicularLoads.Count > 0)
            {
                var loadTable = new LorvaraCMFCommonTable();
                loadTable.ColWidths = new double[] { 0.75, 0.75, 0.75, 0.75, 0.75, 0.75 };
                reportGenerator.AddCommonTable(loadTable);

                // Perpendicular loads have a single Location instead of start and end distances,
                // and the last cell of each row is left empty.
                loadTable.AddRow("Name", permanent, variable, "Width   (mm)", "Finishes Thk. (mm)", "Location (mm)", "");
                foreach (var pl in model.AdditionalPerpendicularLoads)
                    loadTable.AddRow(pl.Name, pl.SuperDeadComponent.ToString(), pl.LiveComponent.ToString(), pl.Width.ToString(), pl.Thickness.ToString(), pl.Location.ToString(), "");
            }
            else
            {
                reportGenerator.AddText("Not applied");
            }

            reportGenerator.AddHeader2(string.Format("• Point Loading"));
            if (model.ApplyAddLoading && model.AdditionalPointLoads.Count > 0)
            {
                // The component labels are reassigned with kN units for point loads; the earlier
                // kN/m labels are not used again after this point.
                variable = string.Format("{0}  (kN)", model.DesignCode == LorvaraCMFDesignCode.BS5950 ? "Live" : "Variable");
                permanent = string.Format("{0}  (kN)", model.DesignCode == LorvaraCMFDesignCode.BS5950 ? "Super-dead" : "Permanent");

                var plTable = new LorvaraCMFCommonTable();
                plTable.ColWidths = new double[] { 0.75, 0.75, 0.75, 0.75, 0.75, 0.75, 0.75 };
                reportGenerator.AddCommonTable(plTable);

                plTable.AddRow("Name", permanent, variable, "Width   (mm)", "Length (mm)", "Finishes Thk. (mm)", "Location (mm)");
                foreach (var pl in model.AdditionalPointLoads)
                    plTable.AddRow(pl.Name, pl.SuperDeadComponent.ToString(), pl.LiveComponent.ToString(), pl.Width.ToString(), pl.Length.ToString(), pl.Thickness.ToString(), pl.Location.ToString());
            }
            else
            {
                reportGenerator.AddText("Not applied");
            }

            // The diagram requires additional loading to be switched on, at least one applied load
            // as reported by HasAppliedAddLoads, and both the full-output and loading-diagram
            // options.
            if (model.ApplyAddLoading && model.HasAppliedAddLoads() && LorvaraReportHelper.Options.PrintingFullOutput && LorvaraReportHelper.Options.PrintingAddLoadDia)
            {
                reportGenerator.AddHeader2(string.Format("• Loading Diagram"));
                reportGenerator.AddImage(LorvaraReportHelper.CLSCompliant("LoadingImg" + model.GUID));
            }
        }

        /// <summary>
        /// Formats an area load through FM and appends kN/m²; FM decides the number format.
        /// </summary>
        private static string Frm(double value)
        {
            return string.Format("{0} kN/m²", LorvaraReportHelper.FM(value));
        }
    }
}
