/*
 * Describes a named, typed parameter value that SQL Server can hold as a user-defined type, with
 * text, XML and binary forms. A static table of supported type names and types drives every form:
 * lookups translate between names, types and table positions, and each reader or writer switches
 * on the looked-up name. The text form is ParameterDefinition(name=...,type=...,value=...),
 * produced by ToStringBuilder and read by FromStringParser, while the binary form writes a
 * version, the name, then a type index and value. When an owning list supplies edit values,
 * EditValueString reads and writes this definition's slot there instead of Value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlTypes;
using System.IO;

using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Microsoft.SqlServer.Server;
using System.ComponentModel;

namespace BrireLix.Spatial.SqlServer
{
	[Serializable]
	[XmlSchemaProvider("MySchema")]
	[Description("ParameterDefinition object")]
	public class ParameterDefinition: INullable, IXmlSerializable, IBinarySerialize
	{
		private ParameterDefinitionList owner;
		private object _Value = null;
		private string _Name = "";
		private Type _ParameterType = typeof(string);

		public ParameterDefinition()
		{
		}

		/// <summary>
		/// Maps each accepted name to its type; names are matched ignoring case, and a type's
		/// position in this list is the index stored by WriteValue, so reordering or inserting
		/// entries changes how existing binary data reads back.
		/// </summary>
		private static readonly List<Pair<string, Type>> supportedTypeList = new List<Pair<string, Type>>() 
		{
			new Pair<string, Type>("bool",		typeof(bool)), 
			new Pair<string, Type>("byte",		typeof(byte)), 
			new Pair<string, Type>("short",		typeof(short)), 
			new Pair<string, Type>("int",		typeof(int)), 
			new Pair<string, Type>("long",		typeof(long)), 
			new Pair<string, Type>("double",	typeof(double)), 
			new Pair<string, Type>("float",		typeof(float)),
			new Pair<string, Type>("decimal",	typeof(decimal)),
			new Pair<string, Type>("string",	typeof(string)),
			new Pair<string, Type>("geometry",	typeof(Geometry)),
			new Pair<string, Type>("spoint3d",	typeof(SPoint3D)),
			new Pair<string, Type>("spoint2d",	typeof(SPoint2D)),
		};

		/// <summary>
		/// Shared empty instance returned by Null: empty name, string type, null value.
		/// </summary>
		private static readonly ParameterDefinition _Null = new ParameterDefinition();

		public ParameterDefinitionList Owner
		{
			get { return owner; }
			set { owner = value; }
		}

		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}

		public object Value
		{
			get { return _Value; }
			set { _Value = value; }
		}

		public string ValueString
		{
			get 
			{
				StringBuilder sb = new StringBuilder();
				// Strings are written unquoted here, matching the unquoted parsing in the setter.
				ValueToStringBuilder(sb, _Value, _ParameterType, false);
				return sb.ToString();
			}
			set 
			{
				_Value = ValueFromStringParser(new StringParser(value), _ParameterType, false); 
			}
		}

		public string EditValueString
		{
			get
			{
				if (owner == null || owner.EditValues == null)
					return null;

				StringBuilder sb = new StringBuilder();
				// The slot is found by this definition's position in its owner, so the definition
				// must be in that list.
				ValueToStringBuilder(sb, owner.EditValues[owner.IndexOf(this)], _ParameterType, false);
				return sb.ToString();
			}
			set
			{
				if (owner == null || owner.EditValues == null)
					return;

				owner.EditValues[owner.IndexOf(this)] = ValueFromStringParser(new StringParser(value), _ParameterType, false);
			}
		}

		public Type ParameterType
		{
			get { return _ParameterType; }
			set 
			{
				// Only types in the supported list are accepted; null or any other type throws and
				// leaves the current type unchanged.
				if (LookupType(value) == null)
					throw new SpatialVUException("Type not supported for paramaters: " + (value != null ? value.ToString() : "null"));

				_ParameterType = value;
			}
		}

		public static List<Pair<string, Type>> SupportedTypeList
		{ get { return supportedTypeList; } }

		/// <summary>
		/// Matches ignoring case and returns null for an unknown name rather than throwing.
		/// </summary>
		public static Type LookupType(string name)
		{
			foreach (var p in supportedTypeList)
			{
				if (string.Compare(p.Left, name, true) == 0)
					return p.Right;
			}

			return null;
		}

		public static string LookupType(Type type)
		{
			foreach (var p in supportedTypeList)
			{
				if (p.Right == type)
					return p.Left;
			}

			return null;
		}

		/// <summary>
		/// Returns the position used as the binary type index, or -1 for an unsupported type.
		/// </summary>
		public static int LookupTypeIndex(Type type)
		{
			for (int i = 0; i < supportedTypeList.Count; i++)
			{
				if (supportedTypeList[i].Right == type)
					return i;
			}

			return -1;
		}

		/// <summary>
		/// Named in the XmlSchemaProvider attribute; loads the XSD embedded in the assembly that
		/// defines Geometry and adds it to the set.
		/// </summary>
		public static XmlQualifiedName MySchema(XmlSchemaSet xs)
		{
			XmlSerializer ser = new XmlSerializer(typeof(XmlSchema));

			XmlSchema schema;
			using (Stream stream = typeof(Geometry).Assembly.GetManifestResourceStream("BrireLix.Spatial.Scripting.ParameterDefinition.xsd"))
			using (XmlTextReader reader = new XmlTextReader(stream))
				schema = (XmlSchema)ser.Deserialize(reader);
			xs.XmlResolver = new XmlUrlResolver();
			xs.Add(schema);
			return new XmlQualifiedName("ParameterDefinition");
		}

		public XmlSchema GetSchema()
		{
			// Returns null because the schema is supplied through MySchema.
			return null;
		}

		public void ReadXml(System.Xml.XmlReader reader)
		{
			// The whole element is loaded into a document so the node-based overload can read
			// attributes and children by name.
			XmlDocument doc = new XmlDocument();
			doc.Load(reader);
			XmlElement elt = doc.DocumentElement;
			this.ReadXml(elt);
		}

		public void ReadXml(XmlNode elt)
		{
			if (elt.Name != "ParameterDefinition")
				throw new SpatialVUException("Invalid ParameterDefinition XML node");

			_Name = XmlHelper.Attribute(elt, "name", "");
			// A missing type attribute means double; an unknown name leaves the type null, and
			// ReadXmlValue then yields a null value.
			_ParameterType = LookupType(XmlHelper.Attribute(elt, "type", "double"));
			_Value = ReadXmlValue(elt, _ParameterType);
		}

		public static object ReadXmlValue(XmlNode elt, Type type)
		{
			object value = null;

			// A missing value element gives each type's default, such as 0 for numbers, an empty
			// string, the origin for points and null for geometry; long and decimal are read
			// through double and cast.
			switch (LookupType(type))
			{
				case "bool":			value = (bool)XmlHelper.InnerBool(elt, "value", false);			break;
				case "byte":			value = (byte)XmlHelper.InnerInt(elt, "value", 0);				break;
				case "short":			value = (short)XmlHelper.InnerInt(elt, "value", 0);				break;
				case "int":				value = (int)XmlHelper.InnerInt(elt, "value", 0);				break;
				case "long":			value = (long)XmlHelper.InnerDouble(elt, "value", 0);			break;
				case "double":			value = (double)XmlHelper.InnerDouble(elt, "value", 0.0);		break;
				case "float":			value = (float)XmlHelper.InnerDouble(elt, "value", 0.0);		break;
				case "decimal":			value = (decimal)XmlHelper.InnerDouble(elt, "value", 0);		break;
				case "string":			value = (string)XmlHelper.InnerText(elt, "value", "");			break;
				case "geometry":
					{
						var eltValue = elt.SelectSingleNode("value");
						value = eltValue == null ? null : Geometry.FromWKT(eltValue.InnerText);
					} break;

				case "spoint2d":		value = SPoint2D.Parse((string)XmlHelper.InnerText(elt, "value", "0 0"));		break;
				case "spoint3d":		value = SPoint3D.Parse((string)XmlHelper.InnerText(elt, "value", "0 0 0"));		break;
			}

			return value;
		}

		public void WriteXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("ParameterDefinition");
			writer.WriteAttributeString("name", _Name);
			writer.WriteAttributeString("type", LookupType(_ParameterType));

			// A null value omits the value element, which then reads back as the type's default.
			if (_Value != null)
			{
				writer.WriteStartElement("value");
				writer.WriteString(_Value.ToString());
				writer.WriteEndElement();
			}

			writer.WriteEndElement();
		}
		
		public static void ReadValue(BinaryReader r, out Type type, out object value)
		{
			// A type index of -1 marks a null value written by WriteValue, and both outputs are
			// then null.
			short typeIndex = r.ReadInt16();

			if (typeIndex == -1)
			{
				value = null;
				type = null;
			}
			else
			{
				// The index selects the list entry directly, so it must come from LookupTypeIndex
				// on the writing side.
				type = supportedTypeList[typeIndex].Right;
				string typeName = LookupType(type);

				switch (typeName)
				{
					case "bool":		value = r.ReadBoolean(); break;
					case "byte":		value = r.ReadByte(); break;
					case "short":		value = r.ReadInt16(); break;
					case "int":			value = r.ReadInt32(); break;
					case "long":		value = r.ReadInt64(); break;
					case "double":		value = r.ReadDouble(); break;
					case "float":		value = r.ReadSingle(); break;
					case "decimal":		value = r.ReadDecimal(); break;
					case "string":		value = r.ReadString(); break;
					case "geometry":	value = Geometry.FromBinary(r); break;
					case "spoint3d":	SPoint3D point; point = new SPoint3D(); point.Read(r); value = point; break;
					case "spoint2d":	SPoint2D point2; point2 = new SPoint2D(); point2.Read(r); value = point2; break;

					default:
						value = null;
						break;
				}
			}
		}

		public void Read(BinaryReader r)
		{
			// The version number is read so the stream position stays aligned with what Write
			// produced.
			int version = r.ReadInt32();

			_Name = r.ReadString();
			// A definition saved with a null value reads back with a null type as well.
			ReadValue(r, out _ParameterType, out _Value);
		}

		/// <summary>
		/// A leading flag records whether a geometry follows, so a null geometry round-trips;
		/// ReadGeometry reads the same layout.
		/// </summary>
		private void Write(BinaryWriter w, Geometry geometry)
		{
			if (geometry == null)
				w.Write((bool)false);
			else
			{
				w.Write((bool)true);
				geometry.Write(w);
			}
		}

		private Geometry ReadGeometry(BinaryReader r)
		{
			if (r.ReadBoolean())
				return Geometry.FromBinary(r);

			return null;
		}

		public static void WriteValue(BinaryWriter w, Type type, object value)
		{
			if (value != null)
			{
				// The cast to short matches the ReadInt16 in ReadValue; the layout of the value
				// that follows depends on the type's name.
				w.Write((short)LookupTypeIndex(type));

				switch (LookupType(type))
				{
					case "bool":		w.Write((bool)value); break;
					case "byte":		w.Write((byte)value); break;
					case "short":		w.Write((short)value); break;
					case "int":			w.Write((int)value); break;
					case "long":		w.Write((long)value); break;
					case "double":		w.Write((double)value); break;
					case "float":		w.Write((float)value); break;
					case "decimal":		w.Write((decimal)value); break;
					case "string":		w.Write(value.ToString()); break;
					case "geometry":	(value as Geometry).Write(w); break;
					case "spoint3d":	((SPoint3D)value).Write(w); break;
					case "spoint2d":	((SPoint2D)value).Write(w); break;
				}
			}
			else
				w.Write((short)-1);
		}

		public void Write(BinaryWriter w)
		{
			// Layout is version, name, then the type index and value from WriteValue, and Read
			// expects that same order.
			const int version = 0;

			w.Write(version);
			w.Write(_Name);

			WriteValue(w, _ParameterType, _Value);
		}

		public bool IsNull
		{ get { return false; } }

		[Browsable(false)]
		public static ParameterDefinition Null
		{
			get	{ return _Null; }
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			ToStringBuilder(sb);
			return sb.ToString();
		}

		public SqlChars AsText()
		{
			return new SqlChars(ToString());
		}

		/// <summary>
		/// Produces, for example, ParameterDefinition(name=Width,type=double,value=2.5); the value
		/// part is left out when the value is null.
		/// </summary>
		public void ToStringBuilder(StringBuilder sb)
		{
			sb.Append("ParameterDefinition(");
			sb.Append("name=");
			sb.Append(_Name.ToString());
			sb.Append(',');

			sb.Append("type=");
			sb.Append(LookupType(_ParameterType));

			if (_Value != null)
			{
				sb.Append(',');
				sb.Append("value=");
				ValueToStringBuilder(sb, _Value, _ParameterType);
			}

			sb.Append(')');
		}

		public void ValueToStringBuilder(StringBuilder sb, object value, Type type, bool quoteString = true)
		{
			if (type == typeof(string))
			{
				if (quoteString)
				{
					// Embedded quotes are doubled, so the text say "hi" is written as "say
					// ""hi""".
					sb.Append('"');

					if (value != null)
						sb.Append(value.ToString().Replace("\"", "\"\""));

					sb.Append('"');
				}
				else
				{
					if (value != null)
						sb.Append(value.ToString());
				}
			}
			else
			{
				if (value != null)
					sb.Append(value.ToString());
			}
		}

		/// <summary>
		/// SQL Server calls this static Parse when converting a string to the type; it expects the
		/// ToStringBuilder form.
		/// </summary>
		public static ParameterDefinition Parse(SqlString s)
		{
			return FromStringParser(new StringParser(s.Value));
		}

		public static ParameterDefinition FromStringParser(StringParser sp)
		{
			if (!sp.Pass("ParameterDefinition"))
				throw new SpatialVUException("Expected 'ParameterDefinition'");

			if (!sp.Pass("("))
				throw new SpatialVUException("Expected '(' after 'ParameterDefinition'");

			ParameterDefinition newitem = new ParameterDefinition();
			string itemName;

			while (true)
			{
				// Commas between items are optional; one comma before an item or before the
				// closing bracket is skipped.
				sp.Pass(",");

				if (sp.Pass(")"))
					break;

				itemName = "";

				if (!sp.PassVariableName(ref itemName))
					throw new SpatialVUException("Expected an item name in 'ParameterDefinition'");

				if (!sp.Pass("="))
					throw new SpatialVUException("Expected '=' after item name in 'ParameterDefinition'");

				// Item names are matched ignoring case; type must come before value, because the
				// value is parsed with the type set so far, which starts as string, so value=3
				// before type=int fails as an unquoted string.
				switch (itemName.ToLower())
				{
					case "name":
						// The name must be a single variable-name token.
						if (!sp.PassVariableName(ref newitem._Name))
							throw new SpatialVUException("Invalid name in 'ParameterDefinition'");
						break;

					case "type":
						{
							newitem._ParameterType = TypeFromStringParser(sp);
						} break;

					case "value":
						newitem._Value = ValueFromStringParser(sp, newitem._ParameterType);
						break;


					default:
						throw new SpatialVUException("Unknown item name in 'ParameterDefinition': " + itemName);
				}
			}

			return newitem;
		}

		public static Type TypeFromStringParser(StringParser sp)
		{
			string temp = "";

			if (!sp.PassVariableName(ref temp))
				throw new SpatialVUException("Invalid type in string");

			// An unknown type name yields null rather than an error.
			return ParameterDefinition.LookupType(temp);
		}

		public static object ValueFromStringParser(StringParser sp, Type type, bool stringQuoted = true)
		{
			object value = null;
			string typeName;

			typeName = ParameterDefinition.LookupType(type);

			switch (typeName)
			{
				case "bool":
					{
						string temp = "";

						if (!sp.PassVariableName(ref temp))
							throw new SpatialVUException("Invalid boolean value in 'ParameterDefinition'");

						// Any token other than true, in any letter case, gives false.
						value = temp.ToLower() == "true";
					}
					break;

				case "byte":
					{
						int v = 0;

						if (!sp.PassInt(ref v))
							throw new SpatialVUException("Invalid byte value in 'ParameterDefinition'");

						value = (byte)v;
					} break;

				case "short":
					{
						int v = 0;

						if (!sp.PassInt(ref v))
							throw new SpatialVUException("Invalid short value in 'ParameterDefinition'");

						value = (short)v;
					} break;

				case "int":
					{
						int v = 0;

						if (!sp.PassInt(ref v))
							throw new SpatialVUException("Invalid int value in 'ParameterDefinition'");

						value = v;
					} break;

				// long, float and decimal values are parsed as doubles and then cast.
				case "long":
					{
						double v = 0;

						if (!sp.PassDouble(ref v))
							throw new SpatialVUException("Invalid long value in 'ParameterDefinition'");

						value = (long)v;
					} break;

				case "double":
					{
						double v = 0;

						if (!sp.PassDouble(ref v))
							throw new SpatialVUException("Invalid double value in 'ParameterDefinition'");

						value = v;
					} break;

				case "float":
					{
						double v = 0;

						if (!sp.PassDouble(ref v))
							throw new SpatialVUException("Invalid double value in 'ParameterDefinition'");

						value = (float)v;
					} break;

				case "decimal":
					{
						double v = 0;

						if (!sp.PassDouble(ref v))
							throw new SpatialVUException("Invalid double value in 'ParameterDefinition'");

						value = (decimal)v;
					} break;

				case "string":
					{
						string temp = "";

						// The full text form requires quotes; ValueString passes false so the text
						// is taken with PassString instead.
						if (stringQuoted)
						{
							if (!sp.PassQuotedString(ref temp))
								throw new SpatialVUException("Invalid string value in 'ParameterDefinition'");
						}
						else
						{
							temp = sp.PassString('\0');
						}

						value = temp;
					} break;


				// Geometry and point values are read by their own parsers from the current parser
				// position.
				case "geometry":
					value = Geometry.CreateFromParser(sp);
					break;

				case "spoint3d":
					SPoint3D point;
					point = new SPoint3D();
					point.FromString(sp);
					value = point;
					break;

				case "spoint2d":
					SPoint2D point2;
					point2 = new SPoint2D();
					point2.FromString(sp);
					value = point2;
					break;
			}

			return value;
		}
	}
}
