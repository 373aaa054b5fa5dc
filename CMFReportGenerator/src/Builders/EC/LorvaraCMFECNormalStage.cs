/*
 * Writes the Normal Stage chapter of the report for an analysed composite slab model. Build checks
 * the model and the report options, then adds a page break and a heading. It then calls seven
 * section writers in a fixed order, so span, actions, shear, bending, fire, deflection and dynamic
 * checks appear in that sequence. Each writer fetches the model's analysis output through
 * LorvaraReportHelper, adds a second-level heading, registers a table with the generator and fills
 * it with labels, formatted values and formula text. Most values are read directly from the
 * analysis output, while a few, such as the fire span, fire unity factor, deflection limits and
 * frequency, are computed here for display.
 */
using System;
using CMFAnalysisOutput;
using CMFDataModel;
using CMFReportGenerator.Core;
using CMFReportGenerator.Tables;

namespace CMFReportGenerator.Builders.EC {
    /// <summary>
    /// Stateless builder whose only shared state is the eq prefix used on result rows.
    /// </summary>
    internal class LorvaraCMFECNormalStage {
        static string eq = "= ";

        public static void Build(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model) {
			// If the model is not analysed, has permanent shuttering set to Yes, or either report
			// option is off, the method returns before the page break, so the chapter leaves no
			// trace in the report.
			if (!model.IsAnalysed() || model.ProfileData.PermanentShuttering == CMFShared.DataStructure.LorvaraCMFPermanentShuttering.Yes ||
                !LorvaraReportHelper.Options.PrintingFullOutput || !LorvaraReportHelper.Options.PrintingNormalStage) {
				return;
			}
			// The break goes before the chapter heading so that the numbered heading starts the
			// new page.
			reportGenerator.AddPageBreak(BreakLocation.Start, false);
			reportGenerator.AddHeader1("9.Normal Stage");

			PrntSpanData(reportGenerator, model);
			PrntLoadingsData(reportGenerator, model);
			PrntShearResistanceCheck(reportGenerator, model);
			PrntBendingResistanceCheck(reportGenerator, model);
			PrntFireResistanceCheck(reportGenerator, model);
			PrntDeflectionCheck(reportGenerator, model);
			DynamicSensitivityCheck(reportGenerator, model);
		}

		static void PrntSpanData(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model) {
			var output = LorvaraReportHelper.GetAnalysisOutput(model);
			reportGenerator.AddHeader2("• Effective Composite Span");
			var table = new LorvaraCMFCommonTable();
			// The table is registered with the generator before any rows are added, and the rows
			// below are appended to that same instance.
			table.ColWidths = new double[] { 3, 3, 0, 0 };
			reportGenerator.AddCommonTable(table);
			table.AddRow("Effective span Le, is the smaller of", "");
			table.AddRow("1) c/c of supports", Frm(output.span, "m"));
            table.AddRow("2) clear span + slab overall depth - depth to centroid (yp)",
				string.Concat(Frm(output.deck_clearSpan), "  +  " , Frm(output.slab_h), "/ 1000   -  " , Frm(output.deck_yp), "/ 1000 "));
            // Worked example: a clear span of 3.0 m, slab_h of 130 mm and yp of 30 mm give 3.0 +
            // 0.13 - 0.03 = 3.10 m. slab_h and yp are in mm and are divided by 1000 to match the
            // span in metres.
            table.AddRow("", Frm(output.deck_clearSpan + output.slab_h / 1000 - output.deck_yp / 1000, "m"));
            // The governing span is read from slab_Leff in the output and is not chosen here from
            // the two candidates shown above.
            table.AddRow("Therefore Le", "= " + Frm(output.slab_Leff, "m"));
        }

		static void PrntLoadingsData(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model) {
			var output = LorvaraReportHelper.GetAnalysisOutput(model);
			reportGenerator.AddHeader2("• Actions (Unfactored)");
			var table = new LorvaraCMFCommonTable();
			table.ColWidths = new double[] { 3, 1.5, 1.5 };
			reportGenerator.AddCommonTable(table);
			table.AddRow("Permanent (Profile, Concrete, Reinforcement)",
				Frm(output.lLoad_dld + output.lLoad_dlcD + output.lLoad_reinft, "kN/m²"));
			table.AddRow("Variable (Imposed, Partition)", Frm(output.lLoad_ilo + output.lLoad_ilp));
            table.AddRow("Superimposed Permanent (Ceiling, Services, Screed, Finishes)",
				Frm(output.lLoad_scs + output.lLoad_sfi + output.lLoad_ssd, "kN/m²"));
			// The total adds all eight load components, including the two variable ones that are
			// listed separately above.
			table.AddRow("Total", 
				Frm(output.lLoad_ilo + output.lLoad_ilp + output.lLoad_dld + output.lLoad_dlcD + output.lLoad_reinft +
					output.lLoad_scs + output.lLoad_sfi + output.lLoad_ssd, "kN/m²"));

			reportGenerator.AddHeader2("• Combination of Actions");
			reportGenerator.AddText("Note: The load combination for the ULS verification is the least favourable of the following," +
					" as defined in EN 1990 § 6.4.3.2 (6.10a) and (6.10b).");
			reportGenerator.AddText("Note: The load combinations for the SLS verification are the characteristic load" +
					" combination as defined in EN 1990 § 6.5.3.");
		}

