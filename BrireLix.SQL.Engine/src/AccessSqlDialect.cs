#region Imports

using System;
using System.Globalization;
using BrireLix.SQL.Engine;

#endregion

/// <summary>
/// A dialect of SQL based on generic SQL
/// </summary>
internal sealed class AccessSqlDialect : ISQLDialect
{
    /// <summary>
    /// Formats the specified data for inclusion within an SQL statement.
    /// </summary>
    /// <param name="data">The data.</param>
    public string FormatForSQL(object data)
    {
        // Null and DBNull both render as the SQL literal NULL.
        if (data == null || data == DBNull.Value)
            return "NULL";
        Type dataType = data.GetType();
        if (dataType == typeof(DateTime))
            return "'" + ((DateTime)data).ToString(@"yyyy-MM-dd HH:mm:ss") + "'";
        if (dataType == typeof(string))
            return "'" + data.ToString().Replace("'", "''") + "'";
        // Other types are formatted with the invariant culture, so decimals always use a period.
        return Convert.ToString(data, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Returns the wildcard character used in this SQL dialect
    /// </summary>
    public char WildcardChar()
    {
        return '%';
    }

    /// <summary>
    /// Returns the beginning name quote used in this SQL dialect
    /// </summary>
    public string StartNameQuote()
    {
        return "[";
    }

    /// <summary>
    /// Returns the ending name quote used in this SQL dialect
    /// </summary>
    public string EndNameQuote()
    {
        return "]";
    }

    /// <summary>
    /// Returns a value indicating if the name quotes should be used when aliasing columns and tables
    /// </summary>
    /// <returns></returns>
    public bool IsNameQuoteUsedInAs()
    {
        return true;
    }

    /// <summary>
    /// Returns a value indicating if the dialect supports the CASE statement
    /// </summary>
    /// <returns></returns>
    public bool SupportsCase()
    {
        return false;
    }

    /// <summary>
    /// Returns a value indicating if the dialect supports the "AS" keyword when aliasing tables
    /// </summary>
    /// <returns></returns>
    public bool SupportsAsForTables()
    {
        return true;
    }

    /// <summary>
    /// Returns a value indicating if the dialect supports the "AS" keyword when aliasing columns
    /// </summary>
    /// <returns></returns>
    public bool SupportsAsForColumns()
    {
        return true;
    }

    /// <summary>
    /// Returns a value indicating if the dialect supports database schemas
    /// </summary>
    public bool HasSchemas()
    {
        return false;
    }

}
