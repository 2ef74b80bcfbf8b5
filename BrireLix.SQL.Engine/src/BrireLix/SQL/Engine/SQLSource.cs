/*
 * Describes one data source as a named set of databases plus a dialect name, connection string,
 * description and restriction, and resolves table references against that tree. Both constructors
 * wire the collection's add and remove events, so each database put into Databases gets this
 * source as its owner and loses it on removal. Dialect and ValueQuery are looked up by dialect
 * name on first use and cached until SqlDialectName is set again. ReadXML and WriteXML use the
 * same StringTable keys for attributes and child elements, so a written source can be read back.
 */
using System;
using System.Collections.Generic; // Dictionary
using System.Xml;

namespace BrireLix.SQL.Engine {
	/// <summary>
	/// Brief description for SQLSource.
	/// </summary>
	public class SQLSource : INamed, IXmlAccessible {
		private string name;
		/// <summary>
		/// Cached lookups filled on the first read of ValueQuery and Dialect; null means not yet
		/// looked up.
		/// </summary>
		private IDBDataQuery valueQuery;
		private ISQLDialect dialect;
		private NameChangedDelegate nameChanged;
		/// <summary>
		/// Type name map
		/// </summary>
		public Dictionary<string, string> TypeMap = new Dictionary<string, string>();
		private string description = string.Empty;
		private string restriction = string.Empty;
		private ArrayDictionary<SQLDatabase> databases = new ArrayDictionary<SQLDatabase>();
		/// <summary>
		/// Default used when a source is built in code; ReadXML replaces it with the attribute
		/// value, or string.Empty if none is found.
		/// </summary>
		private string sqlDialectName = StringTable.fz(-511718602);
		private string connectionString = string.Empty;

		/// <summary>
		/// C'tor
		/// </summary>
		internal SQLSource() {
			// Clear on the collection fires neither event, so databases removed that way keep
			// their source reference.
			databases.ItemAdded += new ArrayDictionary<SQLDatabase>.ItemAddedOrRemovedDelegate(OnDatabaseAdded);
			databases.ItemRemoved += new ArrayDictionary<SQLDatabase>.ItemAddedOrRemovedDelegate(OnDatabaseRemoved);
		}

		/// <summary>
		/// Another c'tor
		/// </summary>
		/// <param name="name"></param>
		/// <param name="description"></param>
		public SQLSource(string name, string description) {
			this.name = name;
			this.description = description;
			databases.ItemAdded += new ArrayDictionary<SQLDatabase>.ItemAddedOrRemovedDelegate(OnDatabaseAdded);
			databases.ItemRemoved += new ArrayDictionary<SQLDatabase>.ItemAddedOrRemovedDelegate(OnDatabaseRemoved);
		}

		private void OnDatabaseRemoved(SQLDatabase databaseToBeRemoved) {
			databaseToBeRemoved.SetSource(null);
		}

		private void OnDatabaseAdded(SQLDatabase databaseToBeAdded) {
			databaseToBeAdded.SetSource(this);
		}

		/// <summary>
		/// User-defined description
		/// </summary>
		public string Description {
			get { return description; }
			set { description = value; }
		}
		/// <summary>
		/// Restriction on this data source
		/// </summary>
		public string Restriction {
			get { return restriction; }
			set { restriction = value; }
		}
		/// <summary>
		/// Databases of this data source
		/// </summary>
		public ArrayDictionary<SQLDatabase> Databases {
			get { return databases; }
		}
		/// <summary>
		/// Name of this data source
		/// </summary>
		public string Name {
			get { return name; }
			// Raises NameChanged even when the new name equals the old one; ReadXML assigns the
			// field directly and raises nothing.
			set {
				name = value;
				if ( nameChanged != null ) nameChanged(this, name);
			}
		}
		/// <summary>
		/// SQL dialect name
		/// </summary>
		public string SqlDialectName {
			get { return sqlDialectName; }
			// Clearing both caches makes the next ValueQuery or Dialect read look up entries for
			// the new name.
			set {
				sqlDialectName = value;
				valueQuery = null;
				dialect = null;
			}
		}

		/// <summary>
		/// Data query
		/// </summary>
		public IDBDataQuery ValueQuery {
			get {
				if ( valueQuery == null ) {
					valueQuery = ValueQueries.List[SqlDialectName];
				}
				return valueQuery;
			}
		}

		/// <summary>
		/// SGL dialect for this data source
		/// </summary>
		public ISQLDialect Dialect {
			get {
				if ( dialect == null ) {
					dialect = Dialects.List[SqlDialectName];
				}
				return dialect;
			}
		}

		/// <summary>
		/// Connection string
		/// </summary>
		public string ConnectionString {
			get { return connectionString; }
			set { connectionString = value; }
		}

