/*
 * Exposes a WorkplaceSet to SQL Server as a table-valued function: SQL Server enumerates the
 * returned set and calls SelectWorkplaces for each element, wrapping it as a SqlWorkplace row.
 */
using System.Collections.Generic;

using Microsoft.SqlServer.Server;

namespace BrireLix.Spatial.SqlServer
{
	public static class PanelSetTableValuedFunctions
	{
		[SqlFunction(
						DataAccess = DataAccessKind.None, 
						IsDeterministic = true, 
						SystemDataAccess = SystemDataAccessKind.None,
						TableDefinition = "Workplace ST.Workplace",
						FillRowMethodName = "SelectWorkplaces"
					)]
		public static System.Collections.IEnumerable Panels(WorkplaceSet panels)
		{
			return panels;
		}

		public static void SelectWorkplaces(object obj, out SqlWorkplace panel)
		{
			panel = new SqlWorkplace(obj as Workplace);
		}
	}
}
