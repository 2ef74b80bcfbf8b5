/*
 * Keeps an ordered, bindable list of strategy items and converts it to and from a StrategyList XML
 * element, in which each item is a StrategyItem element with four attributes. ToString and
 * FromString wrap this as text, so a list saved with one loads back with the other.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace BrireLix.Spatial.RoutingDB.QVRW
{
    /// <summary>
    /// A list of parameters for the sequencing strategy.
    /// </summary>
    public class StrategyItemList : BindingList<StrategyItem>
    {
        public StrategyItemList()
        {
        }

        public void WriteXml(XmlWriter xw)
        {
            xw.WriteStartElement("StrategyList");

            foreach (StrategyItem Item in this)
            {
                xw.WriteStartElement("StrategyItem");
                xw.WriteAttributeString("Name", Item.Name);
                xw.WriteAttributeString("Value", Item.Value.ToString());
                xw.WriteAttributeString("Use", Item.Use.ToString());
                xw.WriteAttributeString("TimeOut", Item.TimeOut.ToString());
                xw.WriteEndElement();
            }

            xw.WriteEndElement();
        }


        public void ReadXml(XmlNode node)
        {
            if (node.Name != "StrategyList")
            {
                throw new Exception("XmlNode.Name != StrategyList : " + node.Name);
            }

            // Clearing first makes reading replace the list rather than append to it; as a
            // BindingList it raises change events for the clear and for each added item.
            Clear();
            foreach (XmlNode Node in node.SelectNodes("StrategyItem"))
            {
                StrategyItem NewItem = new StrategyItem();
                // Fallbacks passed for absent attributes: empty name, value 0, not used, timeout
                // 30.
                NewItem.Name = XmlHelper.Attribute(Node, "Name", string.Empty);
                NewItem.Value = XmlHelper.AttributeInt(Node, "Value", 0);
                NewItem.Use = XmlHelper.AttributeBool(Node, "Use", false);
                NewItem.TimeOut = XmlHelper.AttributeInt(Node, "TimeOut", 30);
                this.Add(NewItem);
            }
        }

        /// <summary>
        /// Serializes a configuration as string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            XmlWriter xw = XmlWriter.Create(sb);
            WriteXml(xw);
            // Flush pushes buffered output into the StringBuilder; without it the returned text
            // can be empty or cut short.
            xw.Flush();
            return sb.ToString();
        }


        /// <summary>
        /// Obtains a configuration as string and loads the item list.
        /// </summary>
        /// <param name="st"></param>
        public void FromString(string st)
        {
            XmlDocument x = new XmlDocument();
            // With no resolver the parser does not fetch external resources named in the text.
            x.XmlResolver = null;
            x.LoadXml(st);
            ReadXml(x.DocumentElement);
        }
    }
}
