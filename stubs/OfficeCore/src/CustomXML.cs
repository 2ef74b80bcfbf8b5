// Stand-in for the Office core library (office.dll), not served: a workbook's custom XML parts, each one an
// XML document in memory. Collections are 1-based, as in Office. Namespace declarations are not listed as attributes.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Microsoft.Office.Core
{
    /// <summary>
    /// Each part keeps its XML as a System.Xml document in memory, and nodes and node lists wrap
    /// that document's nodes; SelectByNamespace gives a new collection, but a part deleted from it
    /// still leaves the collection that created it.
    /// </summary>
    public class CustomXMLParts : IEnumerable
    {
        private readonly List<CustomXMLPart> _parts;
        public CustomXMLParts() { _parts = new List<CustomXMLPart>(); }
        private CustomXMLParts(List<CustomXMLPart> parts) { _parts = parts; }

        public int Count => _parts.Count;
        public CustomXMLPart this[object index] => _parts[System.Convert.ToInt32(index) - 1];

        /// <summary>
        /// The SchemaCollection argument is ignored in this stub, so the XML is never checked
        /// against a schema; Office uses it to validate the part.
        /// </summary>
        public CustomXMLPart Add(string XML = "", object SchemaCollection = null)
        {
            var part = new CustomXMLPart(this);
            if (!string.IsNullOrEmpty(XML)) part.LoadXML(XML);
            _parts.Add(part);
            return part;
        }

        public CustomXMLParts SelectByNamespace(string NamespaceURI) =>
            new CustomXMLParts(_parts.Where(p => p.NamespaceURI == NamespaceURI).ToList());

        internal void Remove(CustomXMLPart part) => _parts.Remove(part);
        public IEnumerator GetEnumerator() => _parts.GetEnumerator();
    }

    public class CustomXMLPart
    {
        private readonly CustomXMLParts _owner;
        private XmlDocument _doc = new XmlDocument();
        internal CustomXMLPart(CustomXMLParts owner) { _owner = owner; }

        public string NamespaceURI => _doc.DocumentElement?.NamespaceURI ?? "";
        public string XML => _doc.OuterXml;
        public CustomXMLNode DocumentElement => _doc.DocumentElement == null ? null : new CustomXMLNode(_doc.DocumentElement);

        public bool LoadXML(string XML)
        {
            var doc = new XmlDocument();
            doc.LoadXml(XML);
            _doc = doc;
            return true;
        }

        public bool Load(string FilePath)
        {
            var doc = new XmlDocument();
            doc.Load(FilePath);
            _doc = doc;
            return true;
        }

        public void Delete() => _owner.Remove(this);
    }

    public class CustomXMLNode
    {
        private readonly XmlNode _node;
        internal CustomXMLNode(XmlNode node) { _node = node; }

        public string BaseName => _node is XmlElement || _node is XmlAttribute ? _node.LocalName : _node.Name;
        public string NamespaceURI => _node.NamespaceURI;
        public string NodeValue => _node.Value;
        public MsoCustomXMLNodeType NodeType => (MsoCustomXMLNodeType)(int)_node.NodeType;
        public string Text { get => _node.InnerText; set => _node.InnerText = value; }
        public string XML => _node.OuterXml;

        public CustomXMLNodes Attributes => new CustomXMLNodes(_node.Attributes == null ? new List<XmlNode>()
            : _node.Attributes.Cast<XmlAttribute>().Where(a => a.NamespaceURI != "http://www.w3.org/2000/xmlns/").Cast<XmlNode>().ToList());
        public CustomXMLNodes ChildNodes => new CustomXMLNodes(_node.ChildNodes.Cast<XmlNode>().ToList());
    }

    // The node kinds number as the XML DOM's, which NodeType hands on.
    public enum MsoCustomXMLNodeType { msoCustomXMLNodeElement = 1 }

    public class CustomXMLNodes : IEnumerable
    {
        private readonly List<XmlNode> _nodes;
        internal CustomXMLNodes(List<XmlNode> nodes) { _nodes = nodes; }
        public int Count => _nodes.Count;
        public CustomXMLNode this[int index] => new CustomXMLNode(_nodes[index - 1]);
        public IEnumerator GetEnumerator() => _nodes.Select(n => new CustomXMLNode(n)).GetEnumerator();
    }

    public enum MsoCTPDockPosition
    {
        msoCTPDockPositionLeft = 0,
        msoCTPDockPositionTop = 1,
        msoCTPDockPositionRight = 2,
        msoCTPDockPositionBottom = 3,
        msoCTPDockPositionFloating = 4
    }
}
