/*
 * Gives the same literal formatting, wildcard and double-quote name quoting as the no-schema
 * dialect, but reports schemas as present and refuses AS on both tables and columns; CASE is not
 * supported either.
 */
using System;
using BrireLix.SQL.Engine;

/// <summary>
/// SQL dialect for databases with schemas
/// </summary>
internal sealed class SchemaSqlDialect : ISQLDialect
{
	public SchemaSqlDialect()
	{
	}

	public string FormatForSQL(object val)
	{
		if (val==null || val==DBNull.Value)
			return "NULL";

		Type	t=val.GetType();

		// DateTime values are written in single quotes as yyyy-MM-dd HH:mm:ss, strings double each
		// embedded quote so it's becomes 'it''s', and null or DBNull becomes NULL.
		if (t==typeof(DateTime))
			return @"'"+((DateTime)val).ToString(@"yyyy-MM-dd HH:mm:ss")+@"'";

		if (t==typeof(string))
			return @"'"+val.ToString().Replace(@"'",@"''")+@"'"; 

		return Convert.ToString(val, System.Globalization.CultureInfo.InvariantCulture);		// Integer, Floating Point etc don't need conversion
	}

	//	Return wildcard matching character (used in LIKE expression)
	public char WildcardChar()
	{
		return '%';
	}

	//	Return character used to start quote
	public string StartNameQuote()
	{
		return "\"";
	}

	//	Return character used to end quote
	public string EndNameQuote()
	{
		return "\"";
	}

	//	True if used in AS clause
	public bool IsNameQuoteUsedInAs()
	{
		return true;
	}

	//	True if dialect supports CASE
	public bool SupportsCase()
	{
		return false;
	}

	//	True if AS predicate is supported on table
	public bool SupportsAsForTables()
	{
		return false;
	}

	//	True if AS for columns
	public bool SupportsAsForColumns()
	{
		return false;
	}

	//	True if has schemas
	public bool HasSchemas()
	{
		return true;
	}
}
