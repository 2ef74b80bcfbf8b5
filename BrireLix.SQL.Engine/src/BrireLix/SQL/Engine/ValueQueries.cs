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
        // Keys are the dialect names that SQLSource also looks up in Dialects.List, matched ignoring
        // case. Several keys share the same kind of query object, each with its own instance.
        return new Dictionary<string, IDBDataQuery>(new CaseInsensitiveComparer())
        {
            { Constants.SqlServer, new SqlDataQuery() },
            { Constants.OleDB, new OleDbDataQuery() },

            // ADO.NET Providers
            { Constants.MSSQL, new SqlDataQuery() },
            { Constants.Oracle, new OracleDataQuery() },
            { "AS400", new OleDbDataQuery() },
            { "Odbc", new OleDbDataQuery() },
            { "MySql", new OleDbDataQuery() },
            { Constants.MSAccess, new OleDbDataQuery() },
            { "VistaDB", new OleDbDataQuery() },
            { Constants.Sqlite, new SQLiteDataQuery() },
            { Constants.PostgreSQL, new PostgreSQLvalueQuery() }
        };
    }
}
}
