/*
 * Acts as a set of analysis outcomes. None, Pass and Fail are three shared static instances, and
 * each prints its Label through ToString.
 */
namespace CMFShared.DataStructure
{
    public class LorvaraCMFAnalysisStatus
    {
        public static LorvaraCMFAnalysisStatus NONE = new LorvaraCMFAnalysisStatus() { Label = "None" };
        public static LorvaraCMFAnalysisStatus PASS = new LorvaraCMFAnalysisStatus() { Label = "Pass" };
        public static LorvaraCMFAnalysisStatus FAIL = new LorvaraCMFAnalysisStatus() { Label = "Fail" };

        public override string ToString()
        {
            return Label;
        }

        public string Label { get; private set; }
    }
}
