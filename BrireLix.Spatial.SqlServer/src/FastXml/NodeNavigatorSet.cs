/*
 * Saves and restores a list of navigators as XML. Each navigator becomes a NodeNavigator element
 * whose name and path attributes hold its label and its ToString text, including any ?@attribute
 * suffix. Reading parses that text back through TextValue.
 */
using System;
using System.ComponentModel;
using System.Text; 

namespace BrireLix.Spatial.SqlServer.FastXml
{
    public class NodeNavigatorSet : BindingList<NodeNavigator>
    {
        public NodeNavigatorSet() { }

        public void WriteXml(System.Xml.XmlWriter xw)
        {
            xw.WriteStartElement("NodeNavigatorSet");
            foreach (NodeNavigator nav in this)
            {
                xw.WriteStartElement("NodeNavigator");
                xw.WriteAttributeString("name", nav.Name);
                xw.WriteAttributeString("path", nav.ToString());
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
        }

        public void ReadXml(System.Xml.XmlNode node)
        {
            if (node.Name != "NodeNavigatorSet") throw new SpatialVUException("Expected NodeNavigatorSet");
            // Replaces the list rather than appending to it. A path with trailing unparsed text
            // throws SpatialVUException partway through, leaving only the navigators read so far.
            this.Clear(); 
            foreach (System.Xml.XmlNode navNode in node.SelectNodes("NodeNavigator"))
            {
                NodeNavigator nav = new NodeNavigator();
                nav.Name = XmlHelper.Attribute(navNode, "name", "");
                nav.TextValue = XmlHelper.Attribute(navNode, "path", "");
                this.Add(nav);
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            using (System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create(sb))
                WriteXml(xw);

            return sb.ToString();
        }

        public void FromString(string st)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // The string must be one XML document whose root is NodeNavigatorSet, or ReadXml
            // throws.
            doc.LoadXml(st);
            ReadXml(doc.DocumentElement);
        }
    }
}
