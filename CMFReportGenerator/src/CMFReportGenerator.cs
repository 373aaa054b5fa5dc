/*
 * Turns an array of model data into a report definition and loads it into a WinForms LocalReport.
 * GenerateReport first draws each analysed model's pictures and the logos as embedded images, then
 * lays caller-supplied images over them. Build then gives each analysed model its own section with
 * a page header and footer and runs the section builders in a fixed order. The builders call back
 * into the Add methods, which write into whichever container is current: the section body or a
 * keep-together rectangle. Each table also registers a dataset plus a matching ReportDataSource,
 * so the saved definition and the data-source array must reach ViewReport together.
 */
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using CMFReportGenerator.Core;
using System.Drawing;
using CMFDataModel;
using CMFAnalysisOutput;
using Point = CMFReportGenerator.Core.Point;
using Rectangle = CMFReportGenerator.Core.Rectangle;


namespace CMFReportGenerator
{

    /// <summary>
    /// Builds a report definition with one section for each analysed model and its matching data
    /// sources, then hands both to a LocalReport. Layout is absolute: every item's Top comes from
    /// the static LorvaraReportHelper.TOP cursor, and each Add method moves that cursor down.
    /// </summary>
    public class LorvaraCMFReportGenerator
    {
        /// <summary>
        /// Target viewer report; only ViewReport loads into it.
        /// </summary>
        private readonly LocalReport m_LocalReport;
        /// <summary>
        /// The same collection object as localReport.DataSources, so GenerateReport's Clear and
        /// AddTable's Add work directly on the viewer's data sources until ViewReport reloads them.
        /// </summary>
        private readonly ReportDataSourceCollection DataSources;

        /// <summary>
        /// Caller-supplied images. They live outside Report, so they survive each GenerateReport
        /// call and are copied into every new definition.
        /// </summary>
        private EmbeddedImages m_EmbeddedImages;
        /// <summary>
        /// Target of every Add method: CurrentBody, or the rectangle opened by
        /// StartKeepTogetherContainer until SetDefaultContainer switches back.
        /// </summary>
        private ReportItemsContainer m_CurrentItemsContainer;
        /// <summary>
        /// Replaced at the start of each GenerateReport, so sections and datasets from an earlier
        /// run do not carry over.
        /// </summary>
        private Report Report = new Report();
        /// <summary>
        /// Body of the section being built; Build gives each analysed model a fresh one.
        /// </summary>
        private Body CurrentBody;

        public LorvaraCMFReportGenerator(LocalReport localReport)
        {
            if (localReport == null)
            {
                throw new ArgumentNullException("localReport");
            }

            m_LocalReport = localReport;
            DataSources = localReport.DataSources;
            m_EmbeddedImages = new EmbeddedImages();
        }

        /// <summary>
        /// Build reads Project.Details and Project.Name for the model details section, so this must
        /// be set before GenerateReport.
        /// </summary>
        public LorvaraCMFProject Project { set; get; }

        /// <summary>
        /// Shown as the file-name line in every page footer.
        /// </summary>
        public string FileName { set; get; }

        /// <summary>
        /// Read by both CreateEmbeddedImages and Build; it must be set before GenerateReport.
        /// </summary>
        public LorvaraCMFModelData[] ReportedModels { get; set; }

        /// <summary>
        /// Builds the definition and data sources, then loads both into the LocalReport passed to
        /// the constructor.
        /// </summary>
        public virtual void Run()
        {
            MemoryStream stream;
            ReportDataSource[] dataSources;
            GenerateReport(out stream, out dataSources);
            ViewReport(stream, dataSources);
        }

        /// <summary>
        /// This replaces any earlier image with the same name, so a name is never stored twice.
        /// </summary>
        public void AddEmbeddedImage(System.Drawing.Image image, string imageName)
        {
            m_EmbeddedImages.Remove(imageName);
            m_EmbeddedImages.Collection.Add(new EmbeddedImage(image, imageName));
        }

