/*
 * Builds, reshapes and combines triangulated 3D surfaces made of vertices, edges and facets, where
 * neighbouring facets are reached through each edge's Other link. Surfaces can be built from point
 * sets through an external triangulator whose indices map straight onto the vertex list, from
 * rings by ear clipping followed by splitting facets at extra points, from lines swept along a
 * ray, or by stitching a strip of facets between two rings. Merge and MergWith variants copy
 * facets from other surfaces by position. Close and Stitch reuse the ring builders on boundary
 * loops.
 */
using BrireLix.Spatial.SqlServer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using BrireLix;

namespace BrireLix.Spatial.SqlServer
{
    public partial class TinZ : BoundedGeometry,
                       IVertexEnumerable,
                       IVertexEditable,
                       IVertexSnapable
    {
        public TinZ.Vertex LookupVertex(SPoint3D pt)
        {
            return this._Vertices.Lookup(pt);
        }

        public void CalcNormals()
        {
            // Recomputes every facet normal; call this after vertex positions move so that
            // orientation tests on Normal stay correct.
            foreach (TinZ.Facet f in _Facets)
                f.CalcNormal();
        }

        public void Clear()
        {
            // Facets, vertices and edges are emptied together so no facet is left pointing at a
            // removed vertex or edge.
            _Facets.Clear();
            _Vertices.Clear();
            _Edges.Clear();
            return;
        }

        public override void TransformInPlace(AffineTransform tx)
        {
            // Moves each shared vertex once, so every facet using it follows, and then refreshes
            // the normals, because the transform can turn or mirror the facets.
            foreach (TinZ.Vertex v in Vertices)
                v.Position = tx.Apply(v.Position);
            CalcNormals();
            // Marks derived cached data as stale so it is recomputed from the moved vertices.
            MakeDirty();
            return;
        }

        public override Geometry Transform(AffineTransform tx)
        {
            // Works on a clone so this surface is left unchanged, then hands back the clone's base
            // object.
            Geometry rc = Clone();
            rc.TransformInPlace(tx);
            return rc.BaseObject();
        }
        public override int NumPatches()
        {
            // Each facet counts as one patch, so patch numbers run from 1 to the facet count.
            return _Facets.Count;
        }
        private PolygonZ FacetToPolygonZ(TinZ.Facet fc)
        {
            // The first corner is repeated at the end so the ring handed to PolygonZ is closed.
            return new PolygonZ(new LineStringZ(fc[0].Position, fc[1].Position, fc[2].Position, fc[0].Position));
        }
        public override Geometry PatchN(int patch)
        {
            // Patch numbers are 1-based: patch 1 is _Facets[0].
            return MakeSame(FacetToPolygonZ(_Facets[patch - 1]));
        }

        public override Geometry BoundingPolygons(int patch)
        {
            // Collects the facets across each of the three edges; an edge with no Other, or an
            // Other with no facet, is a border edge and adds nothing, so a facet on a corner of
            // the surface may give only one polygon.
            Facet fc = _Facets[patch - 1];
            MultiPolygonZ rc = new MultiPolygonZ();
            if (fc.Edge1.Other != null && fc.Edge1.Other.Facet != null)
                rc.Add(FacetToPolygonZ(fc.Edge1.Other.Facet));
            if (fc.Edge2.Other != null && fc.Edge2.Other.Facet != null)
                rc.Add(FacetToPolygonZ(fc.Edge2.Other.Facet));
            if (fc.Edge3.Other != null && fc.Edge3.Other.Facet != null)
                rc.Add(FacetToPolygonZ(fc.Edge3.Other.Facet));
            return MakeSame(rc);
        }

        public Facet GetFacet(Vertex v1, Vertex v2, Vertex v3)
        {
            // Walks only the edges that start at v1 and looks for one whose far end is v2 or v3;
            // the facet on that edge, or on its Other twin, is the answer if its remaining corner
            // is the third vertex. For example, with facet (v1,v3,v2), the edge v1→v3 is found and
            // OppositePoint gives v2, so the order of the three arguments does not matter.
            foreach (Edge edge in v1.Edges)
            {
                if (edge.Vertex2 == v2)
                {
                    if (edge.Facet.OppositePoint(edge) == v3)
                        return edge.Facet;
                    // The null-conditional skips the twin on a border edge; a null result never
                    // equals v3, so the search simply goes on.
                    if (edge.Other?.Facet.OppositePoint(edge.Other) == v3)
                        return edge.Other.Facet;
                }
                else if (edge.Vertex2 == v3)
                {
                    if (edge.Facet.OppositePoint(edge) == v2)
                        return edge.Facet;
                    if (edge.Other?.Facet.OppositePoint(edge.Other) == v2)
                        return edge.Other.Facet;
                }
            }
            // No facet uses all three vertices.
            return null;
        }

        private void ReverseFacet(Facet f)
        {
            int i;
            Stack<Facet> fstack;
            List<Facet> todo;
            // Starts a fresh marking pass so marks left by an earlier pass do not stop the flood
            // fill below.
            StartNewFacetMarking();
            todo = new List<Facet>();
            fstack = new Stack<Facet>();
            fstack.Push(f);
            // The seed is marked before the loop so it is never pushed a second time by a
            // neighbour.
            MarkFacet(f);
            // Depth-first flood fill over Other links collects every facet connected to f through
            // shared edges; facets in separate pieces of the surface are left as they are.
            while (fstack.Count > 0)
            {
                Facet fc = fstack.Pop();
                todo.Add(fc);
                for (i = 0; i < 3; i++)
                {
                    Edge other = fc.Edge(i).Other;
                    if (other != null)
                    {
                        Facet fx = other.Facet;
                        if (fx != null && (!IsFacetMarked(fx)))
                        {
                            fstack.Push(fx);
                            MarkFacet(fx);
                        }
                    }
                }
            }
            // Edges are changed only after the whole component is collected, so the traversal sees
            // the links as they were when it began.
            foreach (Facet fx in todo)
            {
                Edge tmp;
                for (i = 0; i < 3; i++)
                    fx.Edge(i).Swap();
                tmp = fx.Edge1;
                fx.Edge1 = fx.Edge2;
                fx.Edge2 = tmp;
                fx.FlipNormal();
            }
        }
        private static Boolean PointsOutward(int i0, int i1, int i2, List<PlanarVertex> vtxes)
        {
            // The first leg is dotted with the second leg turned by Rotate90CW. For a straight
            // triple the turned leg is perpendicular to the first, so the value is zero and the
            // bend fails; only turns to one side that exceed TOLERANCE3D pass.
            return (vtxes[i1].GetProjection() - vtxes[i0].GetProjection()).Dot((
                        vtxes[i2].GetProjection() - vtxes[i1].GetProjection()).Rotate90CW()) > Parameters.TheParameters.TOLERANCE3D;
        }

        private static Boolean AnyPointsInside(int i0, int i1, int i2, List<PlanarVertex> vtxes)
        {
            PlanarVertex pi = vtxes[i0];
            PlanarVertex pj = vtxes[i1];
            PlanarVertex pk = vtxes[i2];
            for (int i = 0; i < vtxes.Count; i++)
            {
                PlanarVertex p = vtxes[i];
                // Skips the three corners and any other entry that shares the underlying vertex of
                // the first or last corner, such as the repeated start of a closed ring, so a
                // shared corner does not count as lying inside.
                if (i != i0 && i != i1 && i != i2 && p.GetVertex2() != pi.GetVertex2() && p.GetVertex2() != pk.GetVertex2())
                {
                    if (FacetIndexer.PointInsideTriangle(p.GetProjection(), pi.GetProjection(), pj.GetProjection(), pk.GetProjection()))
                        return true;
                }
            }
            return false;
        }

        // This builds a surface from the points, triangulated in the plane perpendicular to the normal
        public static TinZ BuildFromPoints(Geometry rhs, SPoint3D normal)
        {
            // Bounds and SRID are copied before any early return, so even an empty result keeps
            // the input's extent and reference.
            TinZ rc = new TinZ();
            rc.Vertices.Bounds = rhs.Bounds();
            rc.SRID = rhs.SRID;
            MultiPointZ mp = rhs.BaseObject().GetVertices() as MultiPointZ;
            // Input whose vertices are not a MultiPointZ, or that has fewer than three points,
            // gives a surface with no facets.
            if (mp == null)
                return rc;
            if (mp.Count < 3)
                return rc;
            if (mp.Count == 3)
            {
                Vertex v1 = rc.AddVertex(mp[0].UnderlyingPoint);
                Vertex v2 = rc.AddVertex(mp[1].UnderlyingPoint);
                Vertex v3 = rc.AddVertex(mp[2].UnderlyingPoint);
                // If any two of the returned vertices are the same object no facet is built, and
                // the vertices stay with no facet.
                if (v1 == v2 || v2 == v3 || v3 == v1)
                    return rc;
                Facet fc = rc.AddFacet(v1, v2, v3);
                SPoint3D nml = fc.Normal;
                // Only the sign of the dot product is used here, so the normal need not be unit
                // length in this branch; a facet facing away from normal is rebuilt with v2 and v3
                // swapped.
                if (nml.Dot(normal) < 0)
                {
                    rc.RemoveFacet(fc, false);
                    rc.AddFacet(v1, v3, v2);
                }
                return rc;
            }
            else
            {
                // The normal is made unit length before GetBase is asked for the two in-plane
                // axes.
                normal.NormalizeInPlace();
                SPoint3D ptZero = mp[0]._Point3D;
                SPoint3D xAxis, yAxis;
                normal.GetBase(out xAxis, out yAxis);
                double[] pts = new double[mp.Count * 2];
                int i = 0;
                // Each point is written as its (x, y) coordinates in the plane through the first
                // point, and its vertex is added in the same order, because the triangulator's
                // indices are used directly as positions in rc.Vertices.
                foreach (SPoint3D pt in mp.Vertices)
                {
                    pts[i++] = (xAxis.Dot(pt - ptZero));
                    pts[i++] = (yAxis.Dot(pt - ptZero));
                    rc.AddVertexNoCheck(pt);
                }
                // The length passed is the count of doubles, not of points: 4 points give 8.
                IntPtr tr = Triangulate2DPoints(pts.Length, pts);
                if (tr == System.IntPtr.Zero)
                    throw new SpatialVUException("Triangulation error: " + TriangulateError());
                try
                {
                    // Room is made for three vertex indices per triangle reported by the
                    // triangulator.
                    int[] facets = new int[TriangulateFacetCount(tr) * 3];
                    int facetLength = facets.Length;
                    TriangulateFacets(tr, facetLength, facets);
                    int j;
                    for (j = 0; j < facetLength; j += 3)
                        rc.TryAddFacet(rc.Vertices[facets[j]], rc.Vertices[facets[j + 1]], rc.Vertices[facets[j + 2]]);
                }
                finally
                {
                    // The native triangulation handle is released in finally, so it is freed even
                    // when a facet add throws.
                    TriangulateRelease(tr);
                }
                return rc;
            }
        }

        public static TinZ BuildFrom2DPoints(IEnumerable<SPoint2D> pts)
        {
            int i;
            int[] facets;
            double[] dpts;
            IntPtr tr;
            Facet fc;
            int fLen;
            BoundingBox ibx = new BoundingBox() { Empty = true };
            if (pts == null)
                return new TinZ();
            // The bounds are gathered from every point, lifted to 3D with Project3D, before any
            // facet work.
            foreach (SPoint2D pt in pts)
                ibx.UnionWithSPoint3D(pt.Project3D());
            TinZ rc = new TinZ();
            rc.Vertices.Bounds = ibx;
            if (pts == null)
                return rc;
            // The sequence is enumerated several times (bounds, Count, the vertex loop), so it
            // must yield the same points on each pass.
            if (pts.Count() < 3)
                return rc;
            if (pts.Count() == 3)
            {
                List<Vertex> tVertices = new List<Vertex>();
                foreach (SPoint2D pt in pts)
                    tVertices.Add(rc.AddVertex(pt.Project3D()));
                if (tVertices[0] == tVertices[1] || tVertices[1] == tVertices[2] || tVertices[2] == tVertices[0])
                    return rc;
                fc = rc.AddFacet(tVertices[0], tVertices[1], tVertices[2]);
                // Facets are oriented to face along +Z; one whose normal points down is rebuilt
                // with its last two corners swapped.
                if (fc.Normal.Dot(SPoint3D.ZAxis) < 0)
                {
                    rc.RemoveFacet(fc, false);
                    rc.AddFacet(tVertices[0], tVertices[2], tVertices[1]);
                }
                return rc;
            }
            else
            {
                dpts = new double[pts.Count() * 2];
                i = 0;
                foreach (SPoint2D pt in pts)
                {
                    // Raw X and Y are handed to the triangulator, and the vertices are added in
                    // the same order so the returned indices match rc.Vertices.
                    dpts[i++] = pt.X;
                    dpts[i++] = pt.Y;
                    rc.AddVertexNoCheck(pt.Project3D());
                }
                tr = Triangulate2DPoints(dpts.Length, dpts);
                if (tr == System.IntPtr.Zero)
                    throw new SpatialVUException("Triangulation error: ");
                try
                {
                    facets = new int[TriangulateFacetCount(tr) * 3];
                    fLen = facets.Length;
                    TriangulateFacets(tr, fLen, facets);
                    for (i = 0; i < fLen; i += 3)
                        rc.TryAddFacet(rc.Vertices[facets[i]], rc.Vertices[facets[i + 1]], rc.Vertices[facets[i + 2]]);
                }
                finally
                {
                    TriangulateRelease(tr);
                }
                return rc;
            }
        }
        // This takes a ring and the other points, builds a surface which is a 
        // skin above the ring which fits the points and which includes the points
        public static TinZ BuildFromRingAndPoints(Geometry ringGeo, Geometry ptsGeo)
        {
            TinZ rc = new TinZ();
            // The bounds cover both the ring and the extra points, because both end up as
            // vertices.
            rc.Vertices.Bounds = ringGeo.Bounds().Union(ptsGeo.Bounds());
            rc.SRID = ringGeo.BaseObject().SRID;
            // If either input is not of the needed type, an empty surface is returned.
            LineStringZ ring = ringGeo.BaseObject() as LineStringZ;
            MultiPointZ pts = ptsGeo.BaseObject() as MultiPointZ;
            if (ring == null || pts == null)
                return rc;
            SPoint3D normal = ring.AreaVector();
            SPoint3D cen = (ring.Centroid() as PointZ)._Point3D;
            double len = normal.Length();
            // A ring whose area vector is near zero has no plane to project onto, so the Z axis is
            // used; otherwise the area vector is scaled to unit length.
            if (len < 1.0e-10)
                normal = SPoint3D.ZAxis;
            else
                normal /= len;
            SPoint3D ptZero = ring[0];
            SPoint3D xAxis, yAxis;
            normal.GetBase(out xAxis, out yAxis);
            List<PlanarVertex> vtxes = new List<PlanarVertex>();
            foreach (SPoint3D pt in ring.Vertices)
                vtxes.Add(new PlanarVertex(rc.AddVertex(pt), xAxis, yAxis, ptZero));
            EarClipTriangulate(rc, vtxes);
            // Extra points are inserted only after the ring is fully triangulated, because each
            // point is placed by finding a facet it sits over.
            InsertPointsAboveSurface(rc, pts, normal);
            return rc;
        }

        private static void InsertPointsAboveSurface(TinZ rc, MultiPointZ pts, SPoint3D normal)
        {
            Facet fc;
            Vertex vNew;
            // Points are handled one by one, so a later point may land in a facet made while
            // splitting an earlier one.
            foreach (SPoint3D pt in pts.Vertices)
            {
                fc = null;
                foreach (TinZ.Facet f in rc._Facets)
                {
                    // Probes one unit along the normal in each direction from the point. With the
                    // unit normal from BuildFromRingAndPoints, a point 0.5 above a facet is found,
                    // but a point 2 units away from every facet is not found and is skipped.
                    if (f.IntersectSegment(pt, pt + normal) != Facet.IntersectionType.NoIntersection || f.IntersectSegment(pt, pt - normal) != Facet.IntersectionType.NoIntersection)
                    {
                        fc = f;
                        break;
                    }
                }
                if (fc != null)
                {
                    Vertex v1, v2, v3;
                    v1 = fc.Vertex1;
                    v2 = fc.Vertex2;
                    v3 = fc.Vertex3;
                    vNew = rc.AddVertex(pt);
                    // If the point lands on an existing corner, the facet is left whole rather
                    // than split into triangles with no area.
                    if (v1 != vNew && v2 != vNew && v3 != vNew)
                    {
                        // The host facet is replaced by three facets fanned around the new vertex,
                        // each using one of its edges in the host's own order, so the winding is
                        // kept.
                        rc.RemoveFacet(fc, false);
                        rc.AddFacet(v1, v2, vNew);
                        rc.AddFacet(v2, v3, vNew);
                        rc.AddFacet(v3, v1, vNew);
                    }
                }
            }
            return;
        }

        private static void EarClipTriangulate(TinZ rc, List<PlanarVertex> vtxes)
        {
            // Each outer pass walks the ring clipping ears; the loop stops once a full pass
            // removes nothing, which can leave a remnant of two or more entries that cannot be
            // clipped.
            while (vtxes.Count > 0)
            {
                Boolean removed = false;
                int i = 0;
                while (i < vtxes.Count)
                {
                    // The indices wrap, so the last triples join the end of the ring back to its
                    // start.
                    int n = (i + 1) % vtxes.Count;
                    int m = (i + 2) % vtxes.Count;
                    // A repeated vertex next to the current one, such as the closing copy of the
                    // ring's first point, is dropped without making a facet.
                    if (vtxes[i].GetVertex2() == vtxes[n].GetVertex2() || vtxes[n].GetVertex2() == vtxes[m].GetVertex2())
                    {
                        // Remove 
                        vtxes.RemoveAt(n);
                        // Stepping back one place means the triple that now includes the previous
                        // entry is tested again after the removal.
                        if (i > 0)
                            i--;
                        removed = true;
                    }
                    else if (!PointsOutward(i, n, m, vtxes))   // Bend is out of alignment
                        i++;
                    else if (AnyPointsInside(i, n, m, vtxes))  // Some points are inside this bend, so not a good clip.
                        i++;
                    else if (vtxes[i].GetVertex2() == vtxes[m].GetVertex2())
                    {
                        // Remove 
                        vtxes.RemoveAt(n);
                        if (i > 0)
                            i--;
                        removed = true;
                    }
                    else
                    {
                        // A valid ear becomes a facet and its middle entry leaves the ring. For
                        // ring a,b,c,d,a where every bend passes both tests, abc is made and b
                        // removed, then acd is made and c removed.
                        rc.TryAddFacet(vtxes[i].GetVertex2(), vtxes[n].GetVertex2(), vtxes[m].GetVertex2());
                        vtxes.RemoveAt(n);
                        if (i > 0)
                            i--;
                        removed = true;
                    }
                }
                if (!removed)
                    break;
            }
        }

        void AddPolygon(List<PlanarVertex> vtxes)
        {
            IntPtr tr;
            int fcCount, i;
            List<double> pts = new List<double>();
            BoundingBox2D ibx = new BoundingBox2D() { Empty = true }, ebx;
            double[] wwx;
            // Each projected point is added as an x then a y value, and the box of all points is
            // built as they go.
            foreach (PlanarVertex pt in vtxes)
            {
                pts.Add(pt.GetProjection().X);
                pts.Add(pt.GetProjection().Y);
                ibx.UnionWithSPoint2D(pt.GetProjection());
            }
            // The ring is closed by repeating its first point when the last point differs from the
            // first.
            if (pts.Count > 2 && (pts[0] != pts[pts.Count - 2] || pts[1] != pts[pts.Count - 1]))
            {
                pts.Add(pts[0]);
                pts.Add(pts[1]);
            }
            // The window for the constrained triangulation is the point box expanded by a factor
            // of 0.2.
            ebx = ibx.ExpandByFactor(0.2);
            wwx = new double[] { ebx.Lower.X, ebx.Lower.Y, ebx.Upper.X, ebx.Upper.Y };
            // Fewer than six values means fewer than three points, so no triangulation is
            // attempted.
            if (pts.Count < 6)
                return;

            tr = TriangulateConstrained(wwx);
            try
            {
                TriangulateConstrainedAddLinestring(tr, pts.Count / 2, pts.ToArray());
                // The triangulator's error text is checked after the linestring is added; a
                // non-empty text aborts before any facets are read.
                if (!String.IsNullOrEmpty(TriangulateError()))
                    throw new Exception("Triangualtion failed: " + TriangulateError());
                fcCount = TriangulateConstrainedFullFacetCount(tr);
                int[] facets = new int[fcCount * 3];
                TriangulateConstrainedFacets(tr, (int)(fcCount * 3), facets);
                for (i = 0; i < fcCount; i++)
                    TryAddFacet(Vertices[facets[3 * i] - 4], Vertices[facets[3 * i + 1] - 4], Vertices[facets[3 * i + 2] - 4]);
            }
            finally
            {
                // The constrained triangulation handle is released in finally, so it is freed even
                // on an error.
                TriangulateConstrainedRelease(tr);
            }
        }


        public TinZ Merge(TinZ rhs)
        {
            BoundingBox ibx = this.Bounds().Union(rhs.Bounds());
            // The result is a clone, so neither this surface nor rhs is changed.
            TinZ rc = Clone() as TinZ;
            // The bounds are widened to both surfaces before rhs facets are added by position.
            rc.Vertices.Bounds = ibx;
            foreach (Facet fc in rhs._Facets)
                rc.AddFacet(fc.Vertex1.Position, fc.Vertex2.Position, fc.Vertex3.Position);
            rc.MakeDirty();
            return rc;
        }

        public void MergWithList(IList<TinZ> elements)
        {
            // The bounds are widened to cover every element before any facet is added, so
            // positions from the elements fall inside them.
            BoundingBox ibx = this.Bounds();
            foreach (TinZ elem in elements)
                ibx.UnionWithBox(elem.Bounds());
            this._Vertices.Bounds = ibx;
            foreach (TinZ elem in elements)
                foreach (TinZ.Facet fc in elem.Facets)
                    this.TryAddFacet(fc.Vertex1.Position, fc.Vertex2.Position, fc.Vertex3.Position);
            SetBounds(ibx);
            // The centroid is marked for recomputation because facets were added.
            _CentroidDirty = true;
        }
        public void MergWith(TinZ element)
        {
            BoundingBox ibx = this.Bounds();
            ibx.UnionWithBox(element.Bounds());
            // When this surface has no vertices yet, the element is copied vertex for vertex with
            // no lookup, using Tag to map each source vertex to its copy; this writes Tag on the
            // element's own vertices.
            if (VertexCount == 0)
            {
                foreach (Vertex vv in element.Vertices)
                {
                    Vertex vx = AddVertexNoCheck(vv.Position);
                    vv.Tag = vx;
                }
                foreach (Facet fc in element.Facets)
                {
                    // The facets are rebuilt from the Tag map, so the copy keeps the element's
                    // exact vertex sharing.
                    AddFacet(fc.Vertex1.Tag as Vertex, fc.Vertex2.Tag as Vertex, fc.Vertex3.Tag as Vertex);
                }
            }
            else
            {
                foreach (Facet fc in element.Facets)
                {
                    // Otherwise facets are added by corner positions, so they join any vertices
                    // this surface already has by position.
                    this.TryAddFacet(fc.Vertex1.Position, fc.Vertex2.Position, fc.Vertex3.Position);
                }
            }
            SetBounds(ibx);
            _CentroidDirty = true;
        }


        public override Geometry Close()
        {
            // Each boundary loop of the surface is turned into a cap and added to a clone, so this
            // surface is not changed.
            MultiLineStringZ bnds = this.Boundary() as MultiLineStringZ;
            TinZ rc = this.Clone() as TinZ;
            foreach (LineStringZ lnz in bnds)
            {
                // This is necessary because the polygon is actually a lake to the RHS.  we need the facet on the other side.
                lnz.Reverse();
                // The cap is ear clipped from the reversed loop with no extra points, then copied
                // in by corner positions so it joins the clone's border vertices.
                TinZ tx = BuildFromRingAndPoints(lnz, new MultiPointZ());
                foreach (TinZ.Facet t in tx.Facets)
                    rc.TryAddFacet(t.Vertex1.Position, t.Vertex2.Position, t.Vertex3.Position);
            }
            return rc;
        }
        public static Geometry StitchRings(Geometry g1, Geometry g2)
        {
            TinZ rc = new TinZ();
            rc.Vertices.Bounds = g1.Bounds().Union(g2.Bounds());
            rc.SRID = g1.SRID;
            LineStringZ ls1 = g1.BaseObject() as LineStringZ;
            LineStringZ ls2 = g2.BaseObject() as LineStringZ;;
            // Each ring needs at least three vertices to give a plane and a strip.
            if (ls1.VertexCount < 3 || ls2.VertexCount < 3)
                throw new SpatialVUException("A ring is degenerate so cannot stitch");

            // A repeated closing vertex is dropped so each ring is a plain cycle and the index
            // walk below does not visit the start twice.
            if (ls1.IsClosed() == 1)
                ls1.RemoveAt(ls1.VertexCount - 1);
            if (ls2.IsClosed() == 1)
                ls2.RemoveAt(ls2.VertexCount - 1);

            //
            // To stitch between two geometries
            // 1. find the mean planes of the polygons
            //      a. Normalize the normal of the planes and see if they are too separated.
            //      b. If so we can't do this.
            // 2. find the mean of the normals as stitch direction
            // 3. Find the "end" vertices - those closest to a+d-tol on the plane's ring and a-d-tol on the second ring.
            // 
            SPoint3D nm1 = default(SPoint3D), nm2 = default(SPoint3D), cen1 = default(SPoint3D), cen2 = default(SPoint3D);
            ls1.FitPlane(ref nm1, ref cen1);
            ls2.FitPlane(ref nm2, ref cen2);
            SPoint3D vc = cen2 - cen1;
            // Ring centres closer than 1e-5 give no stitch direction.
            if (vc.Length() < 1e-5)
                throw new SpatialVUException("Rings are too close on average for stitch operation");
            vc.NormalizeInPlace();
            // Planes whose unit normals have a dot product below 0.5 in size, more than about 60
            // degrees apart, are refused.
            if (Math.Abs(nm1.Dot(nm2)) < 0.5)
                throw new SpatialVUException("Unable to stitch, rings lie in almost orthogonal planes");
            
            // Convert the rings to CW or CCW rings.
            SPoint3D axis = ls1.AreaVector();
            // Each ring is reversed when its area vector points along the direction from ring 1 to
            // ring 2, so both rings end up with the same orientation relative to that direction.
            if (axis.Dot(vc) >= 0)
                ls1.Reverse();
            axis = ls2.AreaVector();
            if (axis.Dot(vc) >= 0)
                ls2.Reverse();
            SPoint3D xaxis;
            // The X axis is taken from the product of vc with the Z axis; if that is shorter than
            // 0.01, the Y axis and then the X axis are tried instead. The Y axis is then the
            // product of vc with the X axis.
            xaxis = (vc) * new SPoint3D(0, 0, 1);
            if (xaxis.Length() < 0.01)
            {
                xaxis = (vc) * new SPoint3D(0, 1, 0);
                if (xaxis.Length() < 0.01)
                    xaxis = (vc) * new SPoint3D(1, 0, 0);
            }
            xaxis.NormalizeInPlace();
            SPoint3D yaxis = vc * xaxis;

            // These are the point from which we will rotate the rings
            double dist1;
            double dist2;
            int i1, i2;
            // Finds, on each ring, the start index and the fractional offset on the edge where the
            // ring crosses the plane through its centre on the xaxis side.
            GetClosestToSide(ls1, cen1, xaxis, yaxis, out i1, out dist1);
            GetClosestToSide(ls2, cen2, xaxis, yaxis, out i2, out dist2);
            // The rings are rotated so the vertex found by GetClosestToSide comes first, which
            // lines the two starts up on the same side.
            for (int i = 0; i < i1; i++)
            {
                ls1.Add(ls1[0]);
                ls1.RemoveAt(0);
            }
            for (int i = 0; i < i2; i++)
            {
                ls2.Add(ls2[0]);
                ls2.RemoveAt(0);
            }

            //
            // The distances are set so that if they are of a similar size, the
            // they will be stitched together evenly.
            //
            List<double> dists1 = new List<double>();
            List<double> dists2 = new List<double>();
            // Each ring gets, for every vertex, its starting offset plus its running fraction of
            // the ring length, so the two walks below can advance in proportion.
            SetDistances(ls1, dist1, dists1);
            SetDistances(ls2, dist2, dists2);
            int j1 = 0;
            int j2 = 0;
            double currDist1 = dists1[0];
            double currDist2 = dists2[0];
            // We now have the rotation and need to triangulate - the "potato peel" part of the 
            // stich operation..  I guess we could use a triangulation of the surface itself?
            while (j1 < ls1.VertexCount || j2 < ls2.VertexCount)
            {
                // The ring whose running fraction is behind advances; ties and an exhausted ring 2
                // favour ring 1. For example, with currDist1 0.1 and currDist2 0.3, facet
                // (ls1[j1], ls1[j1+1], ls2[j2]) is made and j1 moves on.
                if (currDist1 <= currDist2 || j2 == (ls2.VertexCount - 1))
                {
                    if (j1 < ls1.VertexCount - 1)
                    {
                        rc.TryAddFacet(ls1[j1], ls1[j1 + 1], ls2[j2]);
                        j1++;
                        currDist1 += dists1[j1];
                        continue;
                    }
                    else if (j2 >= ls2.VertexCount - 1)
                        break;
                }
                // Otherwise ring 2 advances with a facet that uses two of its vertices and the
                // current ring 1 vertex.
                rc.TryAddFacet(ls2[j2], ls1[j1], ls2[j2 + 1]);
                j2++;
                currDist2 += dists2[j2];
            }
            // The last two facets join the final vertices back to index 0 of both rings, closing
            // the strip.
            rc.AddFacet(ls1[j1], ls1[0], ls2[j2]);
            rc.AddFacet(ls2[j2], ls1[0], ls2[0]);
            return rc;
        }
        public static Geometry Stitch(Geometry g1, Geometry g2)
        {
            TinZ rc = new TinZ();
            LineStringZ ring1 = null, ring2 = null;
            TinZ s1 = g1.BaseObject() as TinZ;
            TinZ s2 = g2.BaseObject() as TinZ;
            rc.Vertices.Bounds = g1.Bounds().Union(g2.Bounds());
            rc.SRID = g1.SRID;

            // Each input adds its own facets to rc (if it is a surface) and yields the ring to
            // stitch from, picked with the other input as the target.
            AddGeometryForStitch(g1, g2, s1, out ring1, rc);
            AddGeometryForStitch(g2, g1, s2, out ring2, rc);

            // Figure out the start and end ring to stich between the geometries..
            // It could be a perimeter, or a line..

            return Geometry.MergeTins(TinZ.StitchRings(ring1, ring2), rc);
        }
        static private void AddGeometryForStitch(Geometry g1, Geometry g2, TinZ s1, out LineStringZ ring1, TinZ rc)
        {
            ring1 = null;
            if (s1 != null)
            {
                // find the edge which is closest to the start of the other geometry
                foreach (Facet f in s1.Facets)
                    rc.AddFacet(f.Vertex1.Position, f.Vertex2.Position, f.Vertex3.Position);
                MultiLineStringZ ml1 = s1.Boundary() as MultiLineStringZ;
                // A surface with no boundary is closed and has no ring to stitch from.
                if (ml1.Count == 0)
                    throw new SpatialVUException("A surface in a stitch operation must be open");
                LineStringZ mind = ml1[0];
                double d1 = mind.Distance(g2);
                // The boundary loop nearest the other geometry is kept, and the first loop wins
                // ties.
                for (int i = 1; i < ml1.Count; i++)
                {
                    double d2 = ml1[i].Distance(g2);
                    if (d2 < d1)
                    {
                        d1 = d2;
                        mind = ml1[i];
                    }
                }
                ring1 = mind;
            }
            else if (g1.BaseObject() is LineStringZ)
                ring1 = g1.BaseObject() as LineStringZ; 
            else if (g1.BaseObject() is MultiLineStringZ)
            {
                MultiLineStringZ mls = g1.BaseObject() as MultiLineStringZ;
                if (mls.Count != 1)
                    throw new SpatialVUException("Can only stitch a single ring to another object");
                ring1 = mls[0];
            }
            else
                throw new SpatialVUException("Can only stitch Tin Z, LineStringZ or single MultiStringZ's");
        }
        static private void SetDistances(LineStringZ boundary, double dist1, List<double> dists1)
        {
            // Each entry is the starting offset plus the length up to that vertex, both divided by
            // the total length. For total length 10, offset 0.2 and segments of 3 and 2, the
            // entries are 0.02, 0.32 and 0.52.
            double len1 = boundary.Length();
            double dd1 = dist1 / len1;
            for (int i = 0; i < boundary.VertexCount; i++)
            {
                if (i > 0)
                    dd1 += (boundary[i].DistanceTo(boundary[i - 1]) / len1);
                dists1.Add(dd1);
            }
        }
        static private void GetClosestToSide(LineStringZ boundary, SPoint3D center, SPoint3D start, SPoint3D positive, out int minIndex, out double minDist)
        {
            minDist = Double.MaxValue;
            minIndex = -1;
            // Each edge p1→p2, including the closing edge, is tested for where it crosses the
            // plane through center with normal `positive`.
            for (int i = 0; i < boundary.VertexCount; i++)
            {
                SPoint3D p1 = boundary[i];
                SPoint3D p2 = boundary[(i + 1) % boundary.VertexCount];
                double den = (p2 - p1).Dot(positive);
                // Edges nearly parallel to that plane are skipped, which also avoids dividing by a
                // value near zero.
                if (Math.Abs(den) < 1e-8)
                    continue;
                // den becomes the fraction along the edge at the crossing; only crossings within
                // the edge, 0 to 1, count.
                den = (center - p1).Dot(positive) / den;
                if (den < 0 || den > 1)
                    continue;
                SPoint3D sp = (p1 + ((p2 - p1) * den)) - center;
                // Only crossings on the `start` side of center are kept, so the opposite crossing
                // of the ring is ignored.
                if (sp.Dot(start) <= 0)
                    continue;

                // The remaining fraction to p2 is kept as the distance and p2's index as the
                // result: a crossing at 0.75 gives 0.25 and index i+1. The smallest such value
                // wins.
                double dd = (1 - den);
                if (dd < 0)
                    continue;
                if ( dd < minDist)
                {
                    minDist = dd;
                    minIndex = (i + 1) % boundary.VertexCount;
                }
            }
            // No edge crossed on the required side.
            if (minIndex < 0)
                throw new SpatialVUException("Boundary is not orientable for stitching");
        }
        public static Geometry BuildFromLinesAndRay(Geometry geometry, SPoint3D ray, double backwards = 0)
        {
            List<List<SPoint3D>> lines = new List<List<SPoint3D>>();
            geometry = geometry.BaseObject();
            // Every supported type is reduced to lists of 3D points: 2D types are lifted with
            // Project3D, and polygons give one list for the exterior ring and one per interior
            // ring.
            if (geometry is LineStringZ)
            {
                List<SPoint3D> ptList = new List<SPoint3D>();
                ptList.AddRange((geometry as LineStringZ).LineVertices);
                lines.Add(ptList);
            }
            else if (geometry is MultiLineStringZ)
            {
                foreach (LineStringZ lz in (geometry as MultiLineStringZ).Objects)
                {
                    List<SPoint3D> ptList = new List<SPoint3D>();
                    ptList.AddRange(lz.LineVertices);
                    lines.Add(ptList);
                }
            }
            else if (geometry is LineString)
            {
                List<SPoint3D> ptList = new List<SPoint3D>();
                foreach (SPoint2D pt in (geometry as LineString).LineVertices)
                    ptList.Add(pt.Project3D());
                lines.Add(ptList);
            }
            else if (geometry is MultiLineString)
            {
                foreach (LineString lz in (geometry as MultiLineString).Objects)
                {
                    List<SPoint3D> ptList = new List<SPoint3D>();
                    foreach (SPoint2D pt in lz.LineVertices)
                        ptList.Add(pt.Project3D());
                    lines.Add(ptList);
                }
            }
            else if (geometry is Polygon)
            {
                List<SPoint3D> ptList = new List<SPoint3D>();
                foreach (SPoint2D pt in ((geometry as Polygon).ExteriorRing() as LineString).LineVertices)
                    ptList.Add(pt.Project3D());
                lines.Add(ptList);
                foreach (LineString ls in (geometry as Polygon).InteriorRings)
                {
                    ptList = new List<SPoint3D>();
                    foreach (SPoint2D pt in ls.LineVertices)
                        ptList.Add(pt.Project3D());
                    lines.Add(ptList);
                }
            }
            else if (geometry is MultiPolygon)
            {
                foreach (Polygon py in (geometry as MultiPolygon).Objects)
                {
                    List<SPoint3D> ptList = new List<SPoint3D>();
                    foreach (SPoint2D pt in (py.ExteriorRing() as LineString).LineVertices)
                        ptList.Add(pt.Project3D());
                    lines.Add(ptList);
                    foreach (LineString ls in py.InteriorRings)
                    {
                        ptList = new List<SPoint3D>();
                        foreach (SPoint2D pt in ls.LineVertices)
                            ptList.Add(pt.Project3D());
                        lines.Add(ptList);
                    }
                }
            }
            else if (geometry is PolygonZ)
            {
                List<SPoint3D> ptList = new List<SPoint3D>(((geometry as PolygonZ).ExteriorRing() as LineStringZ).LineVertices);
                lines.Add(ptList);
                foreach (LineStringZ ls in (geometry as PolygonZ).InteriorRings)
                {
                    ptList = new List<SPoint3D>(ls.Vertices);
                    lines.Add(ptList);
                }
            }
            else if (geometry is MultiPolygonZ)
            {
                foreach (PolygonZ py in (geometry as MultiPolygonZ).Objects)
                {
                    List<SPoint3D> ptList = new List<SPoint3D>(((py as PolygonZ).ExteriorRing() as LineStringZ).LineVertices);
                    lines.Add(ptList);
                    foreach (LineStringZ ls in py.InteriorRings)
                    {
                        ptList = new List<SPoint3D>(ls.Vertices);
                        lines.Add(ptList);
                    }
                }
            }
            else
                return geometry.MakeSame(new TinZ());
            TinZ rc = new TinZ();
            rc.Vertices.Bounds = geometry.Bounds();
            if (backwards == 0)
            {
                foreach (List<SPoint3D> lx in lines)
                {
                    // Each segment becomes a quad of two facets between the line and its copy
                    // moved by ray.
                    for (int i = 0; i < lx.Count - 1; i++)
                    {
                        rc.TryAddFacet(lx[i], lx[i + 1], lx[i] + ray);
                        rc.TryAddFacet(lx[i] + ray, lx[i + 1], lx[i + 1] + ray);
                    }
                }
            }
            else
            {
                // With backwards set, the near side of the strip is the line moved by ray times
                // backwards; for example, backwards -1 gives a strip from line minus ray to line
                // plus ray.
                SPoint3D ray2 = ray * backwards;
                foreach (List<SPoint3D> lx in lines)
                {
                    for (int i = 0; i < lx.Count - 1; i++)
                    {
                        rc.TryAddFacet(lx[i]+ray2,lx[i + 1]+ray2,lx[i] + ray);
                        rc.TryAddFacet(lx[i] + ray, lx[i + 1] + ray2, lx[i + 1] + ray);
                    }
                }
            }
            return geometry.MakeSame(rc);
        }


        //
        // Build prism' object(s) between lines..
        // The closeStart and closeEnd variables allow us to close hte points so
        // we can build a box shape for example.
        //
        public static Geometry BuildPipe(Geometry line, Geometry shape2D, SPoint3D startDirection, SPoint3D endDirection, Boolean closeStart, Boolean closeEnd)
        {
            TinZ rc;
            // The cross-section must be a 2D LineString; anything else is refused.
            LineString shape = shape2D.BaseObject() as LineString;
            if (shape == null)
                throw new SpatialVUException("Shape must be of type linestring in BuildPipe");
            if (line.BaseObject() is LineStringZ)
                return TinZ.BuildPipeLineString(line, ref startDirection, ref endDirection, closeStart, closeEnd, shape);
            MultiLineStringZ mls = line.BaseObject() as MultiLineStringZ;
            if (mls != null)
            {
                rc = null;
                foreach (Geometry ls in mls.Objects)
                {
                    // The directions are passed by ref, so any change BuildPipeLineString makes to
                    // them carries over to the next part.
                    TinZ tnz = TinZ.BuildPipeLineString((LineStringZ)ls, ref startDirection, ref endDirection, closeStart, closeEnd, shape) as TinZ;
                    // The first part's pipe becomes the result and later pipes are merged into it;
                    // a MultiLineStringZ with no parts returns null.
                    if (rc == null)
                        rc = tnz;
                    else
                        rc.MergWith(tnz);
                }
                return rc;
            }
            throw new SpatialVUException("Line argument must be of type MultiLneStringZ or LineStringZ in BuildPipe");
        }
    }
}
