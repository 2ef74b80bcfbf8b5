// Members the publish dialog (026 PublishSpatialForm) calls on the copy of the scene it publishes, written from that caller.
using System.Linq;
using BrireLix.Spatial.SqlServer;

namespace BrireLix.Spatial.VU
{
	public partial class Layer
	{
		/// <summary>True when this layer, or a layer it stands under, is a background layer.</summary>
		public bool IsThisOrAncestorBackgroundLayer
		{
			get
			{
				for (var l = this; l != null; l = l.ParentSet?.AssociatedLayer)
					if (l.IsBackgroundLayer) return true;
				return false;
			}
		}

		/// <summary>Loads the layer's data through its loader (its Error tells of a failure).</summary>
		public void Load() => Loader?.Load();

		/// <summary>
		/// Keeps only what lies within the bounds (plan view): features wholly outside are deleted, features crossing the
		/// edge are cut to the bounds where their type can be intersected.
		/// </summary>
		public void ClipToBounds(BoundingBox bounds)
		{
			var box = Geometry.Parse(string.Format(System.Globalization.CultureInfo.InvariantCulture, "POLYGON(({0} {1},{2} {1},{2} {3},{0} {3},{0} {1}))",
				bounds.Lower.X, bounds.Lower.Y, bounds.Upper.X, bounds.Upper.Y));
			foreach (var g in AllGeometries.ToList())
			{
				var gb = g.Bounds();
				if (gb.Lower.X > bounds.Upper.X || gb.Upper.X < bounds.Lower.X || gb.Lower.Y > bounds.Upper.Y || gb.Upper.Y < bounds.Lower.Y)
					DeleteGeometry(g);
				else if (gb.Lower.X < bounds.Lower.X || gb.Upper.X > bounds.Upper.X || gb.Lower.Y < bounds.Lower.Y || gb.Upper.Y > bounds.Upper.Y)
				{
					var cut = g.Intersection(box);
					if (cut != null && !ReferenceEquals(cut, Geometry.Null) && cut.GetType() != typeof(Geometry)) ReplaceGeometry(g, cut);
				}
			}
		}
	}

	public partial class LayerSet
	{
		/// <summary>The publisher's web site shown with a published scene.</summary>
		public string PublisherWebsite { get; set; } = string.Empty;

		/// <summary>Whether a machine lock is well formed (empty: no lock), as a protected file checks it.</summary>
		public static bool VerifyMachineName(string name) => SVUFile.ProtectionData.VerifyMachineName(name);
	}

	public partial class ScriptItem
	{
		/// <summary>Whether the script goes with a published scene.</summary>
		public bool Publish { get; set; } = true;
	}
}
