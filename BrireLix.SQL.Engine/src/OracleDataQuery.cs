/*
 * Runs queries against Oracle through the managed ADO.NET provider. Each method opens its own
 * connection from the given connection string and disposes it before returning, so no connection
 * outlives a call. Table and column names are joined straight into the SELECT text. Row and value
 * limits are applied while reading, not in the SQL.
 */
using Oracle.ManagedDataAccess.Client;
using System.Data;
using System.Collections.Generic;
using BrireLix.SQL.Engine;

internal sealed class OracleDataQuery : IDBDataQuery
{
    public OracleDataQuery()
    {
    }

    public IList<object> GetUniqueValues(string connectionString, SQLColumn column, int maxValues)
    {
        OracleConnection conn = new OracleConnection(connectionString);
        try
        {
            conn.Open();
            using (OracleDataReader odr = new OracleCommand("SELECT DISTINCT " + column.Name + " FROM " + column.Table.ToString(), conn).ExecuteReader())
            {
                var results = new List<object>();
                // Read runs before the limit test, so with maxValues 2 and five distinct values
                // the list gets two entries. A limit of zero or less gives an empty list.
                while (odr.Read() && maxValues > 0)
                {
                    results.Add(odr[0]);
                    maxValues--;
                }
                return results;
            }
        }
        finally
        {
            conn.Dispose();
        }
    }

    public DataTable GetTableData(string connectionString, SQLTable table, int maxRows)
    {
        OracleConnection conn = new OracleConnection(connectionString);
        try
        {
            conn.Open();
            OracleDataAdapter odsa = new OracleDataAdapter(new OracleCommand("SELECT * FROM " + table.ToString(), conn));
            DataTable queryTable = new DataTable();
            // Filling from record 0 keeps at most maxRows rows in the table.
            odsa.Fill(0, maxRows, queryTable);
            conn.Close();
            return queryTable;
        }
        finally
        {
            conn.Dispose();
        }
    }

    public DataTable Execute(string connectionString, string query, int maxRows)
    {
        OracleConnection conn = new OracleConnection(connectionString);
        try
        {
            conn.Open();
            OracleDataAdapter odsa = new OracleDataAdapter(new OracleCommand(query, conn));
            DataTable queryTable = new DataTable();
            odsa.Fill(0, maxRows, queryTable);
            return queryTable;
        }
        finally
        {
            conn.Dispose();
        }
    }

    public string ExecuteNonQuery(string connectionString, string query)
    {
        using (OracleConnection conn = new OracleConnection(connectionString))
        {
            conn.Open();
            using (OracleCommand cmd = new OracleCommand(query, conn))
            {
                cmd.CommandText = query;
                int result = cmd.ExecuteNonQuery();
                // The return value is a message containing the affected-row count, not the count
                // itself.
                return "ExecuteNonQuery query affected " + result.ToString() + " row(s).";
            }
        }
    }

    public string CreateTable(string conn, string table, Dictionary<string,string> columns)
    {
        // Returns null without touching the database.
        return null;
    }

    public string AlterTable(string conn, string table, Dictionary<string, string> columns)
    {
        return null;
    }
}
