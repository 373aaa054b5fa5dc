/*
 * Builds a report for one or more in-memory calculation models through LorvaraCMFReportGenerator.
 * It then reads the RDL report definition back as XML and checks sections, numbered headings,
 * table rows, data sources and embedded images. Model and Output assemble a populated model with
 * fixed analysis results, and FullOptions turns every printing option on for tests to switch parts
 * off. Run sets the static LorvaraReportHelper.Options before generating and rewinds the
 * definition stream before parsing. The Result helpers flatten each section's tables into string
 * rows so assertions can match rows by their cells.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using CMFAnalysisOutput;
using CMFDataModel;
using CMFReportGenerator;
using CMFReportGenerator.Tables;
using CMFShared.DataStructure;
using Microsoft.Reporting.WinForms;
using Xunit;

namespace CMF.Tests
{
    public class ReportGeneratorTests
    {
        /// <summary>
        /// Every element name in the definition is in this RDL namespace, so each lookup combines
        /// it with the local name.
        /// </summary>
        private static readonly XNamespace R = "http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition";

        private static LorvaraCMFReportingOptions FullOptions()
        {
            // The two-decimal values in the row assertions, such as 3.00 m and 0.60, depend on
            // this precision of 2.
            return new LorvaraCMFReportingOptions
            {
                Precision = 2, PrintingFullOutput = true, PrintingConsStage = true, PrintingNormalStage = true,
                PrintingTabular = true, PrintingAddLoadDia = true, PrintingSlabDrawing = true, PrintingGADrawing = true
            };
        }

        /// <summary>
        /// Builds a model with a single mesh layer, no props and no bars, plus one additional point
        /// load. A double span gets a second span of 2.5, and the analysis output comes from
        /// Output.
        /// </summary>
        private static LorvaraCMFModelData Model(string name, LorvaraCMFDesignCode code, bool doubleSpan)
        {
            var m = new LorvaraCMFModelData { Name = name, DesignCode = code, Locale = LorvaraCMFLocale.UK };
            m.ProfileData.Name = "Deck60";
            m.ProfileData.Grade = "350";
            m.ProfileData.Thk = 0.9;
            m.ProfileData.PermanentShuttering = LorvaraCMFPermanentShuttering.No;
            m.SpanData.SpanType = doubleSpan ? LorvaraCMFSpanType.DOUBLESPAN : LorvaraCMFSpanType.SINGLESPAN;
            m.SpanData.SpanLength1 = 3.0;
            m.SpanData.SpanLength2 = doubleSpan ? 2.5 : 0;
            m.SpanData.SupportWidth = 100;
            m.SpanData.DeckProppingNumber = LorvaraCMFDeckProppingNumber.NOPROPS;
            m.SlabData.Depth = 130;
            m.SlabData.ConcreteGrade = LorvaraCMFConcreteGrade.C30;
            m.SlabData.ConcreteType = LorvaraCMFConcreteType.NWC;
            m.SlabData.Continuity = LorvaraCMFSlabContinuity.SimplySupported;
            m.ReinforcementData.ReinforcementType = LorvaraCMFReinforcementType.Mesh;
            m.ReinforcementData.MeshType = LorvaraCMFMeshType.A193;
            m.ReinforcementData.MeshLayer = LorvaraCMFMeshLayer.Single;
            m.BarData.Diameter = LorvaraCMFBarDiameter.None;
            m.StudData.StudAccount = LorvaraCMFAccountForStud.No;
            m.DesignSettings.FireDesignMethod = LorvaraCMFFireDesignMethod.MeshDeck;
            m.DesignSettings.ShearDesignMethod = LorvaraCMFShearDesignMethod.mk;
            m.DesignSettings.BuildingCategory = LorvaraCMFBuildingCategory.Office;
            m.ApplyAddLoading = true;
            // This load appears in section 1 as the row Plant, 5, 2, 300, 300, 0, 1000, with a 0
            // in the sixth column.
            m.AdditionalPointLoads.Add(new LorvaraCMFPointLoad { Name = "Plant", SuperDeadComponent = 5, LiveComponent = 2, Width = 300, Length = 300, Location = 1000 });
            m.AnalysisOutput = Output(doubleSpan);
            return m;
        }

        private static LorvaraCMFGDAOutput Output(bool doubleSpan)
        {
            // Wraps a value in a unity-factor output labelled uf.
            Func<double, LorvaraCMFUnityFactorOutput> uf = v => new LorvaraCMFUnityFactorOutput("uf", v);
            // The tabular row 1.5, 13.5, 0, 4.3 reappears in the report as 1.50, 13.50, 0.00,
            // 4.30.
            var o = new LorvaraCMFGDAOutput
            {
                spanType = doubleSpan ? 2 : 1, span = 3.0, span1 = 3.0, span2 = doubleSpan ? 2.5 : 0, deck_leff = 2.96, slab_Leff = 3.0,
                cs_def1 = 8.5, lLoad_cdLnPcrit = 13, ns_Va = 14, ns_Vr = 60, ns_VS = 30, fire_Ma = 6, fire_Mr = 7.8, punch_failLoad = "Plant",
                DeckVerticalShearUF = uf(0.15), DeckWebCrushingUF = uf(0.33), MomentShearInteractionUF = uf(0.9), NaturalFrequencyUF = uf(0.57),
                SlabBendingUF = uf(0.29), SlabShearBondUF = uf(0.35), SlabShearPunchUF = uf(0.24), SlabVerticalShearUF = uf(0.23),
                ufs_aaP = uf(0.6), ufs_aaN = uf(0.96), ufs_dd1 = uf(0.9), ufs_dd2 = uf(0.8), ufs_ee1 = uf(0.7), ufs_ee2 = uf(0.75), ufs_i2 = uf(0.5), ufs_i21 = uf(0.4),
                TabularResults = new[] { new LorvaraCMFGTabularResult { Dis = 1.5, Mom = 13.5, Shear = 0, Def = 4.3 } }
            };
            // The construction stage holds ufs_aaP at 0.6, which the report prints as Max Unity
            // Factor = 0.60.
            o.ConstructionStage.UnityFactors.Add(o.ufs_aaP);
            o.NormalStage.UnityFactors.Add(o.SlabBendingUF);
            return o;
        }

        /// <summary>
        /// Holds the viewer, the parsed definition root and its ReportSection elements, one per
        /// model that got a section.
        /// </summary>
        private class Result
        {
            public LocalReport Viewer;
            public XElement Definition;
            public List<XElement> Sections;
            /// <summary>
            /// Finds the data source registered under the dataset's name; Single throws if there is
            /// none or more than one.
            /// </summary>
            public DataTable Table(string dataSetName) { return (DataTable)Viewer.DataSources.Single(d => d.Name == dataSetName).Value; }

            /// <summary>Each table's data rows, in report order, within one section.</summary>
            public List<string[]> Rows(int section)
            {
                // Follows each DataSetName in the section in document order and casts every cell
                // to string, so every cell must be a string.
                return Sections[section].Descendants(R + "DataSetName")
                    .SelectMany(n => Table(n.Value).Rows.Cast<DataRow>().Select(r => r.ItemArray.Cast<string>().ToArray())).ToList();
            }

            /// <summary>True when a row reads cells, any further cells being blank.</summary>
            public bool Has(int section, params string[] cells)
            {
                // Example: a row Sagging:, "", "" matches Has(s, "Sagging:") and Has(s,
                // "Sagging:", "", "") but not Has(s, "Sag").
                return Rows(section).Any(row => row.Take(cells.Length).SequenceEqual(cells) && row.Skip(cells.Length).All(c => c == ""));
            }

            public List<string> Texts(int section)
            {
                // Reads only the Body, so page header values are excluded; the first Fact queries
                // PageHeader separately.
                return Sections[section].Element(R + "Body").Descendants(R + "Value").Select(v => v.Value).ToList();
            }

            /// <summary>The numbered headings, e.g. "1", "2", ... in order.</summary>
            public List<string> Numbers(int section)
            {
                // The pattern takes leading digits, a dot, an optional space and a capital, so
                // "1.Calculation Details [Level 3]" yields 1 while "1.50" and "• Combined Effects"
                // yield nothing.
                return Texts(section).Select(t => Regex.Match(t, @"^(\d+)\. ?[A-Z]")).Where(m => m.Success).Select(m => m.Groups[1].Value).ToList();
            }
        }

        private static Result Run(LorvaraCMFReportingOptions options, params LorvaraCMFModelData[] models)
        {
            // Overload with no set-up step between constructing the generator and running it.
            return Run(options, g => { }, models);
        }

        private static Result Run(LorvaraCMFReportingOptions options, Action<LorvaraCMFReportGenerator> prepare, params LorvaraCMFModelData[] models)
        {
            // Options are static and shared by every generator, so they are assigned before the
            // run; the precision theory writes them too.
            LorvaraReportHelper.Options = options;
            var project = new LorvaraCMFProject { Name = "Riverside" };
            project.Details.Location = "Leeds";
            var viewer = new LocalReport();
            // ReportedModels holds every model passed, including any that end up with no section.
            var generator = new LorvaraCMFReportGenerator(viewer) { Project = project, FileName = "calc.cmf", ReportedModels = models };
            // Runs after construction and before Run; images added here appear in the definition,
            // as the unanalysed-model Fact checks.
            prepare(generator);
            generator.Run();
            // Rewinding makes XDocument read from the start of the stream, whatever position the
            // run left it at.
            viewer.ReportDefinition.Position = 0;
            var def = XDocument.Load(viewer.ReportDefinition).Root;
            return new Result { Viewer = viewer, Definition = def, Sections = def.Descendants(R + "ReportSection").ToList() };
        }

        [Fact]
        public void ReportHasSectionsOneToNinePerModelAndHandsEachTableItsData()
        {
            // A BS5950 single span and a Eurocode double span, both with every option on, give two
            // sections, each numbered 1 to 9.
            var r = Run(FullOptions(), Model("Level 2", LorvaraCMFDesignCode.BS5950, false), Model("Level 3", LorvaraCMFDesignCode.Eurocode, true));

            Assert.Equal(R + "Report", r.Definition.Name);
            Assert.Equal(2, r.Sections.Count);
            var sections = new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9" };
            Assert.Equal(sections, r.Numbers(0));
            Assert.Equal(sections, r.Numbers(1));
            Assert.Contains("1.Calculation Details [Level 3]", r.Texts(1));
            Assert.Contains("Calculation Name:Level 2", r.Sections[0].Descendants(R + "PageHeader").Single().Descendants(R + "Value").Select(v => v.Value));

            // Every dataset has a data source of its name whose table has the dataset's fields.
            var dataSets = r.Definition.Element(R + "DataSets").Elements(R + "DataSet").ToList();
            // Equal counts and distinct names, together with the Single lookups below, tie each
            // dataset to exactly one data source.
            Assert.Equal(dataSets.Count, r.Viewer.DataSources.Count);
            Assert.Equal(dataSets.Count, dataSets.Select(d => d.Attribute("Name").Value).Distinct().Count());
            foreach (var ds in dataSets)
            {
                var fields = ds.Descendants(R + "DataField").Select(f => f.Value);
                // Column names must match the DataField values in the same order, since the
                // sequences are compared item by item.
                Assert.Equal(fields, r.Table(ds.Attribute("Name").Value).Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            }

            // The first cell of the first table in section 0 is the model name.
            Assert.Equal("Level 2", r.Rows(0)[0][0]);
            Assert.True(r.Has(0, "Design Standard", "BS5950", "Locale", "UK"));
            Assert.True(r.Has(1, "Design Standard", "Eurocode", "Locale", "UK"));
            Assert.True(r.Has(0, "ULS Checks", "Construction Stage", "PASS", "Max Unity Factor = 0.60"));
            // Point load row: name, the two load components, width, length, a 0, then location.
            Assert.True(r.Has(0, "Plant", "5", "2", "300", "300", "0", "1000"));
            Assert.Contains(r.Rows(1), row => row[0] == "Imposed Load Category");
            // Short rows are padded with blank cells, as the colour expressions read every column.
            Assert.True(r.Has(0, "Sagging:", "", ""));
            // The tabular row formatted with the precision of 2 from FullOptions.
            Assert.True(r.Has(0, "1.50", "13.50", "0.00", "4.30"));

            // Every image the body shows is embedded, and both logos are.
            var embedded = r.Definition.Descendants(R + "EmbeddedImage").Select(e => e.Attribute("Name").Value).ToList();
            Assert.Contains("CMF_Logo3", embedded);
            Assert.All(r.Definition.Descendants(R + "Image"), i => Assert.Contains(i.Element(R + "Value").Value, embedded));
            // The second model's section shows a GA drawing, named with the GAImg prefix.
            Assert.Contains(r.Sections[1].Descendants(R + "Image"), i => i.Element(R + "Value").Value.StartsWith("GAImg"));
        }

        [Fact]
        public void OptionsOffLeaveOutTheirParts()
        {
            // With these three options off, heading 8, the GA images and the Tabular Results
            // bullet disappear.
            var options = FullOptions();
            options.PrintingConsStage = false;
            options.PrintingGADrawing = false;
            options.PrintingTabular = false;
            var r = Run(options, Model("A", LorvaraCMFDesignCode.BS5950, false));
            Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "7", "9" }, r.Numbers(0));
            Assert.DoesNotContain(r.Definition.Descendants(R + "EmbeddedImage"), i => i.Attribute("Name").Value.StartsWith("GAImg"));
            Assert.DoesNotContain("• Tabular Results", r.Texts(0));

            // With full output also off, heading 9 goes too, and only the two logo images remain
            // embedded, in that order.
            options.PrintingFullOutput = false;
            r = Run(options, Model("A", LorvaraCMFDesignCode.Eurocode, false));
            Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "7" }, r.Numbers(0));
            Assert.Equal(new[] { "CMF_Logo3", "LORVARA_ReportLogo" }, r.Definition.Descendants(R + "EmbeddedImage").Select(i => i.Attribute("Name").Value));
        }

        [Fact]
        public void PermanentShutteringHasNoNormalStageOrTabularResults()
        {
            // Each design code must drop heading 9 and the tabular results when the deck is
            // permanent shuttering.
            foreach (var code in new[] { LorvaraCMFDesignCode.BS5950, LorvaraCMFDesignCode.Eurocode })
            {
                var m = Model("A", code, false);
                m.ProfileData.PermanentShuttering = LorvaraCMFPermanentShuttering.Yes;
                var r = Run(FullOptions(), m);
                Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "7", "8" }, r.Numbers(0));
                Assert.DoesNotContain("• Tabular Results", r.Texts(0));
                // The Yes answer is padded with two blank cells.
                Assert.True(r.Has(0, "Permanent Shuttering?", "Yes", "", ""));
            }
        }

        [Fact]
        public void SingleAndDoubleSpansGetTheirOwnArrangementAndChecks()
        {
            // Sections 0 and 1 belong to the single-span and double-span models, in the order
            // passed.
            var r = Run(FullOptions(), Model("S", LorvaraCMFDesignCode.BS5950, false), Model("D", LorvaraCMFDesignCode.BS5950, true));
            Assert.True(r.Has(0, "Deck Profile Span Type:", "Single Span", "Span Length:", "3.00 m"));
            Assert.True(r.Has(1, "Deck Profile Span Type", "Double Span", "Equal Spans?", "No"));
            Assert.True(r.Has(1, "Side 1 Span Length", "3.00 m", "Side 2 Span Length", "2.50 m"));
            // Only a double span has an internal support: hogging, combined effects and uplift.
            Assert.DoesNotContain("• Combined Effects", r.Texts(0));
            Assert.DoesNotContain(r.Rows(0), row => row[0] == "Hogging:");
            Assert.Contains("• Combined Effects", r.Texts(1));
            Assert.Contains(r.Rows(1), row => row[0] == "Hogging:");
            // The uplift row reads NONE for these inputs.
            Assert.True(r.Has(1, "Uplift force", "NONE", ""));
            Assert.Contains("Note: Critical span is longer span", r.Texts(1));
        }

        [Fact]
        public void ChecksPrintTheGoverningPunchingResistanceTheSquaredShearTermAndTheSpansOwnFireFactor()
        {
            var ec = Model("EC", LorvaraCMFDesignCode.Eurocode, true);
            var o = (LorvaraCMFGDAOutput)ec.AnalysisOutput;
            // Both punching values are set, and the Eurocode section prints 0.45, the Rdc value.
            o.punch_nu_Rdmax = 4.5;
            o.punch_nu_Rdc = 0.45;
            var bs = Model("BS", LorvaraCMFDesignCode.BS5950, false);
            bs.ReinforcementData.ReinforcementType = LorvaraCMFReinforcementType.Fibre;
            o = (LorvaraCMFGDAOutput)bs.AnalysisOutput;
            // Fibre output with zero-filled Fire_xi and Fire_Ri arrays of 10 and 3 entries.
            o.Out_fibre = true;
            o.Fire_xi = new double[10];
            o.Fire_Ri = new double[3];
            o.Fire_UF1 = 2.99;
            o.Fire_UF2 = 0.5;
            var r = Run(FullOptions(), ec, bs);
            Assert.True(r.Has(0, "Punching shear resistance ", "0.45 N/mm²"));
            // The hogging formula ends in a squared term built from two values, both 0.00 for this
            // output.
            Assert.Contains(r.Rows(0), row => row[0] == "1. Maximum hogging" && row[1].EndsWith("*((2*0.00/0.00)-1)^2"));
            // The BS span row shows Fire_UF1, 2.99, with FAIL rather than Fire_UF2.
            Assert.True(r.Has(1, "Span", "0.00", "N/A", "0.00", "2.99", "FAIL"));
        }

        [Fact]
        public void UnanalysedModelsGetNoSectionAndAddedImagesAreHandedOn()
        {
            // A new model has no profile yet; the logo added before the run replaces the stock one.
            var r = Run(FullOptions(), g => { g.AddEmbeddedImage(new Bitmap(7, 5), "CMF_Logo3"); g.AddEmbeddedImage(new Bitmap(3, 3), "Mine"); },
                new LorvaraCMFModelData { Name = "Not run" }, Model("Run", LorvaraCMFDesignCode.Eurocode, false));
            // The model without a profile gets no section, so only the Run model's section exists.
            Assert.Single(r.Sections);
            var images = r.Definition.Descendants(R + "EmbeddedImage").ToDictionary(i => i.Attribute("Name").Value, i => i.Element(R + "ImageData").Value);
            // Exactly one slab image, belonging to the single analysed model.
            Assert.Single(images.Keys, n => n.StartsWith("SlabImg"));
            Assert.Contains("Mine", images.Keys);
            // The stored CMF_Logo3 is base64 image data; decoding it gives the 7-pixel-wide bitmap
            // added in prepare, not the stock logo.
            Assert.Equal(7, new Bitmap(new MemoryStream(Convert.FromBase64String(images["CMF_Logo3"]))).Width);
            Assert.Contains("1.Calculation Details [Run]", r.Texts(0));
            Assert.DoesNotContain(r.Definition.Descendants(R + "Value"), v => v.Value.Contains("Not run"));
            // A later model's layout starts just below the top.
            Assert.Equal("0.001in", r.Sections[0].Element(R + "Body").Descendants(R + "Top").First().Value);
        }

        [Theory]
        [InlineData(0, "3")]
        [InlineData(1, "3.1")]
        [InlineData(4, "3.1416")]
        [InlineData(6, "3.141593")]
        [InlineData(9, "3.14")]
        public void PrecisionSetsTheDecimals(int precision, string expected)
        {
            // Only Precision is set; FM reads it from the static Options. 3.14159265 rounds to 0,
            // 1, 4 and 6 decimals as asked, while 9 gives 3.14.
            LorvaraReportHelper.Options = new LorvaraCMFReportingOptions { Precision = precision };
            Assert.Equal(expected, LorvaraReportHelper.FM(3.14159265));
        }

        [Fact]
        public void ColumnWidthsFillThePrintableWidthAndShapeTheTable()
        {
            // For 5, 3 and 2 columns the widths in inches each sum to 7.11: 2+1+1+1+2.11,
            // 2.25+3.5+1.36 and 4+3.11.
            Assert.Equal(new[] { 2, 1, 1, 1, 2.11 }, LorvaraReportHelper.GetWidths(5).Select(w => Math.Round(w, 2)));
            Assert.Equal(new[] { 2.25, 3.5, 1.36 }, LorvaraReportHelper.GetWidths(3));
            Assert.Equal(new[] { 4.0, 3.11 }, LorvaraReportHelper.GetWidths(2).Select(w => Math.Round(w, 2)));
            // Four columns have no layout and throw NotSupportedException.
            Assert.Throws<NotSupportedException>(() => LorvaraReportHelper.GetWidths(4));

            var table = new LorvaraCMFCommonTable { ColWidths = LorvaraReportHelper.GetWidths(3) };
            // BuildTableTemplate writes each ColWidths entry as a TablixColumn width in inches and
            // sets the tablix width to their total, 7.11in.
            table.BuildTableTemplate();
            var tablix = table.ReportItem.Element;
            Assert.Equal(new[] { "2.25in", "3.5in", "1.36in" }, tablix.Descendants(R + "TablixColumn").Select(c => c.Element(R + "Width").Value));
            Assert.Equal("7.11in", tablix.Element(R + "Width").Value);
        }
    }
}
