/*
 * Writes the normal-stage section of the slab calculation report from values already held in the
 * model's analysis output. Build checks the model and the report options, starts a new page, then
 * calls the section printers in a fixed order: span, loadings, shear, bending, fire, deflection
 * and dynamic sensitivity. Each printer fetches the analysis output itself through
 * LorvaraReportHelper.GetAnalysisOutput and appends headings, text and tables to the shared report
 * generator, so the call order is the order the sections appear in. Most printed results and pass
 * flags come straight from the output. The code here mainly builds display formulas, with a few
 * values worked out locally: the deflection limits and their unity factors, the fire free-moment
 * unity factor and the frequency.
 */
using System;
using CMFAnalysisOutput;
using CMFDataModel;
using CMFReportGenerator.Core;
using CMFReportGenerator.Tables;
using CMFShared;
using CMFShared.DataStructure;

namespace CMFReportGenerator.Builders.BS
{
   /// <summary>
   /// All members are static and the only field is the eq prefix, so nothing carries over from one
   /// model's report to the next.
   /// </summary>
   internal class LorvaraCMFBSNormalStage
   {
      /// <summary>
      /// Prefix put in front of formula and result cells so each shown step reads as "= ..."; no
      /// shown code reassigns it.
      /// </summary>
      static string eq = "= ";

      /// <summary>
      /// Entry point for the section: it either adds nothing at all, or a page break, the heading
      /// and every sub-section in the order listed below.
      /// </summary>
      public static void Build(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model)
      {
         // Any one of these conditions skips the whole section: the model is not analysed, the
         // profile uses permanent shuttering, full output is off, or normal-stage printing is off.
         if (!model.IsAnalysed() || model.ProfileData.PermanentShuttering == LorvaraCMFPermanentShuttering.Yes
                                  || !LorvaraReportHelper.Options.PrintingFullOutput
                                  || !LorvaraReportHelper.Options.PrintingNormalStage)
         {
            return;
         }

         // The break goes before the heading so the section always starts on a fresh page.
         reportGenerator.AddPageBreak(BreakLocation.Start, false);

         reportGenerator.AddHeader1("9.Normal Stage");

         PrntSpanData(reportGenerator, model);

         PrntLoadingsData(reportGenerator, model);

         PrntShearResistanceCheck(reportGenerator, model);

         PrntBendingCheck(reportGenerator, model);

         PrntFireCheck(reportGenerator, model);

         PrntDeflectionCheck(reportGenerator, model);

         DynamicSensitivityCheck(reportGenerator, model);
      }

      private static void PrntSpanData(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model)
      {
         var analysisOutput = LorvaraReportHelper.GetAnalysisOutput(model);

         reportGenerator.AddHeader2("• Effective Composite Span");

         // Four widths are set but every row below supplies at most two cells, so the two
         // zero-width columns stay empty.
         var table = new LorvaraCMFCommonTable { ColWidths = new[] { 3.0, 3.0, 0.0, 0.0 } };
         reportGenerator.AddCommonTable(table);

         table.AddRow("Effective span Le, is the smaller of", "");
         table.AddRow("1) c/c of supports", Frm(analysisOutput.span, "m"));
         //2) clear span + slab overall depth - depth to centroid (yp)
         table.AddRow("2) clear span + slab overall depth - depth to centroid (yp)", Frm(analysisOutput.deck_clearSpan) + "  +  " + Frm(analysisOutput.slab_h) + "/ 1000   -  " + Frm(analysisOutput.deck_yp) + "/ 1000 ");
         // Recomputes option 2 for display; slab_h and deck_yp are divided by 1000 and added to
         // the clear span, e.g. clear span 3.0 m, slab_h 150 and yp 50 give 3.0 + 0.15 - 0.05 =
         // 3.1 m.
         table.AddRow("", Frm(analysisOutput.deck_clearSpan + ((analysisOutput.slab_h / 1000) - (analysisOutput.deck_yp / 1000)),
            "m"));
         // The final Le is read from slab_Leff, not taken as the smaller of the two rows above, so
         // those rows are for display only.
         table.AddRow("Therefore Le", "= " + Frm(analysisOutput.slab_Leff, "m"));
      }

