/*
 * Checks frmQueryBuilder in two cases. With the SQLite provider, it reads a database file made
 * here and lists its table in the builder's source tree; adding the table and ticking a column
 * then builds the SQL the dialog returns. With a provider that has no engine loader, the dialog
 * keeps the SQL it is given and returns it unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.SQL.Engine;
using BrireLix.SQL.QueryBuilderControls;
using Xunit;

namespace BrireLix.Tests.SpatialControls
{
	/// <summary>026's query dialog (the SQL layer editors' query builder) over a SQLite file made here, with the provider its caller names.</summary>
	[Collection("WinForms")]
	public class QueryDialogTests
	{
		[Fact]
		public void DialogListsTheFilesTablesAndHandsBackTheQueryMadeOnThem()
		{
			string file = Path.Combine(Path.GetTempPath(), "qdialog-" + Guid.NewGuid().ToString("N") + ".db");
			string cs = "Data Source=" + file;
			// The CREATE TABLE runs through the SQLite entry of ValueQueries.List, which gives the
			// dialog one table, parcel, to find.
			ValueQueries.List[Constants.Sqlite].ExecuteNonQuery(cs, "CREATE TABLE parcel (id INTEGER PRIMARY KEY, name TEXT)");
			try
			{
				using (var dialog = new frmQueryBuilder(cs, Constants.Sqlite))
				{
					dialog.Show();
					var builder = dialog.Controls.OfType<BrireLix.SQL.QueryBuilderControls.QueryBuilder>().Single();
					TreeView tree = builder.SourceTree.Controls.OfType<TreeView>().Single();
					Func<TreeNodeCollection, IEnumerable<TreeNode>> all = null;
					// A recursive walk, declared null first so the lambda can call itself; it
					// returns every node at any depth.
					all = nodes => nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(all(n.Nodes)));
					tree.SelectedNode = all(tree.Nodes).Single(n => n.Tag is SQLTable t && t.Name == "parcel");
					builder.SourceTree.TableMenu.Items.Cast<ToolStripItem>().Single(i => i.Text == "Add to Query").PerformClick();
					builder.DesignSurface.Controls.OfType<Table>().Single().SetChecked("parcel.name", true);

					// The expected text uses CRLF breaks and gives parcel itself as its alias.
					Assert.Equal("SELECT\r\nparcel.name\r\nFROM parcel AS parcel", dialog.SQL);
				}
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void ProviderWithNoEngineLoaderTakesTheCallersSqlAndHandsItBack()
		{
			// The data source names no real file; this test only sets SQL and reads it back.
			using (var dialog = new frmQueryBuilder("Data Source=nowhere", "SQLOLEDB"))
			{
				dialog.SQL = "SELECT name FROM parcel WHERE id > 2";
				Assert.Equal("SELECT name FROM parcel WHERE id > 2", dialog.SQL);
			}
		}
	}
}
