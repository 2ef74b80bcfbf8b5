using System.ComponentModel;

namespace BrireLix.Spatial.Controls.Pallette
{
    /// <summary>
    /// Palette functions
    /// </summary>
    public class PalletteItem
    {
        /// <summary>
        /// The palette Item entity Name
        /// </summary>
        public const string PalletteItemEntityName = "PalletteItem";

        private string m_Name;
        private string m_Description;
        private string m_Xml;
        private System.Drawing.Image m_Image;

        /// <summary>Gets the Name of the thing</summary>
        /// <remarks>Basically, this represents the name of a specific <see cref="PalletteItem"/>.
        /// </remarks>
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <remarks>A typically longer piece of text that describes the <see cref="PalletteItem"/>
        /// </remarks>
        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        /// <summary>
        /// Gets or sets the XML.
        /// </summary>
        /// <remarks>Returns the text that represents this Xml from the source file of the xml</remarks>
        public string Xml
        {
            get { return m_Xml; }
            set { m_Xml = value; }
        }

        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        /// <remarks>Gets or sets the <see cref="System.Drawing.Image"/> of the <see cref="PalletteItem"/>.</remarks>
        /// <value>
        /// The image.
        /// </value>
        public System.Drawing.Image Image
        {
            get { return m_Image; }
            set
            {
                m_Image = value;
            }
        }

        #region Xml Routines
        /// <summary>
        /// Emits XML data from the <see cref="PalletteItem"/> to an <see cref="System.Xml.XmlWriter"/>.
        /// </summary>
        /// <remarks>
        /// ToXml writes all the data for the <see cref="PalletteItem"/> to the <paramref name="xw"/> parameter provided as an Xml node.
        /// </remarks>
        /// <param name="xw">
        /// An instance of <see cref="System.Xml.XmlWriter"/> (not <see langword="null"/>).
        /// </param>
        public void ToXml(System.Xml.XmlWriter xw)
        {
			// Writes a PalletteItem element with Name and Description attributes, an Xml child
			// (always written, possibly empty), and an Image child only when an image is set.
			xw.WriteStartElement("PalletteItem");
            xw.WriteAttributeString("Name", m_Name);
            xw.WriteAttributeString("Description", m_Description);
            xw.WriteStartElement("Xml");
            if (!string.IsNullOrWhiteSpace(m_Xml))
            {
                // The stored Xml string is copied in as real nodes rather than escaped text. It
                // must therefore be well-formed, or XmlReader throws.
                System.Xml.XmlReader xr = System.Xml.XmlReader.Create(new System.IO.StringReader(m_Xml));
                xr.MoveToContent();
                xw.WriteNode(xr, false);
            }
            xw.WriteEndElement();
            if (m_Image != null)
            {
                xw.WriteStartElement("Image");
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                m_Image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                // GetBuffer returns the whole internal buffer, which can be longer than ms.Length.
                byte[] bytes = ms.GetBuffer();
                xw.WriteBase64(bytes, 0, (int)ms.Length);
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
        }

        /// <summary>
        /// Deserializes an instance of a <see cref="PalletteItem"/> from an XML node
        /// </summary>
        /// <param name="elt">
        /// An <see cref="System.Xml.XmlNode"/> containing the elements of a <see cref="PalletteItem"/> (not <see langword="null"/>).
        /// </param>
        public void FromXml(System.Xml.XmlNode elt)
        {
            if (elt.Name != "PalletteItem")
            {
                throw new System.Exception("Error reading the PalletteItem settings");
            }
            // Missing attributes become empty strings. Xml and Image keep their previous values
            // when those child nodes are absent.
            m_Name = XmlHelper.Attribute(elt, "Name", string.Empty);
            m_Description = XmlHelper.Attribute(elt, "Description", string.Empty);
            System.Xml.XmlNode xml = elt.SelectSingleNode("Xml");
            if (xml != null)
            {
				// InnerXml reads the child markup back as a string, which mirrors how ToXml wrote
				// it with WriteNode.
				m_Xml = xml.InnerXml;
				}
            System.Xml.XmlNode image = elt.SelectSingleNode("Image");
            if (image != null)
            {
                System.Xml.XmlNodeReader xr = new System.Xml.XmlNodeReader(image);
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                System.IO.BinaryWriter bw = new System.IO.BinaryWriter(ms);
		        byte[] bytes = new byte[32768];
                // Moves the reader onto the Image element, so ReadElementContentAsBase64 can
                // decode its text in 32 KB chunks.
                xr.Read();
		        int read; 
                while((read = xr.ReadElementContentAsBase64(bytes, 0, bytes.Length)) > 0)
                {
                    bw.Write(bytes, 0, read);                    
                }
                // The stream stays open because Image.FromStream needs it for the life of the
                // image. An empty Image element leaves m_Image unchanged.
                if (ms.Length > 0)
                {
                    ms.Position = 0;
                    m_Image = System.Drawing.Image.FromStream(ms) ;
                }
            }
        }
        #endregion

    }
}
