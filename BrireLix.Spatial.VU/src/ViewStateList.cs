/*
 * A bindable list of LocationBookmark items that also acts as a name-keyed dictionary and persists
 * itself as a "viewstatelist" XML element. Name lookups are linear and case-insensitive and return
 * the first match, and Add ignores items already present. ReadXML and FromString rebuild the list
 * from XML; WriteXML and ToString produce it.
 */
namespace BrireLix.Spatial.VU
{
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class ViewStateList : System.ComponentModel.BindingList<LocationBookmark>, IXmlPersistable
	{
		public const string XmlNodeName = "viewstatelist";
		public ViewStateList()
		{
		}
		/// <summary>
		/// Returns the first item that == vs, or null when none does.
		/// </summary>
		public LocationBookmark Find(LocationBookmark vs)
		{
			foreach (LocationBookmark b in this)
			{
				if (b == vs)
				{
					return b;
				}
			}
			return null;
		}
		/// <summary>
		/// Skips an item already in the list, as judged by Contains, so duplicates are never
		/// appended.
		/// </summary>
		public void Add(LocationBookmark value)
		{
			if (!Contains(value))
			{
				base.Add(value);
			}
		}
		public bool ContainsKey(string key)
		{
			return Lookup(key) != null;
		}
		public LocationBookmark Lookup(string key)
		{
			foreach (LocationBookmark b in this)
			{
				// Names match case-insensitively; with duplicate names the first one wins.
				if (string.Compare(key, b.Name, true) == 0)
				{
					return b;
				}
			}
			return null;
		}
		public bool Remove(string key)
		{
			LocationBookmark a = Lookup(key);
			if (a != null)
			{
				// Only the first of several same-named items is removed.
				Remove(a);
				return true;
			}
			return false;
		}
		public bool TryGetValue(string key, out LocationBookmark value)
		{
			value = Lookup(key);
			return value != null;
		}
		public LocationBookmark this[int index]
		{
			get
			{
				return base[index];
			}
			set
			{
				base[index] = value;
			}
		}
		public LocationBookmark this[string key]
		{
			get
			{
				return Lookup(key);
			}
			// Removes any item named key, then appends value at the end, so the entry moves to the
			// last position; value's own Name is not checked against key.
			set
			{
				Remove(key);
				Add(value);
			}
		}
		public new void Clear()
		{
			base.Clear();
		}
		public void ReadXML(System.Xml.XmlNode xn)
		{
			// A wrong root node throws before anything is cleared; otherwise existing items are
			// dropped before reading.
			if (xn.Name != "viewstatelist")
			{
				throw new System.Exception("Invalid ViewStateList");
			}
			Clear();
			foreach (System.Xml.XmlNode b in xn.SelectNodes(LocationBookmark.NodeName))
			{
				LocationBookmark c = new LocationBookmark();
				c.ReadXML(b);
				Add(c);
			}
		}
		public void WriteXML(System.Xml.XmlWriter xw, bool serializeData = true)
		{
			xw.WriteComment("Saved ViewStateList");
			xw.WriteStartElement("viewstatelist");
			// saveTime records local time in the current culture's format.
			xw.WriteAttributeString("saveTime", System.DateTime.Now.ToString());
			foreach (LocationBookmark item in this)
			{
				item.WriteXML(xw, true);
			}
			xw.WriteEndElement();
		}
		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			using (System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create(sb))
			{
				// Serialises through WriteXML into an XML string that FromString can read back.
				WriteXML(xw, true);
				xw.Close();
			}
			return sb.ToString();
		}
		public static ViewStateList FromString(string st)
		{
			// Text not starting with '<' after trimming yields null instead of an exception; st
			// itself must not be null.
			if (!st.Trim().StartsWith("<"))
			{
				return null;
			}
			System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
			// A null XmlResolver stops LoadXml from fetching external resources; malformed XML
			// still throws.
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml(st.Trim());
			if (xmlDocument.DocumentElement.Name != "viewstatelist")
			{
				return null;
			}
			ViewStateList viewStateList = new ViewStateList();
			viewStateList.ReadXML(xmlDocument.DocumentElement);
			return viewStateList;
		}
	}
}
