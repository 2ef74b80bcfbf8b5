using System;
using BrireLix.SQL.Engine;

/// <summary>
/// A base dialect of SQL that works with Microsoft SQL Server 2000
/// </summary>
internal sealed class MicrosoftSQLDialect : ISQLDialect
{
    #region ISQLDialect Members

    /// <summary>
    /// Formats the specified data for inclusion within an SQL statement.
    /// </summary>
    /// <param name="data">The data.</param>
    public string FormatForSQL(object data)
    {
        if (data == null || data == DBNull.Value)
            return "NULL";
        Type dataType = data.GetType();
        if (dataType == typeof(DateTime))
            return "'" + ((DateTime)data).ToString(@"yyyy-MM-dd HH:mm:ss") + "'";
        if (dataType == typeof(string))
            return "'" + data.ToString().Replace("'", "''") + "'";
        return Convert.ToString(data, System.Globalization.CultureInfo.InvariantCulture);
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
        // Like the other dialect, it reports no CASE support, so CaseNode output is presumably not
        // meant for it.
        return false;
    }

    /// <summary>
    /// Returns a value indicating if the dialect supports the "AS" keyword when aliasing tables
    /// </summary>
    /// <returns></returns>
    public bool SupportsAsForTables()
    {
        // Unlike the Access dialect, this one reports that AS is not supported for table aliases.
        return false;
    }

    /// <summary>
    /// Returns a value indicating if the dialect supports the "AS" keyword when aliasing columns
    /// </summary>
    /// <returns></returns>
    public bool SupportsAsForColumns()
    {
        return false;
    }

    /// <summary>
    /// Returns a value indicating if the dialect supports database schemas
    /// </summary>
    public bool HasSchemas()
    {
        // Schemas are supported here, so names may include a schema part, as in "dbo.t".
        return true;
    }

    #endregion
}
