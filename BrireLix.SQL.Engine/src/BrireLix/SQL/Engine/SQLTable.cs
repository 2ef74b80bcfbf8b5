using System;
using System.Xml;

namespace BrireLix.SQL.Engine {
	/// <summary>
	/// Brief description for SQLTable.
	/// </summary>
	public class SQLTable : INamed, IXmlAccessible {
		private string name;
		private NameChangedDelegate nameChanged;
		private SQLSchema schema;
		private object tag;
		private ArrayDictionary<SQLColumn> columns = new ArrayDictionary<SQLColumn>();
		private SQLRelationList relations = new SQLRelationList();

		/// <summary>
		/// C'tor
		/// </summary>
		internal SQLTable() {
			// Both constructors must wire these handlers and the relation parent; a column added
			// before wiring would not get its table back reference.
			columns.ItemAdded += new ArrayDictionary<SQLColumn>.ItemAddedOrRemovedDelegate(OnColumnAdded);
			columns.ItemRemoved += new ArrayDictionary<SQLColumn>.ItemAddedOrRemovedDelegate(OnColumnRemoved);
			relations.SetParent(this);
		}

		/// <summary>
		/// C'tor
		/// </summary>
		/// <param name="name"></param>
		public SQLTable(string name) {
			this.name = name;
			columns.ItemAdded += new ArrayDictionary<SQLColumn>.ItemAddedOrRemovedDelegate(OnColumnAdded);
			columns.ItemRemoved += new ArrayDictionary<SQLColumn>.ItemAddedOrRemovedDelegate(OnColumnRemoved);
			relations.SetParent(this);
		}

		/// <summary>
		/// Schema
		/// </summary>
		public SQLSchema Schema {
			get { return schema; }
		}

		internal void AttachToSchema(SQLSchema newSchema) {
			schema = newSchema;
			if ( schema != null ) {
				// Normalizing needs the owning source's dialect, so it runs only once the table is
				// attached; a table without a schema keeps its name exactly as given.
				name = ObjectNames.Normalize(name, schema.database.Source.Dialect);
			}
		}

		private void OnColumnRemoved(SQLColumn column) {
			column.SetTable(null);
		}

		private void OnColumnAdded(SQLColumn column) {
			column.SetTable(this);
		}
		/// <summary>
		/// Name
		/// </summary>
		public string Name {
			get { return name; }
			set {
				name = value;
				if ( schema != null ) {
					// The event reports the normalized name, which may differ from the assigned
					// value.
					name = ObjectNames.Normalize(name, schema.database.Source.Dialect);
				}
				if ( nameChanged != null ) nameChanged(this, name);
			}
		}
		/// <summary>
		/// Columns of table
		/// </summary>
		public ArrayDictionary<SQLColumn> Columns {
			get { return columns; }
		}
		/// <summary>
		/// Relations
		/// </summary>
		public SQLRelationList Relations {
			get { return relations; }
		}
		/// <summary>
		/// NameChanged event
		/// </summary>
		public event NameChangedDelegate NameChanged {
			add {
				NameChangedDelegate copy;
				NameChangedDelegate comp;
				do {
					comp = nameChanged;
					copy = comp + value;
				} while ( System.Threading.Interlocked.CompareExchange(ref nameChanged, copy, comp) != comp );
			}
			remove {
				NameChangedDelegate copy;
				NameChangedDelegate comp;
				do {
					comp = nameChanged;
					copy = comp - value;
				} while ( System.Threading.Interlocked.CompareExchange(ref nameChanged, copy, comp) != comp );
			}
		}
		/// <summary>
		///	ToString
		/// </summary>
		/// <returns></returns>
		public override string ToString() {
			if ( schema == null ) return name;
			string s = schema.ToString();
			if ( s != string.Empty ) {
				// PostgreSQL gets a different separator and a trailing piece around the table
				// name; other dialects use the plain joining form.
				if ( schema.database.Source.Dialect is PostgreSQLDialect )
					return s + StringTable.fz(-511721067) + name + StringTable.fz(-511718642);
				else
					return s + StringTable.fz(-511721078) + name;
			}
			else return name;
		}

		/// <summary>
		/// Store incidental information
		/// </summary>
		public object Tag {
			get { return tag; }
			set { tag = value; }
		}

		/// <summary>
		/// Match table reference to this table
		/// </summary>
		/// <param name="tr"></param>
		/// <returns></returns>
		public bool Matches(TableReference tr) {
			// Table names must match ignoring case before any qualifier is considered.
			if ( String.Compare(tr.TableName, name, true) != 0 ) return false;
			// If both qualifiers are missing, the table name match alone is accepted; otherwise
			// each qualifier that is present must match.
			if ( tr.SchemaName == string.Empty && tr.DatabaseName == string.Empty ) return true;
			if ( tr.DatabaseName != string.Empty ) {
				// Requires the table to be attached to a schema; a detached table with a
				// qualified reference dereferences a null schema.
				if ( string.Compare(tr.DatabaseName, schema.database.Name, true) != 0 ) return false;
			}
			if ( tr.SchemaName != string.Empty ) {
				return string.Compare(tr.SchemaName, schema.Name, true) == 0;
			}
			return true;
		}

		/// <summary>
		/// Read XML and initialize overall structure.
		/// </summary>
		/// <param name="xn">XML node</param>
		public void ReadXML(XmlNode xn) {
			if ( xn.Name != StringTable.fz(-511720828) ) throw new SQLEngineException(StringTable.fz(-511720146));
			name = XmlHelper.Attribute(xn, StringTable.fz(-511720998), string.Empty);
			XmlNode root = xn.SelectSingleNode(StringTable.fz(-511720128));
			if ( root != null ) {
				foreach ( XmlNode item in root.SelectNodes(StringTable.fz(-511721038)) ) {
					SQLColumn column = new SQLColumn();
					column.ReadXML(item);
					// Adding through the collection sets each column's table and rejects duplicate
					// column names.
					columns.Add(column);
				}
			}
		}

		/// <summary>
		/// Write XML from an initialized structure.
		/// </summary>
		/// <param name="xw">XML writer</param>
		public void WriteXML(XmlWriter xw) {
			xw.WriteStartElement(StringTable.fz(-511720828));
			xw.WriteAttributeString(StringTable.fz(-511720998), name);
			xw.WriteStartElement(StringTable.fz(-511720128));
			foreach ( SQLColumn column in columns ) {
				column.WriteXML(xw);
			}
			xw.WriteEndElement();
			xw.WriteEndElement();
		}
	}
}
