/*
 * Keeps a process-wide map from log names, compared case-insensitively, to file paths, and appends
 * text to the file registered under a name. Log prefixes each entry with the local time and ends
 * it with CRLF, while LogRaw writes the text unchanged. Writing to an unregistered name does
 * nothing, and any exception from the write is swallowed, so logging never interrupts the caller.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data.SqlTypes;

namespace BrireLix.Spatial.RoutingDB
{
    public static class Logging
    {
        static readonly Dictionary<string, string> _logPaths = new Dictionary<string, string>(new CaseInsensitiveComparer());

        public static void CreateLog(string name, string path)
        {
            // Registering an existing name again replaces its path.
            _logPaths[name] = path;
        }

        public static void RemoveLog(string name)
        {
            _logPaths.Remove(name);
        }

        public static void Log(string name, string text)
        {
            try
            {
                string logpath;
                if (_logPaths.TryGetValue(name, out logpath))
                {
                    File.AppendAllText(logpath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff:") + text + "\r\n");
                }
            }
            catch
            {
                //ignore
            }
        }

        public static void LogRaw(string name, string text)
        {
            try
            {
                string logpath;
                if (_logPaths.TryGetValue(name, out logpath))
                {
                    File.AppendAllText(logpath, text);
                }
            }
            catch
            {
                //ignore
            }
        }
    }
}
