/*
 * Holds the outcome of one named check: its value, a limit that starts at 1, a check type and an
 * applicability flag. Constructors chain down to the four-argument one, which sets every property.
 * Passed tests the value against the limit after a shared transform. IsServCheck groups five of
 * the enum's types.
 */
using System;
using CMFShared;

namespace CMFAnalysisOutput
{
    public class LorvaraCMFUnityFactorOutput
    {
        /// <summary>
        /// Callers outside the class must supply at least a name and a value.
        /// </summary>
        private LorvaraCMFUnityFactorOutput() { }

        /// <summary>
        /// Checks built with a name and value only are of undefined type.
        /// </summary>
        public LorvaraCMFUnityFactorOutput(string name,
            double value) : this(name, value, LorvaraCMFUnityFactorType.UnDefined) { }

        /// <summary>
        /// When applicability is not given, it is set to true.
        /// </summary>
        public LorvaraCMFUnityFactorOutput(string name,
            double value,
            LorvaraCMFUnityFactorType type) : this(name, value, type, true) { }

        public LorvaraCMFUnityFactorOutput(string name, 
            double value, 
            LorvaraCMFUnityFactorType type, 
            bool isApplicable)
        {
            Name = name;
            Value = value;
            IsApplicable = isApplicable;
            Type = type;
            // Every public constructor sets Limit to 1. A different threshold can only be set
            // afterwards through the setter.
            Limit = 1;
        }

        public string Name { get; set; }

        public double Value { get; set; }

        /// <summary>
        /// Passed uses this as an inclusive bound, so a transformed value exactly equal to Limit
        /// counts as passed.
        /// </summary>
        public double Limit { get; set; }

        public bool Passed
        {
            get
            {
                // The limit is compared with the value after it passes through
                // LorvaraCMFSharedFun.UnityFactor, not with Value itself. IsApplicable is not
                // consulted.
                if (LorvaraCMFSharedFun.UnityFactor(Value) <= Limit)
                {
                    return true;
                }

                return false;
            }
        }

        public bool IsServCheck
        {
            get
            {
                // Any other type gives false, including UnDefined, which the two-argument
                // constructor assigns.
                if (Type == LorvaraCMFUnityFactorType.DeckDefDuringConst
                    || Type == LorvaraCMFUnityFactorType.DeckDefTotal
                    || Type == LorvaraCMFUnityFactorType.NaturalFrequency
                    || Type == LorvaraCMFUnityFactorType.ImposedDef
                    || Type == LorvaraCMFUnityFactorType.InteractionAtInternalSpan)
                {
                    return true;
                }

                return false;
            }
        }

        public bool IsApplicable { get; set; }

        public LorvaraCMFUnityFactorType Type { get; set; }
    }

    public enum LorvaraCMFUnityFactorType
    {
        /// <summary>
        /// UnDefined is the first member, so it has the value 0, which is also the default of an
        /// unassigned field of this enum type.
        /// </summary>
        UnDefined,
        DeckBending,
        DeckVerticalShear,
        DeckWebCrushing,
        MomentShearInteraction,
        MomentWebCrush,
        SlabBending,
        SlabVerticalShear,
        SlabShearBond,
        SlabShearPunch,
        DeckDefDuringConst,
        DeckDefTotal,
        NaturalFrequency,
        ImposedDef,
        InteractionAtInternalSpan,
        Fire,
        LECorGYIELD,
        SmallerSatisfactory
    }
}
