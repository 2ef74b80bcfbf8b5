using System.ComponentModel;

namespace BrireLix.Spatial.Controls.Pallette
{
    using System;
    using System.IO;
    using System.Xml;

    /// <summary>
    /// A collection of PalletteItems.
    /// </summary>
    /// <remarks>
    /// This is a form of BindingList.
    /// </remarks>
    public class PallatteItemList : BindingList<PalletteItem>
    {
        /// <summary>
        /// The application name
        /// </summary>
        public static string AppName = "Ss1Mm2Ee3TtYy4";

        private string m_Name;
        private string m_Extension;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <remarks>
        /// Gets or sets the Name of the <see cref="PallatteItemList"/>.
        /// </remarks>
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// Gets or sets the extension.
        /// </summary>
        /// <remarks>
        /// Gets or sets the file extension to use to access the data. Typically this is set in code before any serialization or de-serialization operations.
        /// </remarks>
        public string Extension
        {
            get { return m_Extension; }
            set { m_Extension = value; }
        }

        #region Xml Routines
        /// <summary>
        /// Emits XML data from the <see cref="PallatteItemList"/> to an <see cref="XmlWriter"/>.
        /// </summary>
        /// <remarks>
        /// ToXml writes all the data for the <see cref="PalletteItem"/> objects in this collection to the <paramref name="xw"/> parameter provided as a list of Xml nodes.
        /// </remarks>
        /// <param name="xw">
        /// An instance of <see cref="XmlWriter"/> (not <see langword="null"/>).
        /// </param>
        public void ToXml(XmlWriter xw)
        {
            // Writes a PalletteItemList element with Name and Extension attributes, then one child
            // element per item. AppendFromXml reads back this same layout.
            xw.WriteStartElement("PalletteItemList");
            xw.WriteAttributeString("Name", m_Name);
            xw.WriteAttributeString("Extension", m_Extension);
            foreach (PalletteItem item in this)
            {
                item.ToXml(xw);
            }
            xw.WriteEndElement();
        }

        /// <summary>
        /// Deserializes an instance of a <see cref="PallatteItemList"/> from an XML node
        /// </summary>
        /// <param name="elt">
        /// An <see cref="XmlNode"/> containing the elements of a <see cref="PallatteItemList"/> (not <see langword="null"/>).
        /// </param>
        public void FromXml(XmlNode elt)
        {
            // FromXml replaces the current items. AppendFromXml keeps them and adds the loaded
            // ones after them.
            Clear();
            AppendFromXml(elt);
        }

        /// <summary>
        /// Deserializes an instance of a <see cref="PallatteItemList"/> from an XML node
        /// </summary>
        /// <param name="elt">
        /// A <see cref="XmlNode"/> containing the elements of a <see cref="PallatteItemList"/> (not null).
        /// </param>
        public void AppendFromXml(XmlNode elt)
        {
            // Throws if the root is not PalletteItemList. Name and Extension are overwritten by
            // the file's values, and become null when the attributes are missing.
            if (elt.Name != "PalletteItemList")
            {
                throw new Exception("Error reading the PalletteItemList settings");
            }
            m_Name = XmlHelper.Attribute(elt, "Name", null);
            m_Extension = XmlHelper.Attribute(elt, "Extension", null);
            foreach (XmlElement item in elt.SelectNodes("PalletteItem"))
            {
                PalletteItem item1 = new PalletteItem();
                item1.FromXml(item);
                Add(item1);
            }
        }
        #endregion
       
       /// <summary>
       /// Returns the default storage folder for the <see cref="PallatteItemList"/>
       /// </summary>
       /// <remarks>
       /// The operation is accomplished by concatenating the user application data folder with the application specific path and the string 'Palette'.
       /// </remarks>
       /// <returns>
       /// A <see cref="string"/> containing the full directory path for this specific <see cref="PallatteItemList"/>
       /// </returns>
        public string DefaultFolder()
        {
            // The folder is the user's application data folder plus AppName plus Palette. It is
            // created if it does not exist, so callers can write to it straight away.
            string appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string path = Path.Combine(Path.Combine(appDataFolder, AppName), "Palette");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }

       /// <summary>
       /// Returns the default storage path for the <see cref="PallatteItemList"/>
       /// </summary>
       /// <remarks>
       /// The operation is accomplished by retrieving the <see cref="DefaultFolder"/>, the <see cref="m_Name"/> and <see cref="m_Extension"/> fields.
       /// </remarks>
       /// <returns>
       /// A <see cref="string"/> containing the full directory path for this specific <see cref="PallatteItemList"/>
       /// </returns>
        public string DefaultPath()
        {
            // ChangeExtension replaces any extension already on the name. With a null extension,
            // the extension is removed.
            return Path.ChangeExtension(Path.Combine(DefaultFolder(), m_Name), m_Extension);
        }

       /// <summary>
       /// Serializes the 
       /// </summary>
       /// <remarks><see cref="PallatteItemList"/>
       /// The method generates a Xml file based on the current collection of <see cref="PalletteItem"/> objects
       /// </remarks>
       /// <param name="path">
       /// A <see cref="string"/> containing the full directory path of the file that is to be saved. If the parameter is <see langword="null"/> then
       /// the method calls on <see cref="DefaultPath"/>.
       /// </param>
        public void Save(string path)
        {
            // A null, empty or whitespace path falls back to DefaultPath, which needs Name to be
            // set.
            if (string.IsNullOrWhiteSpace(path))
            {
                path = DefaultPath();
            }
            using (XmlWriter xw = XmlWriter.Create(path))
            {
                ToXml(xw);
                xw.Close();
            }
        }

       /// <summary>
       /// Loads the Xml file denoted by the parameter <paramref name="path"/>.
       /// </summary>
       /// <remarks>
       /// The operation makes use of the <see cref="DefaultPath"/> method if the parameter <paramref name="path"/> is <see langword="null"/> or <see cref="string.Empty"/>. 
       /// If the file <paramref name="path"/> does not exist on the computer then the method simply returns.
       /// </remarks>
       /// <param name="path">
       /// A <see cref="string"/> denoting a full directory path to an existing file.
       /// </param>
        public void Load(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                path = DefaultPath();
            }
            // A missing file is not an error. The list is left unchanged.
            if (!File.Exists(path))
            {
                return;
            }
            XmlDocument doc = new XmlDocument();
            // A null resolver stops the document from fetching external resources such as DTDs
            // while loading.
            doc.XmlResolver = null;
            doc.Load(path);
            FromXml(doc.DocumentElement);
        }

       /// <summary>
       /// Appends data from the supplied file denoted by the file path <paramref name="path"/> 
       /// </summary>
       /// <remarks>
       /// Instead of a clear and a load then only the append function is used to retrieve data from the Xml file.
       /// </remarks>
       /// <param name="path">
        /// A <see cref="string"/> denoting a full directory path to an existing file.
       /// </param>
        public void Append(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                path = DefaultPath();
            }
            if (!File.Exists(path))
            {
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(path);
            AppendFromXml(doc.DocumentElement);
        }

    }
}
