using System.Collections.Generic;
using System.Data;
using CMFReportGenerator.Core;

namespace CMFReportGenerator.Tables
{
    /// <summary>
    /// A table of text cells: one column per ColWidths entry, cell i of each row is field Col{i}.
    /// Rows may be added before or after the table is placed, since the table reads them from its
    /// dataset.
    /// </summary>
    public class LorvaraCMFCommonTable : LorvaraCMFBasicReportTable
    {
        public const double ROW_HEIGHT = 0.25;

        public LorvaraCMFCommonTable()
        {
            ColWidths = new double[] { 2.0, 1.5, 2.0, 1.5 };
            TextAligns = new Dictionary<int, TextAlign>();
            ColorExpressions = new Dictionary<int, string>();
        }

        /// <summary>
        /// Column widths in inches.
        /// </summary>
        public double[] ColWidths { get; set; }

        /// <summary>
        /// Text alignment by column index; other columns use the default.
        /// </summary>
        public Dictionary<int, TextAlign> TextAligns { get; private set; }

        /// <summary>
        /// Text colour (name or expression) by column index; other columns are black.
        /// </summary>
        public Dictionary<int, string> ColorExpressions { get; private set; }

        /// <summary>
        /// Style of every cell; plain when not set.
        /// </summary>
        public TextboxStyle TextboxStyle { get; set; }

        /// <summary>
        /// Adds a row of any number of cells; missing cells are blank.
        /// </summary>
        public void AddRow(params string[] cells)
        {
            EnsureColumns(cells.Length);
            DataRow row = Data.NewRow();
            for (int i = 0; i < cells.Length; i++)
            {
                row[i] = cells[i] ?? "";
            }
            Data.Rows.Add(row);
        }

        /// <summary>
        /// Creates the table item at the current cursor: a tablix whose detail row repeats for
        /// each data row. The cursor moves down by one row; the table grows when rendered.
        /// </summary>
        public void BuildTableTemplate()
        {
            EnsureColumns(ColWidths.Length);

            ReportItem[] cells = new ReportItem[ColWidths.Length];
            for (int i = 0; i < ColWidths.Length; i++)
            {
                TextRun run = new TextRun()
                {
                    Value = "=Fields!" + FieldName(i) + ".Value",
                    FontSize = new Point(LorvaraReportHelper.DEFAULTFONTSIZE),
                    FontFamily = LorvaraReportHelper.FONTFAMILY
                };
                string color;
                if (ColorExpressions.TryGetValue(i, out color))
                    run.Color = color;

                Paragraph pgh = new Paragraph(new TextRuns(run));
                TextAlign align;
                if (TextAligns.TryGetValue(i, out align))
                    pgh.TextAlign = align;

                cells[i] = new Textbox(pgh) { TextboxStyle = TextboxStyle ?? new TextboxStyle() { VerticalAlign = VerticalAlign.Middle } };
            }

            ReportItem = new Tablix(DataSet.Name, ColWidths, cells, ROW_HEIGHT);
            ReportItem.Top = new Inch(LorvaraReportHelper.TOP);
            ReportItem.Left = new Inch(LorvaraReportHelper.TABLE_LEFT);
            LorvaraReportHelper.TOP += ROW_HEIGHT;
        }
    }
}
