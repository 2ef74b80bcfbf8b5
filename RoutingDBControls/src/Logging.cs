/*
 * Builds paths for log output under a folder in the user's application data, creating folders on
 * demand and naming files by prefix and timestamp.
 */
using System;
using System.IO;

namespace RoutingDBControls
{
    public static class Logging
    {
        /// <summary>
        /// Set by the static constructor; assigning another path before later calls redirects every
        /// folder and file path these methods return.
        /// </summary>
        public static string LogRootFolder;
        static Logging()
        {
            LogRootFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MapItRouting");
        }

        public static string GetLogFolder(string name)
        {

            string output;
            // A null, empty or blank name yields the root folder itself.
            if (string.IsNullOrWhiteSpace(name))
                output = LogRootFolder;
            else
                output = Path.Combine(LogRootFolder, name);

            // The folder is created if it is missing, so every call may touch the disk.
            if (!Directory.Exists(output))
                Directory.CreateDirectory(output);

            return output;
        }

        public static string GetLogFile(string name, string pfx, string ext)
        {
            // The timestamp has one-second resolution, so two calls with the same pfx within the same
            // second return the same path.
            var rightNow = DateTime.Now.ToString("yyyyMMdd_HHmmss");
            var output = GetLogFolder(name) + "\\" + pfx + rightNow + "." + ext;
            return output;
        }
    }
}
