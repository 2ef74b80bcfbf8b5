// SpatialVUScene members the viewer control (044 dxSpatialScene: opening a spatial file, restoring a layout, the Z exaggeration edit,
// the current-layer refresh) and its View facade call.
using System.IO;

namespace BrireLix.Spatial.VU
{
	public partial class SpatialVUScene
	{
		/// <summary>Reads the scene (layers, settings, story board) back from a stream that SaveToStream wrote.</summary>
		public void LoadFromStream(Stream stream) => sceneSettings.LoadFromStream(stream);

		/// <summary>The current layer of this view's scene manager.</summary>
		public Layer CurrentLayer { get => Engine.CurrentLayer; set => Engine.CurrentLayer = value; }

		/// <summary>Factor the heights are drawn with (1 = true scale).</summary>
		public double ZExaggeration { get => RenderProps.ZExaggeration; set { RenderProps.ZExaggeration = value; Invalidate(); } }
	}
}
