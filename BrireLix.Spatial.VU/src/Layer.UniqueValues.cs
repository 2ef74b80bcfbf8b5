using System;
using System.Collections.Generic;
using System.Data;

namespace BrireLix.Spatial.VU
{
	public partial class Layer
	{
		/// <summary>
		/// The distinct values of a column of the layer's table, in row order, at most <paramref name="max"/> of them
		/// (nulls left out): the choices the cluster forms offer for a column.
		/// </summary>
		public IEnumerable<object> UniqueValues(string column, int max)
		{
			DataTable table = Data as DataTable;
			if (table == null || !table.Columns.Contains(column)) yield break;
			HashSet<object> seen = new HashSet<object>();
			foreach (DataRow row in table.Rows)
			{
				if (row.RowState == DataRowState.Deleted) continue;
				object v = row[column];
				if (v == DBNull.Value || !seen.Add(v)) continue;
				yield return v;
				if (seen.Count >= max) yield break;
			}
		}
	}
}
