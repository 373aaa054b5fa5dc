/*
 * Writes the construction-stage chapter of a report for an analysed deck model, covering effective
 * span, unfactored actions, shear, bending, combined effects and deflection. Build checks the
 * model and the print options, starts a new page with the chapter header, then calls six section
 * printers in a fixed order, which is the order the sections appear in. Each printer fetches the
 * analysis output on its own through LorvaraReportHelper.GetAnalysisOutput, registers a table with
 * the generator and then adds rows to it. Several sections branch on the product (deck_Prop + 1) *
 * spanType and on whether a double or continuous deck has unequal spans.
 */
using CMFAnalysisOutput;
using CMFDataModel;
using CMFReportGenerator.Core;
using CMFReportGenerator.Tables;
using System;

namespace CMFReportGenerator.Builders.EC
{
    /// <summary>
    /// Static report section with no instance state; the only shared members are the eq prefix and
    /// the Frm formatting helpers at the end.
    /// </summary>
    internal class LorvaraCMFECConstructionStage
    {
        /// <summary>
        /// Entry point for the chapter; the section printers are private and assume this method has
        /// already passed its guards.
        /// </summary>
        public static void Build(LorvaraCMFReportGenerator reportGenerator
            , LorvaraCMFModelData model)
        {
            // Any one of these conditions stops the whole chapter: an unanalysed model, full
            // output turned off, or construction stage printing turned off. In each case nothing
            // is written, not even the page break.
            if (!model.IsAnalysed() || !LorvaraReportHelper.Options.PrintingFullOutput || !LorvaraReportHelper.Options.PrintingConsStage) return;

            reportGenerator.AddPageBreak(BreakLocation.Start, false);
            reportGenerator.AddHeader1("8.Construction Stage");

            PrntEffectiveSpanData(reportGenerator, model);
            PrntLoadingsData(reportGenerator, model);
            PrntShearResistanceCheck(reportGenerator, model);
            PrntBendingCheck(reportGenerator, model);
            PrntCombinedEffectsCheck(reportGenerator, model);
            PrntDeflectionCheck(reportGenerator, model);
        }

        /// <summary>
        /// Prints both candidate effective spans, then the governing Le. Le is read from deck_leff
        /// and is not chosen by comparing the two rows shown here.
        /// </summary>
        private static void PrntEffectiveSpanData(LorvaraCMFReportGenerator reportGenerator
                , LorvaraCMFModelData model)
        {
            var analysisOutput = LorvaraReportHelper.GetAnalysisOutput(model);

            reportGenerator.AddHeader2("• Effective Span of Deck");
            // The note appears only for a double or continuous deck whose two spans differ by at
            // least 0.01.
            if (analysisOutput.spanType == analysisOutput.stDOUBLEorCONTINUOUS && Math.Abs(analysisOutput.span1 - analysisOutput.span2) >= 0.01) reportGenerator.AddText("Note: Critical span is longer span");

            var tableLoc = new LorvaraCMFCommonTable { ColWidths = new[] { 2, 1.5 } };
            reportGenerator.AddCommonTable(tableLoc);

            tableLoc.AddRow("Effective span Le, is the smaller of", "");
            tableLoc.AddRow("1) c/c of supports", Frm(analysisOutput.span, "m"));
            // The first row shows the sum as text. The row below shows its value, with deck_h
            // divided by 1000 before it is added. For example, a clear span of 3.0 and deck_h of
            // 60 give 3.06 m.
            tableLoc.AddRow("2) clear span + deck depth"
                , Frm(analysisOutput.deck_clearSpan) + "  +  " + Frm(analysisOutput.deck_h) + "/ 1000 ");
            tableLoc.AddRow("", Frm((analysisOutput.deck_clearSpan + analysisOutput.deck_h / 1000), "m"));
            tableLoc.AddRow("Therefore Le", "= " + Frm(analysisOutput.deck_leff, "m"));
        }