      private static void PrntLoadingsData(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model)
      {
         var analysisOutput = LorvaraReportHelper.GetAnalysisOutput(model);

         reportGenerator.AddHeader2("• Loadings");
         var table = new LorvaraCMFCommonTable { ColWidths = new[] { 2.25, 1.5, 1.5 } };
         reportGenerator.AddCommonTable(table);
         table.AddRow("", "Unfactored (kN/m²)", "Factored (kN/m²)");

         // Dead loads:
         double unfact = analysisOutput.lLoad_dld + analysisOutput.lLoad_dlcD
                         + analysisOutput.lLoad_reinft;
         // Factored dead load is the same three-term sum times psf_dead, e.g. 0.1 + 2.5 + 0.05 =
         // 2.65 unfactored, times 1.4 gives 3.71.
         double factored = (analysisOutput.lLoad_dld + analysisOutput.lLoad_dlcD
                               + analysisOutput.lLoad_reinft) * analysisOutput.psf_dead;
         table.AddRow("Dead (Profile, concrete, reinforcement)", Frm(unfact), Frm(factored));

         // Live loads:
         unfact = analysisOutput.lLoad_ilo + analysisOutput.lLoad_ilp;
         factored = (analysisOutput.lLoad_ilo + analysisOutput.lLoad_ilp) * analysisOutput.psf_live;
         table.AddRow("Imposed", Frm(unfact), Frm(factored));

         // Superimposed loads:
         unfact = analysisOutput.lLoad_scs + analysisOutput.lLoad_sfi + analysisOutput.lLoad_ssd;
         // Superimposed loads are scaled by psf_dead, not psf_live.
         factored = (analysisOutput.lLoad_scs + analysisOutput.lLoad_sfi + analysisOutput.lLoad_ssd) * analysisOutput.psf_dead;
         table.AddRow("Superimposed (Ceiling, services, screed, finishes)", Frm(unfact), Frm(factored));

         // Totals
         unfact = analysisOutput.lLoad_dld + analysisOutput.lLoad_dlcD + analysisOutput.lLoad_reinft + analysisOutput.lLoad_ilo + analysisOutput.lLoad_ilp + analysisOutput.lLoad_scs + analysisOutput.lLoad_sfi + analysisOutput.lLoad_ssd;
         // The factored total equals the sum of the three factored rows above, e.g. dead 3.71 +
         // imposed 5.6 + superimposed 1.4 = 10.71; the unfactored total is the plain sum of all
         // eight load terms.
         factored = (analysisOutput.lLoad_dld + analysisOutput.lLoad_dlcD + analysisOutput.lLoad_reinft) * analysisOutput.psf_dead
                    + (analysisOutput.lLoad_ilo + analysisOutput.lLoad_ilp) * analysisOutput.psf_live
                    + (analysisOutput.lLoad_scs + analysisOutput.lLoad_sfi + analysisOutput.lLoad_ssd) * analysisOutput.psf_dead;
         table.AddRow("Total", Frm(unfact), Frm(factored));

         reportGenerator.AddText("Note: All line and point loads described above in 'Loading Details' are applied at the Normal stage");
      }

