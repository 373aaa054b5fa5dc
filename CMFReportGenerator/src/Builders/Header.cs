/*
 * Adds the report's header table, built from the model name, through a single call to the
 * generator's AddTable.
 */
namespace CMFReportGenerator.Builders
{
    using CMFDataModel;
    using CMFReportGenerator.Core;
    using CMFReportGenerator.Tables;
    using CMFShared;
    using CMFAnalysisOutput;

    internal class Header
    {
        public static void Build(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model)
        {
            reportGenerator.AddTable(new LorvaraCMFHeaderTable(model.Name));
        }
    }
}
