/*
 * Runs ad hoc work against a PostgreSQL database: sampling a column's distinct values, previewing
 * a table, running arbitrary queries and statements, and creating tables. Every method opens its
 * own Npgsql connection from the given string and disposes it before returning, so nothing is kept
 * between calls. Row limits are applied while reading, either by counting in the reader loop or
 * through DataAdapter.Fill's start-and-maximum overload, and never appear in the SQL text. Errors
 * from opening the connection or running a command surface as exceptions; no method turns them
 * into return values.
 */
using System.Data;
using System.Collections.Generic;
using Npgsql;

namespace BrireLix.SQL.Engine
{
	/// <summary>
	/// Constructs data query objects for PostgreSQL data source types.
	/// </summary>
	public class PostgreSQLvalueQuery : IDBDataQuery
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public PostgreSQLvalueQuery()
		{
		}
		
        /// <summary>
        /// Gets a list of all unique values for the specified column in the specified connection.
        /// </summary>
        /// <param name="connection">The connection string to use.</param>
        /// <param name="col">The column to retrieve data from.</param>
        /// <param name="maxRecords">The maximum number of records to return.</param>
        /// <returns>A list of values.</returns>
        public IList<object> GetUniqueValues(string connection, SQLColumn col, int maxRecords)
        {
			using (NpgsqlConnection conn = new NpgsqlConnection(connection))
			{
				conn.Open();

				using (NpgsqlCommand command = new NpgsqlCommand(@"SELECT distinct " + col.Name + " from " + col.Table.ToString(), conn))
				{
					using (NpgsqlDataReader dr = command.ExecuteReader(System.Data.CommandBehavior.Default))
					{
						List<object> values = new List<object>();
						// maxRecords is checked after each Read. With maxRecords 3 and ten
						// distinct values, three are kept. Zero or a negative value returns an
						// empty list, after the reader has already advanced once.
						while (dr.Read() && maxRecords > 0)
						{
							values.Add(dr[0]);
							maxRecords--;
						}

						return values;
					}
				}
			}
        }

        /// <summary>
        /// Retrieves all the data for the specified table.
        /// </summary>
        /// <param name="connection">The connection string.</param>
        /// <param name="table">The table to query for.</param>
        /// <param name="maxRecords">The maximum records to retrieve.</param>
        /// <returns>The table data.</returns>
        public System.Data.DataTable GetTableData(string connection, SQLTable table, int maxRecords)
        {
			using (NpgsqlConnection conn = new NpgsqlConnection(connection))
			{
				conn.Open();

				// The schema name is written without quotes and the table's ToString text inside
				// double quotes. For schema public and table text Orders, this gives select * from
				// public."Orders", so the table name matches its stored case exactly.
				using (NpgsqlCommand command = new NpgsqlCommand(@"select * from " + table.Schema.Name + ".\"" + table.ToString() + "\"", conn))
				{
					NpgsqlDataAdapter da = new NpgsqlDataAdapter(command);

					System.Data.DataTable results = new System.Data.DataTable();

					// Fill starts at row 0 and keeps at most maxRecords rows; a maxRecords of 0
					// keeps every row.
					da.Fill(0, maxRecords, results);

					return results;
				}
			}
        }
		
		/// <summary>
        /// Executes a query and returns the results.
        /// </summary>
        /// <param name="connection">The connection string to use.</param>
        /// <param name="sql">The query to execute.</param>
        /// <param name="maxRecords">The maximum records to retrieve.</param>
        /// <returns>The query results.</returns>
        public System.Data.DataTable Execute(string connection, string sql, int maxRecords)
        {
			using (NpgsqlConnection conn = new NpgsqlConnection(connection))
			{
				conn.Open();

				using (NpgsqlCommand command = new NpgsqlCommand(sql, conn))
				{
					NpgsqlDataAdapter da = new NpgsqlDataAdapter(command);

					System.Data.DataTable results = new System.Data.DataTable();

					// The sql text runs exactly as given, with the same row limit as GetTableData.
					da.Fill(0, maxRecords, results);

					return results;
				}
			}
        }

        /// <summary>
        /// Executes a sql query which is not expected to return any results.
        /// </summary>
        /// <param name="connection">The connection string to use.</param>
        /// <param name="sql">The query to execute.</param>
        /// <returns>A string that indicates the results of the operation.</returns>
        public string ExecuteNonQuery(string connection, string sql)
        {
			using (NpgsqlConnection conn = new NpgsqlConnection(connection))
			{
				conn.Open();

				using (NpgsqlCommand command = new NpgsqlCommand(sql, conn))
				{
					int elementsChanged = command.ExecuteNonQuery();

					// For example, an UPDATE that touches 4 rows returns "OK [4 affected]".
					return "OK [" + elementsChanged.ToString() + " affected]";
				}
			}
        }
		
		/// <summary>
        /// Execute a create table command.
        /// </summary>
        /// <param name="connection">The connection string to use.</param>
        /// <param name="tableName">The name of the table to create.</param>
        /// <param name="columns">A dictionary: keys are the column names, values are column types.</param>
        /// <returns>A string representing the results of the operation.</returns>
        public string CreateTable(string connection, string tableName, Dictionary<string, string> columns)
        {
	        // Builds "create table name(col1 type1,col2 type2)" in the dictionary's enumeration
	        // order. For example, t with {id: integer, name: text} gives create table t(id
	        // integer,name text).
	        System.Text.StringBuilder sb = new System.Text.StringBuilder("create table ");
	        sb.Append(tableName);
	        sb.Append('(');
	        
	        bool first = true;
	        foreach (KeyValuePair<string, string> kvp in columns)
	        {
				// A comma goes before every column but the first, so an empty dictionary yields
				// "create table t()".
				if (!first)
				{
					sb.Append(',');
				}
				else
				{
					first = false;
				}
				
				sb.Append(kvp.Key);
				sb.Append(' ');
				sb.Append(kvp.Value);
	        }
	        sb.Append(')');
	        
			using (NpgsqlConnection conn = new NpgsqlConnection(connection))
			{
				conn.Open();

				using (NpgsqlCommand command = new NpgsqlCommand(sb.ToString(), conn))
				{
					command.ExecuteNonQuery();
				}
			}
			// Success returns an empty string. A failure surfaces as the exception thrown by
			// ExecuteNonQuery, not as a message.
			return string.Empty;
        }

        /// <summary>
        /// Execute an alter table command.
        /// </summary>
        /// <param name="connection">The connection string to use.</param>
        /// <param name="tableName">The name of the table to update.</param>
        /// <param name="columns">A dictionary: keys are the column names, values are column types.</param>
        /// <returns>A string representing the results of the operation.</returns>
        public string AlterTable(string connection, string tableName, Dictionary<string, string> columns)
        {
			return null;
        }
	}
}
