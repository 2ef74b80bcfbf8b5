using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BrireLix.Spatial.SqlServer
{
	public partial class TinZ : BoundedGeometry, IVertexEnumerable, IVertexEditable, IVertexSnapable
	{

		#region Internal calls

		/// <summary>
		/// Flip the surface along its Z access.  This will reverse the orientation of each triangle.
		/// </summary>
		/// <returns> The flipped PolySurface object. </returns>
		public override Geometry FlipTriangulatedSurface()
		{
			// Each vertex's Tag maps it to its copy in the new surface. Tags are cleared at the
			// end so this map does not leak into later code that uses Tag.
			TinZ tin = new TinZ();
			tin.Vertices.Bounds = this.Bounds();
			foreach (Vertex v in _Vertices)
			{
				v.Tag = tin.AddVertexNoCheck(v.Position);
			}
			foreach (Facet f in _Facets)
			{
				// Passing vertices 1, 3, 2 in place of 1, 2, 3 reverses the winding, and so the
				// normal, of every facet.
				tin.AddFacet(f.Vertex1.Tag as Vertex, f.Vertex3.Tag as Vertex, f.Vertex2.Tag as Vertex);
			}
			foreach (Vertex v in _Vertices)
			{
				v.Tag = null;
			}
			return tin;
		}

		/// <summary>
		/// Writes flat arrays for the native mesh calls: three doubles per vertex and three vertex
		/// indices per facet. Each vertex's Tag is left holding its index afterwards, so any caller
		/// that relies on Tag must reset it after this call.
		/// </summary>
		void GetArrays(out Double[] vertices, out Int32[] faces)
		{
			Int32 i, j;
			Vertex v;
			Int32 cFaces;
			Facet f;
			Int32 cVertices = _Vertices.Count;
			// Despite its name, this is the facet count. The faces array is sized at three indices
			// per facet.
			Int32 nVertices = _Facets.Count;
			vertices = new Double[cVertices * 3];
			faces = new Int32[nVertices * 3];
			i = 0;
			for (j = 0; j < cVertices; j++)
			{
				v = _Vertices[j];
				// The index is stored on the vertex so that the facet loop below can turn vertex
				// references into array positions. For example, a facet on vertices 0, 4 and 7
				// writes 0, 4, 7.
				v.Tag = j;
				vertices[i++] = v.Position.X;
				vertices[i++] = v.Position.Y;
				vertices[i++] = v.Position.Z;
			}
			i = 0;
			for (cFaces = 0; cFaces < nVertices; cFaces++)
			{
				f = _Facets[cFaces];
				faces[i++] = (Int32)f.Vertex1.Tag;
				faces[i++] = (Int32)f.Vertex2.Tag;
				faces[i++] = (Int32)f.Vertex3.Tag;
			}
		}

		/// <summary>
		/// Perform an operation between this surface and another surface
		/// The meaning of the operation is controled by the "inside" parameters
		/// </summary>
		/// <param name="rhs">Surface to perform boolean operation with</param>
		/// <param name="leftInside">Are we interested in regions that are inside this surface?</param>
		/// <param name="rightInside">Are we interested in regions that are inside the other surface?</param>
		/// <returns>The resulting surface</returns>
		internal TinZ BooleanOperation(TinZ rhs, bool leftInside, bool rightInside)
		{
			IntPtr mesh1 = IntPtr.Zero;
			IntPtr mesh2 = IntPtr.Zero;
			IntPtr meshr = IntPtr.Zero;

			try
			{
				Double[] vertices;
				Int32[] faces;
				GetArrays(out vertices, out faces);
				// The vertex count passed here is the length of the double array, which is three
				// times the number of vertices.
				mesh1 = CreateManifold(vertices.Length, vertices, faces.Length / 3, faces, false);
				// A status is read even when the handle is zero, so the message reports why
				// creation failed. Both inputs must be closed surfaces before any boolean
				// operation runs.
				if (mesh1 == IntPtr.Zero || StatusManifold(mesh1) != ManifoldError.NoError)
					throw new SpatialVUException(String.Format("First surface is not a proper closed surface: {0}", StatusManifold(mesh1)));
				Double[] vertices2;
				Int32[] faces2;
				rhs.GetArrays(out vertices2, out faces2);
				mesh2 = CreateManifold(vertices2.Length, vertices2, faces2.Length / 3, faces2, false);
				if (mesh2 == IntPtr.Zero || StatusManifold(mesh2) != ManifoldError.NoError)
					throw new SpatialVUException(String.Format("Second surface is not a proper closed surface: {0}", StatusManifold(mesh2)));

				// Perform the operation
				Int32 operation = 0;
				if (leftInside)
				{
					// We are interested in areas inside this surface
					if (rightInside)
						// And so we're interested in areas that are inside both surfaces
						operation = 2;
					else
						// And so we're interested in areas that are inside this surface only
						operation = 1;
				}
				else
				{
					// We are not interested in areas that are inside this surface
					if (rightInside)
						// But we are interested in the bit that is inside the other surface
						operation = -1;
					else
						// And also we're not interested in the bit that is inside the other surface
						operation = 0;
				}
				// The native call takes no separate "inside the other only" code. That case runs
				// as operation 1 with the operands swapped, so the second surface minus the first
				// is computed.
				if (operation == -1)
				{
					meshr = BooleanOperationManifold(mesh2, mesh1, 1);
				}
				else
				{
					meshr = BooleanOperationManifold(mesh1, mesh2, operation);
				}

				if (meshr == IntPtr.Zero)
					throw new SpatialVUException("Failed to create boolean result mesh");
				if (StatusManifold(meshr) != ManifoldError.NoError)
					throw new SpatialVUException(String.Format("Result surface is not a proper closed surface: {0}", StatusManifold(meshr)));

				// The result is copied into managed objects before the finally block frees the
				// native handle.
				return FromManifold(meshr);
			}
			finally
			{
				// Every native handle created so far is freed whether the operation succeeded or
				// threw. The handles are checked against zero so that a partly built set is
				// released safely.
				if (mesh1 != IntPtr.Zero)
					DeleteManifold(mesh1);
				if (mesh2 != IntPtr.Zero)
					DeleteManifold(mesh2);
				if (meshr != IntPtr.Zero)
					DeleteManifold(meshr);
			}
		}

		static TinZ FromManifold(IntPtr mesh)
		{
			try
			{
				TinZ tin = new TinZ();
				Int32 cVertices = ManifoldVertexCount(mesh);
				Int32 cFaces = ManifoldFaceCount(mesh);
				Double[] verts = new Double[cVertices * 3];
				Int32[] faces = new Int32[cFaces * 3];
				// The buffers are sized from the counts the native mesh reports. The same element
				// counts are passed back so the native side knows each buffer's capacity.
				ManifoldGeometry(mesh, verts, cVertices * 3, faces, cFaces * 3);
				BoundingBox bounds = new BoundingBox() { Empty = true };
				for (Int32 i = 0; i < cVertices; i++)
					bounds.UnionWithSPoint3D(new SPoint3D(verts[3 * i], verts[3 * i + 1], verts[3 * i + 2]));
				// Bounds are set before any vertex is added. The vertex set may rely on them for
				// its spatial lookup.
				tin.Vertices.Bounds = bounds;
				for (Int32 i = 0; i < cVertices; i++)
					tin.AddVertexNoCheck(new SPoint3D(verts[3 * i], verts[3 * i + 1], verts[3 * i + 2]));
				for (Int32 i = 0; i < cFaces; i++)
					tin.TryAddFacet(tin.Vertices[faces[3 * i]], tin.Vertices[faces[3 * i + 1]], tin.Vertices[faces[3 * i + 2]]);
				return tin;
			}
			catch (Exception e)
			{
				// Any failure, including a bad face index, is rewrapped. Only the message is kept;
				// the original stack trace is lost.
				throw new SpatialVUException("Error in FromManifold: " + e.Message);
			}
		}

		#endregion

		/// <summary>
		/// Split a surface with this one
		/// </summary>
		/// <param name="rhs">Surface to split with</param>
		/// <returns>A set of surfaces</returns>
		public Geometry Split(Geometry rhs)
		{
			TinZ tin2 = rhs.BaseObject() as TinZ;
			if (tin2 == null)
				throw new SpatialVUException("Split only applies to Tin Z objects");
			// do combination of bounding boxes
			FacetIndexer indexer = new FacetIndexer(Bounds().Union(rhs.Bounds()), 64, 64, 64);
			indexer.AddSurface(this, true);
			indexer.AddSurface(tin2, false);
			return indexer.Split();
		}

		public void CutAndFill(TinZ baseSurface, out IList<Geometry> cuts, out IList<Geometry> fills)
		{
			FacetIndexer indexer = new FacetIndexer(Bounds().Union(baseSurface.Bounds()), 64, 64, 64);
			indexer.AddSurface(this, true);
			indexer.AddSurface(baseSurface, false);
			indexer.CutAndFill(out cuts, out fills);
		}

		public void CutAndFillGrid(TinZ baseSurface, double cellSize, CutAndFillLevelList values)
		{
			BoundingBox bbox = Bounds().Union(baseSurface.Bounds());
			// The cell counts are truncated, so a part cell at the far edge is dropped. For
			// example, a width of 105 with cellSize 10 gives 10 cells. A cellSize of zero makes
			// the division infinite, and the cast result is then undefined.
			Int32 xs = (Int32)(bbox.Width() / cellSize);
			Int32 ys = (Int32)(bbox.Height() / cellSize);
			GridZ gridz = new GridZ(bbox.Lower, new SPoint3D(cellSize, 0.0, 0.0), new SPoint3D(0.0, cellSize, 0.0), new SPoint3D(), xs, ys, 1);
			gridz.AddSurfaceSide("top", this, true);
			gridz.AddSurfaceSide("bottom", baseSurface, true);
			gridz.CutAndFill("top", "bottom", values);
		}

		/// <summary>
		/// Get a histogram of the edge lengths
		/// </summary>
		/// <param name="splits">Number of bands in the histogram</param>
		/// <returns>A histogram of edge lengths</returns>
		public Histogram GetEdgeLengthHistogram(Int32 splits = 10)
		{
			// The min and max start at the opposite extremes so that the first edge sets both.
			// With no edges, the histogram gets min greater than max.
			Double maxValue = Double.MinValue;
			Double minValue = Double.MaxValue;
			foreach (Edge edge in _Edges)
			{
				maxValue = Math.Max(maxValue, edge.Length());
				minValue = Math.Min(minValue, edge.Length());
				edge.Marked = false;
			}
			Histogram histogram = new Histogram(minValue, maxValue, splits);
			foreach (Edge edge in _Edges)
				if (!edge.Marked && (edge.Other == null || !edge.Other.Marked))
				{
					edge.Marked = true;
					histogram.Add(edge.Length());
				}
			return histogram;
		}

		// Get straight lines in plan from the boundary edges, breaking any edges longer than the maximum length
		// Note that maxEdgeLength only applies to boundary edges - interior edges are always
		// included - so the result can have segments inside it longer than the requested value,
		// even though all boundary segments are shorter than the requested value.
		public Geometry GetBoundaryEdgeLengthLimit(Double maxEdgeLength)
		{
			// Return true if this edge is a boundary edge, otherwise return false;
			bool IsBoundary(Edge edge)
			{
				if (IsFacetMarked(edge.Facet))
					return false;
				if (edge.Other != null && !IsFacetMarked(edge.Other.Facet))
					return false;
				return true;
			}
			LineStringZ line = null;
			Edge edgex;
			Int32 i;
			MultiLineStringZ mline = new MultiLineStringZ();
			// Facet marks here mean "excluded". IsBoundary treats an edge as boundary when its
			// facet is kept and its twin is missing or belongs to an excluded facet.
			StartNewFacetMarking();
			// Mark out any facets which are the end of a chain of facets with
			// a boundary edge too long - they are not eligible for inclusion
			Boolean any = false;
			// Excluding a facet exposes new boundary edges, so the scan repeats until a full pass
			// excludes nothing.
			do
			{
				any = false;
				foreach (Facet facet in _Facets)
				{
					if (IsFacetMarked(facet))
						continue;
					for (i = 0; i < 3; i++)
					{
						Edge edge = facet.Edge(i);
						if (edge.Length() > maxEdgeLength && IsBoundary(edge))
						{
							// First find if the other two edges are both not boundaries
							if (IsBoundary(facet.Edge((i + 1) % 3)) || IsBoundary(facet.Edge((i + 2) % 3)))
								break;
							// else reject this facet
							MarkFacet(facet);
							any = true;
							break;
						}
					}
				}
			}
			while (any);
			// Now go though all the boundary edges and chain them together
			// Find a boundary edge
			foreach (Edge edge in _Edges)
				edge.Marked = false;
			// edgex is only reset to null here, before the outer loop. After the first chain ends
			// it is already null, so each pass finds a new start edge, and the loop ends once no
			// unmarked boundary edge is left.
			edgex = null;
			for (; ; )
			{
				// Look for a boundary edge
				foreach (Edge edge in _Edges)
					if (IsBoundary(edge) && !edge.Marked)
					{
						edge.Marked = true;
						edgex = edge;
						break;
					}
				if (edgex == null)
					break;
				// Create a new line
				line = new LineStringZ();
				line.Add(edgex.Vertex1.Position);
				line.Add(edgex.Vertex2.Position);
				for (; ; )
				{
					Edge edge2 = null;
					// Find the edge starting where we left this one, if there is one
					foreach (Edge edge in edgex.Vertex2.Edges)
						if (IsBoundary(edge) && !edge.Marked)
						{
							edge.Marked = true;
							// A point is added only when it differs from the last one, so repeated
							// positions do not make zero-length segments.
							if (line[line.VertexCount - 1] != edge.Vertex2.Position)
								line.Add(edge.Vertex2.Position);
							edge2 = edge;
							break;
						}
					edgex = edge2;
					if (edgex == null)
						break;
				}
				// Complete the circle
				if (line[line.VertexCount - 1] != line[0])
					line.Add(line[0]);
				mline.Add(line);
			}
			return mline;
		}

		/// <summary>
		/// Get a set of lines representing the boundary of the TIN surface
		/// </summary>
		/// <returns>An instance of <see cref="MultiLineStringZ"/></returns>
		public override Geometry Boundary()
		{
			// Get all boundary edges connected together in chains, put into a multiline
			LineStringZ line = null;
			Edge edgex;
			MultiLineStringZ mline = new MultiLineStringZ();
			foreach (Edge edge in _Edges)
			{
				// Only edges with no twin are boundary edges. Interior edges are pre-marked so the
				// chain walk ignores them.
				if (edge.Other == null)
					edge.Marked = false;
				else
					edge.Marked = true;
			}
			// Find a boundary edge
			edgex = null;
			for (; ; )
			{
				// Look for a boundary edge
				foreach (Edge edge in _Edges)
					if (edge.Other == null && !edge.Marked)
					{
						edge.Marked = true;
						edgex = edge;
						break;
					}
				if (edgex == null)
					break;
				// Create a new line
				line = new LineStringZ();
				line.Add(edgex.Vertex1.Position);
				line.Add(edgex.Vertex2.Position);
				for (; ; )
				{
					Edge edge2 = null;
					// Find the edge starting where we left this one, if there is one
					foreach (Edge edge in edgex.Vertex2.Edges)
						if (edge.Other == null && !edge.Marked)
						{
							edge.Marked = true;
							if (line[line.VertexCount - 1] != edge.Vertex2.Position)
								line.Add(edge.Vertex2.Position);
							edge2 = edge;
							break;
						}
					edgex = edge2;
					if (edgex == null)
						break;
				}
				// Complete the circle
				if (line[line.VertexCount - 1] != line[0])
					line.Add(line[0]);
				mline.Add(line);
			}
			return mline;
		}

		/// <summary>
		/// Get a list of the boundary vertices
		/// </summary>
		/// <returns>A list of lists of <see cref="Vertex"/> objects</returns>
		public List<List<Vertex>> BoundaryVertices()
		{
			// Get all boundary edges connected together in chains, put into a lot of lists
			List<Vertex> chain = null;
			Edge edgex;
			List<List<Vertex>> chains = new List<List<Vertex>>();
			foreach (Edge edge in _Edges)
			{
				if (edge.Other == null)
					edge.Marked = false;
				else
					edge.Marked = true;
			}
			// Find a boundary edge
			edgex = null;
			for (; ; )
			{
				// Look for a boundary edge
				foreach (Edge edge in _Edges)
					if (edge.Other == null && !edge.Marked)
					{
						edge.Marked = true;
						edgex = edge;
						break;
					}
				if (edgex == null)
					break;
				// Create a new line
				chain = new List<Vertex>();
				chain.Add(edgex.Vertex1);
				chain.Add(edgex.Vertex2);
				for (; ; )
				{
					Edge edge2 = null;
					// Find the edge starting where we left this one, if there is one
					foreach (Edge edge in edgex.Vertex2.Edges)
						if (edge.Other == null && !edge.Marked)
						{
							edge.Marked = true;
							// Vertices are compared by reference, unlike the position comparison
							// used in Boundary.
							if (chain.Last() != edge.Vertex2)
								chain.Add(edge.Vertex2);
							edge2 = edge;
							break;
						}
					edgex = edge2;
					if (edgex == null)
						break;
				}
				// Complete the circle
				if (chain.Last() != chain[0])
					chain.Add(chain[0]);
				chains.Add(chain);
			}
			return chains;
		}

		/// <summary>
		/// Extrude this TIN in the given direction relative to the given plane point.
		/// </summary>
		/// <param name="direction">Direction to extrude in</param>
		/// <param name="planePoint">Point that the extrusion height is with respect to</param>
		/// <param name="close">Close the hole with a matching TIN at the bottom of the extrusion</param>
		/// <param name="flatten">Flatten the extrusion height</param>
		/// <returns>A new TIN resulting from the operation</returns>
		public TinZ ExtrudeToPlane(SPoint3D direction, SPoint3D planePoint, Boolean close, Boolean flatten)
		{
			// The work is done on a clone, so this surface is left unchanged. The clone's bounds
			// must include planePoint, because new vertices are added out there.
			TinZ tin = Clone() as TinZ;    // the return value - we modify this instead
			tin.Vertices.Bounds = Bounds().UnionPoint(planePoint);
			// The boundary is taken before any vertices or facets are added. The side walls must
			// follow the original rim, not the new bottom.
			List<List<Vertex>> boundaryVertices = tin.BoundaryVertices();
			// Dividing by the squared length gives the step t in units of direction, where t =
			// (planePoint − p)·d / |d|². For example, d = (0,0,2) and a Z gap of −10 give t = −5,
			// which moves the point by (0,0,−10). A zero direction gives a division by zero.
			Double dirLengthSquared = direction.LengthSquared();
			if (close)
			{ // We get given the vertices of an edge or patch. We have to generate an edge/patch
				// in the same way, parallel to the given edge/patch, so that it extends to the plane.
				List<Vertex> allverts = new List<Vertex>(tin.Vertices);
				SPoint3D centroid = Centroid().UnderlyingPoint;
				foreach (Vertex v in allverts)
				{
					Double distance;
					// Without flatten, every vertex moves the same distance, measured from the
					// centroid, so the bottom copies the shape of the surface. With flatten, each
					// vertex is projected onto the plane.
					if (!flatten)
					{
						SPoint3D delta = planePoint - centroid;
						distance = delta.Dot(direction) / dirLengthSquared;
					}
					else
					{
						SPoint3D delta = planePoint - v.Position;
						distance = delta.Dot(direction) / dirLengthSquared;
					}
					v.Tag = tin.AddVertexNoCheck(v.Position + direction * distance);
				}
				// Add a TIN to the bottom of the hole.
				// We can use existing facets for this, much easier.
				List<Facet> allfacets = new List<Facet>(tin.Facets);
				foreach (Facet f in allfacets)
				{
					Vertex v1 = (f[0].Tag as Vertex);
					if (v1 == null)
						continue;
					Vertex v2 = (f[1].Tag as Vertex);
					if (v2 == null)
						continue;
					Vertex v3 = (f[2].Tag as Vertex);
					if (v3 == null)
						continue;
					// The copied facets use reversed winding so the bottom faces away from the
					// top. Facets whose vertices lack a copy are skipped.
					tin.AddFacet(v1, v3, v2);
				}
			}
			else
			{
				// When the hole is not closed, only rim vertices get a projected copy. The last
				// chain entry is skipped because it repeats the first.
				foreach (List<Vertex> chain in boundaryVertices)
					for (Int32 i = 0; i < chain.Count - 1; i++)
					{
						Vertex v = chain[i];
						SPoint3D pos = v.Position;
						Double distance;
						if (!flatten)
						{
							SPoint3D delta = planePoint - Centroid().UnderlyingPoint;
							distance = delta.Dot(direction) / dirLengthSquared;
						}
						else
						{
							SPoint3D delta = planePoint - pos;
							distance = delta.Dot(direction) / dirLengthSquared;
						}

						v.Tag = tin.AddVertexNoCheck(pos + direction * distance);
					}
			}
			foreach (List<Vertex> chain in boundaryVertices)
				for (Int32 i = 0; i < chain.Count - 1; i++)
				{
					Vertex v1 = chain[i];
					Vertex v2 = chain[i + 1];
					Vertex vp1 = v1.Tag as Vertex;
					Vertex vp2 = v2.Tag as Vertex;
					// Each rim segment becomes two wall triangles. The order v2, v1 runs against
					// the rim edge so the wall joins the existing facet with opposite edge
					// directions.
					tin.TryAddFacet(v2, v1, vp1);
					tin.TryAddFacet(v2, vp1, vp2);
				}
			tin.MakeDirty();
			return tin;
		}

		/// <summary>
		/// Get a list of the boundary edges arranged in chains
		/// </summary>
		/// <returns>A list of lists of <see cref="Edge"/> objects</returns>
		public IList<IList<Edge>> BoundaryEdges()
		{
			// Get all boundary edges connected together in chains, put into a lot of lists
			IList<Edge> list = null;
			Edge edgex;
			IList<IList<Edge>> lol = new List<IList<Edge>>();
			// Interior edges are not reset here. Any mark they carry from earlier does not matter,
			// because only twinless edges are tested below.
			foreach (Edge edge in _Edges)
				if (edge.Other == null)
					edge.Marked = false;
			// Find a boundary edge
			edgex = null;
			for (; ; )
			{
				// Look for a boundary edge
				foreach (Edge edge in _Edges)
					if (edge.Other == null && !edge.Marked)
					{
						edge.Marked = true;
						edgex = edge;
						break;
					}
				if (edgex == null)
					break;
				// Create a new line
				list = new List<Edge>();
				list.Add(edgex);
				for (; ; )
				{
					Edge edge2 = null;
					// Find the edge starting where we left this one, if there is one
					foreach (Edge edge in edgex.Vertex2.Edges)
						if (edge.Other == null && !edge.Marked)
						{
							edge.Marked = true;
							list.Add(edge);
							edge2 = edge;
							break;
						}
					edgex = edge2;
					if (edgex == null)
						break;
				}
				// Unlike the other boundary walkers, the chain is not closed or deduplicated. It
				// lists each directed edge once in walk order.
				lol.Add(list);
			}
			return lol;
		}

		/// <summary>
		/// The Vertices in this TIN surface
		/// </summary>
		public VertexSet Vertices
		{
			get { return _Vertices; }
		}

		/// <summary>
		/// A list of the facets in this TIN surface
		/// </summary>
		public FacetList Facets { get { return _Facets; } }

		/// <summary>
		/// Get one of the facets on this surface
		/// </summary>
		/// <param name="index">The index of the facet to retrieve (zero is the first)</param>
		/// <returns>An instance of <see cref="Facet"/></returns>
		public Facet GetFacet(Int32 index) { return _Facets[index]; }
		/// <summary>
		/// Get the number of facets on this surface
		/// </summary>
		/// <returns>An integer facet count</returns>
		public Int32 GetFacetCount() { return _Facets.Count; }

		/// <summary>
		/// Add a triangular facet to the surface.  If the vertices are already in the vertex collection, they will be reused.
		/// Otherwise new vertices will be created.
		/// </summary>
		/// <param name="pt1">Position of vertex 1</param>
		/// <param name="pt2">Position of vertex 2</param>
		/// <param name="pt3">Position of vertex 3</param>
		/// <returns>An instance of <see cref="Facet"/> representing the facet</returns>
		public Facet AddFacet(SPoint3D pt1, SPoint3D pt2, SPoint3D pt3)
		{
			Vertex v1 = this.AddVertex(pt1);
			Vertex v2 = this.AddVertex(pt2);
			Vertex v3 = this.AddVertex(pt3);
			return this.AddFacet(v1, v2, v3);
		}

		/// <summary>
		/// Add a triangular facet to the surface, where the indices are already in the vertex list
		/// </summary>
		/// <param name="i1">Index of vertex 1</param>
		/// <param name="i2">Index of vertex 2</param>
		/// <param name="i3">Index of vertex 3</param>
		/// <returns>An instance of <see cref="Facet"/> representing the facet</returns>
		public Facet AddFacet(Int32 i1, Int32 i2, Int32 i3)
		{
			Vertex v1e = _Vertices[i1];
			Vertex v2e = _Vertices[i2];
			Vertex v3e = _Vertices[i3];
			return AddFacet(v1e, v2e, v3e);
		}

		/// <summary>
		/// Attempt to add a triangular facet to a surface that already exists.  If the vertice are not already part of the vertices, then
		/// the vertices will be added instead.  This code looks for a BRep consistent consisten result.  That is, no facets have more
		/// than 3 two-way edges between them.  If problems occur, or the surface would not be BRep consistent, then this call will
		/// return null.
		/// </summary>
		/// <param name="v1">The existing vertex 1</param>
		/// <param name="v2">The existing vertex 2</param>
		/// <param name="v3">The existing vertex 3</param>
		/// <returns>An instance of <see cref="Facet"/> representing the facet</returns>
		public Facet TryAddFacet(Vertex v1, Vertex v2, Vertex v3)
		{
			// Skip over the zero facets
			if (v1 == v2 || v2 == v3 || v3 == v1)
				return null;

			// Both directions of all three sides are looked up. A facet is found whether it shares
			// an edge with the same or the opposite orientation.
			Edge[] edges = new Edge[6];
			// Look for all the existing edges
			edges[0] = LookupEdge(v1, v2);
			edges[1] = LookupEdge(v2, v3);
			edges[2] = LookupEdge(v3, v1);
			edges[3] = LookupEdge(v2, v1);
			edges[4] = LookupEdge(v3, v2);
			edges[5] = LookupEdge(v1, v3);
			List<Facet> matches = new List<Facet>();
			// Look up all the existing facets associated with matching edges
			foreach (Edge edge in edges)
				if (edge != null && edge.Facet != null)
				{
					// One facet seen through two of these edges already holds at least two of the
					// three vertices on its edges. It is taken as this same triangle, so adding
					// twice is idempotent.
					if (matches.Contains(edge.Facet))
						return edge.Facet;		// This facet is a duplicate, so just return the existing one.
					matches.Add(edge.Facet);
				}

			// No matches at all, just add a new facet and return it
			if (matches.Count == 0)
			{
				return AddFacet(AddEdge(v1, v2), AddEdge(v2, v3), AddEdge(v3, v1));
			}

			// If it is a single match, add the new edges on the outside
			if (matches.Count == 1)
			{
				Facet facet = matches[0];
				// Find the edge that contains the vertices we have
				Edge edge = facet.EdgeContaining(v1, v2, v3);
				Vertex newVertex;
				// Work out which vertex isn't contained by the edge
				if (!edge.Contains(v1))
					newVertex = v1;
				else if (!edge.Contains(v2))
					newVertex = v2;
				else
					newVertex = v3;
				// Find, or build, the the other edge of this facet
				if (edge.Other != null)
					edge = edge.Other;
				else
					edge = AddOtherEdge(edge);
				Edge edge2 = AddEdge(edge.Vertex2, newVertex);
				Edge edge3 = AddEdge(newVertex, edge.Vertex1);
				return AddFacet(edge, edge2, edge3);
			}

			if (matches.Count == 2)
			{
				Facet f1 = matches[0];
				Facet f2 = matches[1];
				Edge edge1s = f1.EdgeContaining(v1, v2, v3);
				Edge edge2s = f2.EdgeContaining(v1, v2, v3);
				// Flip the two common edges if they are on the same side
				if (edge1s.Vertex2 != edge2s.Vertex1 && edge1s.Vertex1 != edge2s.Vertex2)
					ReverseFacet(f2);
				Edge edge1o;
				Edge edge2o;
				if (edge1s.Vertex1 == edge2s.Vertex2)
				{
					// Add common reversed edges on the outside
					edge1o = AddOtherEdge(edge1s);
					edge2o = AddOtherEdge(edge2s);
					// A degenerate closing edge would join a vertex to itself, so the facet is
					// refused.
					if (edge2o.Vertex2 == edge1o.Vertex1)
						return null;
					Edge edge3 = AddEdge(edge2o.Vertex2, edge1o.Vertex1);
					return AddFacet(edge1o, edge2o, edge3);
				}
				// Add common edges on the outside
				Edge edge2x = AddOtherEdge(edge2s);
				Edge edge1x = AddOtherEdge(edge1s);
				if (edge1x.Vertex2 == edge2x.Vertex1)
					return null;
				Edge edge3x = AddEdge(edge1x.Vertex2, edge2x.Vertex1);
				return AddFacet(edge2x, edge1x, edge3x);
			}
			{
				// We abort if it it would not result in a valid BRep topology
				Facet f1 = matches[0];
				Facet f2 = matches[1];
				Facet f3 = matches[2];
				Edge edge1s = f1.EdgeContaining(v1, v2, v3);
				Edge edge2s = f2.EdgeContaining(v1, v2, v3);
				Edge edge3s = f3.EdgeContaining(v1, v2, v3);

				// Flip the two common edges if they are on the same side
				if (edge1s.Vertex2 != edge2s.Vertex1 && edge1s.Vertex1 != edge2s.Vertex2)
					ReverseFacet(f2);
				if (edge3s.Vertex2 != edge2s.Vertex1 && edge3s.Vertex1 != edge2s.Vertex2)
					ReverseFacet(f3);
				if (edge1s.Vertex2 != edge2s.Vertex1 && edge1s.Vertex1 != edge2s.Vertex2)
					return null;
				// Now check that the new edge has no other matches
				if (edge3s.Vertex2 != edge2s.Vertex1 && edge3s.Vertex1 != edge2s.Vertex2)
					return null;
				// Each shared edge must still be open on the outside. A twin would mean a fourth
				// facet already uses that side.
				if (edge1s.Other != null || edge2s.Other != null || edge3s.Other != null)
					return null;

				Edge edge1o = AddOtherEdge(edge1s);
				Edge edge2o = AddOtherEdge(edge2s);
				Edge edge3o = AddOtherEdge(edge3s);
				if (edge1o.Vertex2 == edge2o.Vertex1)
					return AddFacet(edge1o, edge2o, edge3o);
				if (edge1o.Vertex2 == edge3o.Vertex1)
					return AddFacet(edge1o, edge3o, edge2o);
				throw new SpatialVUException("Inconsistent facets detected");
			}
		}

		/// <summary>
		/// Build a facet from three edges.  The second and third edges are swapped if needed so that the edges
		/// form a chain; if they still don't, no facet is added.
		/// </summary>
		/// <param name="edge1">First edge</param>
		/// <param name="edge2">Second edge</param>
		/// <param name="edge3">Third edge</param>
		/// <returns>The new <see cref="Facet"/>, or <code>null</code> if the edges don't form a chain</returns>
		Facet AddFacet(Edge edge1, Edge edge2, Edge edge3)
		{
			// The second and third edges may be given in either order. At most one swap is tried,
			// and a facet is then formed only if the three edges chain head to tail.
			if (edge1.Vertex2 != edge2.Vertex1)
			{
				Edge swap = edge2;
				edge2 = edge3;
				edge3 = swap;
			}
			if (edge1.Vertex2 != edge2.Vertex1 || edge2.Vertex2 != edge3.Vertex1)
				return null;
			Facet facet = new Facet(edge1, edge2, edge3);
			// The normal is computed from edge order, so it follows the winding chosen by the
			// caller.
			facet.CalcNormal();
			_Facets.Add(facet);
			return facet;
		}

		/// <summary>
		/// Add a triangular facet to the surface.  If the vertices are already in the vertex collection, they will be reused.
		/// Otherwise new vertices will be created.  This method attempt to find a BRep valid topology for the added facet.  This
		/// means that adding the facet might add more than three facet when there are already three edges.  If a BRep topology is impossible
		/// for the given vertices, then the method will return null.
		/// </summary>
		/// <param name="pt1">Position of vertex 1</param>
		/// <param name="pt2">Position of vertex 2</param>
		/// <param name="pt3">Position of vertex 3</param>
		/// <returns>An instance of <see cref="Facet"/> representing the facet</returns>
		public Facet TryAddFacet(SPoint3D pt1, SPoint3D pt2, SPoint3D pt3)
		{
			Vertex v1 = this.AddVertex(pt1);
			Vertex v2 = this.AddVertex(pt2);
			Vertex v3 = this.AddVertex(pt3);
			return this.TryAddFacet(v1, v2, v3);
		}

		/// <summary>
		/// Add a triangular facet to the surface, where the indices are already in the vertex list.
		/// This method attempt to find a BRep valid topology for the added facet.  This means that adding
		/// the facet might add more than three facet when there are already three edges.  If a BRep topology is impossible
		/// for the given vertices, then the method will return null.
		/// </summary>
		/// <param name="i1">Index of vertex 1</param>
		/// <param name="i2">Index of vertex 2</param>
		/// <param name="i3">Index of vertex 3</param>
		/// <returns>An instance of <see cref="Facet"/> representing the facet</returns>
		public Facet TryAddFacet(Int32 i1, Int32 i2, Int32 i3)
		{
			Vertex v1e = _Vertices[i1];
			Vertex v2e = _Vertices[i2];
			Vertex v3e = _Vertices[i3];
			return this.TryAddFacet(v1e, v2e, v3e);
		}

		/// <summary>
		/// This calls "TryAdd", but then checks the return value and throws an exception if it is a null value.
		/// </summary>
		/// <param name="v1">The existing vertex 1</param>
		/// <param name="v2">The existing vertex 2</param>
		/// <param name="v3">The existing vertex 3</param>
		/// <returns>An instance of <see cref="Facet"/> representing the facet</returns>
		public Facet AddFacet(Vertex v1, Vertex v2, Vertex v3)
		{
			Facet facet = TryAddFacet(v1, v2, v3);
			if (facet == null)
			{
				throw new SpatialVUException("Added facet conflicts with others");
			}
			return facet;
		}

		/// <summary>
		/// Remove a vertex, and any facets that are connected to it, from the TIN.
		/// </summary>
		/// <param name="vtx">The <see cref="Vertex"/> to remove</param>
		public void RemoveVertex(Vertex vtx)
		{
			List<Facet> facets = new List<Facet>();
			// One facet per outgoing edge of the vertex is collected first. Removing facets while
			// iterating vtx.Edges would change the collection.
			foreach (Edge edge in vtx.Edges)
			{
				facets.Add(edge.Facet);
			}
			foreach (Facet f in facets)
			{
				RemoveFacet(f, false);
			}
			_Vertices.Remove(vtx);
		}

		/// <summary>
		/// Remove a facet from the surface
		/// 
		/// There is a special form, where the facet is actually just marked for removal, and not
		/// immediately removed.  This is to support partial construction of an object, where the vertices
		/// need to be in place, but some those original facets that connected them in an initial state
		/// need to be removed later.
		/// </summary>
		/// <param name="fac">The <see cref="Facet"/> to remove</param>
		/// <param name="markOnly">Mark the facet and any old edges for deletion later</param>
		public void RemoveFacet(Facet fac, Boolean markOnly = false)
		{
			// Each edge is detached from its start vertex and its facet, and the twin links on
			// both sides are cut. The neighbouring facets then see these sides as boundary.
			fac.Edge1.Vertex1.Edges.Remove(fac.Edge1);
			fac.Edge2.Vertex1.Edges.Remove(fac.Edge2);
			fac.Edge3.Vertex1.Edges.Remove(fac.Edge3);
			fac.Edge1.SetFacet(null);
			fac.Edge2.SetFacet(null);
			fac.Edge3.SetFacet(null);
			if (fac.Edge1.Other != null)
				fac.Edge1.Other.SetOtherEdge(null);
			fac.Edge1.SetOtherEdge(null);
			if (fac.Edge2.Other != null)
				fac.Edge2.Other.SetOtherEdge(null);
			fac.Edge2.SetOtherEdge(null);
			if (fac.Edge3.Other != null)
				fac.Edge3.Other.SetOtherEdge(null);
			fac.Edge3.SetOtherEdge(null);
			// With markOnly, the edges stay in _Edges and the facet in _Facets, flagged for later
			// removal. Vertex edge lists and twin links are still cleared straight away.
			if (markOnly)
			{
				fac.Edge1.Marked = true;
				fac.Edge2.Marked = true;
				fac.Edge3.Marked = true;
			}
			else
			{
				_Edges.Remove(fac.Edge1);
				_Edges.Remove(fac.Edge2);
				_Edges.Remove(fac.Edge3);
			}
			if (markOnly)
				MarkFacet(fac);
			else
				_Facets.Remove(fac);
		}

		/// <summary>
		/// Given a surface edge that may be on zero, one or two different facets, flip that edge over
		/// so that it is connected to a different pair of vertices.
		/// </summary>
		/// <param name="edge">The <see cref="Edge"/> to flip</param>
		/// <returns>True if it worked, false if not</returns>
		public Boolean FlipEdge(Edge edge)
		{
			// Check If we're only in one place
			if (edge.Other == null)
				return false;
			// Get the facets
			Facet facetA = edge.Facet;
			Facet facetB = edge.Other.Facet;
			// Work out the starting edges for each one
			List<Vertex> verticesA = new List<Vertex>(new Vertex[3] { facetA.Vertex1, facetA.Vertex2, facetA.Vertex3 });
			List<Vertex> verticesB = new List<Vertex>(new Vertex[3] { facetB.Vertex1, facetB.Vertex2, facetB.Vertex3 });
			// Rotate the list until it's at the same place
			while (edge.Vertex1 != verticesA[0])
				verticesA.RotateLeft();
			while (edge.Vertex2 != verticesB[0])
				verticesB.RotateLeft();
			// Remove the facets first, so that the edges are released
			RemoveFacet(facetA);
			RemoveFacet(facetB);
			// Replace the facets with the flipped version of the same facets
			Facet testResult = TryAddFacet(verticesA[2], verticesA[0], verticesB[2]);
			if (testResult == null)
			{
				// Simply put back the original things
				AddFacet(facetA.Vertex1, facetA.Vertex2, facetA.Vertex3);
				AddFacet(facetB.Vertex1, facetB.Vertex2, facetB.Vertex3);
				return false;
			}
			if (TryAddFacet(verticesA[2], verticesB[2], verticesB[0]) == null)
			{
				// The first new facet is undone before the originals are restored, so a
				// half-flipped state is never left.
				RemoveFacet(testResult);
				// Simply put back the original things
				AddFacet(facetA.Vertex1, facetA.Vertex2, facetA.Vertex3);
				AddFacet(facetB.Vertex1, facetB.Vertex2, facetB.Vertex3);
				return false;
			}
			return true;
		}

		/// <summary>
		/// The list of all the edges on this surface
		/// </summary>
		public EdgeList Edges { get { return _Edges; } }

		/// <summary>
		/// Add an edge between two vertices, with no check to see if this edge already exists.
		/// </summary>
		/// <param name="v1">First end vertex</param>
		/// <param name="v2">Second end vertex</param>
		/// <returns>An instance of <see cref="Edge"/> representing the edge</returns>
		Edge AddEdgeBase(Vertex v1, Vertex v2)
		{
			Edge newEdge = new Edge(v1, v2);
			v1.Edges.Add(newEdge);
			_Edges.Add(newEdge);
			return newEdge;
		}

		/// <summary>
		/// Look for an edge in the BRep that goes from v1 to v2.  IT DOES NOT TRY TO ADD ANOTHER ONE.
		/// </summary>
		/// <param name="v1">One vertex</param>
		/// <param name="v2">Another vertex</param>
		/// <returns>The existing <see cref="Edge"/> between those vertices, or <code>null</code> if there isn't one yet</returns>
		Edge LookupEdge(Vertex v1, Vertex v2)
		{
			foreach (Edge edge in v1.Edges)
			{
				if (edge.Vertex2 == v2)
				{
					return edge;
				}
			}
			return null;
		}

		/// <summary>
		/// Add an edge between two vertices, while checking that the edge does not already exist.  It will
		/// add a new edge between the vertices with the given orientation, memorising the reverse orientation
		/// so that it is possible to retrieve that completely separate edge later.
		/// </summary>
		/// <param name="v1">One Vertex</param>
		/// <param name="v2">The other Vertex</param>
		/// <returns>An instance of <see cref="Edge"/> representing the edge</returns>
		Edge AddEdge(Vertex v1, Vertex v2)
		{
			if (v1 == v2)
				throw new SpatialVUException("Attempt to add edge with equal vertices");
			Edge edge = LookupEdge(v1, v2);
			if (edge != null)
				return edge;
			// A reverse edge that already exists becomes the twin of the new edge. This two-way
			// link is how shared sides and boundaries are told apart.
			edge = LookupEdge(v2, v1);
			if (edge != null)
			{
				Edge newEdge = AddEdgeBase(v1, v2);
				newEdge.SetOtherEdge(edge);
				edge.SetOtherEdge(newEdge);
				return newEdge;
			}
			return AddEdgeBase(v1, v2);
		}

		/// <summary>
		/// Given an edge, look for another edge between the same two vertices, but in the opposite direction.  If
		/// one doesn't exist yet, then add it silently.
		/// </summary>
		/// <param name="edge">The baseline <see cref="Edge"/></param>
		/// <returns>The other <see cref="Edge"/> in the requested direction</returns>
		Edge AddOtherEdge(Edge edge)
		{
			if (edge.Other != null)
				return edge.Other;
			return AddEdge(edge.Vertex2, edge.Vertex1);
		}

		/// <summary>
		/// Add a <see cref="Vertex"/> to the TIN surface. It will reuse an existing one if the position supplied is identical
		/// to one already present in the surface.
		/// </summary>
		/// <param name="pt">The position of the required <see cref="Vertex"/></param>
		/// <returns>An instance of <see cref="Vertex"/> representing the vertex</returns>
		public Vertex AddVertex(SPoint3D pt)
		{
			return _Vertices.Add(pt);
		}

		/// <summary>
		/// Add a <see cref="Vertex"/> to the TIN surface. Unlike <code>AddVertex</code> this allows two copies of a single
		/// vertex.  It is a lot faster if there isn't a possibility that the vertices might be duplicates.
		/// </summary>
		/// <param name="pt">The position of the required <see cref="Vertex"/></param>
		/// <returns>An instance of <see cref="Vertex"/> representing the vertex</returns>
		public Vertex AddVertexNoCheck(SPoint3D pt)
		{
			return _Vertices.AddNoCheck(pt);
		}

		/// <summary>
		/// Remove a vertex from the surface, then fill the hole with new facets, attempting to maintain a BRep valid
		/// topology.
		/// </summary>
		/// <param name="vtx">The <see cref="Vertex"/> to remove</param>
		public void RemoveVertexAndFillHole(Vertex vtx)
		{
			Int32 removed = 0;
			List<Facet> facets = new List<Facet>();
			List<Edge> edges = new List<Edge>();
			foreach (Edge edge in vtx.Edges)
			{
				facets.Add(edge.Facet);
				// For each spoke leaving the vertex, the next edge in its facet is the side
				// opposite the vertex. Together these sides form the ring of the hole.
				if (edge.Facet.Edge1 == edge)
					edges.Add(edge.Facet.Edge2);
				else if (edge.Facet.Edge2 == edge)
					edges.Add(edge.Facet.Edge3);
				else
					edges.Add(edge.Facet.Edge1);
			}
			// edges is the edges we need to fill between
			List<Vertex> vertices = new List<Vertex>();
			Vertex v1 = null;
			Vertex v2 = null;
			vertices.Add(edges[0].Vertex1);
			// The ring is walked from the first edge back to its start, so all vertices come out
			// in order around the hole. This assumes the vertex is interior; an open fan leaves a
			// gap in the ring.
			StringEdgeList(edges[0].Vertex1, edges[0].Vertex1, edges, vertices, ref v1, ref v2);
			foreach (Facet f in facets)
				RemoveFacet(f);
			_Vertices.Remove(vtx);
			// The hole is filled as a fan from the first ring vertex. For example, a ring of 5
			// vertices gives 3 triangles. This fan is correct only for a convex ring.
			for (removed = 1; removed < vertices.Count - 1; removed++)
			{
				AddFacet(vertices[0], vertices[removed], vertices[removed + 1]);
			}
		}

		/// <summary>
		/// Given a list of edges, in unknown order, build a new ordered list of vertices, starting at the specified
		/// vertex, and ending on v2.
		/// </summary>
		/// <param name="v1">Start vertex</param>
		/// <param name="v2">End vertex</param>
		/// <param name="edges">The input list of edges.  Edges are removed from this list as they are used</param>
		/// <param name="vtxs">The result list of string vertices</param>
		/// <param name="startVertex">The <see cref="Vertex"/> at the start of this edge list</param>
		/// <param name="endVertex">The <see cref="Vertex"/> at the end of this edge list</param>
		static void StringEdgeList(Vertex v1, Vertex v2, List<Edge> edges, List<Vertex> vtxs, ref Vertex startVertex, ref Vertex endVertex)
		{
			// Find the first edge (make sure it has the correct orientation)
			Edge firstEdge = null;
			foreach (Edge edge in edges)
				if (edge.Vertex1 == v1)
				{
					firstEdge = edge;
					startVertex = v1;
					endVertex = v2;
					break;
				}
				else if (edge.Vertex1 == v2)
				{
					firstEdge = edge;
					startVertex = v2;
					endVertex = v1;
					break;
				}
			if (firstEdge == null)
				throw new SpatialVUException("Unable to find first edge in string edge list");
			edges.Remove(firstEdge);
			Edge edgex = firstEdge;
			while (edges.Count > 0)
			{
				// The walk stops when the next edge would reach endVertex, so the end vertex is
				// not added again.
				if (edgex.Vertex2 == endVertex)
					break;
				vtxs.Add(edgex.Vertex2);
				Boolean foundNext = false;
				foreach (Edge edge in edges)
					if (edge.Vertex1 == edgex.Vertex2)
					{
						edgex = edge;
						foundNext = true;
						break;
					}
				if (!foundNext)
					throw new SpatialVUException("No matching next edge found in edge list");
				// Used edges are removed so that a vertex that appears twice cannot send the walk
				// back over the same edge.
				edges.Remove(edgex);
			}
		}
	}
}
