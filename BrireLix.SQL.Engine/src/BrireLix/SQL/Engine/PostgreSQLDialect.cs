/*
 * Tells the query engine how to write SQL for PostgreSQL: how to format literals, which LIKE
 * wildcard to use, which identifier quotes apply, and which syntax features are available.
 * Dialects.List registers it under the PostgreSQL name. ObjectNames.Normalize reads its quote
 * strings when deciding whether an identifier needs double quotes.
 */
using System;

namespace BrireLix.SQL.Engine
{	
	/// <summary>
	/// Implements an SQL dialect for PostgreSQL connections.
	/// </summary>
	public class PostgreSQLDialect : ISQLDialect
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public PostgreSQLDialect()
		{
		}
		
		/// <summary>
		/// Formats a value as an SQL literal.
		/// </summary>
		/// <param name="value">The value to format.</param>
		/// <returns>The SQL literal.</returns>
		public string FormatForSQL(object value)
		{
			// DBNull and null both render as the bare keyword NULL, without quotes.
			if (value == System.DBNull.Value || value == null)
				return "NULL";
			
			Type valueType = value.GetType();
			if (valueType == typeof(DateTime))
			{
				// Dates use the pattern yyyy-MM-dd hh:mm:ss inside single quotes, with no
				// fractional seconds or time zone.
				string s_ret = "'" + ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss") + "'";
				return s_ret;
			}
			else if (valueType == typeof(System.String))
			{
				// Embedded single quotes are doubled, so it's becomes 'it''s'.
				string s_ret = "'" + value.ToString().Replace("'", "''") + "'";
				return s_ret;
			}
			
			// All other values are written without quotes in the invariant culture, so 1.5 keeps its
			// period; a boolean, for example, becomes True or False.
			return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
		}

        /// <summary>
        /// Returns the query character to match any string sequence.
        /// </summary>
        /// <returns>The wildcard character.</returns>
        public char WildcardChar()
        {
            return '%';
        }

		/// <summary>
		/// Specifies the name quote used to begin a name.
		/// </summary>
		/// <returns>The start name quote.</returns>
		public string StartNameQuote()
		{
			// Start and end quote are the same double-quote character, and ObjectNames.Normalize
			// checks both ends of a name against these.
			return "\"";
		}

		/// <summary>
		/// Specifies the name quote used to end a name.
		/// </summary>
		/// <returns>The end name quote.</returns>
		public string EndNameQuote()
		{
			return "\"";
		}

		/// <summary>
		/// Gets a value indicating whether the same name quote is used in AS expressions.
		/// </summary>
		/// <returns>true if the same name quote is used within AS expressions; otherwise, false.</returns>
		public bool IsNameQuoteUsedInAs()
		{
			return true;
		}

		/// <summary>
		/// Gets a value indicating whether case statements are supported.
		/// </summary>
		/// <returns>true if case statements are supported; otherwise, false.</returns>
		public bool SupportsCase()
		{
			return true;
		}

		/// <summary>
		/// Gets a value indicating whether As keyword is supported for table references.
		/// </summary>
		/// <returns>true if As keyword is supported for table references; otherwise, false.</returns>
		public bool SupportsAsForTables()
		{
			// Reports that tables and columns can't take the AS keyword, so callers that check
			// these two methods omit AS for both.
			return false;
		}

		/// <summary>
		/// Gets a value indicating whether As keyword is supported for column references.
		/// </summary>
		/// <returns>true if As keyword is supported for column references; otherwise, false.</returns>
		public bool SupportsAsForColumns()
		{
			return false;
		}

		/// <summary>
		/// Gets a value indicating whether support database schemas and
		/// prefix referenced tables with them.
		/// </summary>
		/// <returns>true if database schemas are supported; otherwise, false.</returns>
		public bool HasSchemas()
		{
			// True means referenced tables get their schema name as a prefix.
			return true;
		}
	}
}
