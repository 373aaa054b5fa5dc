// Stand-in for Microsoft.Reporting.WinForms.LocalReport (the report viewer is not served): it keeps the definition and data sources it is given and renders nothing.
using System.IO;

namespace Microsoft.Reporting.WinForms
{
    public class LocalReport
    {
        private readonly ReportDataSourceCollection m_DataSources = new ReportDataSourceCollection();

        public ReportDataSourceCollection DataSources
        {
            get { return m_DataSources; }
        }

        /// <summary>
        /// The last report definition loaded, as given.
        /// </summary>
        public Stream ReportDefinition { get; private set; }

        public void LoadReportDefinition(Stream report)
        {
            ReportDefinition = report;
        }
    }
}
