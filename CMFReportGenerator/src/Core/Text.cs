/*
 * Turns text settings into RDL XML. Each class builds an XElement in its Element getter, and the
 * getters nest: a Paragraph holds its TextRuns element, which holds one TextRun element per run,
 * and a TextboxStyle holds its Border's element. A setting left null, or an enum left at Default,
 * is passed to Rdl.E as null in place of a child.
 */
using System.Linq;
using System.Xml.Linq;

namespace CMFReportGenerator.Core
{
    /// <summary>
    /// The Style of a textbox: border, vertical alignment and a 2 pt padding.
    /// </summary>
    public class TextboxStyle : IElement
    {
        public VerticalAlign VerticalAlign { get; set; }

        public Border Border { get; set; }

        public XElement Element
        {
            get
            {
                // Children go in the order border, vertical alignment, then left, right, top and
                // bottom padding.
                return Rdl.E("Style",
                    Border != null ? Border.Element : null,
                    VerticalAlign != VerticalAlign.Default ? Rdl.E("VerticalAlign", VerticalAlign) : null,
                    Rdl.E("PaddingLeft", new Point(2)),
                    Rdl.E("PaddingRight", new Point(2)),
                    Rdl.E("PaddingTop", new Point(2)),
                    Rdl.E("PaddingBottom", new Point(2)));
            }
        }
    }

    public class Border : IElement
    {
        public string Color { get; set; }

        public BorderStyle Style { get; set; }

        public Point Width { get; set; }

        public XElement Element
        {
            get
            {
                // Each part is tested on its own, so any mix of colour, style and width may be
                // set.
                return Rdl.E("Border",
                    Color != null ? Rdl.E("Color", Color) : null,
                    Style != BorderStyle.Default ? Rdl.E("Style", Style) : null,
                    Width != null ? Rdl.E("Width", Width) : null);
            }
        }
    }

    public class Paragraph : IElement
    {
        /// <summary>
        /// Element reads TextRuns.Element directly, so the value given here must not be null by the
        /// time Element is read.
        /// </summary>
        public Paragraph(TextRuns textRuns)
        {
            TextRuns = textRuns;
        }

        public TextRuns TextRuns { get; private set; }

        public TextAlign TextAlign { get; set; }

        public XElement Element
        {
            get
            {
                // Style is requested even when TextAlign is Default, and then gets only a null
                // child.
                return Rdl.E("Paragraph", TextRuns.Element,
                    Rdl.E("Style", TextAlign != TextAlign.Default ? Rdl.E("TextAlign", TextAlign) : null));
            }
        }
    }

    public class TextRuns : IElement
    {
        public TextRuns(params TextRun[] textRuns)
        {
            Runs = textRuns;
        }

        public TextRun[] Runs { get; private set; }

        public XElement Element
        {
            get { return Rdl.E("TextRuns", Runs.Select(r => r.Element)); }
        }
    }

    /// <summary>
    /// A run of text; a Value starting with "=" is an expression. Color may be a colour name or an
    /// expression.
    /// </summary>
    public class TextRun : IElement
    {
        public string Value { get; set; }

        public Point FontSize { get; set; }

        public string FontFamily { get; set; }

        public FontWeight FontWeight { get; set; }

        public string Color { get; set; }

        public XElement Element
        {
            get
            {
                // Value falls back to an empty string, so a Value child is always given; the font
                // parts follow inside Style.
                return Rdl.E("TextRun",
                    Rdl.E("Value", Value ?? ""),
                    Rdl.E("Style",
                        FontFamily != null ? Rdl.E("FontFamily", FontFamily) : null,
                        FontSize != null ? Rdl.E("FontSize", FontSize) : null,
                        FontWeight != FontWeight.Default ? Rdl.E("FontWeight", FontWeight) : null,
                        Color != null ? Rdl.E("Color", Color) : null));
            }
        }
    }
}
