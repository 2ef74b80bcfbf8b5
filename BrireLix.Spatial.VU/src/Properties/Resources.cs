namespace BrireLix.Spatial.VU.Properties
{
	/// <summary>
	/// Message texts of the aggregation. Their resource file is not in the sources, so each text is
	/// its resource name.
	/// </summary>
	internal static class Resources
	{
		internal static string GridDataParameters_Unexpected_Node_Name => nameof(GridDataParameters_Unexpected_Node_Name);
		internal static string LayerAggregator_CanNotFindColumn => nameof(LayerAggregator_CanNotFindColumn);
		internal static string LayerAggregator_CanNotFindSourceColumn => nameof(LayerAggregator_CanNotFindSourceColumn);
		internal static string LayerAggregator_Comma => nameof(LayerAggregator_Comma);
		internal static string LayerAggregator_InTable => nameof(LayerAggregator_InTable);
	}
}
