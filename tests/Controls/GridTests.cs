/*
 * Tests ucGrid over an in-memory wells table on a fresh SceneManager, hosted in a plain Form. Each
 * test shows the form, sets grid.Layer and pumps once so the view binds. It then reads cells
 * through the DevExpress GridView that is the grid control's MainView. The private members
 * AddColumn and AddCalculatedColumn are reached by reflection. The modal column dialog is answered
 * from a timer while AddColumn blocks.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.VU;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;

namespace BrireLix.Tests.Controls
{
	/// <summary>
	/// The data grid of 026 (ucGrid) over a table layer of a SceneManager made in the test (the licensed scene is not
	/// used), shown under Xvfb as the viewer's grid window hosts it.
	/// </summary>
	[Collection("ControlsWindows")]
	public class GridTests
	{
		/// <summary>
		/// The row order north 10, south 25, east 40 is what the asserts rely on; for example,
		/// Depth * 2 gives 20, 50, 80.
		/// </summary>
		private static DataTable WellsTable()
		{
			var wells = new DataTable("wells");
			wells.Columns.Add("Name", typeof(string));
			wells.Columns.Add("Depth", typeof(double));
			wells.Rows.Add("north", 10.0);
			wells.Rows.Add("south", 25.0);
			wells.Rows.Add("east", 40.0);
			return wells;
		}

		[Fact]
		public void GridShowsTheLayersRowsAndReloadsWhenItsColumnsChange()
		{
			var manager = new SceneManager();
			var wells = WellsTable();
			var layer = new Layer(manager, "wells", manager.LayerSet, true) { Data = wells, Description = "wells" };

			using (var form = new Form())
			{
				var grid = new ucGrid { Dock = DockStyle.Fill, Manager = manager };
				form.Controls.Add(grid);
				form.Show();
				grid.Layer = layer;
				Application.DoEvents();

				var view = (GridView)grid.GridControl.MainView;
				Assert.Equal(3, view.RowCount);
				Assert.Equal(new object[] { "north", "south", "east" }, Enumerable.Range(0, 3).Select(i => view.GetRowCellValue(i, "Name")));
				Assert.Equal(25.0, view.GetRowCellValue(1, "Depth"));

				// Adding the column to the DataTable alone is not enough;
				// FireLayerColumnDataChanged tells the grid to reload its columns. Owner stays
				// null in rows 0 and 1.
				wells.Columns.Add("Owner", typeof(string));
				wells.Rows[2]["Owner"] = "Carol";
				manager.FireLayerColumnDataChanged(layer, new[] { "Owner" });
				Application.DoEvents();

				Assert.NotNull(view.Columns.ColumnByFieldName("Owner"));
				Assert.Equal("Carol", view.GetRowCellValue(2, "Owner"));
			}
		}

		[Fact]
		public void AddedColumnIsComputedFromItsExpressionAndAWrongExpressionIsRolledBack()
		{
			var manager = new SceneManager();
			var wells = WellsTable();
			var layer = new Layer(manager, "wells", manager.LayerSet, true) { Data = wells, Description = "wells" };
			// dialogs counts the dialog showings answered, messages counts the message boxes
			// closed, and answered marks the showing now on screen as already handled.
			int dialogs = 0;
			bool answered = false;
			int messages = 0;

			using (var form = new Form())
			{
				var grid = new ucGrid { Dock = DockStyle.Fill, Manager = manager };
				form.Controls.Add(grid);
				form.Show();
				grid.Layer = layer;
				Application.DoEvents();

				// The column dialog is filled as a user would: first with an expression that does not parse, then with a good one.
				var answer = new Timer { Interval = 50 };
				answer.Tick += (s, e) =>
				{
					// The same dialog opens again after a failure: each showing is answered once.
					answered = answered && Application.OpenForms.OfType<frmEditColumn>().Any(f => f.Visible);
					foreach (var open in Application.OpenForms.Cast<Form>().ToList())
					{
						if (open is frmEditColumn dialog)
						{
							if (!dialog.Visible || answered)
								continue;
							answered = true;
							dialogs++;
							dialog.ColumnName = "Twice";
							dialog.DataType = typeof(double);
							// The first expression ends in a dangling "*" and fails to parse; the
							// second doubles Depth.
							dialog.InitialExpression = dialogs == 1 ? "_this['Depth'] *" : "_this['Depth'] * 2";
							// Pressing OK through its private handler makes the dialog act on the
							// values just set.
							typeof(frmEditColumn).GetMethod("cmdOk_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { dialog, EventArgs.Empty });
						}
						else if (open.GetType().Name.Contains("MessageBox") && open.Visible)
						{
							// The failure message box, closed.
							messages++;
							open.Close();
						}
					}
				};
				answer.Start();
				// AddColumn blocks in the modal dialog and returns only after the good expression
				// is accepted, so the timer is stopped only after the whole exchange.
				typeof(ucGrid).GetMethod("AddColumn", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { new DXMenuItem() });
				answer.Stop();
			}

			Assert.Equal(2, dialogs);
			Assert.Equal(1, messages);
			// Twice appears once, at the end, so the failed attempt left no column behind.
			Assert.Equal(new[] { "Name", "Depth", "Twice" }, wells.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
			Assert.Equal(new[] { 20.0, 50.0, 80.0 }, wells.Rows.Cast<DataRow>().Select(r => (double)r["Twice"]));
		}

		[Fact]
		public void CalculatedColumnReadsTheRowAsTheColumnMenuInsertsIt()
		{
			var manager = new SceneManager();
			var blocks = new DataTable("blocks");
			blocks.Columns.Add("Grade", typeof(double));
			foreach (var grade in new[] { 1.0, 2.0, 3.0 })
				blocks.Rows.Add(grade);
			var layer = new Layer(manager, "blocks", manager.LayerSet, true) { Data = blocks, Description = "blocks" };

			using (var form = new Form())
			{
				var grid = new ucGrid { Dock = DockStyle.Fill, Manager = manager };
				form.Controls.Add(grid);
				form.Show();
				grid.Layer = layer;
				Application.DoEvents();

				// The calculated column dialog's column menu writes Row['Grade'].
				typeof(ucGrid).GetMethod("AddCalculatedColumn", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { 1, "Double", "Row['Grade'] * 2", "n2", BrireLix.Spatial.VU.Layers.CalculatedColumn.ColumnTypeEnum.Number });
				Application.DoEvents();

				var view = (GridView)grid.GridControl.MainView;
				Assert.Equal(new object[] { 2.0, 4.0, 6.0 }, Enumerable.Range(0, 3).Select(i => view.GetRowCellValue(i, "Double")));
			}
		}
	}
}
