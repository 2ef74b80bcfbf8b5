/*
 * Supplies the PostgreSQL rules to the engine: literal formatting, '%' as the LIKE wildcard,
 * double quotes around names, and the flags for CASE, schemas and the use of AS.
 */
using System;
using System.ComponentModel;
using System.Data.Common;
using Microsoft.SqlServer.Server;

namespace BrireLix.SQL.Engine
{
  /// <summary>
  /// Description of PostgreSQLDialect.
  /// </summary>
  public class PostgreSQLDialect : ISQLDialect
  {
    public PostgreSQLDialect()
    {
    }

    /// <summary>
    /// null and DBNull become NULL, a DateTime keeps only its date, as in '2001-02-03', and strings
    /// are quoted with inner quotes doubled, so it's becomes 'it''s'; any other value uses its
    /// ToString().
    /// </summary>
    public string FormatForSQL(object value)
    {
      if((value == DBNull.Value) || (value == null))
        return "NULL";
			Type t = value.GetType();
      if(t == typeof(DateTime))
      {
        return '\'' + ((DateTime)value).ToString("yyyy-MM-dd") + '\'';
      }
      else if(t == typeof(string))
      {
        return '\'' + value.ToString().Replace("\'","''") + '\'' ;
      }
      else
        return value.ToString();
    }

    public char WildcardChar()
    {
      return '%';
    }

    /// <summary>
    /// These delimiters are the ones ObjectNames.Normalize adds and strips for this dialect.
    /// </summary>
    public string StartNameQuote()
    {
      return "\"";
    }
    public string EndNameQuote()
    {
      return "\"";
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
      return false;
    }

   
    public bool SupportsAsForColumns()
    {
      return false;
    }

    public bool HasSchemas()
    {
      return true;
    }
  }
}
