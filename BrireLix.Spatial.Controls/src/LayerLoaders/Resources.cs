// The tile-server names LayerCommandTextEditor lists, which stand in no resource file of the part:
// each text is its resource name (as Gstr and the part's other resource stand-ins do).
namespace BrireLix.Spatial.Controls.LayerLoaders
{
	internal static class Resources
	{
		internal static string AmsterdamOpenTopoMap => nameof(AmsterdamOpenTopoMap);
		internal static string MTBMap => nameof(MTBMap);
		internal static string OpenStreetMap => nameof(OpenStreetMap);
		internal static string OpenSeaMap => nameof(OpenSeaMap);
		internal static string OpenAerialMap => nameof(OpenAerialMap);
	}
}
