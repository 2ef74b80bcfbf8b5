using BrireLix.Spatial.Controls;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.SpatialControls
{
	/// <summary>026's layer property pages (ucLayerProperties) keep the loader of a layer whose loader is one of the built-in list.</summary>
	[Collection("WinForms")]
	public class LayerPropertiesLoaderTests
	{
		[Fact]
		public void GrdLayerKeepsItsLoaderWhenItsPropertiesAreSaved()
		{
			var manager = new SceneManager();
			Layer layer = LayerPropertiesTests.NewLayer(manager, "grid");
			var loader = new GRDFileLayerLoader { Layer = layer };
			layer.Loader = loader;
			using (var pages = new ucLayerProperties())
			{
				pages.Layer = layer;
				Assert.True(pages.SaveChanges());
				Assert.Same(loader, layer.Loader);
			}
		}
	}
}
