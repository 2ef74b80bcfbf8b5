using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.Controls.AffineTransformEditors;
using BrireLix.Spatial.Controls.Commands;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.SpatialControls
{
	/// <summary>026's commands and panels as the viewer starts them, on a SceneManager and layers made here.</summary>
	[Collection("WinForms")]
	public class CommandsAndPanelsTests
	{
		private static Layer PolygonLayer(SceneManager manager, string key, string wkt)
		{
			var table = new DataTable(key);
			table.Columns.Add("Shape", typeof(Geometry));
			table.Rows.Add(Geometry.Parse(wkt));
			table.AcceptChanges();
			return new Layer(manager, key, manager.LayerSet, true) { Data = table, Description = key, AllowGraphicEditing = true };
		}

		/// <summary>Polygons highlighted in two layers: each becomes a line in its own layer, and undo brings both polygons back.</summary>
		[Fact]
		public void PolygonsOfTwoLayersBecomeLinesAndUndoRestoresThem()
		{
			var manager = new SceneManager();
			Layer[] layers = { PolygonLayer(manager, "pits", "POLYGON((0 0,10 0,10 10,0 0))"), PolygonLayer(manager, "dumps", "POLYGON((20 0,30 0,30 10,20 0))") };
			foreach (Layer layer in layers) layer.AllGeometries.Single().Highlighted = true;

			new ConvertPolygonToLineStringCommand { Manager = manager };
			foreach (Layer layer in layers)
				Assert.Equal(GeometryTypeCode.LINESTRING, layer.AllGeometries.Single().BaseObject().GeometryCode);

			manager.UndoStack.Undo();
			foreach (Layer layer in layers)
				Assert.Equal(GeometryTypeCode.POLYGON, ((Geometry)((DataTable)layer.Data).Rows[0]["Shape"]).GeometryCode);
		}

		/// <summary>The SQLite save panel of a loader that saves to a named connection: a path typed in its box is what is saved.</summary>
		[Fact]
		public void APathTypedOverANamedSaveConnectionIsSaved()
		{
			var manager = new SceneManager();
			manager.LayerSet.ConnectionStrings["mines"] = "Data Source=/data/mines.db";
			var loader = new SqliteLayerLoader { Layer = new Layer(manager, "pits", manager.LayerSet, true), UISaveConnectionString = "mines" };
			using (var panel = (SqliteLayerLoaderSaveUI)LayerLoaderUIMaps.GetSaveUI(loader))
			{
				var box = (TextBox)typeof(SqliteLayerLoaderSaveUI).GetField("tbxConnectionString", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(panel);
				box.Text = "/data/stopes.db";
				Assert.True(panel.Save());
			}
			Assert.EndsWith("/data/stopes.db", loader.UISaveConnectionString);
		}

		/// <summary>The general shift editor (the transform group's last editor): the box beside "Offset Z" edits the Z offset.</summary>
		[Fact]
		public void TheBoxBesideOffsetZEditsTheZOffset()
		{
			var xform = new AffineTransform(new SPoint3D(1, 0, 0), new SPoint3D(0, 1, 0), new SPoint3D(0, 0, 1));
			using (var editor = new ucEditGeneralShift { Xform = xform })
			{
				Label caption = editor.Controls.OfType<Label>().Single(l => l.Text == "Offset Z");
				NumericUpDown box = editor.Controls.OfType<NumericUpDown>().Where(n => n.Left > caption.Left).OrderBy(n => Math.Abs(n.Top - caption.Top)).First();
				box.Value = 7;
			}
			Assert.Equal(new[] { 0.0, 0.0, 7.0 }, new[] { xform.Offset[0], xform.Offset[1], xform.Offset[2] });
		}
	}
}
