using System;

namespace BrireLix.Spatial.SqlServer.FastXml
{
	/// <summary>
	/// An attribute match.
	///
	/// An attribute match is specified as @name="value", or @name="*", where the name specifies the name
	/// of the attribute, the @ character introduces an attribute match, and the double quoted string is the value to match.  An
	/// asterisk matches any value, presence of any value for the attribute.  
	/// </summary>
	public class AttributeMatch
	{
		NodeMatch parent;
		string name;
		string ns;
		string value;

		public AttributeMatch(NodeMatch parent)
		{
			this.parent = parent;
			parent.AddAttributes();
			parent.Attributes.Add(this);
		}

		/// <summary>
		/// The node which this attribute belongs to
		/// </summary>
		public NodeMatch Parent
		{
			get { return parent; }
		}

		/// <summary>
		/// The name of the attribute to match.
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// The namespace prefix.
		/// </summary>
		public string NameSpace
		{
			get { return ns; }
			set { ns = value; }
		}

		/// <summary>
		/// The string value to match.  An asterisk indicqates that any value matches.
		/// </summary>
		public string Value
		{
			get { return value; }
			set { this.value = value; }
		}

		/// <summary>
		/// The string representation of the attribute match.
		/// </summary>
		public override string ToString()
		{
			if (value != null) return "@" + name + "=\"" + value.Replace("\"", "\"\"") + "\"";
			return "@" + name;
		}
	}
}
