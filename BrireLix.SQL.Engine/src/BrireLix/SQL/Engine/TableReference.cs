using System;

namespace BrireLix.SQL.Engine
{

/// <summary>
/// Defines a reference to a table in 3-part name context.
/// </summary>
public class TableReference
{
    private string database = String.Empty;
    private string schema = String.Empty;
    private string tableName = String.Empty;
    private string tableAlias = String.Empty;

    /// <summary>
    /// Construcst a reference to a table with a name only.
    /// </summary>
    public TableReference(string name)
    {
        this.tableName = name;
    }

    /// <summary>
    /// Constructs a reference to a table with a schema and a name.
    /// </summary>
    public TableReference( string schema, string name )
    {
        this.schema = schema;
        this.tableName = name;
    }

    /// <summary>
    /// Constructs a reference to a table with a database, schema, and name.
    /// </summary>
    public TableReference( string database, string schema, string name )
    {
        this.database = database;
        this.schema = schema;
        this.tableName = name;
    }

    /// <summary>
    /// Gets or sets the database containing the table.
    /// </summary>
    public string DatabaseName
    {
        get { return database; }
        set { database  = value; }
    }

    /// <summary>
    /// Gets or sets the database schema containing the table.
    /// </summary>
    public string SchemaName
    {
        get { return schema; }
        set { schema = value; }
    }

    /// <summary>
    /// Gets or sets the name of the table.
    /// </summary>
    public string TableName
    {
        get { return tableName; }
        set { tableName = value; }
    }

    /// <summary>
    /// Gets or sets the (alias) name to use for this table.
    /// </summary>
    public string Alias
    {
        get { return tableAlias; }
        set { tableAlias = value; }
    }

    /// <summary>
    /// Gets a string representation of this table reference.
    /// </summary>
    public override string ToString()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        // The database part being non-empty selects the three-part form even when the schema is
        // empty, which then prints as "db..table". An empty string is the only test, so a null
        // part is treated as present.
        if ( database != string.Empty )
        {
            sb.Append( database );
            sb.Append( '.' );
            sb.Append( schema );
            sb.Append( '.' );
            sb.Append( tableName );
        }
        else if ( schema != string.Empty )
        {
            sb.Append( schema );
            sb.Append( '.' );
            sb.Append( tableName );
        }
        else
        {
            sb.Append( tableName );
        }

        return sb.ToString();
    }
}
}
