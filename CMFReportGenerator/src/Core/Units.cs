using System.Globalization;

namespace CMFReportGenerator.Core
{
    /// <summary>
    /// A size in inches, written as an RDL size such as "0.25in".
    /// </summary>
    public class Inch
    {
        public Inch(double value)
        {
            Value = value;
        }

        public double Value { get; set; }

        public override string ToString()
        {
            return Value.ToString("0.#####", CultureInfo.InvariantCulture) + "in";
        }
    }

    /// <summary>
    /// A size in points (font sizes, border widths), written as an RDL size such as "9pt".
    /// </summary>
    public class Point
    {
        public Point(double value)
        {
            Value = value;
        }

        public double Value { get; set; }

        public override string ToString()
        {
            return Value.ToString("0.#####", CultureInfo.InvariantCulture) + "pt";
        }
    }

    /// <summary>
    /// RDL expressions (values starting with "=") use VB syntax with double-quoted strings.
    /// </summary>
    public static class Expression
    {
        public static string ReplaceSingleQuoteWithDoubleQuote(string expression)
        {
            return expression.Replace("'", "\"");
        }
    }
}
