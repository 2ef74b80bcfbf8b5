using System.Linq;
using BrireLix.Spatial.ViewRenderer;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Scene;

/// <summary>
/// The drawing entry that Scene/Functions (pictures, tiles, printing) calls. SceneDrawer.cs, whose Draw does the full job, is left
/// out (its other half exists nowhere): this draws what SpatialVUScene draws, the visible layers with each geometry's theme
/// attributes, through the renderer it is handed.
/// </summary>
internal sealed partial class SceneDrawer
{
	public void Render(int width, int height, SceneSettings settings, IViewRenderer viewRenderer, bool useStartLoad)
	{
		if (viewRenderer == null)
			return;
		viewRenderer.ValidateRenderer();
		settings.RenderProps.ComputeView(width, height, viewRenderer);
		viewRenderer.StartDraw(null);
		foreach (Layer l in settings.Engine.LayerSet.ItemsPlusDescendentsReverse.Where(l => l.ActuallyVisible(settings)).ToList())
		{
			foreach (Geometry geo in l.AllGeometries)
			{
				if (!geo.Visible) continue;
				viewRenderer.RenderAttributes = l.RenderAttributesFor(geo);
				viewRenderer.Draw(geo);
			}
		}
		viewRenderer.EndDraw();
	}
}
