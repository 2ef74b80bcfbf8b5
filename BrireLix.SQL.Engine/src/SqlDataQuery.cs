using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using BrireLix.SQL.Engine;

/// <summary>
/// A query engine for data contained within a Microsoft SQL Server database
/// </summary>
internal sealed class SqlDataQuery : IDBDataQuery
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SqlDataQuery"/> class.
    /// </summary>
    public SqlDataQuery()
    {
    }

    #region IDataQuery Members

    /// <summary>
    /// Gets the unique list of values within a particular <paramref name="column"/>.
    /// </summary>
    /// <param name="connectionString">The connection string.</param>
    /// <param name="column">The column for which to retrieve the unique list of values.</param>
    /// <param name="maxRows">The maximum number of unique values to retrieve.</param>
    public IList<object> GetUniqueValues(string connectionString, SQLColumn column, int maxRows)
    {
        using (SqlConnection conn = new SqlConnection(connectionString))
        {
            conn.Open();
            // The names are concatenated unquoted into the statement, just as in the OLE DB
            // version.
            SqlCommand cmd = new SqlCommand("SELECT DISTINCT " + column.Name + " FROM " + column.Table.ToString(), conn);
            using (SqlDataReader reader = cmd.ExecuteReader())
            {
                List<object> rslt = new List<object>();
                // Stops once maxRows values have been kept; with zero or a negative value the
                // result is empty, though one row is still read.
                while (reader.Read() && maxRows > 0)
                {
                    rslt.Add(reader[0]);
                    maxRows--;
                }
                return rslt;
            }
        }
    }

    /// <summary>
    /// Gets the actual data within a particular table.
    /// </summary>
    /// <param name="connectionString">The connection string.</param>
    /// <param name="table">The table.</param>
    /// <param name="maxRows">The maximum number of rows to retrieve.</param>
    public DataTable GetTableData(string connectionString, SQLTable table, int maxRows)
    {
        using (SqlConnection conn = new SqlConnection(connectionString))
        {
            conn.Open();
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand("SELECT * FROM " + table.ToString(), conn));
            DataTable dt = new DataTable();
            // At most maxRows rows are copied into the table, starting from the first.
            adapter.Fill(0, maxRows, dt);
            return dt;
        }
    }

    /// <summary>
    /// Runs arbitrary statement text. Only the number of rows returned is limited, not the work
    /// done on the server.
    /// </summary>
    public DataTable Execute(string connectionString, string sql, int maxRows)
    {
        using (SqlConnection conn = new SqlConnection(connectionString))
        {
            conn.Open();
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sql, conn));
            DataTable dt = new DataTable();
            adapter.Fill(0, maxRows, dt);
            return dt;
        }
    }

    /// <summary>
    /// Runs a <paramref name="query"/> and returns the number of rows affected.
    /// </summary>
    /// <param name="connectionString">The connection string.</param>
    /// <param name="query">The query.</param>
    public string ExecuteNonQuery(string connectionString, string query)
    {
        using (SqlConnection conn = new SqlConnection(connectionString))
        {
            conn.Open();
            using (SqlCommand cmd = new SqlCommand(query, conn))
            {
                cmd.CommandText = query;
                int affected = cmd.ExecuteNonQuery();
                // Returns a sentence rather than an integer, for example "Affected 0 rows".
                return "Affected " + affected.ToString() + " rows";
            }
        }
    }

    public string CreateTable(string connection, string tableName, Dictionary<string, string> columns)
    {
        // Not implemented for SQL Server; always returns null.
        return null;
    }

    public string AlterTable(string connection, string tableName, Dictionary<string, string> columns)
    {
        return null;
    }
    #endregion
}
