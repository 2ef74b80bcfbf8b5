/*
 * Holds two triangulated surfaces, tagged left and right, as vertices, directed edges and facets
 * in a unit-cube coordinate space, and answers questions about how they meet. Vertices added by
 * point merge with any existing vertex within TOLERANCE3D. Each edge carries one left and one
 * right owner and links to its reversed twin, and uniform cell grids index facets by bounding box
 * and vertices by position. ComputeCutPoints finds where left and right facets cross, PreparePaths
 * chains those cuts, and MakeConformable retriangulates cut facets so the cuts become edges.
 * Labelled components then feed the boolean, split and cut-and-fill outputs, while ray-cast
 * crossing counts drive inside tests and relation matrices.
 */
using System;
using System.Collections.Generic;
using System.Text;
namespace BrireLix.Spatial.SqlServer
{
	public sealed partial class FacetIndexer
	{
		/// <summary>
		/// Each facet is listed in every cell its bounding box touches, so one facet can sit in
		/// many lists; a null cell means no facet was ever added there.
		/// </summary>
		private List<Facet>[,,] facetGrid;
		/// <summary>
		/// Each vertex sits in the single cell holding its position; this grid always has the same
		/// dimensions as facetGrid, which CellOf relies on.
		/// </summary>
		private List<Vertex>[,,] vertexGrid;
		/// <summary>
		/// Incremented by CreateVertex and lowered by RemoveVertex; AddSurface treats zero as an
		/// empty indexer and takes its one-to-one import path.
		/// </summary>
		private int liveVertexCount;
		private List<Facet> facetStore = new List<Facet>();
		private List<Edge> edgeStore = new List<Edge>();
		private double tolerance3D = Parameters.TheParameters.TOLERANCE3D;
		/// <summary>
		/// World-space box that Map and UnMap convert against; SetupGrid gives every axis a
		/// positive extent before storing it.
		/// </summary>
		private BoundingBox gridBounds;
		/// <summary>
		/// Run counters for FacetsInBox and CountTraversals. Each pass takes a new number and
		/// stamps it on the facets it has seen (Sentinal or LocalSentinalValue), so duplicates
		/// across cells are skipped without clearing any flags; separate counters and fields keep a
		/// traversal count from disturbing an enumeration's marks.
		/// </summary>
		private long serialBase;
		private long traversalSerial;
		/// <summary>
		/// Set by the most recent CountTraversals when the query point lies within tolerance of a
		/// crossed facet's plane; IsPointInside reads it straight after its own count.
		/// </summary>
		private bool hasBoundaryHit;
		/// <summary>
		/// Highest contact found by the last ComputeCutPoints: -1 none, 0 point, 1 line, 2 area.
		/// </summary>
		private int boundaryDimension = -1;
		/// <summary>
		/// Rebuilt from scratch by each PreparePaths; Get2DIntersection reads it.
		/// </summary>
		private List<Path> intersectionPaths;
		#region Constructors
		public FacetIndexer(BoundingBox bounds, int nx, int ny, int nz)
		{
			bounds = SetupGrid(bounds, nx, ny, nz);
		}

		/// <summary>
		/// Cubic grid sized from an expected vertex count via GridSizeFor; for example 5000
		/// vertices gives 64 cells per axis, 262144 cells in all.
		/// </summary>
		public FacetIndexer(BoundingBox bounds, int vCnt)
		{
			int n = GridSizeFor(vCnt);
			SetupGrid(bounds, n, n, n);
		}
		#endregion
		/// <summary>
		/// Keeps the grid shape and gridBounds; fresh arrays drop every cell list, so all vertices
		/// go with them and VertexCount returns to zero.
		/// </summary>
		public void Clear()
		{
			facetStore.Clear();
			edgeStore.Clear();
			liveVertexCount = 0;
			facetGrid = new List<Facet>[facetGrid.GetLength(0),
						facetGrid.GetLength(1), facetGrid.GetLength(2)];
			vertexGrid = new List<Vertex>[vertexGrid.GetLength(0),
						vertexGrid.GetLength(1), vertexGrid.GetLength(2)];
		}
		#region Internal Add/Remove
		private void AddToGrid(Facet f)
		{
			int i, j, k;
			List<Facet> cell;
			int bi, bj, bk, ui, uj, uk;
			// Cells run from the one holding the box's lower corner to the one holding its upper
			// corner, inclusive. With 16 cells per axis, a box spanning x from 0.1 to 0.3 covers x
			// cells floor(1.6)=1 through floor(4.8)=4.
			CellRangeOf(f.Bounds(), out bi, out bj, out bk, out ui, out uj, out uk);
			for (i = bi; i <= ui; i++)
			{
				for (j = bj; j <= uj; j++)
				{
					for (k = bk; k <= uk; k++)
					{
						cell = facetGrid[i, j, k];
						if (cell == null)
						{
							cell = new List<Facet>();
							facetGrid[i, j, k] = cell;
						}
						cell.Add(f);
					}
				}
			}
		}

		/// <summary>
		/// Must run while the facet's vertices still have the positions they had when it was added,
		/// since the cell range is recomputed from Bounds and other cells would be missed.
		/// </summary>
		private void RemoveFromGrid(Facet f)
		{
			int i, j, k;
			List<Facet> cell;
			int bi, bj, bk, ui, uj, uk;
			CellRangeOf(f.Bounds(), out bi, out bj, out bk, out ui, out uj, out uk);
			for (i = bi; i <= ui; i++)
			{
				for (j = bj; j <= uj; j++)
				{
					for (k = bk; k <= uk; k++)
					{
						cell = facetGrid[i, j, k];
						if (cell != null)
						{
							cell.Remove(f);
						}
					}
				}
			}
		}
		#endregion
		#region Tin bits & pieces
		public void AddSurface(TinZ sf, bool isLeft)
		{
			int i;
			// On an empty indexer every source vertex becomes its own Vertex with no tolerance
			// merging, and the source vertex Tag is overwritten with its index so each facet can
			// find its new vertices in vList.
			if (liveVertexCount == 0)
			{
				List<Vertex> vList = new List<Vertex>();
				for (i = 0; i < sf.VertexCount; i++)
				{
					TinZ.Vertex v = sf.Vertices[i];
					v.Tag = i;
					vList.Add(CreateVertex(Map(v.Position)));
				}
				foreach (TinZ.Facet f in sf.Facets)
				{
					AddFacet(vList[(int)f.Vertex1.Tag],
						vList[(int)f.Vertex2.Tag],
						vList[(int)f.Vertex3.Tag],
						isLeft);
				}
			}
			else
			{
				// Once vertices exist, each facet corner goes through AddFacet(SPoint3D), which
				// reuses any vertex within TOLERANCE3D. On either path, a facet whose edge already
				// holds a facet on this side makes AddFacet return null and is dropped without
				// notice.
				foreach (TinZ.Facet f in sf.Facets)
				{
					AddFacet(Map(f.Vertex1.Position),
						Map(f.Vertex2.Position),
						Map(f.Vertex3.Position),
						isLeft);
				}
			}
		}

		public Facet FacetContaining(Edge edge)
		{
			// Linear scan over every facet, matching by edge reference; returns the first hit or
			// null.
			foreach (Facet f in facetStore)
			{
				if (f.Contains(edge)) return f;
			}
			return null;
		}
		#endregion
		#region Closeness
		/// <summary>
		/// A side is closed when every edge of its facets has a twin edge owning a facet of the
		/// same side. A side with no facets counts as closed; a lone facet does not, since its
		/// edges have no twins with facets.
		/// </summary>
		public bool IsClosed(bool isLeft)
		{
			if (isLeft)
			{
				foreach (Facet f in facetStore)
				{
					if (f.IsLeft)
					{
						foreach (Edge e in f.Edges)
						{
							if (e.Other == null || e.Other.LeftFacet == null)
							{
								return false;
							}
						}
					}
				}
			}
			else
			{
				foreach (Facet f in facetStore)
				{
					if (!f.IsLeft)
					{
						foreach (Edge e in f.Edges)
						{
							if (e.Other == null || e.Other.RightFacet == null)
							{
								return false;
							}
						}
					}
				}
			}
			return true;
		}
		#endregion
		#region Add/Remove facets based on SPoints
		public Facet AddFacet(SPoint3D pt1, SPoint3D pt2, SPoint3D pt3, bool isLeft)
		{
			// Points must already be in mapped space; each corner is merged with an existing
			// vertex within tolerance or created.
			Vertex v1 = GetOrAddVertex(pt1);
			Vertex v2 = GetOrAddVertex(pt2);
			Vertex v3 = GetOrAddVertex(pt3);
			return AddFacet(v1, v2, v3, isLeft);
		}
		private Facet FindExistingFacet(Vertex v1, Vertex v2, Vertex v3, bool isLeft)
		{
			// Looks up the v1-v2 edge in either direction, then checks that edge's facet and its
			// twin's facet on the requested side for v3.
			Edge e = FindEdge(v1, v2, isLeft);
			if (e == null) return null;
			if (isLeft)
			{
				if (e.LeftFacet.ContainsVertex(v3)) return e.LeftFacet;
				if (e.Other != null && e.Other.LeftFacet.ContainsVertex(v3)) return e.Other.LeftFacet;
			}
			else
			{
				if (e.RightFacet.ContainsVertex(v3)) return e.RightFacet;
				if (e.Other != null && e.Other.RightFacet.ContainsVertex(v3)) return e.Other.RightFacet;
			}
			return null;
		}

		private Edge FindEdge(Vertex v1, Vertex v2, bool isLeft)
		{
			// Tries v1's list for v1->v2, then v2's list for v2->v1, so the returned edge may run
			// either way; a null vertex gives null.
			if (v1 == null || v2 == null) return null;
			Edge found = null;
			if (isLeft)
			{
				foreach (Edge e in v1.LeftEdges)
				{
					if (e.Vertex2 == v2)
					{
						found = e;
						break;
					}
				}
				if (found == null)
				{
					foreach (Edge e in v2.LeftEdges)
					{
						if (e.Vertex2 == v1)
						{
							found = e;
							break;
						}
					}
				}
			}
			else
			{
				foreach (Edge e in v1.RightEdges)
				{
					if (e.Vertex2 == v2)
					{
						found = e;
						break;
					}
				}
				if (found == null)
				{
					foreach (Edge e in v2.RightEdges)
					{
						if (e.Vertex2 == v1)
						{
							found = e;
							break;
						}
					}
				}
			}
			return found;
		}

		/// <summary>
		/// Add a facet to the current set
		/// </summary>
		/// <param name="v1">First vertex</param>
		/// <param name="v2">Second vertex</param>
		/// <param name="v3">Third vertex</param>
		/// <param name="isLeft">is left or right facet</param>
		public Facet AddFacet(Vertex v1, Vertex v2, Vertex v3, bool isLeft)
		{
			// Distinctness is by reference, so two separate Vertex objects at the same spot pass
			// this check.
			if (v1 == v2 || v2 == v3 || v3 == v1) throw new SpatialVUException("Attempt to add facet with vertices non distinct");
			// Edges run v1->v2, v2->v3, v3->v1; Facet reads its corners from each edge's Vertex1,
			// and Facet.Validate checks this head-to-tail chain.
			Edge e1 = GetOrCreateEdge(v1, v2, isLeft);
			Edge e2 = GetOrCreateEdge(v2, v3, isLeft);
			Edge e3 = GetOrCreateEdge(v3, v1, isLeft);
			// Refuses the facet when any edge already has an owner on this side, so each directed
			// edge holds at most one facet per side. Edges that GetOrCreateEdge just created for
			// this call stay registered even then.
			if (isLeft)
			{
				if (e1.LeftFacet != null) return null;
				if (e2.LeftFacet != null) return null;
				if (e3.LeftFacet != null) return null;
			}
			else
			{
				if (e1.RightFacet != null) return null;
				if (e2.RightFacet != null) return null;
				if (e3.RightFacet != null) return null;
			}
			// The constructor writes this facet into each edge's owner slot for its side.
			Facet f = new Facet(e1, e2, e3, isLeft);
			// The normal is the unit cross product of (v2-v1) and (v3-v1), so it follows the
			// vertex winding.
			f.CalcNormal();
			facetStore.Add(f);
			AddToGrid(f);
			return f;
		}

		private void CheckEdgeUnlinked(Edge e)
		{
			// Throws only when both owner slots are still set.
			bool lEmpty = e.LeftFacet == null;
			bool rEmpty = e.RightFacet == null;
			if (!lEmpty && !rEmpty) throw new SpatialVUException("Unable to remove edge: still linked to facets");
		}

		public void RemoveFacet(Facet fac)
		{
			// Edges and vertices stay in edgeStore and in the vertex lists; only the facet and its
			// owner links go. The removed facet's vertices can still be read afterwards, which
			// SplitFacet and Retriangulate rely on.
			if (fac.IsLeft)
			{
				fac.Edge1.SetLeftFacet(null);
				fac.Edge2.SetLeftFacet(null);
				fac.Edge3.SetLeftFacet(null);
			}
			else
			{
				fac.Edge1.SetRightFacet(null);
				fac.Edge2.SetRightFacet(null);
				fac.Edge3.SetRightFacet(null);
			}
			CheckEdgeUnlinked(fac.Edge1);
			CheckEdgeUnlinked(fac.Edge2);
			CheckEdgeUnlinked(fac.Edge3);
			// Validate uses this flag to catch a removed facet still in the store.
			fac.Deleted = true;
			RemoveFromGrid(fac);
			facetStore.Remove(fac);
		}
		#endregion
		#region Edge Add/Remove
		private Edge GetOrCreateEdge(Vertex v1, Vertex v2, bool isLeft)
		{
			// Returns the edge that a facet of side isLeft should use for v1->v2. It tries, in
			// order: an existing same-side v1->v2 edge; the twin of a same-side v2->v1 edge,
			// created and linked if missing; an opposite-side v1->v2 edge, shared by adding it to
			// v1's list for this side so one object holds a left and a right facet; and the twin
			// of an opposite-side v2->v1 edge. A fresh unpaired edge is made only when none of
			// these exists.
			if (v1 == v2) throw new SpatialVUException("Attempt to add edge with equal vertices");
			Edge rtn;
			if (isLeft)
			{
				foreach (Edge e in v1.LeftEdges)
				{
					if (e.Vertex2 == v2) return e;
				}
				foreach (Edge e in v2.LeftEdges)
				{
					if (e.Vertex2 == v1)
					{
						// Twins are linked both ways and run in opposite directions, which
						// Edge.Validate checks.
						if (e.Other == null)
						{
							Edge newOther = new Edge(v1, v2, isLeft);
							newOther.SetOther(e);
							e.SetOther(newOther);
							edgeStore.Add(newOther);
						}
						return e.Other;
					}
				}
				foreach (Edge e in v1.RightEdges)
				{
					if (e.Vertex2 == v2)
					{
						// Contains guards against listing the shared edge twice for this vertex.
						if (!v1.LeftEdges.Contains(e))
						{
							v1.LeftEdges.Add(e);
						}
						return e;
					}
				}
				foreach (Edge e in v2.RightEdges)
				{
					if (e.Vertex2 == v1)
					{
						if (e.Other == null)
						{
							Edge newOther = new Edge(v1, v2, isLeft);
							newOther.SetOther(e);
							e.SetOther(newOther);
							edgeStore.Add(newOther);
						}
						return e.Other;
					}
				}
			}
			else
			{
				// Mirror of the left branch with the two side lists exchanged.
				foreach (Edge e in v1.RightEdges)
				{
					if (e.Vertex2 == v2) return e;
				}
				foreach (Edge e in v2.RightEdges)
				{
					if (e.Vertex2 == v1)
					{
						if (e.Other == null)
						{
							Edge newOther = new Edge(v1, v2, isLeft);
							newOther.SetOther(e);
							e.SetOther(newOther);
							edgeStore.Add(newOther);
						}
						return e.Other;
					}
				}
				foreach (Edge e in v1.LeftEdges)
				{
					if (e.Vertex2 == v2)
					{
						if (!v1.RightEdges.Contains(e))
						{
							v1.RightEdges.Add(e);
						}
						return e;
					}
				}
				foreach (Edge e in v2.LeftEdges)
				{
					if (e.Vertex2 == v1)
					{
						if (e.Other == null)
						{
							Edge newOther = new Edge(v1, v2, isLeft);
							newOther.SetOther(e);
							e.SetOther(newOther);
							edgeStore.Add(newOther);
						}
						return e.Other;
					}
				}
			}
			// The Edge constructor puts the new edge in v1's list for this side.
			rtn = new Edge(v1, v2, isLeft);
			edgeStore.Add(rtn);
			return rtn;
		}
		#endregion
		#region Vertex bits & pieces
		private Vertex GetOrAddVertex(SPoint3D pt)
		{
			// Merges with the first vertex found within TOLERANCE3D; otherwise a vertex is created
			// exactly at pt.
			Vertex v = FindNearVertex(pt);
			if (v != null)
			{
				return v;
			}
			v = CreateVertex(pt);
			return v;
		}

		#region Public AddVertex
		public Vertex AddVertex(SPoint3D pt)
		{
			// Caller coordinates are mapped first; the result may be an existing vertex.
			return GetOrAddVertex(Map(pt));
		}
		#endregion
		public void RemoveVertex(Vertex v)
		{
			// Removes the vertex only from its grid cell. Edges and facets that still refer to it
			// are untouched, and FindNearVertex no longer finds it.
			int bi, bj, bk;
			List<Vertex> cell;
			CellOf(v.Position, out bi, out bj, out bk);
			cell = vertexGrid[bi, bj, bk];
			if (cell != null)
			{
				int n = cell.Count;
				cell.Remove(v);
				// The count changes by the measured shrink of the cell: 3 entries becoming 2
				// lowers it by 1, and a vertex not found in the cell changes nothing.
				liveVertexCount += (cell.Count - n);
			}
		}

		private Vertex AddIntersectionVertex(SPoint3D pt)
		{
			// A cut point within tolerance of an existing vertex, such as a facet corner, reuses
			// that vertex, so cuts join the mesh at shared vertices; the flag is set in both
			// cases.
			Vertex v = FindNearVertex(pt);
			if (v == null) v = CreateVertex(pt);
			v.IntersectionPoint = true;
			return v;
		}

