/*
 * Writes the overall-summary section for an analysed model. It begins with a heading that states
 * whether the section is adequate, adds one row per limit-state check from each stage's maximum
 * unity factor, and, for Eurocode, adds a warning about concentrated loads. AddRow turns each
 * unity-factor output into either a result row or an N/A row, and Passed chooses the wording of
 * the result.
 */
namespace CMFReportGenerator.Builders
{
    using CMFAnalysisOutput;
    using CMFDataModel;
    using CMFReportGenerator.Core;
    using CMFReportGenerator.Tables;
    using CMFShared;
    using CMFShared.DataStructure;
    using System.Collections.Generic;

    internal class OverallSummary
    {
        public static void Build(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model)
        {
            if (model.IsAnalysed() == false)
                return;

            reportGenerator.AddEmptyLine();

            LorvaraCMFGDAOutput analysisOutput = LorvaraReportHelper.GetAnalysisOutput(model);


            // Heading
            reportGenerator.AddHeader1("2. Overall Summary [" + (analysisOutput.Passed ? "SECTION ADEQUATE" : "SECTION INADEQUATE") + "]");

            var sumTable = new LorvaraCMFCommonTable();
            sumTable.ColWidths = new double[] { 1, 1.50, 1.50, 1.50 };
            // The three ULS rows share one group label, shown only on the first of them; the SLS
            // row has no stage name.
            AddRow(sumTable, "ULS Checks", "Construction Stage", analysisOutput.ConstructionStage.MaxUnityFactor);
            AddRow(sumTable, "", "Normal Stage", analysisOutput.NormalStage.MaxUnityFactor);
            AddRow(sumTable, "", "Fire Limit State", analysisOutput.FireStage.MaxUnityFactor);
            AddRow(sumTable, "SLS Checks", "", analysisOutput.ServiceabilityStage.MaxUnityFactor);
            reportGenerator.AddCommonTable(sumTable);

            if (model.DesignCode == LorvaraCMFDesignCode.Eurocode)
                CheckHighConcentratedLoad(reportGenerator, model);
        }

        private static void CheckHighConcentratedLoad(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model)
        {
            // The output is fetched again here rather than passed in from Build.
            var analysisOutput = LorvaraReportHelper.GetAnalysisOutput(model);

            // A non-zero transverse reinforcement area triggers the warning, and that same area is
            // printed as the recommended minimum.
            if (analysisOutput.bar_Area_transv_reinf_concentr_load != 0)
            {
                reportGenerator.AddHeader2("WARNING: High Concentrated Loads");
                reportGenerator.AddText("The requirements of EN1994-1-1 clause 9.4.3 (5) are exceeded.");
                reportGenerator.AddText(string.Format("Recommended minimum transverse reinforcement is {0} mm².", LorvaraReportHelper.FM(analysisOutput.bar_Area_transv_reinf_concentr_load)));
            }
        }

        private static List<int> GetLoadIndexesAsOnReport(float[] flags, bool dead)
        {
            List<int> idx = new List<int>();
            if (flags == null)
                return idx;

            int fromIdx = 0;
            if (dead == false)
                fromIdx = 1;

            for (int i = fromIdx; i <= flags.Length - 1; i = i + 2)
            {
                if (flags[i] == -1)
                    idx.Add(i + 1);
            }

            return idx;
        }

        /// <summary>
        /// is servStage - IsServiceabilityStage
        /// </summary>
        private static string Passed(bool isPassed, bool servStage)
        {
            // Serviceability checks read SATISFACTORY or UNSATISFACTORY, and all other checks read
            // PASS or FAIL; for example, isPassed false with servStage false gives FAIL.
            if (servStage == true)
            {
                if (isPassed == true)
                    return "SATISFACTORY";
                else
                    return "UNSATISFACTORY";
            }
            else
            {
                if (isPassed == true)
                    return "PASS";
                else
                    return "FAIL";
            }
        }

        private static void AddRow(LorvaraCMFCommonTable tbl, string checkGroup, string stageName, LorvaraCMFUnityFactorOutput UF)
        {
            // An inapplicable check gets a three-cell row ending in N/A. An applicable one adds
            // the pass wording and the unity factor as formatted by UFFrmt.
            if (UF.IsApplicable)
            {
                tbl.AddRow(checkGroup, stageName, Passed(UF.Passed, UF.IsServCheck), "Max Unity Factor = " + LorvaraCMFSharedFun.UFFrmt(UF.Value));
            }
            else
            {
                tbl.AddRow(checkGroup, stageName, "N/A");
            }
        }
    }
}
