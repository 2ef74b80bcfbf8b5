using System;
using System.IO;

namespace RoutingDBControls
{
    // Logging.Log, which the vehicle-routing screen calls (not in the first commit): a line per
    // call in the day's log file of the named folder.
    public static partial class Logging
    {
        public static void Log(string name, string text)
        {
            File.AppendAllText(Path.Combine(GetLogFolder(name), DateTime.Now.ToString("yyyyMMdd") + ".log"),
                DateTime.Now.ToString("HH:mm:ss") + " " + text + Environment.NewLine);
        }
    }
}
