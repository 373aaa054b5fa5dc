/*
 * Writes the analysis-settings section of the report: a heading, then four sub-tables for fire
 * parameters, deflection limits, partial load factors and other settings, all read from
 * model.DesignSettings. The section sits inside a keep-together container that is opened before
 * the heading and closed by SetDefaultContainer at the end, so any early return added between the
 * two calls would leave that container open. The wording of the load-factor labels, and whether
 * the imposed-load category row appears, both depend on model.DesignCode.
 */
namespace CMFReportGenerator.Builders
{
    using CMFDataModel;
    using CMFReportGenerator.Core;
    using CMFReportGenerator.Tables;
    using CMFShared;
    using CMFShared.DataStructure;

    internal class Analysis
    {
        /// <summary>
        /// Unlike the Profile and Slab builders, this method has no IsAnalysed guard, so it prints
        /// these settings even for a model that has not been analysed.
        /// </summary>
        public static void Build(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model)
        {
            reportGenerator.AddEmptyLine();

            reportGenerator.StartKeepTogetherContainer();

            // Heading
            reportGenerator.AddHeader1(string.Format("7.Analysis"));

            // Fire Parameters
            reportGenerator.AddHeader2(string.Format("• Fire Parameters"));
            var fireTable = new LorvaraCMFCommonTable();
            reportGenerator.AddCommonTable(fireTable);
            // The fire period is printed as a bare number followed by " min"; for example, 60
            // gives "60 min".
            fireTable.AddRow("Design Method:", model.DesignSettings.FireDesignMethod.Label, "Fire Resistance Period:", string.Format("{0} min", model.DesignSettings.FireResistancePeriod));

            // Deflection Limits
            reportGenerator.AddHeader2(string.Format("• Deflection Limits"));
            var defTable = new LorvaraCMFCommonTable();
            reportGenerator.AddCommonTable(defTable);
            // Each deflection row reads "Span/<ratio> Or <absolute limit>"; for example, a ratio
            // of 180 and an absolute limit of 20 give "Span/180 Or 20". The two construction-stage
            // rows share one label, and the first of them uses the no-ponding settings.
            defTable.AddRow("Construction Stage:", string.Format("Span/{0}", model.DesignSettings.Def_ConstructionStageNoPondingLimit) + " Or " + model.DesignSettings.Def_ConstructionStageNoPondingAbsoluteLimit.ToString(), "", "");
            defTable.AddRow("", string.Format("Span/{0}", model.DesignSettings.Def_ConstructionStageLimit) + " Or " + model.DesignSettings.Def_ConstructionStageAbsoluteLimit.ToString(), "", "");
            defTable.AddRow("Imposed Loads:", string.Format("Span/{0}", model.DesignSettings.Def_ImposedLimit) + " Or " + model.DesignSettings.Def_ImposedAbsoluteLimit.ToString(), "", "");
            defTable.AddRow("Total Loads:", string.Format("Span/{0}", model.DesignSettings.Def_TotalLimit) + " Or " + model.DesignSettings.Def_TotalAbsoluteLimit.ToString(), "", "");

            // Partial Load Factors
            reportGenerator.AddHeader2(string.Format("• Partial Load Factors"));
            var parFactTable = new LorvaraCMFCommonTable();
            reportGenerator.AddCommonTable(parFactTable);

            // BS5950 gets the Imposed/Dead/Superimposed dead wording; every other design code gets
            // the Variable/Permanent terms.
            string psfV = string.Format("{0}", model.DesignCode == LorvaraCMFDesignCode.BS5950 ? "Imposed" : "Variable");
            string psfD = string.Format("{0}", model.DesignCode == LorvaraCMFDesignCode.BS5950 ? "Dead" : "Permanent");
            string psfS = string.Format("{0}", model.DesignCode == LorvaraCMFDesignCode.BS5950 ? "Superimposed dead" : "Superimposed permanent");
            
            parFactTable.AddRow(psfD, model.DesignSettings.Psf_Dead.ToString(), psfV, model.DesignSettings.Psf_Live.ToString());
            // The superimposed and fire factors each print "N/A" unless their own factor applies.
            parFactTable.AddRow(psfS, model.IsSuperDeadParFactorApplicable() ? model.DesignSettings.Psf_SDead.ToString() : "N/A", "Fire:", model.IsFireParFactorApplicable() ? model.DesignSettings.Psf_Fire.ToString() : "N/A");

            // Other
            reportGenerator.AddHeader2(string.Format("• Other"));
            var othTable = new LorvaraCMFCommonTable();
            // Two explicit widths give this table two columns, matching the two-cell rows added
            // below.
            othTable.ColWidths = new double[] { 2.25, 2.25 };
            reportGenerator.AddCommonTable(othTable);
            othTable.AddRow("Longitudinal Shear Method", model.DesignSettings.ShearDesignMethod.Label);
            othTable.AddRow("Natural frequency limit", string.Format("{0} Hz", model.DesignSettings.NaturalFrqLimit));
            // The imposed-load category and its Psi_0 and Psi_1 combination values are shown only
            // for Eurocode models.
            if (model.DesignCode == LorvaraCMFDesignCode.Eurocode)
                othTable.AddRow("Imposed Load Category", model.DesignSettings.BuildingCategory.Label + string.Format(" [Psi_0={0}, Psi_1={1}]", model.DesignSettings.BuildingCategory.Europsf_psi0, model.DesignSettings.BuildingCategory.Europsf_psi1));

            reportGenerator.SetDefaultContainer();
        }
    }
}