      private static void PrntShearResistanceCheck(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model)
      {
         var analysisOutput = LorvaraReportHelper.GetAnalysisOutput(model);

         reportGenerator.AddHeader2("• Shear Resistance Check (BS 5950-4 Clause 6.5.1)");
         LorvaraCMFCommonTable table = LorvaraReportHelper.AddThreeColTable(reportGenerator);

         table.AddRow("Maximum applied shear", Frm(analysisOutput.ns_Va, "kN/m"));

         // Vr
         string formula = string.Format("{0} * {1} * {2} / {3}", LorvaraReportHelper.FM(analysisOutput.deck_br), LorvaraReportHelper.FM(analysisOutput.deck_ds_V), LorvaraReportHelper.FM(analysisOutput.ns_vc), LorvaraReportHelper.FM(analysisOutput.deck_st));
         // The formula only shows the inputs; the resistance printed on the next row is ns_Vr from
         // the output, not a value computed here.
         table.AddRow("Vertical shear resistance", eq + formula);
         table.AddRow("", eq + Frm(analysisOutput.ns_Vr, "kN/m"));

         formula = string.Format("{0} / {1} ", LorvaraReportHelper.FM(analysisOutput.ns_Va), LorvaraReportHelper.FM(analysisOutput.ns_Vr));
         table.AddRow("UNITY FACTOR", eq + formula);
         // The unity factor text and the pass/fail cell both come from SlabVerticalShearUF, not
         // from dividing the two values shown above.
         table.AddRow("", LorvaraReportHelper.UFLimitFormat(analysisOutput.SlabVerticalShearUF), LorvaraReportHelper.Passed(analysisOutput.SlabVerticalShearUF));

         //************* SHEAR BOND CHECK *************
         reportGenerator.AddHeader2("• Shear Bond Check (BS 5950-4 Clause 6.4.2)");
         table = LorvaraReportHelper.AddThreeColTable(reportGenerator);

         //SHEAR SPAN
         table.AddRow("Shear span (Clause 6.4.2)", Frm(analysisOutput.ns_Lv, "m"));

         // Only when deck_Prop is zero is the bond shear shown as a worked formula; in the other
         // case just the output value ns_Vas is printed.
         if ((analysisOutput.deck_Prop == 0))
         {
            string bondFormula = string.Format("{0} - 1.4 * {1} * 0.5 * {2} * 1.0", LorvaraReportHelper.FM(analysisOutput.ns_Va),
                  LorvaraReportHelper.FM(analysisOutput.lLoad_dld + analysisOutput.lLoad_dlcD + analysisOutput.lLoad_reinft), LorvaraReportHelper.FM(analysisOutput.slab_Leff));

            table.AddRow("Applied bond shear", eq + bondFormula);
            table.AddRow("", eq + Frm(analysisOutput.ns_Vas, "kN/m"));
         }
         else
         {
            table.AddRow("Applied bond shear", Frm(analysisOutput.ns_Vas, "kN/m"));
         }

         //clause 6.4.1: Longitudinal shear bond resistance (Vd):
         string deckBondFormula = string.Format("( 1000 * {0} / 1.25 ) * [ {1} * {2} / ( 1000 * ( {3} * 1000 )) + {4:#0.0000} * sqrt({5}) ] / 1000 ",
               analysisOutput.deck_dd, LorvaraReportHelper.FM(analysisOutput.deck_Mr), LorvaraReportHelper.FM(analysisOutput.deck_ap), LorvaraReportHelper.FM(analysisOutput.ns_Lv), analysisOutput.deck_Kr, LorvaraReportHelper.FM(analysisOutput.slab_fcu));

         // deckBondFormula is built before this branch because both branches print it: as Vs1 when
         // a bar applies, or as the whole bond resistance otherwise. deck_dd is inserted
         // unformatted and deck_Kr with four decimals.
         if (model.IsBarApplicable())
         {
            // Depth from the top of the slab to the bar axis, e.g. slab_h 150 and axis distance 30
            // give 120.
            double formula_h = analysisOutput.slab_h - model.BarData.AxisDistance;
            double fVal = (0.2) * analysisOutput.slab_h;
            // Bar area from its diameter, e.g. a 12 mm bar gives π × 6² ≈ 113.1.
            double fAreabot = (Math.PI * Math.Pow((model.BarData.Diameter.Value / 2), 2));
            double fFyobot = model.BarData.Yield;
            // Bars per metre width, e.g. deck_st 300 gives 1000 / 300 ≈ 3.33.
            double fSpartobot = 1000 / analysisOutput.deck_st;
            string barFormula = string.Format("( ({0} - {1}/2) / 1.25 ) * [{2} * {3} * {4}/ ( {5} * 1000 )  ] / 1000 ",
                 LorvaraReportHelper.FM(formula_h), LorvaraReportHelper.FM(fVal), LorvaraReportHelper.FM(fFyobot),
                 LorvaraReportHelper.FM(fAreabot), LorvaraReportHelper.FM(fSpartobot), LorvaraReportHelper.FM(analysisOutput.ns_Lv));

            table.AddRow("Bond Resistance (Clause 6.4.1)", "is the smaller of (Vs1+Vs2) or (2*Vs1) where:");
            table.AddRow("Vs1", eq + deckBondFormula);
            table.AddRow("");
            table.AddRow("Vs2", eq + barFormula);

         }
         else
         {
            table.AddRow("Bond Resistance (Clause 6.4.1)", eq + deckBondFormula);
         }

         // Whichever branch ran, the printed resistance is ns_V_deck divided by 1000, taken from
         // the output.
         table.AddRow("", eq + Frm(analysisOutput.ns_V_deck / 1000, "kN/m"));
         // Anchorage Resistance
         table.AddRow("Anchorage Resistance", Frm(analysisOutput.ns_V_stud / 1000, "kN/m"));

         // Total Resistance
         formula = string.Format("{0} + ( {1} / 2 )", LorvaraReportHelper.FM((analysisOutput.ns_V_deck / 1000)), LorvaraReportHelper.FM((analysisOutput.ns_V_stud / 1000)));
         // Shows the deck resistance plus half the anchorage resistance; the result on the next
         // row is ns_VS from the output.
         table.AddRow("Total Resistance", eq + formula);
         table.AddRow("", eq + Frm(analysisOutput.ns_VS, "kN/m"));

         formula = string.Format("{0} / {1}", LorvaraReportHelper.FM(analysisOutput.ns_Vas),
               LorvaraReportHelper.FM(analysisOutput.ns_VS));
         table.AddRow("UNITY FACTOR", eq + formula);
         table.AddRow("", LorvaraReportHelper.UFLimitFormat(analysisOutput.SlabShearBondUF), LorvaraReportHelper.Passed(analysisOutput.SlabShearBondUF));

         //************* PUNCHING SHEAR CHECK *************
         reportGenerator.AddHeader2("• Punching Shear Check (Clause 6.5.2)");
         table = LorvaraReportHelper.AddThreeColTable(reportGenerator);

         // punch_failLoad is passed to the row as it is, without Frm formatting or a unit.
         table.AddRow("Critical load for punching shear", analysisOutput.punch_failLoad);
         table.AddRow("Critical perimeter", Frm(analysisOutput.punch_shearA, "mm²"));
         table.AddRow("Applied punching shear stress", Frm(analysisOutput.punch_punchVMax, "N/mm²"));
         table.AddRow("Punching shear strength", Frm(analysisOutput.punch_punchVdes, "N/mm²"));
         table.AddRow("UNITY FACTOR", LorvaraReportHelper.UFLimitFormat(analysisOutput.SlabShearPunchUF), LorvaraReportHelper.Passed(analysisOutput.SlabShearPunchUF));
      }

