/*
 * Lazily yields one computed value per record of the source layer, using the first evaluator that
 * is set: DataTable rows, then IRowSet rows, then grid values. Nothing is yielded when data is
 * unavailable, when the source has bands, or when the layer's data is not the type that evaluator
 * needs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BrireLix.Spatial.Scripting;
using BrireLix.Spatial.Tabular;
using BrireLix.Spatial.VU;
namespace BrireLix.Spatial.VU
{
	public partial class DataSourceComputedValue
	{
		public IEnumerable<Object> AllResults
		{
			get
			{
				if (!dataAvailable)
				{
					yield break;
				}
				if (bandCount > 0)
				{
					yield break;
				}
				if (dataRowWrapper != null)
				{
					if (sourceLayer.Data is DataTable data)
					{
						foreach (DataRow r in data.Rows)
						{
							// Deleted and detached rows are skipped, since reading their values
							// throws.
							if (r.RowState == DataRowState.Deleted || r.RowState == DataRowState.Detached)
							{
								continue;
							}
							// One wrapper is reused; its Row is reassigned before each Evaluate,
							// so each yielded value belongs to the row just set.
							dataRowWrapper.Row = r;
							yield return dataRowWrapper.Evaluate();
						}
					}
				}
				else if (tableRowWrapper != null)
				{
					if (sourceLayer.Data is IRowSet rowSet)
					{
						foreach (IRow r in rowSet)
						{
							tableRowWrapper.Row = r;
							yield return tableRowWrapper.Evaluate();
						}
					}
				}
				else if (gridWrapper != null)
				{
					foreach (Object v in gridWrapper.GridZ.ComputeValues(GetGridValue))
					{
						yield return v;
					}
				}
			}
		}
	}
}
