/*
 * Writes the construction-stage chapter of a BS 5950-6 decking report from analysis results that
 * are already computed. Build checks that the model is analysed and that full output and
 * construction-stage printing are both enabled. It then emits a page break, a heading and six
 * sections in a fixed order: span, loadings, shear and web crushing, bending, combined effects and
 * deflection. Each section fetches the analysis output from the model itself and mostly formats
 * values that are already there. The product (deck_Prop + 1) * spanType decides whether the
 * multi-span rows, hogging checks and combined-effects checks appear.
 */
using CMFAnalysisOutput;
using CMFDataModel;
using CMFReportGenerator.Core;
using CMFReportGenerator.Tables;
using CMFShared;
using System;

namespace CMFReportGenerator.Builders.BS
{
    class LorvaraCMFBSConstructionStage
    {
        /// <summary>
        /// Prefix for the result and equation cells, so a cell reads as "= value".
        /// </summary>
        private static string eq = "= ";
        /// <summary>
        /// Prints nothing when any one of the three conditions fails, so a model that has not been
        /// analysed never reaches GetAnalysisOutput. The section calls run in report order, and
        /// each one adds its headers and tables straight to the generator.
        /// </summary>
        public static void Build(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model)
        {
            if (model.IsAnalysed() == false || LorvaraReportHelper.Options.PrintingFullOutput == false || LorvaraReportHelper.Options.PrintingConsStage == false) return;

            reportGenerator.AddPageBreak(BreakLocation.Start, false);
            reportGenerator.AddHeader1("8.Construction Stage");

            PrntEffectiveSpanData(reportGenerator, model);
            PrntLoadingsData(reportGenerator, model);
            PrntShearResistanceCheck(reportGenerator, model);
            PrntBendingCheck(reportGenerator, model);
            PrntCombinedEffectsCheck(reportGenerator, model);
            PrntDeflectionCheck(reportGenerator, model);

            return;
        }

        private static void PrntEffectiveSpanData(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model)
        {
            LorvaraCMFGDAOutput o = LorvaraReportHelper.GetAnalysisOutput(model);

            reportGenerator.AddHeader2("• Span");
            // The note appears only for a double or continuous deck whose two spans differ by at
            // least 0.01. Spans closer than that are treated as equal.
            if (o.spanType == o.stDOUBLEorCONTINUOUS) if (Math.Abs(o.span1 - o.span2) >= 0.01) reportGenerator.AddText("Note: Critical span is longer span");
            LorvaraCMFCommonTable t = new LorvaraCMFCommonTable();
            t.ColWidths = LorvaraReportHelper.GetWidths(3);
            t.AddRow("Effective span Le, is the smaller of", "");
            t.AddRow("1) c/c of supports", Frm(o.span, "m"));
            // The deck depth is divided by 1000 before it is added to the clear span, so the sum
            // is in metres. For example, a clear span of 3.0 and a depth of 60 give 3.0 + 0.06 =
            // 3.06 m.
            t.AddRow("2) clear span + deck depth", eq + Frm(o.deck_clearSpan) + "  +  " + Frm(o.deck_h) + "/ 1000 ");
            t.AddRow("", "= " + Frm((o.deck_clearSpan + o.deck_h / 1000), "m"));
            // The smaller-of choice is not made here: the row shows deck_leff as the analysis
            // output holds it.
            t.AddRow("Therefore Le", Frm(o.deck_leff, "m"));
            reportGenerator.AddCommonTable(t);
        }

