/*
 * Tests drive the layer set panel, the pivot designer, the point and text placement panels and the
 * table loader panel through their private fields and handlers. Field reads a private field and
 * CallPrivate invokes a private instance method, both by name through reflection. Each test builds
 * its own control and, where the control needs one, a fresh SceneManager.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using DevExpress.XtraPivotGrid;
using Xunit;

namespace BrireLix.Tests.SpatialControls
{
	/// <summary>
	/// 026's layer panel, pivot designer, point and text placement panels and table loader panel, driven as a user drives them,
	/// on a SceneManager made here (no SpatialVUScene, which stays behind its licence check).
	/// </summary>
	[Collection("WinForms")]
	public class LayerSetAndPlacementTests
	{
		private static T Field<T>(object owner, string name)
			=> (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

		private static void CallPrivate(object owner, string name, params object[] args)
			=> owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, args);

		[Fact]
		public void PastedCsvKeepsAccentedNames()
		{
			var manager = new SceneManager();
			var table = new DataTable("roads");
			table.Columns.Add("Shape", typeof(Geometry));
			table.Rows.Add(Geometry.Parse("POINT(0 0)"));
			new Layer(manager, "roads", manager.LayerSet, true) { Data = table, Description = "roads" };
			using (var form = new Form())
			{
				var panel = new ucLayerSet { Dock = DockStyle.Fill };
				form.Controls.Add(panel);
				panel.Manager = manager;
				form.Show();
				Application.DoEvents();
				// The header row gives the column name; accented characters must survive both the
				// clipboard text and the CSV parse.
				Clipboard.SetText("name,x,y\r\nCafé Ñandú,1,2\r\n");
				CallPrivate(panel, "toolStripPasteLayer_Click", panel, EventArgs.Empty);
				// Single fails unless exactly one layer has the description the paste gives.
				Layer pasted = manager.LayerSet.Single(l => l.Description == "Pasted layer");
				Assert.Equal("Café Ñandú", ((DataTable)pasted.Data).Rows[0]["name"]);
			}
		}

		[Fact]
		public void PivotLayoutReadBackPutsEachFieldInItsArea()
		{
			using (var designer = new ucPivotGridDesigner())
			{
				var data = new DataTable("production");
				data.Columns.Add("Pit");
				data.Columns.Add("Month");
				data.Columns.Add("Tonnes", typeof(double));
				Field<PivotGridControl>(designer, "ultPivotGridControl1").DataSource = data;
				// Areas are written as Area=field pairs separated by semicolons; FilterArea has no
				// field, and the getter must rebuild the string unchanged.
				designer.CommandText = "RowArea=Pit;ColumnArea=Month;FilterArea=DataArea=Tonnes;";
				Assert.Equal("RowArea=Pit;ColumnArea=Month;FilterArea=DataArea=Tonnes;", designer.CommandText);
			}
		}

		[Fact]
		public void CheckingTheOtherPickBoxSwitchesThePickMode()
		{
			using (var panel = new ucPlacePoint())
			{
				var pickBase = Field<CheckBox>(panel, "chkPickBase");
				var pickCoordinates = Field<CheckBox>(panel, "chkPickCoordinates");
				pickBase.Checked = true;
				// The two boxes exclude each other: checking coordinates clears base.
				pickCoordinates.Checked = true;
				Assert.True(pickCoordinates.Checked);
				Assert.False(pickBase.Checked);
			}
		}

		[Fact]
		public void ClickWhilePickingMovesTheEditedGeometryToThePickedPoint()
		{
			using (var panel = new ucPlacePoint { Manager = new SceneManager() })
			{
				Geometry well = Geometry.Parse("POINT(5 5)");
				panel.SetEditedGeometry(well, -1);
				Field<CheckBox>(panel, "chkPickCoordinates").Checked = true;
				// With no scene the manager's mouse location is the origin.
				CallPrivate(panel, "_Scene_MouseClick", panel, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
				// X moves from 5 to 0.
				Assert.Equal(0.0, well.Bounds().Center().X, 6);
			}
		}

		[Fact]
		public void LeavingTheCoordinateBoxUneditedKeepsTheEditedGeometryInPlace()
		{
			using (var panel = new ucPlacePoint { Manager = new SceneManager() })
			{
				Geometry well = Geometry.Parse("POINT(1.234 5.678)");
				panel.SetEditedGeometry(well, -1);
				// Validating the box with no edit must leave the point unrounded and unmoved,
				// checked to 6 decimals.
				CallPrivate(panel, "txtCoordinates_Validating", panel, new System.ComponentModel.CancelEventArgs());
				Assert.Equal(1.234, well.Bounds().Center().X, 6);
				Assert.Equal(5.678, well.Bounds().Center().Y, 6);
			}
		}

		[Fact]
		public void LabelWithoutAListedFontLoadsIntoTheTextPanel()
		{
			using (var panel = new ucPlaceText())
			{
				panel.Element = new GraphicText("Pit A", new SPoint2D(0, 0), 10) { FontName = FontFamily.Families.First().Name };
				// The second label has an empty font name; its text must still reach the text box
				// after a label with a listed font.
				panel.Element = new GraphicText("Pit B", new SPoint2D(0, 0), 10) { FontName = "" };
				Assert.Equal("Pit B", Field<TextBox>(panel, "edText").Text);
			}
		}

		[Fact]
		public void TablePanelWithoutALoaderOpensEmptyLists()
		{
			// A null loader; both drop-downs must open with no items instead of failing.
			using (var panel = new TableLayerLoaderPanel(null))
			{
				CallPrivate(panel, "cbTableService_DropDown", panel, EventArgs.Empty);
				CallPrivate(panel, "cbTablename_DropDown", panel, EventArgs.Empty);
				Assert.Empty(Field<ComboBox>(panel, "cbTableService").Items);
				Assert.Empty(Field<ComboBox>(panel, "cbTablename").Items);
			}
		}
	}
}
