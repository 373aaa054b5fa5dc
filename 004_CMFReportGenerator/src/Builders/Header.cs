namespace CMFReportGenerator.Builders
{
    using CMFDataModel;
    using CMFReportGenerator.Core;
    using CMFReportGenerator.Tables;
    using CMFShared;
    using CMFAnalysisOutput;

    /// <summary>
    /// Adds the report header table, which carries the model name.
    /// </summary>
    internal class Header
    {
        public static void Build(LorvaraCMFReportGenerator reportGenerator, LorvaraCMFModelData model)
        {
            var tbl = new LorvaraCMFHeaderTable(model.Name);
            reportGenerator.AddTable(tbl);
        }
    }
}
