/*
 * Checks, with xUnit, the rules of the CMF model data. These cover the minimum construction load
 * for each design code and span, which inputs apply under given settings, when additional loads
 * count as applied, how load property changes reach attached handlers, and a project's pass and
 * fail counts. A shared helper builds a model with a given code and spans on one fixed profile, so
 * each test sets only what it checks.
 */
using System.Collections.Generic;
using System.ComponentModel;
using CMFDataModel;
using CMFShared.DataStructure;
using Xunit;

namespace CMF.Tests
{
    public class CMFDataModelTests
    {
        /// <summary>
        /// The common base is profile Deck60, grade 350, without permanent shuttering. Span 2 is
        /// set even for single spans, so tests can show whether it is used.
        /// </summary>
        private static LorvaraCMFModelData Model(LorvaraCMFDesignCode code, LorvaraCMFSpanType spanType, double span1, double span2)
        {
            var model = new LorvaraCMFModelData() { DesignCode = code };
            model.SpanData.SpanType = spanType;
            model.SpanData.SpanLength1 = span1;
            model.SpanData.SpanLength2 = span2;
            model.ProfileData.Name = "Deck60";
            model.ProfileData.Grade = "350";
            model.ProfileData.PermanentShuttering = LorvaraCMFPermanentShuttering.No;
            return model;
        }

        [Fact]
        public void MinimumConstructionLoadFollowsTheLongestBS5950Span()
        {
            // Under BS5950 the expected load falls as the longest span grows: 2.5 gives 1.8, 2.75
            // gives 1.64 and 4.0 gives 1.5. Eurocode at 1.0 expects 1.5. The values are compared
            // exactly, with no tolerance.
            Assert.Equal(1.8, Model(LorvaraCMFDesignCode.BS5950, LorvaraCMFSpanType.DOUBLESPAN, 2.0, 2.5).GetMinConstLoad());
            Assert.Equal(1.5, Model(LorvaraCMFDesignCode.BS5950, LorvaraCMFSpanType.SINGLESPAN, 4.0, 1.0).GetMinConstLoad());
            Assert.Equal(1.64, Model(LorvaraCMFDesignCode.BS5950, LorvaraCMFSpanType.SINGLESPAN, 2.75, 0).GetMinConstLoad());
            Assert.Equal(1.5, Model(LorvaraCMFDesignCode.Eurocode, LorvaraCMFSpanType.SINGLESPAN, 1.0, 0).GetMinConstLoad());
        }

        [Fact]
        public void ApplicabilityOfModelInputs()
        {
            var model = Model(LorvaraCMFDesignCode.Eurocode, LorvaraCMFSpanType.DOUBLESPAN, 3, 3.5);
            Assert.False(model.IsDeckProppingNumberApplicable());
            Assert.True(model.IsSpan2Applicable());
            Assert.False(model.IsSingleSlabSpanApplicable());
            Assert.True(model.IsSlabContinuityApplicable());
            // A depth of 60 is expected for the profile named Deck60.
            Assert.Equal(60, model.GetProfileDepth());

            model.ReinforcementData.ReinforcementType = LorvaraCMFReinforcementType.Fibre;
            Assert.True(model.IsFibreSelected());
            model.ReinforcementData.FibreType = LorvaraCMFFibreType.PleaseSelect;
            Assert.False(model.IsFibreTypeSelected());
            // The fibre type is still PleaseSelect, yet switching to BS5950 is expected to make it
            // count as selected and make the dosage apply, unlike under Eurocode.
            model.DesignCode = LorvaraCMFDesignCode.BS5950;
            Assert.True(model.IsFibreSelected());
            Assert.True(model.IsFibreTypeSelected());
            Assert.True(model.IsFibreDosageApplicable());

            // Permanent shuttering is expected to turn off the loading inputs.
            model.ProfileData.PermanentShuttering = LorvaraCMFPermanentShuttering.Yes;
            Assert.False(model.IsLoadingDataApplicable());
            // A stud diameter of None is expected to make studs not apply, while a 12 bar makes
            // bars apply.
            model.StudData.Diameter = LorvaraCMFStudDiameter.None;
            model.BarData.Diameter = LorvaraCMFBarDiameter._12;
            Assert.False(model.IsStudApplicable());
            Assert.True(model.IsBarApplicable());
        }

