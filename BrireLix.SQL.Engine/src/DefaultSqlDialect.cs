/*
 * Supplies the default SQL dialect. Values are formatted as literals to embed in SQL text, '%' is
 * the wildcard, names are quoted with square brackets, and every capability flag reports true.
 */
using System;
using BrireLix.SQL.Engine;

internal sealed class DefaultSqlDialect : ISQLDialect
{
    public DefaultSqlDialect()
    {
    }

    public string FormatForSQL(object o)
    {
        // Both null and DBNull.Value become the keyword NULL.
        if (o == DBNull.Value || o == null)
        {
            return "NULL";
        }
        Type t = o.GetType();
        if (t == typeof(DateTime))
        {
            return "\'" + ((DateTime)o).ToString("dd/MMM/yyyy HH:mm:ss") + "\'";
        }
        if (t == typeof(string))
        {
            // Each embedded single quote is doubled, so it's becomes 'it''s'.
            return "\'" + o.ToString().Replace("\'", "\'\'") + "\'";
        }
        return t == typeof(bool) ? ((bool)o ? "1" : "0") : Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture);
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
}