      private static void PrntBendingCheck(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model)
      {
         reportGenerator.AddHeader2("• Bending Resistance Check (BS 5950-4 Clause 6.3)");
         var analysisOutput = LorvaraReportHelper.GetAnalysisOutput(model);

         LorvaraCMFCommonTable table = LorvaraReportHelper.AddThreeColTable(reportGenerator);
         // Every value in this table is read from the output; nothing is recalculated here.
         table.AddRow("Applied Bending Moment", Frm(analysisOutput.ns_Map, "kNm/m"));
         table.AddRow("Depth of concrete stress block", Frm(analysisOutput.deck_dc, "mm"));
         table.AddRow("Tension in decking", Frm(analysisOutput.deck_Fdeck, "kN/m"));
         table.AddRow("Tension in bar reinforcement", Frm(analysisOutput.deck_Fbar, "kN/m"));
         table.AddRow("Depth to resultant tension", Frm(analysisOutput.deck_ds_m, "mm"));
         table.AddRow("Lever arm", Frm(analysisOutput.deck_z, "mm"));
         table.AddRow("Compression in concrete", Frm(analysisOutput.deck_Fcon, "kN/m"));
         table.AddRow("Moment Resistance", Frm(analysisOutput.ns_MrP, "kNm/m"));

         string formula = string.Format(" {0} / {1}", LorvaraReportHelper.FM(analysisOutput.ns_Map), LorvaraReportHelper.FM(analysisOutput.ns_MrP));
         table.AddRow("UNITY FACTOR", eq + formula);
         table.AddRow("", LorvaraReportHelper.UFLimitFormat(analysisOutput.SlabBendingUF), LorvaraReportHelper.Passed(analysisOutput.SlabBendingUF));
      }

