/*
 * Loads the deck profile library once, when the singleton Instance is initialised, from the
 * Profile elements of an XML resource embedded in the assembly. It also serves the report logos
 * from embedded PNGs. FindProfile matches on all four keys exactly, while the internal Profiles
 * sequence lets helpers in the assembly search by name alone. LoadResources is shared with the
 * defaults class, which reads Range elements from the same document.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using CMFShared.DataStructure;

namespace CMFDataResources
{
    /// <summary>
    /// One deck profile of the library: a profile name in one steel grade, sheet thickness and
    /// design code.
    /// </summary>
    public class LorvaraCMFProfileResource
    {
        public string Name { get; set; }
        public string Grade { get; set; }
        public double Thk { get; set; }
        public LorvaraCMFDesignCode DesignCode { get; set; }
        public double Depth { get; set; }
        public double webcrushUF { get; set; }
    }

    /// <summary>
    /// The profile library and the report logos, read from the resources embedded in this
    /// assembly.
    /// </summary>
    public class LorvaraCMFResourceManager
    {
        public static readonly LorvaraCMFResourceManager Instance = new LorvaraCMFResourceManager();

        private readonly List<LorvaraCMFProfileResource> m_Profiles;

        private LorvaraCMFResourceManager()
        {
            // Each profile needs Thk, Depth and webcrushUF attributes, because the explicit double
            // cast throws on a missing attribute. One incomplete entry therefore stops the whole
            // singleton from being created. Any DesignCode text other than the BS5950 label,
            // including a missing one, maps to Eurocode.
            m_Profiles = LoadResources().Elements("Profile").Select(p => new LorvaraCMFProfileResource()
            {
                Name = (string)p.Attribute("Name"),
                Grade = (string)p.Attribute("Grade"),
                Thk = (double)p.Attribute("Thk"),
                DesignCode = (string)p.Attribute("DesignCode") == LorvaraCMFDesignCode.BS5950.Label ? LorvaraCMFDesignCode.BS5950 : LorvaraCMFDesignCode.Eurocode,
                Depth = (double)p.Attribute("Depth"),
                webcrushUF = (double)p.Attribute("webcrushUF")
            }).ToList();
        }

        internal IEnumerable<LorvaraCMFProfileResource> Profiles
        {
            get { return m_Profiles; }
        }

        /// <summary>
        /// Returns null when no profile matches all four keys.
        /// </summary>
        public LorvaraCMFProfileResource FindProfile(string name, string grade, double thk, LorvaraCMFDesignCode designCode)
        {
            // Thickness is compared with ==, so a requested 0.9 matches only a stored value that
            // parsed to the identical double.
            return m_Profiles.FirstOrDefault(p => p.Name == name && p.Grade == grade && p.Thk == thk && p.DesignCode == designCode);
        }

        public static Image CMF_Logo3()
        {
            return Image.FromStream(typeof(LorvaraCMFResourceManager).Assembly.GetManifestResourceStream("CMFDataResources.CMF_Logo3.png"));
        }

        public static Image LORVARA_ReportLogo()
        {
            return Image.FromStream(typeof(LorvaraCMFResourceManager).Assembly.GetManifestResourceStream("CMFDataResources.LORVARA_ReportLogo.png"));
        }

        internal static XElement LoadResources()
        {
            using (var stream = typeof(LorvaraCMFResourceManager).Assembly.GetManifestResourceStream("CMFDataResources.CMFResources.xml"))
            {
                return XDocument.Load(stream).Root;
            }
        }
    }
}
