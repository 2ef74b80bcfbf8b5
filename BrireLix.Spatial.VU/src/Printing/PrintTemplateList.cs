/*
 * Holds named print templates as raw XML and tracks whether any have changed since they were last
 * read or written. The list reports Modified after rows are added, removed or reset, or after any
 * item's Xml is set to a new value. ReadXML and WriteXML clear both kinds of flag, and setting
 * Modified pushes the value to every item.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;

namespace BrireLix.Spatial.VU.Printing
{
    public class PrintTemplateItem
    {
        string m_name;
        string m_xml;
        bool m_modified = false;

        public string Name 
        {
            get { return m_name; }
            set { m_name = value; }
        }
        public string Xml
        {
            get { return m_xml; }
            // Assigning the same Xml again leaves the item unmodified.
            set { if (m_xml != value)
                {
                    m_modified = true;
                }
                m_xml = value;
            }
        }

        public bool Modified
        {
            get { return m_modified; }
            set { m_modified = value; }
        }
    }

    public class PrintTemplateList : BindingList<PrintTemplateItem>, IXmlPersistable
    {
		public const string PrintTemplatesEntityName = "PrintTemplates";

        /// <summary>
        /// This flag covers changes to the list itself and is kept apart from the items' own flags.
        /// </summary>
        bool m_modified;

        public PrintTemplateList()
        {
            // Adds, removes and resets raise ListChanged. Edits to an item's Xml are tracked by
            // that item's own flag.
            this.ListChanged += new ListChangedEventHandler(OnListChanged);
        }

        public void ReadXML(System.Xml.XmlNode xn)
        {
            Clear();
            foreach (System.Xml.XmlNode d in xn.SelectNodes(StringTable.apa(-488129395)))
            {
                PrintTemplateItem spu = new PrintTemplateItem();
                spu.Name = XmlHelper.Attribute(d, StringTable.apa(-488139338), null);
                spu.Xml = d.InnerXml;
                this.Add(spu);
            }
            // Clear, Add and the Xml assignments above all set flags, so both kinds are reset here
            // to mark the freshly read list as unchanged.
            this.Modified = false;
        }

        public void WriteXML(System.Xml.XmlWriter xw, bool serializeData = true)
        {
            xw.WriteStartElement(StringTable.apa(-488123588));
            foreach (PrintTemplateItem pti in this)
            {
                xw.WriteStartElement(StringTable.apa(-488129395));
                xw.WriteAttributeString(StringTable.apa(-488139338), pti.Name);
                // Template XML is written verbatim, just as it was read through InnerXml.
                xw.WriteRaw(pti.Xml);
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
            this.Modified = false;
        }

        public bool Modified
        {
            get {
                foreach (PrintTemplateItem pti in this)
                {
                    if (pti.Modified)
                    {
                        return true;
                    }
                }
                return m_modified; 
            }
            set { 
                m_modified = value;
                foreach (PrintTemplateItem pti in this)
                {
                    pti.Modified = value;
                }
            }
        }

        void OnListChanged(object sender, ListChangedEventArgs e)
        {
            m_modified = true;
        }
    }
}
