/*
 * Serializes one palette entry to and from an XML element. The element holds the name and
 * description as attributes, a Data child with the entry's embedded XML, and an optional Image
 * child with the picture as base64 PNG bytes. ToXml and FromXml mirror each other, so the element
 * and attribute names must stay in step between them.
 */
using System;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Drawing.Imaging;

namespace BrireLix.Spatial.Controls.Pallette
{
    public class PalletteItem
    {
        string _Name;
        string _Description;
        string _Xml;
        Image _Image;

        /// <summary>
        /// Public because the list finds its child entries by this element name.
        /// </summary>
        public const string PalletteItemEntityName = "PalletteItem";
        private const string NameAttributeName = "Name";
        private const string DescriptionAttributeName = "Description";
        private const string DataElementName = "Data";
        private const string ImageElementName = "Image";

        public string Name { get => _Name; set => _Name = value; }
        public string Description { get => _Description; set => _Description = value; }
        public string Xml { get => _Xml; set => _Xml = value; }
        public Image Image { get => _Image; set => _Image = value; }

        public void ToXml(XmlWriter xw)
        {
            xw.WriteStartElement(PalletteItemEntityName);
            xw.WriteAttributeString(NameAttributeName, _Name);
            xw.WriteAttributeString(DescriptionAttributeName, _Description);
            xw.WriteStartElement(DataElementName);
            // Blank XML gives an empty Data element; otherwise the fragment is parsed and copied
            // as real nodes rather than escaped text, so it must be well-formed with one root.
            if (!string.IsNullOrWhiteSpace(_Xml))
            {
                XmlReader xr = XmlReader.Create(new StringReader(_Xml));
                // Skips any declaration or leading whitespace so WriteNode starts at the root
                // element.
                xr.MoveToContent();
                xw.WriteNode(xr, false);
            }
            xw.WriteEndElement();

            if (_Image != null)
            {
                xw.WriteStartElement(ImageElementName);
                MemoryStream ms = new MemoryStream();
                _Image.Save(ms, ImageFormat.Png);
                byte[] bytes = ms.ToArray();
                xw.WriteBase64(bytes, 0, bytes.Length);
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
        }

        public void FromXml(XmlNode elt)
        {
            if (elt.Name != PalletteItemEntityName)
                throw new Exception("Expected a PalletteItem element");

            this._Name = XmlHelper.Attribute(elt, NameAttributeName, "");
            this._Description = XmlHelper.Attribute(elt, DescriptionAttributeName, "");
            var xdat = elt.SelectSingleNode(DataElementName);
            // InnerXml reads back the nodes ToXml copied inside Data; without a Data element the
            // previous _Xml is kept.
            if (xdat != null)
                _Xml = xdat.InnerXml;

            var ximg = elt.SelectSingleNode(ImageElementName);
            if (ximg!=null)
            {
                XmlNodeReader xr = new XmlNodeReader(ximg);
                MemoryStream ms = new MemoryStream();
                BinaryWriter bw = new BinaryWriter(ms);
                int bufferSize = 32768;
                byte[] buffer = new byte[bufferSize];
                int readCount;
#pragma warning disable 612
                // This first Read moves onto the Image element itself, so
                // ReadElementContentAsBase64 can decode its text in chunks of up to 32768 bytes
                // until it returns 0.
                xr.Read();
                while ((readCount = xr.ReadElementContentAsBase64(buffer, 0, buffer.Length)) > 0)
#pragma warning restore 612
                    bw.Write(buffer, 0, readCount);

                // An empty Image element keeps the previous picture; the rewind is needed because
                // writing left the stream at its end.
                if (ms.Length > 0)
                {
                    ms.Position = 0;
                    _Image = Image.FromStream(ms);
                }
            }
        }
    }
}
