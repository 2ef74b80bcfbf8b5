using System.Collections.Generic;
using System.IO;

namespace BrireLix.Spatial.LayerLoaders
{
    /// <summary>
    /// The WMS downloads kept between sessions: each request address maps to a file in the cache folder (Location, a
    /// "WMSCache" folder under the given one), listed in an index file there.
    /// </summary>
    public class RetrievalCacheManager
    {
        private const string IndexName = "index.txt";
        private readonly Dictionary<string, string> files = new Dictionary<string, string>();

        public RetrievalCacheManager(string folder)
        {
            Location = Path.Combine(folder, "WMSCache");
            Directory.CreateDirectory(Location);
        }

        public string Location { get; }

        /// <summary>Reads the index, dropping entries whose files are gone.</summary>
        public void LoadCache()
        {
            files.Clear();
            string index = Path.Combine(Location, IndexName);
            if (!File.Exists(index))
                return;
            foreach (string line in File.ReadAllLines(index))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0 && File.Exists(line.Substring(tab + 1)))
                    files[line.Substring(0, tab)] = line.Substring(tab + 1);
            }
        }

        public bool Contains(string key) => key != null && files.ContainsKey(key);

        public string GetFile(string key) => Contains(key) ? files[key] : null;

        /// <summary>Records a downloaded file under its request address; keep writes the index so later sessions find it.</summary>
        public void AddDownload(string key, string file, bool keep)
        {
            files[key] = file;
            if (!keep)
                return;
            var lines = new List<string>();
            foreach (KeyValuePair<string, string> entry in files)
                lines.Add(entry.Key + "\t" + entry.Value);
            File.WriteAllLines(Path.Combine(Location, IndexName), lines);
        }
    }
}
