/*
 * Tests the SQLite loader panel, the Calculate method of the aggregation set, and the column menu
 * of the operation editor. Field forwards to LayerPropertiesTests.Field. The SQLite test builds
 * two one-table database files in a temporary folder and deletes that folder in finally.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.Controls.UserControls;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using DevExpress.Utils.Menu;
using Xunit;

namespace BrireLix.Tests.SpatialControls
{
	/// <summary>026's database table panel (as LayerLoaderUIMaps gives it), the aggregation sums and the layer operation's column menu.</summary>
	[Collection("WinForms")]
	public class LoaderPanelsAndConnectionsTests
	{
		private static T Field<T>(object owner, string name) => LayerPropertiesTests.Field<T>(owner, name);

		[Fact]
		public void SqlitePanelSavesATableOfTheSecondDatabasePicked()
		{
			string dir = Path.Combine(Path.GetTempPath(), "loaderpanels-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try
			{
				// Each database file is named after the one table it holds, so the file picked
				// decides which table the panel saves.
				foreach (string table in new[] { "collars", "assays" })
					using (var con = new Community.CsharpSqlite.SQLiteClient.SqliteConnection("Data Source=file=" + Path.Combine(dir, table + ".db")))
					{
						con.Open();
						using (var cmd = con.CreateCommand())
						{
							cmd.CommandText = "CREATE TABLE " + table + " (id integer primary key)";
							cmd.ExecuteNonQuery();
						}
					}
				var manager = new SceneManager();
				var layer = new Layer(manager, "holes", manager.LayerSet, true);
				ILayerLoaderUI panel = LayerLoaderUIMaps.GetUI(new SqliteLayerLoader { Layer = layer });
				// GetUI is typed as ILayerLoaderUI; the cast to Control lets using dispose the
				// panel.
				using ((Control)panel)
				{
					// As the browse button does once a file is picked.
					var connection = Field<ucSqliteConnection>(panel, "ucSqliteConnection1");
					foreach (string table in new[] { "collars", "assays" })
					{
						connection.DatabasePath = Path.Combine(dir, table + ".db");
						// ConnectionChanged is called by hand after each path; the second pick
						// must replace the first.
						connection.ConnectionChanged(connection, EventArgs.Empty);
					}
					Assert.True(panel.Save());
				}
				// The saved command selects from assays, the table of the second file picked.
				Assert.Equal("SELECT * FROM assays", layer.CommandText);
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void AggregationSkipsARowWithNoLayerChosenAndSumsTheOthers()
		{
			var manager = new SceneManager();
			var holes = new ucDynamicAggregation.LayerAggregation { Layer = LayerPropertiesTests.NewLayer(manager, "holes") };
			holes.Columns[0].ColumnName = "Grade";
			// The first row is the grid's new-item row, left without a layer.
			var set = new ucDynamicAggregation.LayerAggregationSet { new ucDynamicAggregation.LayerAggregation(), holes };
			// The predicate accepts every geometry, and the box holds all three points.
			set.Calculate(g => true, new BoundingBox(-100, -100, -100, 100, 100, 100));
			Assert.Equal(3, holes.Count);
			// 2 + 6 + 10 = 18 over NewLayer's three grades; the row without a layer adds nothing.
			Assert.Equal(18.0, holes.Columns[0].Value);
		}

		[Fact]
		public void OperationColumnMenuInsertsTheClickedColumn()
		{
			using (var operation = new ucGeneralOperation())
			{
				var table = new DataTable();
				table.Columns.Add("Grade", typeof(double));
				table.Columns.Add("Depth", typeof(double));
				operation.Table = table;
				// The drop-down's menu holds one item per table column, captioned Row['column'].
				var menu = (DXPopupMenu)Field<DevExpress.XtraEditors.DropDownButton>(operation, "ddAccessColumns").DropDownControl;
				menu.Items.Cast<DXMenuItem>().Single(i => i.Caption == "Row['Grade']").GenerateClickEvent();
				// The click puts the caption, with a space on each side, into the empty
				// expression.
				Assert.Equal(" Row['Grade'] ", operation.Expression);
			}
		}
	}
}