        /// <summary>
        /// Lists the unfactored permanent and variable loads per square metre, then states which
        /// combination of actions is used for ULS and which for SLS.
        /// </summary>
        private static void PrntLoadingsData(LorvaraCMFReportGenerator reportGenerator
                , LorvaraCMFModelData model)
        {
            var analysisOutput = LorvaraReportHelper.GetAnalysisOutput(model);

            reportGenerator.AddHeader2("• Actions (Unfactored)");
            var tableLoc = new LorvaraCMFCommonTable { ColWidths = new[] { 2, 1.5, 1.5 } };
            reportGenerator.AddCommonTable(tableLoc);

            tableLoc.AddRow("Permanent:");
            tableLoc.AddRow("Self weight of decking", Frm(analysisOutput.lLoad_dld, "kN/m²"), "");
            tableLoc.AddRow("Reinforcement", Frm(analysisOutput.lLoad_reinft, "kN/m²"), "");
            tableLoc.AddRow("Variable:");
            // lLoad_dlcW is reduced by the ponding share so the two parts appear on separate rows.
            // For example, 3.0 and 0.4 print as 2.6 and 0.4.
            tableLoc.AddRow("Self weight of concrete slab (wet)", Frm(analysisOutput.lLoad_dlcW - analysisOutput.lLoad_dlcp, "kN/m²"), "");
            tableLoc.AddRow("Additional slab weight due to ponding", Frm(analysisOutput.lLoad_dlcp, "kN/m²"), "");
            tableLoc.AddRow("Construction load", Frm(analysisOutput.lLoad_ilc, "kN/m²"), "");
            tableLoc.AddRow("Construction load patch", Frm(analysisOutput.lLoad_ilc, "kN/m²"), "");

            reportGenerator.AddHeader2("• Combination of Actions");
            reportGenerator.AddText("Note: The load combination for the ULS verification is as defined in EN 1990 § 6.4.3.2 (6.10).");
            reportGenerator.AddText("Note: The load combination for the SLS verification is the characteristic load combination as defined in EN 1990 § 6.5.3.");
        }

        /// <summary>
        /// Prints two checks, vertical shear and web crushing. Each one has an applied value, a
        /// resistance and a unity factor row.
        /// </summary>
        private static void PrntShearResistanceCheck(LorvaraCMFReportGenerator reportGenerator
                , LorvaraCMFModelData model)
        {
            var analysisOutput = LorvaraReportHelper.GetAnalysisOutput(model);

            reportGenerator.AddHeader2("• Shear Resistance Check (BS EN 1993-1-3 Clause 6.1.5 and 6.1.7.3)");

            var tableLoc = LorvaraReportHelper.AddThreeColTable(reportGenerator);
            // This product picks which applied values are shown. For example, deck_Prop 0 with
            // spanType 1 gives 1, so the else branches print cs_Va. Any product above 1 prints the
            // maximum overall shear and the maximum reaction fields.
            var span = (analysisOutput.deck_Prop + 1) * analysisOutput.spanType;

            if (span > 1.0)
            {
                tableLoc.AddRow("Applied shear", Frm(analysisOutput.cs_VaMMaxOverallShear, "kN/m"));
            }
            else
            {
                tableLoc.AddRow("Applied shear", Frm(analysisOutput.cs_Va, "kN/m"));
            }

            tableLoc.AddRow("Web shear resistance, Pv ", Frm(analysisOutput.cs_Vr, "kN/m"));
            // UFLimitFormat supplies the displayed factor and Passed supplies the pass/fail text.
            // Both take the same unity factor object from the analysis output.
            tableLoc.AddRow("UNITY FACTOR", LorvaraReportHelper.UFLimitFormat(analysisOutput.DeckVerticalShearUF), LorvaraReportHelper.Passed(analysisOutput.DeckVerticalShearUF));

            if (span > 1.0)
            {
                tableLoc.AddRow("Applied reaction", Frm(analysisOutput.cs_VaWMaxReac, "kN/m"));
            }
            else
            {
                tableLoc.AddRow("Applied reaction", Frm(analysisOutput.cs_Va, "kN/m"));
            }
            tableLoc.AddRow("Web crushing resistance, Pw ", Frm(analysisOutput.cs_Pw, "kN/m"));
            tableLoc.AddRow("UNITY FACTOR", LorvaraReportHelper.UFLimitFormat(analysisOutput.DeckWebCrushingUF), LorvaraReportHelper.Passed(analysisOutput.DeckWebCrushingUF));
        }

