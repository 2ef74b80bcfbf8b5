namespace BrireLix.Schedule.Core
{
	using System;
	using System.IO;
	using System.Xml;
	using System.Xml.Serialization;

	/// <summary>
	/// A collection of precedence links. On a particular task, this collection
	/// represents the tasks that are to follow after the current task.
	/// </summary>
	public class LinkSet : OwnedIDList<Link, Task>
	{
		/// <summary>
		/// Create a new link set.
		/// </summary>
		/// <param name="owner">The owner.</param>
		public LinkSet(Task owner)
			: base(owner)
		{
			MakeNew = delegate
			{
				// Links created through MakeNew always lead from this set's owner task.
				return new Link(owner);
			};
		}

		/// <summary>
		/// Read a binary format.
		/// </summary>
		/// <param name="r">The reader.</param>
		public void Read(BinaryReader r)
		{
			// Expects the stream to be positioned at the count, after any owner ID written by
			// Write.
			var count = r.ReadInt32();
			Clear();

			for (var i = 0; i < count; i++)
			{
				var link = new Link(Owner);
				link.Read(r);
				Add(link);
			}
		}

		/// <summary>
		/// Write a binary format.
		/// </summary>
		/// <param name="w">The writer.</param>
		public void Write(BinaryWriter w)
		{
			// The owner ID is written before the count, but Read begins with the count, so a
			// reader must consume the ID first.
			w.Write(Owner.ID);
			w.Write(Count);

			for (var i = 0; i < Count; i++)
			{
				this[i].Write(w);
			}
		}

		/// <summary>
		/// Write an XML format.
		/// </summary>
		/// <param name="xw">The writer.</param>
		public void WriteXml(XmlWriter xw)
		{
			xw.WriteStartElement(StringTable.Get(-1376176155));
			xw.WriteAttributeString(StringTable.Get(-1376176280), Owner.ID);

			foreach (var l in this)
			{
				l.WriteXml(xw);
			}

			xw.WriteEndElement();
		}

		/// <summary>
		/// Read an XML format.
		/// </summary>
		/// <param name="elt">The XML element.</param>
		public void ReadXml(XmlElement elt)
		{
			if (elt.Name != StringTable.Get(-1376176155))
			{
				throw new Exception(StringTable.Get(-1376176175));
			}

			// Links are added to the existing contents; unlike Read, nothing is cleared first.
			foreach (XmlElement linkNode in elt.SelectNodes(StringTable.Get(-1376176313)))
			{
				var link = new Link(Owner);
				link.ReadXml(linkNode, Owner.Project);
				Add(link);
			}
		}
	}
}
