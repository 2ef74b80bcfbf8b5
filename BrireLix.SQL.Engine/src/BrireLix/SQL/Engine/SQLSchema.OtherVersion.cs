/*
 * Models a schema as a named container of tables and views inside an SQLDatabase. Both are
 * SQLTable objects kept in separate dictionaries whose add and remove events point each item's
 * schema link at this schema or clear it, so items should enter and leave through Tables or Views.
 * The database link is a field that SQLDatabase sets directly, while SetDatabase additionally
 * normalizes the name and raises NameChanged. ToString builds the qualified prefix used for table
 * text, and the XML methods round-trip the schema with its tables and views.
 */
using System.Xml;
using System;

namespace BrireLix.SQL.Engine
{
    /// <summary>
    /// Represents a schema within an SQLDatabase.
    /// </summary>
    public class SQLSchema : INamed, IXmlAccessible
    {
        /// <summary>
        /// Internal so SQLDatabase can assign it from its schema events.
        /// </summary>
        internal SQLDatabase database;
        ArrayDictionary<SQLTable> m_Tables = new ArrayDictionary<SQLTable>();
        /// <summary>
        /// Views are stored as SQLTable objects, separate from tables.
        /// </summary>
        ArrayDictionary<SQLTable> m_Views = new ArrayDictionary<SQLTable>();
        string m_Name;
        NameChangedDelegate m_OnNameChanged = null;

        /// <summary>
        /// A datastructure representing a schema.
        /// </summary>
        internal SQLSchema()
        {
            m_Tables.ItemAdded += ItemAdded;
            m_Tables.ItemRemoved += ItemRemoved;
            m_Views.ItemAdded += ItemAdded2;
            m_Views.ItemRemoved += ItemRemoved2;
        }

        /// <summary>
        /// A datastructure representing a schema.
        /// </summary>
        /// <param name="name">The name of the schema in SQL.</param>
        public SQLSchema(string name)
        {
            m_Name = name;

            // normalize the name using the character set from the dialect
            if (database != null)
                m_Name = ObjectNames.Normalize(m_Name, database.Source.Dialect);

            m_Tables.ItemAdded += ItemAdded;
            m_Tables.ItemRemoved += ItemRemoved;
            m_Views.ItemAdded += ItemAdded2;
            m_Views.ItemRemoved += ItemRemoved2;
        }

        /// <summary>
        /// The SQL database that contains this schema.
        /// This may be null if the dialect does not support schemas.
        /// </summary>
        public SQLDatabase Database
        {
            get { return database; }
        }

        internal void SetDatabase(SQLDatabase value)
        {
            database = value;
            // normalize the name using the character set from the dialect
            if (database != null)
            {
                // NameChanged fires whenever a database is attached, even if normalization left
                // the name unchanged.
                m_Name = ObjectNames.Normalize(m_Name, database.Source.Dialect);

                // once the name is changed, we need to update all related references to the table name
                if (m_OnNameChanged != null)
                    m_OnNameChanged(this, m_Name);
            }
        }

        private void ItemRemoved(SQLTable value)
        {
            // Removing clears the item's schema link, so a removed table no longer reports this
            // schema.
            value.SetSchema(null);
        }

        private void ItemAdded(SQLTable value)
        {
            value.SetSchema(this);
        }

        /// <summary>
        /// The table contained within this schema.
        /// </summary>
        public ArrayDictionary<SQLTable> Tables
        {
            get { return m_Tables; }
        }


        /// <summary>
        /// Views get the same schema link handling as tables.
        /// </summary>
        private void ItemRemoved2(SQLTable value)
        {
            value.SetSchema(null);
        }

        private void ItemAdded2(SQLTable value)
        {
            value.SetSchema(this);
        }

        /// <summary>
        /// The view contained within this schema.
        /// </summary>
        public ArrayDictionary<SQLTable> Views
        {
            get { return m_Views; }
        }

        /// <summary>
        /// The name of this schema.
        /// </summary>
        public string Name
        {
            // Read-only; the name comes only from the constructor, ReadXML or normalization.
            get { return m_Name; }
        }

        /// <summary>
        /// This event is triggered when the name of this schema is changed.
        /// </summary>
        public event NameChangedDelegate NameChanged
        {
            add { m_OnNameChanged += value; }
            remove { m_OnNameChanged -= value; }
        }

        /// <summary>
        /// Returns a string representation of the name of this schema
        /// prefixed by the name of the database, if one is set.  If the
        /// dialect does not support schemas, only the database name is returned.
        /// </summary>
        /// <returns>a string representation of the name of the schema</returns>
        public override string ToString()
        {
            string name = string.Empty;
            // Example: database Sales with a dialect that has schemas gives Sales.dbo for schema
            // dbo, just dbo under a PostgreSQL dialect that has schemas, and Sales alone when the
            // dialect has no schemas; without a database only the schema name is returned.
            if (database == null || database.Source.Dialect.HasSchemas())
            {
                // The database part is skipped when its name is empty, so no leading dot appears.
                if (database != null && database.Name != string.Empty && !(database.Source.Dialect is PostgreSQLDialect))
                {
                    name += database.Name + ".";
                }

                if (Name != null && Name != string.Empty)
                    name += Name;
            }
            else if (database != null && database.Name != string.Empty)
            {
                name += database.Name;
            }

            return name;
        }

        //
        // implementation of the IXmlAccessible interface
        //
        public void ReadXML(XmlNode xn)
        {
            if (xn.Name != "Schema")
                throw new SQLEngineException("Xml Parser: Expected <Schema>");

            // Reading adds to the existing dictionaries without clearing them.
            m_Name = XmlHelper.Attribute(xn, "Name", String.Empty);

            XmlNode xnTables = xn.SelectSingleNode("Tables");

            if (xnTables != null)
                foreach (XmlNode xnTable in xnTables.SelectNodes("Table"))
                {
                    SQLTable ntable = new SQLTable();
                    ntable.ReadXML(xnTable);
                    // Each table is fully read before Add, so its schema link is set only after
                    // its own ReadXML finishes.
                    m_Tables.Add(ntable);
                }

            XmlNode xnViews = xn.SelectSingleNode("Views");

            if (xnViews != null)
                foreach (XmlNode xnView in xnViews.SelectNodes("View"))
                {
                    // Views are read from View elements under Views, using the same SQLTable
                    // reader.
                    SQLTable view = new SQLTable();
                    view.ReadXML(xnView);
                    m_Views.Add(view);
                }
        }

        /// <summary>
        /// Write the schema and its contained tables as XML.
        /// </summary>
        public void WriteXML(XmlWriter xw)
        {
            xw.WriteStartElement("Schema");
            xw.WriteAttributeString("Name", m_Name);

            xw.WriteStartElement("Tables");
            foreach (SQLTable table in m_Tables)
            {
                table.WriteXML(xw);
            }
            xw.WriteEndElement();

            // Empty Tables and Views elements are still written for empty collections; ReadXML
            // treats missing ones as empty too.
            xw.WriteStartElement("Views");
            foreach (SQLTable view in m_Views)
            {
                view.WriteXML(xw);
            }
            xw.WriteEndElement();
            xw.WriteEndElement();
        }
    }
}