		private Vertex CreateVertex(SPoint3D a)
		{
			// No tolerance check is made here; callers that need merging go through FindNearVertex
			// first.
			List<Vertex> cell;
			Vertex v;
			int bi, bj, bk;
			CellOf(a, out bi, out bj, out bk);
			cell = vertexGrid[bi, bj, bk];
			if (cell == null)
			{
				cell = new List<Vertex>();
				vertexGrid[bi, bj, bk] = cell;
			}
			v = new Vertex(a);
			liveVertexCount++;
			cell.Add(v);
			return v;
		}

		private Vertex FindNearVertex(SPoint3D pt)
		{
			// Scans the cells touched by a cube of half-width tol around pt and returns the first
			// vertex strictly closer than tol, which need not be the nearest one.
			double tol = Parameters.TheParameters.TOLERANCE3D;
			int i, j, k, minI, minJ, maxI, maxJ, minK, maxK;
			List<Vertex> cell;
			CellRangeOfCorners(pt.X - tol, pt.Y - tol, pt.Z - tol, pt.X + tol, pt.Y + tol, pt.Z + tol, out minI, out minJ, out minK, out maxI, out maxJ, out maxK);
			// Comparing squared lengths avoids a square root: with tol 0.001 the test becomes
			// LengthSquared < 0.000001.
			tol *= tol;
			for (i = minI; i <= maxI; i++)
			{
				for (j = minJ; j <= maxJ; j++)
				{
					for (k = minK; k <= maxK; k++)
					{
						cell = vertexGrid[i, j, k];
						if (cell != null)
						{
							foreach (Vertex v in cell)
							{
								if ((v.Position - pt).LengthSquared() < tol)
								{
									return v;
								}
							}
						}
					}
				}
			}
			return null;
		}
		#endregion
		#region Properties
		public int VertexCount
		{
			get { return liveVertexCount; }
		}

		public IList<Facet> Facets
		{
			get
			{
				// The live list is returned; adding or removing facets through it bypasses the
				// facet grid.
				return facetStore;
			}
		}

		public IList<Edge> Edges
		{
			get
			{
				// Live list of every edge, including edges whose facets were removed.
				return edgeStore;
			}
		}
		#endregion
		#region Initialisation/Push Setting
		private BoundingBox SetupGrid(BoundingBox bounds, int nx, int ny, int nz)
		{
			gridBounds = bounds;
			// A flat axis is widened to 0.01 so the box has positive size on every axis; both
			// grids then get the same dimensions.
			if (gridBounds.Width() <= 0) gridBounds.Upper.X = gridBounds.Lower.X + 0.01;
			if (gridBounds.Height() <= 0) gridBounds.Upper.Y = gridBounds.Lower.Y + 0.01;
			if (gridBounds.Depth() <= 0) gridBounds.Upper.Z = gridBounds.Lower.Z + 0.01;
			facetGrid = new List<Facet>[nx, ny, nz];
			vertexGrid = new List<Vertex>[nx, ny, nz];
			return bounds;
		}

		private int GridSizeFor(int cnt)
		{
			// Cells per axis from an expected count: under 1000 gives 16, under 10000 gives 64,
			// under 100000 gives 128, and anything larger gives 256.
			if (cnt < 1000) return 16;
			if (cnt < 10000) return 64;
			if (cnt < 100000) return 128;
			return 256;
		}
		#endregion
		#region Calc Directory indifes
		private static void CellIndex(double x, double lower, double upper, int n, out int j)
		{
			// Scales x from [lower, upper) to a cell index in 0..n-1 and clamps outside values to
			// the end cells. With lower 0, upper 1 and n 16, x 0.5 gives floor(8.0)=8, x -0.2
			// gives 0 and x 1.0 gives 15.
			if (upper <= lower)
			{
				j = 0;
				return;
			}
			if (x < lower)
			{
				j = 0;
			}
			else if (x >= upper)
			{
				j = n - 1;
			}
			else
			{
				j = (int)(Math.Floor((x - lower) / (upper - lower) * n));
			}
			// Guards against rounding pushing a value just below upper up to n.
			if (j >= n) j = n - 1;
		}

		private void CellOf(SPoint3D pt, out int bi, out int bj, out int bk)
		{
			// The fixed range 0 to 1 means positions are expected in mapped unit-cube space;
			// anything outside lands in a border cell. facetGrid's dimensions also serve
			// vertexGrid, since both always share one shape.
			CellIndex(pt.X, 0, 1, facetGrid.GetLength(0), out bi);
			CellIndex(pt.Y, 0, 1, facetGrid.GetLength(1), out bj);
			CellIndex(pt.Z, 0, 1, facetGrid.GetLength(2), out bk);
		}

		private void CellRangeOf(BoundingBox bounds,
			out int bi, out int bj, out int bk, out int ui, out int uj, out int uk)
		{
			CellOf(bounds.Lower, out bi, out bj, out bk);
			CellOf(bounds.Upper, out ui, out uj, out uk);
		}

		private void CellRangeOfCorners(double x1, double y1, double z1, double x2, double y2, double z2,
			out int bi, out int bj, out int bk, out int ui, out int uj, out int uk)
		{
			// Same as CellRangeOf but from explicit corner coordinates, which lets FindNearVertex
			// widen a point by tol without building a box.
			CellRangeOfPoint(x1, y1, z1, out bi, out bj, out bk);
			CellRangeOfPoint(x2, y2, z2, out ui, out uj, out uk);
		}

		private void CellRangeOfPoint(double x, double y, double z, out int bi, out int bj, out int bk)
		{
			CellIndex(x, 0, 1, facetGrid.GetLength(0), out bi);
			CellIndex(y, 0, 1, facetGrid.GetLength(1), out bj);
			CellIndex(z, 0, 1, facetGrid.GetLength(2), out bk);
		}
		#endregion
		#region all facets enumeration
		private System.Collections.IEnumerable FacetsInBox(BoundingBox bounds)
		{
			// Lazily yields facets whose cells overlap bounds. Cell overlap is coarse, so callers
			// still do exact tests. The serial is taken when enumeration starts, and each facet is
			// yielded once even when it is listed in many cells. Two FacetsInBox enumerations must
			// not be interleaved, because the inner one's stamps make the outer yield facets
			// again. Facets must not be added or removed in scanned cells during enumeration,
			// since the List enumerator then throws.
			int i, j, k;
			List<Facet> cell;
			int bi, bj, bk, ui, uj, uk;
			CellRangeOf(bounds, out bi, out bj, out bk, out ui, out uj, out uk);
			serialBase++;
			long serial = serialBase;
			for (i = bi; i <= ui; i++)
			{
				for (j = bj; j <= uj; j++)
				{
					for (k = bk; k <= uk; k++)
					{
						cell = facetGrid[i, j, k];
						if (cell == null) continue;
						foreach (Facet f in cell)
						{
							if (f.Sentinal != serial)
							{
								f.Sentinal = serial;
								yield return f;
							}
						}
					}
				}
			}
		}

		#endregion
		#region Facet inside test
		private bool IsFacetInside(Facet f, bool isLeft)
		{
			// Decides whether a facet lies inside the closed surface of side isLeft by counting
			// ray crossings from a point on the facet; returns false when that side is not closed.
			if (!IsClosed(isLeft)) return false;

			SPoint3D localPt = f.Centroid();
			int cnt = CountTraversals(localPt, isLeft);
			double par = 0.5;
			int i = 0;
			// A count of int.MaxValue means the ray met a vertex, so the sample point is moved
			// toward a corner and tried again: point = centroid*par + corner*(1-par), with corners
			// cycling 0, 1, 2 and par shrinking by 0.9 after each full cycle. The first three
			// retries use par 0.5, the next three 0.45, and so on, up to 32 retries.
			for (int iter = 0; cnt == int.MaxValue && iter < 32; iter++)
			{
				localPt = f.Centroid() * par + f[i].Position * (1 - par);
				i = (i + 1) % 3;
				if (i == 0)
				{
					par *= 0.9;
				}
				cnt = CountTraversals(localPt, isLeft);
			}
			if (cnt == int.MaxValue)
			{
				throw new SpatialVUException("Error on facet inside test. Too many iterations on non vertex cross test. Please send data to support@vendor.example");
			}
			// Any nonzero signed count counts as inside.
			return cnt != 0;
		}

		private bool ReadBoundaryHit()
		{
			return hasBoundaryHit;
		}

		public bool ContainsPoint(SPoint3D pt, bool isLeft)
		{
			// Maps caller coordinates and reports whether the crossing count for side isLeft is
			// nonzero.
			return CountTraversals(Map(pt), isLeft) != 0;
		}

		public int RightTraversalCount(SPoint3D pt, bool isLeft)
		{
			// Raw signed count for side isLeft from caller coordinates, int.MaxValue when the ray
			// met a vertex; it also refreshes hasBoundaryHit.
			return CountTraversals(Map(pt), isLeft);
		}

		private int CountTraversals(SPoint3D pt, bool isLeft)
		{
			// Casts a ray from pt, in mapped space, toward +X and sums signed crossings with
			// facets of side isLeft. Candidates come only from the row of cells sharing pt's y and
			// z cells, from pt's x cell to the +X end: a facet hit by the ray has the hit point
			// inside its bounding box, so it is listed in a cell of that row. An interior crossing
			// gives ±2, and an edge crossing gives ±1 from each of the two facets sharing that
			// edge. Passing once through a closed surface therefore totals ±2, and a point outside
			// totals 0.
			hasBoundaryHit = false;
			int i, j;
			Facet f;
			int cnt;
			List<Facet> check;
			int n;
			List<Facet> cell;
			int bi = 0, bj = 0, bk = 0;
			CellOf(pt, out bi, out bj, out bk);
			traversalSerial++;
			long us = traversalSerial;
			check = new List<Facet>();
			n = facetGrid.GetLength(0);
			for (i = bi; i < n; i++)
			{
				cell = facetGrid[i, bj, bk];
				if (cell != null)
				{
					int m = cell.Count;
					for (j = 0; j < m; j++)
					{
						f = cell[j];
						// LocalSentinalValue stamps keep a facet listed in several cells of the
						// row from being counted twice.
						if (f.IsLeft == isLeft && f.LocalSentinalValue != us)
						{
							check.Add(f);
							f.LocalSentinalValue = us;
						}
					}
				}
			}
			cnt = 0;
			n = check.Count;
			// Only the direction of end - pt matters: CountCrossings rejects hits behind pt but
			// not hits beyond end, so the segment acts as a ray. For pt (0.4, 0.7, 0.2), s is 0.7
			// and end is (0.75, 0.7, 0.2).
			double s = Math.Max(Math.Max(Math.Abs(pt.X), Math.Abs(pt.Y)), Math.Abs(pt.Z));
			SPoint3D end = pt + new SPoint3D(s / 2, 0, 0);
			for (i = 0; i < n; i++)
			{
				j = check[i].CountCrossings(pt, end, ref hasBoundaryHit);
				// A vertex hit makes the whole count ambiguous, so int.MaxValue is passed straight
				// up to the caller.
				if (j == int.MaxValue)
				{
					return j;
				}
				cnt += j;
			}
			return cnt;
		}
		#endregion
		#region Get Intersection

		public MultiLineStringZ Get2DIntersection()
		{
			// Recomputes cut points and paths on each call, then turns each path into a line
			// string in caller coordinates. Every segment contributes its V1 and the last one also
			// its V2, so a ring ends on its starting point.
			ComputeCutPoints();
			PreparePaths();
			MultiLineStringZ rtn = new MultiLineStringZ();
			LineStringZ isect;
			IntersectionSegment v;
			foreach (Path p in intersectionPaths)
			{
				isect = new LineStringZ();
				v = p.Start;
				for (; ; )
				{
					isect.Add(UnMap(v.V1.Position));
					// Stops at an open path's end, or when a ring's links lead back to Start.
					if (v.Next == null || v.Next == p.Start)
					{
						isect.Add(UnMap(v.V2.Position));
						break;
					}
					v = v.Next;
				}
				rtn.Add(isect);
			}
			return rtn;
		}

		private Facet FindOppositeFacet(Facet f)
		{
			// Finds a facet of the other side built on the same three vertices, through the edges
			// between Vertex1 and Vertex2; returns null when there is none.
			IList<Facet> fs = FacetsOnVertices(f.Vertex1, f.Vertex2);
			foreach (Facet g in fs)
			{
				if (f == g) continue;
				if (f.IsLeft == g.IsLeft) continue;
				if (!g.Contains(f.Vertex3)) continue;
				return g;
			}
			return null;
		}

		private IList<Facet> FacetsOnSegment(SPoint3D pt1, SPoint3D pt2)
		{
			// Resolves both points to existing vertices within tolerance; if either has none, the
			// list is empty.
			Vertex v1 = FindNearVertex(pt1);
			Vertex v2 = FindNearVertex(pt2);
			return FacetsOnVertices(v1, v2);
		}

		private IList<Facet> FacetsOnVertices(Vertex v1, Vertex v2)
		{
			// Collects the owners of every edge joining v1 and v2 in either direction, from both
			// vertices' left and right lists. An edge shared by both sides appears in two lists of
			// its start vertex, so a facet can be reported more than once.
			List<Facet> rtn = new List<Facet>();
			if (v1 == null || v2 == null) return rtn;
			foreach (Edge e in v1.LeftEdges)
			{
				if (e.Vertex2 == v2)
				{
					if (e.LeftFacet != null) rtn.Add(e.LeftFacet);
					if (e.RightFacet != null) rtn.Add(e.RightFacet);
				}
			}
			foreach (Edge e in v1.RightEdges)
			{
				if (e.Vertex2 == v2)
				{
					if (e.LeftFacet != null) rtn.Add(e.LeftFacet);
					if (e.RightFacet != null) rtn.Add(e.RightFacet);
				}
			}
			foreach (Edge e in v2.LeftEdges)
			{
				if (e.Vertex2 == v1)
				{
					if (e.LeftFacet != null) rtn.Add(e.LeftFacet);
					if (e.RightFacet != null) rtn.Add(e.RightFacet);
				}
			}
			foreach (Edge e in v2.RightEdges)
			{
				if (e.Vertex2 == v1)
				{
					if (e.LeftFacet != null) rtn.Add(e.LeftFacet);
					if (e.RightFacet != null) rtn.Add(e.RightFacet);
				}
			}
			return rtn;
		}
		#region Line segment intersection
		/// <summary>
		/// Orders points by their projection onto pt2 - pt1, so sorting lines them up along the
		/// segment from pt1; ties compare equal, and List.Sort may reorder them.
		/// </summary>
		private sealed class PointAlongComparer : IComparer<SPoint3D>
		{
			private SPoint3D origin, direction;
			public PointAlongComparer(SPoint3D pt1, SPoint3D pt2)
			{
				origin = pt1;
				direction = pt2 - pt1;
			}

			public int Compare(SPoint3D pt1, SPoint3D pt2)
			{
				double d1 = (pt1 - origin).Dot(direction);
				double d2 = (pt2 - origin).Dot(direction);
				if (d1 < d2) return -1;
				if (d1 > d2) return 1;
				return 0;
			}
		}

		/// <summary>
		/// Orders by Distance alone; the vertex and path take no part in the comparison.
		/// </summary>
		private sealed class VertexPathKey : IComparable<VertexPathKey>
		{
			public Vertex KeyVertex;
			public double Distance;
			public Path KeyPath;
			public VertexPathKey(Vertex vertex, double distance, Path path)
			{
				KeyVertex = vertex;
				Distance = distance;
				KeyPath = path;
			}

			public int CompareTo(VertexPathKey other)
			{
				if (Distance < other.Distance) return -1;
				if (Distance == other.Distance) return 0;
				return 1;
			}

			public override string ToString()
			{
				return Distance.ToString() + " - " + KeyVertex.ToString() + KeyPath?.ToString();
			}
		}

		public IList<SPoint3D> IntersectionWithLineSeg(SPoint3D pt1, SPoint3D pt2, bool isLeft)
		{
			// Returns the parts of pt1-pt2 that lie inside the closed surface of side isLeft, as a
			// flat list of pairs, each pair a start and end point in caller coordinates.
			SPoint3D lpt1 = Map(pt1);
			SPoint3D lpt2 = Map(pt2);
			BoundingBox bounds = new BoundingBox(lpt1, lpt1);
			bounds.UnionWithSPoint3D(lpt2);
			List<SPoint3D> lst = new List<SPoint3D>();
			// Endpoints that are inside join the split list, and crossing points from facets of
			// both sides are added next. Each piece is classified by its midpoint below, so extra
			// points only split pieces further.
			if (CountTraversals(lpt1, isLeft) != 0) lst.Add(pt1);
			if (CountTraversals(lpt2, isLeft) != 0) lst.Add(pt2);
			foreach (Facet f in FacetsInBox(bounds))
			{
				IntersectionPoint[] ips = f.IntersectSegment(lpt1, lpt2);
				if (ips != null)
				{
					for (int i = 0; i < ips.GetLength(0); i++)
					{
						lst.Add(UnMap(ips[i].Point));
					}
				}
			}
			// Sorting uses caller coordinates, matching the unmapped points in the list.
			lst.Sort(new PointAlongComparer(pt1, pt2));
			List<SPoint3D> rtn = new List<SPoint3D>();
			{
				// A single split point, for example where a segment merely touches the surface,
				// becomes the zero-length pair (p, p).
				if (lst.Count == 1)
				{
					rtn.Add(lst[0]);
					rtn.Add(lst[0]);
				}
				else
				{
					// A neighbouring pair is kept when its midpoint is inside; an outside first or
					// last piece leaves a zero-length pair at the outer split point. For sorted
					// points A, B, C with A-B outside and B-C inside, the result is [A, A, B, C].
					// Adjacent kept pieces are not merged, so their shared point appears twice.
					for (int i = 0; i < lst.Count - 1; i++)
					{
						SPoint3D av = (lst[i] + lst[i + 1]) / 2;
						if (RightTraversalCount(av, isLeft) != 0)
						{
							rtn.Add(lst[i]);
							rtn.Add(lst[i + 1]);
						}
						else if (i == 0)
						{
							rtn.Add(lst[i]);
							rtn.Add(lst[i]);
						}
						else if (i == lst.Count - 2)
						{
							rtn.Add(lst[i + 1]);
							rtn.Add(lst[i + 1]);
						}
					}
				}
				return rtn;
			}
		}

