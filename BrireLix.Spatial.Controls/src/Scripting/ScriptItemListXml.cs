// Reading and writing a script list as XML (frmScripts' ribbon definition files): the same ScriptItem[] form
// that ScriptItemList.ToString/FromString use, on an XmlWriter and from an XmlNode.
using System.Xml;
using System.Xml.Serialization;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.Scripting
{
    public static class ScriptItemListXml
    {
        static readonly XmlSerializer serializer = new XmlSerializer(typeof(ScriptItem[]));

        public static void ToXml(this ScriptItemList list, XmlWriter writer)
        {
            var items = new ScriptItem[list.Count];
            list.CopyTo(items, 0);
            serializer.Serialize(writer, items);
        }

        /// <summary>Adds the scripts held by node (an element written by ToXml).</summary>
        public static void FromXml(this ScriptItemList list, XmlNode node)
        {
            using (var reader = new XmlNodeReader(node))
                foreach (ScriptItem item in (ScriptItem[])serializer.Deserialize(reader)) list.Add(item);
        }
    }
}
