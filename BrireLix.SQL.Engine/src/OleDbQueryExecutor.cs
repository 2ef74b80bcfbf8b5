/*
 * Runs queries against an OLE DB source given as a connection string. Each call opens a fresh
 * connection and closes it when its using block ends, so no state is kept between calls.
 * Row-returning calls load a DataTable through a data adapter, value lookups stream the first
 * column through a reader, and ExecuteNonQuery reports the affected row count as text.
 */
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;
using BrireLix.SQL.Engine;

internal sealed class OleDbQueryExecutor : IDBDataQuery
{
	public OleDbQueryExecutor()
	{
	}

	public IList<object> GetUniqueValues(string connlist, SQLColumn column, int max)
	{
		using (OleDbConnection conn=new OleDbConnection(connlist))
		{
			conn.Open();

			OleDbCommand	cmd=new OleDbCommand("SELECT DISTINCT "+column.Name+" FROM "+column.Table.ToString(),conn);

			using (OleDbDataReader r=cmd.ExecuteReader())
			{
				List<object>		values=new List<object>();

				// Read is called before max is tested, so with max 0 the query still runs and an
				// empty list comes back.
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
		using (OleDbConnection conn=new OleDbConnection(connlist))
		{
			conn.Open();

			OleDbDataAdapter	adapter=new OleDbDataAdapter(new OleDbCommand("SELECT * FROM "+table.ToString(),conn));
			DataTable			dt=new DataTable();

			// Loads rows starting at record 0, up to max of them; a max of 0 loads every row,
			// unlike GetUniqueValues.
			adapter.Fill(0,max,dt);
	
			return dt;
		}
	}

	public DataTable Execute(string connlist, string query, int max)
	{
		using (OleDbConnection conn=new OleDbConnection(connlist))
		{
			conn.Open();

			OleDbDataAdapter	adapter=new OleDbDataAdapter(new OleDbCommand(query,conn));
			DataTable			dt=new DataTable();

			adapter.Fill(0,max,dt);
	
			return dt;
		}
	}

	public string ExecuteNonQuery(string connlist, string query)
	{
		using (OleDbConnection conn=new OleDbConnection(connlist))
		{
			conn.Open();
			
			using (OleDbCommand	cmd=new OleDbCommand(query,conn))
			{
				cmd.CommandText=query;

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
