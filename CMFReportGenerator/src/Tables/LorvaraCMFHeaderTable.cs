using CMFReportGenerator.Core;

namespace CMFReportGenerator.Tables
{
    /// <summary>
    /// The report heading of a model: the CMF logo, the model name (field Col0) and the LORVARA
    /// logo side by side, placed at the current cursor.
    /// </summary>
    public class LorvaraCMFHeaderTable : LorvaraCMFBasicReportTable
    {
        private const double HEIGHT = 0.75;

        public LorvaraCMFHeaderTable(string modelName)
        {
            EnsureColumns(1);
            Data.Rows.Add(modelName);

            Paragraph title = new Paragraph(new TextRuns(new TextRun()
            {
                Value = "=Fields!Col0.Value",
                FontSize = new Point(14),
                FontWeight = FontWeight.Bold,
                FontFamily = LorvaraReportHelper.FONTFAMILY
            }));
            title.TextAlign = TextAlign.Center;

            ReportItem[] cells =
            {
                new Core.Image(Source.Embedded, LorvaraReportHelper.CMF_Logo3),
                new Textbox(title) { TextboxStyle = new TextboxStyle() { VerticalAlign = VerticalAlign.Middle } },
                new Core.Image(Source.Embedded, LorvaraReportHelper.LORVARA_ReportLogo)
            };

            ReportItem = new Tablix(DataSet.Name, new double[] { 2.0, 3.11, 2.0 }, cells, HEIGHT);
            ReportItem.Top = new Inch(LorvaraReportHelper.TOP);
            ReportItem.Left = new Inch(LorvaraReportHelper.TABLE_LEFT);
            LorvaraReportHelper.TOP += HEIGHT;
        }
    }
}
