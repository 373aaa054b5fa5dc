/*
 * Pins the outputs of the static routines in PRISAVIAHelperCodelessFuncs for fixed inputs. The
 * routines cover construction- and normal-stage effective lengths, moment redistribution, mesh
 * selection, cover checks, reinforcement mass, section geometry, resistance copying and array
 * extremes. Most of them read or write the static modGLB state. So each test assigns the globals
 * it depends on just before the call, then checks the ref outputs or the changed globals. Values
 * set in one step carry into the next step of the same test.
 */
using PRISAVIA;
using Xunit;

namespace CMF.Tests
{
    public class PRISAVIATests
    {
        [Fact]
        public void ConstructionStageEffectiveLengthSplitsTheSpanAtProps()
        {
            // The deck type is a global, not an argument, so it must be set before calcCSLeff; the
            // two calls below use different deck types.
            modGLB.typeofdeck = modGLB.typeofdeck_index.Shallow_Deck;
            // The same ref variables serve both calls, and the second call's assertions show all
            // three are overwritten.
            double nospans = 0, clearspan = 0, leff = 0;
            // With a shallow deck and these inputs the call gives four spans, a clear span of 2.9
            // and an effective length of 2.96, compared to nine decimals.
            PRISAVIAHelperCodelessFuncs.calcCSLeff(2, 0, 60, 6, 1, 100, 100, ref nospans, ref clearspan, ref leff);
            Assert.Equal(2.9, clearspan, 9);
            Assert.Equal(2.96, leff, 9);
            Assert.Equal(4, nospans);

            modGLB.typeofdeck = modGLB.typeofdeck_index.Deep_Deck;
            // With a deep deck and different arguments the result is one span, clear 5.9 and
            // effective 6.
            PRISAVIAHelperCodelessFuncs.calcCSLeff(1, 200, 60, 6, 0, 100, 0, ref nospans, ref clearspan, ref leff);
            Assert.Equal(5.9, clearspan, 9);
            Assert.Equal(6, leff, 9);
            Assert.Equal(1, nospans);
        }

        [Fact]
        public void NormalStageEffectiveLengthUsesItsSupportWidth()
        {
            // The global support width is fixed at 200 for both calls below.
            modGLB.SupWidth = 200;
            float leff = 0, clear = 0;
            // Shallow deck: clear length 3.7 and effective length 3.82, compared to five decimals.
            PRISAVIAHelperCodelessFuncs.calcNSLeff(4f, 300f, modGLB.typeofdeck_index.Shallow_Deck, 0f, 150f, 30f, ref leff, ref clear);
            Assert.Equal(3.7f, clear, 5);
            Assert.Equal(3.82f, leff, 5);
            // A deep deck with a nonzero fourth argument gives an effective length of exactly 4,
            // equal to the first argument; clear is not checked here.
            PRISAVIAHelperCodelessFuncs.calcNSLeff(4f, 100f, modGLB.typeofdeck_index.Deep_Deck, 300f, 150f, 30f, ref leff, ref clear);
            Assert.Equal(4f, leff, 5);
        }

        [Fact]
        public void MomentIsRedistributedOnlyWithoutProps()
        {
            float mw = 0, vw = 0, pd = 0, lhs = 0, sup = 0;
            // With a first argument of 0 the routine redistributes: pd becomes 20, mw 16, vw 28,
            // lhs 9 and sup 14.
            PRISAVIAHelperCodelessFuncs.RedistributeBM(0, 20f, 4f, 12f, 10f, 20f, 30f, 8f, 15f, ref mw, ref vw, ref pd, ref lhs, ref sup);
            Assert.Equal(20f, pd, 4);
            Assert.Equal(16f, mw, 4);
            Assert.Equal(28f, vw, 4);
            Assert.Equal(9f, lhs, 4);
            Assert.Equal(14f, sup, 4);

            // With a first argument of 1, pd is 0, and mw and vw equal the sixth and seventh
            // arguments, 20 and 30; lhs and sup are not rechecked.
            PRISAVIAHelperCodelessFuncs.RedistributeBM(1, 20f, 4f, 12f, 10f, 20f, 30f, 8f, 15f, ref mw, ref vw, ref pd, ref lhs, ref sup);
            Assert.Equal(0f, pd);
            Assert.Equal(20f, mw);
            Assert.Equal(30f, vw);
        }

