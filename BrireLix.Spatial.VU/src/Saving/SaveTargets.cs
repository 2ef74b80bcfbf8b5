// The save-target registry the save-as flow (026 Saving) offers: each target is one file format with
// its dialog filter, the fields it needs and the handler that writes it. The host registers targets.
using System.Collections.Generic;
using System.Linq;

namespace BrireLix.Spatial.VU.Saving
{
	/// <summary>Writes the layer to the file through the target (bounds: only what lies inside, when given).</summary>
	public delegate void SaveHandler(string fileName, SaveTarget target, Layer layer, BoundingBox? bounds, string projectionWKT);

	/// <summary>One file format a layer can be saved as.</summary>
	public class SaveTarget
	{
		public SaveTarget(string description, string filter, SaveHandler handler)
		{
			Description = description;
			Filter = filter;
			Handler = handler;
		}

		public string Description { get; set; }
		/// <summary>The file pattern, e.g. "*.svu".</summary>
		public string Filter { get; set; }
		public SaveHandler Handler { get; set; }
		/// <summary>The fields the format writes, edited before each save.</summary>
		public FieldList MandatoryFields { get; set; } = new FieldList();

		/// <summary>The target as a file dialog filter entry: "Description (pattern)|pattern".</summary>
		public string FilterString() => Description + " (" + Filter + ")|" + Filter;
	}

	/// <summary>The registered targets, in the order the save dialog lists them.</summary>
	public static class SaveTargets
	{
		public static List<SaveTarget> Targets { get; } = new List<SaveTarget>();

		/// <summary>The 1-based filter index of the target with this pattern or dialog filter entry; 0 when none.</summary>
		public static int FilterIndex(string filter) =>
			Targets.FindIndex(t => string.Equals(t.Filter, filter, System.StringComparison.OrdinalIgnoreCase) || t.FilterString() == filter) + 1;

		/// <summary>All targets as one file dialog filter.</summary>
		public static string FilterString() => string.Join("|", Targets.Select(t => t.FilterString()));
	}
}
