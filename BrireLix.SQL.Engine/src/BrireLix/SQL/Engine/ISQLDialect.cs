namespace BrireLix.SQL.Engine
{

/// <summary>
/// Definition of properties that an SQL dialect must expose.
/// </summary>
public interface ISQLDialect
{
    /// <summary>
    /// Formats a primitive value (int or double) for use in an
    /// SQL statement.  Can be used to format dates and booleans
    /// in the correct DBMS format (such as #02/03/2000# or 02/03/2000, 1 or -1,
    /// TRUE or True, etc.).
    /// </summary>
    string FormatForSQL( object value );

    /// <summary>
    /// Returns the wildcard character for this dialect (and cannot be a specific
    /// formatting character such as # or % in Access).
    /// </summary>
    char WildcardChar();

    /// <summary>
    /// Returns a character or string delimiter for starting quoted names
    /// (e.g. "[" = start of Microsoft Access quoted name).
    /// </summary>
    string StartNameQuote();

    /// <summary>
    /// Returns a character delimiter for ending quoted names
    /// (e.g. "]" = end of Microsoft Access quoted name).
    /// </summary>
    string EndNameQuote();

    /// <summary>
    /// Returns true if the quote character is also used when declaring
    /// aliases.  E.g. in MySql, aliases are declared in the form: "AS
    /// 'alias_name'" with the single-quote used within an AS statement.
    /// However, in Microsoft SQL, "AS [alias_name]" the quotes are not used.
    /// </summary>
    bool IsNameQuoteUsedInAs();

    /// <summary>
    /// Returns true if the SQL syntax of this dialect supports case-when syntax.
    /// </summary>
    bool SupportsCase();

    /// <summary>
    /// Returns true if the SQL syntax of this dialect supports AS in the
    /// table name context.
    /// </summary>
    bool SupportsAsForTables();

    /// <summary>
    /// Returns true if the SQL syntax of this dialect supports AS in the
    /// column name context.
    /// </summary>
    bool SupportsAsForColumns();

    /// <summary>
    /// Returns True if the SQL supports the listing of databases, schema,
    /// and tables.
    /// </summary>
    bool HasSchemas();
}
}