        [Fact]
        public void MeshSelectionAndLayers()
        {
            // SelectMesh reads the layer count from modGLB.Mesh.layer and writes the chosen mesh's
            // type, area A and diameter back into modGLB.Mesh.
            modGLB.Mesh.layer = 1;
            Assert.Equal("A252", PRISAVIAHelperCodelessFuncs.SelectMesh(200f));
            Assert.Equal(252f, modGLB.Mesh.A);
            Assert.Equal(8f, modGLB.Mesh.dia);

            // With two layers the name gets a 2x prefix and the stored area doubles: 2 × 393 =
            // 786.
            modGLB.Mesh.layer = 2;
            Assert.Equal("2xA393", PRISAVIAHelperCodelessFuncs.SelectMesh(300f));
            Assert.Equal("2xA393", modGLB.Mesh.type);
            Assert.Equal(786f, modGLB.Mesh.A);

            // A demand of 800 with two layers still set finds no mesh, so a message string comes
            // back instead of a mesh name.
            Assert.Equal("Not possible to provide adequate mesh reinforcement", PRISAVIAHelperCodelessFuncs.SelectMesh(800f));
        }

        [Fact]
        public void CoverCheckFailsBelowTheMeshMinimum()
        {
            bool fail = false;
            modGLB.Mesh.type = "2xA252";
            modGLB.Mesh.cover = 20f;
            // chkCoverSMD reads type and cover from modGLB.Mesh and reports through both the ref
            // flag and Mesh.msgDisplay.
            PRISAVIAHelperCodelessFuncs.chkCoverSMD(ref fail);
            // A cover of 20 is below the limit of 24 that the check stores for a 2xA252 mesh, so
            // it fails.
            Assert.True(fail);
            Assert.True(modGLB.Mesh.msgDisplay);
            Assert.Equal(24f, modGLB.Mesh.limitCover);

            modGLB.Mesh.type = "HD10@200";
            // With a bar description as the type and the cover still 20, the check passes and
            // clears both flags.
            PRISAVIAHelperCodelessFuncs.chkCoverSMD(ref fail);
            Assert.False(fail);
            Assert.False(modGLB.Mesh.msgDisplay);
        }

        [Fact]
        public void ReinforcementMassAndGeometry()
        {
            double load = 0;
            modGLB.Bar.dia = 10f;
            modGLB.Deck.st = 300f;
            modGLB.Mesh.A = 142f;
            // getReinfMass derives the bar and mesh weights from the globals set above and returns
            // a load that is also stored, as a float, in modGLB.lLoad.reinft.
            PRISAVIAHelperCodelessFuncs.getReinfMass(ref load);
            Assert.Equal(0.0232, modGLB.Bar.wt, 4);
            Assert.Equal(0.0252, modGLB.Mesh.wt, 4);
            Assert.Equal((float)load, modGLB.lLoad.reinft);

            float ap = 0, aw = 0, dw = 0, ds = 0, xw = 0;
            modGLB.Deck.wtr = 100f;
            modGLB.Deck.wcr = 120f;
            modGLB.Deck.h = 30f;
            modGLB.Deck.t = 1f;
            modGLB.Deck.yp = 25f;
            modGLB.Slab.h = 130f;
            // calcGeomData reads deck and slab dimensions from modGLB; here ds is 105, the slab
            // depth 130 less the yp of 25.
            PRISAVIAHelperCodelessFuncs.calcGeomData(ref ap, ref aw, ref dw, ref ds, ref xw);
            Assert.Equal(40f, xw, 4);
            Assert.Equal(50f, dw, 4);
            Assert.Equal(333.333f, aw, 2);
            Assert.Equal(105f, ds, 4);
        }

        [Fact]
        public void ResistancesAreCopiedOnlyAtTheConstructionStage()
        {
            modGLB.Deck.MrP = 5f;
            modGLB.CS.MrP = 0f;
            modGLB.conStage = 2;
            // At stage 2 the zero in CS.MrP is left alone; at stage 1 the value 5 is copied in
            // from Deck.MrP.
            PRISAVIAHelperCodelessFuncs.calcResistances();
            Assert.Equal(0f, modGLB.CS.MrP);
            modGLB.conStage = 1;
            PRISAVIAHelperCodelessFuncs.calcResistances();
            Assert.Equal(5f, modGLB.CS.MrP);
        }

        [Fact]
        public void ExtremesSkipTheFirstSlot()
        {
            float max = 0, posMax = -1, min = 0, posMin = -1;
            // The first slot holds 99, larger than all other values, so a maximum of 7 shows that
            // the search starts at index 1.
            var values = new[] { 99f, 3f, 7f, 7f, -2f };
            var positions = new[] { 0f, 1f, 2f, 3f, 4f };
            PRISAVIAHelperCodelessFuncs.FindMax(values, positions, ref max, ref posMax);
            PRISAVIAHelperCodelessFuncs.FindMin(values, positions, ref min, ref posMin);
            Assert.Equal(7f, max);
            // 7 occurs at positions 2 and 3, and the position of the first occurrence is reported.
            Assert.Equal(2f, posMax);
            Assert.Equal(-2f, min);
            Assert.Equal(4f, posMin);
            float a = 2f, b = 2f;
            // MAX takes its arguments by ref and returns 2 when both are equal.
            Assert.Equal(2f, PRISAVIAHelperCodelessFuncs.MAX(ref a, ref b));
        }
    }
}
