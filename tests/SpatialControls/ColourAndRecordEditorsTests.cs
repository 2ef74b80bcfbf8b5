/*
 * Drives the palette controls and the column and record editors on real forms and checks the data
 * they change. The palette tests build a ColorSet and bind it to a ucColourGrid or a ucColourList.
 * They raise mouse and drag events directly, through a subclass or through reflection on Control's
 * protected handlers, then compare the set's ARGB values. Drop targets take screen coordinates, so
 * client points are converted first. The editor tests set a table or a layer and read back
 * ColumnProperties or Data.
 */
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Colours;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;

namespace BrireLix.Tests.SpatialControls
{
	/// <summary>026's palette views (ucColourGrid, ucColourList) and column and record editors keep what the user enters.</summary>
	[Collection("WinForms")]
	public class ColourAndRecordEditorsTests
	{
		/// <summary>
		/// Subclassing reaches the list's protected OnMouseDown and OnDragDrop.
		/// </summary>
		private sealed class DrivenColourList : ucColourList
		{
			public void Press(int x, int y) => OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
			public void Drop(Color colour, int x, int y)
			{
				// DragEventArgs carries screen coordinates, unlike MouseEventArgs, so the client
				// point is converted.
				Point screen = PointToScreen(new Point(x, y));
				OnDragDrop(new DragEventArgs(new DataObject("SpatialViewerColourSet", colour), 0, screen.X, screen.Y, DragDropEffects.All, DragDropEffects.Copy));
			}
		}

		private static ColorSet ColourSetOf(params Color[] colours)
		{
			var set = new ColorSet();
			// Clearing first leaves only the given colours, whatever a new ColorSet starts with.
			set.Clear();
			foreach (Color c in colours)
				set.Add(c);
			return set;
		}