        /// <summary>
        /// Prints the sagging check every time and adds the hogging check for larger span products.
        /// A redistribution note goes first when it applies.
        /// </summary>
        private static void PrntBendingCheck(LorvaraCMFReportGenerator reportGenerator
                , LorvaraCMFModelData model)
        {
            var analysisOutput = LorvaraReportHelper.GetAnalysisOutput(model);

            reportGenerator.AddHeader2("• Bending Resistance Check");
            var span = (analysisOutput.deck_Prop + 1) * analysisOutput.spanType;
            // The note needs a span product other than 1 and a nonzero redistribution percentage.
            // Here cs_pdist is written by string interpolation, not through FM.
            if (span != 1 && analysisOutput.cs_pdist != 0)
                reportGenerator.AddText("*** Note: A " + $"{analysisOutput.cs_pdist}" +
                            "% redistribution of hogging moment is taken based on equilibrium of the continuous decking as the sagging moment does not exceed the design resistance");

            var tableLoc = LorvaraReportHelper.AddThreeColTable(reportGenerator);

            //sagging moment
            tableLoc.AddRow("Sagging:");
            // The row giving the position of the maximum moment uses a strict test here, so spans
            // that differ by exactly 0.01 leave it out.
            if (analysisOutput.spanType == analysisOutput.stDOUBLEorCONTINUOUS
                && Math.Abs(analysisOutput.span1 - analysisOutput.span2) > 0.01)
                tableLoc.AddRow("Max applied moment is at ", Frm(analysisOutput.cs_xmP) + " m from support in longer span", "");
            tableLoc.AddRow("Max applied moment", Frm(analysisOutput.cs_Map, "kNm/m"));
            tableLoc.AddRow("Moment resistance", Frm(analysisOutput.cs_MrP, "kNm/m"));
            tableLoc.AddRow("UNITY FACTOR", LorvaraReportHelper.UFLimitFormat(analysisOutput.ufs_aaP), LorvaraReportHelper.Passed(analysisOutput.ufs_aaP));

            //hogging moment
            if (span >= 2)
            {
                // Hogging rows are written only when the span product is at least 2. For example,
                // deck_Prop 0 with spanType 2 gives 2 and includes them, while a product of 1
                // stops after the sagging rows.
                tableLoc.AddRow("Hogging:");
                tableLoc.AddRow("Applied moment", Frm(analysisOutput.cs_ManW, "kNm/m"));
                tableLoc.AddRow("Moment resistance", Frm(analysisOutput.cs_MrN, "kNm/m"));
                tableLoc.AddRow("UNITY FACTOR", LorvaraReportHelper.UFLimitFormat(analysisOutput.ufs_aaN), LorvaraReportHelper.Passed(analysisOutput.ufs_aaN));
            }
        }

