using System.Collections.Generic;
using System.Data;

namespace BrireLix.SQL.Engine
{
    /// <summary>
    /// Defines the interface for communicating with a target data source to retrieve actual data stored in the data source
    /// </summary>
    public interface IDBDataQuery
    {
        /// <summary>
        /// Gets the unique list of values within a particular <paramref name="column"/>.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="column">The column for which to retrieve the unique list of values.</param>
        /// <param name="maxRows">The maximum number of unique values to retrieve.</param>
        IList<object> GetUniqueValues(string connectionString, SQLColumn column, int maxRows);

        /// <summary>
        /// Gets the actual data within a particular table.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="table">The table.</param>
        /// <param name="maxRows">The maximum number of rows to retrieve.</param>
        DataTable GetTableData(string connectionString, SQLTable table, int maxRows);

        /// <summary>
        /// Execute a query and retrieve a result set
        /// </summary>
        /// <param name="connectionString">Connection string</param>
        /// <param name="query">Query to execute</param>
        /// <param name="maxRows">Maximum number of rows to retrieve</param>
        /// <returns>DataTable result set</returns>
        DataTable Execute(string connectionString, string query, int maxRows);

        /// <summary>
        /// Execute a query
        /// </summary>
        /// <param name="connectionString">Connection string</param>
        /// <param name="query">Query to execute</param>
        /// <returns>string result set</returns>
        string ExecuteNonQuery(string connectionString, string query);

        /// <summary>
        /// Both implementations shown return null for this.
        /// </summary>
        string CreateTable(string connection, string tableName, Dictionary<string, string> columns);
        string AlterTable(string connection, string tableName, Dictionary<string, string> columns);
    }
}
