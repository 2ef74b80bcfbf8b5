// The layer's geometries within given bounds, as 026's dynamic aggregation and 046's SurveyXL graphics read them.
using System.Collections.Generic;
using System.Linq;

namespace BrireLix.Spatial.VU
{
	public partial class Layer
	{
		/// <summary>The geometries of the layer's data whose bounds intersect the given bounds.</summary>
		public IEnumerable<Geometry> AllGeometriesInBounds(BoundingBox bounds) => AllGeometries.Where(g => bounds.Intersects(g.Bounds()));
	}
}
