using System;
using System.ComponentModel;

namespace BrireLix.Spatial.SqlServer.FastXml
{
	/// <summary>
	/// An attribute of a node.
	///
	/// An attribute has a name and a value.
	/// <br>For more information see w3schools: 
	/// <a href="http://www.w3schools.com/dom/dom_attributes.asp" target="_top">Attributes</a></br>
	/// </summary>
	public class Attribute
	{
		Node parent;
		string name;
		string ns;
		string value = "";

		public Attribute(Node parent)
		{
			this.parent = parent;
			parent.AddAttributes();
			parent.Attributes.Add(this);
		}

		/// <summary>
		/// The parent node.
		/// </summary>
		public Node Parent
		{
			get { return parent; }
		}

		/// <summary>
		/// The name of the attribute.
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// The namespace URI of the attribute.
		/// </summary>
		public string NameSpace
		{
			get { return ns; }
			set { ns = value; }
		}

		/// <summary>
		/// The value of the attribute.
		/// </summary>
		public string Value
		{
			get { return value; }
			set { this.value = value; }
		}

		/// <summary>
		/// The string representation of the attribute: name="value".
		/// </summary>
		public override string ToString()
		{
			return name + "=\"" + value + "\"";
		}
}

	/// <summary>
	/// A list of attribute matches.
	/// </summary>
	public class AttributeList : BindingList<Attribute>
	{
		public AttributeList() : base() { }

		/// <summary>
		/// Return the attribute with a given name, or null.
		/// </summary>
		public Attribute Lookup(string name)
		{
			foreach (Attribute attr in this)
				if (attr.Name == name) return attr;
			return null;
		}
	}

	/// <summary>
	/// A list of attribut matches.
	/// </summary>
	public class AttributeListMatch : BindingList<AttributeMatch>
    {
		public AttributeListMatch() : base() { }
	}
}
