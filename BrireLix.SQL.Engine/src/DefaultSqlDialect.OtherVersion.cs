/*
 * Formats .NET values as SQL literals and reports this dialect's fixed settings: square-bracket
 * name quoting, '%' as the wildcard, and true for every support flag.
 */
using System;
using BrireLix.SQL.Engine;

internal sealed class DefaultSqlDialect : ISQLDialect
{
    #region ISQLDialect Members

    public string FormatForSQL(object value)
    {
        // Null and DBNull both become NULL. Strings are quoted with inner quotes doubled, so it's
        // becomes 'it''s'. A DateTime uses a fixed pattern, and other types use ToString().
        if (value == DBNull.Value || value == null)
            return "NULL";

        Type valueType = value.GetType();

        if (valueType == typeof(DateTime))
            return "'" + ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.FFF") + "'";
        else if (valueType == typeof(String))
            return "'" + value.ToString().Replace("'", "''") + "'";
        else
            return value.ToString();
    }

    public char WildcardChar()
    {
        return '%';
    }

    public string StartNameQuote()
    {
        return "[";
    }

    public string EndNameQuote()
    {
        return "]";
    }

    public bool IsNameQuoteUsedInAs()
    {
        return true;
    }

    public bool SupportsCase()
    {
        return true;
    }

    public bool SupportsAsForTables()
    {
        return true;
    }

    public bool SupportsAsForColumns()
    {
        return true;
    }

    public bool HasSchemas()
    {
        return true;
    }

    #endregion
}