      private static void PrntDeflectionCheck(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model)
      {
         reportGenerator.AddHeader2("• Deflection Check  (BS 5950-4 Clause 6.6.2a)");
         var analysisOutput = LorvaraReportHelper.GetAnalysisOutput(model);

         LorvaraCMFCommonTable table = LorvaraReportHelper.AddThreeColTable(reportGenerator);
         table.AddRow("PROPERTIES:");
         // The modular ratio is read from the model's slab data, not from the analysis output.
         table.AddRow("Modular ratio", LorvaraReportHelper.FM(model.SlabData.ModularRatio));
         table.AddRow("Uncracked section inertia", Frm(analysisOutput.slab_Ixu, "mm4"));
         table.AddRow("Cracked section inertia", Frm(analysisOutput.slab_Ixc, "mm4"));

         table.AddRow("DEFLECTION CHECKS:");
         table.AddRow("Clause 6.6.1(a) imposed load deflection", Frm(analysisOutput.ns_def, "mm"));

         //define limits
         double spanLimit = analysisOutput.slab_Leff * 1000 / analysisOutput.lLoad_idL;

         // we have the imposed load deflection limit
         double allowable = Math.Min(spanLimit, analysisOutput.lLoad_idLA);

         //define UF and pass condition
         var ufDef = new LorvaraCMFUnityFactorOutput("uf_ns_def", analysisOutput.ns_def / allowable, LorvaraCMFUnityFactorType.SmallerSatisfactory);
         // Allowable deflection is the smaller of the span-ratio limit and the absolute limit. For
         // example, Leff 4.5 m with idL 360 gives 12.5 mm; with idLA 20 the allowable is 12.5, so
         // a 6 mm deflection gives UF 0.48. Passed comes from the unity-factor object built with
         // the SmallerSatisfactory type.
         bool def_pass = ufDef.Passed;

         // The operator and the label both follow def_pass, and the row shows the UF through
         // LorvaraCMFSharedFun.UFFrmt.
         string comparisonOperator = def_pass ? " ≥ " : " < ";
         string sOutput = def_pass ? "SATISFACTORY" : "UNSATISFACTORY";
         table.AddRow("Allowable deflection", string.Format("{0} mm {1} {2} mm (UF={3})", LorvaraReportHelper.FM(allowable), comparisonOperator, LorvaraReportHelper.FM(analysisOutput.ns_def), LorvaraCMFSharedFun.UFFrmt(ufDef.Value)), sOutput);

         // Clause 6.6.1(b) total deflection
         double totalDef = analysisOutput.ns_def + analysisOutput.ns_defA;
         // A non-zero deck_Prop adds ns_defpr to the total, e.g. 6 + 4 + 2 = 12 mm.
         if (analysisOutput.deck_Prop != 0) { totalDef += analysisOutput.ns_defpr; }

         table.AddRow("Clause 6.6.1(b) total deflection", Frm(totalDef, "mm"));

         // The total check uses its own ratio tdL and absolute limit tdLA in place of idL and
         // idLA.
         spanLimit = analysisOutput.slab_Leff * 1000 / analysisOutput.lLoad_tdL;

         allowable = Math.Min(spanLimit, analysisOutput.lLoad_tdLA);

         // The same "uf_ns_def" name is reused for the second check; this object is used only to
         // build the row below.
         ufDef = new LorvaraCMFUnityFactorOutput("uf_ns_def", totalDef / allowable, LorvaraCMFUnityFactorType.SmallerSatisfactory);
         def_pass = ufDef.Passed;

         comparisonOperator = def_pass ? " ≥ " : " < ";
         sOutput = def_pass ? "SATISFACTORY" : "UNSATISFACTORY";

         table.AddRow("Allowable deflection", string.Format("{0}mm {1} {2} mm (UF={3})", LorvaraReportHelper.FM(allowable), comparisonOperator, LorvaraReportHelper.FM(totalDef), LorvaraCMFSharedFun.UFFrmt(ufDef.Value)), sOutput);
      }