        /// <summary>
        /// Prints the interaction checks for bending with web crushing and bending with shear, an
        /// uplift line, and the SLS support interaction check. Every check shows its formula text,
        /// its computed value and the worse of its two load cases.
        /// </summary>
        private static void PrntCombinedEffectsCheck(LorvaraCMFReportGenerator reportGenerator
                , LorvaraCMFModelData model)
        {
            var analysisOutput = LorvaraReportHelper.GetAnalysisOutput(model);
            if ((analysisOutput.deck_Prop + 1) * analysisOutput.spanType < 2)
                return;//Display the combined affects when the span is double or continuous.

            reportGenerator.AddHeader2("• Combined Effects");

            reportGenerator.AddHeader2("Bending and Web Crushing (BS EN 1993-1-3 Clause 6.1.11)");

            var span = (analysisOutput.deck_Prop + 1) * analysisOutput.spanType;
            // The note text is kept in a variable so it can be printed again above the bending and
            // shear table further down.
            string redistributionNote = "";
            if (span != 1 && analysisOutput.cs_pdist != 0)
            {
                redistributionNote = "*** Note: A " + LorvaraReportHelper.FM(analysisOutput.cs_pdist) +
                "% redistribution of hogging moment is taken based on equilibrium of the continuous decking as the sagging moment does not exceed the design resistance";
                reportGenerator.AddText(redistributionNote);
            }

            var tableLoc = LorvaraReportHelper.AddThreeColTable(reportGenerator);
            tableLoc.AddRow("Unity Factor is the worst case of");

            // The web crushing factor is looked up from the profile's name, grade and thickness
            // and the design code. It is the divisor in both the ULS and the SLS interaction
            // formulas.
            double webCrushUF = CMFDataResources.LorvaraCMFResourceManager.Instance.FindProfile(model.ProfileData.Name, model.ProfileData.Grade, model.ProfileData.Thk, model.DesignCode).webcrushUF;
            // The formula string is only shown on the page. The number in the row below comes from
            // ufs_ee1, which the analysis computed. For example, (5 / 10 + 3 / 6) / 1.25 = 0.8.
            string formula = string.Format("({0} / {1} + {2} / {3}) / {4}"
                , LorvaraReportHelper.FM(analysisOutput.cs_VaW)
                , LorvaraReportHelper.FM(analysisOutput.cs_Pw)
                , LorvaraReportHelper.FM(analysisOutput.cs_ManW)
                , LorvaraReportHelper.FM(analysisOutput.cs_MrN)
                , webCrushUF);
            tableLoc.AddRow("1. Maximum hogging", eq + formula);
            tableLoc.AddRow("", eq + LorvaraReportHelper.FM(analysisOutput.ufs_ee1.Value));

            formula = string.Format("({0} / {1} + {2} / {3}) / {4}"
                                 , LorvaraReportHelper.FM(analysisOutput.cs_VaWMaxReac)
                                 , LorvaraReportHelper.FM(analysisOutput.cs_Pw)
                                 , LorvaraReportHelper.FM(analysisOutput.cs_ManWMaxReac)
                                 , LorvaraReportHelper.FM(analysisOutput.cs_MrN)
                                 , webCrushUF);
            tableLoc.AddRow("2. Maximum reaction", eq + formula);
            tableLoc.AddRow("", eq + LorvaraReportHelper.FM(analysisOutput.ufs_ee2.Value));

            // Keeps whichever case has the larger value. When the values are equal, ufs_ee2 is the
            // one reported.
            LorvaraCMFUnityFactorOutput UF = analysisOutput.ufs_ee1.Value > analysisOutput.ufs_ee2.Value ? analysisOutput.ufs_ee1 : analysisOutput.ufs_ee2;
            tableLoc.AddRow("UNITY FACTOR", LorvaraReportHelper.UFLimitFormat(UF), LorvaraReportHelper.Passed(UF));

            reportGenerator.AddHeader2("Bending and Shear (BS EN 1993-1-3 Clause 6.1.10)");
            // A value of exactly zero is taken to mean low shear, so only the note is printed and
            // no table is added.
            if (analysisOutput.MomentShearInteractionUF.Value == 0)
            {
                reportGenerator.AddText("*** Note: Low shear - This check is not required");
            }
            else
            {
                if (!string.IsNullOrEmpty(redistributionNote)) reportGenerator.AddText(redistributionNote);

                tableLoc = LorvaraReportHelper.AddThreeColTable(reportGenerator);
                tableLoc.AddRow("Unity Factor is the worst case of");

                // The term (1 - MfRd/MplRd)*(2V/Vr - 1)^2 adds more to M/Mr as shear rises above
                // Vr/2. Example: 4/8 + (1 - 6/8)*(2*8/10 - 1)^2 = 0.5 + 0.25*0.36 = 0.59.
                formula = string.Format("{0} / {1} + (1-{2} / {3})*((2*{4}/{5})-1)^2"
                    , LorvaraReportHelper.FM(analysisOutput.cs_ManW)
                    , LorvaraReportHelper.FM(analysisOutput.cs_MrN)
                    , LorvaraReportHelper.FM(analysisOutput.deck_MfRd)
                    , LorvaraReportHelper.FM(analysisOutput.deck_MplRd)
                    , LorvaraReportHelper.FM(analysisOutput.CS_VaMW)
                    , LorvaraReportHelper.FM(analysisOutput.cs_Vr));
                tableLoc.AddRow("1. Maximum hogging", eq + formula);
                tableLoc.AddRow("", eq + LorvaraReportHelper.FM(analysisOutput.ufs_dd1.Value));

                formula = string.Format("{0} / {1} + (1-{2} / {3})*((2*{4}/{5})-1)^2"
                    , LorvaraReportHelper.FM(analysisOutput.cs_ManWMaxIntermShear)
                    , LorvaraReportHelper.FM(analysisOutput.cs_MrN)
                    , LorvaraReportHelper.FM(analysisOutput.deck_MfRd)
                    , LorvaraReportHelper.FM(analysisOutput.deck_MplRd)
                    , LorvaraReportHelper.FM(analysisOutput.cs_VAMWMaxIntermShear)
                    , LorvaraReportHelper.FM(analysisOutput.cs_Vr));
                tableLoc.AddRow("2. Maximum shear", eq + formula);
                tableLoc.AddRow("", eq + LorvaraReportHelper.FM(analysisOutput.ufs_dd2.Value));

                // As with the other checks, equal values report ufs_dd2.
                UF = analysisOutput.ufs_dd1.Value > analysisOutput.ufs_dd2.Value ? analysisOutput.ufs_dd1 : analysisOutput.ufs_dd2;
                tableLoc.AddRow("UNITY FACTOR", LorvaraReportHelper.UFLimitFormat(UF), LorvaraReportHelper.Passed(UF));

            }

            // The uplift section needs a double or continuous deck whose span1 and span2 are not
            // exactly equal. Any difference, however small, is enough to include it.
            if (analysisOutput.spanType == analysisOutput.stDOUBLEorCONTINUOUS  //double or continuous span
                && analysisOutput.span1 != analysisOutput.span2 )
            {
                reportGenerator.AddHeader2("Uplift");

                tableLoc = LorvaraReportHelper.AddThreeColTable(reportGenerator);
                // Only a negative reaction counts as uplift and gets its force printed. Zero or a
                // positive value prints None.
                if (analysisOutput.cs_RcUP < 0)
                    tableLoc.AddRow("Uplift force = ", Frm(analysisOutput.cs_RcUP, "kN/m"));
                else 
                    tableLoc.AddRow("Uplift force", "None");
            }


            // This header is printed whatever the span type. The table under it is added only when
            // the span product is not 1.
            reportGenerator.AddHeader2("Support Interaction Check at Serviceability Limit State (BS EN 1993-1-3 Clause 7.2)");

            if (span == 1)
                return; //Single span

            tableLoc = LorvaraReportHelper.AddThreeColTable(reportGenerator);
            tableLoc.AddRow("Unity Factor is the worst case of");
            // This has the same shape as the ULS web crushing formula, but the divisor is 0.9
            // times the web crushing factor. For example, (4 / 10 + 2 / 8) / (0.9 * 1.25) = 0.65 /
            // 1.125 ≈ 0.578.
            formula = string.Format("({0} / {1} + {2} / {3}) / (0.9 * {4})"
                , LorvaraReportHelper.FM(analysisOutput.cs_VaSLSMaxHog)
                , LorvaraReportHelper.FM(analysisOutput.cs_Pw)
                , LorvaraReportHelper.FM(analysisOutput.cs_ManSLS)
                , LorvaraReportHelper.FM(analysisOutput.cs_MrN)
                , webCrushUF);
            tableLoc.AddRow("1. Maximum hogging", eq + formula);
            tableLoc.AddRow("", eq + LorvaraReportHelper.FM(analysisOutput.ufs_i21.Value));

            formula = string.Format("({0} / {1} + {2} / {3}) / (0.9 * {4})"
                                , LorvaraReportHelper.FM(analysisOutput.cs_VaSLS)
                                , LorvaraReportHelper.FM(analysisOutput.cs_Pw)
                                , LorvaraReportHelper.FM(analysisOutput.cs_ManSLSMaxReact)
                                , LorvaraReportHelper.FM(analysisOutput.cs_MrN)
                                , webCrushUF);
            tableLoc.AddRow("2. Maximum reaction", eq + formula);
            tableLoc.AddRow("", eq + LorvaraReportHelper.FM(analysisOutput.ufs_i2.Value));

            // The worse of the two SLS cases is reported. When they are equal, ufs_i2 is the one
            // chosen.
            UF = analysisOutput.ufs_i21.Value > analysisOutput.ufs_i2.Value ? analysisOutput.ufs_i21 : analysisOutput.ufs_i2;
            tableLoc.AddRow("UNITY FACTOR", LorvaraReportHelper.UFLimitFormat(UF), LorvaraReportHelper.Passed(UF));
        }

