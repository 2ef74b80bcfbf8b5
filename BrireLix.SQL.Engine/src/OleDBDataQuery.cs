using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using BrireLix.SQL.Engine;

/// <summary>
/// A query engine for data contained in an OLEDB data source
/// </summary>
internal sealed class OleDbDataQuery : IDBDataQuery
{
    /// <summary>
    /// Initializes a new instance of the <see cref="OleDbDataQuery"/> class.
    /// </summary>
    public OleDbDataQuery()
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
        using (OleDbConnection conn = new OleDbConnection(connectionString))
        {
            conn.Open();
            // The column and table names are concatenated into the SQL text without quoting, so
            // any names that need quoting must already be quoted by SQLColumn.Name and
            // SQLTable.ToString().
            OleDbCommand cmd = new OleDbCommand("SELECT DISTINCT " + column.Name + " FROM " + column.Table.ToString(), conn);
            using (OleDbDataReader reader = cmd.ExecuteReader())
            {
                List<object> rslt = new List<object>();
                // The Read call comes before the count check, so one extra row is read but not
                // kept when the limit is reached; a maxRows of zero or less returns an empty list.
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
    /// <param name="table">The table name.</param>
    /// <param name="maxRows">The maximum number of rows to retrieve.</param>
    public DataTable GetTableData(string connectionString, SQLTable table, int maxRows)
    {
        using (OleDbConnection conn = new OleDbConnection(connectionString))
        {
            conn.Open();
            OleDbDataAdapter adapter = new OleDbDataAdapter(new OleDbCommand("SELECT * FROM " + table.ToString(), conn));
            DataTable dt = new DataTable();
            // Fill starts at record 0 and keeps at most maxRows rows.
            adapter.Fill(0, maxRows, dt);
            return dt;
        }
    }

    /// <summary>
    /// Runs a selection <paramref name="query"/> and returns the results.
    /// </summary>
    /// <param name="connectionString">The connection string.</param>
    /// <param name="query">The query text to execute.</param>
    /// <param name="maxRows">The maximum number of rows to retrieve.</param>
    public DataTable Execute(string connectionString, string query, int maxRows)
    {
        using (OleDbConnection conn = new OleDbConnection(connectionString))
        {
            conn.Open();
            // The query text is executed exactly as given, with no row limit applied on the
            // server; only Fill truncates the results.
            OleDbDataAdapter adapter = new OleDbDataAdapter(new OleDbCommand(query, conn));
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
        using (OleDbConnection conn = new OleDbConnection(connectionString))
        {
            conn.Open();
            using (OleDbCommand cmd = new OleDbCommand(query, conn))
            {
                // This repeats the command text that the constructor has already set.
                cmd.CommandText = query;
                int affected = cmd.ExecuteNonQuery();
                // The count is returned as display text, for example "Affected 3 rows", not as a
                // number.
                return "Affected " + affected.ToString() + " rows";
            }
        }
    }

    public string CreateTable(string connection, string tableName, Dictionary<string, string> columns)
    {
        // Returns null without touching the connection.
        return null;
    }

    public string AlterTable(string connection, string tableName, Dictionary<string, string> columns)
    {
        return null;
    }

    #endregion
}
