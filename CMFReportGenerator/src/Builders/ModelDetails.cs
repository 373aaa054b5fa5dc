/*
 * Writes the calculation-details table that opens the report body, mixing model fields, the
 * project details passed in separately, and the current date. Its cells use a bordered textbox
 * style built locally.
 */
namespace CMFReportGenerator.Builders
{
    using CMFDataModel;
    using CMFReportGenerator.Core;
    using CMFReportGenerator.Tables;
    using CMFShared;
    using System;

    internal class ModelDetails
    {
        public static void Build(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model, LorvaraCMFDetails projectDetails, string projectName)
        {
            reportGenerator.AddHeader1(string.Format("1.Calculation Details [{0}]", model.Name));

            var modelTable = new LorvaraCMFCommonTable();
            // Narrow label columns (1.10) alternate with wider value columns (2.05), giving four
            // columns for the label/value pairs below.
            modelTable.ColWidths = new double[] { 1.10, 2.05, 1.10, 2.05 };
            modelTable.TextboxStyle = CreateTextboxStyle();

            modelTable.AddRow("Design Standard", model.DesignCode.Label, "Locale", model.Locale.Label);
            modelTable.AddRow("Project Name", projectName, "Prepared By", model.Details.PreparedBy);
            modelTable.AddRow("Location", projectDetails.Location, "Company Name", model.Details.CompanyName);
            // The date is read from the clock when the report is built, not stored on the model,
            // and is written in dd/MM/yyyy form.
            modelTable.AddRow("Client Name", projectDetails.ClientName, "Date", DateTime.Now.ToString("dd/MM/yyyy"));
            modelTable.AddRow("Client Company", projectDetails.ClientCompany, "Slab Reference", model.Details.SlabReference);
            modelTable.AddRow("Reference", projectDetails.Reference, "Checked By", model.Details.CheckedBy);
            modelTable.AddRow("Comments", model.Details.Comments, "", "");
            reportGenerator.AddCommonTable(modelTable);
        }

        /// <summary>
        /// Builds a style that gives each textbox a solid black border of width 1.
        /// </summary>
        private static TextboxStyle CreateTextboxStyle()
        {
            var border = new Border
            {
                Color = RdlColor.Black.ToString(),
                Style = BorderStyle.Solid,
                Width = new Point(1)
            };

            return new TextboxStyle
            {
                Border = border
            };
        }
    }
}
