/*
 * Writes the slab section for an analysed model: one details table covering concrete,
 * reinforcement, bars, studs and screed, followed by an optional slab drawing, all inside a
 * keep-together container. The reinforcement rows follow one of three branches: mesh, Eurocode
 * fibre, or fibre for other codes.
 */
namespace CMFReportGenerator.Builders
{
    using CMFDataModel;
    using CMFReportGenerator.Core;
    using CMFReportGenerator.Tables;
    using CMFShared;
    using CMFShared.DataStructure;

    internal class Slab
    {
        public static void Build(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model)
        {
            // Returning before StartKeepTogetherContainer means no container is left open for
            // unanalysed models.
            if (model.IsAnalysed() == false)
                return;

            reportGenerator.AddEmptyLine();
            reportGenerator.StartKeepTogetherContainer();

            // Heading
            reportGenerator.AddHeader1(string.Format("6.Slab"));

            // Slab Details
            reportGenerator.AddHeader2(string.Format("• Slab Details"));
            var slabDetTable = new LorvaraCMFCommonTable();

            slabDetTable.AddRow("Concrete Grade", model.SlabData.ConcreteGrade.Label, "Slab Depth", string.Format("{0} mm", model.SlabData.Depth));
            slabDetTable.AddRow("Concrete Type", model.SlabData.ConcreteType.Label, "Modular Ratio", model.SlabData.ModularRatio.ToString());
            slabDetTable.AddRow("Wet Density", string.Format("{0} kg/m³", model.SlabData.WetDensity), "Dry Density", string.Format("{0} kg/m³", model.SlabData.DryDensity));

            // Mesh reinforcement takes precedence; the fibre rows are used only when the
            // reinforcement type is something else.
            if (model.ReinforcementData.ReinforcementType == LorvaraCMFReinforcementType.Mesh)
            {
                slabDetTable.AddRow("Mesh Type", model.ReinforcementData.MeshType.Label, "Mesh Cover", string.Format("{0}", model.ReinforcementData.MeshCover));
                slabDetTable.AddRow("Mesh Layer", model.ReinforcementData.MeshLayer.Label, "Mesh Yield Stress", string.Format("{0} N/mm²", model.ReinforcementData.MeshYield));
            }
            else if (model.IsEurocode())
            {
                // The associated synthetic fibre pair is printed only when both its name and its
                // dosage are non-blank; otherwise a single two-cell row gives the main fibre's
                // dosage.
                if (string.IsNullOrWhiteSpace(model.ReinforcementData.FibreType.AssociatedSynFibreName) == false && string.IsNullOrWhiteSpace(model.ReinforcementData.FibreType.AssociatedSynFibreDosage) == false)
                    slabDetTable.AddRow(model.ReinforcementData.FibreType.AssociatedSynFibreName + " Dosage", model.ReinforcementData.FibreType.AssociatedSynFibreDosage + " kg/m³", model.ReinforcementData.FibreType.FibreTypeName + " Dosage", string.Format("{0} kg/m³", model.ReinforcementData.FibreDosage));
                else
                    slabDetTable.AddRow(model.ReinforcementData.FibreType.FibreTypeName + " Dosage", string.Format("{0} kg/m³", model.ReinforcementData.FibreDosage));
            }
            else
            {
                // For non-Eurocode fibre, the first dosage is a fixed 0.9 kg/m³ rather than a
                // model value, with the model's FibreDosage shown beside it.
                slabDetTable.AddRow("Fibremesh 150 Dosage", string.Format("{0} kg/m³", 0.9), "Sika Novocon FE-1050 Dosage", string.Format("{0} kg/m³", model.ReinforcementData.FibreDosage));
            }

            // With no bar diameter, a single None row replaces the diameter, yield and
            // axis-distance rows.
            if (model.BarData.Diameter == LorvaraCMFBarDiameter.None)
            {
                slabDetTable.AddRow("Bar Reinforcement", "None", "", "");
            }
            else
            {
                slabDetTable.AddRow("Bar Diameter", string.Format("{0} mm", model.BarData.Diameter), "Bar Yield Stress", string.Format("{0} N/mm²", model.BarData.Yield));
                slabDetTable.AddRow("", "", "Axis Distance", string.Format("{0} mm", model.BarData.AxisDistance));
            }

            // Without end anchorage the stud cells read N/A; with it, the stud count and diameter
            // come from StudData.
            if (model.StudData.StudAccount == false)
            {
                slabDetTable.AddRow("Account for End Anchorage", "No", "Number of Studs per Rib", "N/A");
                slabDetTable.AddRow("Stud Diameter", "N/A", "", "");
            }
            else
            {
                slabDetTable.AddRow("Account for End Anchorage", "Yes", "Number of Studs per Rib", string.Format("{0}", model.StudData.Num));
                slabDetTable.AddRow("Stud Diameter", string.Format("{0} mm", model.StudData.Diameter));
            }

            // Screed depth and density come from the UDL loading data, not from SlabData.
            slabDetTable.AddRow("Screed Depth", string.Format("{0} mm", model.UDLLoadingData.ScreedDepth), "Screed Density", string.Format("{0} kg/m³", model.UDLLoadingData.ScreedDensity));
            reportGenerator.AddCommonTable(slabDetTable);

            // 3D Diagram
            if (LorvaraReportHelper.Options.PrintingFullOutput && LorvaraReportHelper.Options.PrintingSlabDrawing)
            {
                reportGenerator.AddHeader2(string.Format("• Slab Drawing"));
                reportGenerator.AddImage(LorvaraReportHelper.CLSCompliant("SlabImg" + model.GUID));
            }

            // Closes the keep-together container opened at the top of the method.
            reportGenerator.SetDefaultContainer();
        }
    }
}
