/*
 * Exposes named strings from the running WPF application's resource dictionary through static
 * properties, some filled in with version data from LorvaraCMFVersion. It also builds file paths
 * from two of them.
 */
using System;
using System.Windows;

namespace CMFShared
{
    /// <summary>
    /// Application string resources
    /// </summary>
    public class LorvaraCMFStringResMan
    {
        /// <summary>
        /// A single private instance backs every static property through the indexer.
        /// </summary>
        private static LorvaraCMFStringResMan Instance = new LorvaraCMFStringResMan();

        /// <summary>
        /// The key must exist in Application.Current.Resources; a missing key yields null, and the
        /// ToString call then throws NullReferenceException.
        /// </summary>
        public string this[string key]
        {
            get { return Application.Current.Resources[key].ToString(); }
        }

        public static string MainWinTitle
        {
            get { return Instance["MainWinTitle"]; }
        }

        public static string HelpFileName
        {
            get { return Instance["HelpFileName"]; }
        }

        public static string LicenceFileName
        {
            get { return Instance["LicenceFileName"]; }
        }

        public static string ProjectTemplate
        {
            get { return Instance["ProjectTemplate"]; }
        }

        /// <summary>
        /// The resource text is a format string: {0} receives VERSION and {1} receives BuildNo.
        /// </summary>
        public static string ApplicationVersion
        {
            get { return string.Format(Instance["ApplicationVersion"], LorvaraCMFVersion.VERSION, LorvaraCMFVersion.BuildNo); }
        }

        public static string EngineVersion
        {
            get { return string.Format(Instance["EngineVersion"], LorvaraCMFVersion.EngineVersion); }
        }

        public static string CommonLibVersion
        {
            get { return string.Format(Instance["CommonLibVersion"], LorvaraCMFVersion.CommonLibVersion); }
        }

        public static string Licensee
        {
            get { return Instance["Licensee"]; }
        }

        /// <summary>
        /// Plain concatenation, which relies on BaseDirectory ending with a separator.
        /// </summary>
        public static string TechnicalHelpFilePath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory + HelpFileName; }
        }

        public static string LicenceFilePath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory + LicenceFileName; }
        }
    }
}
