using System.Linq;

namespace BrireLix.Spatial.VU
{
	public partial class SpatialVUScene
	{
		/// <summary>Hooks the geometries of the visible, selectable layers within tolerance pixels of a screen point (026 InspectCommand: a dragged box's centre and size).</summary>
		public bool Hook(HookList list, int x, int y, int tolerance)
		{
			UpdateTransform();
			return HookLayers(Engine.LayerSet.ItemsPlusDescendents.Where(l => l.ActuallyVisible(sceneSettings)), RenderProps, x, y, tolerance, list);
		}
	}
}
