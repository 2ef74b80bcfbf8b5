// Layer member that the editing commands (026, 031, 045), the viewer (044) and the Excel range loader (034) call,
// written from its callers: a geometry of the layer replaced by another where it stands, its record kept.
using System.Data;

namespace BrireLix.Spatial.VU
{
	public partial class Layer
	{
		/// <summary>
		/// Puts newGeometry where oldGeometry stands: in the geometry column of its record (the old geometry's, else the
		/// one the new geometry already names; the record stays, and the new geometry leads back to it) or in the layer's geometry list.
		/// </summary>
		public void ReplaceGeometry(Geometry oldGeometry, Geometry newGeometry)
		{
			if ((oldGeometry?.Tag ?? newGeometry.Tag) is DataRow row && row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
			{
				int gi = row.Table.GetGeometryColumnIndex();
				if (gi >= 0 && !ReferenceEquals(row[gi], newGeometry)) row[gi] = newGeometry;
				newGeometry.Tag = row;
			}
			else if (Data is System.Collections.IList list)
			{
				int i = list.IndexOf(oldGeometry);
				if (i >= 0) list[i] = newGeometry;
			}
			RefreshGeometry(newGeometry);
		}
	}
}
