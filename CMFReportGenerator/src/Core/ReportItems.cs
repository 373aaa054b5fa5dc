/*
 * Models the report items that Report and its sections serialise. Each item writes its name,
 * type-specific content, optional page break, position, size and style in that order. Containers
 * derive their height from their children's bottoms and the body derives its width from their
 * right edges, so layout sizes follow the placed items unless set explicitly. Each item is named
 * from its type and a running number, such as Textbox12.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace CMFReportGenerator.Core
{
    /// <summary>
    /// An item placed by Top, Left, Height and Width. An item placed by Top without a Width spans
    /// to the right edge of the 7.21 in printable width; items without Top (table cells) leave
    /// their size to their container.
    /// </summary>
    public abstract class ReportItem : IElement
    {
        public const double FULL_WIDTH = 7.21;
        private static int s_Count;

        protected ReportItem()
        {
            // The counter is static and never reset, so numbers keep rising across every item type
            // and every report built in the process. For example, the first Textbox may be
            // Textbox1 and the next item created Line2.
            Name = GetType().Name + (++s_Count);
        }

        public string Name { get; private set; }
        public Inch Top { get; set; }
        public Inch Left { get; set; }
        public virtual Inch Height { get; set; }
        public virtual Inch Width { get; set; }
        public PageBreak PageBreak { get; set; }

        protected abstract string ElementName { get; }

        /// <summary>
        /// The item's own child elements.
        /// </summary>
        protected abstract IEnumerable<object> Content();

        protected virtual XElement Style
        {
            get { return Rdl.E("Style"); }
        }

        internal double Bottom
        {
            // A missing Top or Height counts as 0, so an unplaced item has a Bottom equal to its
            // height, or 0.
            get { return (Top == null ? 0 : Top.Value) + (Height == null ? 0 : Height.Value); }
        }

        internal double Right
        {
            get { return (Left == null ? 0 : Left.Value) + (Width == null ? 0 : Width.Value); }
        }

        public virtual XElement Element
        {
            get
            {
                Inch width = Width;
                // Only placed items get a filled-in width. An item at Left 1.5 with no Width gets
                // 7.21 - 1.5 = 5.71 in, and Max keeps it from going negative past the printable
                // edge. Cells without Top keep a null width and write no Width.
                if (width == null && Top != null)
                    width = new Inch(Math.Max(0, FULL_WIDTH - (Left == null ? 0 : Left.Value)));

                return Rdl.E(ElementName, new XAttribute("Name", Name),
                    Content(),
                    PageBreak != null ? PageBreak.Element : null,
                    Top != null ? Rdl.E("Top", Top) : null,
                    Left != null ? Rdl.E("Left", Left) : null,
                    Height != null ? Rdl.E("Height", Height) : null,
                    width != null ? Rdl.E("Width", width) : null,
                    Style);
            }
        }
    }

    /// <summary>
    /// An item holding other items; unless set, its Height reaches the bottom of its lowest item.
    /// </summary>
    public abstract class ReportItemsContainer : ReportItem
    {
        private Inch m_Height;

        protected ReportItemsContainer()
        {
            ReportItems = new List<ReportItem>();
        }

        public List<ReportItem> ReportItems { get; private set; }

        public void AddReportItem(ReportItem reportItem)
        {
            ReportItems.Add(reportItem);
        }

        public override Inch Height
        {
            // An explicit Height wins; otherwise the height is the lowest Bottom of the items.
            // Items at Top 0.5 and 1.2 with heights 0.3 and 0.4 give 1.6 in, and an empty
            // container is 0 high.
            get { return m_Height ?? new Inch(ReportItems.Count == 0 ? 0 : ReportItems.Max(i => i.Bottom)); }
            set { m_Height = value; }
        }

        protected XElement ReportItemsElement
        {
            // No ReportItems element is written for an empty container, since null content is
            // dropped.
            get { return ReportItems.Count == 0 ? null : Rdl.E("ReportItems", ReportItems.Select(i => i.Element)); }
        }

        protected override IEnumerable<object> Content()
        {
            yield return ReportItemsElement;
        }
    }

    public class Body : ReportItemsContainer
    {
        protected override string ElementName
        {
            get { return "Body"; }
        }

        /// <summary>
        /// The body is as wide as its widest item, and at least the printable width.
        /// </summary>
        public override Inch Width
        {
            // If the items' right edges reach 6 in the width is 7.21; if they reach 8 in it is 8.
            // The section width is copied from this value.
            get { return base.Width ?? new Inch(Math.Max(FULL_WIDTH, ReportItems.Count == 0 ? 0 : ReportItems.Max(i => i.Right))); }
            set { base.Width = value; }
        }

        public override XElement Element
        {
            // The body writes only its items, height and style, replacing the base element so no
            // Name, Top or Width is emitted.
            get { return Rdl.E("Body", ReportItemsElement, Rdl.E("Height", Height), Style); }
        }
    }

    /// <summary>
    /// A page header or footer, printed on every page of its section.
    /// </summary>
    public abstract class PageSection : ReportItemsContainer
    {
        public override XElement Element
        {
            get
            {
                // Header and footer print on the first and last pages as well as the pages
                // between.
                return Rdl.E(ElementName, Rdl.E("Height", Height),
                    Rdl.E("PrintOnFirstPage", true),
                    Rdl.E("PrintOnLastPage", true),
                    ReportItemsElement, Style);
            }
        }
    }

    public class PageHeader : PageSection
    {
        protected override string ElementName
        {
            get { return "PageHeader"; }
        }
    }

    public class PageFooter : PageSection
    {
        protected override string ElementName
        {
            get { return "PageFooter"; }
        }
    }

    /// <summary>
    /// A rectangle whose items are kept together on one page.
    /// </summary>
    public class Rectangle : ReportItemsContainer
    {
        protected override string ElementName
        {
            get { return "Rectangle"; }
        }

        /// <summary>
        /// KeepTogether follows the items and asks that the rectangle not be split across pages.
        /// </summary>
        protected override IEnumerable<object> Content()
        {
            yield return ReportItemsElement;
            yield return Rdl.E("KeepTogether", true);
        }
    }

    public class Line : ReportItem
    {
        protected override string ElementName
        {
            get { return "Line"; }
        }

        protected override IEnumerable<object> Content()
        {
            yield break;
        }

        /// <summary>
        /// A line has no content of its own; its only styling is a solid border.
        /// </summary>
        protected override XElement Style
        {
            get { return Rdl.E("Style", new Border { Style = BorderStyle.Solid }.Element); }
        }
    }

    /// <summary>
    /// An image item showing an image by name from the given source at its own size.
    /// </summary>
    public class Image : ReportItem
    {
        public Image(Source source, string value)
        {
            Source = source;
            Value = value;
        }

        public Source Source { get; private set; }

        public string Value { get; private set; }

        protected override string ElementName
        {
            get { return "Image"; }
        }

        protected override IEnumerable<object> Content()
        {
            yield return Rdl.E("Source", Source);
            yield return Rdl.E("Value", Value);
            // AutoSize makes the image item take the image's own size.
            yield return Rdl.E("Sizing", "AutoSize");
        }
    }

    public class Textbox : ReportItem
    {
        public Textbox(params Paragraph[] paragraphs)
        {
            Paragraphs = new List<Paragraph>(paragraphs);
        }

        public List<Paragraph> Paragraphs { get; private set; }

        public TextboxStyle TextboxStyle { get; set; }

        protected override string ElementName
        {
            get { return "Textbox"; }
        }

        protected override IEnumerable<object> Content()
        {
            // CanGrow lets the box grow taller than its Height for long text, and KeepTogether
            // asks that it not split across pages.
            yield return Rdl.E("CanGrow", true);
            yield return Rdl.E("KeepTogether", true);
            yield return Rdl.E("Paragraphs", Paragraphs.Select(p => p.Element));
        }

        protected override XElement Style
        {
            // Without a TextboxStyle, a default one is built on each read.
            get { return (TextboxStyle ?? new TextboxStyle()).Element; }
        }
    }

    /// <summary>
    /// A table whose one detail row repeats for each row of its dataset; cells[i] fills column i.
    /// </summary>
    public class Tablix : ReportItem
    {
        public Tablix(string dataSetName, double[] colWidths, ReportItem[] cells, double rowHeight)
        {
            DataSetName = dataSetName;
            ColWidths = colWidths;
            Cells = cells;
            RowHeight = rowHeight;
            // Height covers the one detail row as laid out, and Width is the sum of the column
            // widths. For example, widths of 2.0, 1.5 and 3.0 give 6.5 in.
            Height = new Inch(rowHeight);
            Width = new Inch(colWidths.Sum());
        }

        public string DataSetName { get; private set; }
        public double[] ColWidths { get; private set; }
        public ReportItem[] Cells { get; private set; }
        public double RowHeight { get; private set; }

        protected override string ElementName
        {
            get { return "Tablix"; }
        }

        protected override IEnumerable<object> Content()
        {
            // Cells must line up one for one with ColWidths, since each cell becomes the next
            // TablixCell of the single row and each width becomes a column.
            yield return Rdl.E("TablixBody",
                Rdl.E("TablixColumns", ColWidths.Select(w => Rdl.E("TablixColumn", Rdl.E("Width", new Inch(w))))),
                Rdl.E("TablixRows", Rdl.E("TablixRow",
                    Rdl.E("Height", new Inch(RowHeight)),
                    Rdl.E("TablixCells", Cells.Select(c => Rdl.E("TablixCell", Rdl.E("CellContents", c.Element)))))));
            yield return Rdl.E("TablixColumnHierarchy",
                Rdl.E("TablixMembers", ColWidths.Select(w => Rdl.E("TablixMember"))));
            // The row hierarchy has one member holding a details group, which repeats for each
            // dataset row. The group name builds on the item's name so it stays distinct.
            yield return Rdl.E("TablixRowHierarchy",
                Rdl.E("TablixMembers", Rdl.E("TablixMember", Rdl.E("Group", new XAttribute("Name", Name + "_Details")))));
            yield return Rdl.E("DataSetName", DataSetName);
        }
    }
}
