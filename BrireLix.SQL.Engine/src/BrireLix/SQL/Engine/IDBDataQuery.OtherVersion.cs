using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace BrireLix.SQL.Engine
{
/// <summary>
/// An interface for a database data query.
/// </summary>
public interface IDBDataQuery
{
    /// <summary>
    /// Gets a list of unique values for a specified column in a specified
    /// database.
    /// </summary>
    IList<object> GetUniqueValues( string connection, SQLColumn col, int maxRecords );

    /// <summary>
    /// Gets all the data in the table.
    /// </summary>
    DataTable GetTableData( string connection, SQLTable table, int maxRecords );

    /// <summary>
    /// Runs an SQL query on the specified database.
    /// </summary>
    DataTable Execute( string connection, string sql, int maxRecords );

    /// <summary>
    /// Executes a non-fetching SQL statement.
    /// </summary>
    string ExecuteNonQuery( string connection, string sql);

    /// <summary>
    /// Creates a new table in a specified database, and returns the database
    /// specific error of the creation (or success).
    /// </summary>
    string CreateTable( string connection, string tableName,
        Dictionary<string,string> columns );

    /// <summary>
    /// Alters an existing table in the specified database, and returns the database
    /// specific error of the operation (or success).
    /// </summary>
    string AlterTable( string connection, string tableName,
        Dictionary<string, string> columns );
}
}
