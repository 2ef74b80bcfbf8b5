/*
 * Models a database as a named set of schemas owned by an SQL source, and serializes it together
 * with the relations between its tables. The schema dictionary's add and remove events keep each
 * schema's database back link in step, so schemas should join or leave through Schemas only.
 * Loading reads all schemas before any relation, because each relation resolves its tables by
 * schema and table name through this database, passed to it in Tag. Saving mirrors that order and
 * writes each relation once.
 */
using System;
using System.Xml;

namespace BrireLix.SQL.Engine
{
  /// <summary>
  /// Represents a database in SQL.
  /// </summary>
  public class SQLDatabase: INamed, IXmlAccessible
  {
    private SQLSource m_Source;
    private string m_Name;
    private ArrayDictionary<SQLSchema> m_Schemas = new ArrayDictionary<SQLSchema>();
    private NameChangedDelegate m_OnNameChanged = null;

    /// <summary>
    /// A datastructure representing a database.
    /// </summary>
    internal SQLDatabase()
    {
      // Both constructors hook the same two handlers; without them added schemas would have no
      // database link.
      m_Schemas.ItemAdded += new BrireLix.SQL.Engine.ArrayDictionary<SQLSchema>.ItemAddedOrRemovedDelegate(this.SchemaAdded);
      m_Schemas.ItemRemoved += new BrireLix.SQL.Engine.ArrayDictionary<SQLSchema>.ItemAddedOrRemovedDelegate(this.SchemaRemoved);
    }

    /// <summary>
    /// A datastructure representing a database.
    /// </summary>
    /// <param name="name">the name of this database in SQL</param>
    public SQLDatabase(string name)
    {
      m_Name = name;
      m_Schemas.ItemAdded += new BrireLix.SQL.Engine.ArrayDictionary<SQLSchema>.ItemAddedOrRemovedDelegate(this.SchemaAdded);
      m_Schemas.ItemRemoved += new BrireLix.SQL.Engine.ArrayDictionary<SQLSchema>.ItemAddedOrRemovedDelegate(this.SchemaRemoved);
    }

    /// <summary>
    /// The SQL source that contains this database.
    /// </summary>
    public SQLSource Source
    {
      get { return m_Source; }
    }

    internal void SetSource(SQLSource value)
    {
      // Only the name is normalized here; NameChanged is not raised.
      m_Source = value;

      // normalize the name using the character set from the dialect
      if (m_Source != null)
        m_Name = ObjectNames.Normalize(m_Name, m_Source.Dialect);     
    }

    private void SchemaRemoved(SQLSchema schema)
    {
      schema.database = null;
    }

    private void SchemaAdded(SQLSchema value)
    {
      // Assigns the schema's field directly rather than calling SetDatabase, so adding a schema
      // neither normalizes its name nor raises its NameChanged event.
      value.database = this;
    }

    /// <summary>
    /// The dictionary of schemas contained within this database.
    /// </summary>
    public ArrayDictionary<SQLSchema> Schemas
    {
      get { return m_Schemas; }
    }

    /// <summary>
    /// The name of this database.
    /// </summary>
    public string Name
    {
      get { return m_Name; }
      set
      {
        if (m_Source != null)
          m_Name = ObjectNames.Normalize(value, Source.Dialect);
        else
          m_Name = value;

        if (m_OnNameChanged != null)
          m_OnNameChanged(this, m_Name);
      }
    }

    /// <summary>
    /// This event is triggered when the name of this database is changed.
    /// </summary>
    public event NameChangedDelegate NameChanged
    {
      add { m_OnNameChanged += value; }
      remove { m_OnNameChanged -= value; }
    }

    //
    // implementation of the IXmlAccessible interface
    //
    public void ReadXML(XmlNode xn)
    {
      if (xn.Name != "Database")
        throw new SQLEngineException("Xml Parser: Expected <Database>");

      m_Name = XmlHelper.Attribute(xn, "Name", String.Empty);

      XmlNode xnSchemas = xn.SelectSingleNode("Schemas");

      if (xnSchemas != null)
        foreach (XmlNode xnSchema in xnSchemas.SelectNodes("Schema"))
        {
          SQLSchema nschema = new SQLSchema();
          nschema.ReadXML(xnSchema);
          // Add fires SchemaAdded, linking the schema only after its tables were read.
          m_Schemas.Add(nschema);
        }

      if (xn.SelectSingleNode("Relations") != null)
      {
        foreach (XmlNode xnRel in xn.SelectSingleNode("Relations").SelectNodes("Relation"))
        {
          // The relation is not stored here; its ReadXML attaches it to the relation lists of the
          // tables it finds.
          SQLRelation rel = new SQLRelation();
          rel.Tag = this;   // this is the database container
          rel.ReadXML(xnRel);
        }
      }
    }

    /// <summary>
    /// Write the database as XML.
    /// </summary>
    public void WriteXML(XmlWriter xw)
    {
      xw.WriteStartElement("Database");
      xw.WriteAttributeString("Name", m_Name);

      xw.WriteStartElement("Schemas");
      foreach(SQLSchema schema in m_Schemas)
      {
        schema.WriteXML(xw);
      }
      xw.WriteEndElement();

      // Written after Schemas, matching the order ReadXML needs to resolve tables.
      xw.WriteStartElement("Relations");
      foreach (SQLSchema schema in m_Schemas)
      {
        foreach (SQLTable table in schema.Tables)
        {
          // A relation between two tables sits in both tables' lists while a self relation sits in
          // only one, so the left side test writes each exactly once.
          foreach (SQLRelation rel in table.Relations)
          {
            // only want to output the relation if we're the left side - otherwise
            // it would be output ultiple times, along with duplicates.
            if (rel.LeftTable == table)
              rel.WriteXML(xw);
          }
        }
      }
      xw.WriteEndElement();
      xw.WriteEndElement();
    }
  }
}