		[Fact]
		public void ColourGridHueEditKeepsTheColoursSaturationAndLightness()
		{
			ColorSet set = ColourSetOf(Color.Red);
			using (var form = new Form { ClientSize = new Size(600, 300), ShowInTaskbar = false })
			{
				var grid = new ucColourGrid { Dock = DockStyle.Fill, Colors = set };
				form.Controls.Add(grid);
				// Showing the form creates the handles and lays out the grid before its view is
				// edited.
				form.Show();
				var view = (GridView)grid.Controls.OfType<GridControl>().Single().MainView;

				// Setting the Hue cell of row 0 writes the new colour back into set[0].
				view.SetRowCellValue(0, view.Columns.ColumnByFieldName("Hue"), 120);

				// Full red (saturation 1, lightness 0.5) turned to hue 120 is full green, not a dark green.
				Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), set[0].ToArgb());
			}
		}

		[Fact]
		public void ColourGridDropAfterAPlainClickInsertsAndLosesNoColour()
		{
			ColorSet set = ColourSetOf(Color.Red, Color.Lime, Color.Blue);
			using (var form = new Form { ClientSize = new Size(600, 300), ShowInTaskbar = false })
			{
				var grid = new ucColourGrid { Dock = DockStyle.Fill, Colors = set };
				form.Controls.Add(grid);
				form.Show();
				// Pumping messages lets the grid lay out its rows, so the cell rectangles used
				// below are real.
				Application.DoEvents();
				GridControl control = grid.Controls.OfType<GridControl>().Single();
				DataGridView rows = control.Controls.OfType<DataGridView>().Single();
				Point first = Centre(rows.GetCellDisplayRectangle(1, 0, false));
				// The drop point goes to screen coordinates, while the press point stays in the
				// rows' client coordinates.
				Point third = control.PointToScreen(Centre(rows.GetCellDisplayRectangle(1, 2, false)));
				// Reflection reaches Control's protected event raisers on controls that offer no
				// public way to fire them.
				MethodInfo raise(string name) => typeof(Control).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic);

				// A click on the first row, released where it was pressed, starts no drag.
				raise("OnMouseDown").Invoke(rows, new object[] { new MouseEventArgs(MouseButtons.Left, 1, first.X, first.Y, 0) });
				raise("OnMouseUp").Invoke(rows, new object[] { new MouseEventArgs(MouseButtons.Left, 1, first.X, first.Y, 0) });
				// A colour dragged in from elsewhere is then dropped on the third row.
				var data = new DataObject("SpatialViewerColourSet", Color.Yellow);
				raise("OnDragDrop").Invoke(control, new object[] { new DragEventArgs(data, 0, third.X, third.Y, DragDropEffects.All, DragDropEffects.All) });

				// Yellow lands at index 2, before Blue, and all three of the first colours remain.
				Assert.Equal(new[] { Color.Red, Color.Lime, Color.Yellow, Color.Blue }.Select(c => c.ToArgb()), set.Select(c => c.ToArgb()));
			}
		}

		/// <summary>
		/// Integer division rounds the centre down on odd widths and heights.
		/// </summary>
		private static Point Centre(Rectangle r) => new Point(r.X + r.Width / 2, r.Y + r.Height / 2);

		[Fact]
		public void ColourListPressBesideTheLastSwatchOfARowPicksNothing()
		{
			using (var form = new Form { ClientSize = new Size(200, 120), ShowInTaskbar = false })
			{
				// 200 pixels hold four swatches a row; the fifth colour starts the second row.
				var list = new DrivenColourList { Bounds = new Rectangle(0, 0, 200, 120), Colors = ColourSetOf(Color.Red, Color.Lime, Color.Blue, Color.Yellow, Color.Magenta) };
				form.Controls.Add(list);
				form.Show();

				list.Press(185, 20);

				// -1 means that no swatch is active.
				Assert.Equal(-1, list.ActiveIndex);
			}
		}

		[Fact]
		public void ColourListDropInAGapLandsBesideTheSwatchesThere()
		{
			ColorSet set = ColourSetOf(Color.Red, Color.Lime, Color.Blue, Color.Yellow, Color.Magenta);
			using (var form = new Form { ClientSize = new Size(200, 120), ShowInTaskbar = false })
			{
				var list = new DrivenColourList { Bounds = new Rectangle(0, 0, 200, 120), Colors = set };
				form.Controls.Add(list);
				form.Show();

				// The gap between the third and the fourth swatch.
				list.Drop(Color.Cyan, 131, 20);

				// Cyan goes in at index 2, before Blue, and the other colours keep their order.
				Assert.Equal(new[] { Color.Red, Color.Lime, Color.Cyan, Color.Blue, Color.Yellow, Color.Magenta }.Select(c => c.ToArgb()), set.Select(c => c.ToArgb()));
			}
		}

		[Fact]
		public void ColourListWithoutASetTakesAPressAndADrop()
		{
			using (var form = new Form { ClientSize = new Size(200, 120), ShowInTaskbar = false })
			{
				var list = new DrivenColourList { Bounds = new Rectangle(0, 0, 200, 120) };
				form.Controls.Add(list);
				form.Show();

				list.Press(20, 20);
				list.Drop(Color.Cyan, 20, 20);

				// With no set bound, the press and the drop throw nothing and leave Colors null.
				Assert.Null(list.Colors);
			}
		}

		[Fact]
		public void ColumnEditorGivesThePropertiesOfAColumnOfATableWithoutLayer()
		{
			var wells = new DataTable("wells");
			wells.Columns.Add("Name", typeof(string));
			wells.Columns.Add("Depth", typeof(double));
			using (var editor = new ucEditColumn { Table = wells })
			{
				// The index counts from 0, so 1 selects Depth, the second column.
				editor.EditColumnIndex = 1;

				Assert.Equal("Depth", editor.ColumnProperties.ColumnName);
			}
		}

		[Fact]
		public void RecordEditorLetsGoOfTheTableWhenItsLayerIsCleared()
		{
			var manager = new SceneManager();
			var wells = new DataTable("wells");
			wells.Columns.Add("Name", typeof(string));
			wells.Rows.Add("north");
			var layer = new Layer(manager, "wells", manager.LayerSet, true) { Data = wells, Description = "wells" };
			using (var form = new Form())
			{
				var editor = new ucEditRecord { Dock = DockStyle.Fill, Manager = manager };
				form.Controls.Add(editor);
				form.Show();
				editor.Layer = layer;

				editor.Layer = null;

				// Data goes back to null once the layer is cleared, rather than keeping the wells
				// table.
				Assert.Null(editor.Data);
			}
		}
	}
}
