/*
 * Assembles a project of two floor models in memory, one to BS5950 on a single span and one to
 * Eurocode on a double span. Each model gets its design inputs from CreateModel and a complete
 * result set from CreateAnalysisOutput. Main then runs the report generator over both models and
 * renders the three drawings of each. The static reporting options are set before GenerateReport,
 * and the report definition is saved between GenerateReport and ViewReport. Every file goes into
 * one output folder, and each saved path is printed to the console.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using CMFAnalysisOutput;
using CMFDataModel;
using CMFGraphics;
using CMFReportGenerator;
using CMFShared.DataStructure;
using Microsoft.Reporting.WinForms;

namespace CMFExample
{
    /// <summary>
    /// Builds a project with one BS5950 and one Eurocode model, each with an analysis output and
    /// additional loads, runs the calculation report, writes the report definition (.rdl) and the
    /// three drawings of each model (.png) and prints their paths.
    /// Usage: CMFExample.exe [output folder]
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            // A relative argument, or the default name cmf-example-output, is resolved against the
            // current directory, so every printed path is absolute.
            string outDir = Path.GetFullPath(args.Length > 0 ? args[0] : "cmf-example-output");
            // CreateDirectory does nothing when the folder already exists, so a rerun writes into
            // the same folder under the same file names.
            Directory.CreateDirectory(outDir);

            LorvaraCMFProject project = new LorvaraCMFProject { Name = "Riverside Offices" };
            project.Details.Location = "Leeds";
            project.Details.ClientName = "J. Smith";
            project.Details.ClientCompany = "Riverside Developments Ltd";
            project.Details.Reference = "RO-2026-014";
            // List order fixes the file numbers: this BS5950 single-span model is saved as
            // Model1_*.png and the Eurocode double-span one as Model2_*.png.
            project.Models.Add(CreateModel("Level 2 Floor", LorvaraCMFDesignCode.BS5950, false));
            project.Models.Add(CreateModel("Level 3 Floor", LorvaraCMFDesignCode.Eurocode, true));

            // Full output with every option but graphs and profile details, which run WPF code.
            LorvaraReportHelper.Options = new LorvaraCMFReportingOptions
            {
                Precision = 2,
                PrintingFullOutput = true,
                PrintingConsStage = true,
                PrintingNormalStage = true,
                PrintingTabular = true,
                PrintingAddLoadDia = true,
                PrintingSlabDrawing = true,
                PrintingGADrawing = true
            };

            string rdlPath = Path.Combine(outDir, "CMFExample.rdl");
            // ReportedModels gets an array copy of the project's list, so both models are reported
            // in list order.
            LorvaraCMFReportGenerator generator = new LorvaraCMFReportGenerator(new LocalReport())
            {
                Project = project,
                FileName = rdlPath,
                ReportedModels = project.Models.ToArray()
            };
            // GenerateReport and ViewReport are what Run does; the definition is saved in between.
            MemoryStream definition;
            ReportDataSource[] dataSources;
            // GenerateReport returns the definition as a stream and the data sources separately,
            // and ViewReport needs both.
            generator.GenerateReport(out definition, out dataSources);
            // MemoryStream.ToArray copies the whole buffer whatever the stream's position and does
            // not move that position, so the same stream can still be handed to ViewReport below.
            File.WriteAllBytes(rdlPath, definition.ToArray());
            generator.ViewReport(definition, dataSources);
            Console.WriteLine(rdlPath);

            // Each model gets three new drawing objects, and UpdateView is called with the model
            // before each ToImage.
            for (int i = 0; i < project.Models.Count; i++)
            {
                LorvaraCMFModelData model = project.Models[i];

                LorvaraCMFCrossSectionGraph slab = new LorvaraCMFCrossSectionGraph { Width = 300, Height = 200 };
                slab.UpdateView(model);
                Save(slab.ToImage(), outDir, i, "CrossSection");

                LorvaraCMFGeneralArrangementGraph ga = new LorvaraCMFGeneralArrangementGraph { Size = new Size(500, 150) };
                ga.UpdateView(model, 0.8f);
                Save(ga.ToImage(1f), outDir, i, "GeneralArrangement");

                LorvaraCMFAddLoadsGraph loads = new LorvaraCMFAddLoadsGraph { Width = 350, Height = 250 };
                loads.UpdateView(model);
                Save(loads.ToImage(), outDir, i, "AddLoads");
            }
        }

        /// <summary>
        /// Turns the 0-based index into a 1-based file number, so modelNo 0 and "CrossSection" give
        /// Model1_CrossSection.png. It then writes the image as PNG and prints the path.
        /// </summary>
        private static void Save(Image image, string outDir, int modelNo, string drawing)
        {
            string path = Path.Combine(outDir, string.Format("Model{0}_{1}.png", modelNo + 1, drawing));
            image.Save(path, ImageFormat.Png);
            Console.WriteLine(path);
        }

        /// <summary>
        /// Fills every input group of one model. The ec flag picks the Eurocode value wherever the
        /// code matters, and doubleSpan picks the span layout; all other inputs are the same for
        /// both models.
        /// </summary>
        private static LorvaraCMFModelData CreateModel(string name, LorvaraCMFDesignCode code, bool doubleSpan)
        {
            bool ec = code == LorvaraCMFDesignCode.Eurocode;
            LorvaraCMFModelData m = new LorvaraCMFModelData { Name = name, DesignCode = code, Locale = LorvaraCMFLocale.UK, CurVersion = LorvaraCMFCurVersion.CMF };
            m.Details.PreparedBy = "A. Engineer";
            m.Details.CheckedBy = "B. Checker";
            m.Details.CompanyName = "Lorvara Design";
            m.Details.SlabReference = ec ? "S3" : "S2";
            m.Details.Comments = "Office floor";

            m.ProfileData.Name = "Deck60";
            m.ProfileData.Grade = "350";
            m.ProfileData.Thk = 0.9;
            m.ProfileData.PermanentShuttering = LorvaraCMFPermanentShuttering.No;

            // With doubleSpan false the second span is 0 and EqualSpans is false; with true both
            // spans are 3.0 and flagged equal.
            m.SpanData.SpanType = doubleSpan ? LorvaraCMFSpanType.DOUBLESPAN : LorvaraCMFSpanType.SINGLESPAN;
            m.SpanData.SpanLength1 = 3.0;
            m.SpanData.SpanLength2 = doubleSpan ? 3.0 : 0;
            m.SpanData.EqualSpans = doubleSpan;
            m.SpanData.SupportWidth = 100;
            m.SpanData.DeckProppingNumber = LorvaraCMFDeckProppingNumber.NOPROPS;

            m.SlabData.Depth = 130;
            // The Eurocode model gets C25_30 and the BS5950 model gets C30. The analysis output
            // carries both slab_fck 25 and slab_fcu 30 for either code.
            m.SlabData.ConcreteGrade = ec ? LorvaraCMFConcreteGrade.C25_30 : LorvaraCMFConcreteGrade.C30;
            m.SlabData.ConcreteType = LorvaraCMFConcreteType.NWC;
            m.SlabData.Continuity = LorvaraCMFSlabContinuity.SimplySupported;
            m.SlabData.ModularRatio = 10;
            m.SlabData.WetDensity = 2400;
            m.SlabData.DryDensity = 2350;

            m.ReinforcementData.ReinforcementType = LorvaraCMFReinforcementType.Mesh;
            m.ReinforcementData.MeshType = LorvaraCMFMeshType.A193;
            m.ReinforcementData.MeshLayer = LorvaraCMFMeshLayer.Single;
            m.ReinforcementData.MeshCover = 30;
            m.ReinforcementData.MeshYield = 500;
            // Only the Eurocode model gets the _12 bar diameter. The BS5950 model keeps Diameter
            // None but still has its bar yield and axis distance set.
            m.BarData.Diameter = ec ? LorvaraCMFBarDiameter._12 : LorvaraCMFBarDiameter.None;
            m.BarData.Yield = 500;
            m.BarData.AxisDistance = 40;
            m.StudData.StudAccount = LorvaraCMFAccountForStud.No;
            m.StudData.Diameter = LorvaraCMFStudDiameter.None;

            m.UDLLoadingData.ImposedLoad = 3.5;
            m.UDLLoadingData.CeilingServices = 0.5;
            m.UDLLoadingData.Finishes = 0.5;
            m.UDLLoadingData.Partitions = 1.0;
            m.UDLLoadingData.ConstLoad = 1.5;
            m.UDLLoadingData.ScreedDepth = 0;
            m.UDLLoadingData.ScreedDensity = 2200;

            LorvaraCMFDesignSettings d = m.DesignSettings;
            // BS5950 uses partial factors 1.4 dead and 1.6 live with the Simple fire method;
            // Eurocode uses 1.35 and 1.5 with MeshDeck. CreateAnalysisOutput repeats the same
            // factors in psf_dead and psf_live.
            d.FireDesignMethod = ec ? LorvaraCMFFireDesignMethod.MeshDeck : LorvaraCMFFireDesignMethod.Simple;
            d.FireResistancePeriod = 60;
            d.ShearDesignMethod = LorvaraCMFShearDesignMethod.mk;
            d.NaturalFrqLimit = 5;
            d.Psf_Dead = ec ? 1.35 : 1.4;
            d.Psf_Live = ec ? 1.5 : 1.6;
            d.Psf_SDead = 1.4;
            d.Psf_Fire = 0.8;
            // These eight limits reappear with the same values, in the same order, as the output's
            // lLoad_cdLnP, cdLAnP, cdL, cdLA, idL, idLA, tdL and tdLA.
            d.Def_ConstructionStageNoPondingLimit = 180;
            d.Def_ConstructionStageNoPondingAbsoluteLimit = 20;
            d.Def_ConstructionStageLimit = 130;
            d.Def_ConstructionStageAbsoluteLimit = 30;
            d.Def_ImposedLimit = 350;
            d.Def_ImposedAbsoluteLimit = 20;
            d.Def_TotalLimit = 250;
            d.Def_TotalAbsoluteLimit = 30;
            // Only the Eurocode model sets BuildingCategory; the BS5950 model keeps whatever value
            // the settings object already holds.
            if (ec)
                d.BuildingCategory = LorvaraCMFBuildingCategory.Office;

            // ApplyAddLoading is set together with exactly one load in each of the three
            // additional-load lists.
            m.ApplyAddLoading = true;
            m.AdditionalParallelLoads.Add(new LorvaraCMFParallelLoad { Name = "Wall", SuperDeadComponent = 2.0, LiveComponent = 0, Width = 200, Thickness = 0, StartDistance = 0, EndDistance = 3000 });
            m.AdditionalPerpendicularLoads.Add(new LorvaraCMFPerpendicularLoad { Name = "Partition", SuperDeadComponent = 1.0, LiveComponent = 0.5, Width = 100, Thickness = 0, Location = 1500 });
            // This point load's components, 5.0 + 2.0, make up the 7.0 kN named in the output's
            // punch_failLoad and used as the Eurocode punch_punchVMax.
            m.AdditionalPointLoads.Add(new LorvaraCMFPointLoad { Name = "Plant", SuperDeadComponent = 5.0, LiveComponent = 2.0, Width = 300, Length = 300, Thickness = 50, Location = 1000 });

            // The output is built with the same ec and doubleSpan flags, so its span type, partial
            // factors and loads agree with this model's inputs. AnalysisStatus is assigned PASS
            // directly.
            m.AnalysisOutput = CreateAnalysisOutput(ec, doubleSpan);
            m.AnalysisStatus = LorvaraCMFAnalysisStatus.PASS;
            return m;
        }

        /// <summary>
        /// Results as an analysis of a 130 mm slab on Deck60 0.9 mm over 3.0 m span(s) gives them.
        /// </summary>
        private static LorvaraCMFGDAOutput CreateAnalysisOutput(bool ec, bool doubleSpan)
        {
            // Where a value mirrors a model input, it repeats it here: span 3.0, support width
            // 100, slab depth 130, sheet thickness 0.9 and the partial factors.
            LorvaraCMFGDAOutput o = new LorvaraCMFGDAOutput();
            // spanType 2 goes with DOUBLESPAN and 1 with SINGLESPAN, matching the doubleSpan
            // choice in CreateModel.
            o.spanType = doubleSpan ? 2 : 1;
            o.deck_Prop = 0;
            o.span = o.span1 = 3.0;
            o.span2 = doubleSpan ? 3.0 : 0;
            o.supwidth = 100;
            o.deck_clearSpan = 2.9;
            o.deck_h = 60;
            o.deck_leff = 2.96;
            o.deck_yp = 30;
            o.slab_h = 130;
            o.slab_Leff = 3.0;
            o.psf_dead = ec ? 1.35 : 1.4;
            o.psf_live = ec ? 1.5 : 1.6;
            o.Europsf_gamma_VS = 1.25;

            // Chained assignments keep pairs of fields equal, such as lLoad_dld and DeckSelfWeight
            // both at 0.1. The imposed, partition, ceiling, finishes and screed values repeat the
            // model's UDL inputs 3.5, 1.0, 0.5, 0.5 and 0, and lLoad_ilc repeats ConstLoad 1.5.
            o.lLoad_dld = o.DeckSelfWeight = 0.1;
            o.lLoad_dlcW = o.WetConcreteWeight = 2.6;
            o.lLoad_dlcD = o.DryConcreteWeight = 2.5;
            o.lLoad_dlcp = 0.2;
            o.lload_dlcSuperPonding = 2.6;
            o.lLoad_reinft = o.ReinfSelfWeight = 0.05;
            o.lLoad_ilc = 1.5;
            o.lLoad_ilo = o.Imposed = 3.5;
            o.lLoad_ilp = o.Partitions = 1.0;
            o.lLoad_scs = o.CeilingAndServices = 0.5;
            o.lLoad_sfi = o.Finishes = 0.5;
            o.lLoad_ssd = o.Screeds = 0;
            // lLoad_cdLnPcrit 13 is the denominator of the construction deflection factor built
            // further down. lLoad_NFL 5 repeats NaturalFrqLimit.
            o.lLoad_cdLnP = 180; o.lLoad_cdLAnP = 20; o.lLoad_cdLnPcrit = 13;
            o.lLoad_cdL = 130; o.lLoad_cdLA = 30; o.lLoad_cdLPcrit = 22.77;
            o.lLoad_idL = 350; o.lLoad_idLA = 20; o.lLoad_tdL = 250; o.lLoad_tdLA = 30; o.lLoad_NFL = 5;

            // NominalSheetThk and DeckYield repeat the profile's thickness 0.9 and grade 350.
            o.NominalSheetThk = 0.9; o.DesignSheetThk = 0.86; o.DeckYield = 350;
            o.deck_Ix = 1.02e6; o.deck_Ixh = 0.98e6; o.deck_Ix_dyn = 6.1e6; o.deck_ap = 1250; o.deck_ape = 1180;
            o.slab_Ixu = 9.8e6; o.slab_Ixc = 5.4e6; o.AverageInertia = 7.6e6; o.slab_alpha = 10;
            // ShearBondCoeff and deck_Mr share 184, and DeckKr and deck_Kr share 0.0123.
            o.ShearBondCoeff = o.deck_Mr = 184; o.DeckKr = o.deck_Kr = 0.0123; o.ConcreteVolume = 0.105;
            // The densities repeat the model's dry 2350 and wet 2400.
            o.slab_fcu = 30; o.slab_fck = 25; o.slab_rhoD = 2350; o.slab_rhoW = 2400;
            o.deck_br = 130; o.deck_ds_V = 100; o.deck_st = 300; o.deck_dd = 100; o.deck_Pw = 2.1;
            o.deck_dc = 14.5; o.deck_Fdeck = 390; o.deck_Fbar = 0; o.deck_ds_m = 100; o.deck_z = 92.7; o.deck_Fcon = 390;
            o.deck_MfRd = 2.4; o.deck_MplRd = 5.0; o.deck_LongShearMeth = 1;

            // Construction stage
            o.cs_udlT = 6.4; o.cs_Va = o.Va1 = 6.0; o.Va3 = 7.5; o.cs_Vr = 40; o.cs_Pw = 18;
            o.cs_Map = 3.3; o.cs_MrP = 5.5; o.cs_ManW = o.cs_Man = 3.0; o.cs_MrN = 5.0; o.cs_xmP = 1.5;
            o.cs_VaW = 8; o.CS_VaMW = 7.5; o.cs_VaMMaxOverallShear = 7.5; o.cs_VaWMaxReac = 8; o.cs_ManWMaxReac = 3.0;
            o.cs_ManWMaxIntermShear = 3.0; o.cs_VAMWMaxIntermShear = 7.4;
            o.cs_VaSLS = 8.5; o.cs_VaSLSMaxHog = 8.5; o.cs_ManSLS = 2.4; o.cs_ManSLSMaxReact = 2.4;
            o.cs_def = 9.0; o.cs_def1 = 8.5;
            // Each factor divides an action set above by a resistance. Vertical shear uses Va3 7.5
            // for two spans or Va1 6.0 for one, over cs_Vr 40, giving 0.1875 or 0.15. Web crushing
            // uses 8.0 or 6.0 over cs_Pw 18.
            o.DeckVerticalShearUF = new LorvaraCMFUnityFactorOutput("Vertical shear", (doubleSpan ? 7.5 : 6.0) / 40, LorvaraCMFUnityFactorType.DeckVerticalShear);
            o.DeckWebCrushingUF = new LorvaraCMFUnityFactorOutput("Web crushing", (doubleSpan ? 8.0 : 6.0) / 18, LorvaraCMFUnityFactorType.DeckWebCrushing);
            // Sagging is cs_Map over cs_MrP, 3.3 / 5.5 = 0.6, and hogging is cs_Man over cs_MrN,
            // 3.0 / 5.0 = 0.6. Hogging and every combined factor below receive doubleSpan as their
            // last argument.
            o.ufs_aaP = new LorvaraCMFUnityFactorOutput("Sagging", 3.3 / 5.5, LorvaraCMFUnityFactorType.DeckBending);
            o.ufs_aaN = new LorvaraCMFUnityFactorOutput("Hogging", 3.0 / 5.0, LorvaraCMFUnityFactorType.DeckBending, doubleSpan);
            // (8 / 18 + 0.6) / 1.25 = 1.044 / 1.25 ≈ 0.84, and ee1 and ee2 get the same value.
            o.ufs_ee1 = new LorvaraCMFUnityFactorOutput("Hogging and web crushing", (8 / 18.0 + 3.0 / 5.0) / 1.25, LorvaraCMFUnityFactorType.MomentWebCrush, doubleSpan);
            o.ufs_ee2 = new LorvaraCMFUnityFactorOutput("Reaction and web crushing", (8 / 18.0 + 3.0 / 5.0) / 1.25, LorvaraCMFUnityFactorType.MomentWebCrush, doubleSpan);
            // Moment ratio 0.6, 2.4 / 5.0 = 0.48 and shear term 2 × 7.5 / 40 = 0.375 give 0.6 +
            // 0.52 × (0.375 − 1) = 0.275. dd2 uses 7.4 in place of 7.5 and gives about 0.27, and
            // MomentShearInteractionUF repeats dd1.
            o.ufs_dd1 = new LorvaraCMFUnityFactorOutput("Hogging and shear", 3.0 / 5.0 + (1 - 2.4 / 5.0) * (2 * 7.5 / 40 - 1), LorvaraCMFUnityFactorType.MomentShearInteraction, doubleSpan);
            o.ufs_dd2 = new LorvaraCMFUnityFactorOutput("Shear and hogging", 3.0 / 5.0 + (1 - 2.4 / 5.0) * (2 * 7.4 / 40 - 1), LorvaraCMFUnityFactorType.MomentShearInteraction, doubleSpan);
            o.MomentShearInteractionUF = new LorvaraCMFUnityFactorOutput("Moment and shear", 3.0 / 5.0 + (1 - 2.4 / 5.0) * (2 * 7.5 / 40 - 1), LorvaraCMFUnityFactorType.MomentShearInteraction, doubleSpan);
            // (8.5 / 18 + 0.48) / (0.9 × 1.25) ≈ 0.952 / 1.125 ≈ 0.85, the same for i21 and i2.
            o.ufs_i21 = new LorvaraCMFUnityFactorOutput("SLS hogging", (8.5 / 18 + 2.4 / 5.0) / (0.9 * 1.25), LorvaraCMFUnityFactorType.InteractionAtInternalSpan, doubleSpan);
            o.ufs_i2 = new LorvaraCMFUnityFactorOutput("SLS reaction", (8.5 / 18 + 2.4 / 5.0) / (0.9 * 1.25), LorvaraCMFUnityFactorType.InteractionAtInternalSpan, doubleSpan);

            // Normal stage
            o.ns_Va = 14; o.ns_vc = 0.6; o.ns_Vr = 60; o.ns_Lv = 0.75; o.ns_Vas = 10.5;
            o.ns_V_deck = 30000; o.ns_V_stud = 0; o.ns_VS = 30; o.ns_Map = 10.5; o.ns_MrP = 36;
            o.ns_def = 3.1; o.ns_defA = 1.2; o.ns_defpr = 0; o.ns_defD = 4.2;
            o.VertShear_nu_min = 0.35; o.VertShear_bw = 550; o.VertShear_dp = 100; o.VertShear_C_Rdc = 0.12; o.VertShear_k = 2.0; o.VertShear_rho_l = 0.02;
            o.punch_failLoad = "Plant (7.0 kN)"; o.punch_shearA = 90000; o.punch_ShearA_conc = 36000; o.punch_ShearA_control = 90000;
            // Punching is checked on stresses (N/mm²) to BS5950 and on loads (kN) to Eurocode.
            o.punch_punchVMax = ec ? 7.0 : 0.11; o.punch_punchVdes = ec ? 29.2 : 0.45; o.punch_nu_Rdmax = 4.5; o.punch_nu_Rdc = 0.45;
            // Normal-stage factors: ns_Va over ns_Vr is 14 / 60 ≈ 0.23, ns_Vas over ns_VS is 10.5
            // / 30 = 0.35, and ns_Map over ns_MrP is 10.5 / 36 ≈ 0.29.
            o.SlabVerticalShearUF = new LorvaraCMFUnityFactorOutput("Vertical shear", 14 / 60.0, LorvaraCMFUnityFactorType.SlabVerticalShear);
            o.SlabShearBondUF = new LorvaraCMFUnityFactorOutput("Shear bond", 10.5 / 30, LorvaraCMFUnityFactorType.SlabShearBond);
            // Reads the code-dependent punch values set above, so both codes come to about 0.24:
            // 7.0 / 29.2 for Eurocode and 0.11 / 0.45 for BS5950.
            o.SlabShearPunchUF = new LorvaraCMFUnityFactorOutput("Punching shear", o.punch_punchVMax / o.punch_punchVdes, LorvaraCMFUnityFactorType.SlabShearPunch);
            o.SlabBendingUF = new LorvaraCMFUnityFactorOutput("Bending", 10.5 / 36, LorvaraCMFUnityFactorType.SlabBending);
            // Frequency is taken as 18 / √4.2, with 4.2 the ns_defD deflection, which is about
            // 8.8. The limit 5 over it gives a factor of about 0.57.
            o.NaturalFrequencyUF = new LorvaraCMFUnityFactorOutput("Natural frequency", 5 / (18 / Math.Sqrt(4.2)), LorvaraCMFUnityFactorType.NaturalFrequency);

            // Fire
            o.fire_Leff = 2.9; o.fire_SLW = 3.15; o.fire_Pro = 0.8; o.Fire_ilo = 3.5; o.Fire_ilp = 1.0;
            o.fire_FIL1 = 2.24; o.fire_FIL2 = 1.7; o.out_Fire_total_UDL = 7.1;
            o.fire_Ma = 6.0; o.fire_MposMax = 1.5; o.fire_Msag = 4.2; o.fire_Mhog = 3.6; o.fire_Mr = 7.8; o.fire_upLift = -99;
            // fire_Ma over fire_Mr, 6.0 / 7.8 ≈ 0.77. This factor has no field of its own and sits
            // only in the fire stage list.
            LorvaraCMFUnityFactorOutput fire = new LorvaraCMFUnityFactorOutput("Fire", 6.0 / 7.8, LorvaraCMFUnityFactorType.Fire);

            // Only six construction factors go into the stage list; ee2, dd2, i21, i2 and
            // MomentShearInteractionUF are held only on their own fields.
            o.ConstructionStage.UnityFactors.AddRange(new[] { o.DeckVerticalShearUF, o.DeckWebCrushingUF, o.ufs_aaP, o.ufs_aaN, o.ufs_ee1, o.ufs_dd1 });
            o.NormalStage.UnityFactors.AddRange(new[] { o.SlabVerticalShearUF, o.SlabShearBondUF, o.SlabShearPunchUF, o.SlabBendingUF });
            o.FireStage.UnityFactors.Add(fire);
            // Construction deflection is cs_def1 8.5 over 13 ≈ 0.65. Imposed deflection is ns_def
            // 3.1 over 8.57, which equals 3000 / 350, the 3.0 m span times 1000 over the imposed
            // limit.
            o.ServiceabilityStage.UnityFactors.AddRange(new[] {
                new LorvaraCMFUnityFactorOutput("Construction deflection", 8.5 / 13, LorvaraCMFUnityFactorType.DeckDefDuringConst),
                new LorvaraCMFUnityFactorOutput("Imposed deflection", 3.1 / 8.57, LorvaraCMFUnityFactorType.ImposedDef),
                o.NaturalFrequencyUF });

            // Simply supported moment, shear and deflection under 12 kN/m at 0.5 m stations.
            o.TabularResults = Enumerable.Range(0, 7).Select(i => i * 0.5).Select(x => new LorvaraCMFGTabularResult
            {
                Dis = x,
                Mom = 12 * x * (3.0 - x) / 2,
                Shear = 12 * (1.5 - x),
                Def = 4.3 * 16 / 5 * (x / 3.0 - 2 * Math.Pow(x / 3.0, 3) + Math.Pow(x / 3.0, 4))
            }).ToArray();
            // The seven rows run x = 0, 0.5 … 3.0. At midspan x = 1.5 the moment is 12 × 1.5 × 1.5
            // / 2 = 13.5 (wL²/8 with w 12, L 3), the shear is 0, and the deflection is 4.3 × 16 /
            // 5 × (0.5 − 0.25 + 0.0625) = 4.3. At both ends moment and deflection are 0 and shear
            // is ±18.
            foreach (LorvaraCMFGTabularResult r in o.TabularResults)
            {
                // Each diagram gets one float point per table row, in increasing distance order.
                o.BendingMomentDiagramData.Add((float)r.Dis, (float)r.Mom);
                o.ShearDiagramData.Add((float)r.Dis, (float)r.Shear);
                o.DeflectionDiagramData.Add((float)r.Dis, (float)r.Def);
            }
            return o;
        }
    }
}