		public IList<SPoint3D> IntersectionComplement(SPoint3D pt1, SPoint3D pt2, bool isLeft)
		{
			// Works like IntersectionWithLineSeg but keeps the pieces whose midpoint is outside,
			// and endpoints that are outside join the split list. With fewer than two split points
			// the result is empty.
			SPoint3D lpt1 = Map(pt1);
			SPoint3D lpt2 = Map(pt2);
			BoundingBox bounds = new BoundingBox(lpt1, lpt1);
			bounds.UnionWithSPoint3D(lpt2);
			List<SPoint3D> lst = new List<SPoint3D>();
			if (CountTraversals(lpt1, isLeft) == 0) lst.Add(pt1);
			if (CountTraversals(lpt2, isLeft) == 0) lst.Add(pt2);
			foreach (Facet f in FacetsInBox(bounds))
			{
				IntersectionPoint[] ips = f.IntersectSegment(lpt1, lpt2);
				if (ips != null)
				{
					for (int i = 0; i < ips.GetLength(0); i++)
					{
						lst.Add(UnMap(ips[i].Point));
					}
				}
			}
			lst.Sort(new PointAlongComparer(pt1, pt2));
			List<SPoint3D> rtn = new List<SPoint3D>();
			{
				for (int i = 0; i < lst.Count - 1; i++)
				{
					SPoint3D av = (lst[i] + lst[i + 1]) / 2;
					if (RightTraversalCount(av, isLeft) == 0)
					{
						rtn.Add(lst[i]);
						rtn.Add(lst[i + 1]);
					}
					else if (i == 0)
					{
						rtn.Add(lst[i]);
						rtn.Add(lst[i]);
					}
					else if (i == lst.Count - 2)
					{
						rtn.Add(lst[i + 1]);
						rtn.Add(lst[i + 1]);
					}
				}
				return rtn;
			}
		}
		#endregion
		public IList<SPoint3D> FacetIntersectionWithLineSeg(SPoint3D pt1, SPoint3D pt2, bool isLeft)
		{
			// Crossing points of the segment with facets of side isLeft only, sorted along the
			// segment in caller coordinates, with no inside test. A hit on an edge shared by two
			// facets can be reported by each of them.
			SPoint3D lpt1 = Map(pt1);
			SPoint3D lpt2 = Map(pt2);
			BoundingBox bounds = new BoundingBox(lpt1, lpt1);
			bounds.UnionWithSPoint3D(lpt2);
			List<SPoint3D> rtn = new List<SPoint3D>();
			foreach (Facet f in FacetsInBox(bounds))
			{
				if (f.IsLeft != isLeft) continue;
				IntersectionPoint[] ips = f.IntersectSegment(lpt1, lpt2);
				if (ips != null)
				{
					for (int i = 0; i < ips.GetLength(0); i++)
					{
						rtn.Add(UnMap(ips[i].Point));
					}
				}
			}
			rtn.Sort(new PointAlongComparer(pt1, pt2));
			return rtn;
		}

		/// <summary>
		/// True when the 2D point lies on the plan projection of any facet in the grid cell at its
		/// 3D lift. The facet side is not filtered, so isLeft has no effect. The triangle test runs
		/// on raw vertex positions, which are in mapped space, against the mapped point.
		/// </summary>
		public bool FacetIntersectionWithPoint(SPoint2D pt, bool isLeft)
		{
			SPoint3D lpt = Map(pt.Project3D());
			BoundingBox bounds = new BoundingBox(lpt, lpt);
			double b2 = 0, b3 = 0;
			foreach (Facet f in FacetsInBox(bounds))
			{
				if (GeometryOps.HookTriangle(f.Vertex1.Position,
					f.Vertex2.Position,
					f.Vertex3.Position,
					lpt.X, lpt.Y,
					Parameters.TheParameters.TOLERANCE2D,
					ref b2, ref b3))
				{
					return true;
				}
			}
			return false;
		}
		#endregion
		#region Spatial Split
		public GeometryCollection SplitClosed()
		{
			// Splits the surfaces at their cuts into two closed surfaces; returns null when no
			// facet was cut.
			int status = MakeConformable();
			if (status == 0)
			{
				return null;
			}
			// Resolves facets flagged as possibly coincident. If an opposite-side facet sits on
			// the same vertices and the normals agree, this facet becomes Coincident and the
			// partner Ignore; if the normals are opposed, both become CoincidentReverse; with no
			// partner, the facet is Normal.
			foreach (Facet f in facetStore)
			{
				f.Component = 0;
				if (f.Type != FacetType.PossiblyCoincident) continue;
				Facet g = FindOppositeFacet(f);
				if (g == null)
				{
					f.SetType(FacetType.Normal);
				}
				else if (f.Normal.Dot(g.Normal) > 0)
				{
					f.SetType(FacetType.Coincident);
					g.SetType(FacetType.Ignore);
				}
				else
				{
					f.SetType(FacetType.CoincidentReverse);
					g.SetType(FacetType.CoincidentReverse);
				}
			}
			// Removes facets whose longest edge exceeds 0.999999999 of the other two combined,
			// before components are counted.
			RemoveSlivers(0.999999999);
			// Components are numbered from 1, hence the Component - 1 index. Each component's
			// inside status is computed from its first Normal right facet and reused for the rest
			// of that component.
			bool?[] isLefts = new bool?[CalculateComponents()];
			// Visited is reused here as membership of the first output; CalculateComponents has
			// just set it on every facet, so left facets are cleared explicitly.
			foreach (Facet f in facetStore)
			{
				if (!f.IsLeft)
				{
					if (f.Type == FacetType.Normal)
					{
						if (!isLefts[f.Component - 1].HasValue)
						{
							isLefts[f.Component - 1] = IsFacetInside(f, true);
						}
						if (isLefts[f.Component - 1].Value)
						{
							f.Visited = true;
						}
						else
						{
							f.Visited = false;
						}
					}
				}
				else
				{
					f.Visited = false;
				}
			}
			// For each visited facet's cut edges, the component in the twin edge's left slot goes
			// to visitedOutSides and the component in the edge's own left slot goes to outSides;
			// these choose which other components join each output.
			List<int> visitedOutSides = new List<int>();
			List<int> outSides = new List<int>();
			foreach (Facet f in facetStore)
			{
				if (f.Visited)
				{
					foreach (Edge e in f.Edges)
					{
						if (e.IsIntersection)
						{
							Edge other = e.Other;
							if (other != null)
							{
								Facet fOther = other.LeftFacet;
								if (fOther != null)
								{
									visitedOutSides.Add(fOther.Component);
								}
							}
							Facet fLeft = e.LeftFacet;
							if (fLeft != null)
							{
								outSides.Add(fLeft.Component);
							}
						}
					}
				}
			}
			// Visited facets go into both outputs, reversed in the second by swapping Vertex2 and
			// Vertex3, so the shared piece bounds both closed results.
			TinZ visited = new TinZ();
			TinZ unvisited = new TinZ();
			foreach (Facet f in facetStore)
			{
				if (f.Visited)
				{
					visited.AddFacet(UnMap(f.Vertex1.Position), UnMap(f.Vertex2.Position), UnMap(f.Vertex3.Position));
					unvisited.AddFacet(UnMap(f.Vertex1.Position), UnMap(f.Vertex3.Position), UnMap(f.Vertex2.Position));
				}
				else if (visitedOutSides.Contains(f.Component))
				{
					visited.AddFacet(UnMap(f.Vertex1.Position), UnMap(f.Vertex2.Position), UnMap(f.Vertex3.Position));
				}
				else if (outSides.Contains(f.Component))
				{
					unvisited.AddFacet(UnMap(f.Vertex1.Position), UnMap(f.Vertex2.Position), UnMap(f.Vertex3.Position));
				}
			}
			return new GeometryCollection(visited, unvisited);
		}

		private void LabelComponent(Facet start, int val)
		{
			// Flood fill over same-side neighbours with an explicit stack, stepping from each edge
			// to the facet owning its twin on the same side. A twin flagged IsIntersection is not
			// crossed, so cuts separate components, and the side never changes. Neighbours are
			// marked Visited before they are pushed, so each is pushed once; Visited must be
			// cleared beforehand, as CalculateComponents does.
			Stack<Facet> s = new Stack<Facet>();
			s.Push(start);
			while (s.Count > 0)
			{
				Facet f = s.Pop();
				Facet part;
				if (f.IsLeft)
				{
					for (int i = 0; i < 3; i++)
					{
						Edge e = f.Edge(i).Other;
						if (e == null || e.IsIntersection) continue;
						part = e.LeftFacet;
						if (part == null) continue;
						if (!part.Visited)
						{
							part.Component = val;
							part.Visited = true;
							s.Push(part);
						}
					}
				}
				else
				{
					for (int i = 0; i < 3; i++)
					{
						Edge e = f.Edge(i).Other;
						if (e == null || e.IsIntersection) continue;
						part = e.RightFacet;
						if (part == null) continue;
						if (!part.Visited)
						{
							part.Component = val;
							part.Visited = true;
							s.Push(part);
						}
					}
				}
			}
		}

		public int CalculateComponents()
		{
			// Numbers every facet's component from 1 and returns the count. Afterwards every facet
			// has Visited set, which callers that reuse Visited must account for.
			foreach (Facet f in facetStore)
			{
				f.Visited = false;
				f.Component = 0;
			}
			int cnt = 0;
			foreach (Facet f in facetStore)
			{
				if (f.Visited) continue;
				cnt++;
				f.Visited = true;
				f.Component = cnt;
				LabelComponent(f, cnt);
			}
			return cnt;
		}

		/// <summary>
		/// Returns one surface per component that contains left facets. Positions are unmapped
		/// to caller coordinates.
		/// </summary>
		public GeometryCollection Split()
		{
			// MakeConformable's count is ignored here; components holding only right facets give
			// an empty surface and are skipped.
			MakeConformable();
			int cnt = CalculateComponents();
			GeometryCollection rtn = new GeometryCollection();
			for (int i = 1; i <= cnt; i++)
			{
				TinZ direct = new TinZ();
				foreach (Facet f in facetStore)
				{
					if (!f.IsLeft) continue;
					if (f.Component != i) continue;
					direct.AddFacet(UnMap(f.Vertex1.Position), UnMap(f.Vertex2.Position), UnMap(f.Vertex3.Position));
				}
				if (direct.Facets.Count > 0)
				{
					rtn.Add(direct);
				}
			}
			return rtn;
		}
		#endregion
		#region Facet Subdivision & flatness

		#region Split
		private void SplitFacet(Facet f, int loIndex, Vertex v)
		{
			// Replaces f with two facets fanning from v, the split point on edge loIndex (from v1
			// to v2): (v, v2, v3) and (v, v3, v1). The split edge becomes v->v2 in f2 and v1->v in
			// f3. The split edge's flag goes to both halves, edge v2->v3 maps to f2.Edge2, edge
			// v3->v1 to f3.Edge2, and the new diagonal v->v3 stays unflagged. The facet is removed
			// first so the new facets can claim its edge sides.
			RemoveFacet(f);
			Facet f2, f3;
			Vertex v1 = f.Vertex(loIndex);
			Vertex v2 = f.Vertex((loIndex + 1) % 3);
			Vertex v3 = f.Vertex((loIndex + 2) % 3);
			f2 = AddFacet(v, v2, v3, f.IsLeft);
			f3 = AddFacet(v, v3, v1, f.IsLeft);
			if (f2 == null || f3 == null) throw new SpatialVUException("Unable to split facet");
			if (f.Edge(loIndex).IsIntersection)
			{
				f2.Edge1.IsIntersection = true;
				f3.Edge3.IsIntersection = true;
			}
			if (f.Edge((loIndex + 1) % 3).IsIntersection)
			{
				f2.Edge2.IsIntersection = true;
			}
			if (f.Edge((loIndex + 2) % 3).IsIntersection)
			{
				f3.Edge2.IsIntersection = true;
			}
			f2.SetType(f.Type);
			f3.SetType(f.Type);
		}
		#endregion
		private void RemoveSlivers(double maxRatio)
		{
			// Removes near-degenerate facets while keeping neighbours matching. FlatNess is the
			// longest edge over the other two combined, so edges 10, 5 and 5.000000001 give about
			// 0.9999999999, above 0.999999999. The sliver goes, and the facets across its longest
			// edge (both owners of the twin edge and the opposite-side owner of the same edge) are
			// split at the sliver's vertex opposite that edge.
			Facet f;
			Edge e, adj;
			int i = 0;
			while (i < facetStore.Count)
			{
				f = facetStore[i];
				if (f.FlatNess() > maxRatio)
				{
					int index = -1;
					double length = double.MinValue;
					for (int j = 0; j < 3; j++)
					{
						double v = f.Edge(j).Length();
						if (v > length)
						{
							length = v;
							index = j;
						}
					}
					e = f.Edge(index);
					adj = e.Other;
					// With no twin, or a twin with no owners, there is nothing to split and the
					// sliver is simply removed.
					if (adj == null)
					{
						RemoveFacet(f);
						// The index is not advanced after a removal because later facets shift
						// down; facets added by splits are appended and scanned in turn.
						continue;
					}
					Facet reg = f.IsLeft ? e.RightFacet : e.LeftFacet;
					Facet left = adj.LeftFacet;
					Facet right = adj.RightFacet;
					if (left == null && right == null)
					{
						RemoveFacet(f);
						continue;
					}
					// Edge index runs from Vertex(index) to Vertex(index+1), so Vertex(index+2) is
					// the corner opposite the longest edge.
					Vertex commonV = f.Vertex((index + 2) % 3);
					RemoveFacet(f);
					if (left != null)
					{
						SplitFacet(left, left.IndexOf(adj), commonV);
					}
					if (right != null)
					{
						SplitFacet(right, right.IndexOf(adj), commonV);
					}
					if (reg != null)
					{
						SplitFacet(reg, reg.IndexOf(e), commonV);
					}
				}
				else
				{
					i++;
				}
			}
		}
		#endregion
		#region Boolean operations & surfaces
		public TinZ BooleanOperation(bool leftInside, bool rightInside)
		{
			// Combines the two closed surfaces, keeping facets by whether they lie inside the
			// other. (false, false) keeps facets outside the other, the union, and (true, true)
			// keeps inside facets, the intersection. (false, true) keeps left facets outside the
			// right plus right facets inside the left, reversed, giving left minus right; (true,
			// false) is the reverse.
			MakeConformable();
			List<Facet> direct = new List<Facet>();
			List<Facet> reversed = new List<Facet>();
			foreach (Facet f in facetStore)
			{
				f.Component = 0;
				if (f.Type != FacetType.PossiblyCoincident) continue;
				Facet g = FindOppositeFacet(f);
				if (g == null)
				{
					f.SetType(FacetType.Normal);
				}
				else if (f.Normal.Dot(g.Normal) > 0)
				{
					f.SetType(FacetType.Coincident);
					g.SetType(FacetType.Ignore);
				}
				else
				{
					f.SetType(FacetType.CoincidentReverse);
					g.SetType(FacetType.CoincidentReverse);
				}
			}
			RemoveSlivers(0.999999999);
			bool?[] insides = new bool?[CalculateComponents()];
			foreach (Facet f in facetStore)
			{
				if (f.Type == FacetType.Normal)
				{
					if (!insides[f.Component - 1].HasValue)
					{
						// Inside is tested against the other side's surface and cached per
						// component from its first Normal facet.
						insides[f.Component - 1] = IsFacetInside(f, !f.IsLeft);
					}
					bool inside = insides[f.Component - 1].Value;
					bool wanted = f.IsLeft ? leftInside : rightInside;
					if (inside && wanted)
					{
						if (leftInside != rightInside)
						{
							reversed.Add(f);
						}
						else
						{
							direct.Add(f);
						}
					}
					else if (!inside && !wanted)
					{
						direct.Add(f);
					}
				}
				else if (f.Type == FacetType.Coincident)
				{
					// A same-facing coincident pair is kept once, since its Ignore partner is
					// never output, and only for union or intersection.
					if (leftInside == rightInside)
					{
						direct.Add(f);
					}
				}
				else if (f.Type == FacetType.CoincidentReverse)
				{
					// Opposed coincident facets survive only in the differences: the right copy
					// for (true, false) and the left copy for (false, true).
					if (leftInside && !rightInside && !f.IsLeft)
					{
						direct.Add(f);
					}
					else if (!leftInside && rightInside && f.IsLeft)
					{
						direct.Add(f);
					}
				}
			}
			TinZ rtn = new TinZ();
			foreach (Facet f in direct)
			{
				rtn.AddFacet(UnMap(f.Vertex1.Position), UnMap(f.Vertex2.Position), UnMap(f.Vertex3.Position));
			}
			foreach (Facet f in reversed)
			{
				rtn.AddFacet(UnMap(f.Vertex1.Position), UnMap(f.Vertex3.Position), UnMap(f.Vertex2.Position));
			}
			return rtn;
		}

		public TinZ Surface(bool isLeft)
		{
			// Returns every facet of one side as it stands now, including any retriangulation, in
			// caller coordinates.
			TinZ rtn = new TinZ();
			foreach (Facet f in facetStore)
			{
				if (f.IsLeft != isLeft) continue;
				rtn.AddFacet(UnMap(f.Vertex1.Position), UnMap(f.Vertex2.Position), UnMap(f.Vertex3.Position));
			}
			return rtn;
		}

		public TinZ SurfaceComponent(int component)
		{
			// Facets labelled with the given component; the numbers come from the last
			// CalculateComponents.
			TinZ rtn = new TinZ();
			foreach (Facet f in facetStore)
			{
				if (f.Component != component) continue;
				rtn.AddFacet(UnMap(f.Vertex1.Position), UnMap(f.Vertex2.Position), UnMap(f.Vertex3.Position));
			}
			return rtn;
		}

		public int FacetCount(bool isLeft)
		{
			int cnt = 0;
			foreach (Facet f in facetStore)
			{
				if (f.IsLeft == isLeft) cnt++;
			}
			return cnt;
		}
		#endregion
		#region Conformable retriangulation
		public int MakeConformable()
		{
			// Cuts every intersecting left/right facet pair and retriangulates each cut facet, so
			// the cuts become mesh edges flagged IsIntersection. Cut facets are gathered first
			// because Retriangulate removes and adds facets, and facetStore cannot change while it
			// is being enumerated. Returns the number of facets retriangulated.
			ComputeCutPoints();
			PreparePaths();
			List<Facet> cutFacets = new List<Facet>();
			foreach (Facet f in facetStore)
			{
				if (f.CutPoints != null) cutFacets.Add(f);
			}
			int cnt = 0;
			foreach (Facet f in cutFacets)
			{
				Retriangulate(f);
				cnt++;
			}
			return cnt;
		}

