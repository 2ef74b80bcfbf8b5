/*
 * Runs statements against PostgreSQL for the engine. Each method that touches the database opens
 * its own connection from the given connection string, runs one statement and disposes the
 * connection before returning. GetUniqueValues and GetTableData build their SQL from the column
 * and table objects, Execute and ExecuteNonQuery run SQL text as given, and CreateTable assembles
 * a CREATE TABLE statement from name and type pairs.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.Common;
using Npgsql;

namespace BrireLix.SQL.Engine
{
    /// <summary>
    /// Description of PostgreSQLQuery.
    /// </summary>
    public class PostgreSQLvalueQuery : IDBDataQuery
    {
        public PostgreSQLvalueQuery()
        {
        }
        public IList<object> GetUniqueValues(string connection, SQLColumn col, int maxRecords)
        {
            using (NpgsqlConnection conn = new
            NpgsqlConnection(connection))
            {
                conn.Open();

                // col.Name and the table's ToString() go into the statement exactly as they are,
                // so any quoting they need must already be part of them; unlike GetTableData, no
                // schema prefix is added.
                String strSQL = "SELECT DISTINCT " + col.Name + " FROM " + col.Table.ToString();
                using (NpgsqlCommand command = new NpgsqlCommand(strSQL, conn))
                using (NpgsqlDataReader DbReader = command.ExecuteReader(CommandBehavior.Default))
                {
                    List<object> result = new List<object>();
                    // Read runs before the limit is checked; with maxRecords 2 rows one and two
                    // are added and the third Read ends the loop, while 0 or a negative limit
                    // gives an empty list.
                    while (DbReader.Read() && maxRecords-- > 0)
                        result.Add(DbReader[0]);
                    return result;
                }
            }
        }

        public DataTable GetTableData(string connection, SQLTable table, int maxRecords)
        {
            using (NpgsqlConnection conn = new
            NpgsqlConnection(connection))
            {
                conn.Open();
                // The table is addressed as schema.table, using the schema name and the table's
                // ToString() text.
                String strSQL = "SELECT * FROM " + table.Schema.Name + "." + table.ToString() + "";

                using (NpgsqlCommand command = new NpgsqlCommand(strSQL, conn))
                {
                    NpgsqlDataAdapter da = new NpgsqlDataAdapter(command);
                    DataTable result = new DataTable();
                    // Fill starts at record 0 and takes at most maxRecords rows, and DbDataAdapter
                    // treats 0 as no limit, so 0 returns every row, unlike GetUniqueValues.
                    da.Fill(0, maxRecords, new DataTable[] {result});
                    return result;
                }
            }
        }
        
        public System.Data.DataTable Execute(string connection, string sql, int maxRecords)
        {   

            using (NpgsqlConnection conn = new
            NpgsqlConnection(connection))
            {
                conn.Open();

                using (NpgsqlCommand command = new NpgsqlCommand(sql, conn))
                {
                    NpgsqlDataAdapter da = new NpgsqlDataAdapter(command);
                    DataTable result = new DataTable();
                    // The row limit works as in GetTableData: 0 fills every row the statement
                    // returns.
                    da.Fill(0, maxRecords, new DataTable[] {result});
                    return result;
                }
            }
        }
        
        public string ExecuteNonQuery(string connection, string sql)
        {   

            using (NpgsqlConnection conn = new
            NpgsqlConnection(connection))
            {
                conn.Open();

                NpgsqlCommand command;
                command = new NpgsqlCommand(sql, conn);
                using (command)
                {
                    // The count of rows affected as reported by the command is placed into the
                    // returned message.
                    int affectedRows = command.ExecuteNonQuery();

                    return "Execute Sucess. Rows Affected: " + affectedRows.ToString() + ". ";
                }
            }
        }
        
        /// <summary>
        /// Builds the statement from the pairs in dictionary enumeration order; {"id": "integer",
        /// "name": "text"} for table t gives "CREATE TABLE t(id integer, name text)". It returns an
        /// empty string on success, and errors from the server propagate as exceptions.
        /// </summary>
        public string CreateTable(string connection, string tableName, System.Collections.Generic.Dictionary<string, string> columns)
        {
            System.Text.StringBuilder commandText = new System.Text.StringBuilder("CREATE TABLE ");
            commandText.Append(tableName);
            commandText.Append('(');
            // The flag puts ", " only between columns, never before the first one.
            bool first = true;
            foreach (System.Collections.Generic.KeyValuePair<string, string> item in columns)
            {
                if (first)
                    first = false;
                else
                    commandText.Append(", ");
                commandText.Append(item.Key);
                commandText.Append(' ');
                commandText.Append(item.Value);
            }
            commandText.Append(')');

            using (NpgsqlConnection conn = new
            NpgsqlConnection(connection))
            {
                conn.Open();
                NpgsqlCommand command;
                command = new NpgsqlCommand(commandText.ToString(), conn);
                using (command)
                {
                    command.ExecuteNonQuery();
                }
            }
            return "";
        }
        
        public string AlterTable(string connection, string tableName, System.Collections.Generic.Dictionary<string, string> columns)
        {
            return null;
        }
    }
}
