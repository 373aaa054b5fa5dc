using System.Collections.Generic;
using System.Linq;

namespace CMFDataResources
{
    /// <summary>
    /// A named setting with its default value.
    /// </summary>
    public class LorvaraCMFResourceRange
    {
        public string Name { get; set; }
        public double? Default { get; set; }
    }

    /// <summary>
    /// Default values of the design settings, read from the resources embedded in this assembly.
    /// </summary>
    public class LorvaraCMFResourceDefaults
    {
        public static readonly LorvaraCMFResourceDefaults Instance = new LorvaraCMFResourceDefaults();

        private readonly List<LorvaraCMFResourceRange> m_Ranges;

        private LorvaraCMFResourceDefaults()
        {
            m_Ranges = LorvaraCMFResourceManager.LoadResources().Elements("Range").Select(r => new LorvaraCMFResourceRange()
            {
                Name = (string)r.Attribute("Name"),
                Default = (double?)r.Attribute("Default")
            }).ToList();
        }

        /// <summary>
        /// Throws InvalidOperationException when no range has that name.
        /// </summary>
        public LorvaraCMFResourceRange FindRange(string name)
        {
            return m_Ranges.First(r => r.Name == name);
        }
    }
}
