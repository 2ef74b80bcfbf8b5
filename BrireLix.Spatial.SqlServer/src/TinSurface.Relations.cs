/*
 * Implements set operations, spatial predicates, distance, coordinate transforms, draping, vertex
 * editing and connected-component queries for a triangulated 3D surface. Most operations first
 * bring the other geometry into this surface's SRID and then branch on its exact runtime type, so
 * subclasses of anything other than TinZ fall to a fallback branch. Many tests build a
 * FacetIndexer over one or both surfaces and then query it. The component methods share a
 * per-facet mark that is cleared and refilled on each call. GetConnectedSurface briefly uses each
 * Vertex.Tag to map old vertices to their copies, and it clears those tags afterwards.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using System.Linq;
using BrireLix.Algorithms;
namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// A three dimensional surface using triangular facets to model the surface
	/// </summary>
	public partial class TinZ : BoundedGeometry, IVertexEnumerable, IVertexEditable, IVertexSnapable
	{
		#region Methods
		#region Base Methods
		/// <summary>
		/// A TinZ right side goes to BooleanOperation; every other type yields a clone of this
		/// surface, so subtracting a non-surface leaves it unchanged.
		/// </summary>
		public override Geometry Difference(Geometry rhs)
		{
			// Every later comparison works on the transformed copy, so both sides are in this
			// surface's coordinate space.
			rhs = rhs.TransformCoordinates(SRID);
			// The right side is accepted either as exactly a TinZ or as any subclass of it.
			// The two flags passed to BooleanOperation are what tell this difference apart from
			// the union below.
			if (rhs.GetType() == typeof(TinZ) || rhs.GetType().IsSubclassOf(typeof(TinZ)))
				return BooleanOperation(rhs as TinZ, true, false);
			else if (rhs.GetType() == typeof(Polygon) || rhs.GetType() == typeof(MultiPolygon) ||
			         rhs.GetType() == typeof(LineString) || rhs.GetType() == typeof(MultiLineString) ||
			         rhs.GetType() == typeof(MultiPoint) || rhs.GetType() == typeof(Point))
				return Clone();
			else if (rhs.GetType() == typeof(Arc))
				return Clone();
			return Clone();
		}
		/// <summary>
		/// One indexer is built over the union of both bounding boxes so that it covers both
		/// surfaces. This surface is added with true and rhs with false, so the indexer can tell
		/// the two apart when it splits.
		/// </summary>
		public GeometryCollection SplitClosed(TinZ rhs)
		{
			FacetIndexer fi = new FacetIndexer(Bounds().Union(rhs.Bounds()), 64, 64, 64);
			fi.AddSurface(this, true);
			fi.AddSurface(rhs, false);
			return fi.SplitClosed();
		}
		/// <summary>
		/// Only a TinZ or a subclass of it is merged geometrically. Any other type is returned
		/// beside this surface in a new GeometryCollection, without any overlap handling.
		/// </summary>
		public override Geometry Union(Geometry rhs)
		{
			rhs = rhs.TransformCoordinates(SRID);
			if (rhs.GetType() == typeof(TinZ) || rhs.GetType().IsSubclassOf(typeof(TinZ)))
				return BooleanOperation(rhs as TinZ, false, false);
			else
			{
				GeometryCollection gc = new GeometryCollection();
				gc.Add(this);
				gc.Add(rhs);
				return gc;
			}
		}
		public override Geometry SymmetricDifference(Geometry rhs)
		{
			rhs = rhs.TransformCoordinates(SRID);
			// Any right side that is not a TinZ or a subclass of it throws, and the exception
			// names both type names.
			if (rhs.GetType() != typeof(TinZ) && !rhs.GetType().IsSubclassOf(typeof(TinZ)))
				throw new SpatialVUException("Incompatible types in symdifference between " + GetType().Name + " and " + rhs.GetType().Name);
			return new Geometry();
		}
		/// <summary>
		/// The buffer is built only from vertex positions. Each vertex adds spheroid sample points
		/// built from the axis vectors (d,0,0), (0,d,0) and (0,0,d). All the points are
		/// triangulated together, and the boundary of that triangulation is returned as this
		/// geometry's kind through MakeSame.
		/// </summary>
		public override Geometry Buffer(double d)
		{
			ComplexZ cz = new ComplexZ();
			List<SPoint3D> lpts = new List<SPoint3D>();
			SPoint3D x = new SPoint3D(d, 0, 0);
			SPoint3D y = new SPoint3D(0, d, 0);
			SPoint3D z = new SPoint3D(0, 0, d);
			foreach (Vertex v in _Vertices)
				lpts.AddRange(GeometryOps.SpheroidPoints(v.Position, x, y, z, 8, 8));
			cz.TriangulatePoints(lpts, false);
			return MakeSame(cz.Boundary());
		}
		/// <summary>
		/// Repeats full scans until a scan finds no concave vertex that still has edges. Each hit
		/// is removed and its hole filled. The result is true if at least one fill happened.
		/// </summary>
		public bool FillIndentations()
		{
			Vertex vr = null;
			bool bFilled = false;
			do
			{
				vr = null;
				foreach (Vertex v in _Vertices)
					if (v.Edges.Count > 0 && v.Concave())
					{
						vr = v;
						// Leaving the foreach before the removal means the scan never enumerates a
						// collection that the fill step may change. The next pass then restarts
						// from the first vertex, because concavity around the filled hole can
						// differ.
						break;
					}
				if (vr != null)
				{
					bFilled = true;
					RemoveVertexAndFillHole(vr);
				}
			} while (vr != null);
			return bFilled;
		}
		/// <summary>
		/// Returns 1 for equal and 0 for unequal. After the base check and a count check, both
		/// sides are put in canonical form. Vertex positions are then compared pairwise within
		/// TOLERANCE3D, followed by both endpoints of each edge at the same sorted index.
		/// </summary>
		public override int Equals(Geometry rhs)
		{
			if (base.Equals(rhs) == 0)
				return 0;
			rhs = rhs.TransformCoordinates(SRID);
			TinZ rt = rhs as TinZ;
			// This cheap count check runs before the two clones that CanonicalForm makes.
			if (rt.Edges.Count != Edges.Count || rt.Vertices.Count != Vertices.Count)
				return 0;
			rt = rt.CanonicalForm();
			int i, j;
			TinZ lhs = CanonicalForm();
			// Indexing lhs with rt's count is valid only because the vertex and edge counts were
			// checked equal above.
			for (j = 0; j < rt.Vertices.Count; j++)
			{
				if (lhs.Vertices[j].Position.PracticallyEqual(rt.Vertices[j].Position, Parameters.TheParameters.TOLERANCE3D) == false)
					return 0;
			}
			for (i = 0; i < rt.Edges.Count; i++)
			{
				if (lhs.Edges[i].Vertex1.Position.PracticallyEqual(rt.Edges[i].Vertex1.Position, Parameters.TheParameters.TOLERANCE3D) == true)
				{
					if (lhs.Edges[i].Vertex2.Position.PracticallyEqual(rt.Edges[i].Vertex2.Position, Parameters.TheParameters.TOLERANCE3D) == true)
						continue;
				}
				return 0;
			}
			return 1;
		}
		public override int Disjoint(Geometry rhs)
		{
			return base.Disjoint(rhs);
		}
		public override int Touches(Geometry rhs)
		{
			return base.Touches(rhs);
		}
		/// <summary>
		/// Containment is delegated to rhs, so the result depends on that type's Contains.
		/// </summary>
		public override int Within(Geometry rhs)
		{
			return rhs.Contains(this);
		}
		public override int Overlaps(Geometry rhs)
		{
			return base.Overlaps(rhs);
		}
		public override int Crosses(Geometry rhs)
		{
			return base.Crosses(rhs);
		}
		public override int Intersects(Geometry rhs)
		{
			rhs = rhs.TransformCoordinates(SRID);
			// A bounding-box miss returns 0 before any indexer is built.
			if (Bounds().Intersects(rhs.Bounds()) == false)
				return 0;
			if (rhs.GetType() == typeof(TinZ) || rhs.GetType().IsSubclassOf(typeof(TinZ)))
			{
				TinZ rt = rhs as TinZ;
				// The surface with more vertices is added first. The flags still mark this surface
				// true and rt false, whichever order is used.
				FacetIndexer fi = new FacetIndexer(Bounds().Union(rhs.Bounds()), rt.VertexCount + VertexCount);
				if (VertexCount > rt.VertexCount)
				{
					fi.AddSurface(this, true);
					fi.AddSurface(rt, false);
				}
				else
				{
					fi.AddSurface(rt, false);
					fi.AddSurface(this, true);
				}
				return fi.Intersects() == true ? 1 : 0;
			}
			else if (rhs.GetType() == typeof(LineStringZ))
			{
				FacetIndexer fi = new FacetIndexer(Bounds(), VertexCount);
				fi.AddSurface(this, true);
				LineStringZ lsz = rhs as LineStringZ;
				int i;
				IList<SPoint3D> pts;
				// A line with 0 or 1 vertices has no segments, so the loop body never runs and the
				// result is 0.
				for (i = 0; i < lsz.VertexCount - 1; i++)
				{
					// The first segment with any intersection point ends the search with 1.
					pts = fi.IntersectionWithLineSeg(lsz[i], lsz[i + 1], true);
					if (pts != null && pts.Count > 0)
						return 1;
				}
				return 0;
			}
			else if (rhs.GetType() == typeof(MultiLineStringZ))
			{
				FacetIndexer fi = new FacetIndexer(Bounds(), VertexCount);
				fi.AddSurface(this, true);
				IList<SPoint3D> pts;
				// Every member line is tested segment by segment, and the first hit returns 1.
				foreach (LineStringZ lsz in (rhs as MultiLineStringZ)._Objects)
				{
					for (int i = 0; i < lsz.VertexCount - 1; i++)
					{
						pts = fi.IntersectionWithLineSeg(lsz[i], lsz[i + 1], true);
						if (pts != null && pts.Count > 0)
							return 1;
					}
				}
				return 0;
			}
			else if (rhs.GetType() == typeof(MultiPolygonZ))
				return Intersects((rhs as MultiPolygonZ).ToLineString());
			else if (rhs.GetType() == typeof(PolygonZ))
				return Intersects((rhs as PolygonZ).ToLineString());
			else if (rhs.GetType() == typeof(MultiPointZ))
			{
				FacetIndexer fi = new FacetIndexer(Bounds(), VertexCount);
				fi.AddSurface(this, true);
				// Any member point with a nonzero traversal count counts as intersecting, so an
				// empty multipoint gives 0.
				foreach (PointZ pz in (rhs as MultiPointZ)._Objects)
					if (fi.RightTraversalCount(pz._Point3D, true) != 0)
						return 1;
				return 0;
			}
			else if (rhs.GetType() == typeof(PointZ))
			{
				FacetIndexer fi = new FacetIndexer(Bounds(), VertexCount);
				fi.AddSurface(this, true);
				PointZ pz = rhs as PointZ;
				if (fi.RightTraversalCount(pz._Point3D, true) != 0)
					return 1;
				return 0;
			}
			else if (rhs.GetType() == typeof(ArcZ))
				return Intersects((rhs as ArcZ).ToLineString());
			else if (rhs.GetType() == typeof(LineString))
			{
				FacetIndexer fi = new FacetIndexer(Bounds(), VertexCount);
				fi.AddSurface(this, true);
				LineString ls = rhs as LineString;
				for (int i = 0; i < ls.VertexCount - 1; i++)
				{
					// 2D vertices are lifted with Project3D before being tested against the 3D
					// facets.
					IList<SPoint3D> pts = fi.IntersectionWithLineSeg(ls[i].Project3D(), ls[i + 1].Project3D(), true);
					if (pts != null && pts.Count > 0)
						return 1;
				}
				return 0;
			}
			else if (rhs.GetType() == typeof(MultiLineString))
			{
				FacetIndexer fi = new FacetIndexer(Bounds(), VertexCount);
				fi.AddSurface(this, true);
				IList<SPoint3D> pts;
				foreach (LineString lsz in (rhs as MultiLineString)._Objects)
				{
					for (int i = 0; i < lsz.VertexCount - 1; i++)
					{
						pts = fi.IntersectionWithLineSeg(lsz[i].Project3D(), lsz[i + 1].Project3D(), true);
						if (pts != null && pts.Count > 0)
							return 1;
					}
				}
				return 0;
			}
			else if (rhs.GetType() == typeof(MultiPolygon))
				return Intersects((rhs as MultiPolygon).ToMultiLineString());
			else if (rhs.GetType() == typeof(Polygon))
				return Intersects((rhs as Polygon).ToMultiLineString());
			else if (rhs.GetType() == typeof(Image2D))
				return Intersects(((Image2D)rhs).Enclosure());
			else if (rhs.GetType() == typeof(Image3D))
				return Intersects(((Image3D)rhs).Enclosure());
			else if (rhs.GetType() == typeof(MultiPoint))
			{
				FacetIndexer fi = new FacetIndexer(Bounds(), VertexCount);
				fi.AddSurface(this, true);
				foreach (Point pz in (rhs as MultiPoint)._Objects)
					if (fi.RightTraversalCount(pz._Point.Project3D(), true) != 0)
						return 1;
				return 0;
			}
			else if (rhs.GetType() == typeof(Point))
			{
				FacetIndexer fi = new FacetIndexer(Bounds(), VertexCount);
				fi.AddSurface(this, true);
				Point pz = rhs as Point;
				if (fi.RightTraversalCount(pz._Point.Project3D(), true) != 0)
					return 1;
				return 0;
			}
			else if (rhs.GetType() == typeof(Arc))
				return Intersects((rhs as Arc).ToLineString());
			else if (rhs.GetType() == typeof(ArcZ))
				return Intersects((rhs as ArcZ).ToLineString());
			else if (rhs.GetType() == typeof(Ellipse))
				return Intersects((rhs as Ellipse).ToPolygon());
			else if (rhs.GetType() == typeof(GeometryCollection))
			{
				// A collection intersects if any member does, tested recursively one member at a
				// time.
				foreach (Geometry g in rhs as GeometryCollection)
					if (Intersects(g) == 1)
						return 1;
				return 0;
			}
			// Types not matched above are tried as a multipolygon first and then as a surface,
			// each time recursing on the converted geometry. If neither works, the result is 0.
			Geometry gm = rhs.ToMultiPolygon();
			if (gm != null && gm.IsNull == false)
				return Intersects(gm);
			gm = rhs.ToSurface();
			if (gm.IsNull == false)
				return Intersects(gm);
			return 0;
		}
		/// <summary>
		/// A null input or a surface that is not closed gives false. Otherwise every vertex must
		/// test inside (IsPointInside other than 0). An empty vertex sequence gives true.
		/// </summary>
		private bool ContainsAll(IVertexEnumerable ve)
		{
			if (ve == null)
				return false;
			FacetIndexer fi = new FacetIndexer(Bounds(), 8, 8, 8);
			fi.AddSurface(this, true);
			if (IsClosed() == 1)
			{
				foreach (SPoint3D p in ve.Vertices)
					if (fi.IsPointInside(p, true) == 0)
						return false;
				return true;
			}
			else
				return false;
		}
		private bool ContainsAll(IVertexEnumerable2D ve)
		{
			if (ve == null)
				return false;
			// A closed surface uses the indexer's inside test on each lifted point.
			if (IsClosed() == 1)
			{
				FacetIndexer fi = new FacetIndexer(Bounds(), 8, 8, 8);
				fi.AddSurface(this, true);
				foreach (SPoint2D p in ve.Vertices2D)
					if (fi.IsPointInside(p.Project3D(), true) == 0)
						return false;
				return true;
			}
			else
			{
				double x, y, z;
				x = y = z = 0;
				// An open surface has no inside. Instead, each lifted point must fall within at
				// least one facet, and x, y and z only receive Facet.PointInside's outputs.
				foreach (SPoint2D p in ve.Vertices2D)
				{
					bool bIn = false;
					foreach (Facet f in _Facets)
						if (f.PointInside(p.Project3D(), ref x, ref y, ref z) == true)
						{
							bIn = true;
							break;
						}
					if (bIn == false)
						return false;
				}
				return true;
			}
		}
		/// <summary>
		/// Returns true at the first vertex that tests inside. An open surface or a null input
		/// always gives false.
		/// </summary>
		private bool ContainsAny(IVertexEnumerable ve)
		{
			if (ve == null)
				return false;
			FacetIndexer fi = new FacetIndexer(Bounds(), 8, 8, 8);
			fi.AddSurface(this, true);
			if (IsClosed() == 1)
			{
				foreach (SPoint3D p in ve.Vertices)
					if (fi.IsPointInside(p, true) > 0)
						return true;
				return false;
			}
			else
				return false;
		}
		public override int Contains(Geometry rhs)
		{
			rhs = rhs.TransformCoordinates(SRID);
			BoundingBox b4 = Bounds();
			// rhs's bounding box must lie within this surface's box before any point test runs.
			if (b4.ContainsBox(rhs.Bounds()) == false)
				return 0;
			IVertexEnumerable vve = rhs as IVertexEnumerable;
			// A geometry that offers both 3D and 2D vertices takes the 3D path, because that
			// interface is checked first.
			if (vve != null)
				return ContainsAll(vve) == true ? 1 : 0;
			IVertexEnumerable2D v2e = rhs as IVertexEnumerable2D;
			if (v2e != null)
				return ContainsAll(v2e) == true ? 1 : 0;
			return 0;
		}
		public override int Relate(Geometry rhs, string patternMatrix)
		{
			return base.Relate(rhs, patternMatrix);
		}
		/// <summary>
		/// Returns the indexer's relation result as a string. A single LineStringZ or PointZ is
		/// wrapped in a one-element multi geometry so that only the multi forms reach the indexer.
		/// An ArcZ becomes a line string, and any other type throws.
		/// </summary>
		public override string Relation(Geometry rhs)
		{
			rhs = rhs.TransformCoordinates(SRID);
			if (rhs.GetType() == typeof(TinZ) || rhs.GetType().IsSubclassOf(typeof(TinZ)))
			{
				FacetIndexer fi = new FacetIndexer(Bounds().Union(rhs.Bounds()), 8, 8, 8);
				fi.AddSurface(this, true);
				fi.AddSurface(rhs as TinZ, false);
				return fi.RelateSurfaces().ToString();
			}
			else if (rhs.GetType() == typeof(LineStringZ))
			{
				FacetIndexer fi = new FacetIndexer(Bounds().Union(rhs.Bounds()), 8, 8, 8);
				fi.AddSurface(this, true);
				return fi.RelateLines(new MultiLineStringZ(new LineStringZ[] { rhs as LineStringZ }), true).ToString();
			}
			else if (rhs.GetType() == typeof(MultiLineStringZ))
			{
				FacetIndexer fi = new FacetIndexer(Bounds().Union(rhs.Bounds()), 8, 8, 8);
				fi.AddSurface(this, true);
				return fi.RelateLines(rhs as MultiLineStringZ, true).ToString();
			}
			else if (rhs.GetType() == typeof(MultiPointZ))
			{
				FacetIndexer fi = new FacetIndexer(Bounds().Union(rhs.Bounds()), 8, 8, 8);
				fi.AddSurface(this, true);
				return fi.RelatePoints(rhs as MultiPointZ, true).ToString();
			}
			else if (rhs.GetType() == typeof(PointZ))
			{
				FacetIndexer fi = new FacetIndexer(Bounds().Union(rhs.Bounds()), 8, 8, 8);
				fi.AddSurface(this, true);
				return fi.RelatePoints(new MultiPointZ(new PointZ[] { rhs as PointZ }), true).ToString();
			}
			else if (rhs.GetType() == typeof(ArcZ))
				return Relation((rhs as ArcZ).ToLineString());
			throw new SpatialVUException("Incompatible types in relation between " + GetType().Name + " and " + rhs.GetType().Name);
		}
		/// <summary>
		/// Each branch takes the minimum squared distance over facets and then one square root. A
		/// branch returns 0 when that distance is below this surface's bounding size and some rhs
		/// vertex lies inside this closed surface. Example: a PointZ 3 units from the nearest facet
		/// of a closed surface of size 10 returns 0 if inside and 3 if outside.
		/// </summary>
		public override double Distance(Geometry rhs)
		{
			rhs = rhs.TransformCoordinates(SRID);
			double dt = double.MaxValue;
			int i;
			if (rhs.GetType() == typeof(TinZ) || rhs.GetType().IsSubclassOf(typeof(TinZ)))
			{
				TinZ rt = rhs as TinZ;
				// GramInverse is computed once per facet and reused for every pair that facet
				// takes part in.
				Matrix2D[] m2d = new Matrix2D[_Facets.Count];
				Matrix2D[] m2d_1 = new Matrix2D[rt._Facets.Count];
				for (int iTemp = 0; iTemp < _Facets.Count; iTemp++)
					m2d[iTemp] = _Facets[iTemp].GramInverse();
				for (int iTemp = 0; iTemp < rt._Facets.Count; iTemp++)
					m2d_1[iTemp] = rt._Facets[iTemp].GramInverse();
				dt = double.MaxValue;
				for (int iTemp = 0; iTemp < _Facets.Count; iTemp++)
					for (int iTemp1 = 0; iTemp1 < rt._Facets.Count; iTemp1++)
						dt = Math.Min(dt, _Facets[iTemp].SquaredDistanceToFacet(m2d[iTemp], rt._Facets[iTemp1], m2d_1[iTemp1]));
				dt = Math.Sqrt(dt);
				// Because of &&, ContainsAny runs only when the distance is under the bounding
				// size. For an open surface it is always false, so the plain distance is returned.
				return dt < Bounds().Size() && ContainsAny((IVertexEnumerable)rhs) == true ? 0 : dt;
			}
			else if (rhs.GetType() == typeof(LineStringZ))
			{
				LineStringZ lsz = rhs as LineStringZ;
				// An empty line string reports double.MaxValue. A single-vertex one is measured as
				// a point geometry.
				if (lsz.VertexCount == 0)
					return double.MaxValue;
				if (lsz.VertexCount == 1)
					return Distance(MakeSame(lsz.PointN(1)));
				List<Matrix2D> p22 = new List<Matrix2D>(_Facets.Count);
				int iPP;
				for (iPP = 0; iPP < _Facets.Count; iPP++)
					p22.Add(_Facets[iPP].GramInverse());
				dt = double.MaxValue;
				SPoint3D pt1, pt2;
				for (int iTemp = 0; iTemp < _Facets.Count; iTemp++)
					for (int iTemp2 = 0; iTemp2 < lsz.VertexCount - 1; iTemp2++)
					{
						pt1 = lsz[iTemp2];
						pt2 = lsz[iTemp2 + 1];
						dt = Math.Min(dt, _Facets[iTemp].SquaredDistanceToSegment(pt1, pt2, p22[iTemp]));
					}
				dt = Math.Sqrt(dt);
				return dt < Bounds().Size() && ContainsAny((IVertexEnumerable)rhs) == true ? 0 : dt;
			}
			else if (rhs.GetType() == typeof(MultiLineStringZ))
			{
				MultiLineStringZ mlsz = rhs as MultiLineStringZ;
				// A multi line string with no members reports double.MaxValue.
				if (mlsz.NumGeometries() == 0)
					return double.MaxValue;
				dt = double.MaxValue;
				int iSH, j;
				foreach (LineStringZ lsz in mlsz._Objects)
				{
					List<Matrix2D> p22 = new List<Matrix2D>(_Facets.Count);
					for (iSH = 0; iSH < _Facets.Count; iSH++)
						p22.Add(_Facets[iSH].GramInverse());
					for (i = 0; i < _Facets.Count; i++)
					{
						// A one-vertex member is measured as a point. A zero-vertex member runs no
						// segment loop and adds nothing to the minimum.
						if (lsz.VertexCount == 1)
							dt = Math.Min(dt, _Facets[i].SquaredDistanceToPoint(lsz[0], p22[i]));
						else
						{
							SPoint3D pt1, pt2;
							for (j = 0; j < lsz.VertexCount - 1; j++)
							{
								pt1 = lsz[j];
								pt2 = lsz[j + 1];
								dt = Math.Min(dt, _Facets[i].SquaredDistanceToSegment(pt1, pt2, p22[i]));
							}
						}
					}
				}
				dt = Math.Sqrt(dt);
				return dt < Bounds().Size() && ContainsAny((IVertexEnumerable)rhs) == true ? 0 : dt;
			}
			else if (rhs.GetType() == typeof(MultiPointZ))
			{
				MultiPointZ mlsz = rhs as MultiPointZ;
				List<Matrix2D> p22 = new List<Matrix2D>(_Facets.Count);
				for (int iTemp = 0; iTemp < _Facets.Count; iTemp++)
					p22.Add(_Facets[iTemp].GramInverse());
				dt = double.MaxValue;
				// With no member points, dt stays double.MaxValue, and its square root (about
				// 1.34e154) is returned.
				for (i = 0; i < _Facets.Count; i++)
				{
					foreach (PointZ pz in mlsz._Objects)
						dt = Math.Min(dt, _Facets[i].SquaredDistanceToPoint(pz._Point3D, p22[i]));
				}
				dt = Math.Sqrt(dt);
				return dt < Bounds().Size() && ContainsAny((IVertexEnumerable)rhs) == true ? 0 : dt;
			}
			else if (rhs.GetType() == typeof(PointZ))
			{
				PointZ pz = rhs as PointZ;
				dt = double.MaxValue;
				// Each facet is used once here, so its GramInverse is computed inline instead of
				// being cached.
				for (int iTemp = 0; iTemp < _Facets.Count; iTemp++)
					dt = Math.Min(dt, _Facets[iTemp].SquaredDistanceToPoint(pz._Point3D, _Facets[iTemp].GramInverse()));
				dt = Math.Sqrt(dt);
				return dt < Bounds().Size() && ContainsAny((IVertexEnumerable)rhs) == true ? 0 : dt;
			}
			else if (rhs.GetType() == typeof(ArcZ))
				return Distance((rhs as ArcZ).ToLineString());
			else
			{
				// Other types are converted to a MultiPolygonZ. The result is the smallest
				// distance from any member polygon turned into a surface, each applying its own
				// containment-zero rule. A failed conversion falls through to the throw.
				MultiPolygonZ mp = rhs.ToMultiPolygon() as MultiPolygonZ;
				if (mp != null && mp.IsNull == false)
				{
					double d;
					dt = double.MaxValue;
					foreach (PolygonZ pc in mp)
					{
						d = Distance(pc.ToSurface());
						if (d < dt)
							dt = d;
					}
					return dt;
				}
			}
			throw new SpatialVUException("Incompatible types in distance between " + GetType().Name + " and " + rhs.GetType().Name);
		}

		/// <summary>
		/// Lazily yields the position of every vertex, including vertices with no edges.
		/// ContainsAll, ContainsAny and FitPlane reach it through an interface cast.
		/// </summary>
		IEnumerable<SPoint3D> IVertexEnumerable.Vertices
		{
			get
			{
				foreach (Vertex v in _Vertices)
					yield return v.Position;
			}
		}
		public override Geometry TransformCoordinates(int newSrid)
		{
			// When the SRID already matches, this instance itself is returned, not a copy.
			if (_SRID == newSrid)
				return this;
			CoordinateTransformation ctx = new CoordinateTransformation(_SRID, newSrid);
			// A clone is transformed, so this surface keeps its coordinates and SRID, and the
			// clone is flagged dirty after its vertices move.
			TinZ pr = Clone() as TinZ;
			pr.Vertices.TransformVertices(ctx);
			pr._SRID = newSrid;
			pr.MakeDirty();
			return pr;
		}
		public override void TransformCoordinatesInPlace(int newSrid)
		{
			if (_SRID == newSrid)
				return;
			CoordinateTransformation ctx = new CoordinateTransformation(_SRID, newSrid);
			// Vertices move in place and the SRID changes with them, then this surface is flagged
			// dirty.
			Vertices.TransformVertices(ctx);
			_SRID = newSrid;
			MakeDirty();
		}
		/// <summary>
		/// Unlike TransformCoordinates, this leaves the SRID unchanged and applies tx to a clone.
		/// </summary>
		public override Geometry TransformCoordinateSystem(CoordinateTransformation tx)
		{
			TinZ rt = Clone() as TinZ;
			rt.Vertices.TransformVertices(tx);
			rt.MakeDirty();
			return MakeSame(rt);
		}
		public override void TransformCoordinateSystemInPlace(CoordinateTransformation tx)
		{
			Vertices.TransformVertices(tx);
			MakeDirty();
		}
		public override Geometry Project2D()
		{
			// Topology is kept on the clone and only every Z is set to 0, so the result is still a
			// surface of the same kind through MakeSame.
			TinZ rt = Clone() as TinZ;
			foreach (Vertex v in rt.Vertices)
				v.Position = new SPoint3D(v.Position.X, v.Position.Y, 0);
			rt.MakeDirty();
			return MakeSame(rt);
		}
		public double FitPlane(ref SPoint3D normal, ref SPoint3D centroid)
		{
			// The cast selects the explicit vertex enumeration. normal and centroid are filled
			// through the ref parameters.
			return GeometryOps.FitPlane((IVertexEnumerable)this, ref normal, ref centroid);
		}
		public TinZ CanonicalForm()
		{
			// Canonicalising a clone leaves this surface's vertex and edge order untouched. Equals
			// relies on both sides getting this same treatment.
			TinZ rt = Clone() as TinZ;
			rt.Vertices.Canonicalize();
			rt._Edges.Sort(new EdgeComparer());
			return rt;
		}
		#endregion
		#region Item Properties
		public override int VertexCount
		{
			get
			{
				// Counts every vertex, including those that have no edges.
				return _Vertices.Count;
			}
		}
		#endregion
		#region Method
		public bool IntersectRay(SPoint3D pt1, SPoint3D pt2, ref SPoint3D intersection)
		{
			// Facets are tried in list order and the first hit wins, so with several crossings the
			// reported point depends on facet order rather than nearness.
			foreach (Facet f in _Facets)
				if (f.IntersectSegmentAt(pt1, pt2, ref intersection) != 0)
					return true;
			return false;
		}
		public override Geometry Drape(Geometry toDrape, SPoint3D direction)
		{
			Geometry gT = toDrape.BaseObject();
			toDrape.MakeSame(gT);
			BoundingBox bb = gT.Bounds().Union(Bounds());
			// The direction is rescaled to twice the combined box size. Example: box size 50 and
			// direction (0,0,-3) give (0,0,-100), so a segment from p - direction to p + direction
			// crosses the whole box.
			direction = direction * (bb.Size() * 2.0) / direction.Length();
			// Make a surface of the ray intersection with the Tin
			TinZ tzz = Geometry.BuildTinFromLinesAndRay(gT, direction, -1.0) as TinZ;
			if (tzz.IsNull == false)
				return toDrape.MakeSame(tzz.IntersectionCurves(this).Simplify());
			else if (gT is PointZ)
			{
				SPoint3D fB = (gT as PointZ).BasePoint3D;
				SPoint3D tP2 = new SPoint3D();
				// The segment runs from behind the point to beyond it, so the surface is found on
				// either side of the point.
				if (IntersectRay(fB - direction, fB + direction, ref tP2) == true)
					return toDrape.MakeSame(new PointZ(tP2));
			}
			else if (gT is LineStringZ)
			{
				LineStringZ lsz = gT as LineStringZ;
				if (lsz.VertexCount == 1)
				{
					SPoint3D fB = lsz[0];
					SPoint3D tP2 = new SPoint3D();
					if (IntersectRay(fB - direction, fB + direction, ref tP2) == true)
						return toDrape.MakeSame(new PointZ(tP2));
				}
			}
			else if (gT is LineString)
			{
				LineString lsz = gT as LineString;
				if (lsz.VertexCount == 1)
				{
					SPoint2D sp = lsz[0];
					SPoint3D fB = sp.Project3D();
					SPoint3D tP2 = new SPoint3D();
					if (IntersectRay(fB - direction, fB + direction, ref tP2) == true)
						return toDrape.MakeSame(new PointZ(tP2));
				}
			}
			else if (gT is MultiPointZ)
			{
				// Points whose ray misses are dropped, so the result can hold fewer points than
				// the input, or none.
				MultiPointZ mpz = new MultiPointZ();
				foreach (SPoint3D fB in (gT as MultiPointZ).Vertices)
				{
					SPoint3D tP2 = new SPoint3D();
					if (IntersectRay(fB - direction, fB + direction, ref tP2) == true)
						mpz.Add(new PointZ(tP2));
				}
				return toDrape.MakeSame(mpz);
			}
			else if (gT is Point)
			{
				SPoint2D spz = (gT as Point).BasePoint;
				SPoint3D fB = spz.Project3D();
				SPoint3D tP2 = new SPoint3D();
				if (IntersectRay(fB - direction, fB + direction, ref tP2) == true)
					return toDrape.MakeSame(new PointZ(tP2));
			}
			else if (gT is MultiPoint)
			{
				MultiPointZ mpz = new MultiPointZ();
				foreach (SPoint2D spz in (gT as MultiPoint).Vertices2D)
				{
					SPoint3D fB = spz.Project3D();
					SPoint3D tP2 = new SPoint3D();
					if (IntersectRay(fB - direction, fB + direction, ref tP2) == true)
						mpz.Add(new PointZ(tP2));
				}
				return toDrape.MakeSame(mpz);
			}
			else if (gT is Arc)
				return Drape(toDrape.MakeSame((gT as Arc).ToLineString()), direction);
			else if (gT is ArcZ)
				return Drape(toDrape.MakeSame((gT as ArcZ).ToLineString()), direction);
			else if (gT is Ellipse)
				return Drape(toDrape.MakeSame((gT as Ellipse).ToLineString()), direction);
			// Anything not draped above, including a single point that misses, comes back as the
			// original geometry.
			return toDrape;
		}
		#endregion

		/// <summary>
		/// Yields one three-point array per facet, so a vertex shared by several facets appears
		/// once in each.
		/// </summary>
		public IEnumerable<IEnumerable<SPoint3D>> SnapableVertices
		{
			get
			{
				foreach (Facet f in _Facets)
					yield return new SPoint3D[] { f.Vertex1.Position, f.Vertex2.Position, f.Vertex3.Position };
			}
		}
		#endregion
		#region IVertexEditable Members
		/// <summary>
		/// The number of editable vertices available on this object
		/// </summary>
		public int EditableVertexCount
		{
			// Matches GetEditableVertex's indexing into the same vertex list.
			get { return _Vertices.Count; }
		}
		/// <summary>
		/// An indexed based getter to retrieve the vertices in an object that can be edited.
		/// </summary>
		/// <param name="index">The index of a vertex. Treat the vertex as if it was in an array.</param>
		/// <returns>The vertex</returns>
		public SPoint3D GetEditableVertex(int index)
		{
			return _Vertices[index].Position;
		}
		/// <summary>
		/// How to set a vertex at a specified index.
		/// </summary>
		/// <param name="val">The new vertex value</param>
		/// <param name="index">The requested index of the Vertex</param>
		/// <returns>If the vertex was not set, return false, otherwise return true</returns>
		public bool SetEditableVertex(SPoint3D val, int index)
		{
			// Only the position changes; edges and facets keep referring to the same vertex, so
			// connectivity is unchanged.
			Vertices[index].Position = val;
			MakeDirty();
			return true;
		}
		/// <summary>
		/// Deletes a vertex - if the vertex has a topological meaning for the object, then return false
		/// </summary>
		/// <param name="index">The index of a vertex. Treat the vertex as if it was in an array.</param>
		/// <returns>True if the vertex was deleted, otherwise false</returns>
		public bool DeleteEditableVertex(int index)
		{
			// Deletion and both insertions always refuse, so the vertex count cannot change
			// through this interface.
			return false;
		}
		/// <summary>
		/// Insert a vertex before the index vertex
		/// </summary>
		/// <param name="val">The new vertex value</param>
		/// <param name="index">The index vertex to insert in front of</param>
		/// <returns>True if the vertex was inserted, otherwise false</returns>
		public bool InsertEditableVertexBefore(SPoint3D val, int index)
		{
			return false;
		}
		/// <summary>
		/// Insert a vertex after the index vertex
		/// </summary>
		/// <param name="val">The new vertex value</param>
		/// <param name="index">The index vertex to insert after</param>
		/// <returns>True if the vertex was inserted, otherwise false</returns>
		public bool InsertEditableVertexAfter(SPoint3D val, int index)
		{
			return false;
		}
		#endregion
		#region More Methods
		/// <summary>
		/// Flood-fills with an explicit stack rather than recursion, crossing each of a facet's
		/// three edges to the facet on the other side. Boundary edges have no other side and are
		/// skipped. Only facets with mark 0 get the number, so callers must clear marks first and
		/// mark the seed themselves.
		/// </summary>
		private void SetNeighboursComponents(Facet facet, int number)
		{
			Stack<Facet> bf = new Stack<Facet>();
			bf.Push(facet);
			while (bf.Count > 0)
			{
				Facet fc = bf.Pop();
				for (int i = 0; i < 3; i++)
				{
					Facet fem = fc.Edge(i).Other?.Facet;
					if (fem != null && fem.GetMark() == 0)
					{
						fem.SetMark(number);
						bf.Push(fem);
					}
				}
			}
		}
		/// <summary>
		/// Clears every mark and labels each unmarked facet's component with the next number.
		/// Example: two separate patches get marks 1 and 2 and the method returns 2. An empty
		/// surface returns 0, and the marks stay on the facets afterwards.
		/// </summary>
		public int CalculateComponents()
		{
			foreach (Facet f in _Facets)
				f.SetMark(0);
			int count = 0;
			foreach (Facet f in _Facets)
				if (f.GetMark() == 0)
				{
					++count;
					f.SetMark(count);
					SetNeighboursComponents(f, count);
				}
			return count;
		}
		/// <summary>
		/// Clears all marks, including any left by CalculateComponents, then returns every facet
		/// reachable from the seed, which is marked 1.
		/// </summary>
		public IList<Facet> GetConnectedFacets(Facet facet)
		{
			foreach (Facet f in _Facets)
				f.SetMark(0);
			facet.SetMark(1);
			SetNeighboursComponents(facet, 1);
			return (from f in _Facets where f.GetMark() != 0 select f).ToList();
		}
		public void RemoveConnectedFacets(Facet facet)
		{
			// The facet list is fully built before any removal, so _Facets is not changed while it
			// is being queried.
			IList<Facet> lf = GetConnectedFacets(facet);
			foreach (Facet f in lf)
				RemoveFacet(f, false);
		}
		public TinZ GetConnectedSurface(Facet facet)
		{
			IList<Facet> lf = GetConnectedFacets(facet);
			if (lf.Count == 0)
				return null;
			// The copied vertices are every vertex of this surface that has edges, not only those
			// of the component.
			List<Vertex> lvs = new List<Vertex>(from vs in _Vertices where vs.Edges.Count > 0 select vs);
			TinZ z = MakeSame(new TinZ()) as TinZ;
			BoundingBox bb = BoundingBox.Null;
			foreach (Vertex v in lvs)
			{
				bb.UnionWithSPoint3D(v.Position);
				v.Tag = null;
			}
			// The new vertex collection gets the bounding box of all copied positions before any
			// vertex is added to it.
			z.Vertices.Bounds = bb;
			foreach (Vertex v in lvs)
				v.Tag = z.AddVertexNoCheck(v.Position);
			foreach (Facet f in lf)
				z.AddFacet((Vertex)f.Vertex1.Tag, (Vertex)f.Vertex2.Tag, (Vertex)f.Vertex3.Tag);
			// Clearing the tags again leaves no links from this surface's vertices to the new
			// surface.
			foreach (Vertex v in lvs)
				v.Tag = null;
			return z;
		}
		#endregion
	}
}
