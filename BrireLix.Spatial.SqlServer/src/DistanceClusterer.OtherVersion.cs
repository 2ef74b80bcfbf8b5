using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// Groups points so that points joined through a chain of neighbours no farther apart than
	/// maxDist end up in one group.
	/// </summary>
	public class DistanceClusterer<T>
	{
		private sealed class ClusterItem
		{
			public SPoint2D location;
			public T payload;
			public List<ClusterItem> neighbours;
		}

		private List<ClusterItem> _Items = new List<ClusterItem>();

		public void Clear()
		{
			_Items.Clear();
		}
		public void Add(SPoint2D pt, T tag)
		{
			_Items.Add(new ClusterItem { location = pt, payload = tag });
		}

		public List<List<T>> Process(double maxDist, CoordinateTransformation.CoordinateSystemData projectionData)
		{
			// Plan.
			// Triangulate, remove all facets with bigger edges than the 
			// specified size.
			// The lists left are the clumps

			// Divide into clumps...
			TinZ tiny = new TinZ();
			var ret = new List<List<T>>();
			List<double> ad = new List<double>();

			foreach (var i in _Items)
			{
				ad.Add(i.location.X);
				ad.Add(i.location.Y);
				// Each vertex carries its item in Tag so that groups can be mapped back to
				// payloads.
				tiny.Vertices.AddNoCheck(new SPoint3D(i.location.X, i.location.Y, 0.0)).Tag = i;
			}

			Trace.WriteLine(String.Format("Item count: {0}", _Items.Count));
			Trace.WriteLine(String.Format("vertices: {0}", tiny.VertexCount));
			IntPtr tri;
			int[] where;



			// The count passed is the number of coordinates, twice the number of points.
			if ((tri = TinZ.Triangulate2DPoints(ad.Count, ad.ToArray()))
				!= IntPtr.Zero)
			{
				// Triangle structure is created
				int facetTriCount;
				try
				{
					// We need to get the raw triangles out...most don't exist in the 
					// main vertex set so do our best to reuse any that exist...
					where = new int[TinZ.TriangulateFacetCount(tri) * 3];
					facetTriCount = where.Length;
					TinZ.TriangulateFacets(tri, facetTriCount, where);
					for (int idx = 0; idx < facetTriCount; idx += 3)
					{
						tiny.TryAddFacet(where[idx], where[idx + 1], where[idx + 2]);
					}
				}
				finally
				{
					// The native triangulation is always released, even if copying the facets
					// throws.
					TinZ.TriangulateRelease(tri);
					tri = IntPtr.Zero;
				}

				// Remove facets that are longer than the maxDist...
				var longFacets = new List<TinZ.Facet>();
				foreach (var facet in tiny.Facets)
				{
					// Edge lengths are ground distances between projected positions, not plain
					// planar distances in X and Y.
					if (projectionData.DistanceEarth(facet.Vertex1.Position.Project(), facet.Vertex2.Position.Project()) > maxDist
						|| projectionData.DistanceEarth(facet.Vertex2.Position.Project(), facet.Vertex3.Position.Project()) > maxDist
						|| projectionData.DistanceEarth(facet.Vertex3.Position.Project(), facet.Vertex1.Position.Project()) > maxDist)
					{
						longFacets.Add(facet);
					}
				}

				longFacets.ForEach((facet) => tiny.RemoveFacet(facet, false));

				// Stops a point from being reported in two groups if it shows up in more than one
				// component.
				var completed = new HashSet<ClusterItem>();
				foreach (var g in tiny.GetConnectedComponentsVertices())
				{
					var tags = new List<T>();
					foreach (TinZ.Vertex i in g)
					{
						var tag = (ClusterItem)i.Tag;
						if (!completed.Contains(tag))
						{
							completed.Add(tag);
							tags.Add(tag.payload);
						}
					}
					if (tags.Count > 0)
					{
						// Return a list of lists...
						ret.Add(tags);
					}
				}

				// Points left with no short edge appear in no component and are returned as
				// single-item groups, so every added point appears in exactly one group.
				foreach (var i in _Items)
				{
					if (!completed.Contains(i))
					{
						ret.Add(new List<T> { i.payload });
					}
				}
				return ret;
			}
			// Reached only when the native triangulation returns no handle.
			throw new SpatialVUException("Triangulation error: " + TinZ.TriangulateError());
		}
	}
}
