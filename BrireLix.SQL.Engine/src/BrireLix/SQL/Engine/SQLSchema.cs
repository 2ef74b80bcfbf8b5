/*
 * Models a schema as two keyed collections of SQLTable, one for tables and one for views, and
 * reads or writes them as XML. Adding an entry to either collection attaches that table to this
 * schema, and removing it detaches it. The schema's own database link is set in one of two ways.
 * SQLDatabase's collection events only assign the field, while SetDatabase also normalizes the
 * name for the source dialect and raises NameChanged.
 */
using System;
using System.Xml;

namespace BrireLix.SQL.Engine
{
    /// <summary>
    /// SQLSchema represents a schema on a SQL source
    /// </summary>
    public class SQLSchema : INamed, IXmlAccessible
    {
        /// <summary>
        /// Internal so that SQLDatabase can set it directly when a schema enters or leaves its
        /// Schemas collection.
        /// </summary>
        internal SQLDatabase database = null;
        private ArrayDictionary<SQLTable> tables = new ArrayDictionary<SQLTable>();
        /// <summary>
        /// Views use the same SQLTable type as tables and are attached to the schema the same way,
        /// but they are kept and written separately.
        /// </summary>
        private ArrayDictionary<SQLTable> views = new ArrayDictionary<SQLTable>();
        private string _name=null;

        /// <summary>
        /// Null constructor needed for serialization
        /// </summary>
        internal SQLSchema()
        {
            tables.ItemAdded += new ArrayDictionary<SQLTable>.ItemAddedOrRemovedDelegate(_TableAdded);
            tables.ItemRemoved += new ArrayDictionary<SQLTable>.ItemAddedOrRemovedDelegate(_TableRemoved);

            views.ItemAdded += new ArrayDictionary<SQLTable>.ItemAddedOrRemovedDelegate(_ViewAdded);
            views.ItemRemoved += new ArrayDictionary<SQLTable>.ItemAddedOrRemovedDelegate(_ViewRemoved);
        }

        /// <summary>
        /// Initialize a new schema with the specified name
        /// </summary>
        /// <param name="name">name of the schema</param>
        public SQLSchema(string name)
        {
            this._name = name;
            if (database != null)
            {
                this._name = ObjectNames.Normalize(this._name, database.Source.Dialect);
            }

            tables.ItemAdded += new ArrayDictionary<SQLTable>.ItemAddedOrRemovedDelegate(_TableAdded);
            tables.ItemRemoved += new ArrayDictionary<SQLTable>.ItemAddedOrRemovedDelegate(_TableRemoved);

            views.ItemAdded += new ArrayDictionary<SQLTable>.ItemAddedOrRemovedDelegate(_ViewAdded);
            views.ItemRemoved += new ArrayDictionary<SQLTable>.ItemAddedOrRemovedDelegate(_ViewRemoved);
        }

        /// <summary>
        /// Get the parent database of this SQL schema
        /// </summary>
        public SQLDatabase Database
        {
            get
            {
                return database;
            }
        }
        
        /// <summary>
        /// Needs the database to have a source, since the dialect is read from it. NameChanged
        /// fires only when a database is attached, carrying the normalized name, and detaching with
        /// null leaves the name unchanged.
        /// </summary>
        internal void SetDatabase(SQLDatabase db)
        {
            database = db;
            
            if (database != null)
            {
                this._name = ObjectNames.Normalize(this._name, database.Source.Dialect);

                if (NameChanged != null) 
                {
                    NameChanged(this, _name);
                }
            }
        }

        #region Schema editing functions

        private void _TableRemoved(SQLTable t)
        {
            t.AttachToSchema(null);
        }

        private void _TableAdded(SQLTable t)
        {
            t.AttachToSchema(this);
        }

        /// <summary>
        /// Get all of the tables in this schema
        /// </summary>
        public ArrayDictionary<SQLTable> Tables
        {
            get
            {
                return tables;
            }
        }

        private void _ViewRemoved(SQLTable t)
        {
            t.AttachToSchema(null);
        }

        private void _ViewAdded(SQLTable t)
        {
            t.AttachToSchema(this);
        }

        /// <summary>
        /// Get all of the views in this schema
        /// </summary>
        public ArrayDictionary<SQLTable> Views
        {
            get
            {
                return views;
            }
        }

        #endregion

        /// <summary>
        /// Gets this schema's name
        /// </summary>
        public string Name
        {
            // Read-only here; the name changes only through the constructor, ReadXML or the
            // normalization in SetDatabase.
            get
            {
                return this._name;
            }
        }

        public event NameChangedDelegate NameChanged;

        /// <summary>
        /// The text depends on the dialect: database "sales" and schema "dbo" give "sales.dbo" when
        /// the dialect has schemas, "dbo" for a PostgreSQLDialect that has schemas, and "sales"
        /// when the dialect has none; with no database the result is empty.
        /// </summary>
        public override string ToString()
        {
            string sname = String.Empty;
            if (database != null && database.Source.Dialect.HasSchemas())
            {
                if (database != null && database.Name != String.Empty && !(database.Source.Dialect is PostgreSQLDialect))
                {
                    sname += database.Name + @".";
                }

                if (_name != null || _name!=String.Empty)
                {
                    sname += _name;
                }
            }
            else
            {
                if (database != null && database.Name != String.Empty)
                {
                    sname += database.Name;
                }
            }
            return sname;
        }

        #region XML serialization

        public void ReadXML(XmlNode xn)
		{
            if (xn.Name != "Schema")
            {
                throw new SQLEngineException(@"SQLSchema.ReadXML: Invalid node provided.");
            }

            // Read as written, without dialect normalization.
            _name = XmlHelper.Attribute(xn, "Name", String.Empty);
            

            XmlNode xn_tables = xn.SelectSingleNode("Tables");

            if (xn_tables != null)
            {
                foreach (XmlNode xn_table in xn_tables.SelectNodes("Table"))
                {
                    SQLTable s = new SQLTable();
                    s.ReadXML(xn_table);
                    // Adding through the collection fires _TableAdded, so each table read is
                    // attached to this schema; when called from SQLDatabase.ReadXML, the schema
                    // joins its database only after this method returns.
                    tables.Add(s);
                }
            }

            XmlNode xn_views = xn.SelectSingleNode("Views");

            if (xn_views != null)
            {
                foreach (XmlNode xn_view in xn_views.SelectNodes("View"))
                {
                    SQLTable s = new SQLTable();
                    s.ReadXML(xn_view);
                    views.Add(s);
                }
            }
        }

		/// <summary>
		/// The Tables and Views elements are always written, empty when a collection has no
		/// entries, in the shape ReadXML expects.
		/// </summary>
		public void WriteXML(XmlWriter xw)
        {
            xw.WriteStartElement("Schema");
            xw.WriteAttributeString("Name", _name);

            xw.WriteStartElement("Tables");
            foreach (SQLTable t in tables)
            {
                t.WriteXML(xw);
            }
            xw.WriteEndElement();

            xw.WriteStartElement("Views");
            foreach (SQLTable t in views)
            {
                t.WriteXML(xw);
            }
            xw.WriteEndElement();

            xw.WriteEndElement();
        }
		#endregion
    }
}