        public void GenerateReport(out MemoryStream stream, out ReportDataSource[] reportDataSources)
        {
            // A fresh definition and emptied data sources keep repeated calls from piling up
            // sections, datasets and data sources.
            Report = new Report();
            DataSources.Clear();

            // Images must exist before Build, because AddImage silently skips any name that is not
            // yet embedded.
            CreateEmbeddedImages();
            // Images added by the caller replace any drawn image or logo of the same name.
            foreach (EmbeddedImage image in m_EmbeddedImages.Collection)
            {
                Report.EmbeddedImages.Remove(image.Name);
                Report.AddEmbeddedImage(image);
            }
            Build();

            stream = new MemoryStream();
            // Writes the definition into memory; the position is rewound so LoadReportDefinition
            // reads from the start.
            Report.Element.Save(stream);
            stream.Position = 0;

            // ToArray takes a separate copy, so ViewReport can clear the live collection and still
            // re-add every source from this array.
            reportDataSources = DataSources.ToArray();
        }

        public void ViewReport(MemoryStream stream, ReportDataSource[] dataSources)
        {
            // Rewinds in case the stream has been read since GenerateReport, for example by a
            // caller saving it to disk.
            stream.Position = 0;

            m_LocalReport.DataSources.Clear();
            foreach (var dataSource in dataSources)
            {
                m_LocalReport.DataSources.Add(dataSource);
            }

            m_LocalReport.LoadReportDefinition(stream);
        }

        private void Build()
        {
            // Models that are not analysed get no section at all, and CreateEmbeddedImages draws
            // nothing for them.
            for (int i = 0; i < ReportedModels.Length; i++)
            {
                LorvaraCMFModelData modelData = ReportedModels[i];
                if (modelData.IsAnalysed() == false)
                { continue; }
                // Each section restarts the vertical cursor. The first model starts at 0, every
                // later model at 0.001, counted by index in ReportedModels even when earlier
                // models were skipped.
                LorvaraReportHelper.TOP = (i == 0) ? 0 : 0.001;
                CurrentBody = new Body();
                // The header carries the model name and the footer the file name. The same two 0.5
                // values are passed for every section.
                var reportSection = new ReportSection(CurrentBody, CreatePageHeader(modelData.Name), CreatePageFooter(FileName), 0.5, 0.5);
                Report.AddReportSection(reportSection);

                // Resets the target to the new body, even if the previous section was left inside
                // a keep-together rectangle.
                m_CurrentItemsContainer = CurrentBody;
                // The call order is the order of content in the section, since each builder places
                // items at the current cursor and moves it down.
                Builders.Header.Build(this, modelData);
                Builders.ModelDetails.Build(this, modelData, Project.Details, Project.Name);
                Builders.OverallSummary.Build(this, modelData);
                Builders.GeneralArrangement.Build(this, modelData);
                Builders.LoadingDetails.Build(this, modelData);
                Builders.Profile.Build(this, modelData);
                Builders.Slab.Build(this, modelData);
                Builders.Analysis.Build(this, modelData);
                // Any design code other than Eurocode takes the BS stage builders.
                if (modelData.DesignCode == CMFShared.DataStructure.LorvaraCMFDesignCode.Eurocode)
                {
                    Builders.EC.LorvaraCMFECConstructionStage.Build(this, modelData);
                    Builders.EC.LorvaraCMFECNormalStage.Build(this, modelData);
                }
                else
                {
                    Builders.BS.LorvaraCMFBSConstructionStage.Build(this, modelData);
                    Builders.BS.LorvaraCMFBSNormalStage.Build(this, modelData);
                }

                Builders.GraphicalResults.Build(this, modelData);
                Builders.TabularResults.Build(this, modelData);
            }
        }

        /// <summary>
        /// An empty common table is added only to carry the page break, which is set on its item
        /// after it is added. Like any table, it still registers a dataset and a data source, and
        /// it does not move the vertical cursor.
        /// </summary>
        internal void AddPageBreak(BreakLocation location, bool resetPageNumber)
        {
            Tables.LorvaraCMFCommonTable pageBreaker = new Tables.LorvaraCMFCommonTable();
            AddCommonTable(pageBreaker);
            pageBreaker.ReportItem.PageBreak = new PageBreak(location, resetPageNumber);
        }

