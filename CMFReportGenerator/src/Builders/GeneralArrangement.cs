/*
 * Writes the general-arrangement section: one table describing spans, slab continuity, support
 * width and deck propping, optionally followed by the GA drawing. All rows are added to the table
 * first, and the finished table is handed to the generator afterwards.
 */
namespace CMFReportGenerator.Builders
{
    using CMFDataModel;
    using CMFReportGenerator.Core;
    using CMFReportGenerator.Tables;
    using CMFShared;
    using CMFShared.DataStructure;

    internal class GeneralArrangement
    {
        public static void Build(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model)
        {
            reportGenerator.AddEmptyLine();

            // Heading
            reportGenerator.AddHeader1(string.Format("3.General Arrangement"));

            var generalArrTable = new LorvaraCMFCommonTable();

            // Double spans get two rows, which name both span lengths and say whether the spans
            // are equal; every other span type shows only SpanLength1.
            if (model.SpanData.SpanType == LorvaraCMFSpanType.DOUBLESPAN)
            {
                generalArrTable.AddRow("Deck Profile Span Type", model.SpanData.SpanType.Label, "Equal Spans?", model.IsEqualSpan() ? "Yes" : "No");
                generalArrTable.AddRow("Side 1 Span Length", string.Format("{0} m", LorvaraReportHelper.FM(model.SpanData.SpanLength1)), "Side 2 Span Length", string.Format("{0} m", LorvaraReportHelper.FM(model.SpanData.SpanLength2)));
            }
            else
            {
                generalArrTable.AddRow("Deck Profile Span Type:", model.SpanData.SpanType.Label, "Span Length:", string.Format("{0} m", LorvaraReportHelper.FM(model.SpanData.SpanLength1)));
            }

            // When slab continuity does not apply, both cells stay as empty strings, so the row
            // still carries the Support Width pair in its right-hand half.
            string spanType = "";
            string spanLbl = "";
            if (model.IsSlabContinuityApplicable())
            {
                spanType = "Concrete Slab Span Type";
                spanLbl = model.SlabData.Continuity.Label;
            }
            generalArrTable.AddRow(spanType, spanLbl, "Support Width", string.Format("{0} mm", model.SpanData.SupportWidth));

            // The prop width pair is printed only when IsDeckProppingWidthApplicable holds;
            // otherwise the right half of the row is left blank.
            if (model.IsDeckProppingWidthApplicable())
                generalArrTable.AddRow("Deck Propping", model.SpanData.DeckProppingNumber.Label, "Deck Prop Width", string.Format("{0} mm", model.SpanData.DeckPropWidth));
            else
                generalArrTable.AddRow("Deck Propping", model.SpanData.DeckProppingNumber.Label, "", "", "");

            reportGenerator.AddCommonTable(generalArrTable);

            // The drawing is added only when both the full-output option and the GA-drawing option
            // are set.
            if (LorvaraReportHelper.Options.PrintingFullOutput && LorvaraReportHelper.Options.PrintingGADrawing)
                reportGenerator.AddImage(LorvaraReportHelper.CLSCompliant("GAImg" + model.GUID));
        }
    }
}
