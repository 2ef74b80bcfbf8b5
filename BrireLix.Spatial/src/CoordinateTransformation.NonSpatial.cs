namespace BrireLix.Spatial
{
	// The viewer control (044 dxSpatialScene) shows a scene whose coordinate system bears this name as unprojected, as it does one
	// with no coordinate system at all. The name is not in the sources; no coordinate system of this suite is named so.
	public partial class CoordinateTransformation
	{
		public const string NonSpatialStr = "Non Spatial";
	}
}
