namespace BrireLix.Schedule.Core
{
	using System;
	using System.IO;
	using System.Xml;

	/// <summary>
	/// A link between two tasks. A link carries a minimum and a maximum delay.
	/// </summary>
	public class Link : IIdentified
	{
		private Task cl;

		private LinkType cm;

		private Task cn;

		private double co;

		private double cp;

		private ChangeIDDelegate cq;

		/// <summary>
		/// Create a new link.
		/// </summary>
		/// <param name="task">The leading task.</param>
		public Link(Task task)
		{
			// The leading task is fixed at construction and cannot be changed later.
			cl = task;
		}

		/// <summary>
		/// Types of task links: Start-Finish, Start-Start, Finish-Finish,
		/// and Finish-Start.
		/// </summary>
		public enum LinkType { FS, SS, FF, SF }

		/// <summary>
		/// The task leading the start or finish of another.
		/// </summary>
		/// <value>The task.</value>
		public Task Task
		{
			get
			{
				return cl;
			}
		}

		/// <summary>
		/// The link type.
		/// </summary>
		public LinkType TaskLinkType
		{
			get
			{
				return cm;
			}

			set
			{
				cm = value;
			}
		}

		/// <summary>
		/// The linked task.
		/// </summary>
		/// <value>The following task.</value>
		public Task LinkedTask
		{
			get
			{
				return cn;
			}

			set
			{
				cn = value;
			}
		}

		/// <summary>
		/// The minimum delay.
		/// </summary>
		/// <value>The minimum delay.</value>
		public double MinDelay
		{
			get
			{
				return co;
			}

			set
			{
				co = value;
			}
		}

		/// <summary>
		/// The maximum delay.
		/// </summary>
		/// <value>The maximum delay.</value>
		public double MaxDelay
		{
			get
			{
				return cp;
			}

			set
			{
				cp = value;
			}
		}

		/// <summary>
		/// An ID assigned to this link, the same as the linked task.
		/// </summary>
		public string ID
		{
			get
			{
				// A link has no ID of its own; it throws if no linked task is set.
				return cn.ID;
			}

			set
			{
				// Setting the ID on a link sets the ID of the linked task.
				cn.ID = value;
			}
		}

		/// <summary>
		/// An optional callback function to be run before the <see cref="ID"/> is assigned. If this
		/// function returns false, the ID is rejected and the old ID remains.
		/// </summary>
		public ChangeIDDelegate ChangeID
		{
			get
			{
				return cq;
			}

			set
			{
				cq = value;
			}
		}

		/// <summary>
		/// Read a binary format.
		/// </summary>
		/// <param name="r">The reader.</param>
		public void Read(BinaryReader r)
		{
			// Fields follow the write order: type, linked task ID, maximum delay, then minimum
			// delay.
			cm = (LinkType)r.ReadInt32();
			// The linked task is looked up by ID in the leading task's project, so that task must
			// already be loaded.
			cn = cl.Project.Tasks[r.ReadString()];
			cp = r.ReadDouble();
			co = r.ReadDouble();
		}

		/// <summary>
		/// Write a binary format.
		/// </summary>
		/// <param name="w">The writer.</param>
		public void Write(BinaryWriter w)
		{
			w.Write((int)cm);
			w.Write(cn.ID);
			// The maximum delay is written before the minimum; Read must keep this order.
			w.Write(cp);
			w.Write(co);
		}

		/// <summary>
		/// Write an XML format.
		/// </summary>
		/// <param name="xw">The writer.</param>
		public void WriteXml(XmlWriter xw)
		{
			xw.WriteStartElement(StringTable.Get(-1376176313));
			xw.WriteAttributeString(StringTable.Get(-1376176206), cn.ID);
			xw.WriteAttributeString(StringTable.Get(-1376176221), cm.ToString());
			xw.WriteAttributeString(StringTable.Get(-1376176226), NumberFormatter.ToString(cp));
			xw.WriteAttributeString(StringTable.Get(-1376176243), NumberFormatter.ToString(co));
			xw.WriteEndElement();
		}

		/// <summary>
		/// Read an XML format.
		/// </summary>
		/// <param name="linkNode">The XML element.</param>
		/// <param name="pjt">The project to read into.</param>
		public void ReadXml(XmlNode linkNode, Project pjt)
		{
			if (linkNode.Name != StringTable.Get(-1376176313))
			{
				throw new Exception(StringTable.Get(-1376176132));
			}

			// The linked task must already exist in the project when links are read.
			cn = pjt.Tasks[XmlHelper.Attribute(linkNode, StringTable.Get(-1376176206), string.Empty)];
			cm = (LinkType)Enum.Parse(
				typeof(LinkType),
				XmlHelper.Attribute(linkNode, StringTable.Get(-1376176221), string.Empty));
			cp = XmlHelper.AttributeDouble(linkNode, StringTable.Get(-1376176226), 0.0);
			co = XmlHelper.AttributeDouble(linkNode, StringTable.Get(-1376176243), 0.0);
		}
	}
}
