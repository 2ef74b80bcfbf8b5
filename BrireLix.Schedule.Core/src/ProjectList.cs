using System;
using System.Text;
using System.Xml;
using System.ComponentModel;

namespace BrireLix.Schedule.Core
{
	public class ProjectList : BindingList<Project>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BrireLix.Schedule.Core.ProjectList"/> class.
		/// </summary>
		public ProjectList()
		{
		}

		/// <summary>
		/// Writes to XML.
		/// </summary>
		/// <param name="xw">Xw.</param>
		public void WriteXml(XmlWriter xw)
		{
			//<Projects>
			xw.WriteStartElement("Projects");
			foreach (Project prj in this)
			{
				prj.WriteXml(xw);
			}
			xw.WriteEndElement();
			return;
		}
		/// <summary>
		/// Reads from XML.
		/// </summary>
		/// <param name="xmlNode">Xml node.</param>
		public void ReadXml(XmlNode xmlNode)
		{
			if (xmlNode.Name != "Projects")
			{
				throw new Exception("Wrong node name for Projects " + xmlNode.Name);
			}
			// Existing items are dropped first, so if a Project fails to read, the list keeps only
			// the ones added before it.
			this.Clear();
			// Only direct "Project" children are read; other child elements are ignored.
			foreach (XmlNode node in xmlNode.SelectNodes ("Project")) {
				Project prj = new Project ();
				prj.ReadXml(node);
				this.Add(prj);
			}
			return;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			XmlWriter xw = XmlWriter.Create(sb);
			this.WriteXml(xw);
			// The writer is never closed, so without this flush the StringBuilder could still be
			// missing buffered output.
			xw.Flush();
			return sb.ToString();
		}

		public void FromString(string st)
		{
            XmlDocument xdoc = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while parsing.
            xdoc.XmlResolver = null;
            xdoc.LoadXml(st.ToString());
            this.ReadXml(xdoc.DocumentElement);
			return;
		}
	}
}