		static void PrntShearResistanceCheck(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model) {
            var output = LorvaraReportHelper.GetAnalysisOutput(model);

            reportGenerator.AddHeader2("• Shear Resistance Check");

			// The shear bond block is printed only when deck_LongShearMeth equals 1; for any other
			// value, the report goes straight to vertical shear.
			if (output.deck_LongShearMeth == 1) {
                reportGenerator.AddHeader2("Shear Bond (BS EN 1994-1-1 Clause 9.7.3)");

                var table = LorvaraReportHelper.AddThreeColTable(reportGenerator);
                table.AddRow("Shear span", Frm(output.ns_Lv, "m"));
                table.AddRow("Applied bond shear ", Frm(output.ns_Vas, "kN/m"));
                // A NaN bond resistance means the formula rows are skipped, and a plain text line
                // is written outside the table instead.
                if (!double.IsNaN(output.ns_VS)) {
                    // Placeholders 0 to 5 take dp, the partial factor, Mr, ap, the shear span Lv
                    // and Kr, each formatted through FM.
                    var formula = string.Format("(1000*{0}/{1})*[{2}*{3}/(1000*[{4}*1000])+{5}]/1000",
                        LorvaraReportHelper.FM(output.VertShear_dp), LorvaraReportHelper.FM(output.Europsf_gamma_VS),
                        LorvaraReportHelper.FM(output.deck_Mr), LorvaraReportHelper.FM(output.deck_ap), LorvaraReportHelper.FM(output.ns_Lv),
                        LorvaraReportHelper.FM(output.deck_Kr));
                    table.AddRow("Bond resistance", eq + formula);
                    table.AddRow("", eq + Frm(output.ns_VS, "kN/m"));
                }
                else {
                    reportGenerator.AddText("Bond resistance = N/A");
                }

                // The unity factor row is tied to the NaN test on SlabShearBondUF, not to the
                // resistance test above, so the two checks can show N/A independently.
                if (!double.IsNaN(output.SlabShearBondUF.Value)) {
                    table.AddRow("UNITY FACTOR", eq + string.Format("{0}/{1}", LorvaraReportHelper.FM(output.ns_Vas), LorvaraReportHelper.FM(output.ns_VS)));
                    table.AddRow("", eq + LorvaraReportHelper.UFLimitFormat(output.SlabShearBondUF), LorvaraReportHelper.Passed(output.SlabShearBondUF));
                }
                else {
                    table.AddRow("UNITY FACTOR", "N/A");
                }
            }

			reportGenerator.AddHeader2("Vertical Shear (BS EN 1992-1-1 Clause 6.2.2)");
			var verticalShearTable = LorvaraReportHelper.AddThreeColTable(reportGenerator);
			verticalShearTable.AddRow("Maximum applied shear", Frm(output.ns_Va, "kN/m"));

			// Both candidate expressions are shown only as text with their inputs substituted, and
			// the governing value printed below is ns_Vr from the output.
			string f1 = string.Format("1. ({0} * {1} * {2}) / 1000 + {3}",
				LorvaraReportHelper.FM(output.VertShear_nu_min), LorvaraReportHelper.FM(output.VertShear_bw), LorvaraReportHelper.FM(output.VertShear_dp),
				LorvaraReportHelper.FM(output.deck_Pw));

			string f2 = string.Format("2. ({0} * {1} * (100 * {2} * {3})^(1/3) * {4} * {5}) / 1000 + {6}",
				LorvaraReportHelper.FM(output.VertShear_C_Rdc), LorvaraReportHelper.FM(output.VertShear_k), LorvaraReportHelper.FM(output.VertShear_rho_l),
				LorvaraReportHelper.FM(output.slab_fck), LorvaraReportHelper.FM(output.VertShear_bw), LorvaraReportHelper.FM(output.VertShear_dp),
				LorvaraReportHelper.FM(output.deck_Pw));

			verticalShearTable.AddRow("Vertical shear resistance is the greater of:");
			verticalShearTable.AddRow("", f1);
			verticalShearTable.AddRow("", f2);
			verticalShearTable.AddRow("" , eq + Frm(output.ns_Vr, "kN/m"));
			verticalShearTable.AddRow("UNITY FACTOR", eq + string.Format("{0}/{1}", LorvaraReportHelper.FM(output.ns_Va), LorvaraReportHelper.FM(output.ns_Vr)));
			verticalShearTable.AddRow("", eq + LorvaraReportHelper.UFLimitFormat(output.SlabVerticalShearUF), LorvaraReportHelper.Passed(output.SlabVerticalShearUF));

			reportGenerator.AddHeader2("Punching Shear (BS EN 1994-1-1 Clause 9.7.6)");
			// A punching unity factor of exactly zero is taken to mean there are no concentrated
			// loads, so only the note is written and the method ends without a table.
			if (output.SlabShearPunchUF.Value == 0) {
				reportGenerator.AddText("N/A - no concentrated loads have been applied");
				return;
			}
			var punchingTable = LorvaraReportHelper.AddThreeColTable(reportGenerator);
			punchingTable.AddRow("Critical load for punching shear", output.punch_failLoad);
			punchingTable.AddRow("At the critical concentrated load: ");
			punchingTable.AddRow("Area of perimeter of concentrated load ", Frm(output.punch_ShearA_conc, "mm²"));
			punchingTable.AddRow("Area of control perimeter ", Frm(output.punch_ShearA_control, "mm²"));
			// The resistance shown is the smaller, governing one of nu_Rdmax and nu_Rdc.
			punchingTable.AddRow("Punching shear resistance ", Frm(Math.Min(output.punch_nu_Rdmax, output.punch_nu_Rdc), "N/mm²"));
			punchingTable.AddRow("Punching load ", Frm(output.punch_punchVMax, "kN"));
			punchingTable.AddRow("Applied punching shear resistance ", Frm(output.punch_punchVdes, "kN"));
            punchingTable.AddRow("UNITY FACTOR", eq + LorvaraReportHelper.UFLimitFormat(output.SlabShearPunchUF), LorvaraReportHelper.Passed(output.SlabShearPunchUF));
        }

