using System.Collections.Generic;

namespace BrireLix.SQL.Engine
{

/// <summary>
/// A compendium of value queries.
/// </summary>
public static class ValueQueries
{
    /// <summary>
    /// Gets the master list of value queries.
    /// </summary>
    public static IDictionary<string, IDBDataQuery> List = MakeList();
    private static IDictionary<string, IDBDataQuery> MakeList()
    {
        // Lookup uses SourceNameComparer, so which spellings of a key match depends on that
        // comparer. Several keys share the same kind of query object, each with its own instance.
        return new Dictionary<string, IDBDataQuery>(new SourceNameComparer())
        {
            { "SqlDb", new SqlDataQuery() },
            { "OleDb", new DefaultDataQuery() },

            // ADO.NET Providers
            { "SQLite", new SqlDataQuery() },
            { "Oracle", new ExtendedDataQuery() },
            { "AS400", new DefaultDataQuery() },
            { "Odbc", new DefaultDataQuery() },
            { "MySql", new DefaultDataQuery() },
            { "Access", new DefaultDataQuery() },
            { "VistaDB", new ValueOnlyDataQuery() },
            { "PostgreSQL", new PostgreSQLvalueQuery() }
        };
    }
}
}