        /// <summary>
        /// Shorthand that breaks after the carrier table.
        /// </summary>
        internal void AddPageBreak(bool resetPageNumber)
        {
            AddPageBreak(BreakLocation.End, resetPageNumber);
        }

        /// <summary>
        /// Header band is 0.5 in tall. It has a rule 0.4 in down and two textboxes of the full band
        /// height: the page counter on the right and the model name on the left.
        /// </summary>
        internal PageHeader CreatePageHeader(string modelName)
        {
            PageHeader pgh = new PageHeader();
            double Height = 0.5;
            Line line = new Line();
            line.Top = new Inch(Height - 0.1);
            line.Height = new Inch(0.001);
            line.Width = new Inch(ReportItem.FULL_WIDTH);
            pgh.AddReportItem(line);

            // Globals.PageNumber and TotalPages follow the numbering that a page break with
            // resetPageNumber can restart, unlike the overall counters used in the footer.
            Paragraph pagenumbers = new Paragraph(new TextRuns(
                                        new TextRun()
                                        {
                                            Value = Expression.ReplaceSingleQuoteWithDoubleQuote("='Page ' & Globals.PageNumber &  ' of '  & Globals.TotalPages"),
                                            FontSize = new Point(10),
                                            FontFamily = LorvaraReportHelper.FONTFAMILY
                                        }));
            pagenumbers.TextAlign = TextAlign.Right;

            var tb = new Textbox(pagenumbers) { TextboxStyle = new TextboxStyle() { VerticalAlign = VerticalAlign.Middle } };
            tb.Top = new Inch(0);
            tb.Height = new Inch(Height);
            // Starts at 5.6 in with right-aligned text, so the counter sits at the right edge
            // while the model name uses the default left.
            tb.Left = new Inch(5.6);
            pgh.AddReportItem(tb);

            Paragraph calculationName = new Paragraph(new TextRuns(
                                        new TextRun()
                                        {
                                            Value = CMFShared.LorvaraCMFSharedFun.PathCompactPathEx("Calculation Name:" + modelName, 75),
                                            FontSize = new Point(9),
                                            FontFamily = LorvaraReportHelper.FONTFAMILY
                                        }));
            calculationName.TextAlign = TextAlign.Left;

            tb = new Textbox(calculationName) { TextboxStyle = new TextboxStyle() { VerticalAlign = VerticalAlign.Middle } };
            tb.Top = new Inch(0);
            tb.Height = new Inch(Height);
            pgh.AddReportItem(tb);

            return pgh;
        }

