/*
 * Runs statements against Oracle through the managed client, using dataSource as the connection
 * string. Each method opens its own connection, which a using block closes before the method
 * returns. Results come back as an in-memory list, a DataTable or a message string.
 */
using System.Data;
using System.Collections.Generic;
using Oracle.ManagedDataAccess.Client;
using BrireLix.SQL.Engine;

internal sealed class OracleDataQuery : IDBDataQuery
{
    #region IDBDataQuery Members

    public IList<object> GetUniqueValues(string dataSource, SQLColumn column, int maxRowCount)
    {
        using (OracleConnection conn = new OracleConnection(dataSource))
        {
            conn.Open();

            // The query text joins the column name and the table's ToString output, and only the
            // first column of each row is kept.
            using (OracleDataReader reader = new OracleCommand("select distinct " + column.Name + " from " + column.Table.ToString(), conn).ExecuteReader())
            {
                List<object> list = new List<object>();

                // Read runs before the counter test, so with maxRowCount 2 three rows are read and
                // two are kept. A limit of zero or less yields an empty list.
                while (reader.Read() && maxRowCount-- > 0)
                    list.Add(reader[0]);

                return list;
            }
        }
    }

    public DataTable GetTableData(string dataSource, SQLTable table, int maxRowCount)
    {
        using (OracleConnection conn = new OracleConnection(dataSource))
        {
            conn.Open();

            OracleDataAdapter da = new OracleDataAdapter(new OracleCommand("select * from " + table.ToString(), conn));
            DataTable table1 = new DataTable();
            da.Fill(0, maxRowCount, new DataTable[] { table1 });

            conn.Close();

            return table1;
        }
    }

    public DataTable Execute(string dataSource, string command, int maxRowCount)
    {
        using (OracleConnection conn = new OracleConnection(dataSource))
        {
            conn.Open();

            OracleDataAdapter da = new OracleDataAdapter(new OracleCommand(command, conn));
            DataTable table = new DataTable();

            da.Fill(0, maxRowCount, new DataTable[] { table });

            return table;
        }
    }

    public string ExecuteNonQuery(string dataSource, string commandText)
    {
        using (OracleConnection conn = new OracleConnection(dataSource))
        {
            conn.Open();

            using (OracleCommand comm = new OracleCommand(commandText, conn))
            {
                comm.CommandText = commandText;
                int count = comm.ExecuteNonQuery();

                // The message embeds the affected count; for example, 3 gives "Command executed
                // successfully. 3 rows affected".
                return "Command executed successfully. " + count.ToString() + " rows affected";
            }
        }
    }

    /// <summary>
    /// Returns null without touching the database, and AlterTable does the same.
    /// </summary>
    public string CreateTable(string dataSource, string table, Dictionary<string, string> columns)
    {
        return null;
    }

    public string AlterTable(string dataSource, string table, Dictionary<string, string> columns)
    {
        return null;
    }

    #endregion
}
