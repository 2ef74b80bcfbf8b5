using System;
using System.IO;
using System.Linq;
using System.Xml;
using BrireLix.Schedule.Core;

namespace BrireLix.Schedule.Core
{
    /// <summary>
    /// A collection of <see cref="ResourceUsage"/> binding resources and tasks.
    /// </summary>
    public class ResourceUsageSet : OwnedIDList<ResourceUsage, Task>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceUsageSet"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public ResourceUsageSet(Task owner) : base(owner)
        {
            MakeNew = (task) => {
                // The new usage is bound to the set's owner.
                ResourceUsage ret = new ResourceUsage(owner);
                return ret;
            };
        }

        /// <summary>
        /// Read the specified reader.
        /// </summary>
        /// <param name="r">The reader.</param>
        public void Read(BinaryReader r)
        {
            // The owning task ID written by Write is skipped; the owner comes from this set.
            r.ReadString();
            int count = r.ReadInt32();

            // Binary reading replaces the contents of the set.
            this.Clear();
            for (int i = 0; i < count; i++)
            {
                // Each usage resolves its resource through the owner's project, so resources must
                // be read before usages.
                ResourceUsage ru = new ResourceUsage(this.Owner);
                ru.Read(r);
                this.Add(ru);
            }
        }

        /// <summary>
        /// Write the specified writer.
        /// </summary>
        /// <param name="w">The writer.</param>
        public void Write(BinaryWriter w)
        {
            w.Write(this.Owner.ID);
            w.Write(this.Count);
            for (int i = 0; i < this.Count; i++)
            {
                this[i].Write(w);
            }
        }

        /// <summary>
        /// convert to XML
        /// </summary>
        /// <param name="xw">The xw.</param>
        public void WriteXml(XmlWriter xw)
        {
            xw.WriteStartElement("ResourceUsages");
            xw.WriteAttributeString("TaskID", this.Owner.ID);
            foreach (ResourceUsage ru in this)
            {
                ru.WriteXml(xw);
            }

            xw.WriteEndElement();
        }

        /// <summary>
        /// convert from XML
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="pjt">The PJT.</param>
        /// <exception cref="System.Exception">Expected Relationships element</exception>
        public void ReadXml(XmlNode node, Project pjt)
        {
            if (node.Name != "ResourceUsages")
            {
                throw new Exception("Expected Relationships element");
            }

            // Unlike Read, this appends to the existing contents without clearing them.
            foreach (XmlNode elt in node.SelectNodes("ResourceUsage"))
            {
                ResourceUsage ru = new ResourceUsage(this.Owner);
                ru.ReadXml(elt);
                this.Add(ru);
            }
        }
    }
}
