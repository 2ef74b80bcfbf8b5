/*
 * Appends timestamped lines to text files, each chosen by a name registered with CreateLog.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BrireLix.Spatial.SqlServer
{
    public static class Logging
    {
        private static readonly Dictionary<string, string> _LogPaths = new Dictionary<string, string>(new CaseInsensitiveStringComparer());

        public static void CreateLog(string name, string path)
        {
            // Registering a name again replaces its path.
            _LogPaths[name] = path;
        }

        /// <summary>
        /// Does nothing for an unregistered name. Any exception, such as a failed file write, is
        /// swallowed, so logging does not interrupt the caller.
        /// </summary>
        public static void Log(string name, string text)
        {
            try
            {
                string path;
                if (_LogPaths.TryGetValue(name, out path))
                {
                    // "HH" is a 24-hour clock, so morning and evening entries are distinct.
                    File.AppendAllText(path, DateTime.Now.ToString("yy-MM-dd HH:mm:ss: ")+ text+ "\r\n");
                }
            }
            catch
            { }
        }
    }
}
