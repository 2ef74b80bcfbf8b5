using System;
using System.Collections.Generic;
using System.IO;

namespace BrireLix.Spatial
{
    /// <summary>
    /// Logging class.
    /// </summary>
    public static class Logging
    {
        /// <summary>
        /// Log names are matched without regard to case, so "Main" and "main" share one path.
        /// </summary>
        static readonly Dictionary<string, string> s_paths = new Dictionary<string, string>(new StringKeyComparer()); // case insensitive keys

        /// <summary>
        /// Creates the named log file.
        /// </summary>
        /// <param name="name">The key name for the log.</param>
        /// <param name="path">The path for the log.</param>
        /// <remarks>If the named log already exists it will be overwritten.</remarks>
        public static void CreateLog(string name, string path)
        {
            s_paths[name] = path;
        }

        /// <summary>
        /// Writes a message to a named log file.
        /// </summary>
        /// <param name="name">The name of the log file to write to.</param>
        /// <param name="text">The text to write to the log.</param>
        /// <remarks>Writing to a non-existent named log is silently ignored.</remarks>
        public static void Log(string name, string text)
        {
            // All failures, including IO errors, are swallowed, so logging can never throw to the
            // caller.
            try
            {
                string s;
                if (s_paths.TryGetValue(name, out s))
                {
                    // The stamp uses "HH", a 24-hour clock, so morning and evening times are
                    // distinct.
                    File.AppendAllText(s, DateTime.Now.ToString("yy-MM-dd HH:mm:ss: ") + text + "\r\n");
                }
            }
            catch
            {
            }
        }
    }

}
