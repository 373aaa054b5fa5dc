/*
 * Checks, with xUnit, four things: when a unity factor passes, which factor types count as
 * serviceability checks, how a design stage picks its governing factor, and the extremes of a
 * graph's paired points. Each test builds the output objects directly and asserts on their
 * properties.
 */
using System;
using CMFAnalysisOutput;
using Xunit;

namespace CMF.Tests
{
    public class CMFAnalysisOutputTests
    {
        [Fact]
        public void UnityFactorPassesOnTheRoundedValue()
        {
            // Under the default limit, 1.004 is expected to pass and 1.006 to fail, so the verdict
            // turns at the third decimal. Raising Limit to 1.2 lets 1.006 pass again.
            var uf = new LorvaraCMFUnityFactorOutput("Bending", 1.004, LorvaraCMFUnityFactorType.DeckBending);
            Assert.True(uf.IsApplicable);
            Assert.True(uf.Passed);
            uf.Value = 1.006;
            Assert.False(uf.Passed);
            uf.Limit = 1.2;
            Assert.True(uf.Passed);
        }

        [Fact]
        public void ServiceabilityChecksAreTheDeflectionFrequencyAndInteractionTypes()
        {
            // Interaction at an internal span and natural frequency are expected to be
            // serviceability checks; fire is not.
            Assert.True(new LorvaraCMFUnityFactorOutput("a", 0, LorvaraCMFUnityFactorType.InteractionAtInternalSpan).IsServCheck);
            Assert.True(new LorvaraCMFUnityFactorOutput("b", 0, LorvaraCMFUnityFactorType.NaturalFrequency).IsServCheck);
            Assert.False(new LorvaraCMFUnityFactorOutput("c", 0, LorvaraCMFUnityFactorType.Fire).IsServCheck);
        }

        [Fact]
        public void DesignStageTakesTheWorstApplicableFactor()
        {
            var stage = new LorvaraCMFDesignStageOutput();
            // An empty stage is expected to report a placeholder factor named UnDefined and to
            // pass.
            Assert.Equal("UnDefined", stage.MaxUnityFactor.Name);
            Assert.True(stage.Passed);

            stage.UnityFactors.Add(new LorvaraCMFUnityFactorOutput("first", 0.8, LorvaraCMFUnityFactorType.DeckBending));
            // The false argument marks this factor as not applicable, so its 5 must not become the
            // maximum. The tie at 0.8 that follows is expected to keep the earlier factor.
            stage.UnityFactors.Add(new LorvaraCMFUnityFactorOutput("ignored", 5, LorvaraCMFUnityFactorType.Fire, false));
            stage.UnityFactors.Add(new LorvaraCMFUnityFactorOutput("tie", 0.8, LorvaraCMFUnityFactorType.SlabBending));
            Assert.Equal("first", stage.MaxUnityFactor.Name);
            Assert.True(stage.Passed);

            stage.UnityFactors.Add(new LorvaraCMFUnityFactorOutput("worst", 1.2, LorvaraCMFUnityFactorType.SlabShearBond));
            Assert.Equal("worst", stage.MaxUnityFactor.Name);
            Assert.False(stage.Passed);
        }

        [Fact]
        public void GraphOutputPairsItsPoints()
        {
            var graph = new LorvaraCMFGraphOutput();
            // With no points, MaxY is expected to throw rather than return a default.
            Assert.Throws<InvalidOperationException>(() => graph.MaxY);
            graph.Add(0f, -2f);
            graph.Add(3f, 5f);
            Assert.Equal(5, graph.MaxY);
            Assert.Equal(-2, graph.MinY);
            Assert.Equal(3, graph.MaxX);
            Assert.Equal(0, graph.MinX);
        }
    }
}