      private static void PrntFireCheck(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model)
      {
         reportGenerator.AddHeader2("• Fire Resistance Check");
         LorvaraCMFCommonTable table;
         var analysisOutput = LorvaraReportHelper.GetAnalysisOutput(model);

         // eff span calc
         table = LorvaraReportHelper.AddThreeColTable(reportGenerator);
         table.AddRow("Effective span in fire, is the greater of:");
         string formula = string.Format("{0} - {1} / 1000", LorvaraReportHelper.FM(analysisOutput.span), LorvaraReportHelper.FM(analysisOutput.supwidth));
         // supwidth is divided by 1000 before the subtraction, e.g. span 3.6 with supwidth 100
         // gives 3.5 m.
         var eff_span = (analysisOutput.span - analysisOutput.supwidth / 1000);
         table.AddRow(" 1) c/c supports - support width", eq + formula);
         table.AddRow("", eq + Frm(eff_span, "m"));

         string formula2 = string.Format("{0} - 150 / 1000", LorvaraReportHelper.FM(analysisOutput.span));
         // The 150 in the displayed formula is applied here as 0.15 m, e.g. 3.6 gives 3.45 m.
         var eff_span_alt = analysisOutput.span - 0.15;
         table.AddRow(" 2) cc supports - 150", eq + formula2);
         table.AddRow("", eq + Frm(eff_span_alt, "m"));
         // The effective span in fire is read from fire_Leff, not taken as the greater of the two
         // local values above.
         table.AddRow("Therefore effective span in fire", Frm(analysisOutput.fire_Leff, "m"));

         // dead load
         string fDLS = string.Format("{0} + {1} + {2} + {3} + {4} + {5}", LorvaraReportHelper.FM(analysisOutput.lLoad_dld),
               LorvaraReportHelper.FM(analysisOutput.lload_dlcSuperPonding * analysisOutput.slab_rhoD / analysisOutput.slab_rhoW), LorvaraReportHelper.FM(analysisOutput.lLoad_scs), LorvaraReportHelper.FM(analysisOutput.lLoad_sfi),
               LorvaraReportHelper.FM(analysisOutput.lLoad_ssd), LorvaraReportHelper.FM(analysisOutput.lLoad_reinft));

         // The second term scales the ponding concrete load by rhoD over rhoW; the total printed
         // on the next row is fire_SLW from the output.
         table.AddRow("Fire dead load", eq + fDLS);
         table.AddRow("", eq + Frm(analysisOutput.fire_SLW, "kN/m²"));

         //Fire Load Calculation
         string fire_il1_multi = string.Format("{0} * {1} * {2}", LorvaraReportHelper.FM(model.DesignSettings.Psf_Fire),
                LorvaraReportHelper.FM(analysisOutput.fire_Pro), LorvaraReportHelper.FM(analysisOutput.Fire_ilo));

         table.AddRow("Non-permanent fire imposed load", eq + fire_il1_multi);
         table.AddRow("", eq + Frm(analysisOutput.fire_FIL1, "kN/m²"));

         string fire_il2_multi = string.Format("( 1 - {0} ) * {1} + {2}", LorvaraReportHelper.FM(analysisOutput.fire_Pro),
                     LorvaraReportHelper.FM(analysisOutput.Fire_ilo), LorvaraReportHelper.FM(analysisOutput.Fire_ilp));

         table.AddRow("Permanent fire imposed load", eq + fire_il2_multi);
         table.AddRow("", eq + Frm(analysisOutput.fire_FIL2, "kN/m²"));

         string fire_il = string.Format("{0} + {1}", LorvaraReportHelper.FM(analysisOutput.fire_FIL1),
                       LorvaraReportHelper.FM(analysisOutput.fire_FIL2));
         table.AddRow("Fire imposed load", eq + fire_il);
         // The fire imposed total is added up here from fire_FIL1 and fire_FIL2, not read as a
         // single output value.
         table.AddRow("", eq + Frm((analysisOutput.fire_FIL1 + analysisOutput.fire_FIL2), "kN/m²"));

         reportGenerator.AddText("Line or point loads are applied with a partial safety factor of 1.0");

         // Free bending in fire graph + tables
         if ((model.ReinforcementData.ReinforcementType == LorvaraCMFReinforcementType.Mesh)
            || ((model.ReinforcementData.ReinforcementType == LorvaraCMFReinforcementType.Fibre)
            && !analysisOutput.Out_fibre))
         {
            // Reached for mesh reinforcement, or for fibre when Out_fibre is false; this branch
            // prints the free-moment check instead of the profile tables.
            table = LorvaraReportHelper.AddThreeColTable(reportGenerator);

            table.AddRow("Fire free moment", string.Format("{0} ( + {1} m from Left Hand Support)",
               Frm(analysisOutput.fire_Ma, "kNm/m"), LorvaraReportHelper.FM(analysisOutput.fire_MposMax)));
            table.AddRow("Moment resistance, sagging", Frm(analysisOutput.fire_Msag, "kNm/m"));
            table.AddRow("Moment resistance, hogging", Frm(analysisOutput.fire_Mhog, "kNm/m"));
            table.AddRow("Total moment resistance", Frm(analysisOutput.fire_Mr, "kNm/m"));

            // UF calc
            double UF = analysisOutput.fire_Ma / analysisOutput.fire_Mr;
            // The unity factor is computed here as applied over resistance, e.g. 8 / 10 = 0.8
            // gives PASS. A value of exactly 1 still passes, because only values above 1 print
            // FAIL.
            table.AddRow("UNITY FACTOR", LorvaraReportHelper.FM(UF), UF > 1 ? "FAIL" : "PASS");
         }
         else if (analysisOutput.fire_prd <= analysisOutput.fire_prdmax)
         {
            // This branch runs only when the first condition fails and fire_prd does not exceed
            // fire_prdmax; the profile table also depends on OutputBendingDeflectionTable, while
            // the reactions and utilisation tables always print here. When neither branch applies,
            // no table is added.
            if (analysisOutput.OutputBendingDeflectionTable)
            {nsPrintTableBMomentDProfiles(reportGenerator, model);}

            nsPrintTableSupportReactions(reportGenerator, model);

            nsPrintTableUF(reportGenerator, model);
         }

         // Uplift forces calc
         if (analysisOutput.fire_upLift == -1)
         {
            // fire_upLift works as a code: -1 and 0 each print a fixed note, -99 prints nothing,
            // and any other value is printed as the force.
            reportGenerator.AddText("As spans are approximately equal, no check on uplift at an external support has been made");
         }
         else if (analysisOutput.fire_upLift == 0)
         {
            reportGenerator.AddText("Uplift force assessed as zero");
         }
         else if (analysisOutput.fire_upLift != -99)  // trap for yield line
         {
            // The force is joined using default double-to-string conversion, not
            // LorvaraReportHelper.FM.
            reportGenerator.AddText("Uplift force = " + analysisOutput.fire_upLift + " kN/m");
         }
      }

