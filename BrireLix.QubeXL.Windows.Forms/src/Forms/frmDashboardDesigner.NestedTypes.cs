using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.DashboardCommon;
using BrireLix.QubeXL.Objects;


namespace BrireLix.QubeXL.Windows.Forms.Forms
	{
	public partial class frmDashboardDesigner : Form, IUIUpdate
		{
		/// <summary>
		/// Returns true when the designer's dashboard already has a data source that the name
		/// filter's HasSearchName predicate accepts. The holder is passed by ref so the struct is not
		/// copied.
		/// </summary>
		private static bool HasDataSource(string name, ref DashboardHolder holder)
			{
			NameFilter filter = new NameFilter();
			filter.SearchName = name;
			return holder.Dashboard3.DataSources.FirstOrDefault<IDashboardDataSource>(filter.HasSearchName) != null;
			}

		#region Nested types

		[Serializable]
		private sealed class LambdaCache
			{
			public static Func<BrireLix.QubeXL.Objects.Table, string> TableNameSelector;
			public static readonly LambdaCache Instance = new LambdaCache();
			}

		private sealed partial class NameFilter
			{
			public string SearchName;
			}

		/// <summary>
		/// Struct wrapper so the dashboard can be passed by ref into static helpers.
		/// </summary>
		private struct DashboardHolder
			{
			public DevExpress.DashboardCommon.Dashboard Dashboard3;
			}
		#endregion
		}
	}