		static void PrntBendingResistanceCheck(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model) {
			var output = LorvaraReportHelper.GetAnalysisOutput(model);
            reportGenerator.AddHeader2("• Bending Resistance Check (BS EN 1994-1-1 Clause 9.7.2)");
            var table = LorvaraReportHelper.AddThreeColTable(reportGenerator);
            // The trailing empty string fills the third column of the three-column table.
            table.AddRow("Applied bending moment", Frm(output.ns_Map, "kNm/m"), "");
			table.AddRow("Depth of concrete stress block", Frm(output.deck_dc, "mm"), "");
			table.AddRow("Lever arm ", Frm(output.deck_z, "mm"));
			table.AddRow("Compression in concrete ", Frm(output.deck_Fcon, "kN/m"));
			table.AddRow("Moment Resistance ", Frm(output.ns_MrP, "kNm/m"));
            table.AddRow("UNITY FACTOR", eq + string.Format("{0}/{1}", LorvaraReportHelper.FM(output.ns_Map), LorvaraReportHelper.FM(output.ns_MrP)));
            table.AddRow("", eq + LorvaraReportHelper.UFLimitFormat(output.SlabBendingUF), LorvaraReportHelper.Passed(output.SlabBendingUF));
        }

		static void PrntFireResistanceCheck(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model) {
			var output = LorvaraReportHelper.GetAnalysisOutput(model);
			reportGenerator.AddHeader2("• Fire Resistance Check");
			var table = LorvaraReportHelper.AddThreeColTable(reportGenerator);
			table.AddRow("Effective span in fire is the greater of", "");
			// supwidth is in mm, so it is divided by 1000 before it is subtracted from the span in
			// metres.
			table.AddRow("1) L - support width ", Frm(output.span - output.supwidth / 1000, "m"));
			table.AddRow("2) L -150 ", Frm(output.span - 0.15, "m"));
			// Worked example: a span of 4.0 m with a 100 mm support width gives 3.90 m and 3.85 m,
			// so 3.90 m is printed.
			table.AddRow("Therefore effective span in fire", Frm(Math.Max(output.span - output.supwidth / 1000, output.span - 0.15), "m"));
			table.AddRow("Fire total UDL", Frm(output.out_Fire_total_UDL, "kN/m²"));
			table.AddRow("Fire free moment", Frm(output.fire_Ma, "kNm/m"));
			// The sagging resistance gets its own row only when it differs from the total
			// resistance, and otherwise a single row is shown.
			if (output.fire_Mr != output.fire_Msag) {
				table.AddRow("Moment resistance", Frm(output.fire_Msag, "kNm/m"));
				table.AddRow("Total moment resistance ", Frm(output.fire_Mr, "kNm/m"));
			} else {
				table.AddRow("Total moment resistance", Frm(output.fire_Mr, "kNm/m"));
			}
			// Unlike the other checks, the fire unity factor is built here from Ma / Mr. For
			// example, 10 / 12.5 gives 0.8.
			var uf = new LorvaraCMFUnityFactorOutput("uf_fire", output.fire_Ma / output.fire_Mr);
			table.AddRow("UNITY FACTOR", LorvaraReportHelper.UFLimitFormat(uf), LorvaraReportHelper.Passed(uf));
		}