      private static void DynamicSensitivityCheck(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model)
      {
         LorvaraCMFCommonTable table;
         var analysisOutput = LorvaraReportHelper.GetAnalysisOutput(model);

         reportGenerator.AddHeader2("• Dynamic Sensitivity Check (LORVARA P354)");
         reportGenerator.AddText("*** NOTE: loads are dead + super-imposed dead + 10% imposed");
         table = LorvaraReportHelper.AddThreeColTable(reportGenerator);

         // Dividing by 10000 converts mm4 to cm4, e.g. 25,000,000 mm4 gives 2500 cm4.
         table.AddRow("Dynamic inertia (cracked section)", Frm(analysisOutput.deck_Ix_dyn / 10000, "cm4"));
         table.AddRow("Maximum deflection", Frm(analysisOutput.ns_defD, "mm"));
         // Frequency is computed here as 18 / √ns_defD, e.g. 9 mm gives 6 Hz. A deflection of zero
         // gives positive infinity in double arithmetic.
         table.AddRow("Frequency", Frm(18 / Math.Sqrt(analysisOutput.ns_defD), "Hz"));
         // Shows lLoad_NFL over the local frequency; the unity factor and pass cell on the next
         // row come from NaturalFrequencyUF.
         table.AddRow("UNITY FACTOR", eq + string.Format("{0}/{1}", LorvaraReportHelper.FM(analysisOutput.lLoad_NFL), LorvaraReportHelper.FM(18 / Math.Sqrt(analysisOutput.ns_defD))));
         table.AddRow("", eq + LorvaraReportHelper.UFLimitFormat(analysisOutput.NaturalFrequencyUF), LorvaraReportHelper.Passed(analysisOutput.NaturalFrequencyUF));
      }

      //4.6 Bending Moment and Deflection Profiles all cases-----
      private static void nsPrintTableBMomentDProfiles(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model)
      {
         reportGenerator.AddText("Bending Moment and Deflection Profiles:");
         var analysisOutput = LorvaraReportHelper.GetAnalysisOutput(model);
         var table = new LorvaraCMFCommonTable { ColWidths = new[] { 1.25, 1.25, 1.25, 1.25 } };
         reportGenerator.AddCommonTable(table);

         string f1 = "Station";
         string f2 = "Location (m)";
         string f3 = "Applied Moment(kNm)";
         string f4 = "Deflections (mm)";
         table.AddRow(f1, f2, f3, f4);
         string fString;

         // Picks the label for the last station from the span type: the right-hand support for a
         // single span, the central support for double or continuous, otherwise the first internal
         // support.
         if (analysisOutput.spanType == analysisOutput.stSINGLE)
         {
            fString = "RHS";
         }
         else if (analysisOutput.spanType == analysisOutput.stDOUBLEorCONTINUOUS)
         {
            fString = "Central Support";
         }
         else
         {
            fString = "1st. int. Support";
         }

         // Ten stations are printed, so Fire_xi, Fire_Mi and Fire_di must each hold at least ten
         // entries, read at indexes 0 to 9.
         for (int i = 1; i <= 10; i++)
         {
            if (i == 1)
            {
               f1 = "LHS";
            }
            else if (i == 10)
            {
               f1 = fString;
            }
            else
            {
               f1 = i.ToString();
            }

            // Station 1 is labelled LHS, station 10 uses the span-type label, and stations in
            // between show their number.
            table.AddRow(f1, LorvaraReportHelper.FM(analysisOutput.Fire_xi[i - 1]), LorvaraReportHelper.FM(analysisOutput.Fire_Mi[i - 1]), LorvaraReportHelper.FM(analysisOutput.Fire_di[i - 1]));
         }
      }

