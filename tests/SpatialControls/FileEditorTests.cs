using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.SpatialControls
{
	/// <summary>026's file layer panel FileLayerEditor2 ("table , method[ , extra]"), on a layer made here (the scene stays behind its licence check).</summary>
	[Collection("WinForms")]
	public class FileEditorTests
	{
		[Fact]
		public void PanelSplitsTheCommandIntoTableMethodAndExtraAndSavesTheMethodsDimension()
		{
			var manager = new SceneManager();
			var layer = new Layer(manager, "roads", manager.LayerSet, true) { Description = "roads", ConnectionString = "/data/roads", CommandText = "roads" };
			using (var panel = new FileLayerEditor2(new SqliteLayerLoader { Layer = layer }))
			{
				// Typed as the panel saves it ("table , method , extra"): it reads its own text back.
				panel.CommandText = "roads , SQLiteUI_Form_ConversionMethod_Items2 , where=1, limit=2";
				Assert.True(panel.Save());
				Assert.Equal("roads , SQLiteUI_Form_ConversionMethod_Items2 , where=1,limit=2", layer.CommandText);
				Assert.Equal((int)ShapeDimension.Point, layer.Dimension);
				Assert.Equal("/data/roads", layer.ConnectionString);

				// No method given: the first one, lines from the second.
				panel.CommandText = "rivers";
				Assert.True(panel.Save());
				Assert.Equal("rivers , SQLiteUI_Form_ConversionMethod_Items", layer.CommandText);
				Assert.Equal((int)ShapeDimension.Point, layer.Dimension);
				panel.CommandText = "rivers,SQLiteUI_Form_ConversionMethod_Items1";
				Assert.True(panel.Save());
				Assert.Equal((int)ShapeDimension.Line, layer.Dimension);
			}
		}

		[Fact]
		public void PanelKeepsTheLayersMethodWhenSavedUnchanged()
		{
			var manager = new SceneManager();
			var layer = new Layer(manager, "roads", manager.LayerSet, true) { Description = "roads", ConnectionString = "/data/roads", CommandText = "roads , SQLiteUI_Form_ConversionMethod_Items" };
			using (var panel = new FileLayerEditor2(new SqliteLayerLoader { Layer = layer }))
			{
				Assert.True(panel.Save());
				Assert.Equal("roads , SQLiteUI_Form_ConversionMethod_Items", layer.CommandText);
				Assert.Equal((int)ShapeDimension.Point, layer.Dimension);
			}
		}
	}
}