        /// <summary>
        /// Footer band: a rule 0.1 in down, then textboxes all starting at the top. The overall
        /// page counter sits near the middle at 3.605 in, the version text on the left, the engine
        /// label right-aligned from 5.2 in, and the file name below them.
        /// </summary>
        internal PageFooter CreatePageFooter(string fileName)
        {
            PageFooter pgf = new PageFooter();
            double Height = 0.5;
            Line line = new Line();
            line.Top = new Inch(0.1);
            line.Height = new Inch(0.001);
            line.Width = new Inch(ReportItem.FULL_WIDTH);
            pgf.AddReportItem(line);

            // OverallPageNumber and OverallTotalPages count across every section, so they keep
            // rising even when the header count is reset.
            Paragraph pagenumbers = new Paragraph(new TextRuns(
                            new TextRun()
                            {
                                Value = Expression.ReplaceSingleQuoteWithDoubleQuote("='Page ' & Globals.OverallPageNumber &  ' of '  & Globals.OverallTotalPages"),
                                FontSize = new Point(10),
                                FontFamily = LorvaraReportHelper.FONTFAMILY
                            }));
            pagenumbers.TextAlign = TextAlign.Left;

            var tb = new Textbox(pagenumbers) { TextboxStyle = new TextboxStyle() { VerticalAlign = VerticalAlign.Middle } };
            tb.Top = new Inch(0);
            tb.Height = new Inch(Height);
            tb.Left = new Inch(3.605);
            pgf.AddReportItem(tb);

            Paragraph resultCmfVersion = new Paragraph(new TextRuns(
                                        new TextRun()
                                        {
                                            Value = string.Format("CMF Deck Software Version {0} Build {1}", CMFShared.LorvaraCMFVersion.VERSION, CMFShared.LorvaraCMFVersion.BuildNo),
                                            FontSize = new Point(8),
                                            FontFamily = LorvaraReportHelper.FONTFAMILY
                                        }));
            resultCmfVersion.TextAlign = TextAlign.Left;

            tb = new Textbox(resultCmfVersion) { TextboxStyle = new TextboxStyle() { VerticalAlign = VerticalAlign.Middle } };
            tb.Top = new Inch(0);
            tb.Height = new Inch(Height);
            pgf.AddReportItem(tb);

            Paragraph reportengine = new Paragraph(new TextRuns(
                                    new TextRun()
                                    {
                                        Value = "Report Engine 1.0",
                                        FontSize = new Point(8),
                                        FontFamily = LorvaraReportHelper.FONTFAMILY
                                    }));
            reportengine.TextAlign = TextAlign.Right;

            tb = new Textbox(reportengine) { TextboxStyle = new TextboxStyle() { VerticalAlign = VerticalAlign.Middle } };
            tb.Top = new Inch(0);
            tb.Height = new Inch(Height);
            tb.Left = new Inch(5.2);
            pgf.AddReportItem(tb);

            Paragraph savePath = new Paragraph(new TextRuns(
                                new TextRun()
                                {
                                    Value = string.Format("File Name: {0}", FileName),
                                    FontSize = new Point(8),
                                    Color = "DarkGray",
                                    FontFamily = LorvaraReportHelper.FONTFAMILY
                                }));
            savePath.TextAlign = TextAlign.Left;

            // This box is 0.2 in taller than the others and bottom-aligned, so the file name
            // prints under the version line instead of on top of it.
            tb = new Textbox(savePath) { TextboxStyle = new TextboxStyle() { VerticalAlign = VerticalAlign.Bottom } };
            tb.Top = new Inch(0);
            tb.Height = new Inch(Height + 0.2);
            pgf.AddReportItem(tb);

            return pgf;
        }

        /// <summary>
        /// Closes a keep-together block. The cursor moves to just below the rectangle, for example
        /// Top 3.0 and Height 1.25 give 4.25, and later items go back into the body. The
        /// rectangle's Top and Height are used as they stand.
        /// </summary>
        internal void SetDefaultContainer()
        {
            LorvaraReportHelper.TOP = m_CurrentItemsContainer.Top.Value + m_CurrentItemsContainer.Height.Value;
            m_CurrentItemsContainer = CurrentBody;
        }

        /// <summary>
        /// Opens a keep-together block at the current cursor. The cursor then restarts at 0 because
        /// items inside a rectangle are placed relative to it. The rectangle is always added to
        /// CurrentBody, not to the current container.
        /// </summary>
        internal void StartKeepTogetherContainer()
        {
            Rectangle rectangle = new Rectangle();
            CurrentBody.AddReportItem(rectangle);
            m_CurrentItemsContainer = rectangle;
            rectangle.Top = new Inch(LorvaraReportHelper.TOP);
            LorvaraReportHelper.TOP = 0;
        }

        /// <summary>
        /// The template is built first so the table's ReportItem and DataSet exist before AddTable
        /// reads them.
        /// </summary>
        internal void AddCommonTable(Tables.LorvaraCMFCommonTable tbl)
        {
            tbl.BuildTableTemplate();
            AddTable(tbl);
        }

        /// <summary>
        /// Adds the table item, its dataset and a data source named after DataSet.Name; LocalReport
        /// matches data to a dataset by that name. The vertical cursor is not moved here, so
        /// callers must advance it themselves.
        /// </summary>
        internal void AddTable(Tables.LorvaraCMFBasicReportTable tbl)
        {
            m_CurrentItemsContainer.AddReportItem(tbl.ReportItem);
            Report.AddDataSet(tbl.DataSet);
            DataSources.Add(new ReportDataSource(tbl.DataSet.Name, tbl.Data));
        }

        /// <summary>
        /// A blank 0.25 in row made from an empty bold header; it moves the cursor the same way a
        /// header does.
        /// </summary>
        internal void AddEmptyLine()
        {
            AddHeader1("");
        }

