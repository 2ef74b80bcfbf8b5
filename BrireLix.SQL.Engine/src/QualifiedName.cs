using System.Collections.Generic;
using System.Linq;
using System.Text;
using BrireLix.SQL.Engine;

/// <summary>
/// A database object name made of up to four parts: database, schema, table and column
/// </summary>
internal sealed class QualifiedName
{
    private string databaseName = string.Empty;
    private string schemaName = string.Empty;
    private string tableName = string.Empty;
    private string columnName = string.Empty;

    /// <summary>
    /// Initializes a new instance of the <see cref="QualifiedName"/> class.
    /// </summary>
    /// <param name="column">The column name.</param>
    public QualifiedName(string column)
    {
        columnName = column;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="QualifiedName"/> class.
    /// </summary>
    /// <param name="table">The table name.</param>
    /// <param name="column">The column name.</param>
    public QualifiedName(string table, string column)
    {
        tableName = table;
        columnName = column;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="QualifiedName"/> class.
    /// </summary>
    /// <param name="schema">The schema name.</param>
    /// <param name="table">The table name.</param>
    /// <param name="column">The column name.</param>
    public QualifiedName(string schema, string table, string column)
    {
        schemaName = schema;
        tableName = table;
        columnName = column;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="QualifiedName"/> class.
    /// </summary>
    /// <param name="database">The database name.</param>
    /// <param name="schema">The schema name.</param>
    /// <param name="table">The table name.</param>
    /// <param name="column">The column name.</param>
    public QualifiedName(string database, string schema, string table, string column)
    {
        databaseName = database;
        schemaName = schema;
        tableName = table;
        columnName = column;
    }

    /// <summary>
    /// Gets the database name.
    /// </summary>
    public string DatabaseName()
    {
        return databaseName;
    }

    /// <summary>
    /// Sets the database name.
    /// </summary>
    /// <param name="value">The value.</param>
    public void DatabaseName(string value)
    {
        databaseName = value;
    }

    /// <summary>
    /// Gets the schema name.
    /// </summary>
    public string SchemaName()
    {
        return schemaName;
    }

    /// <summary>
    /// Sets the schema name.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SchemaName(string value)
    {
        schemaName = value;
    }

    /// <summary>
    /// Gets the table name.
    /// </summary>
    public string TableName()
    {
        return tableName;
    }

    /// <summary>
    /// Sets the table name.
    /// </summary>
    /// <param name="value">The value.</param>
    public void TableName(string value)
    {
        tableName = value;
    }

    /// <summary>
    /// Gets the column name.
    /// </summary>
    public string ColumnName()
    {
        return columnName;
    }

    /// <summary>
    /// Sets the column name.
    /// </summary>
    /// <param name="value">The value.</param>
    public void ColumnName(string value)
    {
        columnName = value;
    }

    /// <summary>
    /// Finds the query table this name refers to.
    /// </summary>
    /// <param name="tables">The query tables to search.</param>
    /// <param name="source">The matching query table.</param>
    /// <param name="columnIndex">The index of the column within the matching table, or -1.</param>
    /// <returns><c>true</c> if a matching table was found; otherwise, <c>false</c>.</returns>
    public bool FindSource(IEnumerable<SQLQueryTable> tables, out SQLQueryTable source, out int columnIndex)
    {
        columnIndex = -1;
        source = null;
        SQLTable table;
        SQLTable matched = null;
        foreach (SQLQueryTable queryTable in tables)
        {
            // An aliased table matches an unqualified name, or a table-qualified name whose table
            // part equals the alias, ignoring case.
            if (queryTable.Alias != string.Empty && queryTable.Alias != null)
            {
                if (databaseName != string.Empty || schemaName != string.Empty || tableName != string.Empty && string.Compare(tableName, queryTable.Alias, true) != 0)
                    continue;
                matched = queryTable.Table;
            }
            else
            {
                table = queryTable.Table;
                if (table == null)
                {
                    // For a table that could not be resolved, each given name part must match the
                    // unresolved reference. Database and schema are compared with case, the table
                    // without.
                    if (databaseName != string.Empty && string.Compare(queryTable.UnknownTableReference.DatabaseName, databaseName) != 0
                        || schemaName != string.Empty && string.Compare(queryTable.UnknownTableReference.SchemaName, schemaName) != 0
                        || tableName != string.Empty && string.Compare(queryTable.UnknownTableReference.TableName, tableName, true) != 0)
                        continue;
                    // An unresolved table has no column list, so it is accepted without checking
                    // the column.
                    matched = null;
                }
                else
                {
                    // A schema or database part in the name requires the resolved table to have
                    // that schema or database; a missing one counts as a mismatch.
                    if (tableName != string.Empty && string.Compare(table.Name, tableName, true) != 0
                        || schemaName != string.Empty && (table.Schema == null || string.Compare(table.Schema.Name, schemaName) != 0)
                        || databaseName != string.Empty && (table.Schema == null || table.Schema.Database == null || string.Compare(table.Schema.Database.Name, databaseName) != 0))
                        continue;
                    matched = table;
                }
            }

            columnIndex = -1;
            if (matched != null)
            {
                for (int i = 0; i < matched.Columns.Count; i++)
                {
                    if (string.Compare(columnName, matched.Columns[i].Name, true) == 0)
                    {
                        columnIndex = i;
                        break;
                    }
                }
                // A table that matches by name but lacks the column is passed over, and the later
                // tables are tried.
                if (columnIndex == -1)
                    continue;
            }
            source = queryTable;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Determines whether this name refers to the specified table.
    /// </summary>
    /// <param name="reference">The table reference.</param>
    public bool MatchesTable(TableReference reference)
    {
        // Unlike FindSource, all three parts compare without case, and empty parts must match
        // empty exactly.
        return string.Compare(reference.DatabaseName, databaseName, true) == 0
            && string.Compare(reference.SchemaName, schemaName, true) == 0
            && string.Compare(reference.TableName, tableName, true) == 0;
    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        if (databaseName != string.Empty && databaseName != null)
        {
            sb.Append(databaseName);
            sb.Append('.');
        }
        if (schemaName != string.Empty && schemaName != null)
        {
            sb.Append(schemaName);
            sb.Append('.');
        }
        else if (databaseName != string.Empty && databaseName != null)
        {
            sb.Append('.');
        }
        if (tableName != string.Empty && tableName != null)
        {
            sb.Append(tableName);
            sb.Append('.');
        }
        // The column is always appended last, so "tbl" plus "col" renders as "tbl.col".
        sb.Append(columnName);
        return sb.ToString();
    }
}
