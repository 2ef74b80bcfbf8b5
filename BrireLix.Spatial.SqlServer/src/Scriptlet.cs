using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Microsoft.SqlServer.Server;


namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// The behaviour of a Scriptlet object is defined by a Scriptlet object, which contains the entire compiled script,
	/// and the parameter definitions that will be replaced by the function call's parameters. 
	/// </summary>
	[Serializable]
	[XmlSchemaProvider("MySchema")]
	[Description("Scriptlet object")]
	public class Scriptlet : IBinarySerialize, IXmlSerializable, INullable
	{
		private ParameterDefinitionList _Parameters = new ParameterDefinitionList();
		public ParameterDefinitionList Parameters
		{
			get { return _Parameters; }
		}

		private string _Name = "";
		public string Name
		{
			get { return _Name; }
			set
			{
				_Name = value;
			}
		}

		private string _Script = "";
		public string Script
		{
			get { return _Script; }
			set
			{
				_Script = value;
			}
		}

		public Scriptlet() { }

		/// <summary>
		/// Shared instance with no parameters and an empty script, so IsNull is true for it.
		/// </summary>
		static readonly Scriptlet _Null = new Scriptlet();

		public static XmlQualifiedName MySchema(XmlSchemaSet xs)
		{
			XmlSerializer xss = new XmlSerializer(typeof(XmlSchema));
			XmlSchema s;
			using (Stream rs = typeof(Geometry).Assembly.GetManifestResourceStream("BrireLix.Spatial.Scripting.Scriptlet.xsd"))
			using (XmlTextReader xr = new XmlTextReader(rs))
				s = (XmlSchema)xss.Deserialize(xr,null);
			xs.XmlResolver = new XmlUrlResolver();
			xs.Add(s);
			return new XmlQualifiedName("Scriptlet");
		}

		#region IXmlSerializable Members
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(System.Xml.XmlReader reader)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(reader);
			XmlElement elt = doc.DocumentElement;
			ReadXml(elt);
		}

		public void ReadXml(XmlNode elt)
		{
			// The root must be named exactly Scriptlet. The comparison is case-sensitive and
			// ignores namespaces.
			if (elt.Name != "Scriptlet")
				throw new SpatialVUException("Invalid Scriptlet XML node");
			_Name = XmlHelper.Attribute(elt, "name", "");
			// Parameters are cleared first so reading into an existing object replaces its list
			// rather than appending to it.
			_Parameters.Clear();
			foreach (XmlNode nd in elt.SelectNodes("parameters/*"))
			{
				ParameterDefinition pd = new ParameterDefinition();
				pd.ReadXml(nd);
				_Parameters.Add(pd);
			}
			_Script = XmlHelper.InnerText(elt, "script", "");
		}

		public void WriteXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("Scriptlet");
			writer.WriteAttributeString("name", _Name);
			writer.WriteStartElement("parameters");
			foreach (ParameterDefinition pd in _Parameters)
			{
				pd.WriteXml(writer);
			}
			writer.WriteEndElement();
			writer.WriteStartElement("script");
			writer.WriteString(_Script);
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
		#endregion

		#region IBinarySerialize Members
		public void Read(BinaryReader r)
		{
			// The version field is read but not checked. It is still required to keep the stream
			// aligned with Write.
			int version = r.ReadInt32();
			_Name = r.ReadString();
			_Parameters.Clear();
			int ParametersCount = r.ReadInt32();
			for (int i = 0; i < ParametersCount; i++)
			{
				ParameterDefinition par = new ParameterDefinition();
				par.Read(r);
				_Parameters.Add(par);
			}
			_Script = r.ReadString();
		}

		public void Write(BinaryWriter w)
		{
			// The field order here must match Read exactly: version, name, parameter count, each
			// parameter, then the script.
			w.Write(0);	// version
			w.Write(_Name);
			w.Write(_Parameters.Count);
			foreach (ParameterDefinition par in _Parameters)
			{
				par.Write(w);
			}
			w.Write(_Script);
		}

		#endregion


		#region INullable Members

		public bool IsNull
		{
			get
			{
				// A scriptlet with a name but no parameters and an empty script still counts as
				// null.
				return (_Parameters.Count == 0) && (_Script == "");
			}
		}

		[Browsable(false)]
		public static Scriptlet Null
		{
			get
			{
				return _Null;
			}
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			this.ToStringBuilder(sb);
			return sb.ToString();
		}

		public SqlChars AsText()
		{
			return new SqlChars(ToString());
		}
		#endregion

		/// <summary>
		/// This is an internal function
		/// Given the StringBuilder, add the text representation that is parseable by Scriptlet.Parse onto the string
		/// </summary>
		/// <param name="sb"></param>
		public void ToStringBuilder(StringBuilder sb)
		{
			sb.Append("Scriptlet(");
			sb.Append("name=");
			sb.Append(_Name.ToString());
			sb.Append(',');
			sb.Append("parameters=(");
			for (int i = 0; i < _Parameters.Count; i++)
			{
				if (i > 0)
					sb.Append(',');
				_Parameters[i].ToStringBuilder(sb);
			}
			sb.Append("),");
			// The script goes out raw between <<< and >>>. FromStringParser stops at the first
			// >>>, so a script containing >>> will not round-trip.
			sb.Append("script=");
			sb.Append("<<<");
			sb.Append(_Script);
			sb.Append(">>>");
			sb.Append(')');
		}

		public static Scriptlet Parse(SqlString s)
		{
			return (Scriptlet.FromStringParser(new StringParser(s.Value)));
		}

		public static Scriptlet FromStringParser(StringParser sp)
		{
			if (!sp.Pass("Scriptlet"))
				throw new SpatialVUException("Expected 'Scriptlet'");
			if (!sp.Pass("("))
				throw new SpatialVUException("Expected '(' after 'Scriptlet'");
			Scriptlet Result = new Scriptlet();
			while (true)
			{
				// Items may come in any order and may repeat. A later value overwrites name or
				// script, but parameters accumulate.
				sp.Pass(",");	// Items are optional and arbitrarily ordered, so just make sure a comma is skipped
				// Check if something is at the end
				if (sp.Pass(")"))
					break;
				// Now test if any properties can be defined
				string name = "";
				sp.PassSpace();
				if (!sp.PassVariableName(ref name))
					throw new SpatialVUException("Expected an item name in 'Scriptlet'");
				if (!sp.Pass("="))
					throw new SpatialVUException("Expected '=' after item name in 'Scriptlet'");
				switch (name.ToLower())
				{
					case "name":
						{
							sp.PassSpace();
							Result._Name = "";
							// An empty name is allowed, as in "name=,". Then the name stays empty
							// and parsing continues with the next item.
							if (sp.CurrChar() != ',')						// 'name' is an optional value, if present read it
								if (!sp.PassVariableName(ref Result._Name))
									throw new SpatialVUException("Invalid name in 'Scriptlet'");
						}

						break;

					case "parameters":
						{
							if (!sp.Pass("("))
								throw new SpatialVUException("Expected ( after parameters= in 'Scriptlet'");
							bool closed = false;
							do
							{
								// Handles an empty list, "parameters=()", which ends without any
								// further comma.
								if (sp.Pass(")"))
								{
									closed = true;
									break;
								}
								ParameterDefinition par = ParameterDefinition.FromStringParser(sp);
								Result._Parameters.Add(par);
							}
							while (sp.Pass(","));
							if (!closed && !sp.Pass(")"))
								throw new SpatialVUException("Expected ) after all parameters in 'Scriptlet'");
						}
						break;

					case "script":
						{
							if (!sp.Pass("<<<"))
								throw new SpatialVUException("Expected <<< after script= in 'Scriptlet'");
							int i;
							StringBuilder sb = new StringBuilder();
							while (true)
							{
								i = sp.NextChar();
								if (i == -1)
									throw new SpatialVUException("Expected >>> ending script in 'Scriptlet'");
								// A single > or a double >> that is not followed by a third > is
								// kept in the script. For example "a>>b>>>" yields "a>>b".
								if (i == '>')
								{
									i = sp.NextChar();
									if (i == '>')
									{
										i = sp.NextChar();
										if (i == '>')
											break;
										sb.Append(">>");
									}
									else
									{
										sb.Append('>');
									}
								}
								// When i is not '>' after one or two '>', that character is
								// appended after them. This path also appends (char)-1 if input
								// ends there.
								sb.Append((char)i);
							}
							Result._Script = sb.ToString();
						}
						break;
					default:
						throw new SpatialVUException("Unknown item name in 'Scriptlet': " + name);
				}
			}
			return Result;
		}

		/// <summary>
		/// This function executes function of the script, and returns the result.
		/// This function is currently not available in SQL Server, as it would create a dependency to the scripting library.
		/// You are welcome to load the script in a standard .NET application, as an alternative.
		/// </summary>
		/// <param name="functionName"></param>
		/// <param name="pars"></param>
		/// <returns></returns>
		/// <exception cref="NotSupportedException">Always - script execution not supported in SQL Server context to avoid heavy dependency</exception>
		public object ExecuteFunction(string functionName, ParameterValueList pars)
		{
			throw new NotSupportedException("Script execution is not supported in SQL Server");
		}

		public Geometry ExecuteFunctionGeometry(string functionName, ParameterValueList pars)
		{
			return ExecuteFunction(functionName, pars) as Geometry;
		}
	}
}
