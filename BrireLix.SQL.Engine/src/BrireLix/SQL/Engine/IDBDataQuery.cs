using System;
using System.Collections.Generic;
using System.Data;

namespace BrireLix.SQL.Engine
{
    /// <summary>
    /// A helper interface defining functionality for retrieving data.
    /// </summary>
    public interface IDBDataQuery
    {
        /// <summary>
        /// Retrieve a list of unique values for a <see name="SQLColumn"/>.
        /// </summary>
        /// <param name="connection">A valid database connection.</param>
        /// <param name="col">The column for which to retrieve values.</param>
        /// <param name="maxRecords">Limit to the number of values returned (useful for restricting RDBMS sources).</param>
        /// <returns>The list of values.</returns>
        IList<Object> GetUniqueValues(String connection, SQLColumn col, int maxRecords);

        /// <summary>
        /// Retrieve the contents of all fields for a given table.
        /// </summary>
        /// <param name="connection">A valid database connection.</param>
        /// <param name="table">The SQLTable for which to retrieve data.</param>
        /// <param name="maxRecords">Limit to the number of values returned (useful for restricting RDBMS sources).</param>
        /// <returns>The query results.</returns>
        System.Data.DataTable GetTableData(String connection, SQLTable table, int maxRecords);


        /// <summary>
        /// Execute an SQL query <see name="String"/> and return a <see name="DataTable"/> containing field names/types and the resulting values.
        /// </summary>
        /// <param name="connection">A valid connection <see name="String"/>.</param>
        /// <param name="sql">A valid SQL <see name="String"/>.</param>
        /// <param name="maxRecords">Limit to the number of records in the results, if possible.</param>
        /// <returns>A <see name="DataTable"/> containing db source object data.</returns>
        System.Data.DataTable Execute(String connection, String sql, int maxRecords);

        /// <summary>
        /// A delegate for performing INSERT or UPDATE statements.
        /// </summary>
        /// <param name="connection">A valid connection <see name="String"/>.</param>
        /// <param name="sql">A valid SQL <see name="String"/>.</param>
        /// <returns>Empty <see name="String"/> if no errors, else the exception message.</returns>
        String ExecuteNonQuery(String connection, String sql);

        /// <summary>
        /// A delegate for performing CREATE TABLE statements.
        /// </summary>
        /// <param name="connection">A valid connection <see name="String"/>.</param>
        /// <param name="tableName">The name of the <see name="SQLTable"/> to create.</param>
        /// <param name="columns">A valid <see name="Dictionary{String, String}"/> of columns.</param>
        /// <returns>Empty <see name="String"/> if the table was created; exception message and trace otherwise.</returns>
        String CreateTable(String connection, String tableName, Dictionary<String, String> columns);

        /// <summary>
        /// A delegate for performing ALTER TABLE statements.
        /// </summary>
        /// <param name="connection">A valid connection <see name="String"/>.</param>
        /// <param name="tableName">The name of the <see name="SQLTable"/> to alter.</param>
        /// <param name="columns">A valid <see name="Dictionary{String, String}"/> of columns.</param>
        /// <returns>Empty <see name="String"/> if the table was altered; exception message and trace otherwise.</returns>
        String AlterTable(String connection, String tableName, Dictionary<String, String> columns);
    }
}
