namespace BrireLix.Spatial
{
	/// <summary>A record that carries a geometry; layer data may be a list of them.</summary>
	public class FeatureBase
	{
		public Geometry Geometry { get; set; }
	}

	/// <summary>A geometry with its attributes.</summary>
	public class Feature : FeatureBase
	{
		public System.Collections.Generic.Dictionary<string, object> Attributes { get; } = new System.Collections.Generic.Dictionary<string, object>();
	}
}
