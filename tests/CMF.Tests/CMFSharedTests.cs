/*
 * Checks the shared option sets and helpers. Stored strings, integers, doubles and booleans
 * convert implicitly to and from shared option instances, and unknown stored values either throw
 * or give null. Grade lists and applicability rules depend on the design code. Also covered are
 * number rounding and formatting, path shortening, version strings, property names read from
 * lambdas, and the AddRange extension. Assert.Same is used wherever a conversion is expected to
 * return the one shared instance rather than an equal copy.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using CMFShared;
using CMFShared.DataStructure;
using Xunit;

namespace CMF.Tests
{
    public class CMFSharedTests
    {
        [Fact]
        public void OptionSetsConvertStoredValuesAndBack()
        {
            // The implicit conversion from text returns the shared C30_37 instance, and the two
            // numbers in "C30/37" become fck and fcu.
            LorvaraCMFConcreteGrade grade = "C30/37";
            Assert.Same(LorvaraCMFConcreteGrade.C30_37, grade);
            Assert.Equal(30, grade.fck);
            Assert.Equal(37, grade.fcu);
            // C40 carries a single number, so fck stays 0 while fcu is 40.
            Assert.Equal(0, LorvaraCMFConcreteGrade.C40.fck);
            Assert.Equal(40, LorvaraCMFConcreteGrade.C40.fcu);
            // "C30/33" finds LC30_33 by its stored text, not its member name. For a grade it does
            // not know, Convert returns null, unlike the other option sets tested below, which
            // throw.
            Assert.Same(LorvaraCMFConcreteGrade.LC30_33, LorvaraCMFConcreteGrade.Convert("C30/33"));
            Assert.Null(LorvaraCMFConcreteGrade.Convert("C99"));

            LorvaraCMFMeshType mesh = "A193";
            // Converting back to string gives the same stored text. AsDouble turns "A193" into
            // 193.
            string stored = mesh;
            Assert.Equal("A193", stored);
            Assert.Equal(193, mesh.AsDouble);

            // Integers pick the shared instances: 2 gives the double layer and 1 gives one prop.
            LorvaraCMFMeshLayer layer = 2;
            Assert.Same(LorvaraCMFMeshLayer.Double, layer);
            LorvaraCMFDeckProppingNumber props = 1;
            Assert.Same(LorvaraCMFDeckProppingNumber.ONEPROPS, props);
            LorvaraCMFBuildingCategory category = 4;
            // Category 4 is expected to carry a psi2 of 0.8.
            Assert.Equal(0.8, category.Europsf_psi2);
            LorvaraCMFBarDiameter bar = 10.0;
            Assert.Same(LorvaraCMFBarDiameter._10, bar);
            // ToString gives the stored text "10", not the member name _10.
            Assert.Equal("10", bar.ToString());
            LorvaraCMFAccountForStud stud = true;
            Assert.True(stud);
            // Shuttering options are used directly as booleans through an implicit conversion.
            Assert.False(LorvaraCMFPermanentShuttering.No);
            Assert.True(LorvaraCMFPermanentShuttering.Yes);
            Assert.Same(LorvaraCMFDesignCode.Eurocode, LorvaraCMFDesignCode.Convert(1));
            Assert.Same(LorvaraCMFCurVersion.CMF, LorvaraCMFCurVersion.Convert(5));
            Assert.Same(LorvaraCMFLocale.RESTOFWORLD, LorvaraCMFLocale.Convert(3));
            // An integer cast selects the option, and Label holds its display text.
            Assert.Equal("Light Weight", ((LorvaraCMFConcreteType)1).Label);
        }

        [Fact]
        public void FibreDosageKeepsSharedInstancesOnlyForStandardValues()
        {
            // Standard values such as 30, given as a number or as text, map to the shared _30
            // instance. A non-standard 32.5 still converts and keeps its value, whereas a bar
            // diameter of 10.5 throws below.
            LorvaraCMFFibreDosage standard = 30.0;
            LorvaraCMFFibreDosage other = 32.5;
            LorvaraCMFFibreDosage fromText = "30";
            Assert.Same(LorvaraCMFFibreDosage._30, standard);
            Assert.Equal(32.5, other.Value);
            Assert.Same(LorvaraCMFFibreDosage._30, fromText);
        }

        [Fact]
        public void FireDesignMethodDependsOnTheCode()
        {
            // The same stored 1 means FireEngineering under BS5950 but Bar under Eurocode, so the
            // design code must be known before converting. Under BS5950, 0 is rejected.
            Assert.Same(LorvaraCMFFireDesignMethod.FireEngineering, LorvaraCMFFireDesignMethod.Convert(1, LorvaraCMFDesignCode.BS5950));
            Assert.Same(LorvaraCMFFireDesignMethod.Bar, LorvaraCMFFireDesignMethod.Convert(1, LorvaraCMFDesignCode.Eurocode));
            Assert.Throws<NotSupportedException>(() => LorvaraCMFFireDesignMethod.Convert(0, LorvaraCMFDesignCode.BS5950));
        }

        [Fact]
        public void UnknownStoredValuesThrow()
        {
            // Unknown stored values throw NotSupportedException, even when they come in through an
            // implicit conversion. So does asking for grade lists with a null code.
            Assert.Throws<NotSupportedException>(() => LorvaraCMFMeshLayer.Convert(3));
            Assert.Throws<NotSupportedException>(() => LorvaraCMFMeshType.Convert("A999"));
            Assert.Throws<NotSupportedException>(() => LorvaraCMFDesignCode.Convert(2));
            Assert.Throws<NotSupportedException>(() => { LorvaraCMFBarDiameter bar = 10.5; });
            Assert.Throws<NotSupportedException>(() => { LorvaraCMFFibreType type = "Any"; });
            Assert.Throws<NotSupportedException>(() => LorvaraCMFConcreteGrade.GetNWCGrades(null));
        }

        [Fact]
        public void GradeListsFollowTheCode()
        {
            // Under BS5950 the normal-weight and lightweight lists must be equal. Under Eurocode,
            // LC25_28 is a lightweight grade, and C25 is not among the normal-weight ones.
            Assert.Equal(LorvaraCMFConcreteGrade.GetNWCGrades(LorvaraCMFDesignCode.BS5950), LorvaraCMFConcreteGrade.GetLWCGrades(LorvaraCMFDesignCode.BS5950));
            Assert.Contains(LorvaraCMFConcreteGrade.LC25_28, LorvaraCMFConcreteGrade.GetLWCGrades(LorvaraCMFDesignCode.Eurocode));
            Assert.DoesNotContain(LorvaraCMFConcreteGrade.C25, LorvaraCMFConcreteGrade.GetNWCGrades(LorvaraCMFDesignCode.Eurocode));
        }

        [Fact]
        public void ApplicabilityRules()
        {
            Assert.False(LorvaraCMFLogic.IsDeckProppingWidthApplicable(LorvaraCMFDeckProppingNumber.NOPROPS));
            Assert.True(LorvaraCMFLogic.IsDeckProppingWidthApplicable(LorvaraCMFDeckProppingNumber.TWOPROPS));
            Assert.True(LorvaraCMFLogic.IsSuperDeadParFactorApplicable(LorvaraCMFDesignCode.BS5950));
            Assert.False(LorvaraCMFLogic.IsFireParFactorApplicable(LorvaraCMFDesignCode.Eurocode));
            // In the cases tested, fibre dosage applies only to BS5950 with "350"; "500" under
            // BS5950 and Eurocode with "350" both give false.
            Assert.True(LorvaraCMFLogic.IsFibreDosageApplicable(LorvaraCMFDesignCode.BS5950, "350"));
            Assert.False(LorvaraCMFLogic.IsFibreDosageApplicable(LorvaraCMFDesignCode.BS5950, "500"));
            Assert.False(LorvaraCMFLogic.IsFibreDosageApplicable(LorvaraCMFDesignCode.Eurocode, "350"));
        }

        [Fact]
        public void UnityFactorIsRoundedBeforeItIsPrinted()
        {
            // UnityFactor rounds to two decimals, 1.004 to 1.0 and 1.006 to 1.01. UFFrmt prints
            // two decimals, padding 0.5 to "0.50" and rounding 12.345678 to "12.35".
            Assert.Equal(1.0, LorvaraCMFSharedFun.UnityFactor(1.004));
            Assert.Equal(1.01, LorvaraCMFSharedFun.UnityFactor(1.006));
            Assert.Equal("0.50", LorvaraCMFSharedFun.UFFrmt(0.5));
            Assert.Equal("12.35", LorvaraCMFSharedFun.UFFrmt(12.345678));
        }

        [Fact]
        public void PathCompactPathExShortensLongPathsOnly()
        {
            const string path = @"C:\Projects\Structures\Floors\Level 3\Slab design.cmf";
            // The limit counts a terminating character, so results hold at most limit minus one
            // characters. The 31 limit gives a 30-character path that keeps the drive, first
            // folder and file name around "...". The 11 limit leaves room only for a cut file name
            // of 10 characters.
            Assert.Equal(path, LorvaraCMFSharedFun.PathCompactPathEx(path, path.Length + 1));
            Assert.Equal(@"C:\Projects...\Slab design.cmf", LorvaraCMFSharedFun.PathCompactPathEx(path, 31));
            Assert.Equal("Slab de...", LorvaraCMFSharedFun.PathCompactPathEx(path, 11));
            // Letters such as ü and ß take more room than a plain letter: "B..." and "Gescho..."
            // are shorter than a plain character count would allow, so the limit is not measured
            // in characters alone.
            Assert.Equal(@"C:\B...\Decke.cmf", LorvaraCMFSharedFun.PathCompactPathEx(@"C:\Büro\Geschoß\Decke.cmf", 19));
            Assert.Equal("Gescho...", LorvaraCMFSharedFun.PathCompactPathEx(@"C:\x\Geschoßßßß", 11));
            // A null path gives null rather than an exception.
            Assert.Null(LorvaraCMFSharedFun.PathCompactPathEx(null, 10));
        }

        [Fact]
        public void VersionNamesAndLibraryVersions()
        {
            Assert.Equal("3.2.2", LorvaraCMFVersion.VERSION);
            Assert.Equal("CMF 3.2.2 Build 76", LorvaraCMFVersion.GetProductName());
            // CommonLibVersion must start with the file version of the assembly holding
            // PRISAVIA.modGLB, followed by the framework text. EngineVersion must be the same
            // string.
            string fileVersion = FileVersionInfo.GetVersionInfo(typeof(PRISAVIA.modGLB).Assembly.Location).FileVersion;
            Assert.StartsWith(fileVersion + " (.NET Framework v4", LorvaraCMFVersion.CommonLibVersion);
            Assert.Equal(LorvaraCMFVersion.CommonLibVersion, LorvaraCMFVersion.EngineVersion);
        }

        [Fact]
        public void ReflectProUtilNamesPropertiesOnly()
        {
            // GetProName returns the name of the property the lambda reads. A method call such as
            // ToString is rejected with ArgumentException.
            Assert.Equal("Label", LorvaraReflectProUtil.GetProName<LorvaraCMFMeshLayer>(s => s.Label));
            Assert.Equal("PrisaviaValue", LorvaraReflectProUtil.GetProName<LorvaraCMFMeshLayer>(s => s.PrisaviaValue));
            Assert.Throws<ArgumentException>(() => LorvaraReflectProUtil.GetProName<LorvaraCMFMeshLayer>(s => s.ToString()));
        }

        [Fact]
        public void AddRangeRaisesOneChangePerItem()
        {
            // AddRange appends in order and raises CollectionChanged once for each added item, so
            // two items give two events.
            var list = new ObservableCollection<int>() { 1 };
            int changes = 0;
            list.CollectionChanged += (s, e) => changes++;
            list.AddRange(new[] { 2, 3 });
            Assert.Equal(new[] { 1, 2, 3 }, list);
            Assert.Equal(2, changes);
        }
    }
}
