/*
 * Keeps the application's version constants and derives display strings from them. GetProductName
 * also names the data folders in LorvaraCMFSharedFun, so changing any version part moves those
 * folders.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace CMFShared
{
    public sealed class LorvaraCMFVersion
    {
        public const int AppMajorVersion = 3;
        public const int AppMinorVersion = 2;
        public const int AppRevision = 2;
        public const string FormatVersion = "3.0";

        /// <summary>
        /// Build_No is the on going line of builds in the trunk
        /// </summary>
        public static readonly string BuildNo = "76";

        /// <summary>
        /// Evaluated once at type initialization from the three constants, giving "3.2.2".
        /// </summary>
        public static readonly string VERSION = LorvaraCMFVersion.AppMajorVersion + "." + LorvaraCMFVersion.AppMinorVersion + "." + LorvaraCMFVersion.AppRevision;

        public static readonly string IssueDate = "";

        /// <summary>
        /// WpclFile versions created after 28-05-2020
        /// </summary>
        public static readonly string LastOpenableFileBuild = "1";      

        public static readonly string Manufacturer = "Northwind Structures";

        /// <summary>
        /// Uses the year at the time the type is initialized, not at each read.
        /// </summary>
        public static readonly string CopyRightText = "Copyright © 1989-" + DateTime.Today.Year;

        /// <summary>
        /// With the current values, returns "CMF 3.2.2 Build 76"; GetProductShortName omits the
        /// build and ends with a space.
        /// </summary>
        public static string GetProductName()
        {
            return string.Format("CMF {0} Build {1}", VERSION, BuildNo);
        }

        public static string GetProductShortName()
        {
            return string.Format("CMF {0} ", VERSION);
        }

        /// <summary>
        /// Loads the assembly by its simple name on each read, and a load failure throws to the
        /// caller. EngineVersion reads the same assembly.
        /// </summary>
        public static string CommonLibVersion
        {
            get
            {
                return GetReferencedAssemblyVersion(Assembly.Load("PRISAVIA"));
            }
        }

        public static string EngineVersion
        {
            get
            {
                return GetReferencedAssemblyVersion(Assembly.Load("PRISAVIA"));
            }
        }

        /// <summary>
        /// Combines the file version read from the assembly's file on disk with the runtime version
        /// recorded in its image.
        /// </summary>
        public static string GetReferencedAssemblyVersion(Assembly ra)
        {
            return FileVersionInfo.GetVersionInfo(ra.Location).FileVersion + " (.NET Framework " + ra.ImageRuntimeVersion + ")";
        }

    }
}
