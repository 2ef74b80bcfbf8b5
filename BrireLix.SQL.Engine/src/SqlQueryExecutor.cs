/*
 * Mirrors the OLE DB executor over SqlClient. Each call opens its own SqlConnection from the
 * connection string and disposes it when the call ends, with no state kept between calls. Tables
 * are filled by a SqlDataAdapter, single-column values come from a SqlDataReader, and statements
 * without results return an "Updated N rows" message.
 */
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using BrireLix.SQL.Engine;

internal sealed class SqlQueryExecutor : IDBDataQuery
{
	public SqlQueryExecutor()
	{
	}


	public IList<object> GetUniqueValues(string connlist, SQLColumn column, int max)
	{
		using (SqlConnection conn=new SqlConnection(connlist))
		{
			conn.Open();

			SqlCommand	cmd=new SqlCommand("SELECT DISTINCT "+column.Name+" FROM "+column.Table.ToString(),conn);

			using (SqlDataReader r=cmd.ExecuteReader())
			{
				List<object>		values=new List<object>();

				// Read is called before max is tested, so a max of 0 still executes the query and
				// returns an empty list.
				while (r.Read() && max>0)
				{
					values.Add(r[0]);
					max--;
				}

				return values;
			}
		}
	}

	public DataTable GetTableData(string connlist, SQLTable table, int max)
	{
		using (SqlConnection conn=new SqlConnection(connlist))
		{
			conn.Open();

			SqlDataAdapter		adapter=new SqlDataAdapter(new SqlCommand("SELECT * FROM "+table.ToString(),conn));
			DataTable			dt=new DataTable();

			adapter.Fill(0,max,dt);
	
			return dt;
		}
	}

	public DataTable Execute(string connlist, string query, int max)
	{
		using (SqlConnection conn=new SqlConnection(connlist))
		{
			conn.Open();

			SqlDataAdapter		adapter=new SqlDataAdapter(new SqlCommand(query,conn));
			DataTable			dt=new DataTable();

			adapter.Fill(0,max,dt);
	
			return dt;
		}
	}

	public string ExecuteNonQuery(string connlist, string query)
	{
		using (SqlConnection conn=new SqlConnection(connlist))
		{
			conn.Open();
			
			using (SqlCommand	cmd=new SqlCommand(query,conn))
			{
				cmd.CommandText=query;

				// For statements other than UPDATE, INSERT and DELETE the count is -1, so the
				// message then reads "Updated -1 rows".
				int				updated=cmd.ExecuteNonQuery();

				return "Updated "+updated.ToString()+" rows";
			}
		}
	}

	public string CreateTable(string connlist, string tableName, Dictionary<string,string> columns)
	{
		return null;
	}

	public string AlterTable(string connlist, string tableName, Dictionary<string,string> columns)
	{
		return null;
	}
}
