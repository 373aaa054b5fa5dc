/*
 * Gathers shared helpers: rounding and formatting of unity factors, Win32 window positioning and
 * path shortening through native calls, and copying of application resources to disk. It also
 * builds folder locations from the manufacturer and product name in LorvaraCMFVersion. The folder
 * helpers create missing directories, so calling them changes the file system.
 */
using System;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;

namespace CMFShared
{
    public class LorvaraCMFSharedFun
    {
        /// <summary>
        /// Relative resource path prefix for images in the CMFStyle assembly; combine it with a
        /// file name before use.
        /// </summary>
        public const string ImageLocation = @"CMFStyle;component/images/";
        public const double UNITYFACTORLIMIT = 1;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int Width, int Height, SetWindowPosFlags flags);

        [Flags]
        public enum SetWindowPosFlags : int
        {
            SWP_NOSIZE = 0x0001,
            SWP_NOMOVE = 0x0002,
            SWP_NOZORDER = 0x0004,
            SWP_NOREDRAW = 0x0008,
            SWP_NOACTIVATE = 0x0010,
            SWP_FRAMECHANGED = 0x0020,  /* The frame changed: send WM_NCCALCSIZE */
            SWP_SHOWWINDOW = 0x0040,
            SWP_HIDEWINDOW = 0x0080,
            SWP_NOCOPYBITS = 0x0100,
            SWP_NOOWNERZORDER = 0x0200,  /* Don't do owner Z ordering */
            SWP_NOSENDCHANGING = 0x0400,  /* Don't send WM_WINDOWPOSCHANGING */

            SWP_DRAWFRAME = SWP_FRAMECHANGED,
            SWP_NOREPOSITION = SWP_NOOWNERZORDER,

            SWP_DEFERERASE = 0x2000,
            SWP_ASYNCWINDOWPOS = 0x4000
        }

        /// <summary>
        /// Rounds to two decimals with Math.Round's default midpoint-to-even rule, so 0.125 becomes
        /// 0.12 and 0.375 becomes 0.38.
        /// </summary>
        public static double UnityFactor(double fac)
        {
            return Math.Round(fac, 2);
        }

        /// <summary>
        /// Always shows two decimals with at least one integer digit: 0.5 gives "0.50" and 12 gives
        /// "12.00".
        /// </summary>
        public static string UFFrmt(double fac)
        {
            return string.Format("{0:#0.00}", fac);
        }

        /// <summary>
        /// Returns null for a null path. Otherwise, it has the native call shorten the path to fit
        /// within cchMax characters, using a buffer of that capacity.
        /// </summary>
        public static string PathCompactPathEx(string path, int cchMax)
        {
            if (path == null)
            {
                return null;
            }

            StringBuilder sb = new StringBuilder(cchMax);
            PathCompactPathEx(sb, path, cchMax, 0);
            return sb.ToString();
        }

        /// <summary>
        /// returns the application install path.
        /// </summary>
        /// <returns></returns>
        public static string GetAppSettingsPath()
        {
            // When BaseDirectory ends with a separator, FileInfo treats the path as an empty file
            // name in that folder. DirectoryName then gives the folder itself without the trailing
            // separator.
            var baseDirectory = new FileInfo(AppDomain.CurrentDomain.BaseDirectory);

            return new DirectoryInfo(baseDirectory.DirectoryName).FullName;
        }

        public static string GetApplicationDataFolder()
        {
            // Builds Manufacturer, then product name, under the machine-wide application data
            // folder. Since the product name includes version and build, each build gets its own
            // folder.
            string ret = System.IO.Path.Combine(LorvaraCMFVersion.Manufacturer, LorvaraCMFVersion.GetProductName());

            ret = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), ret);

            if (!System.IO.Directory.Exists(ret))
            {
                // Try to create the directory, or else ...
                try
                {
                    System.IO.Directory.CreateDirectory(ret);
                }
                catch
                {
                    // Any creation failure returns null, so callers must check for null before
                    // using the path.
                    ret = null;
                }
            }

            return ret;
        }

        public static string GetUserLocalFolder()
        {
            // Creates each level separately under the per-user local data folder. Unlike
            // GetApplicationDataFolder, errors here are not caught and reach the caller.
            string localAppdataFolder = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), LorvaraCMFVersion.Manufacturer);
            if (!System.IO.Directory.Exists(localAppdataFolder))
            {
                System.IO.Directory.CreateDirectory(localAppdataFolder);
            }

            localAppdataFolder = System.IO.Path.Combine(localAppdataFolder, LorvaraCMFVersion.GetProductName());
            if (!System.IO.Directory.Exists(localAppdataFolder))
            {
                System.IO.Directory.CreateDirectory(localAppdataFolder);
            }
            return localAppdataFolder;
        }

        public static Stream GetResourceStream(string resourceFile)
        {
            // resourceFile is treated as a relative URI into the application's resources. A null
            // result or stream becomes an ApplicationException naming the file.
            var resource = Application.GetResourceStream(new Uri(resourceFile, UriKind.Relative));

            if (resource == null || resource.Stream == null)
            {
                throw new ApplicationException("Missing resource file: " + resourceFile);
            }

            return resource.Stream;
        }

        /// <summary>
        /// Overwrites any existing file at driveFilePath.
        /// </summary>
        public static void CopyStream(string resPath, string driveFilePath)
        {
            // Both the resource stream and the created file are disposed by the using blocks, even
            // if the copy throws.
            using (var stream = GetResourceStream(resPath))
            using (var destination = File.Create(driveFilePath))
            {
                stream.CopyTo(destination);
                destination.Close();
            }
        }

        [DllImport("shlwapi.dll", CharSet = CharSet.Auto)]
        private static extern bool PathCompactPathEx([Out] StringBuilder pszOut, string szPath, int cchMax, int dwFlags);
    }
}
