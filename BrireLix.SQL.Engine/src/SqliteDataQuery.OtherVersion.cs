/*
 * Runs statements against SQLite through the Community.CsharpSqlite client, using dataSource as
 * the connection string and opening a fresh connection in each method. Commands, readers and
 * adapters sit in nested using blocks, so each is disposed before the method returns. Filled
 * DataTables are in-memory copies that outlive the connection. CreateTable builds its CREATE TABLE
 * statement from a dictionary that maps column names to types.
 */
using System.Data;
using System.Text;
using System.Collections.Generic;
using Community.CsharpSqlite.SQLiteClient;
using BrireLix.SQL.Engine;

internal sealed class SqliteDataQuery : IDBDataQuery
{
    #region IDBDataQuery Members

    public IList<object> GetUniqueValues(string dataSource, SQLColumn column, int maxRowCount)
    {
        using (SqliteConnection conn = new SqliteConnection(dataSource))
        {
            conn.Open();
            // The statement joins the column name and the table's ToString output as given, and
            // only the first column of each row is collected.
            using (SqliteCommand comm = new SqliteCommand("select distinct " + column.Name + " from " + column.Table.ToString(), conn))
            {
                using (SqliteDataReader reader = comm.ExecuteReader())
                {
                    List<object> list = new List<object>();

                    // Read is called before the counter test, so maxRowCount 2 reads three rows
                    // and keeps two. A limit of zero or less returns an empty list.
                    while (reader.Read() && maxRowCount-- > 0)
                        list.Add(reader[0]);

                    reader.Close();

                    return list;
                }
            }
        }
    }

    public DataTable GetTableData(string dataSource, SQLTable table, int maxRowCount)
    {
        using (SqliteConnection conn = new SqliteConnection(dataSource))
        {
            conn.Open();

            using (SqliteCommand comm = new SqliteCommand("select * from " + table.ToString(), conn))
            {
                using (SqliteDataAdapter da = new SqliteDataAdapter(comm))
                {
                    DataTable table1 = new DataTable();

                    da.Fill(0, maxRowCount, new DataTable[] {table1});

                    // The adapter's command is disposed and detached before the adapter itself is
                    // disposed.
                    da.SelectCommand.Dispose();
                    da.SelectCommand = null;

                    return table1;
                }
            }
        }
    }

    public DataTable Execute(string dataSource, string command, int maxRowCount)
    {
        using (SqliteConnection conn = new SqliteConnection(dataSource))
        {
            conn.Open();

            using (SqliteCommand comm = new SqliteCommand(command, conn))
            {
                using (SqliteDataAdapter da = new SqliteDataAdapter(comm))
                {
                    DataTable table = new DataTable();

                    da.Fill(0, maxRowCount, new DataTable[] { table });

                    da.SelectCommand.Dispose();
                    da.SelectCommand = null;

                    return table;
                }
            }
        }
    }

    public string ExecuteNonQuery(string dataSource, string commandText)
    {
        using (SqliteConnection conn = new SqliteConnection(dataSource))
        {
            conn.Open();

            using (SqliteCommand comm = new SqliteCommand(commandText, conn))
            {
                int count = comm.ExecuteNonQuery();

                return "Command executed successfully. " + count.ToString() + " rows affected";
            }
        }
    }

    public string CreateTable(string dataSource, string table, Dictionary<string, string> columns)
    {
        StringBuilder sb = new StringBuilder("CREATE TABLE ");
        sb.Append(table);
        sb.Append('(');

        bool first = true;

        // Each key is a column name and each value is its type text, both written verbatim. The
        // first flag puts a comma before every column except the first, so table t with id→INTEGER
        // and name→TEXT gives CREATE TABLE t(id INTEGER,name TEXT). Column order follows the
        // dictionary's enumeration.
        foreach (KeyValuePair<string, string> kvp in columns)
        {
            if (first)
                first = false;
            else
                sb.Append(',');

            sb.Append(kvp.Key);
            sb.Append(' ');
            sb.Append(kvp.Value);
        }

        // An empty dictionary still yields CREATE TABLE t(), which is sent as it is.
        sb.Append(')');

        using (SqliteConnection conn = new SqliteConnection(dataSource))
        {
            conn.Open();
            using (SqliteCommand comm = new SqliteCommand(sb.ToString(), conn))
                comm.ExecuteNonQuery();
        }

        // An empty string signals success; a failing statement throws from ExecuteNonQuery
        // instead.
        return string.Empty;
    }

    public string AlterTable(string dataSource, string table, Dictionary<string, string> columns)
    {
        // Returns null without touching the database.
        return null;
    }

    #endregion
}
