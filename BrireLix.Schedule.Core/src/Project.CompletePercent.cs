using System.Data;

namespace BrireLix.Schedule.Core
{
	public partial class Project
	{
		/// <summary>
		/// Sets the percent complete that is uploaded with the activities: written into the progress column of every live row
		/// of the source data. Nothing changes unless the table and its progress column are set (as UpdateDataTable).
		/// </summary>
		public void SetCompletePercent(double percent)
		{
			if (dataTable == null || string.IsNullOrWhiteSpace(ProgressColumn))
				return;
			foreach (DataRow r in dataTable.Rows)
				if (r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached)
					r[ProgressColumn] = percent;
		}
	}
}
