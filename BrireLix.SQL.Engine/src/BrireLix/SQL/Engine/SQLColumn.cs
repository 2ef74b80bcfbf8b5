/*
 * Holds one column's name, managed type and SQL type name, plus a back link to its table. The link
 * is set through SetTable, which also normalizes the name with the dialect reached through table,
 * schema, database and source, so that whole chain must be populated whenever a table is attached.
 * Renaming through Name raises NameChanged; attaching a table does not. ReadXML and WriteXML
 * round-trip the three values as attributes of a Column element.
 */
using System;
using System.Xml;

namespace BrireLix.SQL.Engine
{
  /// <summary>
  /// Represents a column within an SQLTable.
  /// </summary>
  public class SQLColumn : INamed, IXmlAccessible
  {
    /// <summary>
    /// Null until SetTable is called; ToString and name normalization depend on it.
    /// </summary>
    private SQLTable m_Table;
    private string m_Name;
    private Type m_Type;
    private string m_DBTypeName;
    private NameChangedDelegate m_OnNameChanged = null;

    /// <summary>
    /// A datastructure representing a Column.
    /// </summary>
    internal SQLColumn() { }

    /// <summary>
    /// A datastructure representing a Column.
    /// </summary>
    /// <param name="name">the name of the column in SQL</param>
    /// <param name="type">the managed data type of the column</param>
    /// <param name="dbTypename">the corresponding data type in SQL</param>
    public SQLColumn(string name, Type type, string dbTypename)
    {
      m_Name = name;
      m_Type = type;
      m_DBTypeName = dbTypename;
    }

    /// <summary>
    /// The table containing this column.
    /// </summary>
    public SQLTable Table
    {
      get { return m_Table; }
    }

    /// <summary>
    /// Setting null detaches the column but leaves the already normalized name as it is.
    /// </summary>
    internal void SetTable(SQLTable value)
    {
      m_Table = value;

      // normalize the name using the character set from the dialect
      if (m_Table != null)
        m_Name = ObjectNames.Normalize(m_Name, m_Table.Schema.Database.Source.Dialect);
    }

    /// <summary>
    /// The name of this column.
    /// </summary>
    public string Name
    {
      get { return m_Name; }
      set
      {
        m_Name = value;

        // normalize the name using the character set from the dialect
        if (m_Table != null)
          m_Name = ObjectNames.Normalize(m_Name, m_Table.Schema.Database.Source.Dialect);

        // Raised on every assignment, even when the new value equals the old one or no table is
        // attached.
        if (m_OnNameChanged != null)
          m_OnNameChanged(this, m_Name);
      }
    }

    /// <summary>
    /// The managed data type for this column.
    /// </summary>
    public Type Type
    {
      get { return m_Type; }
      set { m_Type = value; }
    }

    /// <summary>
    /// The SQL data type for this column.
    /// </summary>
    public string DBTypeName
    {
      get { return m_DBTypeName; }
      set { m_DBTypeName = value; }
    }

    /// <summary>
    /// Returns the name of this column and the table name associated with
    /// it, if one is known.
    /// </summary>
    /// <returns>table.column</returns>
    public override string ToString()
    {
      // With a table whose ToString gives T and a column named C this returns T.C; without a table
      // just C.
      if (m_Table != null)
        return m_Table.ToString() + "." + m_Name;
      else
        return m_Name;
    }

    /// <summary>
    /// This event is triggered when the name of this column is changed.
    /// </summary>
    public event NameChangedDelegate NameChanged
    {
      add { m_OnNameChanged += value; }
      remove { m_OnNameChanged -= value; }
    }


    // implementation of the IXmlAccessible interface
    public void ReadXML(XmlNode xn)
    {
      if (xn.Name != "Column")
        throw new SQLEngineException("Xml Parser: Expected <Column>");

      // read the attributes
      m_Name = XmlHelper.Attribute(xn, "Name", String.Empty);
      m_DBTypeName = XmlHelper.Attribute(xn, "DBTypeName", String.Empty);
      // A name that no loaded assembly resolves leaves Type null after reading.
      m_Type = ResolveType(XmlHelper.Attribute(xn, "Type", String.Empty));
    }

    private static System.Type ResolveType(string name)
    {
      System.Type t = System.Type.GetType(name);
      if (t == null && name.Length > 0)
      {
        foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
        {
          t = a.GetType(name);
          if (t != null)
            break;
        }
      }
      return t;
    }

    public void WriteXML(XmlWriter xw)
    {
      xw.WriteStartElement("Column");
      xw.WriteAttributeString("Name", m_Name);
      xw.WriteAttributeString("DBTypeName", m_DBTypeName);
      // FullName is what ReadXML later resolves; a null Type writes no attribute.
      if (m_Type != null)
        xw.WriteAttributeString("Type", m_Type.FullName);
      xw.WriteEndElement();
    }
  }

}
