using System.Collections.Generic;
using System.Linq;

namespace BrireLix.Spatial.VU
{
	public partial class SpatialVUScene
	{
		/// <summary>Screen points of a list of 2D world points (as the 3D list overload does).</summary>
		public System.Drawing.Point[] WorldCoordsToScreen(IEnumerable<SPoint2D> pts) { UpdateTransform(); return pts.Select(p => RenderProps.WorldCoordsToScreen(p)).ToArray(); }

		/// <summary>Hooks the visible geometries of one layer (when selectable) at the mouse position, as Hook(list) does for all layers.</summary>
		public bool Hook(Layer layer, HookList list)
		{
			UpdateTransform();
			return HookLayers(new[] { layer }, RenderProps, mousePos.X, mousePos.Y, sceneSettings.HookResolution, list);
		}
	}
}