		static void PrntDeflectionCheck(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model) {
			var output = LorvaraReportHelper.GetAnalysisOutput(model);
			reportGenerator.AddHeader2("• Deflection Check");
			var table = new LorvaraCMFCommonTable();
			table.ColWidths = LorvaraReportHelper.GetWidths(3);
			// Column 2 holds the SATISFACTORY or UNSATISFACTORY status. It is right-aligned, and
			// the expression below colours it blue only for the exact text SATISFACTORY, and red
			// for anything else.
			table.TextAligns[2] = TextAlign.Right;
			table.ColorExpressions[2] = Expression.ReplaceSingleQuoteWithDoubleQuote("=Iif(Fields!Col2.Value = 'SATISFACTORY', 'Blue', 'Red')");
            reportGenerator.AddCommonTable(table);
			table.AddRow("Deflection Properties:");
			table.AddRow("Modular ratio", Frm(output.slab_alpha));
			table.AddRow("Uncracked section inertia", Frm(output.slab_Ixu, "mm4"));
			table.AddRow("Cracked section inertia ", Frm(output.slab_Ixc, "mm4"));

			table.AddRow("Deflection Checks:");
            table.AddRow("Variable action deflection", Frm(output.ns_def, "mm"));
			// The allowable value is the smaller of a span ratio and an absolute limit. For
			// example, Leff of 3.0 m with idL of 360 gives 3000 / 360 = 8.33 mm, which governs
			// when idLA is 20 mm.
			double allowable = Math.Min(output.slab_Leff * 1000 / output.lLoad_idL, output.lLoad_idLA);
			// The ratio of deflection to allowable is wrapped in a unity factor object so that its
			// Passed flag decides the status text.
			bool passed = new LorvaraCMFUnityFactorOutput("uf_def", output.ns_def / allowable).Passed;
			string status = passed ? "SATISFACTORY" : "UNSATISFACTORY";
			table.AddRow("Allowable deflection", Frm(allowable, "mm"), status);

			// The total deflection sums the variable action deflection with ns_defA and ns_defpr.
			double totalDef = output.ns_def + output.ns_defA + output.ns_defpr;
			table.AddRow("Total deflection ", Frm(totalDef, "mm"));
			// Worked example: Leff of 3.0 m with tdL of 250 gives 12 mm, which is smaller than a
			// tdLA of 20 mm, so 12 mm is used.
			allowable = Math.Min(output.lLoad_tdLA, 1000 * output.slab_Leff / output.lLoad_tdL);
			passed = new LorvaraCMFUnityFactorOutput("uf_def", totalDef / allowable).Passed;
			status = passed ? "SATISFACTORY" : "UNSATISFACTORY";
			table.AddRow("Allowable deflection ", Frm(allowable, "mm"), status);
		}

		static void DynamicSensitivityCheck(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model) {
			var output = LorvaraReportHelper.GetAnalysisOutput(model);
			reportGenerator.AddHeader2("• Dynamic Sensitivity Check");

			var table = LorvaraReportHelper.AddThreeColTable(reportGenerator);
			// Dividing by 10000 converts mm4 to cm4, since 1 cm4 equals 10^4 mm4.
			table.AddRow("Dynamic inertia (cracked section)", Frm(output.deck_Ix_dyn / 10000, "cm4"), "");
			table.AddRow("Maximum deflection", Frm(output.ns_defD, "mm"), "");
			// The frequency is 18 divided by the square root of the deflection in mm. For example,
			// a deflection of 9 mm gives 18 / 3 = 6 Hz.
			table.AddRow("Frequency", Frm(18 / Math.Sqrt(output.ns_defD), "Hz"), "");
            // The ratio shown is lLoad_NFL over the frequency just computed, while the unity
            // factor on the next row is read from NaturalFrequencyUF.
            table.AddRow("UNITY FACTOR", eq + string.Format("{0}/{1}", LorvaraReportHelper.FM(output.lLoad_NFL), LorvaraReportHelper.FM(18 / Math.Sqrt(output.ns_defD))));
            table.AddRow("", eq + LorvaraReportHelper.UFLimitFormat(output.NaturalFrequencyUF), LorvaraReportHelper.Passed(output.NaturalFrequencyUF));
        }

		/// <summary>
		/// Formats a value through FM and appends the unit after a single space.
		/// </summary>
		static string Frm(double value, string unit) { return string.Format("{0} {1}", LorvaraReportHelper.FM(value), unit); }
		static string Frm(double value) {return string.Format("{0}", LorvaraReportHelper.FM(value)); }
	}
}
