/*
 * Models one database of a SQL source as a named set of schemas and reads or writes it as XML. The
 * schemas collection's add and remove events keep each schema's back-reference to its database in
 * step, and SetSource renormalizes the name for the source's dialect. Relations are not stored
 * here. WriteXML gathers them from the tables of every schema. ReadXML rebuilds them after the
 * schemas, so each relation can find its tables and attach itself to their relation lists.
 */
using System;
using System.Xml;

namespace BrireLix.SQL.Engine
{
    /// <summary>
    /// SQLDatabase represents a database on a SQL source
    /// </summary>
    public class SQLDatabase : INamed, IXmlAccessible
    {
        /// <summary>
        /// Both constructors hook its ItemAdded and ItemRemoved events, so every schema added or
        /// removed through this collection has its database field set or cleared.
        /// </summary>
        private ArrayDictionary<SQLSchema> schemas = new ArrayDictionary<SQLSchema>();
        
        /// <summary>
        /// Null until SetSource is called; while it is null, names are stored exactly as given.
        /// </summary>
        private SQLSource source = null;

        private string name = null;

        /// <summary>
        /// Null constructor needed for serialization
        /// </summary>
        internal SQLDatabase()
        {
            schemas.ItemAdded += new ArrayDictionary<SQLSchema>.ItemAddedOrRemovedDelegate(_SchemaAdded);
            schemas.ItemRemoved += new ArrayDictionary<SQLSchema>.ItemAddedOrRemovedDelegate(_SchemaRemoved);
        }

        /// <summary>
        /// Constructor to make a new database with the provided name
        /// </summary>
        /// <param name="name">the name of the new database</param>
        public SQLDatabase(string name)
        {
            this.name = name;
            schemas.ItemAdded += new ArrayDictionary<SQLSchema>.ItemAddedOrRemovedDelegate(_SchemaAdded);
            schemas.ItemRemoved += new ArrayDictionary<SQLSchema>.ItemAddedOrRemovedDelegate(_SchemaRemoved);
        }

        /// <summary>
        /// Gets the SQLSource where this database lives.
        /// </summary>
        public SQLSource Source
        {
            get
            {
                return source;
            }
        }

        /// <summary>
        /// Attaches or detaches the owning source; when a source is given, the current name is
        /// normalized for its dialect, while passing null leaves the name as it is.
        /// </summary>
        internal void SetSource(SQLSource db)
        {
            source = db;
            
            if (source != null)
            {
                name = ObjectNames.Normalize(name, source.Dialect);
            }
        }

        #region Schema editing functions

        private void _SchemaRemoved(SQLSchema s)
        {
            // Writes the schema's field directly, so unlike SQLSchema.SetDatabase this neither
            // normalizes the schema name nor raises its NameChanged event.
            s.database = null;
        }

        private void _SchemaAdded(SQLSchema s)
        {
            s.database = this;
        }

        /// <summary>
        /// Get the schemas in this database object
        /// </summary>
        public ArrayDictionary<SQLSchema> Schemas
        {
            get
            {
                return schemas;
            }
        }

        #endregion

        /// <summary>
        /// Gets/Sets this database's name
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set 
            {
                // The name is normalized only while a source is attached, and NameChanged receives
                // the stored, possibly normalized value rather than the raw input.
                if (source != null)
                {
                    name = ObjectNames.Normalize(value, Source.Dialect);
                }
                else 
                {
                    name = value;
                }

                if (NameChanged != null)
                {
                    NameChanged(this, name);
                }
            }
        }

        /// <summary>
        /// Event emitted when the name of this database is changed
        /// </summary>
        public event NameChangedDelegate NameChanged;

        #region XML serialization

        public void ReadXML(XmlNode xn)
		{
            if (xn.Name != "Database")
            {
                throw new SQLEngineException(@"MultidatabaseColumn.ReadXML: Invalid xml element provided");
            }

            // The name is taken as written, with no dialect normalization.
            name = XmlHelper.Attribute(xn, "Name", String.Empty);

            // Schemas must be read before relations, because SQLRelation.ReadXML looks its tables
            // up through this database's Schemas collection.
            XmlNode xn_tables = xn.SelectSingleNode(@"Schemas");
            if (xn_tables != null)
            {
                foreach (XmlNode xn_table in xn_tables.SelectNodes(@"Schema"))
                {
                    SQLSchema s = new SQLSchema();
                    s.ReadXML(xn_table);
                    schemas.Add(s);
                }
            }

            XmlNode xn_relations = xn.SelectSingleNode(@"Relations");
            if (xn_relations != null)
            {
                foreach (XmlNode xn_relation in xn_relations.SelectNodes(@"Relation"))
                {
                    SQLRelation rel = new SQLRelation();
                    // Tag carries this database so the relation can resolve its schema and table
                    // names; the relation is not kept in any collection here but registers itself
                    // in the relation lists of the tables it finds.
                    rel.Tag = (object)this;
                    rel.ReadXML(xn_relation);
                }
            }
        }

		public void WriteXML(XmlWriter xw)
        {
            xw.WriteStartElement("Database");
            xw.WriteAttributeString("Name", name);
            
            xw.WriteStartElement(@"Schemas");
            foreach (SQLSchema s in schemas)
            {
                s.WriteXML(xw);
            }
            xw.WriteEndElement();

            // A relation sits in the relation lists of both its tables, so it is written only
            // while visiting its left table; for a relation from A to B the entry found under B is
            // skipped, and a relation whose two sides are one table is listed once and written
            // once.
            xw.WriteStartElement(@"Relations");
            foreach (SQLSchema s in schemas)
            {
                foreach (SQLTable t in s.Tables)
                {
                    foreach (SQLRelation rel in t.Relations)
                    {
                        if (rel.LeftTable == t) // to avoid duplications
                        {
                            rel.WriteXML(xw);
                        }
                    }
                }
            }
            xw.WriteEndElement();

            xw.WriteEndElement();
        }
		#endregion
    }
}
