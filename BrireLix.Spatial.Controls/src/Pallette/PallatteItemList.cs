/*
 * Holds a named, bindable list of palette items and persists it as one XML file, with a
 * PalletteItemList root carrying Name and Extension and one PalletteItem child per item. Load
 * replaces the contents from a file and Append adds to them. Save, Load and Append fall back to a
 * default path under the user's application data folder built from Name and Extension, so both
 * must be set before calling them without a path.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.IO;

namespace BrireLix.Spatial.Controls.Pallette
{
    public class PallatteItemList:BindingList<PalletteItem>
    {
        /// <summary>
        /// Static and public, so changing it moves the default folder for every list.
        /// </summary>
        public static string AppName = "BrireLix.Spatial.Controls";
        private string _Name;
        private string _Extension;

        public string Name { get => _Name; set => _Name = value; }
        public string Extension { get => _Extension; set => _Extension = value; }

        private const string PalletteItemListElementName = "PalletteItemList";
        private const string NameAttributeName = "Name";
        private const string ExtensionAttributeName = "Extension";

        public void ToXml(XmlWriter xw)
        {
            xw.WriteStartElement(PalletteItemListElementName);
            xw.WriteAttributeString(NameAttributeName, _Name);
            xw.WriteAttributeString(ExtensionAttributeName, _Extension);

            foreach (var item in this)
                item.ToXml(xw);

            xw.WriteEndElement();
        }

        public void FromXml(XmlNode elt)
        {
            // Clearing first is the only difference from AppendFromXml.
            Clear();

            AppendFromXml(elt);
        }

        public void AppendFromXml(XmlNode elt)
        {
            if (elt.Name != PalletteItemListElementName)
                throw new Exception("Expected aPalletteItemList element");

            // Each appended file overwrites Name and Extension, so after several appends they hold
            // the last file's values; a missing attribute gives null.
            this._Name = XmlHelper.Attribute(elt, NameAttributeName, (string)null);
            this._Extension = XmlHelper.Attribute(elt, ExtensionAttributeName, (string)null);

            // Only direct PalletteItem children are read; other child elements are ignored.
            foreach (XmlElement eltItem in elt.SelectNodes(PalletteItem.PalletteItemEntityName))
            {
                PalletteItem pi = new PalletteItem();
                pi.FromXml(eltItem);
                this.Add(pi);
            }
        }

        public string DefaultFolder()
        {
            string folder = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),AppName), "Palletes");
            // Creates the folder on demand so a save to the default path has a directory to write
            // into.
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);
            return folder;
        }

        public string DefaultPath()
        {
            // For example, Name "Symbols" and Extension "pal" give the file Symbols.pal inside the
            // Palletes folder.
            return Path.ChangeExtension(Path.Combine(DefaultFolder(), _Name),_Extension);
        }

        public void Save(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                path = DefaultPath();

            using (XmlWriter xw = XmlWriter.Create(path))
            {
                this.ToXml(xw);
                xw.Close();
            }
        }

        public void Load(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                path = DefaultPath();

            // A missing file returns quietly, leaving the list as it was rather than cleared.
            if (!File.Exists(path))
                return;

            var xdoc = new XmlDocument();
            xdoc.Load(path);
            FromXml(xdoc.DocumentElement);
        }

        public void Append(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                path = DefaultPath();

            if (!File.Exists(path))
                return;

            var xdoc = new XmlDocument();
            xdoc.Load(path);
            AppendFromXml(xdoc.DocumentElement);
        }
    }
}