		private void Retriangulate(Facet facet)
		{
			// Retriangulates one cut facet in its own plane. Corners and cut points are projected
			// into a 2D frame at Vertex1 built from the normal. Cut segments become break-line
			// constraints, single-point cuts become plain points, and the convex-hull
			// triangulation replaces the facet. Triangles lying along one original side are
			// dropped, the rest are wound like the original, and edges matching cut segments are
			// flagged.
			SPoint2D planar = default(SPoint2D);
			SPoint3D normal = facet.Normal;
			SPoint3D axisU, axisV;
			normal.GetBase(out axisU, out axisV);
			SPoint3D origin = facet.Vertex1.Position;
			Triangulation<Vertex> triangulation = new Triangulation<Vertex>();
			for (int corner = 0; corner < 3; corner++)
			{
				Vertex cv = facet.Vertex(corner);
				ProjectVertex(cv, origin, axisU, axisV, ref planar);
				triangulation.Add(new Triangulation<Vertex>.TPoint(planar.X, planar.Y, cv));
			}
			foreach (IntersectionSegment seg in facet.CutPoints)
			{
				// A segment with equal ends is a touching point and is added without a constraint.
				if (seg.V1 != seg.V2)
				{
					ProjectVertex(seg.V1, origin, axisU, axisV, ref planar);
					Triangulation<Vertex>.TPoint from = new Triangulation<Vertex>.TPoint(planar.X, planar.Y, seg.V1);
					ProjectVertex(seg.V2, origin, axisU, axisV, ref planar);
					Triangulation<Vertex>.TPoint to = new Triangulation<Vertex>.TPoint(planar.X, planar.Y, seg.V2);
					triangulation.AddConstraint(from, to, Triangulation<Vertex>.ConstraintType.BreakLine);
				}
				else
				{
					ProjectVertex(seg.V1, origin, axisU, axisV, ref planar);
					triangulation.Add(new Triangulation<Vertex>.TPoint(planar.X, planar.Y, seg.V1));
				}
			}
			triangulation.Triangulate(Triangulation<Vertex>.TriangulationType.ConvexHull);
			// a triangle whose corners all lie along one side of the facet is degenerate
			List<Triangulation<Vertex>.Triangle> kept = new List<Triangulation<Vertex>.Triangle>();
			// For each triangle, onEdge tracks the original side that all corners so far share. A
			// corner gives its two adjacent sides and a cut vertex its recorded intersection edge
			// for this side, with a twin counting as the same side. A cut vertex with no recorded
			// edge, or a corner sharing nothing with the running set, clears the set, and the
			// triangle is kept. Exactly one shared side after three corners marks a triangle along
			// that side, which is dropped.
			foreach (Triangulation<Vertex>.Triangle tri in triangulation.IncludedTriangles())
			{
				List<Edge> onEdge = new List<Edge>();
				for (int q = 0; q < 3; q++)
				{
					Vertex v = tri.Points[q].Tag;
					Edge ea, eb;
					// Vertex1 lies on Edge1 (v1->v2) and Edge3 (v3->v1); the other corners follow
					// the same pattern.
					if (v == facet.Vertex1)
					{
						ea = facet.Edge1;
						eb = facet.Edge3;
					}
					else if (v == facet.Vertex2)
					{
						ea = facet.Edge1;
						eb = facet.Edge2;
					}
					else if (v == facet.Vertex3)
					{
						ea = facet.Edge2;
						eb = facet.Edge3;
					}
					else
					{
						ea = facet.IsLeft ? v.LeftIntersectionEdge : v.RightIntersectionEdge;
						eb = null;
						if (ea == null)
						{
							onEdge.Clear();
							break;
						}
					}
					if (onEdge.Count == 0)
					{
						onEdge.Add(ea);
						if (eb != null) onEdge.Add(eb);
						continue;
					}
					Edge shared = null;
					if (onEdge.Contains(ea)) shared = ea;
					else if (ea.Other != null && onEdge.Contains(ea.Other)) shared = ea.Other;
					else if (eb != null && onEdge.Contains(eb)) shared = eb;
					else if (eb != null && eb.Other != null && onEdge.Contains(eb.Other)) shared = eb.Other;
					onEdge.Clear();
					if (shared == null) break;
					onEdge.Add(shared);
				}
				if (onEdge.Count != 1)
				{
					kept.Add(tri);
				}
			}
			// The original is removed before adding, so its edge sides are free for the new
			// facets.
			RemoveFacet(facet);
			bool? sameSense = null;
			foreach (Triangulation<Vertex>.Triangle tri in kept)
			{
				// Winding is set once from the first triangle's normal against the facet normal
				// and then applied to every triangle, so the triangulation's triangles are
				// expected to share one winding.
				if (!sameSense.HasValue)
				{
					SPoint3D p0 = tri.Points[0].Tag.Position;
					SPoint3D triNormal = (tri.Points[1].Tag.Position - p0) * (tri.Points[2].Tag.Position - p0);
					sameSense = triNormal.Dot(facet.Normal) > 0;
				}
				Facet added;
				if (sameSense.Value)
				{
					added = AddFacet(tri.Points[0].Tag, tri.Points[1].Tag, tri.Points[2].Tag, facet.IsLeft);
				}
				else
				{
					added = AddFacet(tri.Points[0].Tag, tri.Points[2].Tag, tri.Points[1].Tag, facet.IsLeft);
				}
				if (added == null) throw new SpatialVUException("Unable to add triangulated facet");
				added.SetType(facet.Type);
				// A cut segment matching a triangle side in either direction flags that edge,
				// which LabelComponent checks on twins to stop its flood fill.
				foreach (IntersectionSegment seg in facet.CutPoints)
				{
					if (seg.V1 == added.Vertex1)
					{
						if (seg.V2 == added.Vertex2) added.Edge1.IsIntersection = true;
						else if (seg.V2 == added.Vertex3) added.Edge3.IsIntersection = true;
					}
					else if (seg.V1 == added.Vertex2)
					{
						if (seg.V2 == added.Vertex1) added.Edge1.IsIntersection = true;
						else if (seg.V2 == added.Vertex3) added.Edge2.IsIntersection = true;
					}
					else if (seg.V1 == added.Vertex3)
					{
						if (seg.V2 == added.Vertex1) added.Edge3.IsIntersection = true;
						else if (seg.V2 == added.Vertex2) added.Edge2.IsIntersection = true;
					}
				}
			}
		}

		private void ProjectVertex(Vertex v, SPoint3D origin, SPoint3D axisU, SPoint3D axisV, ref SPoint2D planar)
		{
			// Writes the offset from origin dotted with each axis into planar.
			SPoint3D offset = v.Position - origin;
			planar.X = offset.Dot(axisU);
			planar.Y = offset.Dot(axisV);
		}

		public static bool PointInsideTriangle(SPoint2D pt, SPoint2D v1, SPoint2D v2, SPoint2D v3)
		{
			// 2D barycentric test. Each weight is a ratio of dot products with a side rotated 90
			// degrees, so the rotation's sign cancels. For triangle (0,0), (1,0), (0,1) and point
			// (0.25, 0.25), b3 is 0.25, b2 0.25 and b1 0.5, so the point is inside. TOLERANCE3D
			// serves as both the slack past each edge and the degeneracy threshold, and degenerate
			// triangles give false.
			double b1, b2, b3;
			double tol = Parameters.TheParameters.TOLERANCE3D;
			SPoint2D side1 = v2 - v1;
			SPoint2D side2 = v3 - v1;
			SPoint2D rel = pt - v1;
			SPoint2D perp1 = side1.Rotate90CCW();
			b3 = side2.Dot(perp1);
			if (Math.Abs(b3) < tol) return false;
			b3 = rel.Dot(perp1) / b3;
			if (b3 < -tol || b3 > 1 + tol) return false;
			SPoint2D perp2 = side2.Rotate90CCW();
			b2 = side1.Dot(perp2);
			if (Math.Abs(b2) < tol) return false;
			b2 = rel.Dot(perp2) / b2;
			if (b2 < -tol || b2 > 1 + tol) return false;
			b1 = 1 - b2 - b3;
			if (b1 < -tol || b1 > 1 + tol) return false;
			return true;
		}

		private void PreparePaths()
		{
			// Left facets chain their own cut segments first; a path with no End is already a
			// closed loop inside one facet and goes straight to intersectionPaths.
			// BuildBoundaryPaths then joins the remaining open pieces across neighbouring left
			// facets. Right facets run ComputePaths last because they follow the Next and Prev
			// links set during the left pass.
			intersectionPaths = new List<Path>();
			foreach (Facet f in facetStore)
			{
				if (!f.IsLeft) continue;
				f.ComputePaths();
				if (f.CutPoints == null) continue;
				for (int i = 0; i < f.Paths.Count; i++)
				{
					if (f.Paths[i].End == null)
					{
						intersectionPaths.Add(f.Paths[i]);
						f.Paths[i].Visited = true;
					}
				}
			}
			BuildBoundaryPaths();
			foreach (Facet f in facetStore)
			{
				if (!f.IsLeft) f.ComputePaths();
			}
		}
		#endregion
		#region Relations
		public int BoundaryIntersectionDimension
		{
			// Meaningful after ComputeCutPoints has run, for example through MakeConformable or
			// RelateSurfaces; -1 until then.
			get { return boundaryDimension; }
		}

		private static char DimensionChar(int dimension)
		{
			// -1 gives 'F'; a single-digit dimension gives its digit, so 2 gives '2'.
			if (dimension == -1) return 'F';
			return dimension.ToString()[0];
		}

