namespace BrireLix.Spatial.VU.Aggregation
{
	/// <summary>
	/// an enumeration of all currently allowed aggregators
	/// </summary>
	public enum AggregationEnum
	{
		None,
		Sum,
		Average,
		Maximum,
		Minimum,
		Count,
		Concatenate,
		Distinct,
		// for links
		InFlow,
		OutFlow,
		NetInFlow
	}
}
