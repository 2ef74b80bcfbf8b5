// Stand-in for DevExpress (WinForms): the layout persistence shared by the grid, tree list, docking and bars stand-ins.
// A layout is a small XML document of named entries with attributes, written to a file, a stream or the registry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace DevExpress.Utils
{
    internal static class LayoutStore
    {
        public static void Save(Stream stream, string kind, IEnumerable<XElement> entries)
        {
            var doc = new XDocument(new XElement("XtraSerializer", new XAttribute("kind", kind), entries));
            doc.Save(stream);
        }
        public static IEnumerable<XElement> Load(Stream stream)
        {
            XDocument doc;
            try { doc = XDocument.Load(stream); } catch (System.Xml.XmlException) { yield break; }
            foreach (var e in doc.Root.Elements()) yield return e;
        }
        public static void SaveFile(string path, string kind, IEnumerable<XElement> entries) { using (var s = File.Create(path)) Save(s, kind, entries); }
        public static IEnumerable<XElement> LoadFile(string path) { if (!File.Exists(path)) return new XElement[0]; using (var s = File.OpenRead(path)) return new List<XElement>(Load(s)); }
        public static void SaveRegistry(string path, string kind, IEnumerable<XElement> entries)
        {
            var ms = new MemoryStream(); Save(ms, kind, entries);
            using (var k = OpenKey(path, true)) k?.SetValue("Layout", System.Text.Encoding.UTF8.GetString(ms.ToArray()));
        }
        public static IEnumerable<XElement> LoadRegistry(string path)
        {
            using (var k = OpenKey(path, false))
            {
                var v = k?.GetValue("Layout") as string;
                if (v == null) return new XElement[0];
                return new List<XElement>(Load(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(v))));
            }
        }
        static Microsoft.Win32.RegistryKey OpenKey(string path, bool write)
        {
            var root = Microsoft.Win32.Registry.CurrentUser;
            foreach (var prefix in new[] { "HKEY_CURRENT_USER\\", "HKCU\\" }) if (path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) path = path.Substring(prefix.Length);
            if (path.StartsWith("HKEY_LOCAL_MACHINE\\", StringComparison.OrdinalIgnoreCase)) { root = Microsoft.Win32.Registry.LocalMachine; path = path.Substring(19); }
            return write ? root.CreateSubKey(path) : root.OpenSubKey(path);
        }
        public static string Attr(XElement e, string name) => e.Attribute(name)?.Value;
        public static int IntAttr(XElement e, string name, int def) => int.TryParse(Attr(e, name), out var v) ? v : def;
        public static bool BoolAttr(XElement e, string name, bool def) => bool.TryParse(Attr(e, name), out var v) ? v : def;
    }
}
