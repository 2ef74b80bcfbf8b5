/// <summary>
/// Lookup of this assembly's hidden strings (called as GetString). The table and its decoder are not in the
/// sources, so nothing is decoded: each id comes back marked as such, as "_" and the id's unsigned value. The
/// names it stands for (ImageResources' resource set and image names) are lost; Blank.resx stands under the
/// marked resource-set name, so ImageResources finds an empty set and gives no images.
/// </summary>
internal static class StringTable
{
	internal static string GetString(int id) => "_" + unchecked((uint)id);
}
