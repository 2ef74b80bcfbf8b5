/*
 * Holds lookup entries, each a value, a display string and a description, and saves and loads a
 * list of them as XML. WriteXML emits a LookupValues element with one LookupItem child per entry,
 * with value and display as attributes and the description as text. ReadXML reads those children
 * back in the same order.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Drawing.Design;
using System.Xml.Schema;

namespace BrireLix.Spatial.VU.Columns
{
    public class LookupItem
    {
        /// <summary>
        /// All three strings start empty rather than null, so an unset item still writes valid
        /// attributes.
        /// </summary>
        private string fValue = string.Empty;
        private string fDisplay = string.Empty;
        private string fDescription = string.Empty;

        public LookupItem()
        {
        }

        public string Value
        {
            get
            {
                return fValue;
            }
            set
            {
                fValue = value;
            }
        }

        public string Display
        {
            get
            {
                return fDisplay;
            }
            set
            {
                fDisplay = value;
            }
        }

        public string Description
        {
            get
            {
                return fDescription;
            }
            set
            {
                fDescription = value;
            }
        }
    }

    public class LookupItemList : BindingList<LookupItem>, IXmlPersistable
    {
        public LookupItemList()
            : base()
        {
        }

        /// <summary>
        /// Wraps the source's items in a new list; the items themselves are not cloned.
        /// </summary>
        public LookupItemList(LookupItemList rhs)
            :base(rhs)
        {
        }

        public void ReadXML(XmlNode xn)
        {
            // Reading replaces the current entries. The node's own name is not checked, and a
            // missing attribute reads as an empty string.
            this.Clear();
            foreach (XmlElement xeValue in xn.SelectNodes("LookupItem"))
            {
                LookupItem item = new LookupItem();
                item.Value = XmlHelper.Attribute(xeValue, "value", string.Empty);
                item.Display = XmlHelper.Attribute(xeValue, "display", string.Empty);
                // The description is the element's text content.
                item.Description = xeValue.InnerText;
                this.Add(item);
            }
        }

        public void WriteXML(XmlWriter xw, bool serializeData = true)
        {
            // ColumnProperties.ReadXML selects this element name when it reads the lookup values
            // back.
            xw.WriteStartElement("LookupValues");

            foreach (LookupItem item in this)
            {
                xw.WriteStartElement("LookupItem");
                xw.WriteAttributeString("value", item.Value);
                xw.WriteAttributeString("display", item.Display);

                // The description is written as escaped text content, which ReadXML recovers
                // through InnerText.
                xw.WriteString(item.Description);

                xw.WriteEndElement();
            }
            xw.WriteEndElement();
        }
    }
}
