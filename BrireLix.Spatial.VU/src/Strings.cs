namespace BrireLix.Spatial.VU
{
	/// <summary>
	/// The user-interface texts of the viewer. Their resource file is not in the sources, so each
	/// text is its resource name; Localize returns the key it is given.
	/// </summary>
	internal static class Strings
	{
		internal static string ErrorPastingGeometries_aspx => nameof(ErrorPastingGeometries_aspx);
		internal static string ErrorPastingLocationBookmarks_aspx => nameof(ErrorPastingLocationBookmarks_aspx);
		internal static string NewObjectLayerRequired_aspx => nameof(NewObjectLayerRequired_aspx);
		internal static string NewPolyCreated_aspx => nameof(NewPolyCreated_aspx);
		internal static string NoDataInClipboard_aspx => nameof(NoDataInClipboard_aspx);
		internal static string NoGeometriesFound_aspx => nameof(NoGeometriesFound_aspx);
		internal static string NoGeometriesInClipboard_aspx => nameof(NoGeometriesInClipboard_aspx);
		internal static string NoLocationsInClipboard_aspx => nameof(NoLocationsInClipboard_aspx);
		internal static string PasteGeometriesText2_aspx => nameof(PasteGeometriesText2_aspx);
		internal static string PasteGeometriesText_aspx => nameof(PasteGeometriesText_aspx);
		internal static string PastedText_aspx => nameof(PastedText_aspx);
		internal static string PickViewCenterText_aspx => nameof(PickViewCenterText_aspx);
		internal static string ProblemSelectingWithPoly_aspx => nameof(ProblemSelectingWithPoly_aspx);
		internal static string SelectGeometriesWithBoxText_aspx => nameof(SelectGeometriesWithBoxText_aspx);
		internal static string SelectPolyAndSurroundingPointsText_aspx => nameof(SelectPolyAndSurroundingPointsText_aspx);
		internal static string VU_ChartDisplay => nameof(VU_ChartDisplay);
		internal static string VU_ChartDisplayBackground => nameof(VU_ChartDisplayBackground);
		internal static string VU_ChartDisplayBarSpacer => nameof(VU_ChartDisplayBarSpacer);
		internal static string VU_ChartDisplayBorder => nameof(VU_ChartDisplayBorder);
		internal static string VU_Item => nameof(VU_Item);
		internal static string VU_Items => nameof(VU_Items);

		/// <summary>The text for a resource key (the key itself, see above).</summary>
		internal static string Localize(this string key) => key;

		/// <summary>The text for a resource key with one value filled in.</summary>
		internal static string Localize1(this string key, object arg) => key + ": " + arg;
	}
}
