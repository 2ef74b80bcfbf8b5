/*
 * Supplies the dialect rules used when reading and writing SQL: double quotes around names, % as
 * the LIKE wildcard, no CASE, AS allowed on both tables and columns, and no schema level in names.
 */
using System;
using BrireLix.SQL.Engine;

/// <summary>
/// SQL dialect for databases without schemas
/// </summary>
internal sealed class NoSchemaSqlDialect : ISQLDialect
{
	public NoSchemaSqlDialect()
	{
	}

	/// <summary>
	/// Turns a value into a SQL literal: null and DBNull give NULL, a DateTime becomes quoted
	/// yyyy-MM-dd HH:mm:ss text, a string is quoted with inner quotes doubled (it's gives 'it''s'),
	/// and anything else uses its own ToString.
	/// </summary>
	public string FormatForSQL(object val)
	{
		if (val==null || val==DBNull.Value)
			return "NULL";

		Type	t=val.GetType();

		if (t==typeof(DateTime))
			return @"'"+((DateTime)val).ToString(@"yyyy-MM-dd HH:mm:ss")+@"'";

		if (t==typeof(string))
			return @"'"+val.ToString().Replace(@"'",@"''")+@"'"; 

		return val.ToString();		// Integer, Floating Point etc don't need conversion
	}

	//	Return wildcard matching character (used in LIKE expression)
	public char WildcardChar()
	{
		return '%';
	}

	//	Return character used to start quote
	public string StartNameQuote()
	{
		return @"""";
	}

	//	Return character used to end quote
	public string EndNameQuote()
	{
		return @"""";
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
		return true;
	}

	//	True if AS for columns
	public bool SupportsAsForColumns()
	{
		return true;
	}

	//	True if has schemas
	public bool HasSchemas()
	{
		return false;
	}
}