        private static void PrntLoadingsData(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model)
        {
            LorvaraCMFGDAOutput o = LorvaraReportHelper.GetAnalysisOutput(model);

            double FactoredTotal = 0;

            reportGenerator.AddHeader2("• Loadings");
            LorvaraCMFCommonTable t = new LorvaraCMFCommonTable();
            t.ColWidths = new double[] { 2.25, 1.5, 1.5 };
            t.AddRow("", "Unfactored (kN/m²)", "Factored (kN/m²)");
            t.AddRow("Decking", Frm(o.lLoad_dld), Frm(o.lLoad_dld * o.psf_dead));

            // The wet slab row leaves out the ponding allowance, which gets its own row below.
            // This keeps the ponding part from being counted twice.
            t.AddRow("Slab concrete (wet)", Frm(o.lLoad_dlcW - o.lLoad_dlcp), Frm((o.lLoad_dlcW - o.lLoad_dlcp) * o.psf_dead));

            t.AddRow("Reinforcement", Frm(o.lLoad_reinft), Frm(o.lLoad_reinft * o.psf_dead));
            t.AddRow("Additional slab due to ponding", Frm(o.lLoad_dlcp), Frm(o.lLoad_dlcp * o.psf_dead));
            t.AddRow("Construction live load", Frm(o.lLoad_ilc), Frm(o.lLoad_ilc * o.psf_live));
            // Adds the adjacent-span row whenever (deck_Prop + 1) * spanType is above 1. That row
            // carries one third of the construction live load.
            if ((o.deck_Prop + 1) * o.spanType > 1)
            {
                t.AddRow(String.Format("Construction load (adjacent span(s))"), Frm(o.lLoad_ilc / 3), Frm(o.psf_live * o.lLoad_ilc / 3));
            }

            double Tally1;
            double Tally2;
            double Tally3;
            double Tally4;

            Tally1 = o.psf_dead * o.lLoad_dld;
            // Puts the wet slab (without ponding) and the reinforcement into one factored term.
            // Example: psf_dead 1.4, dlcW 2.5, reinft 0.05, dlcp 0.3 gives 1.4 * 2.25 = 3.15.
            Tally2 = o.psf_dead * (o.lLoad_dlcW + o.lLoad_reinft - o.lLoad_dlcp);
            Tally3 = o.psf_dead * o.lLoad_dlcp;
            Tally4 = o.psf_live * o.lLoad_ilc;
            // The total adds decking, slab with reinforcement, ponding and full-span live load.
            // The adjacent-span load is not part of it. Example: 0.14 + 3.15 + 0.42 + 2.4 = 6.11
            // kN/m².
            FactoredTotal = Tally1 + Tally2 + Tally3 + Tally4;

            t.AddRow("Total factored load (maximum)", eq + $@"{LorvaraReportHelper.FM(Tally1)} + {LorvaraReportHelper.FM(Tally2)}+ {LorvaraReportHelper.FM(Tally3)} + {LorvaraReportHelper.FM(Tally4)}");
            t.AddRow("", eq + Frm(FactoredTotal, "kN/m²"));
            reportGenerator.AddCommonTable(t);

            return;


        }

