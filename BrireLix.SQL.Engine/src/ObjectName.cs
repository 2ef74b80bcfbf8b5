/*
 * Holds a dotted name of up to four parts (database, schema, table and column), with unset parts
 * left as empty strings. The constructors fill from the right, so a single name is always the
 * column. TryMatchQueryTable resolves the name against the tables of a query,
 * MatchesTableReference tests its table part against a reference, and ToString rebuilds the dotted
 * text.
 */
using System.Text;
using System.Collections.Generic;
using BrireLix.SQL.Engine;

internal sealed class ObjectName
{
	private string		_databaseName=string.Empty;
	private string		_schemaName=string.Empty;
	private string		_tableName=string.Empty;
	private string		_columnName=string.Empty;

	public ObjectName(string column)
	{
		_columnName=column;
	}

	public ObjectName(string table, string column)
	{
		_tableName=table;
		_columnName=column;
	}

	public ObjectName(string schema, string table, string column)
	{
		_schemaName=schema;
		_tableName=table;
		_columnName=column;
	}

	public ObjectName(string database, string schema, string table, string column)
	{
		_databaseName=database;
		_schemaName=schema;
		_tableName=table;
		_columnName=column;
	}

	public string GetDatabaseName()
	{
		return _databaseName;
	}

	public void SetDatabaseName(string name)
	{
		_databaseName=name;
	}

	public string GetSchemaName()
	{
		return _schemaName;
	}

	public void SetSchemaName(string name)
	{
		_schemaName=name;
	}

	public string GetTableName()
	{
		return _tableName;
	}

	public void SetTableName(string name)
	{
		_tableName=name;
	}

	public string GetColumnName()
	{
		return _columnName;
	}

	public void SetColumnName(string name)
	{
		_columnName=name;
	}

	public bool TryMatchQueryTable(IEnumerable<SQLQueryTable> tables, out SQLQueryTable queryTable, out int columnIndex)
	{
		columnIndex=-1;
		queryTable=null;

		SQLTable	matched=null;

		foreach (SQLQueryTable candidate in tables)
		{
			// An aliased candidate matches only a name with no database or schema part whose table
			// part is empty or equals the alias, ignoring case.
			if (candidate.Alias!=string.Empty && candidate.Alias!=null)
			{
				if (_databaseName!=string.Empty || _schemaName!=string.Empty || _tableName!=string.Empty && string.Compare(_tableName,candidate.Alias,true)!=0)
					continue;

				matched=candidate.Table;
			}
			else
			{
				SQLTable	table=candidate.Table;

				// With no resolved table, the name's non-empty parts are checked against the
				// unknown reference, the table ignoring case but database and schema exactly, and
				// no column check follows, so columnIndex stays -1.
				if (table==null)
				{
					if ((_databaseName!=string.Empty && string.Compare(candidate.UnknownTableReference.DatabaseName,_databaseName)!=0) ||
						(_schemaName!=string.Empty && string.Compare(candidate.UnknownTableReference.SchemaName,_schemaName)!=0) ||
						(_tableName!=string.Empty && string.Compare(candidate.UnknownTableReference.TableName,_tableName,true)!=0))
						continue;

					matched=null;
				}
				else
				{
					if ((_tableName!=string.Empty && string.Compare(table.Name,_tableName,true)!=0) ||
						(_schemaName!=string.Empty && (table.Schema==null || string.Compare(table.Schema.Name,_schemaName)!=0)) ||
						(_databaseName!=string.Empty && (table.Schema==null || table.Schema.Database==null || string.Compare(table.Schema.Database.Name,_databaseName)!=0)))
						continue;

					matched=table;
				}
			}

			columnIndex=-1;

			if (matched!=null)
			{
				for (int i=0;i<matched.Columns.Count;i++)
				{
					if (string.Compare(_columnName,matched.Columns[i].Name,true)==0)
					{
						columnIndex=i;
						break;
					}
				}

				// A candidate whose table parts fit but which lacks the column is passed over, and
				// later candidates are tried.
				if (columnIndex==-1)
					continue;
			}

			queryTable=candidate;
			return true;
		}

		return false;
	}

	public bool MatchesTableReference(TableReference reference)
	{
		// All three parts compare without regard to case, and an empty part here must meet an
		// empty part there; the column is not looked at.
		return string.Compare(reference.DatabaseName,_databaseName,true)==0 &&
			   string.Compare(reference.SchemaName,_schemaName,true)==0 &&
			   string.Compare(reference.TableName,_tableName,true)==0;
	}

	public override string ToString()
	{
		StringBuilder	r=new StringBuilder();

		if (_databaseName!=string.Empty && _databaseName!=null)
		{
			r.Append(_databaseName);
			r.Append('.');
		}

		// With a database but no schema, an empty schema slot is kept, so database Sales, table T
		// and column C give Sales..T.C; null parts count as empty.
		if (_schemaName!=string.Empty && _schemaName!=null)
		{
			r.Append(_schemaName);
			r.Append('.');
		}
		else if (_databaseName!=string.Empty && _databaseName!=null)
			r.Append('.');

		if (_tableName!=string.Empty && _tableName!=null)
		{
			r.Append(_tableName);
			r.Append('.');
		}

		r.Append(_columnName);

		return r.ToString();
	}
}
