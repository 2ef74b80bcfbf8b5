using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace BrireLix.Spatial.Controls.Addins
{
    /// <summary>
    /// One add-in known to the host: whether the user has it enabled, whether it is started now, and
    /// the last error it raised. The enabled flags are kept by add-in name as a small XML list
    /// (&lt;Addins&gt;&lt;Addin Name="..." Enabled="true"/&gt;&lt;/Addins&gt;).
    /// </summary>
    public class AddinEntry
    {
        public AddinEntry(ISpatialVUAddin addin)
        {
            Addin = addin;
        }

        public ISpatialVUAddin Addin { get; private set; }

        public string Name { get { return Addin?.Name; } }

        public bool Enabled { get; set; }

        public bool Loaded { get; set; }

        public Exception LastException { get; set; }

        /// <summary>The enabled flags by add-in name; empty for empty or unreadable text.</summary>
        public static Dictionary<string, bool> ReadListXml(string xml)
        {
            var result = new Dictionary<string, bool>();
            if (string.IsNullOrWhiteSpace(xml)) return result;
            try
            {
                foreach (var e in XElement.Parse(xml).Elements("Addin"))
                {
                    string name = (string)e.Attribute("Name");
                    bool enabled;
                    if (name != null && bool.TryParse((string)e.Attribute("Enabled"), out enabled))
                        result[name] = enabled;
                }
            }
            catch (System.Xml.XmlException)
            {
            }
            return result;
        }

        public static string GetListXml(IEnumerable<AddinEntry> entries)
        {
            var root = new XElement("Addins");
            foreach (var entry in entries)
                root.Add(new XElement("Addin", new XAttribute("Name", entry.Name ?? string.Empty), new XAttribute("Enabled", entry.Enabled)));
            return root.ToString(SaveOptions.DisableFormatting);
        }
    }
}