        /// <summary>
        /// Bold 0.25 in row at the default left. Example: with the cursor at 1.0 the box is placed
        /// at 1.0 and the cursor moves to 1.25. The item is returned so callers can adjust it.
        /// </summary>
        internal ReportItem AddHeader1(string text)
        {
            Paragraph pgh = new Paragraph(new TextRuns(new TextRun() { Value = text, FontWeight = FontWeight.Bold, FontFamily = LorvaraReportHelper.FONTFAMILY }));
            pgh.TextAlign = TextAlign.Left;
            Textbox tb = new Textbox(pgh) { TextboxStyle = new TextboxStyle() { VerticalAlign = VerticalAlign.Middle } };
            tb.Top = new Inch(LorvaraReportHelper.TOP);
            tb.Height = new Inch(0.25);
            LorvaraReportHelper.TOP += tb.Height.Value;
            m_CurrentItemsContainer.AddReportItem(tb);

            return tb;
        }

        /// <summary>
        /// Same as AddHeader1 but indented 0.1 in.
        /// </summary>
        internal ReportItem AddHeader2(string text)
        {
            Paragraph pgh = new Paragraph(new TextRuns(new TextRun() { Value = text, FontWeight = FontWeight.Bold, FontFamily = LorvaraReportHelper.FONTFAMILY }));
            pgh.TextAlign = TextAlign.Left;
            Textbox tb = new Textbox(pgh) { TextboxStyle = new TextboxStyle() { VerticalAlign = VerticalAlign.Middle } };
            tb.Top = new Inch(LorvaraReportHelper.TOP);
            tb.Height = new Inch(0.25);
            tb.Left = new Inch(0.1);
            LorvaraReportHelper.TOP += tb.Height.Value;
            m_CurrentItemsContainer.AddReportItem(tb);

            return tb;
        }

        /// <summary>
        /// A 0.25 in row at the given left in the default font size; unlike the headers it returns
        /// nothing.
        /// </summary>
        internal void AddTableText(string text, Inch left)
        {
            Paragraph pgh = new Paragraph(new TextRuns(new TextRun() { Value = text, FontFamily = LorvaraReportHelper.FONTFAMILY }));
            pgh.TextAlign = TextAlign.Left;
            Textbox tb = new Textbox(pgh) { TextboxStyle = new TextboxStyle() { VerticalAlign = VerticalAlign.Middle } };
            tb.Top = new Inch(LorvaraReportHelper.TOP);
            tb.Height = new Inch(0.25);
            tb.Left = left;
            LorvaraReportHelper.TOP += tb.Height.Value;
            m_CurrentItemsContainer.AddReportItem(tb);
        }

        /// <summary>
        /// Uses DEFAULT_LEFT, 0.1 in, the same indent as AddHeader2.
        /// </summary>
        internal void AddText(string text)
        {
            AddText(text, new Inch(LorvaraReportHelper.DEFAULT_LEFT));
        }

        /// <summary>
        /// 9 pt text in a 0.25 in row at the given left; it moves the cursor by 0.25.
        /// </summary>
        internal void AddText(string text, Inch left)
        {
            Paragraph pgh = new Paragraph(new TextRuns(new TextRun() { FontSize = new Point(9), FontFamily = LorvaraReportHelper.FONTFAMILY, Value = text }));
            pgh.TextAlign = TextAlign.Left;
            Textbox tb = new Textbox(pgh) { TextboxStyle = new TextboxStyle() { VerticalAlign = VerticalAlign.Middle } };
            tb.Top = new Inch(LorvaraReportHelper.TOP);
            tb.Height = new Inch(0.25);
            tb.Left = left;
            LorvaraReportHelper.TOP += tb.Height.Value;
            m_CurrentItemsContainer.AddReportItem(tb);
        }


