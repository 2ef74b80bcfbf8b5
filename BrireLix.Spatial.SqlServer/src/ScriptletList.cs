/*
 * Keeps a set of Scriptlet objects in two parallel stores: a list that fixes their order and a
 * dictionary from each scriptlet's Name to the object, built with the comparer passed at
 * construction. Every mutating member updates both stores so that a name lookup and the list
 * agree. The list can be written and read as binary (version, count, then each Scriptlet's own
 * binary form), as XML, or as a "ScriptletList(...)" text form. A static instance serves as a
 * process-wide cache, and its load methods replace its contents because Read and ReadXml clear the
 * list first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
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
	/// The summary below describes the class; Name is the unique key, so two scriptlets with names
	/// the comparer treats as equal cannot both be held.
	/// </summary>
	[Serializable]
	/// <summary>
	/// A scriptlet list object contains a list of scriptlet objects, and also maintains a name-based lookup dictionary for them.
	/// There will usually be a local script cache in the ScriptletList.Cache of any process using the Spatial.Scripting libraries.
	/// You can create additional ScriptletList objects to hold smaller, specific-purpose sets of scripts.
	/// ScriptletList objects can be read from and written to both XML format and proprietary binary format. The XML format is
	/// larger and slower to read, but can be used when passing a ScriptletList object as a string, XML element or XChange data.
	/// The Binary objects are directly serialized to disk and binary strings and will usually be much faster and much more compact.
	/// </summary>
	[XmlSchemaProvider("MySchema")]
	[Description("Scriptlet list object")]
	public class ScriptletList : IList<Scriptlet>, IBinarySerialize, IXmlSerializable, INullable
	{
		int version = 0;
		List<Scriptlet> list = new List<Scriptlet>();
		/// <summary>
		/// Keys are Scriptlet.Name values; the list and this dictionary must always hold the same
		/// objects.
		/// </summary>
		Dictionary<string, Scriptlet> dict = new Dictionary<string, Scriptlet>(new CaseInsensitiveStringComparer());

		public ScriptletList()
		{
		}

		public int IndexOf(Scriptlet item)
		{
			return list.IndexOf(item);
		}

		public void Insert(int index, Scriptlet item)
		{
			// The dictionary is updated first: Dictionary.Add throws on a duplicate or null name
			// before the list is touched, so a rejected insert leaves both stores unchanged.
			dict.Add(item.Name, item);
			list.Insert(index, item);
		}

		public void RemoveAt(int index)
		{
			Scriptlet o = list[index];
			dict.Remove(o.Name);
			list.RemoveAt(index);
		}

		public Scriptlet this[int index]
		{
			get
			{
				return list[index];
				}
			set
			{
				string oldName = list[index].Name;
				// Replacing an item with one of the same name is allowed; a name held by any other
				// entry is rejected before anything changes.
				if (dict.ContainsKey(value.Name) && !dict.Comparer.Equals(oldName, value.Name))
					throw new ArgumentException("An item with the same name has already been added.");
				dict.Remove(oldName);
				list[index] = value;
				dict.Add(value.Name, value);
			}
		}

		public void Add(Scriptlet item)
		{
			dict.Add(item.Name, item);
			list.Add(item);
		}

		public void Clear()
		{
			list.Clear();
			dict.Clear();
		}

		public bool Contains(Scriptlet item)
		{
			// Membership is tested by name, so a different object that shares a name with a listed
			// one also counts as contained.
			return dict.ContainsKey(item.Name);
		}

		public void CopyTo(Scriptlet[] array, int arrayIndex)
		{
			list.CopyTo(array,arrayIndex);
		}

		public int Count
		{
			get { return list.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public bool Remove(Scriptlet item)
		{
			// The name is removed from the dictionary only when this exact object leaves the list.
			if (!list.Remove(item))
				return false;
			dict.Remove(item.Name);
			return true;
		}

		public IEnumerator<Scriptlet> GetEnumerator()
		{
			return list.GetEnumerator();
		}

		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
		    return list.GetEnumerator();
		}

		public bool ContainsName(string key)
		{
			return dict.ContainsKey(key);
		}

		public ICollection<string> Keys
		{
			get { return dict.Keys; }
		}

		public bool Remove(string key)
		{
			Scriptlet item;
			// The null check is needed because Dictionary.TryGetValue throws ArgumentNullException
			// on a null key.
			if (key == null || !dict.TryGetValue(key, out item))
				return false;
			list.Remove(item);
			return dict.Remove(key);
		}

		public bool TryGetValue(string key, out Scriptlet value)
		{
			return dict.TryGetValue(key,out value);
		}

		public Scriptlet this[string key]
		{
			get
			{
				return dict[key];
			}
			set
			{
				if (!dict.Comparer.Equals(key, value.Name))
					throw new ArgumentException("Scriptlet name must match the key", "value");
				// An existing entry with this name is taken out of the list and the new one is
				// appended, so it moves to the end. For example, with A, B, C in the list, setting
				// this["A"] leaves B, C, A.
				if (dict.ContainsKey(key))
					list.Remove(dict[key]);
				dict[key] = value;
				list.Add(value);
			}
		}

		#region IBinarySerialize Members

		public void Read(System.IO.BinaryReader r)
		{
			// The version number is read only to move the reader past it.
			int version = r.ReadInt32();
			int count = r.ReadInt32();
			Clear();
			for (int i = 0; i < count; i++)
			{
				Scriptlet obj = new Scriptlet();
				obj.Read(r);
				// Add throws on a duplicate name, which stops the read and leaves the entries
				// loaded so far in the list.
				Add(obj);
			}
		}

		public void Write(System.IO.BinaryWriter w)
		{
			// Layout: Int32 version, Int32 count, then each scriptlet in list order, matching what
			// Read expects.
			w.Write(version);
			w.Write(Count);
			foreach (Scriptlet obj in list)
			{
				obj.Write(w);
			}
		}

		#endregion

		#region IXmlSerializable Members

		public static XmlQualifiedName MySchema(XmlSchemaSet xs)
		{
			XmlSerializer xss = new XmlSerializer(typeof(XmlSchema));
			XmlSchema s;
			// Loads the XSD embedded in the assembly holding Geometry and registers it, so the XML
			// serializer can describe this type as ScriptletList.
			using (XmlTextReader xr = new XmlTextReader(typeof(Geometry).Assembly.GetManifestResourceStream("BrireLix.Spatial.Scripting.ScriptletList.xsd")))
				s = (XmlSchema)xss.Deserialize(xr, null);
			xs.XmlResolver = new XmlUrlResolver();
			xs.Add(s);
			return new XmlQualifiedName("ScriptletList");
		}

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
			if (elt.Name != "ScriptletList")
				throw new SpatialVUException("Invalid ScriptletList XML node");
			Clear();
			// Only direct child elements named Scriptlet are read; anything else under the root is
			// ignored.
			foreach (XmlNode nd in elt.SelectNodes("Scriptlet"))
			{
				Scriptlet obj = new Scriptlet();
				obj.ReadXml(nd);
				Add(obj);
			}
		}

		public void WriteXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("ScriptletList");
			foreach (Scriptlet obj in list)
			{
				obj.WriteXml(writer);
			}
			writer.WriteEndElement();
		}

		#endregion

		#region Static Global cache

		private static readonly ScriptletList _Cache = new ScriptletList();
		public static ScriptletList Cache
		{
			get { return _Cache; }
		}

		public static void LoadCacheFromBinaryFile(string fileName)
		{
			_Cache.LoadFromBinaryFile(fileName);
		}

		public static void LoadCacheFromXmlFile(string fileName)
		{
			_Cache.LoadFromXmlFile(fileName);
		}

		public static void LoadCacheFromBinary(SqlBytes buffer)
		{
			_Cache.LoadFromBinary(buffer);
		}

		public static void SaveCacheBinaryFile(string fileName)
		{
			_Cache.SaveBinaryFile(fileName);
		}

		public static void SaveCacheXmlFile(string fileName)
		{
			_Cache.SaveXmlFile(fileName);
		}

		/// <summary>
		/// This instance method saves the static cache, whatever instance it is called on.
		/// </summary>
		public SqlBytes SavecacheBinary()
		{
			return _Cache.SaveBinary();
		}
		#endregion

		#region INullable Members

		public bool IsNull
		{
			get
			{
				// Any empty list counts as null, not only the shared Null instance.
				return Count == 0;
			}
		}

		static readonly ScriptletList _Null = new ScriptletList();

		[Browsable(false)]
		public static ScriptletList Null
		{
			get
			{
				return _Null;
			}
		}
		#endregion

		#region Fancy serialization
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
		/// Given the StringBuilder, add the text representation that is parseable by ScriptletList.Parse onto the string
		/// </summary>
		/// <param name="sb"></param>
		public void ToStringBuilder(StringBuilder sb)
		{
			// Produces ScriptletList( followed by each scriptlet's text form separated by commas
			// and a closing ), which FromStringParser reads back.
			sb.Append("ScriptletList(");
			for (int i = 0; i < Count; i++)
			{
				if (i > 0)
				{
					sb.Append(',');
				}
				list[i].ToStringBuilder(sb);
			}
			sb.Append(')');
		}
		
		public static ScriptletList Parse(SqlString s)
		{
			return (ScriptletList.FromStringParser(new StringParser(s.Value)));
		}

		public static ScriptletList FromStringParser(StringParser sp)
		{
			if (!sp.Pass("ScriptletList"))
				throw new SpatialVUException("Expected 'ScriptletList'");
			if (!sp.Pass("("))
				throw new SpatialVUException("Expected '(' after 'ScriptletList'");
			ScriptletList res = new ScriptletList();
			while (true)
			{
				// Commas between items are optional, so one is skipped if present before checking
				// for the closing bracket.
				sp.Pass(",");
				// Check if something is at the end
				if (sp.Pass(")"))
					break;
				Scriptlet obj = (Scriptlet.FromStringParser(sp));
				// Add throws on duplicate names, so a text form with two scriptlets of the same
				// name fails to parse.
				res.Add(obj);
			}
			return res;
		}

		public void LoadFromBinaryFile(string fileName)
		{
			using (System.IO.FileStream fs = System.IO.File.OpenRead(fileName))
			{
				System.IO.BinaryReader r = new System.IO.BinaryReader(fs);
				Read(r);
			}
		}

		public void LoadFromXmlFile(string fileName)
		{
			using (System.IO.FileStream fs = System.IO.File.OpenRead(fileName))
			{
				XmlTextReader r = new XmlTextReader(fs);
				// With no resolver, external references in the file are not fetched.
				r.XmlResolver = null;
				ReadXml(r);
			}
		}

		public void LoadFromBinary(SqlBytes buffer)
		{
			System.IO.BinaryReader r = new BinaryReader(new System.IO.MemoryStream(buffer.Buffer));
			Read(r);
		}

		public void SaveBinaryFile(string fileName)
		{
			using (System.IO.FileStream fs = System.IO.File.Create(fileName))
			{
				System.IO.BinaryWriter w = new System.IO.BinaryWriter(fs);
				Write(w);
			}
		}

		public void SaveXmlFile(string fileName)
		{
			using (System.IO.StreamWriter sw = System.IO.File.CreateText(fileName))
			{
				XmlTextWriter w = new XmlTextWriter(sw);
				WriteXml(w);
			}
		}

		public SqlBytes SaveBinary()
		{
			System.IO.MemoryStream x = new System.IO.MemoryStream();
			System.IO.BinaryWriter w = new BinaryWriter(x);
			Write(w);
			// The flush pushes any data held by the BinaryWriter into the MemoryStream before its
			// buffer is taken.
			w.Flush();
			return new SqlBytes(x.GetBuffer());
		}
	}
}
