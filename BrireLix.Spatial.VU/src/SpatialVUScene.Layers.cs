// SpatialVUScene member that the Excel add-in (034: classify by inclusion, the add-in) calls, written from its callers.
namespace BrireLix.Spatial.VU
{
	public partial class SpatialVUScene
	{
		/// <summary>The layers the scene shows (its manager's layer set).</summary>
		public LayerSet Layers => Engine.LayerSet;
	}
}