        internal void AddImage(string imgName)
        {
            // Returns without adding anything if the image is not embedded, for example when its
            // print option is off. Builders can therefore call this unconditionally.
            if (Report.EmbeddedImages.Find(imgName) == null) { return; }

            Core.Image pic = new Core.Image(Source.Embedded, imgName);
            pic.Top = new Inch(LorvaraReportHelper.TOP);
            // The picture takes the embedded image's height, and the cursor moves down by the same
            // amount.
            Inch height = Report.EmbeddedImages.Find(imgName).Height;
            pic.Height = height;
            LorvaraReportHelper.TOP += height.Value;
            m_CurrentItemsContainer.AddReportItem(pic);
        }

        /// <summary>
        /// Every per-model image name is a fixed prefix plus the model GUID with hyphens removed.
        /// Every drawing also needs PrintingFullOutput together with its own option.
        /// </summary>
        internal void CreateEmbeddedImages()
        {
            foreach (LorvaraCMFModelData modelData in ReportedModels)
            {
                if (modelData.IsAnalysed() == false)
                { continue; }
                // Used only for the three result diagrams at the end of the loop.
                LorvaraCMFGDAOutput analysisOutput = LorvaraReportHelper.GetAnalysisOutput(modelData);

                // The cross-section graph is drawn for every analysed model, even when the slab
                // option leaves it out of the report.
                CMFGraphics.LorvaraCMFCrossSectionGraph slabGraph = new CMFGraphics.LorvaraCMFCrossSectionGraph();
                slabGraph.Width = 300;
                slabGraph.Height = 200;
                slabGraph.UpdateView(modelData);
                if (LorvaraReportHelper.Options.PrintingFullOutput && LorvaraReportHelper.Options.PrintingSlabDrawing)
                {
                    Report.AddEmbeddedImage(new EmbeddedImage(slabGraph.ToImage(), LorvaraReportHelper.CLSCompliant("SlabImg" + modelData.GUID)));
                }

                if (LorvaraReportHelper.Options.PrintingFullOutput && LorvaraReportHelper.Options.PrintingGADrawing)
                {
                    CMFGraphics.LorvaraCMFGeneralArrangementGraph gaGraph = new CMFGraphics.LorvaraCMFGeneralArrangementGraph { Size = new Size(500, 150) };
                    gaGraph.UpdateView(modelData, 0.8f);
                    Report.AddEmbeddedImage(new EmbeddedImage(gaGraph.ToImage(1f), LorvaraReportHelper.CLSCompliant("GAImg" + modelData.GUID)));
                }

                if (LorvaraReportHelper.Options.PrintingFullOutput && LorvaraReportHelper.Options.PrintingProfileDetails)
                {
                    string depth = modelData.GetProfileDepth().ToString();
                    // Thickness times ten, as two digits: Thk 0.9 gives "09" and Thk 1.2 gives
                    // "12". Depth and this value together select the GIF resource.
                    string thk = string.Format("{0:00}", modelData.ProfileData.Thk * 10);
                    using (var gifStream = CMFShared.LorvaraCMFSharedFun.GetResourceStream(string.Format("CMFStyle;component/images/MetFloor{0}_{1}l.gif", depth, thk)))
                    using (Bitmap img = new Bitmap(gifStream))
                    {
                        // The GIF is made transparent, then copied onto a new bitmap of the same
                        // size over a white outline, and that copy is embedded.
                        img.MakeTransparent();
                        Bitmap bmp = new Bitmap(img.Size.Width, img.Size.Height);
                        using (Graphics g = Graphics.FromImage(bmp))
                        using (Pen outline = new Pen(Color.White))
                        {
                            g.DrawRectangle(outline, 0, 0, bmp.Width, bmp.Height);
                            g.DrawImage(img, 0, 0);
                        }
                        Report.AddEmbeddedImage(new EmbeddedImage(bmp, LorvaraReportHelper.CLSCompliant("ProfileImg" + modelData.GUID)));
                    }
                }


                // The loading diagram also needs additional loading to be switched on and at least
                // one applied load.
                if (modelData.ApplyAddLoading && modelData.HasAppliedAddLoads() && LorvaraReportHelper.Options.PrintingFullOutput && LorvaraReportHelper.Options.PrintingAddLoadDia)
                {
                    CMFGraphics.LorvaraCMFAddLoadsGraph addLoadsGraph = new CMFGraphics.LorvaraCMFAddLoadsGraph();
                    addLoadsGraph.Width = 350;
                    addLoadsGraph.Height = 250;
                    addLoadsGraph.UpdateView(modelData);
                    Report.AddEmbeddedImage(new EmbeddedImage(addLoadsGraph.ToImage(), LorvaraReportHelper.CLSCompliant("LoadingImg" + modelData.GUID)));
                }

                //Diagrams
                if (modelData.IsAnalysed() && !modelData.ProfileData.PermanentShuttering && LorvaraReportHelper.Options.PrintingFullOutput && LorvaraReportHelper.Options.PrintingGraphs)
                {
                    Report.AddEmbeddedImage(new EmbeddedImage(CMFGraphics.ImageUtilities.DiaImg(analysisOutput.BendingMomentDiagramData, "kNm"), LorvaraReportHelper.CLSCompliant("MomentDiaImg" + modelData.GUID)));
                    Report.AddEmbeddedImage(new EmbeddedImage(CMFGraphics.ImageUtilities.DiaImg(analysisOutput.ShearDiagramData, "kN"), LorvaraReportHelper.CLSCompliant("ShearDiaImg" + modelData.GUID)));
                    Report.AddEmbeddedImage(new EmbeddedImage(CMFGraphics.ImageUtilities.DiaImg(analysisOutput.DeflectionDiagramData, "mm"), LorvaraReportHelper.CLSCompliant("DefDiaImg" + modelData.GUID)));
                }
            }

            //Logo Images

            Report.AddEmbeddedImage(new EmbeddedImage(CMFDataResources.LorvaraCMFResourceManager.CMF_Logo3(), "CMF_Logo3"));
            // Both logos are embedded whatever the options, under the names held in the CMF_Logo3
            // and LORVARA_ReportLogo constants. A caller image with either name replaces them in
            // GenerateReport.
            Report.AddEmbeddedImage(new EmbeddedImage(CMFDataResources.LorvaraCMFResourceManager.LORVARA_ReportLogo(), "LORVARA_ReportLogo"));
        }
    }

