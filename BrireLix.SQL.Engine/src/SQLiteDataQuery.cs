/*
 * Provides the same query operations for SQLite through the Community.CsharpSqlite ADO.NET client.
 * Every call opens a fresh connection from the connection string and disposes it in a finally or
 * using block, so results are fully read into lists or DataTables before returning. CreateTable
 * builds its statement from a table name and a column-to-type map, then runs it. AlterTable does
 * nothing and returns null.
 */
using Community.CsharpSqlite.SQLiteClient;
using System.Data;
using System.Collections.Generic;
using BrireLix.SQL.Engine;

internal sealed class SQLiteDataQuery : IDBDataQuery
{
    public SQLiteDataQuery()
    {
    }

    public IList<object> GetUniqueValues(string connectionString, SQLColumn column, int maxValues)
    {
        SqliteConnection conn = new SqliteConnection(connectionString);
        try
        {
            conn.Open();
            using (SqliteCommand command = new SqliteCommand("SELECT DISTINCT " + column.Name + " FROM " + column.Table.ToString(), conn))
            using (SqliteDataReader odr = command.ExecuteReader())
            {
                var results = new List<object>();
                // The limit is checked after each Read, so at most maxValues values are collected.
                // A limit of zero or less returns an empty list.
                while (odr.Read() && maxValues > 0)
                {
                    results.Add(odr[0]);
                    maxValues--;
                }
                odr.Close();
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
        SqliteConnection conn = new SqliteConnection(connectionString);
        try
        {
            conn.Open();
            using (SqliteCommand odc = new SqliteCommand("SELECT * FROM " + table.ToString(), conn))
            using (var odsa = new SqliteDataAdapter(odc))
            {
                DataTable queryTable = new DataTable();
                // Filling from record 0 keeps at most maxRows rows.
                odsa.Fill(0, maxRows, queryTable);
                // The select command is disposed and detached from the adapter before the adapter
                // itself is disposed at the end of the using block.
                odsa.SelectCommand.Dispose();
                odsa.SelectCommand = null;
                return queryTable;
            }
        }
        finally
        {
            conn.Dispose();
        }
    }

    public DataTable Execute(string connectionString, string query, int maxRows)
    {
        SqliteConnection conn = new SqliteConnection(connectionString);
        try
        {
            conn.Open();
            using (SqliteCommand odc = new SqliteCommand(query, conn))
            using (var odsa = new SqliteDataAdapter(odc))
            {
                DataTable queryTable = new DataTable();
                odsa.Fill(0, maxRows, queryTable);
                odsa.SelectCommand.Dispose();
                odsa.SelectCommand = null;
                return queryTable;
            }
        }
        finally
        {
            conn.Dispose();
        }
    }

    public string ExecuteNonQuery(string connectionString, string query)
    {
        using (SqliteConnection conn = new SqliteConnection(connectionString))
        {
            conn.Open();
            using (SqliteCommand cmd = new SqliteCommand(query, conn))
            {
                int result = cmd.ExecuteNonQuery();
                return "ExecuteNonQuery query affected " + result.ToString() + " row(s).";
            }
        }
    }

    public string CreateTable(string conn, string table, Dictionary<string, string> columns)
    {
        // For table t and columns {id: INTEGER, name: TEXT}, the text becomes CREATE TABLE t(id
        // INTEGER,name TEXT). Column order follows the dictionary's enumeration, and an empty map
        // gives CREATE TABLE t().
        var sb = new System.Text.StringBuilder("CREATE TABLE ");
        sb.Append(table);
        sb.Append('(');
        bool first = true;
        foreach (var kvp in columns)
        {
            if (first)
                first = false;
            else
                sb.Append(",");
            sb.Append(kvp.Key);
            sb.Append(' ');
            sb.Append(kvp.Value);
        }
        sb.Append(')');
        using (SqliteConnection sqConn = new SqliteConnection(conn))
        {
            sqConn.Open();
            using (SqliteCommand sqCmd = new SqliteCommand(sb.ToString(), sqConn))
            {
                sqCmd.ExecuteNonQuery();
            }
        }
        // Success returns an empty string. Errors from the statement propagate as exceptions from
        // ExecuteNonQuery.
        return string.Empty;
    }

    public string AlterTable(string conn, string table, Dictionary<string, string> columns)
    {
        // Returns null and runs nothing.
        return null;
    }
}
