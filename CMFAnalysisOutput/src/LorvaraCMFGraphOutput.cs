/*
 * Collects paired x and y values in parallel lists and reports their ranges.
 */
using System.Collections.Generic;
using System.Linq;

namespace CMFAnalysisOutput
{
    public class LorvaraCMFGraphOutput
    {
        public List<double> Xi = new List<double>();
        public List<double> Yi = new List<double>();

        public void Add(float x, float y)
        {
            Xi.Add(x);
            Yi.Add(y);
        }

        /// <summary>
        /// Enumerable.Max and Min throw on an empty list, so these need at least one Add.
        /// </summary>
        public double MaxY { get { return Yi.Max(); } }
        public double MinY { get { return Yi.Min(); } }
        public double MaxX { get { return Xi.Max(); } }
        public double MinX { get { return Xi.Min(); } }
    }
}