    /// <summary>
    /// Print switches and number precision read through LorvaraReportHelper.Options. On a new
    /// instance every switch is false and Precision is 0, so FM rounds to whole numbers.
    /// </summary>
    public class LorvaraCMFReportingOptions
    {
        public int Precision { set; get; }

        public bool PrintingFullOutput { get; set; }

        public bool PrintingConsStage { get; set; }

        public bool PrintingNormalStage { get; set; }

        public bool PrintingGraphs { get; set; }

        public bool PrintingTabular { get; set; }

        public bool PrintingAddLoadDia { get; set; }

        public bool PrintingSlabDrawing { get; set; }

        public bool PrintingGADrawing { get; set; }

        public bool PrintingProfileDetails { get; set; }

        public LorvaraCMFReportingOptions() { }
    }

    /// <summary>
    /// The string constants are the image-name prefixes used in CreateEmbeddedImages. Options and
    /// TOP are static, so every generator instance shares them.
    /// </summary>
    public static class LorvaraReportHelper
    {
        public const string CMF_Logo3 = "CMF_Logo3";
        public const string LORVARA_ReportLogo = "LORVARA_ReportLogo";
        public const string SlabImg = "SlabImg";
        public const string GAImg = "GAImg";
        public const string ProfileImg = "ProfileImg";
        public const string LoadingImg = "LoadingImg";
        public const string MomentDiaImg = "MomentDiaImg";
        public const string ShearDiaImg = "ShearDiaImg";
        public const string DefDiaImg = "DefDiaImg";
        public const double DEFAULTFONTSIZE = 9d;

        public static LorvaraCMFGDAOutput GetAnalysisOutput(this LorvaraCMFModelData modelData)
        {
            // A direct cast, so an AnalysisOutput of any other type throws InvalidCastException.
            return (LorvaraCMFGDAOutput)modelData.AnalysisOutput;
        }

        public const string sUF = "UNITY FACTOR";

        public static LorvaraCMFReportingOptions Options = new LorvaraCMFReportingOptions();

        public static string FONTFAMILY = "Times New Roman";

        public static double TOP = 0d;