		/// <summary>
		/// Indicates when the name of this data source has been changed.
		/// </summary>
		public event NameChangedDelegate NameChanged {
			// Adds the handler without a lock: it reads the current delegate, combines it, and
			// retries if another thread replaced the field before CompareExchange swapped it in.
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
		/// Locate table
		/// </summary>
		/// <param name="tr"></param>
		/// <returns></returns>
		public SQLTable Locate(TableReference tr) {
			// Four cases by which qualifiers are empty; every name check goes through ContainsKey,
			// so case is ignored, and the first match in collection order wins. For example,
			// database Sales, no schema and table Orders searches each schema of Sales in turn,
			// checking views before tables.
			if ( tr.DatabaseName != string.Empty ) {
				if ( !databases.ContainsKey(tr.DatabaseName) ) return null;
				SQLDatabase db = databases[tr.DatabaseName];
				if ( tr.SchemaName != string.Empty ) {
					if ( !db.Schemas.ContainsKey(tr.SchemaName) ) return null;
					SQLSchema schema1 = db.Schemas[tr.SchemaName];
					if ( schema1.Tables.ContainsKey(tr.TableName) ) return schema1.Tables[tr.TableName];
					if ( schema1.Views.ContainsKey(tr.TableName) ) return schema1.Views[tr.TableName];
					return null;
				}
				else {
					foreach ( SQLSchema schema2 in db.Schemas ) {
						if ( schema2.Views.ContainsKey(tr.TableName) ) {
							return schema2.Views[tr.TableName];
						}
						else if ( schema2.Tables.ContainsKey(tr.TableName) ) {
							return schema2.Tables[tr.TableName];
						}
					}
					return null;
				}
			}
			else {
				// With neither qualifier, every schema of every database is searched, tables
				// before views in each schema.
				if ( tr.SchemaName == string.Empty ) {
					foreach ( SQLDatabase db in Databases ) {
						foreach ( SQLSchema schema in db.Schemas ) {
							if ( schema.Tables.ContainsKey(tr.TableName) ) {
								return schema.Tables[tr.TableName];
							}
							else if ( schema.Views.ContainsKey(tr.TableName) ) {
								return schema.Views[tr.TableName];
							}
						}
					}
					return null;
				}
				else {
					// Only databases holding the named schema are searched; the first with a
					// matching table or view wins.
					foreach ( SQLDatabase db in Databases ) {
						if ( db.Schemas.ContainsKey(tr.SchemaName) ) {
							SQLSchema schema = db.Schemas[tr.SchemaName];
							if ( schema.Tables.ContainsKey(tr.TableName) ) {
								return schema.Tables[tr.TableName];
							}
							else if ( schema.Views.ContainsKey(tr.TableName) ) {
								return schema.Views[tr.TableName];
							}
						}
					}
					return null;
				}
			}
		}

		/// <summary>
		/// Read XML and initialize overall structure.
		/// </summary>
		/// <param name="xn">XML node</param>
		public void ReadXML(XmlNode xn) {
			if ( xn.Name != StringTable.fz(-511720793) ) throw new SQLEngineException(StringTable.fz(-511720745));
			name = XmlHelper.Attribute(xn, StringTable.fz(-511720998), string.Empty);
			description = XmlHelper.Attribute(xn, StringTable.fz(-511720715), string.Empty);
			restriction = XmlHelper.Attribute(xn, StringTable.fz(-511720729), string.Empty);
			// Assigned to the field, bypassing the SqlDialectName setter, so the Dialect and
			// ValueQuery caches are not cleared here.
			sqlDialectName = XmlHelper.Attribute(xn, StringTable.fz(-511720175), string.Empty);
			connectionString = XmlHelper.InnerText(xn, StringTable.fz(-511720185), string.Empty);
			XmlNode root = xn.SelectSingleNode(StringTable.fz(-511720130));
			if ( root != null ) {
				// Databases are appended without clearing the collection first; a name already
				// present, compared without case, makes Add throw ArgumentException, and each Add
				// sets the database's source to this.
				foreach ( XmlNode item in root.SelectNodes(StringTable.fz(-511720991)) ) {
					SQLDatabase db = new SQLDatabase();
					db.ReadXML(item);
					databases.Add(db);
				}
			}
		}

		/// <summary>
		/// Write XML from an initialized structure.
		/// </summary>
		/// <param name="xw">XML writer</param>
		public void WriteXML(XmlWriter xw) {
			// The two closing WriteEndElement calls close the database container first, then the
			// source element.
			xw.WriteStartElement(StringTable.fz(-511720793));
			xw.WriteAttributeString(StringTable.fz(-511720998), name);
			xw.WriteAttributeString(StringTable.fz(-511720715), description);
			xw.WriteAttributeString(StringTable.fz(-511720175), sqlDialectName);
			xw.WriteAttributeString(StringTable.fz(-511720729), restriction);
			xw.WriteElementString(StringTable.fz(-511720185), connectionString);
			xw.WriteStartElement(StringTable.fz(-511720130));
			foreach ( SQLDatabase db in databases ) {
				db.WriteXML(xw);
			}
			xw.WriteEndElement();
			xw.WriteEndElement();
		}
	}
}
