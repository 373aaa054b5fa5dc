/*
 * Holds the unity factors of one design stage and reduces them to the largest applicable factor
 * and an overall pass flag. Factors that are not applicable are ignored by both.
 */
using System.Collections.Generic;
using System.Linq;

namespace CMFAnalysisOutput
{
    public class LorvaraCMFDesignStageOutput
    {
        public LorvaraCMFDesignStageOutput()
        {
            UnityFactors = new List<LorvaraCMFUnityFactorOutput>();
        }

        public List<LorvaraCMFUnityFactorOutput> UnityFactors { get; set; }

        public LorvaraCMFUnityFactorOutput MaxUnityFactor
        {
            get
            {
                // With no applicable factor, including an empty list, a not-applicable placeholder
                // valued double.MinValue is returned, because First below would throw.
                if (UnityFactors.All(UF => !UF.IsApplicable))
                    return new LorvaraCMFUnityFactorOutput("UnDefined", double.MinValue, LorvaraCMFUnityFactorType.UnDefined, false);

                LorvaraCMFUnityFactorOutput Max = UnityFactors.First(UF => UF.IsApplicable);
                for (int i = 1; i < UnityFactors.Count; i++)
                    if (UnityFactors[i].IsApplicable && UnityFactors[i].Value > Max.Value)
                        Max = UnityFactors[i];
                return Max;
            }
        }

        public bool Passed
        {
            get { return UnityFactors.All(UF => !UF.IsApplicable || UF.Passed); }
        }
    }
}