		internal GeometryRelation RelateLines(MultiLineStringZ lines, bool isLeft)
		{
			// Builds a nine-entry relation, starting from all 'F' except a final '3', between the
			// lines and the surface of side isLeft. A closed side is treated as a solid, with
			// inside and outside taken from ray counts at the line vertices and end points. An
			// open side is treated as a sheet, using its boundary rings and on-surface tests.
			GeometryRelation rtn = new GeometryRelation("FFFFFFFF3");
			MultiPointZ ends = lines.Boundary() as MultiPointZ;
			if (IsClosed(isLeft))
			{
				// MaxPointInside yields 2 when any end is strictly inside, otherwise the class of
				// the last end tested, so this entry reads '0' only when that last end lies on the
				// surface and no end is inside.
				rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Boundary] = MaxPointInside((IVertexEnumerable)ends, isLeft) == 1 ? '0' : 'F';
				rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Exterior] = '3';
				rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Boundary] = MaxPointInside((IVertexEnumerable)ends, isLeft) == 2 ? '0' : 'F';
				int inside = 0, onBoundary = 0, outside = 0;
				// Only the line strings' vertices are classified, not points along their segments.
				CountPointLocations((IVertexEnumerable)lines, isLeft, ref inside, ref onBoundary, ref outside);
				rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Interior] = inside > 0 ? '1' : 'F';
				rtn[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Interior] = outside > 0 ? '1' : 'F';
				rtn[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Boundary] = AnyPointOutside((IVertexEnumerable)ends, isLeft) ? '0' : 'F';
				rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Interior] = DimensionChar(MaxLineDimension(lines, isLeft));
				rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Exterior] = '2';
			}
			else
			{
				MultiLineStringZ edges = Boundary(isLeft);
				rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Boundary] = GeometryOps.PointsOnMultiLinestring3D(ends.Vertices, edges) ? '0' : 'F';
				rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Exterior] = '2';
				rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Boundary] = AnyPointOnSurface(ends.Vertices, isLeft) ? '0' : 'F';
				rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Interior] = DimensionChar(MaxLineDimension(lines, isLeft));
				rtn[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Interior] = '1';
				rtn[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Boundary] = AnyPointOutside((IVertexEnumerable)ends, isLeft) ? '0' : 'F';
				rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Interior] = DimensionChar(MaxLineDimension(lines, isLeft));
				rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Exterior] = '2';
			}
			return rtn;
		}

		internal GeometryRelation RelatePoints(MultiPointZ points, bool isLeft)
		{
			// Uses the same scheme for points. In the closed case each point is classed as inside,
			// on the boundary or outside by ray count; in the open case points are tested against
			// the facets and the boundary rings.
			GeometryRelation rtn = new GeometryRelation("FFFFFFFF3");
			if (IsClosed(isLeft))
			{
				rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Boundary] = 'F';
				rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Exterior] = '3';
				rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Boundary] = 'F';
				int inside = 0, onBoundary = 0, outside = 0;
				CountPointLocations((IVertexEnumerable)points, isLeft, ref inside, ref onBoundary, ref outside);
				rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Interior] = inside > 0 ? '0' : 'F';
				rtn[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Interior] = outside > 0 ? '0' : 'F';
				rtn[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Boundary] = 'F';
				rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Interior] = onBoundary > 0 ? '0' : 'F';
				rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Exterior] = '2';
			}
			else
			{
				MultiLineStringZ edges = Boundary(isLeft);
				rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Boundary] = 'F';
				rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Exterior] = '2';
				rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Boundary] = 'F';
				rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Interior] = AnyPointOnSurface(points.Vertices, isLeft) ? '0' : 'F';
				rtn[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Interior] = AnyPointOnSurface(points.Vertices, isLeft) ? 'F' : '0';
				rtn[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Boundary] = 'F';
				rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Interior] = GeometryOps.PointsOnMultiLinestring3D(points.Vertices, edges) ? '0' : 'F';
				rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Exterior] = '2';
			}
			return rtn;
		}

		internal GeometryRelation RelateSurfaces()
		{
			// Chooses entries by which sides are closed. For two solids, cut points give the
			// boundary contact dimension and vertices used by only one side are classed against
			// the other solid. With one solid, the open side's boundary rings are tested against
			// the solid's facets. For two sheets, after retriangulation, facets are counted as
			// matched with an opposite partner or as belonging to one side only.
			bool leftClosed = IsClosed(true);
			bool rightClosed = IsClosed(false);
			GeometryRelation rtn = new GeometryRelation("FFFFFFFF3");
			int leftIn = 0, leftOut = 0, rightIn = 0, rightOut = 0;
			if (leftClosed && rightClosed)
			{
				ComputeCutPoints();
				// Vertices used by both sides count in neither tally.
				CountVertexSides(ref leftIn, ref leftOut, ref rightIn, ref rightOut);
				rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Boundary] = DimensionChar(boundaryDimension);
				rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Exterior] = leftOut == 0 ? 'F' : '3';
				if (rightIn > 0)
				{
					rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Boundary] = '2';
					rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Interior] = '3';
					if (rightOut > 0)
					{
						rtn[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Interior] = '3';
						rtn[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Boundary] = '2';
						rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Interior] = '2';
					}
					else
					{
						rtn[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Interior] = 'F';
						rtn[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Boundary] = 'F';
						rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Interior] = 'F';
					}
				}
				else
				{
					rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Boundary] = 'F';
					rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Interior] = 'F';
					rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Interior] = 'F';
					rtn[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Interior] = '3';
					rtn[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Boundary] = '2';
				}
				rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Exterior] = leftOut > 0 ? '2' : 'F';
			}
			else if (leftClosed && !rightClosed)
			{
				CountVertexSides(ref leftIn, ref leftOut, ref rightIn, ref rightOut);
				int dim = MaxLineDimension(Boundary(false), true);
				rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Boundary] = DimensionChar(dim);
				rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Exterior] = '3';
				if (rightIn > 0)
				{
					rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Boundary] = '1';
					rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Interior] = '2';
					if (rightOut > 0)
					{
						rtn[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Interior] = '2';
						rtn[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Boundary] = '1';
						rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Interior] = '1';
					}
					else
					{
						rtn[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Interior] = 'F';
						rtn[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Boundary] = 'F';
						rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Interior] = 'F';
					}
				}
				else
				{
					rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Boundary] = 'F';
					rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Interior] = 'F';
					rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Interior] = 'F';
					rtn[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Interior] = '2';
					rtn[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Boundary] = '1';
				}
				rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Exterior] = '2';
			}
			else if (!leftClosed && rightClosed)
			{
				CountVertexSides(ref leftIn, ref leftOut, ref rightIn, ref rightOut);
				int dim = MaxLineDimension(Boundary(true), false);
				rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Boundary] = DimensionChar(dim);
				rtn[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Interior] = '3';
				if (leftIn > 0)
				{
					rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Interior] = '1';
					rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Interior] = '2';
					if (leftOut > 0)
					{
						rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Exterior] = '2';
						rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Exterior] = '1';
						rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Boundary] = '1';
					}
					else
					{
						rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Exterior] = 'F';
						rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Exterior] = 'F';
						rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Boundary] = 'F';
					}
				}
				else
				{
					rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Interior] = 'F';
					rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Interior] = 'F';
					rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Boundary] = 'F';
					rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Exterior] = '2';
					rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Exterior] = '1';
				}
				rtn[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Boundary] = '2';
			}
			else
			{
				// Turns cuts into edges first, so matching facets share vertices and
				// FindOppositeFacet can pair them; this also refreshes boundaryDimension.
				MakeConformable();
				int matched = 0, leftOnly = 0, shared = 0, rightOnly = 0;
				CountFacetKinds(ref matched, ref leftOnly, ref shared, ref rightOnly);
				int leftDim = MaxLineDimension(LeftBoundary(), false);
				int rightDim = MaxLineDimension(RightBoundary(), true);
				rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Boundary] = DimensionChar(boundaryDimension);
				rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Exterior] = leftOnly == 0 ? 'F' : '2';
				rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Boundary] = DimensionChar(rightDim);
				rtn[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Interior] = shared > 0 || leftOnly > 0 ? '2' : 'F';
				rtn[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Interior] = rightOnly == 0 ? 'F' : '2';
				rtn[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Boundary] = rightOnly == 0 ? 'F' : '1';
				rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Interior] = DimensionChar(leftDim);
				rtn[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Exterior] = leftOnly == 0 ? 'F' : '1';
			}
			return rtn;
		}

		private void CountFacetKinds(ref int matchedCount, ref int leftOnlyCount, ref int sharedCount, ref int rightOnlyCount)
		{
			// A facet with an opposite-side partner on the same three vertices raises matched and
			// shared together, so the two always end equal. Both facets of such a pair are
			// counted, adding 2 per pair.
			foreach (Facet f in facetStore)
			{
				if (FindOppositeFacet(f) != null)
				{
					matchedCount++;
					sharedCount++;
				}
				else if (f.IsLeft)
				{
					leftOnlyCount++;
				}
				else
				{
					rightOnlyCount++;
				}
			}
		}

		private void CountVertexKinds(ref int leftOnRight, ref int leftOffRight, ref int rightOnLeft, ref int rightOffLeft)
		{
			// A vertex on both sides counts as on for both tallies. Otherwise the vertex is tested
			// against each other-side facet listed in its cell, and each facet adds one to on or
			// off, so these are per-facet counts rather than per-vertex counts.
			double b1, b2, b3;
			foreach (List<Vertex> cell in vertexGrid)
			{
				if (cell == null) continue;
				foreach (Vertex v in cell)
				{
					if (v.LeftEdges.Count > 0)
					{
						if (v.RightEdges.Count > 0)
						{
							rightOnLeft++;
							leftOnRight++;
						}
						else
						{
							foreach (Facet f in FacetsInBox(new BoundingBox(v.Position, v.Position)))
							{
								if (f.IsLeft) continue;
								b1 = 0; b2 = 0; b3 = 0;
								if (f.PointInside(v.Position, ref b1, ref b2, ref b3)) leftOnRight++;
								else leftOffRight++;
							}
						}
					}
					else if (v.RightEdges.Count > 0)
					{
						foreach (Facet f in FacetsInBox(new BoundingBox(v.Position, v.Position)))
						{
							if (!f.IsLeft) continue;
							b1 = 0; b2 = 0; b3 = 0;
							if (f.PointInside(v.Position, ref b1, ref b2, ref b3)) rightOnLeft++;
							else rightOffLeft++;
						}
					}
				}
			}
		}

		private int MaxPointInside(IVertexEnumerable points, bool isLeft)
		{
			// Returns 2 at the first strictly inside point, else the last point's class; an empty
			// set gives 0.
			int rtn = 0;
			foreach (SPoint3D pt in points.Vertices)
			{
				int where = IsPointInside(pt, isLeft);
				if (where == 2) return 2;
				rtn = where;
			}
			return rtn;
		}

		private bool AnyPointOutside(IVertexEnumerable points, bool isLeft)
		{
			foreach (SPoint3D pt in points.Vertices)
			{
				if (IsPointInside(pt, isLeft) == 0) return true;
			}
			return false;
		}

		private void CountPointLocations(IVertexEnumerable points, bool isLeft, ref int inside, ref int onBoundary, ref int outside)
		{
			foreach (SPoint3D pt in points.Vertices)
			{
				int where = IsPointInside(pt, isLeft);
				if (where == 2) inside++;
				else if (where == 1) onBoundary++;
				else outside++;
			}
		}

		public int IsPointInside(SPoint3D pt, bool isLeft)
		{
			// Returns 0 outside, 1 on the surface and 2 inside, for caller coordinates. It reads
			// the hasBoundaryHit set by the count just taken, so no other count may run in
			// between.
			if (RightTraversalCount(pt, isLeft) == 0) return 0;
			if (ReadBoundaryHit()) return 1;
			return 2;
		}

		private bool IsPointOnSurface(SPoint3D pt, bool isLeft)
		{
			// Only facets in the point's own cell are tested. A facet counts when the point is in
			// its plane within tolerance and inside its triangle.
			double b1 = 0, b2 = 0, b3 = 0;
			foreach (Facet f in FacetsInBox(new BoundingBox(pt, pt)))
			{
				if (f.IsLeft == isLeft && f.PointInPlane(pt) && f.PointInside(pt, ref b1, ref b2, ref b3))
				{
					return true;
				}
			}
			return false;
		}

		private bool AnyPointOnSurface(IEnumerable<SPoint3D> points, bool isLeft)
		{
			foreach (SPoint3D pt in points)
			{
				if (IsPointOnSurface(pt, isLeft)) return true;
			}
			return false;
		}

		private void CountVertexSides(ref int leftInside, ref int leftOutside, ref int rightInside, ref int rightOutside)
		{
			// Vertices used only by right facets are classed against the left solid, and those
			// used only by left facets against the right. Positions are unmapped first because
			// IsPointInside maps them again.
			foreach (List<Vertex> cell in vertexGrid)
			{
				if (cell == null) continue;
				foreach (Vertex v in cell)
				{
					if (v.RightEdges.Count > 0)
					{
						if (v.LeftEdges.Count == 0)
						{
							if (IsPointInside(UnMap(v.Position), true) == 2) rightInside++;
							else rightOutside++;
						}
					}
					else if (v.LeftEdges.Count > 0)
					{
						if (IsPointInside(UnMap(v.Position), false) == 2) leftInside++;
						else leftOutside++;
					}
				}
			}
		}

		private int MaxLineDimension(MultiLineStringZ lines, bool isLeft)
		{
			// Highest LineDimension over all lines, or -1 when none touches; stops at 1, the
			// largest value LineDimension returns.
			int rtn = -1;
			foreach (LineStringZ line in lines._Objects)
			{
				int dim = LineDimension(line, isLeft);
				if (dim > rtn)
				{
					rtn = dim;
					if (dim == 1) return rtn;
				}
			}
			return rtn;
		}

		/// <summary>
		/// One point of contact gives 0 and a collinear overlap gives 1. Consecutive vertices are
		/// paired without wrap-around; a closed line string repeats its first point, so its
		/// closing segment is still tested.
		/// </summary>
		private int LineDimension(LineStringZ line, bool isLeft)
		{
			// Candidate facets come from the box around each segment, and only facets of side
			// isLeft are intersected.
			int rtn = -1;
			int n = line.VertexCount;
			for (int i = 0; i + 1 < n; i++)
			{
				SPoint3D p1 = line[i];
				SPoint3D p2 = line[i + 1];
				foreach (Facet f in FacetsInBox(new BoundingBox(p1, p2)))
				{
					if (f.IsLeft != isLeft) continue;
					IntersectionPoint[] ips = f.IntersectSegment(p1, p2);
					if (ips == null) continue;
					int dim = ips.GetLength(0) - 1;
					if (dim > rtn)
					{
						rtn = dim;
						if (rtn == 1) return rtn;
					}
				}
			}
			return rtn;
		}
		#endregion
		#region Cut points and paths
		private void ComputeCutPoints()
		{
			// For every left facet and each right facet in its box, intersects the pair, raises
			// boundaryDimension to the most contact seen, flags in-plane overlaps, and records the
			// crossing as segments shared by both facets.
			boundaryDimension = -1;
			foreach (Facet left in facetStore)
			{
				if (!left.IsLeft) continue;
				foreach (Facet right in FacetsInBox(left.Bounds()))
				{
					if (right.IsLeft) continue;
					IntersectionPoint[] ips = left.Intersect(right);
					if (ips == null || ips.GetLength(0) == 0) continue;
					int cnt = ips.GetLength(0);
					// The dimension only rises: one point gives 0, two give 1, and more give 2.
					if (boundaryDimension < 2)
					{
						if (cnt == 1)
						{
							if (boundaryDimension == -1) boundaryDimension = 0;
						}
						else if (cnt == 2)
						{
							if (boundaryDimension < 1) boundaryDimension = 1;
						}
						else
						{
							boundaryDimension = 2;
						}
					}
					// More than two points means the facets overlap in a plane, so both are
					// flagged for the coincidence pass in BooleanOperation and SplitClosed.
					if (cnt > 2)
					{
						left.SetType(FacetType.PossiblyCoincident);
						right.SetType(FacetType.PossiblyCoincident);
					}
					List<IntersectionSegment> segs = new List<IntersectionSegment>();
					// Points pair up as (0,1), (2,3) and so on, and an odd last point forms no
					// segment. Each end becomes a vertex merged within tolerance, and the same
					// segment objects go to both facets, which lets the right facets later follow
					// links built on the left.
					for (int i = 0; i + 1 < cnt; i += 2)
					{
						Vertex v1 = AddIntersectionVertex(ips[i].Point);
						Vertex v2 = AddIntersectionVertex(ips[i + 1].Point);
						AssignIntersectionEdges(left, right, ips, i, v1);
						AssignIntersectionEdges(left, right, ips, i + 1, v2);
						segs.Add(new IntersectionSegment(left, right, v1, v2));
					}
					left.AddCutPoints(segs);
					right.AddCutPoints(segs);
				}
			}
		}

		private static void AssignIntersectionEdges(Facet left, Facet right, IntersectionPoint[] ips, int index, Vertex v)
		{
			// Records the first left-facet edge and right-facet edge that a cut vertex lies on,
			// with its offset along each; later hits on the same vertex leave them as they are. An
			// edge number of -1 means the point is inside that facet, and nothing is recorded for
			// it. Retriangulate uses these edges to spot triangles lying along a side.
			if (v.LeftIntersectionEdge == null && ips[index].LhsEdgeNo != -1)
			{
				v.LeftIntersectionEdge = left.Edge(ips[index].LhsEdgeNo);
				v.LeftIntersectionPosition = ips[index].LhsEdgeOffset;
			}
			if (v.RightIntersectionEdge == null && ips[index].RhsEdgeNo != -1)
			{
				v.RightIntersectionEdge = right.Edge(ips[index].RhsEdgeNo);
				v.RightIntersectionPosition = ips[index].RhsEdgeOffset;
			}
		}

		private void BuildBoundaryPaths()
		{
			// Joins open per-facet paths into whole cut lines. It repeatedly takes the first
			// unvisited path among the left facets, grows it backward from its Start and forward
			// from its End, and stores the result as a ring when the two ends meet, otherwise as
			// an open path. A join is searched in the same facet when the join vertex is one of
			// its corners, otherwise in the left facets across the twins of its edges. A match
			// found the wrong way round is reversed.
			int firstIndex = 0;
			while (true)
			{
				Facet first = null;
				foreach (Facet f in facetStore)
				{
					if (f.IsLeft && f.Paths != null)
					{
						for (firstIndex = 0; firstIndex < f.Paths.Count; firstIndex++)
						{
							if (!f.Paths[firstIndex].Visited)
							{
								first = f;
								break;
							}
						}
					}
					if (first != null) break;
				}
				if (first == null) break;

				// extend backwards from the start of the path
				Facet head = first;
				int headIndex = firstIndex;
				while (true)
				{
					// Marking before searching keeps the path from matching itself.
					head.Paths[headIndex].Visited = true;
					Vertex joinVertex = head.Paths[headIndex].Start.V1;
					Facet prevFacet = null;
					int prevIndex = 0;
					if (head.Contains(joinVertex))
					{
						foreach (Edge e in joinVertex.LeftEdges)
						{
							if (e.LeftFacet != head) continue;
							for (int k = 0; k < head.Paths.Count; k++)
							{
								Path path = head.Paths[k];
								if (path.Visited) continue;
								if (path.End != null && path.End.V2 == joinVertex)
								{
									prevIndex = k;
									prevFacet = head;
									break;
								}
								if (path.Start.V1 == joinVertex)
								{
									path.Reverse();
									prevIndex = k;
									prevFacet = head;
									break;
								}
							}
							if (prevFacet == null) break;
						}
					}
					else
					{
						foreach (Edge e in head.Edges)
						{
							if (e.Other == null) continue;
							Facet neighbour = e.Other.LeftFacet;
							if (neighbour == null || neighbour.Paths == null) continue;
							for (int k = 0; k < neighbour.Paths.Count; k++)
							{
								Path path = neighbour.Paths[k];
								if (path.Visited) continue;
								if (path.End != null && path.End.V2 == joinVertex)
								{
									prevIndex = k;
									prevFacet = neighbour;
									break;
								}
								if (path.Start.V1 == joinVertex)
								{
									path.Reverse();
									prevIndex = k;
									prevFacet = neighbour;
									break;
								}
							}
							if (prevFacet != null) break;
						}
					}
					if (prevFacet == null) break;
					prevFacet.Paths[prevIndex].Visited = true;
					// Links the two segments both ways, so later walks by Next or Prev cross the
					// facet boundary.
					prevFacet.Paths[prevIndex].End.Next = head.Paths[headIndex].Start;
					head.Paths[headIndex].Start.Prev = prevFacet.Paths[prevIndex].End;
					head = prevFacet;
					headIndex = prevIndex;
				}

				// extend forwards from the end of the path
				Facet tail = first;
				int tailIndex = firstIndex;
				while (true)
				{
					tail.Paths[tailIndex].Visited = true;
					Vertex joinVertex = tail.Paths[tailIndex].End.V2;
					Facet nextFacet = null;
					int nextIndex = 0;
					if (tail.Contains(joinVertex))
					{
						foreach (Edge e in joinVertex.LeftEdges)
						{
							if (e.LeftFacet != tail) continue;
							for (int k = 0; k < tail.Paths.Count; k++)
							{
								Path path = tail.Paths[k];
								if (path.Visited) continue;
								if (path.Start.V1 == joinVertex)
								{
									nextIndex = k;
									nextFacet = tail;
									break;
								}
								if (path.End != null && path.End.V2 == joinVertex)
								{
									path.Reverse();
									nextIndex = k;
									nextFacet = tail;
									break;
								}
							}
							if (nextFacet == null) break;
						}
					}
					else
					{
						foreach (Edge e in tail.Edges)
						{
							if (e.Other == null) continue;
							Facet neighbour = e.Other.LeftFacet;
							if (neighbour == null || neighbour.Paths == null) continue;
							for (int k = 0; k < neighbour.Paths.Count; k++)
							{
								Path path = neighbour.Paths[k];
								if (path.Visited) continue;
								if (path.Start.V1 == joinVertex)
								{
									nextIndex = k;
									nextFacet = neighbour;
									break;
								}
								if (path.End != null && path.End.V2 == joinVertex)
								{
									path.Reverse();
									nextIndex = k;
									nextFacet = neighbour;
									break;
								}
							}
							if (nextFacet != null) break;
						}
					}
					if (nextFacet == null) break;
					nextFacet.Paths[nextIndex].Visited = true;
					nextFacet.Paths[nextIndex].Start.Prev = tail.Paths[tailIndex].End;
					tail.Paths[tailIndex].End.Next = nextFacet.Paths[nextIndex].Start;
					tail = nextFacet;
					tailIndex = nextIndex;
				}

				IntersectionSegment pathStart = head.Paths[headIndex].Start;
				IntersectionSegment pathEnd = tail.Paths[tailIndex].End;
				// Ends meeting at the same vertex close the ring; a Path with a null End marks a
				// ring, as in ComputePaths.
				if (pathEnd.V2 == pathStart.V1)
				{
					pathEnd.Next = pathStart;
					pathStart.Prev = pathEnd;
					intersectionPaths.Add(new Path(pathStart, null));
				}
				else
				{
					intersectionPaths.Add(new Path(pathStart, pathEnd));
				}
			}
		}
		#endregion
		#region Boundaries
		public MultiLineStringZ Boundary(bool isLeft)
		{
			if (isLeft) return LeftBoundary();
			return RightBoundary();
		}

		private bool IsLeftBoundaryEdge(Edge e)
		{
			// A boundary edge carries a left facet and has no twin owning a left facet, the same
			// test that IsClosed fails on.
			return e.LeftFacet != null && (e.Other == null || e.Other.LeftFacet == null);
		}

		private IList<Edge> LeftEdgesOf(Vertex v)
		{
			return v.LeftEdges;
		}

		private bool IsRightBoundaryEdge(Edge e)
		{
			return e.RightFacet != null && (e.Other == null || e.Other.RightFacet == null);
		}

		private IList<Edge> RightEdgesOf(Vertex v)
		{
			return v.RightEdges;
		}

		private MultiLineStringZ LeftBoundary()
		{
			// Traces the left boundary into rings. It takes any unmarked boundary edge, then from
			// each end vertex follows an unmarked boundary edge starting there until none remains.
			// The inner loop ends with current null, so the outer search stops once no unmarked
			// edge is found. A chain that stops short of its start is still closed by appending
			// its first point. Positions are the stored mapped ones.
			MultiLineStringZ rtn = new MultiLineStringZ();
			foreach (Edge e in edgeStore)
			{
				if (IsLeftBoundaryEdge(e)) e.Marked = false;
			}
			Edge current = null;
			while (true)
			{
				foreach (Edge e in edgeStore)
				{
					if (IsLeftBoundaryEdge(e) && !e.Marked)
					{
						e.Marked = true;
						current = e;
						break;
					}
				}
				if (current == null) break;
				LineStringZ line = new LineStringZ();
				line.Add(current.Vertex1.Position);
				line.Add(current.Vertex2.Position);
				do
				{
					Edge next = null;
					foreach (Edge e in LeftEdgesOf(current.Vertex2))
					{
						if (IsLeftBoundaryEdge(e) && !e.Marked)
						{
							e.Marked = true;
							// Skips a repeated point when consecutive vertices share a position.
							if (line[line.VertexCount - 1] != e.Vertex2.Position)
							{
								line.Add(e.Vertex2.Position);
							}
							next = e;
							break;
						}
					}
					current = next;
				} while (current != null);
				if (line[line.VertexCount - 1] != line[0])
				{
					line.Add(line[0]);
				}
				rtn.Add(line);
			}
			return rtn;
		}

		private MultiLineStringZ RightBoundary()
		{
			// Mirror of LeftBoundary for right facets.
			MultiLineStringZ rtn = new MultiLineStringZ();
			foreach (Edge e in edgeStore)
			{
				if (IsRightBoundaryEdge(e)) e.Marked = false;
			}
			Edge current = null;
			while (true)
			{
				foreach (Edge e in edgeStore)
				{
					if (IsRightBoundaryEdge(e) && !e.Marked)
					{
						e.Marked = true;
						current = e;
						break;
					}
				}
				if (current == null) break;
				LineStringZ line = new LineStringZ();
				line.Add(current.Vertex1.Position);
				line.Add(current.Vertex2.Position);
				do
				{
					Edge next = null;
					foreach (Edge e in RightEdgesOf(current.Vertex2))
					{
						if (IsRightBoundaryEdge(e) && !e.Marked)
						{
							e.Marked = true;
							if (line[line.VertexCount - 1] != e.Vertex2.Position)
							{
								line.Add(e.Vertex2.Position);
							}
							next = e;
							break;
						}
					}
					current = next;
				} while (current != null);
				if (line[line.VertexCount - 1] != line[0])
				{
					line.Add(line[0]);
				}
				rtn.Add(line);
			}
			return rtn;
		}

		public bool Intersects()
		{
			// True when any left and right facet cross each other. It is also true when one
			// surface is closed and the other shares vertices with it or lies inside it, judged by
			// the first vertex of each of the other side's facets.
			foreach (Facet left in facetStore)
			{
				if (!left.IsLeft) continue;
				foreach (Facet right in FacetsInBox(left.Bounds()))
				{
					if (right.IsLeft) continue;
					IntersectionPoint[] ips = left.Intersect(right);
					if (ips != null && ips.GetLength(0) != 0) return true;
				}
			}
			if (IsClosed(true))
			{
				foreach (Facet f in facetStore)
				{
					if (f.IsLeft) continue;
					if (f.Vertex1.LeftEdges.Count > 0 || CountTraversals(f.Vertex1.Position, true) != 0) return true;
				}
			}
			if (IsClosed(false))
			{
				foreach (Facet f in facetStore)
				{
					if (!f.IsLeft) continue;
					if (f.Vertex1.RightEdges.Count > 0 || CountTraversals(f.Vertex1.Position, false) != 0) return true;
				}
			}
			return false;
		}
		#endregion
		#region Cut And Fill
		public void CutAndFill(out IList<Geometry> cuts, out IList<Geometry> fills)
		{
			// Pairs each component with the one other-side component it shares cut edges with, and
			// emits each pair as one surface in caller coordinates. Each surface is labelled fill
			// or cut by which member lies higher and which side it came from. Components with no
			// match, or with more than one, are left out.
			cuts = new List<Geometry>();
			fills = new List<Geometry>();
			MakeConformable();
			// Sliver removal can split facets again, so it runs before components are counted.
			RemoveSlivers(0.999999999);
			int c1, c2;
			int cnt = CalculateComponents();
			TinZ tin;
			int c2i;
			bool[] done = new bool[cnt + 1];
			bool[] isLefts = new bool[cnt + 1];
			double[] minZ, maxZ;
			bool sense1, sense2;
			SPoint3D[] avs = new SPoint3D[cnt + 1];
			Geometry[] outlines = new Geometry[cnt + 1];
			maxZ = new double[cnt + 1];
			minZ = new double[cnt + 1];
			for (c1 = 1; c1 <= cnt; c1++)
			{
				done[c1] = false;
				isLefts[c1] = IsLeft(c1);
				avs[c1] = AverageDirection(c1);
				outlines[c1] = null;
				ZRange(c1, out minZ[c1], out maxZ[c1]);
			}
			for (c1 = 1; c1 <= cnt; c1++)
			{
				if (done[c1]) continue;
				// -1 means no partner and -2 means more than one; both skip the component. The
				// partner is marked done, so it is not taken as the first member of another pair.
				c2i = MatchingComponent(c1);
				if (c2i >= 0)
				{
					done[c2i] = true;
					tin = new TinZ();
					tin.Vertices.Bounds = gridBounds;
					bool? overside = ComponentsOriented(c1, c2i);
					// c1 counts as higher when either its lowest or its highest Z exceeds the
					// partner's; only then does an upward average normal (Z > 0) flip c1's facets.
					if (minZ[c1] > minZ[c2i] || maxZ[c1] > maxZ[c2i])
					{
						sense1 = true;
						sense2 = avs[c1].Z > 0;
					}
					else
					{
						sense1 = false;
						sense2 = false;
					}
					foreach (Facet f in facetStore)
					{
						if (f.Component == c1)
						{
							if (sense2)
							{
								tin.TryAddFacet(UnMap(f.Vertex1.Position), UnMap(f.Vertex3.Position), UnMap(f.Vertex2.Position));
							}
							else
							{
								tin.TryAddFacet(UnMap(f.Vertex1.Position), UnMap(f.Vertex2.Position), UnMap(f.Vertex3.Position));
							}
						}
						if (f.Component == c2i)
						{
							// The partner's winding depends on ComponentsOriented agreeing with
							// sense2; an unknown orientation (null) keeps the partner as stored.
							if ((overside == true && sense2) || (overside == false && !sense2))
							{
								tin.TryAddFacet(UnMap(f.Vertex1.Position), UnMap(f.Vertex3.Position), UnMap(f.Vertex2.Position));
							}
							else
							{
								tin.TryAddFacet(UnMap(f.Vertex1.Position), UnMap(f.Vertex2.Position), UnMap(f.Vertex3.Position));
							}
						}
					}
					outlines[c1] = tin;
					// A left component that is higher, or a right component that is not, is a
					// fill; otherwise it is a cut.
					if ((isLefts[c1] && sense1) || (!isLefts[c1] && !sense1))
					{
						fills.Add((Geometry)tin);
					}
					else
					{
						cuts.Add((Geometry)tin);
					}
				}
			}
		}

		public bool IsLeft(int component)
		{
			// Side of the first facet found in the component; false if it has none.
			foreach (Facet f in facetStore)
			{
				if (f.Component == component)
				{
					return f.IsLeft;
				}
			}
			return false;
		}

		public void ZRange(int component, out double min, out double max)
		{
			// Z extent over the component's facet vertices, in stored mapped coordinates. An empty
			// component leaves min at double.MaxValue and max at double.MinValue.
			max = double.MinValue;
			min = double.MaxValue;
			foreach (Facet f in facetStore)
			{
				if (f.Component == component)
				{
					max = Math.Max(max, f.Vertex1.Position.Z);
					max = Math.Max(max, f.Vertex2.Position.Z);
					max = Math.Max(max, f.Vertex3.Position.Z);
					min = Math.Min(min, f.Vertex1.Position.Z);
					min = Math.Min(min, f.Vertex2.Position.Z);
					min = Math.Min(min, f.Vertex3.Position.Z);
				}
			}
		}

		public SPoint3D AverageDirection(int component)
		{
			// Sum of unit facet normals, so each facet counts equally whatever its area, then
			// normalised.
			SPoint3D rtn = new SPoint3D();
			foreach (Facet f in facetStore)
			{
				if (f.Component == component)
				{
					rtn += f.Normal;
				}
			}
			return rtn.Normalize();
		}

		public bool? ComponentsOriented(int c1, int c2)
		{
			// Looks along c1's cut edges for c2: c2 owning the same edge object gives false, c2
			// owning the twin gives true, and no contact gives null. The first edge that decides
			// wins.
			foreach (Facet f in facetStore)
			{
				if (f.Component == c1)
				{
					foreach (Edge e in f.Edges)
					{
						if (e.IsIntersection)
						{
							if ((e.LeftFacet != null && e.LeftFacet.Component == c2) ||
								(e.RightFacet != null && e.RightFacet.Component == c2))
							{
								return false;
							}
							if (e.Other != null)
							{
								if ((e.Other.LeftFacet != null && e.Other.LeftFacet.Component == c2) ||
								(e.Other.RightFacet != null && e.Other.RightFacet.Component == c2))
								{
									return true;
								}
							}
						}
					}
				}
			}
			return null;
		}

		public int MatchingComponent(int component)
		{
			// Intersects, over every cut edge of the component, the sets of opposite-side
			// components found on that edge and its twin. If the edges give {3, 5} and then {3},
			// the result is 3. Returns the single survivor, -1 for none and -2 for several. When
			// the running set empties, the next edge's list seeds it afresh.
			List<int> common = new List<int>();
			List<int> rhsFacets = new List<int>();
			int i;
			foreach (Facet f in facetStore)
			{
				if (f.Component != component) continue;
				foreach (Edge e in f.Edges)
				{
					if (!e.IsIntersection) continue;
					rhsFacets.Clear();
					CollectComponents(component, rhsFacets, e, !f.IsLeft);
					if (common.Count == 0)
					{
						common.AddRange(rhsFacets);
					}
					else
					{
						i = 0;
						while (i < common.Count)
						{
							if (rhsFacets.Contains(common[i]))
							{
								i++;
								continue;
							}
							common.RemoveAt(i);
						}
					}
				}
			}
			if (common.Count == 0) return -1;
			if (common.Count == 1) return common[0];
			return -2;
		}

		private static void CollectComponents(int component, List<int> others, Edge e, bool isLeft)
		{
			// Checks the edge and then its twin. When the left slot belongs to the component, the
			// right slot's component is added if its side matches isLeft; otherwise the left
			// slot's own component is added if its side matches.
			if (e.LeftFacet != null)
			{
				if (e.LeftFacet.Component == component)
				{
					if (e.RightFacet != null && e.RightFacet.IsLeft == isLeft)
					{
						others.Add(e.RightFacet.Component);
					}
				}
				else if (e.LeftFacet.IsLeft == isLeft)
				{
					others.Add(e.LeftFacet.Component);
				}
			}
			if (e.Other != null && e.Other.LeftFacet != null)
			{
				if (e.Other.LeftFacet.Component == component)
				{
					if (e.Other.RightFacet != null && e.Other.RightFacet.IsLeft == isLeft)
					{
						others.Add(e.Other.RightFacet.Component);
					}
				}
				else if (e.Other.LeftFacet.IsLeft == isLeft)
				{
					others.Add(e.Other.LeftFacet.Component);
				}
			}
		}
		#endregion
		#region Mapping onto [0, :]3 space
		public SPoint3D Map(SPoint3D pt)
		{
			// Geometry is held in gridBounds' mapped space. Most public methods that take caller
			// points call Map, and surfaces built for output call UnMap.
			return gridBounds.Map(pt);
		}
		public SPoint3D UnMap(SPoint3D pt)
		{
			return gridBounds.UnMap(pt);
		}
		#endregion
		#region Validation
		public void Validate()
		{
			// Throws at the first deleted facet still stored, or at the first broken facet or edge
			// link.
			foreach (Facet f in facetStore)
			{
				if (f.Deleted)
				{
					throw new SpatialVUException("Deleted facet in list");
				}
				f.Validate();
			}
			foreach (Edge e in edgeStore)
			{
				e.Validate();
			}
		}

		public string FacetsCsv()
		{
			// CSV of every facet as a closed Tin Z ring repeating Vertex1, with side (1 for left),
			// component and type; positions are the stored mapped ones.
			StringBuilder sb = new StringBuilder("\"Geometry\",");
			sb.Append("\"Left\",");
			sb.Append("\"Component\",");
			sb.Append("\"Type\"");
			sb.Append("\r\n");
			foreach (Facet f in Facets)
			{
				sb.Append("\"Tin Z(((");
				sb.Append(f.Vertex1.Position.ToString());
				sb.Append(',');
				sb.Append(f.Vertex2.Position.ToString());
				sb.Append(',');
				sb.Append(f.Vertex3.Position.ToString());
				sb.Append(',');
				sb.Append(f.Vertex1.Position.ToString());
				sb.Append(")))\",");
				sb.Append(f.IsLeft ? "1" : "0");
				sb.Append(',');
				sb.Append(f.Component.ToString());
				sb.Append(',');
				sb.Append(f.Type.ToString());
				sb.Append("\r\n");
			}
			return sb.ToString();
		}

		public string EdgesCsv()
		{
			// CSV of every edge as a two-point line with its intersection flag, 1 or 0.
			StringBuilder sb = new StringBuilder("\"Geometry\",");
			sb.Append("\"Intersection\"");
			sb.Append("\r\n");
			foreach(Edge e in Edges)
			{
				sb.Append("\"LineString Z(");
				sb.Append(e.Vertex1.Position.ToString());
				sb.Append(',');
				sb.Append(e.Vertex2.Position.ToString());
				sb.Append(")\",");
				sb.Append(e.IsIntersection ? "1" : "0");
				sb.Append("\r\n");
			}
			return sb.ToString();
		}

		public void TestAddRemove()
		{
			// Removes and re-adds each facet in turn, checking after each step that both sides
			// keep their closure and that Validate passes. A copy of the store is iterated because
			// RemoveFacet and AddFacet change it. Re-added facets are new objects with default
			// type, component and flags.
			List<Facet> lst = new List<Facet>(facetStore);
			bool cLeft = IsClosed(true);
			bool cRight = IsClosed(false);
			foreach(Facet f in lst)
			{
				RemoveFacet(f);
				AddFacet(f.Vertex1, f.Vertex2, f.Vertex3, f.IsLeft);
				if (IsClosed(false) != cRight || IsClosed(true) != cLeft)
				{
					throw new SpatialVUException("AddRemove broke closure");
				}
				Validate();
			}
			if (IsClosed(false) != cRight || IsClosed(true) != cLeft)
			{
				throw new SpatialVUException("AddRemove broke closure");
			}
		}

		#endregion
		#region Edge
		/// <summary>
		/// Directed edge from Vertex1 to Vertex2 with one owner slot per side; its twin, if any,
		/// runs the other way.
		/// </summary>
		public sealed class Edge
		{
			private Vertex startVertex, endVertex;
			private Edge otherEdge;
			private Facet leftOwner, rightOwner;
			/// <summary>
			/// Scratch flag for LeftBoundary and RightBoundary, reset on boundary edges at the
			/// start of each trace.
			/// </summary>
			public bool Marked;
			private bool intersects = false;
			/// <summary>
			/// The edge joins the list of edges leaving v1 for its side; v2's lists are untouched.
			/// </summary>
			internal Edge(Vertex v1, Vertex v2, bool isLeft)
			{
				startVertex = v1;
				endVertex = v2;
				if (isLeft)
				{
					v1.LeftEdges.Add(this);
				}
				else
				{
					v1.RightEdges.Add(this);
				}
			}
			public Vertex Vertex1
			{
				get { return startVertex; }
			}
			public Vertex Vertex2
			{
				get { return endVertex; }
			}
			public Edge Other
			{
				get { return otherEdge; }
			}
			internal void SetOther(Edge e)
			{
				otherEdge = e;
			}
			public Facet LeftFacet
			{
				get { return leftOwner; }
			}
			internal void SetLeftFacet(Facet f)
			{
				leftOwner = f;
			}
			public Facet RightFacet
			{
				get { return rightOwner; }
			}
			internal void SetRightFacet(Facet f)
			{
				rightOwner = f;
			}
			public double Length()
			{
				return (startVertex.Position - endVertex.Position).Length();
			}
			public double LengthSquared()
			{
				return (startVertex.Position - endVertex.Position).LengthSquared();
			}

			public override string ToString()
			{
				return Vertex1.ToString() + " - " + Vertex2.ToString();
			}

			#region Intersections
			public bool IsIntersection
			{
				get { return intersects; }
				set { intersects = value; }
			}
			#endregion
			public void Validate()
			{
				// Checks that the edge is not a loop and that its twin points back and runs the
				// reverse way.
				if (startVertex == endVertex)
				{
					throw new SpatialVUException("Degenerate edge");
				}
				if (otherEdge != null)
				{
					if (otherEdge.otherEdge != this)
					{
						throw new SpatialVUException("Edges other invalid");
					}
					if (otherEdge.Vertex1 != endVertex || otherEdge.Vertex2 != startVertex)
					{
						throw new SpatialVUException("Onvalid other");
					}
				}
			}
		}
		#endregion
		#region Vertex
		/// <summary>
		/// A point holding the edges that start at it, one list per side; an edge shared by both
		/// sides appears in both lists. The intersection fields are filled by
		/// AssignIntersectionEdges for cut vertices.
		/// </summary>
		public sealed class Vertex
		{
			private SPoint3D storedPosition;
			public Edge LeftIntersectionEdge;
			public double LeftIntersectionPosition;
			public Edge RightIntersectionEdge;
			public double RightIntersectionPosition;
			public bool IntersectionPoint;
			private List<Edge> leftEdgeList = new List<Edge>();
			private List<Edge> rightEdgeList = new List<Edge>();
			#region constructor
			internal Vertex(SPoint3D pt)
			{
				storedPosition = pt;
			}
			#endregion
			#region Properties
			public SPoint3D Position
			{
				get { return storedPosition; }
			}
			internal void SetPosition(SPoint3D pt)
			{
				storedPosition = pt;
			}
			#endregion
			public IList<Edge> LeftEdges
			{
				get { return leftEdgeList; }
			}

			public IList<Edge> RightEdges
			{
				get { return rightEdgeList; }
			}

			public override string ToString()
			{
				return Position.ToString();
			}

			public override int GetHashCode()
			{
				// The hash follows Position while equality stays by reference. This is consistent
				// only while the position is not changed through SetPosition during the vertex's
				// time in a hashed collection.
				return this.Position.GetHashCode();
			}

			public void Validate()
			{
				// Every listed edge must start here and have an owner of the matching side.
				foreach (Edge e in leftEdgeList)
				{
					if (e.Vertex1 != this) throw new SpatialVUException("Vertex edges has invalid edge");
					if (e.LeftFacet == null) throw new SpatialVUException("Left edges has edge with no left facet");
					if(!e.LeftFacet.IsLeft) throw new SpatialVUException("Left edges has edge with right left facet");
				}
				foreach (Edge e in rightEdgeList)
				{
					if (e.Vertex1 != this) throw new SpatialVUException("Vertex edges has invalid edge");
					if (e.RightFacet == null) throw new SpatialVUException("Right edges has edge with no right facet");
					if (e.RightFacet.IsLeft) throw new SpatialVUException("Right edges has edge with left right facet");
				}
			}
		}
		#endregion
		#region Facet
		/// <summary>
		/// New facets start as Normal, the default value. ComputeCutPoints sets PossiblyCoincident
		/// on in-plane overlaps, the coincidence pass resolves them, and BooleanOperation never
		/// outputs Ignore facets.
		/// </summary>
		public enum FacetType : byte { Normal, Coincident, CoincidentReverse, PossiblyCoincident, Ignore };
		public sealed partial class Facet
		{
			private FacetType facetType;
			bool isLeftSide;
			private Edge firstEdge, secondEdge, thirdEdge;
			SPoint3D normalVector;
			public long Sentinal; // the following are used for marking
			public long LocalSentinalValue;
			public bool Deleted;
			/// <summary>
			/// Null until the first AddCutPoints; MakeConformable treats a non-null list as a cut
			/// facet.
			/// </summary>
			private List<IntersectionSegment> cutSegments;
			/// <summary>
			/// Filled by ComputePaths; null when the facet has no cuts.
			/// </summary>
			public List<Path> Paths;
			/// <summary>
			/// Vertex2 - Vertex1 and Vertex3 - Vertex1, fixed at construction. CountCrossings uses
			/// them, so they hold only while the vertices keep their positions.
			/// </summary>
			private SPoint3D edgeVector01, edgeVector02;

			#region Constructor
			internal Facet(Edge e1, Edge e2, Edge e3, bool isLeft)
			{
				// The three edges must chain head to tail, each edge's end being the next one's
				// start; Validate checks this.
				isLeftSide = isLeft;
				firstEdge = e1;
				secondEdge = e2;
				thirdEdge = e3;
				edgeVector01 = secondEdge.Vertex1.Position - Edge1.Vertex1.Position;
				edgeVector02 = thirdEdge.Vertex1.Position - Edge1.Vertex1.Position;
				if (isLeftSide)
				{
					e1.SetLeftFacet(this);
					e2.SetLeftFacet(this);
					e3.SetLeftFacet(this);
				}
				else
				{
					e1.SetRightFacet(this);
					e2.SetRightFacet(this);
					e3.SetRightFacet(this);
				}
			}
			#endregion
			#region Properties

			public FacetType Type
			{
				get { return facetType; }
			}
			internal void SetType(FacetType t)
			{
				facetType = t;
			}

			public bool IsLeft
			{
				get { return isLeftSide; }
			}

			public Edge Edge1
			{
				get { return firstEdge; }
			}

			public Edge Edge2
			{
				get { return secondEdge; }
			}

			public Edge Edge3
			{
				get { return thirdEdge; }
			}
			#endregion
			#region Edges
			public IEnumerable<Edge> Edges
			{
				get
				{
					yield return firstEdge;
					yield return secondEdge;
					yield return thirdEdge;
				}
			}

			public Edge Edge(int i)
			{
				if (i == 0) return Edge1;
				if (i == 1) return Edge2;
				if (i == 2) return Edge3;
				throw new SpatialVUException("Invalid edge index");
			}

			public int IndexOf(Edge edge)
			{
				// Matches by reference; returns -1 when the edge is not one of this facet's.
				if (edge == firstEdge) return 0;
				if (edge == secondEdge) return 1;
				if (edge == thirdEdge) return 2;
				return -1;
			}
			#endregion
			#region Vertices
			public bool ContainsVertex(Vertex v)
			{
				return firstEdge.Vertex1 == v || secondEdge.Vertex1 == v || thirdEdge.Vertex1 == v;
			}
			public Vertex Vertex(int index)
			{
				if (index == 0) return Vertex1;
				if (index == 1) return Vertex2;
				if (index == 2) return Vertex3;
				throw new SpatialVUException("Invalid vertex index");
			}

			public Vertex Vertex1
			{
				get { return firstEdge.Vertex1; }
			}

			public Vertex Vertex2
			{
				get { return secondEdge.Vertex1; }
			}

			public Vertex Vertex3
			{
				get { return thirdEdge.Vertex1; }
			}

			public double Area()
			{
				return ((Vertex2.Position - Vertex1.Position) *
					(Vertex3.Position - Vertex1.Position)).Length() / 2;
			}

			public double Perimeter()
			{
				return Edge1.Length() + Edge2.Length() + Edge3.Length();
			}

			public double FlatNess()
			{
				// Longest edge over the sum of the other two: 1 for a collinear triangle, 0.5 for
				// an equilateral one, 5/7 for a 3-4-5 triangle. The two conditional swaps leave
				// the longest length in e0.
				double e0, e1, e2;
				e0 = firstEdge.Length();
				e1 = secondEdge.Length();
				e2 = thirdEdge.Length();
				if (e0 < e1) { double t = e0; e0 = e1; e1 = t; }
				if (e0 < e2) { double t = e0; e0 = e2; e2 = t; }
				return e0 / (e1 + e2);
			}

			public Vertex this[int index]
			{
				get
				{
					switch (index)
					{
						case 0: return Vertex1;
						case 1: return Vertex2;
						case 2: return Vertex3;
					}
					throw new SpatialVUException("Vertex index out of range");
				}
			}
			#endregion

			#region Normal
			public void CalcNormal()
			{
				// Unit cross product of the first two sides, by the right-hand rule over Vertex1,
				// Vertex2, Vertex3.
				normalVector = (Vertex2.Position - Vertex1.Position) * (Vertex3.Position - Vertex1.Position);
				double v = normalVector.Length();
				normalVector.X /= v;
				normalVector.Y /= v;
				normalVector.Z /= v;
			}
			public SPoint3D Normal
			{
				get { return normalVector; }
			}
			#endregion
			#region Intersections
			public IList<IntersectionSegment> CutPoints
			{
				get { return cutSegments; }
			}

			public void ComputePaths()
			{
				// Chains this facet's cut segments into Paths, after dropping point segments that
				// touch another segment. A left facet builds chains itself, growing each from an
				// unvisited segment backward and then forward and swapping segments to match
				// direction. A right facet instead follows the Next and Prev links made by the
				// left pass, staying on segments whose RhsFacet is this facet. A chain whose ends
				// meet is stored with End null.
				if (cutSegments == null)
				{
					Paths = null;
					return;
				}
				// remove single points
				int i = 0;
				IntersectionSegment os;
				while (true)
				{
					os = null;
					while (i < cutSegments.Count)
					{
						IntersectionSegment f = cutSegments[i];
						if (f.V1 == f.V2)
						{
							os = f;
							break;
						}
						i++;
					}
					if (os == null) break;
					bool redo = false;
					for (int j = 0; j < cutSegments.Count; j++)
					{
						if (i == j) continue;
						// A point cut sitting at an end of another segment adds nothing and is
						// removed. i is kept, so the segment shifted into its place is examined
						// next.
						if (cutSegments[j].V1 == os.V1 || (cutSegments[j].V2 == os.V1))
						{
							cutSegments.RemoveAt(i);
							redo = true;
							break;
						}
					}
					if (!redo) i++;
				}
				Paths = new List<Path>();
				if(IsLeft)
				{
					while (true)
					{
						IntersectionSegment start = null;
						foreach (IntersectionSegment f in CutPoints)
						{
							if (!f.Visited)
							{
								start = f;
								break;
							}
						}
						if (start == null)
						{
							break;
						}
						start.Visited = true;
						IntersectionSegment prev = start, end;

						do
						{
							end = null;
							// Backward growth: a segment ending where prev starts is linked before
							// it, and one starting there is swapped first, which also swaps its
							// links.
							foreach (IntersectionSegment f in CutPoints)
							{
								if (!f.Visited)
								{
									if (f.V2 == prev.V1)
									{
										end = f;
										end.Next = prev;
										prev.Prev = end;
										break;
									}
									if(f.V1 == prev.V1)
									{
										f.Swap();
										end = f;
										end.Next = prev;
										prev.Prev = end;
										break;
									}
								}
							}
							if (end != null)
							{
								prev = end;
								prev.Visited = true;
							}
						} while (end != null);
						IntersectionSegment begin = start;
						do
						{
							end = null;
							foreach (IntersectionSegment f in CutPoints)
							{
								if (!f.Visited)
								{
									if (f.V1 == begin.V2)
									{
										end = f;
										begin.Next = end;
										end.Prev = begin;
										break;
									}
									if (f.V2 == begin.V2)
									{
										f.Swap();
										end = f;
										begin.Next = end;
										end.Prev = begin;
										break;
									}
								}
							}
							if (end != null)
							{
								begin = end;
								begin.Visited = true;
							}
						} while (end != null);
						// Ends meeting close the loop, and begin becomes null so the Path records
						// a ring.
						if (begin.V2 == prev.V1)
						{
							begin.Next = prev;
							prev.Prev = begin;
							begin = null;
						}
						Paths.Add(new Path(prev, begin));
					}
				}
				else
				{
					// These segments are shared with the left facets' pass, so their Visited flags
					// are cleared before this walk.
					foreach (IntersectionSegment i1 in cutSegments) i1.Visited = false;
					while (true)
					{
						IntersectionSegment start = null;
						foreach (IntersectionSegment i1 in cutSegments)
						{
							if (!i1.Visited)
							{
								start = i1;
								break;
							}
						}
						if (start == null)
						{
							break;
						}
						IntersectionSegment prev = start;
						prev.Visited = true;
						while(prev.Prev != null && prev.Prev.RhsFacet == this && !prev.Prev.Visited)
						{
							prev = prev.Prev;
							prev.Visited = true;
						}

						IntersectionSegment begin = start;
						while (begin.Next != null && begin.Next.RhsFacet == this && !begin.Next.Visited)
						{
							begin = begin.Next;
							begin.Visited = true;
						}
						if (begin.Next == prev)
						{
							begin = null;
						}
						Paths.Add(new Path(prev, begin));
					}
				}
			}

			public void AddCutPoints(IEnumerable<IntersectionSegment> list)
			{
				// Skips segments equal to ones already held, meaning the same vertices in either
				// order; a null list changes nothing.
				if (list == null) return;
				if (cutSegments == null)
				{
					cutSegments = new List<IntersectionSegment>();
				}
				foreach (IntersectionSegment s in list)
				{
					if (cutSegments.Contains(s)) continue;
					cutSegments.Add(s);
				}
			}
			#endregion
			/// <summary>
			/// Same orientation within tolerance and Vertex1 offset along the normal below tol in
			/// magnitude.
			/// </summary>
			public bool Coplanar(Facet rhs)
			{
				double tol = Parameters.TheParameters.TOLERANCE3D;
				if (Math.Abs(Normal.Dot(rhs.Normal) - 1) > tol) return false;
				// same plane
				SPoint3D sep = this.Vertex1.Position - rhs.Vertex1.Position;
				double len = sep.Length();
				if (len < tol) return true;
				sep /= len;
				if (Math.Abs(sep.Dot(Normal)) < tol) return true;
				return false;
			}

			public IntersectionPoint[] Intersect(Facet rhs)
			{
				// Intersects this facet with rhs by cutting each rhs edge against this facet and
				// each of its own edges against rhs. A single hit means an edge pierces the other
				// triangle and is kept apart as adjoining; a two-point hit means an edge lies in
				// the other plane and is kept as a pair. Two triangles crossing transversally give
				// two piercing points, which form one pair. Returns the list of points, or null
				// when there are none.
				List<IntersectionPoint> rtn = new List<IntersectionPoint>();
				List<IntersectionPoint> adjoining = new List<IntersectionPoint>();
				IntersectionPoint[] lst;
				for (int i = 0; i < 3; i++)
				{
					lst = IntersectSegment(rhs[i].Position, rhs[(i + 1) % 3].Position);
					if (lst != null)
					{
						int m = lst.GetLength(0);
						for (int k = 0; k < m; k++)
						{
							// IntersectionPoint is a struct; array elements are changed in place
							// here, so these writes stick.
							lst[k].RhsEdgeNo = i;
						}
						if (lst.GetLength(0) == 1)
						{
							adjoining.Add(lst[0]);
						}
						else
						{
							for (int k = 0; k < m; k++)
							{
								rtn.Add(lst[k]);
							}
						}
					}
				}
				for (int i = 0; i < 3; i++)
				{
					lst = rhs.IntersectSegment(this[i].Position, this[(i + 1) % 3].Position);
					if (lst != null)
					{
						int m = lst.GetLength(0);
						for (int k = 0; k < m; k++)
						{
							// The hit was computed with rhs as the facet, so Swap moves its edge
							// data to the Rhs fields before this facet's edge number is written.
							lst[k].Swap();
							lst[k].LhsEdgeNo = i;
						}
						if (lst.GetLength(0) == 1)
						{
							adjoining.Add(lst[0]);
						}
						else
						{
							for (int k = 0; k < m; k++)
							{
								rtn.Add(lst[k]);
							}
						}
					}
				}
				RemoveDuplicatePoints(adjoining);
				// When pairs are present, each adjoining point becomes a zero-length pair;
				// otherwise the adjoining points form the list, and a lone one is doubled into a
				// pair.
				if (rtn.Count > 0)
				{
					foreach (IntersectionPoint ip in adjoining)
					{
						rtn.Add(ip);
						rtn.Add(ip);
					}
				}
				else
				{
					rtn.AddRange(adjoining);
					if (adjoining.Count == 1) rtn.AddRange(adjoining);
				}
				if (rtn.Count > 0)
				{
					// Drops a pair that repeats another pair in either order, or a zero-length
					// pair lying on an end of another pair; i stays put after a removal because
					// the next pair moves into place.
					int i = 0;
					while (i + 1 < rtn.Count)
					{
						bool removed = false;
						for (int j = 0; j + 1 < rtn.Count; j += 2)
						{
							if (j == i) continue;
							IntersectionPoint ip = rtn[i];
							if (ip.Point.PracticallyEqual(rtn[j].Point, Parameters.TheParameters.TOLERANCE3D))
							{
								ip = rtn[i + 1];
								if (ip.Point.PracticallyEqual(rtn[j + 1].Point, Parameters.TheParameters.TOLERANCE3D))
								{
									removed = true;
									break;
								}
							}
							ip = rtn[i];
							if (ip.Point.PracticallyEqual(rtn[j + 1].Point, Parameters.TheParameters.TOLERANCE3D))
							{
								ip = rtn[i + 1];
								if (ip.Point.PracticallyEqual(rtn[j].Point, Parameters.TheParameters.TOLERANCE3D))
								{
									removed = true;
									break;
								}
							}
							ip = rtn[i];
							if (ip.Point.PracticallyEqual(rtn[i + 1].Point, Parameters.TheParameters.TOLERANCE3D))
							{
								if (rtn[i].Point.PracticallyEqual(rtn[j].Point, Parameters.TheParameters.TOLERANCE3D) || rtn[i].Point.PracticallyEqual(rtn[j + 1].Point, Parameters.TheParameters.TOLERANCE3D))
								{
									removed = true;
									break;
								}
							}
						}
						if (removed)
						{
							rtn.RemoveAt(i);
							rtn.RemoveAt(i);
						}
						else
						{
							i += 2;
						}
					}
					return rtn.ToArray();
				}
				return null;
			}

			private static void RemoveDuplicatePoints(List<IntersectionPoint> lst)
			{
				// Removes a point whenever another point within tolerance remains, so only the
				// last of a cluster survives: [a, a', b] with a near a' becomes [a', b].
				int i = 0;
				while (i < lst.Count)
				{
					bool removed = false;
					for (int j = 0; j < lst.Count; j++)
					{
						if (j == i) continue;
						IntersectionPoint ip = lst[i];
						if (ip.Point.PracticallyEqual(lst[j].Point, Parameters.TheParameters.TOLERANCE3D))
						{
							removed = true;
							break;
						}
					}
					if (removed)
					{
						lst.RemoveAt(i);
					}
					else
					{
						i++;
					}
				}
			}
			#region PointInPlane
			public bool PointInPlane(SPoint3D pt)
			{
				// Tests the unit direction from Vertex1 against the normal, so the allowed offset
				// from the plane grows with distance from Vertex1: with tolerance 0.001, a point
				// at distance 10 may sit about 0.01 off the plane.
				SPoint3D sep = pt - Vertex1.Position;
				double len = sep.Length();
				if (len < Parameters.TheParameters.TOLERANCE3D) return true;
				sep /= len;
				if (Math.Abs(sep.Dot(Normal)) < Parameters.TheParameters.TOLERANCE3D) return true;
				return false;
			}
			#endregion
			#region PointInside
			public bool PointInside(SPoint3D pt, ref double b1, ref double b2, ref double b3)
			{
				// Barycentric test in the facet plane using the in-plane perpendiculars Normal ×
				// side; the point's offset along the normal is ignored. b2 and b3 are the weights
				// of Vertex2 and Vertex3, and b1 the remainder; a degenerate facet gives false.
				SPoint3D V0V1 = Vertex2.Position - Vertex1.Position;
				SPoint3D V0V2 = Vertex3.Position - Vertex1.Position;
				SPoint3D P = pt - Vertex1.Position;
				SPoint3D D1 = Normal * V0V1;
				b3 = V0V2.Dot(D1);
				if (Math.Abs(b3) < Parameters.TheParameters.TOLERANCE3D)  return false;
				b3 = P.Dot(D1) / b3;
				if (b3 < -Parameters.TheParameters.TOLERANCE3D || b3 > (1 + Parameters.TheParameters.TOLERANCE3D)) return false;
				SPoint3D D2 = Normal * V0V2;
				b2 = V0V1.Dot(D2);
				if (Math.Abs(b2) < Parameters.TheParameters.TOLERANCE3D) return false;
				b2 = P.Dot(D2) / b2;
				if (b2 < -Parameters.TheParameters.TOLERANCE3D || b2 > (1 + Parameters.TheParameters.TOLERANCE3D)) return false;
				b1 = 1 - b2 - b3;
				if (b1 < -Parameters.TheParameters.TOLERANCE3D || b1 > (1 + Parameters.TheParameters.TOLERANCE3D)) return false;
				return true;
			}
			#endregion
			#region Intersect
			internal IntersectionPoint[] IntersectSegment(SPoint3D pt1, SPoint3D pt2)
			{
				// Intersects segment pt1-pt2 with this facet, returning one or two points, or
				// null.
				double tol = Parameters.TheParameters.TOLERANCE3D;
				SPoint3D dir = pt2 - pt1;
				// calculate distance from pt1 of triangle
				double d = dir.Dot(Normal);
				// Not parallel: d is the segment parameter of the plane hit and must lie within
				// [-tol, 1+tol]. In this branch b3 is the weight of Vertex2 and b2 the weight of
				// Vertex3, the reverse of PointInside.
				if (Math.Abs(d) > tol)
				{
					SPoint3D V0W0 = pt1 - Vertex1.Position;
					d = -V0W0.Dot(Normal) / d;
					if (d < -tol || d > (1.0 + tol))
					{
						return null;
					}
					SPoint3D V0V1 = Vertex2.Position - Vertex1.Position;
					SPoint3D V0V2 = Vertex3.Position - Vertex1.Position;
					SPoint3D w1 = dir * V0V1;
					double b2 = V0W0.Dot(w1) / V0V2.Dot(w1);
					if (b2 < -tol || b2 > (1.0 + tol))
					{
						return null;
					}
					SPoint3D w2 = dir * V0V2;
					double b3 = V0W0.Dot(w2) / V0V1.Dot(w2);
					if (b3 < -tol || b3 > (1.0 + tol))
					{
						return null;
					}
					double b1 = 1.0 - b3 - b2;
					if (b1 < -tol || b1 > (1.0 + tol))
					{
						return null;
					}

					IntersectionPoint ip = new IntersectionPoint();
					ip.Point = pt1 + dir * d;
					ip.LhsEdgeNo = -1;
					ip.LhsEdgeOffset = 0;
					// A near-zero weight puts the point on an edge. Vertex3's weight near zero
					// means edge 0 (Vertex1 to Vertex2) with offset b3; Vertex2's weight near zero
					// means edge 2 (Vertex3 to Vertex1) with offset 1 - b2; b1 near zero means
					// edge 1 with offset b2. RhsEdgeOffset holds d, the position along the
					// segment.
					if (b2 < tol)
					{
						ip.LhsEdgeNo = 0;
						ip.LhsEdgeOffset = b3;
					}
					else if (b3 < tol)
					{
						ip.LhsEdgeNo = 2;
						ip.LhsEdgeOffset = 1 - b2;
					}
					else if (b1 < tol)
					{
						ip.LhsEdgeNo = 1;
						ip.LhsEdgeOffset = b2;
					}
					ip.RhsEdgeOffset = d;
					ip.RhsEdgeNo = -1;
					return new IntersectionPoint[] { ip };
				}
				// Parallel to the plane: the code continues only if pt1 lies in it, using the same
				// direction test as PointInPlane.
				SPoint3D u = pt1 - Vertex1.Position;
				u.NormalizeInPlace();
				if (Math.Abs(u.Dot(Normal)) > tol) return null;
				// line segment lies on plane
				List<IntersectionPoint> ips = new List<IntersectionPoint>();
				// An overlap with a triangle side returns its two points at once; single crossings
				// with the sides are collected.
				for(int i = 0; i < 3; i++)
				{
					IntersectionPoint[] re = SegmentIntersections(this[i].Position, this[(i + 1) % 3].Position, pt1, pt2);
					if (re != null)
					{
						if (re.GetLength(0) == 1)
						{
							re[0].LhsEdgeNo = i;
							ips.Add(re[0]);
						}
						else
						{
							ips.Clear();
							re[0].LhsEdgeNo = i;
							re[1].LhsEdgeNo = i;
							ips.Add(re[0]);
							ips.Add(re[1]);
							return ips.ToArray();
						}
					}
				}
				#region remove duplicates
				// Removes earlier duplicates within tolerance, keeping the later copy.
				int k = 0;
				while (k < ips.Count)
				{
					bool hit = false;
					for (int l = k + 1; l < ips.Count; l++)
					{
						IntersectionPoint ip = ips[k];
						if (ip.Point.PracticallyEqual(ips[l].Point, Parameters.TheParameters.TOLERANCE3D))
						{
							hit = true;
							break;
						}
					}
					if (hit)
					{
						ips.RemoveAt(k);
					}
					else
					{
						k++;
					}
				}
				#endregion
				#region check adjoining line
				if (ips.Count == 2)
				{
					IntersectionPoint ip = ips[0];
					if (ip.Point.PracticallyEqual(ips[1].Point, Parameters.TheParameters.TOLERANCE3D))
					{
						ips.RemoveAt(1);
					}
				}
				#endregion
				if (ips.Count == 2) return ips.ToArray();
				// One side crossing means one end is inside the triangle. The first end that
				// differs from the crossing point is tested with PointInside and completes the
				// pair if it passes. With no crossing, the segment counts as wholly inside when
				// pt1 is, and both ends are returned.
				if (ips.Count == 1)
				{
					if (!pt1.PracticallyEqual(ips[0].Point, Parameters.TheParameters.TOLERANCE3D))
					{
						double b1 = 0;
						double b2 = 0;
						double b3 = 0;
						if (PointInside(pt1, ref b1, ref b2, ref b3))
						{
							IntersectionPoint ip = new IntersectionPoint();
							ip.Point = pt1;
							ip.LhsEdgeNo = -1;
							ip.RhsEdgeNo = -1;
							ips.Add(ip);
						}
					}
					else if (!pt2.PracticallyEqual(ips[0].Point, Parameters.TheParameters.TOLERANCE3D))
					{
						double b1 = 0;
						double b2 = 0;
						double b3 = 0;
						if (PointInside(pt2, ref b1, ref b2, ref b3))
						{
							IntersectionPoint ip = new IntersectionPoint();
							ip.Point = pt2;
							ip.LhsEdgeNo = -1;
							ip.RhsEdgeNo = -1;
							ips.Add(ip);
						}
					}
				}
				else
				{
					double b1 = 0;
					double b2 = 0;
					double b3 = 0;
					if (PointInside(pt1, ref b1, ref b2, ref b3))
					{
						IntersectionPoint ip = new IntersectionPoint();
						ip.Point = pt1;
						ip.LhsEdgeNo = -1;
						ip.RhsEdgeNo = -1;
						// ip is a struct, so the list holds a copy, and reassigning Point before
						// the second Add gives a separate pt2 entry.
						ips.Add(ip);
						ip.Point = pt2;
						ips.Add(ip);
					}
				}
				return ips.ToArray();
			}

			private static IntersectionPoint[] SegmentIntersections(SPoint3D pt1, SPoint3D pt2, SPoint3D pt3, SPoint3D pt4)
			{
				// Finds the closest points between the two segments and returns nothing when they
				// are farther apart than tolerance. p1 is kept when both coefficient lookups
				// return a value, and p2 as well when it differs from p1, which yields two points
				// for overlapping collinear segments.
				List<IntersectionPoint> rtn = new List<IntersectionPoint>();
				SPoint3D p1, p2;
				if(GeometryOps.MinimumDistanceBetweenLineSegments(pt1, pt2, pt3, pt4, out p1, out p2) > Parameters.TheParameters.TOLERANCE3D)
				{
					return null;
				}
				double? c1 = GeometryOps.CoefficientInRangeAlong(p1, pt1, pt2);
				double? c2 = GeometryOps.CoefficientInRangeAlong(p1, pt3, pt4);
				if (c1.HasValue && c2.HasValue)
				{
					rtn.Add(new IntersectionPoint() { Point = p1, LhsEdgeOffset = c1.Value, RhsEdgeOffset = c2.Value });
				}
				if (p1.DistanceTo(p2) > Parameters.TheParameters.TOLERANCE3D)
				{
					c1 = GeometryOps.CoefficientInRangeAlong(p2, pt1, pt2);
					c2 = GeometryOps.CoefficientInRangeAlong(p2, pt3, pt4);
					if (c1.HasValue && c2.HasValue)
					{
						rtn.Add(new IntersectionPoint() { Point = p2, LhsEdgeOffset = c1.Value, RhsEdgeOffset = c2.Value });
					}
				}
				if (rtn.Count == 0) return null;
				return rtn.ToArray();
			}
			#endregion
			#region Point In Surface
			// returns +- winding number
			internal int CountCrossings(SPoint3D pt1, SPoint3D pt2, ref bool onError)
			{
				// Signed crossing of the ray from pt1 through pt2 with this facet. t is bounded
				// below only, so any hit ahead of pt1 counts. The value is 2 for an interior hit,
				// 1 within tolerance of an edge, and int.MaxValue when a weight exceeds 1 - tol,
				// at a vertex: weights (0.2, 0.3, 0.5) give 2 and (0, 0.4, 0.6) give 1. A hit with
				// t below tol means pt1 lies on the facet and sets onError, and a ray parallel to
				// the plane gives 0.
				double tol;
				int rtn = 0;
				tol = Parameters.TheParameters.TOLERANCE3D;
				double t;
				double b2;
				double b3;
				double b1;
				double tolX = 1 - tol;
				double tolX2 = 1 + tol;
				SPoint3D dir = pt2 - pt1;
				SPoint3D V0V1;
				SPoint3D V0V2;
				SPoint3D V0W0 = pt1 - Vertex1.Position;
				V0V1 = edgeVector01;
				V0V2 = edgeVector02;
				// calculate distance from pt1 of triangle
				t = dir.Dot(Normal);
				if (Math.Abs(t) > tol)
				{
					t = -V0W0.Dot(Normal) / t;
					if (t < -tol)
					{
						return 0;
					}
					SPoint3D w1 = dir * V0V1;
					b2 = V0W0.Dot(w1) / V0V2.Dot(w1);
					if (b2 < -tol || b2 > tolX2)
					{
						return 0;
					}
					SPoint3D w2 = dir * V0V2;
					b3 = V0W0.Dot(w2) / V0V1.Dot(w2);
					if (b3 < -tol || b3 > tolX2)
					{
						return 0;
					}
					b1 = 1.0 - b3 - b2;
					if (b1 < -tol || b1 > tolX2)
					{
						return 0;
					}

					if(b1 > tolX || b2 > tolX || b3 > tolX)
					{
						rtn = int.MaxValue;
					}
					else if(b1 < tol || b2 < tol || b3 < tol)
					{
						rtn = 1;
					}
					else
					{
						rtn = 2;
					}
					if (t < tol)
					{
						onError = true;
					}
				}
				// The sign is not applied when rtn is int.MaxValue, so the caller still sees
				// the sentinel it checks for.
				if (dir.Dot(Normal) < 0 && rtn != int.MaxValue) rtn = -rtn;
				return rtn;
			}
			#endregion
			public SPoint3D Centroid()
			{
				return (Vertex1.Position + Vertex2.Position + Vertex3.Position) / 3;
			}

			public SPoint3D V0V1
			{
				get { return edgeVector01; }
			}
			public SPoint3D V0V2
			{
				get { return edgeVector02; }
			}
			public BoundingBox Bounds()
			{
				// Axis-aligned box of the three corners, used for grid cell ranges.
				SPoint3D min = Vertex1.Position;
				SPoint3D max = min;
				min.Minimize(Vertex2.Position);
				max.Maximize(Vertex2.Position);
				min.Minimize(Vertex3.Position);
				max.Maximize(Vertex3.Position);
				return new BoundingBox(min, max);
			}

			public override string ToString()
			{
				return Vertex1.Position.ToString() + ", " + Vertex2.Position.ToString() + ", " + Vertex3.Position.ToString() + " " + Type.ToString();
			}

			public string ToCsv()
			{
				// CSV with the three sides as Edge rows and each cut segment as a Cut row.
				StringBuilder sb = new StringBuilder("\"Geometry\",");
				sb.Append("\"Type\"\r\n");
				sb.Append("\"LineString Z(");
				sb.Append(Vertex1.Position.ToString());
				sb.Append(',');
				sb.Append(Vertex2.Position.ToString());
				sb.Append(")\",Edge\r\n");
				sb.Append("\"LineString Z(");
				sb.Append(Vertex2.Position.ToString());
				sb.Append(',');
				sb.Append(Vertex3.Position.ToString());
				sb.Append(")\",Edge\r\n");
				sb.Append("\"LineString Z(");
				sb.Append(Vertex3.Position.ToString());
				sb.Append(',');
				sb.Append(Vertex1.Position.ToString());
				sb.Append(")\",Edge\r\n");
				if (CutPoints != null)
				foreach (IntersectionSegment seg in CutPoints)
				{
					sb.Append("\"LineString Z(");
					sb.Append(seg.V1.Position.ToString());
					sb.Append(',');
					sb.Append(seg.V2.Position.ToString());
					sb.Append(")\",Cut\r\n");
				}
				return sb.ToString();
			}
			public string ToCsvLine(string name = null)
			{
				StringBuilder sb = new StringBuilder();
				if(name != null)
				{
					sb.Append(name);
					sb.Append(',');
				}
				sb.Append("\"Tin Z(((");
				sb.Append(Vertex1.Position.ToString());
				sb.Append(',');
				sb.Append(Vertex2.Position.ToString());
				sb.Append(',');
				sb.Append(Vertex3.Position.ToString());
				sb.Append(',');
				sb.Append(Vertex1.Position.ToString());
				sb.Append(")))\",");
				sb.Append(isLeftSide ? "1" : "0");
				sb.Append(',');
				sb.Append(Type.ToString());
				sb.Append("\r\n");
				return sb.ToString();
			}

			public string SurroundsToCsv()
			{
				// CSV of this facet as Main, followed by the owners of its edges' twins: L for the
				// left slot and R for the right.
				StringBuilder sb = new StringBuilder("\"Name\",");
				sb.Append("\"Geometry\",");
				sb.Append("\"Left\",");
				sb.Append("\"Type\"\r\n");
				sb.Append(ToCsvLine("Main"));
				foreach(Edge e in Edges)
				{
					Edge o = e.Other;
					if(o != null)
					{
						if(o.LeftFacet != null)
						{
							sb.Append(o.LeftFacet.ToCsvLine("L"));
						}
						if(o.RightFacet != null)
						{
							sb.Append(o.RightFacet.ToCsvLine("R"));
						}
					}
				}
				return sb.ToString();
			}

			public bool Contains(Vertex v)
			{
				if(Vertex1 == v || Vertex2 == v || Vertex3 == v)
				{
					return true;
				}
				return false;
			}

			public bool Contains(Edge e)
			{
				if (firstEdge == e || secondEdge == e || thirdEdge == e)
				{
					return true;
				}
				return false;
			}

			/// <summary>
			/// Scratch flag shared by LabelComponent, CalculateComponents, SplitClosed and
			/// BooleanOperation's callers; each pass sets it before reading it.
			/// </summary>
			public bool Visited
			{
				get
				{
					return visitedFlag;
				}
				set
				{
					visitedFlag = value;
				}
			}

			public int Component
			{
				get
				{
					return componentNumber;
				}
				set
				{
					componentNumber = value;
				}
			}

			int componentNumber;
			bool visitedFlag;

			public void Validate()
			{
				// Each edge must name this facet as its owner on this facet's side, and the edges
				// must chain head to tail.
				foreach (Edge e in Edges)
				{
					if (isLeftSide)
					{
						if(e.LeftFacet != this) throw new SpatialVUException("Facet edge does not point to it");
					}
					else
					{
						if (e.RightFacet != this) throw new SpatialVUException("Facet edge does not point to it");
					}
				}
				for (int i = 0; i < 3; i++)
				{
					if (Edge(i).Vertex2 != Edge((i + 1) % 3).Vertex1)
					{
						throw new SpatialVUException("Non-sequential edges in Facet");
					}
				}
			}
		}
		#endregion
		/// <summary>
		/// Value type, so copies are independent and a changed element must be written back or
		/// changed in place in an array. The Lhs fields describe the facet that computed the hit
		/// and the Rhs fields the other operand; an edge number of -1 means no edge.
		/// </summary>
		public struct IntersectionPoint
		{
			public SPoint3D Point;
			public int LhsEdgeNo;
			public double LhsEdgeOffset;
			public int RhsEdgeNo;
			public double RhsEdgeOffset;
			public void Swap()
			{
				// Exchanges the Lhs and Rhs data, so a hit computed from the other facet's point
				// of view can be read from this one's.
				int i = LhsEdgeNo;
				LhsEdgeNo = RhsEdgeNo;
				RhsEdgeNo = i;
				double d = LhsEdgeOffset;
				LhsEdgeOffset = RhsEdgeOffset;
				RhsEdgeOffset = d;
			}

			public override string ToString()
			{
				return Point.ToString() + " - Lhs:" + LhsEdgeNo.ToString() + ", " + LhsEdgeOffset.ToString() + "; Rhs:" + RhsEdgeNo.ToString() + ", " + RhsEdgeOffset.ToString();
			}
		}
		#region IntesectionSegment
		/// <summary>
		/// A piece of the cut between a left facet (LhsFacet) and a right facet (RhsFacet), running
		/// from V1 to V2 and linked into chains by Next and Prev; V1 equal to V2 marks a single
		/// touching point.
		/// </summary>
		public sealed class IntersectionSegment
		{
			public IntersectionSegment Next, Prev;
			public Vertex V1, V2;
			public Facet LhsFacet, RhsFacet;
			public bool Visited;
			public IntersectionSegment(Facet lhs, Facet rhs, Vertex v1, Vertex v2)
			{
				V1 = v1;
				V2 = v2;
				LhsFacet = lhs;
				RhsFacet = rhs;
			}
			public void Swap()
			{
				// Reverses direction and exchanges the links too, so a chain walked by Next runs
				// the other way from here.
				Vertex v = V1;
				V1 = V2;
				V2 = v;
				IntersectionSegment s = Next;
				Next = Prev;
				Prev = s;
			}
			public override string ToString()
			{
				return V1.ToString() + " - " + V2.ToString();
			}
			public override bool Equals(Object obj)
			{
				// Equal when both ends match in either order; facets and links are ignored, and
				// AddCutPoints relies on this to skip repeats. The product hash is symmetric, so
				// reversed segments hash alike.
				IntersectionSegment lhs = obj as IntersectionSegment;
				if (lhs == null) return false;
				return (V1 == lhs.V1 && V2 == lhs.V2) || (V1 == lhs.V2 && V2 == lhs.V1);
			}

			public override int GetHashCode()
			{
				return V1.GetHashCode() * V2.GetHashCode();
			}
		}
		#endregion
		#region Path
		public sealed partial class Path
		{
			/// <summary>
			/// End is null for a closed ring, where the links lead from the last segment back to
			/// Start.
			/// </summary>
			public IntersectionSegment Start;
			public IntersectionSegment End;
			public bool Visited;
			#region Constructor
			public Path(IntersectionSegment start, IntersectionSegment end)
			{
				this.Start = start;
				this.End = end;
			}
			#endregion
			#region Methods
			#region Segment Enumeration
			public IEnumerable<IntersectionSegment> Segments
			{
				get
				{
					// Walks Next from Start and stops at End, or when the next segment would be
					// Start again.
					IntersectionSegment s = Start;
					while (s != null)
					{
						yield return s;
						if (s == End || s.Next == Start) yield break;
						s = s.Next;
					}
				}
			}
			#endregion
			public void Reverse()
			{
				// Reverses the chain in place by swapping each segment while following the old
				// Next links, then exchanges Start and End. For a ring, End is taken as
				// Start.Prev, the segment before wrapping.
				IntersectionSegment s = Start;
				IntersectionSegment e = End;
				if(e == null) e = Start.Prev;
				for(; ;)
				{
					IntersectionSegment t = s.Next;
					s.Swap();
					if(t == null)
					{
						End = Start;
						Start = s;
						return;
					}
					if(t == e)
					{
						t.Swap();
						End = Start;
						Start = t;
						return;
					}
					s = t;
				}
			}
			#endregion
		}
		#endregion
	}
}