        private static void PrntShearResistanceCheck(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model)
        {
            LorvaraCMFGDAOutput o = LorvaraReportHelper.GetAnalysisOutput(model);

            reportGenerator.AddHeader2("• Shear Resistance Check (BS 5950-6 Clause 5.4)");

            // The three-column table comes from the helper already attached to the report, so the
            // rows added below appear in it.
            LorvaraCMFCommonTable t = LorvaraReportHelper.AddThreeColTable(reportGenerator);

            // For unequal double or continuous spans, the applied shear is shown worked out from
            // the end reaction of the longer span minus the factored load over Le. The result row
            // shows cs_VaM from the output.
            if (o.spanType == o.stDOUBLEorCONTINUOUS && Math.Abs(o.span1 - o.span2) >= 0.01)
            {
                t.AddRow("End reaction (longer span)", Frm(o.cs_RLM, "kN/m"));
                string eqp = eq + $@"{LorvaraReportHelper.FM(o.cs_RLM)} - {LorvaraReportHelper.FM(o.cs_udlT)} *{LorvaraReportHelper.FM(o.deck_leff)}";
                t.AddRow("Applied shear", eqp);
                t.AddRow("", eq + Frm(o.cs_VaM, "kN/m"));
            }
            else
            {
                t.AddRow("Applied shear", Frm(o.Va1, "kN/m"));
            }
            t.AddRow("Web shear resistance, Pv", Frm(o.cs_Vr, "kN/m"));
            // The third column holds the pass or fail text for the unity factor, taken from the
            // helper.
            t.AddRow("UNITY FACTOR", LorvaraReportHelper.UFLimitFormat(o.DeckVerticalShearUF),LorvaraReportHelper.Passed(o.DeckVerticalShearUF));
            reportGenerator.AddHeader2("• Web Crushing Resistance Check (BS 5950-6 Clause 5.3)");
            // A new table is started so that the web crushing rows sit under their own heading.
            t = LorvaraReportHelper.AddThreeColTable(reportGenerator);

            t.AddRow("Applied reaction", Frm(o.cs_Va, "kN/m"));
            t.AddRow("Web crushing resistance, Pw", Frm(o.cs_Pw, "kN/m"));
            t.AddRow("UNITY FACTOR", LorvaraReportHelper.UFLimitFormat(o.DeckWebCrushingUF), LorvaraReportHelper.Passed(o.DeckWebCrushingUF));
            return;
        }
        private static void PrntBendingCheck(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model)
        {
            LorvaraCMFGDAOutput o = LorvaraReportHelper.GetAnalysisOutput(model);

            reportGenerator.AddHeader2("• Bending Resistance Check");


            // FPS equals 1 for a single span. Values of 2 or more bring in the hogging checks.
            double FPS = (o.deck_Prop + 1) * o.spanType;
            if (FPS != 1)// Span > Single
            {

                if (o.cs_pdist != 0.0)
                {
                    // Prints the redistribution percentage only when the analysis applied a
                    // non-zero redistribution to a deck that is not single-span.
                    reportGenerator.AddText("*** Note: A " + string.Format("{0}", o.cs_pdist) + "% redistribution of hogging moment is taken based on equilibrium of the continuous decking as the sagging moment does not exceed the design resistance");
                }
            }



            LorvaraCMFCommonTable t = LorvaraReportHelper.AddThreeColTable(reportGenerator);
            t.AddRow("Sagging:");
            // This test uses a strict 0.01 threshold, so spans exactly 0.01 apart take the
            // equal-span path here.
            if (o.spanType == o.stDOUBLEorCONTINUOUS && Math.Abs(o.span1 - o.span2) > 0.01)
            {
                t.AddRow("Max applied moment is at ", Frm(o.cs_xmP) + " m from support in longer span", "");
                t.AddRow("Max applied moment", Frm(o.cs_Map, "kNm/m"));
            }
            else
            {
                t.AddRow("Max applied moment", LorvaraReportHelper.FM(o.cs_Map) + " kNm/m");
            }
            t.AddRow("Moment resistance", Frm(o.cs_MrP, "kNm/m"));
            t.AddRow("UNITY FACTOR", LorvaraReportHelper.UFLimitFormat(o.ufs_aaP), LorvaraReportHelper.Passed(o.ufs_aaP));

            if (FPS >= 2)
            {
                t.AddRow("Hogging:");
                if (o.spanType == o.stDOUBLEorCONTINUOUS && Math.Abs(o.span1 - o.span2) > 0.01)
                {
                    double L11 = o.deck_leff;
                    // The shorter span is reduced by the same amount that separates Le from the
                    // longer centre-to-centre span. Example: spans 4.0 and 3.0 with Le 3.9 give
                    // L22 = 3.0 + (3.9 - 4.0) = 2.9.
                    double L22 = Math.Min(o.span1, o.span2) + (L11 - Math.Max(o.span1, o.span2));
                    double largeLength = Math.Max(L11, L22);
                    double smallLength = Math.Min(L11, L22);
                    // The shorter span's load has two thirds of the factored construction live
                    // load removed. This leaves it the one third used for adjacent spans in the
                    // loadings table.
                    double uDL = o.cs_udlT - 2 * o.lLoad_ilc * o.psf_live / 3;

                    // The displayed expression gives the full load to the larger length and the
                    // reduced load to the smaller. The value shown after it is cs_Man from the
                    // output; it is not evaluated from this string.
                    string eqStr = string.Format("( {0} * {1} ^ 3 + {2} * {3} ^ 3 ) / 8 / ( {4} + {5} )", LorvaraReportHelper.FM(o.cs_udlT), LorvaraReportHelper.FM(largeLength), LorvaraReportHelper.FM(uDL), LorvaraReportHelper.FM(smallLength), LorvaraReportHelper.FM(largeLength), LorvaraReportHelper.FM(smallLength));
                    t.AddRow("Max applied moment", eq + eqStr);
                    t.AddRow("", eq + Frm((o.cs_Man), "kNm/m"));
                }
                else t.AddRow("Applied moment", Frm(o.cs_ManW, "kNm/m"));
                t.AddRow("Moment resistance", Frm(o.cs_MrN, "kNm/m"));
                t.AddRow("UNITY FACTOR", LorvaraReportHelper.UFLimitFormat(o.ufs_aaN), LorvaraReportHelper.Passed(o.ufs_aaN));
                return;
            }
        }
        private static void PrntCombinedEffectsCheck(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model)
        {
            LorvaraCMFGDAOutput o = LorvaraReportHelper.GetAnalysisOutput(model);

            double FPS = (o.deck_Prop + 1) * o.spanType;
            // Single-span decks and any case with FPS below 2 have no combined-effects section at
            // all.
            if (FPS < 2) return;

            reportGenerator.AddHeader2("• Combined Effects");
            reportGenerator.AddHeader2("Bending and Web Crushing (BS 5950-6, Clause 5.5.1)");



            if (FPS != 1)// Span > Single
            {
                if (o.cs_pdist != 0.0)
                {
                    reportGenerator.AddText("*** Note: A " + string.Format("{0}", o.cs_pdist) + "% redistribution of hogging moment is taken based on equilibrium of the continuous decking as the sagging moment does not exceed the design resistance");
                }
            }
            string eqStr = string.Format("{0} / {1} + {2}/ {3}", LorvaraReportHelper.FM(o.cs_VaW), LorvaraReportHelper.FM(o.cs_Pw), LorvaraReportHelper.FM(o.cs_ManW), LorvaraReportHelper.FM(o.cs_MrN));

            // Computed here rather than read from the output: reaction over web crushing
            // resistance plus hogging moment over hogging resistance. Example: 5/10 + 2/4 = 1.0.
            LorvaraCMFUnityFactorOutput UnityFactor = new LorvaraCMFUnityFactorOutput("uf_Comb", (o.cs_VaW / o.cs_Pw) + (o.cs_ManW / o.cs_MrN), LorvaraCMFUnityFactorType.LECorGYIELD);
            // Replaces the unity factor's limit with 1.25, so the printed limit and the pass
            // result use 1.25. In the example, 1.0 against 1.25 passes.
            UnityFactor.Limit = 1.25;

            LorvaraCMFCommonTable t = LorvaraReportHelper.AddThreeColTable(reportGenerator);
            t.AddRow("UNITY FACTOR", eq + eqStr);
            t.AddRow("", eq + LorvaraReportHelper.UFLimitFormat(UnityFactor), LorvaraReportHelper.Passed(UnityFactor));

            // add bending and shear interaction code
            reportGenerator.AddHeader2("Bending and Shear (BS 5950-6 Clause 5.5.2)");

            if (o.cs_pdist != 0.0)
            {
                reportGenerator.AddText("*** Note: A " + string.Format("{0}", o.cs_pdist) + "% redistribution of hogging moment is taken based on equilibrium of the continuous decking as the sagging moment does not exceed the design resistance");
            }

                
            string shearEqStr = "";

            // Picks the shear for the squared interaction display. Unequal double or continuous
            // spans use the longer-span shear and moment. An FPS of exactly 2 uses Va3, and every
            // other case uses Va1.
            if (o.spanType == o.stDOUBLEorCONTINUOUS && Math.Abs(o.span1 - o.span2) > 0.01)
                shearEqStr = string.Format("( {0} / {1} )^2 + ( {2} / {3} )^2", LorvaraReportHelper.FM(o.cs_VaM), LorvaraReportHelper.FM(o.cs_Vr), LorvaraReportHelper.FM(o.cs_Man), LorvaraReportHelper.FM(o.cs_MrN));
            else if (FPS == 2)
                shearEqStr = string.Format("( {0} / {1} )^2 + ( {2} / {3} )^2", LorvaraReportHelper.FM(o.Va3), LorvaraReportHelper.FM(o.cs_Vr), LorvaraReportHelper.FM(o.cs_ManW), LorvaraReportHelper.FM(o.cs_MrN));
            else
                shearEqStr = string.Format("( {0} / {1} )^2 + ( {2} / {3} )^2", LorvaraReportHelper.FM(o.Va1), LorvaraReportHelper.FM(o.cs_Vr), LorvaraReportHelper.FM(o.cs_ManW), LorvaraReportHelper.FM(o.cs_MrN));



            t = LorvaraReportHelper.AddThreeColTable(reportGenerator);
            t.AddRow("UNITY FACTOR", eq + shearEqStr);

            // The printed factor is MomentShearInteractionUF from the output. The string above
            // only shows its terms, for example (3/6)^2 + (2/4)^2 = 0.5.
            t.AddRow("", eq + LorvaraReportHelper.UFLimitFormat(o.MomentShearInteractionUF), LorvaraReportHelper.Passed(o.MomentShearInteractionUF));
            if (o.spanType == o.stDOUBLEorCONTINUOUS)
                if (Math.Abs(o.span1 - o.span2) > 0.01)
                {
                    t.AddRow("UPLIFT :");
                    // A negative reaction is reported as the uplift force. Zero or a positive
                    // value prints NONE.
                    if (o.cs_RcUP < 0.0)
                    {
                        t.AddRow("Uplift force", Frm(o.cs_RcUP, "kN/m"));
                    }
                    else t.AddRow("Uplift force", "NONE");
                }
                    
            return;
        }

