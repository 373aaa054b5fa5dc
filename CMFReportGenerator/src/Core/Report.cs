/*
 * Builds an RDL report definition as LINQ to XML elements. Rdl supplies the namespaces and an
 * element factory, and each class turns its state into an XElement through its Element property.
 * Report gathers sections, datasets and embedded images and assembles them in a fixed order,
 * leaving out empty optional parts by passing null content. Nothing is cached, so each read of
 * Element rebuilds the XML from the current lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace CMFReportGenerator.Core
{
    /// <summary>
    /// Names and element factory of the RDL 2010/01 report definition schema.
    /// </summary>
    internal static class Rdl
    {
        public static readonly XNamespace Ns = "http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition";
        public static readonly XNamespace Rd = "http://schemas.microsoft.com/SQLServer/reporting/reportdesigner";
        public const string DataSourceName = "CMFDataSource";

        /// <summary>
        /// Every element is created in the report definition namespace. Content may include nulls,
        /// which XElement skips, and nested sequences, which it flattens, so callers can pass
        /// optional parts inline.
        /// </summary>
        public static XElement E(string name, params object[] content)
        {
            return new XElement(Ns + name, content);
        }
    }

    /// <summary>
    /// The whole report definition: data source and datasets, one ReportSection per model and the
    /// embedded images.
    /// </summary>
    public class Report : IElement
    {
        private readonly List<ReportSection> m_ReportSections = new List<ReportSection>();
        private readonly List<DataSet> m_DataSets = new List<DataSet>();

        public Report()
        {
            EmbeddedImages = new EmbeddedImages();
        }

        public EmbeddedImages EmbeddedImages { get; private set; }

        public void AddReportSection(ReportSection reportSection)
        {
            m_ReportSections.Add(reportSection);
        }

        public void AddDataSet(DataSet dataSet)
        {
            m_DataSets.Add(dataSet);
        }

        public void AddEmbeddedImage(EmbeddedImage embeddedImage)
        {
            EmbeddedImages.Collection.Add(embeddedImage);
        }

        public XElement Element
        {
            get
            {
                // Local reports get their data from the ReportDataSources handed to the viewer, so
                // the one data source is only a placeholder that every dataset names.
                XElement dataSources = null;
                XElement dataSets = null;
                // With no datasets both elements stay null and drop out of the output, so a report
                // without data carries neither.
                if (m_DataSets.Count > 0)
                {
                    dataSources = Rdl.E("DataSources",
                        Rdl.E("DataSource", new XAttribute("Name", Rdl.DataSourceName),
                            Rdl.E("ConnectionProperties",
                                Rdl.E("DataProvider", "System.Data.DataSet"),
                                Rdl.E("ConnectString", "/* Local Connection */"))));
                    dataSets = Rdl.E("DataSets", m_DataSets.Select(ds => ds.Element));
                }

                // Children are written in this fixed order. The rd prefix is declared on the root
                // so the TypeName and ReportUnitType elements serialise under it.
                return Rdl.E("Report",
                    new XAttribute(XNamespace.Xmlns + "rd", Rdl.Rd),
                    Rdl.E("AutoRefresh", 0),
                    dataSources,
                    dataSets,
                    Rdl.E("ReportSections", m_ReportSections.Select(rs => rs.Element)),
                    EmbeddedImages.Collection.Count > 0 ? EmbeddedImages.Element : null,
                    new XElement(Rdl.Rd + "ReportUnitType", "Inch"));
            }
        }
    }

    /// <summary>
    /// One section of the report: its body, page header and footer on a Letter page with the given
    /// left and right margins.
    /// </summary>
    public class ReportSection : IElement
    {
        public ReportSection(Body body, PageHeader pageHeader, PageFooter pageFooter, double leftMargin, double rightMargin)
        {
            Body = body;
            PageHeader = pageHeader;
            PageFooter = pageFooter;
            LeftMargin = new Inch(leftMargin);
            RightMargin = new Inch(rightMargin);
        }

        public Body Body { get; private set; }
        public PageHeader PageHeader { get; private set; }
        public PageFooter PageFooter { get; private set; }
        public Inch LeftMargin { get; private set; }
        public Inch RightMargin { get; private set; }

        public XElement Element
        {
            get
            {
                // The section width is taken from the body's Width, which is at least the
                // printable width. The page is fixed at 8.5 by 11 in with 0.4 in top and bottom
                // margins; only the side margins come from the constructor.
                return Rdl.E("ReportSection",
                    Body.Element,
                    Rdl.E("Width", new Inch(Body.Width.Value)),
                    Rdl.E("Page",
                        PageHeader != null ? PageHeader.Element : null,
                        PageFooter != null ? PageFooter.Element : null,
                        Rdl.E("PageHeight", new Inch(11)),
                        Rdl.E("PageWidth", new Inch(8.5)),
                        Rdl.E("LeftMargin", LeftMargin),
                        Rdl.E("RightMargin", RightMargin),
                        Rdl.E("TopMargin", new Inch(0.4)),
                        Rdl.E("BottomMargin", new Inch(0.4)),
                        Rdl.E("Style")));
            }
        }
    }

    /// <summary>
    /// A dataset of string fields, filled at run time from the ReportDataSource of the same name.
    /// </summary>
    public class DataSet : IElement
    {
        public DataSet(string name)
        {
            Name = name;
            Fields = new List<string>();
        }

        public string Name { get; private set; }

        public List<string> Fields { get; private set; }

        public XElement Element
        {
            get
            {
                // Every field is declared as a string and bound to a data column of the same name,
                // so the column names handed in at run time must match the entries of Fields
                // exactly.
                return Rdl.E("DataSet", new XAttribute("Name", Name),
                    Rdl.E("Query",
                        Rdl.E("DataSourceName", Rdl.DataSourceName),
                        Rdl.E("CommandText", "/* Local Query */")),
                    Rdl.E("Fields", Fields.Select(f => Rdl.E("Field", new XAttribute("Name", f),
                        Rdl.E("DataField", f),
                        new XElement(Rdl.Rd + "TypeName", "System.String")))));
            }
        }
    }

    /// <summary>
    /// An image stored in the definition as base64 PNG data; Height is its printed height.
    /// </summary>
    public class EmbeddedImage : IElement
    {
        public EmbeddedImage(System.Drawing.Image image, string name)
        {
            Name = name;
            MIMEType = "image/png";
            // The image is re-encoded as PNG whatever its source format, matching the fixed MIME
            // type. The stream is disposed once its bytes are copied into the base64 text.
            using (MemoryStream ms = new MemoryStream())
            {
                image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                ImageData = Convert.ToBase64String(ms.ToArray());
            }
            // Printed height is pixel height over vertical dpi, falling back to 96 when the image
            // reports none. For example, 192 px at 96 dpi gives 2 in.
            double dpi = image.VerticalResolution > 0 ? image.VerticalResolution : 96;
            Height = new Inch(image.Height / dpi);
        }

        public string Name { get; private set; }
        public string MIMEType { get; private set; }
        public string ImageData { get; private set; }
        public Inch Height { get; private set; }

        public XElement Element
        {
            get
            {
                return Rdl.E("EmbeddedImage", new XAttribute("Name", Name),
                    Rdl.E("MIMEType", MIMEType),
                    Rdl.E("ImageData", ImageData));
            }
        }
    }

    public class EmbeddedImages : IElement
    {
        public EmbeddedImages()
        {
            Collection = new List<EmbeddedImage>();
        }

        public List<EmbeddedImage> Collection { get; private set; }

        public EmbeddedImage Find(string name)
        {
            // Returns the first image with that name, or null when there is none.
            return Collection.FirstOrDefault(i => i.Name == name);
        }

        public void Remove(string name)
        {
            // Removes every image with that name, so duplicates added through AddEmbeddedImage go
            // together.
            Collection.RemoveAll(i => i.Name == name);
        }

        public XElement Element
        {
            get { return Rdl.E("EmbeddedImages", Collection.Select(i => i.Element)); }
        }
    }

    public class PageBreak : IElement
    {
        public PageBreak(BreakLocation location, bool resetPageNumber)
        {
            Location = location;
            ResetPageNumber = resetPageNumber;
        }

        public BreakLocation Location { get; private set; }
        public bool ResetPageNumber { get; private set; }

        public XElement Element
        {
            get
            {
                // The enum is written by its member name and the bool as true or false.
                return Rdl.E("PageBreak",
                    Rdl.E("BreakLocation", Location),
                    Rdl.E("ResetPageNumber", ResetPageNumber));
            }
        }
    }
}