      private static void nsPrintTableSupportReactions(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model)
      {
         reportGenerator.AddText("Support Reactions:");
         var analysisOutput = LorvaraReportHelper.GetAnalysisOutput(model);

         var table = new LorvaraCMFCommonTable();
         // A single span gives a two-support table with a three-column layout; all other span
         // types get a middle support column.
         if (analysisOutput.spanType == analysisOutput.stSINGLE)
         {
            table.ColWidths = new[] { 1.25, 1.25, 1.25 };
            reportGenerator.AddCommonTable(table);

            table.AddRow("", "LH Support", "RH Support");
            // The right-hand location is Fire_FibreSpan divided by 1000, not an Fire_xi entry.
            table.AddRow("Location (m)", LorvaraReportHelper.FM(analysisOutput.Fire_xi[0]), LorvaraReportHelper.FM((analysisOutput.Fire_FibreSpan / 1000)));
            // The single-span table skips Fire_Ri[1] and reads the right-hand reaction from
            // Fire_Ri[2].
            table.AddRow("Reaction (kN)", LorvaraReportHelper.FM(analysisOutput.Fire_Ri[0]), LorvaraReportHelper.FM(analysisOutput.Fire_Ri[2]));
         }
         else
         {
            table.ColWidths = new[] { 1.25, 1.25, 1.25, 1.25 };
            reportGenerator.AddCommonTable(table);
            if (analysisOutput.spanType == analysisOutput.stDOUBLEorCONTINUOUS)
            {
               table.AddRow("", "LH Support", "Central Support", "RH Support");
            }
            else
            {
               table.AddRow("", "LH Support", "1st Internal Support", "RH Support");
            }

            // The middle support uses Fire_xi[9], the same last station as the profile table, and
            // its reaction uses Fire_Ri[1].
            table.AddRow("Location (m)", LorvaraReportHelper.FM(analysisOutput.Fire_xi[0]),
               LorvaraReportHelper.FM(analysisOutput.Fire_xi[9]), LorvaraReportHelper.FM(analysisOutput.Fire_FibreSpan / 1000));

            table.AddRow("Reaction (kN)", LorvaraReportHelper.FM(analysisOutput.Fire_Ri[0]),
               LorvaraReportHelper.FM(analysisOutput.Fire_Ri[1]), LorvaraReportHelper.FM(analysisOutput.Fire_Ri[2]));
         }
      }

      private static void nsPrintTableUF(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model)
      {
         reportGenerator.AddText("Material Utilisation Ratio:");
         var analysisOutput = LorvaraReportHelper.GetAnalysisOutput(model);

         var table = new LorvaraCMFCommonTable();

         table.ColWidths = new[] { 1.5, 1.0, 1.0, 1.0, 1.0, 1.0 };
         reportGenerator.AddCommonTable(table);
         table.AddRow("", "Location(m)", "Applied Moment (kNm)", "Moment Capacity (kNm)", "Unity Factor", "Remarks");

         // Any span type other than double or continuous, including single, is labelled "1st Int.
         // Support".
         string fstr = analysisOutput.spanType == analysisOutput.stDOUBLEorCONTINUOUS ? "Central Support" : "1st Int. Support";

         // A Fire_UF2 of exactly 2.99 replaces the applied moment with "N/A", but the unity factor
         // is still printed and compared against 1.0.
         string formstring = ((analysisOutput.Fire_UF2 != 2.99) ? LorvaraReportHelper.FM((analysisOutput.FibreMaxSupMom)) : "N/A");

         var fireUF2 = analysisOutput.Fire_UF2;

         // The capacity column is Max_mom divided by 1,000,000, e.g. 12,500,000 gives 12.5.
         table.AddRow(fstr,
            LorvaraReportHelper.FM(analysisOutput.Fire_xi[9]), formstring, LorvaraReportHelper.FM(analysisOutput.Max_mom / 1000000),
            LorvaraReportHelper.FM(fireUF2), ((fireUF2 > 1.0) ? "FAIL" : "PASS"));

         var fireUF1 = analysisOutput.Fire_UF1;

         // The span row mirrors the support row but uses Fire_UF1, FibreMaxSpanMom and Min_mom,
         // again with 2.99 giving "N/A".
         table.AddRow("Span", LorvaraReportHelper.FM((analysisOutput.FibreMaxSpanLoc)),
            ((analysisOutput.Fire_UF1 != 2.99) ? LorvaraReportHelper.FM(analysisOutput.FibreMaxSpanMom) : "N/A"),
            LorvaraReportHelper.FM(analysisOutput.Min_mom / 1000000), LorvaraReportHelper.FM(fireUF1),
            ((fireUF1 > 1.0) ? "FAIL" : "PASS"));
      }

      private static string Frm(double value, string unit)
      {
         // Appends the unit after a single space to the formatted number, e.g. 3.1 with "m" gives
         // FM's text followed by " m".
         return string.Format("{0} {1}", LorvaraReportHelper.FM(value), unit);
      }

      private static string Frm(double value)
      {
         // Same as the unit overload but with no unit, so the result is FM's text alone.
         return string.Format("{0}", LorvaraReportHelper.FM(value));
      }
   }
}
