/*
 * Rewrites a per-user preferences file so that the host application loads add-ins and design
 * libraries from the folder this assembly runs from. UpdateUserSettings checks that the versioned
 * prefs folder exists and reads any existing file. It then strips earlier add-in and library lines
 * that mention MineModeller, appends two fresh lines pointing at ExecutingFolder, and writes the
 * file back. Outcomes are left in ErrorCode and Message for the caller to read after the call
 * returns.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MineModeller
{
    public class Configurator
    {
        public string PrefsFolder()
        {
            // Product and Version are both parts of the path, so setting either before a call
            // moves both the folder and the prefs file inside it.
            var appData = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Bentley", Product, Version, @"Prefs");
            return appData;
        }

        public string PrefsFile()
        {
            var fileName = Path.Combine(PrefsFolder(), "Personal.ucf");
            return fileName;
        }

        public string ErrorCode => _errorCode;
        public string Message => _message;

        public string Version { get; set; } = "10.0.0";
        public string Product { get; set; } = "Microstation";
        
        public string ExecutingFolder
        {
            get
            {
                // CodeBase is a URI string: Uri.LocalPath turns it back into a plain file path
                // before its directory is taken (the directory of the URI string itself is no URI
                // under Mono).
                var exec = GetType().Assembly.CodeBase;
                var uri = new System.Uri(exec);
                return Path.GetDirectoryName(uri.LocalPath);
            }
        }
        
        public bool UpdateUserSettings()
        {
            // Both outputs are reset on each call, so a reused instance never carries an earlier
            // run's error or log into the next one.
            _errorCode = null;
            _message = "";
            if (!Directory.Exists(PrefsFolder()))
            {
                _errorCode = $"It appears that the expected version of Microstation Connect {Version} is not installed on this system";
                return false;
            }
            var prefs = PrefsFile();
            var lines = new List<string>();
            _message= $"Created new prefs file: {prefs}";
            if (File.Exists(prefs))
            {
                _message = $"Updated existing prefs file: {prefs}";
                lines.AddRange(File.ReadAllLines(PrefsFile()));
            }
            try
            {
                // The index only advances when a line is kept, because RemoveAt shifts the
                // following line into slot i. Matching ignores case, so a line like 'ms_addinpath
                // > c:\minemodeller' is dropped too. Clearing old entries first stops repeated
                // runs from stacking duplicates.
                for (var i = 0; i < lines.Count;)
                {
                    var l = lines[i];
                    if ((l.IndexOf("MS_ADDINPATH", System.StringComparison.CurrentCultureIgnoreCase) >= 0 &&
                         l.IndexOf("MineModeller", System.StringComparison.CurrentCultureIgnoreCase) >= 0) ||
                        (l.IndexOf("MS_GUIDGNLIBLIST", System.StringComparison.CurrentCultureIgnoreCase) >= 0 && 
                         l.IndexOf("MineModeller", System.StringComparison.CurrentCultureIgnoreCase) >= 0))
                    {
                        _message += $"\r\nRemoved entry: {l}";
                        lines.RemoveAt(i);
                    }
                    else
                        i++;
                }

                lines.Add($"MS_ADDINPATH > {ExecutingFolder}");
                _message += $"\r\nAdded entry: {lines.Last()}";
 
                lines.Add($"MS_GUIDGNLIBLIST > {ExecutingFolder}/dgn/*.dgnlib");
                _message += $"\r\nAdded entry: {lines.Last()}";

                File.WriteAllLines(prefs, lines);
            }
            catch (System.Exception x)
            {
                // A failure in the loop or the write returns false with the exception text as the
                // error, while Message keeps whatever was logged before it.
                _errorCode = x.Message;
                return false;
            }
            return true;
        }

        private string _errorCode;
        private string _message = "";
    }
}