        private static void PrntDeflectionCheck(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model)
        {
            LorvaraCMFGDAOutput o = LorvaraReportHelper.GetAnalysisOutput(model);

            reportGenerator.AddHeader2("• Deflection Check (BS 5950-6 Clause 5.6)");

            reportGenerator.AddText("Allowable deflection is the lesser of ");
            
            LorvaraCMFCommonTable tdfl = new LorvaraCMFCommonTable();
            tdfl.ColWidths = new double[] { 4, 2 };
            reportGenerator.AddCommonTable(tdfl);
            // Le is multiplied by 1000 to give millimetres, then divided by the limit ratio.
            // Example: Le 3.0 and lLoad_cdLnP 180 give 3000 / 180 = 16.67 mm.
            tdfl.AddRow("1) Effective span / deflection limit without ponding", LorvaraReportHelper.FM(o.deck_leff * 1000.0 / o.lLoad_cdLnP) + " mm");
            tdfl.AddRow("2) Deflection limit without ponding, absolute maximum value ", LorvaraReportHelper.FM(o.lLoad_cdLAnP) + " mm");
            // As with the span table, the lesser value is not chosen here. The check below
            // compares against lLoad_cdLnPcrit from the output.
            tdfl.AddRow("3) Slab depth / 10 ", LorvaraReportHelper.FM(o.slab_h / 10.0) + " mm");


            if (o.spanType == o.stDOUBLEorCONTINUOUS)
                if (o.span1 != o.span2)
                    reportGenerator.AddText("Max deflection is at " + Frm(o.cs_xmP, "m") + " from support in longer span.");


            LorvaraCMFCommonTable tdef = new LorvaraCMFCommonTable();
            tdef.ColWidths = LorvaraReportHelper.GetWidths(2);
            // Colours column index 1, which the report expression reads as Col1: blue when it
            // reads SATISFACTORY and red for any other text. The expression is written with single
            // quotes and passed through ReplaceSingleQuoteWithDoubleQuote.
            tdef.ColorExpressions[1] = Expression.ReplaceSingleQuoteWithDoubleQuote("=Iif(Fields!Col1.Value = 'SATISFACTORY', 'Blue', 'Red')");
            tdef.TextAligns[1] = TextAlign.Right;
            reportGenerator.AddCommonTable(tdef);

            // The factor is the self-weight deflection divided by the critical limit without
            // ponding. The comparison sign and the verdict both follow its Passed result.
            LorvaraCMFUnityFactorOutput u1 = new LorvaraCMFUnityFactorOutput("uf_cs_def1", o.cs_def1 / o.lLoad_cdLnPcrit, LorvaraCMFUnityFactorType.LECorGYIELD);
            bool pass1 = u1.Passed;
            string comparisonOperator = pass1 ? " ≤ " : " > ";
            tdef.AddRow(string.Format("Max self weight deflection = {0} mm {1} {2} mm (UF={3})", LorvaraReportHelper.FM(o.cs_def1), comparisonOperator, LorvaraReportHelper.FM(o.lLoad_cdLnPcrit), LorvaraCMFSharedFun.UFFrmt(u1.Value)), pass1 ? "SATISFACTORY" : "CONSIDER PONDING");
            // Only a deflection above the no-ponding limit leads to the second check. That check
            // uses the construction-stage limits that include ponding and the deflection cs_def.
            if (o.cs_def1 > o.lLoad_cdLnPcrit)
            {
                reportGenerator.AddText("Allowable deflection including ponding is the lesser of");


                tdfl = new LorvaraCMFCommonTable();
                tdfl.ColWidths = new double[] { 4, 2 };
                reportGenerator.AddCommonTable(tdfl);
                // Worked the same way as the no-ponding limit, in millimetres, but with the
                // construction-stage ratio lLoad_cdL.
                tdfl.AddRow("1) Effective span / construction stage deflection limit", LorvaraReportHelper.FM(o.deck_leff * 1000.0 / o.lLoad_cdL) + " mm");
                tdfl.AddRow("2) Construction stage " +"deflection limit, absolute maximum value", LorvaraReportHelper.FM(o.lLoad_cdLA) + " mm");


                tdef = new LorvaraCMFCommonTable();
                tdef.ColWidths = LorvaraReportHelper.GetWidths(2);
                tdef.ColorExpressions[1] = Expression.ReplaceSingleQuoteWithDoubleQuote("=Iif(Fields!Col1.Value = 'SATISFACTORY', 'Blue', 'Red')");
                tdef.TextAligns[1] = TextAlign.Right;
                reportGenerator.AddCommonTable(tdef);

                // A failure here prints UNSATISFACTORY. The first check instead prints CONSIDER
                // PONDING and passes on to this one.
                LorvaraCMFUnityFactorOutput u2 = new LorvaraCMFUnityFactorOutput("uf_cs_def", o.cs_def / o.lLoad_cdLPcrit, LorvaraCMFUnityFactorType.LECorGYIELD);
                bool pass2 = u2.Passed;
                string comparisonOperator2 = pass2 ? " ≤ " : ">";
                tdef.AddRow(string.Format("Max self weight deflection = {0} mm {1} {2} mm (UF={3})", LorvaraReportHelper.FM(o.cs_def), comparisonOperator2, LorvaraReportHelper.FM(o.lLoad_cdLPcrit), LorvaraCMFSharedFun.UFFrmt(u2.Value)), pass2 ? "SATISFACTORY" : "UNSATISFACTORY");
                return;
            }
        }

        /// <summary>
        /// Formats the value with the report helper's number format and adds the unit after one
        /// space, as in "3.06 m".
        /// </summary>
        private static string Frm(double value, string unit)
        {
            return $"{LorvaraReportHelper.FM(value)} {unit}";
        }

        /// <summary>
        /// Same number format without a unit. It is used inside equation strings that print their
        /// own units.
        /// </summary>
        private static string Frm(double value) => $"{LorvaraReportHelper.FM(value)}";
    }
}