        public static double TABLE_LEFT = 0.2;

        public static double DEFAULT_LEFT = 0.1;

        /// <summary>
        /// Formats with 0 to 6 decimals from Options.Precision, and always keeps at least one digit
        /// before the point. Example: Precision 2 turns 0.5 into "0.50" and 3.14159 into "3.14".
        /// Any other precision falls back to two decimals.
        /// </summary>
        public static string FM(this double val)
        {
            if (Options.Precision == 0)
            {
                return string.Format("{0:#0}", val);
            }
            else if (Options.Precision == 1)
            {
                return string.Format("{0:#0.0}", val);
            }
            else if (Options.Precision == 2)
            {
                return string.Format("{0:#0.00}", val);
            }
            else if (Options.Precision == 3)
            {
                return string.Format("{0:#0.000}", val);
            }
            else if (Options.Precision == 4)
            {
                return string.Format("{0:#0.0000}", val);
            }
            else if (Options.Precision == 5)
            {
                return string.Format("{0:#0.00000}", val);
            }
            else if (Options.Precision == 6)
            {
                return string.Format("{0:#0.000000}", val);
            }
            return string.Format("{0:#0.00}", val);
        }

        /// <summary>
        /// Column widths in inches that add up to 7.11. Five columns give 2, 1, 1, 1 and 1.11; two
        /// give 4.0 and 3.11; three use fixed widths of 2.25, 3.5 and 1.36. Any other count throws
        /// NotSupportedException.
        /// </summary>
        public static double[] GetWidths(int colNo)
        {
            double width = 7.11;
            double[] widths = null;

            if (colNo == 5)
            {
                widths = new double[5];
                widths[0] = 2;
                widths[1] = 1;
                widths[2] = 1;
                widths[3] = 1;
                widths[4] = width - (widths[0] + widths[1] + widths[2] + widths[3]);
                return widths;
            }

            if (colNo == 3)
            {
                widths = new double[3];
                widths[0] = 2.25;
                widths[1] = 3.5;
                widths[2] = 1.36;
                return widths;
            }

            if (colNo == 2)
            {
                widths = new double[2];
                widths[0] = 4.0;
                widths[1] = width - widths[0];
                return widths;
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// The third column, Col2 when counted from zero, is right-aligned and shown blue for PASS
        /// or SATISFACTORY and red otherwise.
        /// </summary>
        internal static Tables.LorvaraCMFCommonTable AddThreeColTable(LorvaraCMFReportGenerator reportGenerator)
        {
            var table = new Tables.LorvaraCMFCommonTable();
            table.ColWidths = GetWidths(3);
            table.TextAligns[2] = TextAlign.Right;
            table.ColorExpressions[2] = Expression.ReplaceSingleQuoteWithDoubleQuote("=Iif(Fields!Col2.Value = 'PASS' OR Fields!Col2.Value = 'SATISFACTORY', 'Blue', 'Red')");
            reportGenerator.AddCommonTable(table);
            return table;
        }

        /// <summary>
        /// Text matches the blue test in AddThreeColTable: PASS shows blue, FAIL red.
        /// </summary>
        public static string Passed(LorvaraCMFUnityFactorOutput UF)
        {
            if (UF.Passed)
            {
                return "PASS";
            }
            return "FAIL";
        }

        /// <summary>
        /// Example at precision 2: Value 0.85, Limit 1.0 and passed give "0.85  ≤  1.00". The
        /// format's spaces and the symbol's own spaces leave two spaces on each side.
        /// </summary>
        public static string UFLimitFormat(LorvaraCMFUnityFactorOutput UF)
        {
            return string.Format("{0} {1} {2}", LorvaraReportHelper.FM(UF.Value), (UF.Passed ? " ≤ " : " > "), LorvaraReportHelper.FM(UF.Limit));
        }

        /// <summary>
        /// Removes hyphens only. For example "SlabImg1a2b-3c4d" becomes "SlabImg1a2b3c4d"; builders
        /// looking up an image must apply the same step to the name.
        /// </summary>
        public static string CLSCompliant(string str)
        {
            return str.Replace("-", "");
        }
    }
}
