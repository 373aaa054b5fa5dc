using System.Data;
using CMFReportGenerator.Core;

namespace CMFReportGenerator.Tables
{
    /// <summary>
    /// A table item with its own dataset. The dataset name is unique in the report; Data holds the
    /// rows handed over by the ReportDataSource of that name, one string column ColN per field.
    /// </summary>
    public abstract class LorvaraCMFBasicReportTable
    {
        private static int s_Count;

        protected LorvaraCMFBasicReportTable()
        {
            DataSet = new Core.DataSet("DataSet" + (++s_Count));
            Data = new DataTable(DataSet.Name);
        }

        public ReportItem ReportItem { get; protected set; }

        public Core.DataSet DataSet { get; private set; }

        public DataTable Data { get; private set; }

        protected static string FieldName(int col)
        {
            return "Col" + col;
        }

        /// <summary>
        /// Makes sure fields Col0 .. Col(count-1) exist in both the dataset and the data.
        /// </summary>
        protected void EnsureColumns(int count)
        {
            for (int i = Data.Columns.Count; i < count; i++)
            {
                Data.Columns.Add(new DataColumn(FieldName(i), typeof(string)) { DefaultValue = "" });
                DataSet.Fields.Add(FieldName(i));
            }
        }
    }
}