        /// <summary>
        /// Prints the allowable deflection limits and checks the self weight deflection against the
        /// limit without ponding. When that deflection is over the limit, it repeats the check with
        /// ponding against the construction stage limits.
        /// </summary>
        private static void PrntDeflectionCheck(LorvaraCMFReportGenerator reportGenerator
                , LorvaraCMFModelData model)
        {
            var analysisOutput = LorvaraReportHelper.GetAnalysisOutput(model);

            reportGenerator.AddHeader2("• Deflection Check");
            reportGenerator.AddText("Allowable deflection is the lesser of ");

            var tableLoc = new LorvaraCMFCommonTable { ColWidths = new[] { 4.0, 2.0 } };
            reportGenerator.AddCommonTable(tableLoc);

            // The span in metres is converted to mm and then divided by the span ratio limit. For
            // example, 3.0 m with a ratio of 180 gives about 16.67 mm.
            tableLoc.AddRow("1) Effective span / deflection limit without ponding"
             , Frm(analysisOutput.deck_leff * 1000 / analysisOutput.lLoad_cdLnP, "mm"));
            tableLoc.AddRow("2) Deflection limit without ponding, absolute maximum value "
                , Frm(analysisOutput.lLoad_cdLAnP, "mm"));
            // slab_h is divided by 10 and labelled in mm.
            tableLoc.AddRow("3) Slab depth / 10 ", Frm(analysisOutput.slab_h / 10, "mm"));



            // The position of maximum deflection is shown only when a double or continuous deck
            // has unequal spans.
            if (analysisOutput.spanType == analysisOutput.stDOUBLEorCONTINUOUS
                && analysisOutput.span1 != analysisOutput.span2)
            {
                reportGenerator.AddText("Max deflection is at " + Frm(analysisOutput.cs_xmP, "m") + " from support in longer span.");
            }

            // Column 1 is coloured by a report expression: blue when the cell text is
            // SATISFACTORY, red otherwise. The expression is written with single quotes and passed
            // through Expression.ReplaceSingleQuoteWithDoubleQuote before it is stored.
            tableLoc = new LorvaraCMFCommonTable
            {
                ColWidths = LorvaraReportHelper.GetWidths(2),
                ColorExpressions = { [1] = Expression.ReplaceSingleQuoteWithDoubleQuote("=Iif(Fields!Col1.Value = 'SATISFACTORY', 'Blue', 'Red')") },
                TextAligns = { [1] = TextAlign.Right }
            };
            reportGenerator.AddCommonTable(tableLoc);

            // The unity factor is the self weight deflection divided by the critical limit without
            // ponding. For example, 12 / 16 = 0.75. Whether this passes is decided by
            // LorvaraCMFUnityFactorOutput, not here.
            var unityFactor = new LorvaraCMFUnityFactorOutput("uf_cs_def1",
                analysisOutput.cs_def1 / analysisOutput.lLoad_cdLnPcrit,
                LorvaraCMFUnityFactorType.DeckDefDuringConst);
            var passed = unityFactor.Passed;
            // The comparison sign and the status text both follow Passed, so the sign on the page
            // matches the colour rule above.
            string compareLoc = passed ? " ≤ " : " > ";
            tableLoc.AddRow(string.Format("Max self weight deflection = {0} mm {1} {2} mm (UF={3})",
                LorvaraReportHelper.FM(analysisOutput.cs_def1), compareLoc, LorvaraReportHelper.FM(analysisOutput.lLoad_cdLnPcrit), CMFShared.LorvaraCMFSharedFun.UFFrmt(unityFactor.Value)),
                passed ? "SATISFACTORY" : "CONSIDER PONDING");

            // The ponding check depends on comparing the raw deflection with the limit directly,
            // not on Passed. A deflection equal to the limit does not enter this block.
            if (analysisOutput.cs_def1 > analysisOutput.lLoad_cdLnPcrit)
            {
                reportGenerator.AddText("Allowable deflection including ponding is the lesser of");

                tableLoc = new LorvaraCMFCommonTable { ColWidths = new[] { 4.0, 2.0 } };
                reportGenerator.AddCommonTable(tableLoc);

                tableLoc.AddRow("1) Effective span / construction stage deflection limit"
                        , Frm(analysisOutput.deck_leff * 1000 / analysisOutput.lLoad_cdL, "mm"));
                tableLoc.AddRow("2) Construction stage deflection limit, absolute maximum value", Frm(analysisOutput.lLoad_cdLA, "mm"));

                tableLoc = new LorvaraCMFCommonTable
                {
                    ColWidths = LorvaraReportHelper.GetWidths(2),
                    ColorExpressions = { [1] = Expression.ReplaceSingleQuoteWithDoubleQuote("=Iif(Fields!Col1.Value = 'SATISFACTORY', 'Blue', 'Red')") },
                    TextAligns = { [1] = TextAlign.Right }
                };
                reportGenerator.AddCommonTable(tableLoc);
                // The second factor uses cs_def over the critical limit with ponding. A failure
                // here is labelled UNSATISFACTORY, while the first check only asks the reader to
                // consider ponding.
                unityFactor = new LorvaraCMFUnityFactorOutput("uf_cs_def",
                analysisOutput.cs_def / analysisOutput.lLoad_cdLPcrit,
                LorvaraCMFUnityFactorType.DeckDefDuringConst);
                passed = unityFactor.Passed;
                string comparison = passed ? " ≤ " : ">";
                tableLoc.AddRow(string.Format("Max self weight deflection = {0} mm {1} {2} mm (UF={3})"
                                , LorvaraReportHelper.FM(analysisOutput.cs_def), comparison, LorvaraReportHelper.FM(analysisOutput.lLoad_cdLPcrit),
                                CMFShared.LorvaraCMFSharedFun.UFFrmt(unityFactor.Value)),
                                passed ? "SATISFACTORY" : "UNSATISFACTORY");
            }
        }

        /// <summary>
        /// Prefix put in front of every formula row and result row in the combined effects tables.
        /// </summary>
        private static string eq = "= ";
        /// <summary>
        /// Returns the FM text of the value, a single space and then the unit, for example the FM
        /// text of 2.5 followed by " m".
        /// </summary>
        private static string Frm(double value, string unit) { return string.Format("{0} {1}", LorvaraReportHelper.FM(value), unit); }
        /// <summary>
        /// Returns the FM text on its own with no unit. It is used where a unit would be wrong,
        /// such as the middle of a sum or a position inside a sentence.
        /// </summary>
        private static string Frm(double value) { return string.Format("{0}", LorvaraReportHelper.FM(value)); }
    }
}
