/*
 * Appends timestamped, level-tagged lines to a log file named after AppName in the user's
 * application data folder, opening and closing the file on each write. The minimum level starts
 * from the LogLevel setting and can be changed at run time.
 */
using System;
using System.IO;

namespace SpatialXL
{
    /// <summary>
    /// Simple little log...
    /// </summary>
    public static class Log
    {
        public enum LevelType { Info, Warning, Error, Fatal };
        public static string AppName { get; set; } = "SpatialXL";

        static private LevelType _CurrentLevel;
        static Log()
        {
            // The stored setting is cast by enum order, so 0 is Info and 3 is Fatal.
            _CurrentLevel = (LevelType)Properties.Settings.Default.LogLevel;
        }

        public static LevelType CurrentLevel { get { return _CurrentLevel; } set { _CurrentLevel = value; } }

        public static string LogFile()
        {
            return System.IO.Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), AppName + ".log");
        }
        private static StreamWriter LogStream()
        {
            return File.AppendText(LogFile());
        }
        public static void Write(string text, LevelType level = LevelType.Error)
        {
            // With CurrentLevel at Warning, Info messages return here while Warning, Error and
            // Fatal are written.
            if (level < _CurrentLevel) return;

            // Any failure opening or writing the file is swallowed, so logging never throws to the
            // caller.
            try
            {
                using (StreamWriter writer = LogStream())
                {
                    writer.Write(DateTime.Now.ToString("yy/MM/dd HH:mm:ss "));
                    if (level == LevelType.Info) writer.Write("I");
                    else if (level == LevelType.Warning) writer.Write("W");
                    else if (level == LevelType.Error) writer.Write("E");
                    else if (level == LevelType.Fatal) writer.Write("F");
                    writer.Write(": ");
                    writer.WriteLine(text);
                }
            }
            catch { }
        }
    }
}