        [Fact]
        public void AppliedAdditionalLoadsNeedTheSwitchAndANonZeroComponent()
        {
            var model = Model(LorvaraCMFDesignCode.BS5950, LorvaraCMFSpanType.SINGLESPAN, 3, 0);
            var load = new LorvaraCMFPointLoad() { Width = 2 };
            model.AdditionalPointLoads.Add(load);
            // With the switch on, a load with only a width still does not count. A non-zero live
            // component is needed, and turning the switch off hides the load again.
            model.ApplyAddLoading = true;
            Assert.False(model.HasAppliedAddLoads());
            load.LiveComponent = 1.5;
            Assert.True(model.HasAppliedAddLoads());
            model.ApplyAddLoading = false;
            Assert.False(model.HasAppliedAddLoads());
        }

        [Fact]
        public void LoadChangesReachAttachedHandlersUntilDeAttach()
        {
            var model = new LorvaraCMFModelData();
            var before = new LorvaraCMFParallelLoad();
            model.AdditionalParallelLoads.Add(before);
            var heard = new List<string>();
            PropertyChangedEventHandler handler = (s, e) => heard.Add(e.PropertyName);
            model.Attach(handler);
            // The handler is attached twice, yet the expected lists hold each change only once.
            model.Attach(handler);

            var after = new LorvaraCMFPerpendicularLoad();
            // A load added after Attach is expected to be heard too.
            model.AdditionalPerpendicularLoads.Add(after);
            before.EndDistance = 2;
            after.Location = 1;
            Assert.Equal(new[] { "EndDistance", "Location" }, heard);

            // From here the removed load's Width, the replaced load's EndDistance and any change
            // after DeAttach must go unheard. Only the replacing load's Width is added to the
            // list.
            model.AdditionalPerpendicularLoads.Remove(after);
            after.Width = 3;
            var replacing = new LorvaraCMFParallelLoad();
            model.AdditionalParallelLoads[0] = replacing;
            before.EndDistance = 4;
            replacing.Width = 5;
            model.DeAttach(handler);
            replacing.Name = "P1";
            Assert.Equal(new[] { "EndDistance", "Location", "Width" }, heard);
            // The perpendicular load is expected to be numbered one above the parallel load
            // created just before it, across the two load lists.
            Assert.Equal(before.Number + 1, after.Number);
        }

        [Fact]
        public void ModelDataAndProjectCounts()
        {
            var model = new LorvaraCMFModelData();
            var heard = new List<string>();
            model.PropertyChanged += (s, e) => heard.Add(e.PropertyName);
            model.AnalysisStatus = LorvaraCMFAnalysisStatus.PASS;
            model.Report = true;
            Assert.Equal(new[] { "AnalysisStatus", "Report" }, heard);
            // Even with a PASS status and a report requested, the model is not expected to count
            // as analysed.
            Assert.False(model.IsAnalysed());
            // These are the default Eurocode partial factors expected on a new model.
            Assert.Equal(1.5, model.DesignSettings.Europsf_gamma_C);
            Assert.Equal(0.85, model.DesignSettings.Europsf_xi);

            var project = new LorvaraCMFProject();
            project.Models.Add(model);
            project.Models.Add(new LorvaraCMFModelData() { AnalysisStatus = LorvaraCMFAnalysisStatus.FAIL });
            project.Models.Add(new LorvaraCMFModelData());
            // The third model keeps its default status, which counts as neither passed nor failed,
            // so each count is 1.
            Assert.Equal(1, project.PassedModels);
            Assert.Equal(1, project.FailedModels);
        }
    }
}
