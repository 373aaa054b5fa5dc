/*
 * Carries four doubles for one tabular result row, with no logic or checks.
 */
namespace CMFAnalysisOutput
{
    public class LorvaraCMFGTabularResult
    {
        public double Dis { get; set; }
        public double Mom { get; set; }
        public double Shear { get; set; }
        public double Def { get; set; }
    }
}
