/*
 * Checks that script text saved through the JavaScript layer panel becomes the layer's query.
 * JSLayerLoader.Load then puts the DataTable the script returns into layer.Data. A script whose
 * result is not a DataTable leaves an error on the loader instead.
 */
using System.Data;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.SpatialControls
{
	/// <summary>026's JavaScript layer panel over 031's JSLayerLoader, on a layer made here (the scene stays behind its licence check).</summary>
	[Collection("WinForms")]
	public class ScriptLoaderTests
	{
		[Fact]
		public void ScriptWrittenInThePanelLoadsTheTableItReturnsIntoTheLayer()
		{
			var manager = new SceneManager();
			var layer = new Layer(manager, "wells", manager.LayerSet, true) { Description = "wells" };
			var loader = new JSLayerLoader { Layer = layer };
			using (var panel = Assert.IsType<JSLayerLoaderUICtl>(LayerLoaderUIMaps.GetUI(loader)))
			{
				// The last expression, t, is the script's result, built with the .NET DataTable
				// type inside the script.
				panel.CommandText = "var t = new System.Data.DataTable('wells'); t.Columns.Add('Name'); t.Rows.Add('W1'); t.Rows.Add('W2'); t";
				Assert.True(panel.Save());
			}
			loader.Load();
			Assert.Null(loader.Error);
			var table = Assert.IsType<DataTable>(layer.Data);
			Assert.Equal("W2", table.Rows[1]["Name"]);

			// Setting CommandText on the layer, without the panel, is enough for the next Load to
			// run "42", whose number result is refused.
			layer.CommandText = "42";
			loader.Load();
			Assert.Contains("did not produce a 'DataTable'", loader.Error.Message);
		}
	}
}
