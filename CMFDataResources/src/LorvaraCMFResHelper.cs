using System.Linq;

namespace CMFDataResources
{
    public static class LorvaraCMFResHelper
    {
        /// <summary>
        /// Depth in mm of the named deck profile. Throws InvalidOperationException when the
        /// library has no profile of that name.
        /// </summary>
        public static double GetProfileDepth(string name)
        {
            return LorvaraCMFResourceManager.Instance.Profiles.First(p => p.Name == name).Depth;
        }
    }
}
