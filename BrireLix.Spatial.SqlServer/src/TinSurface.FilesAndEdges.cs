using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// TIN geometry - Triangulated Irregular Network
    /// </summary>
    public partial class TinZ : BoundedGeometry, IVertexEnumerable, IVertexEditable, IVertexSnapable
    {
        // Find connected components of the TIN
        public IList<TinZ> GetConnectedComponents()
        {
            List<TinZ> ComponentList = new List<TinZ>();
            // CalculateComponents numbers each facet's mark with its component (from 1), and the
            // filters below pick a component's facets by that mark.
            int Components = CalculateComponents();
            if (Components == 1)
            {
                // A single component returns this same instance, so callers must not assume they
                // get an independent copy.
                ComponentList.Add(this);       // Don't bother copying if only one component
            }
            else
            {
                for (int i = 0; i < Components; i++)
                {
                    // MakeSame copies the surrounding geometry settings onto the new surface, so
                    // each component keeps the properties of this TIN.
                    TinZ C = MakeSame(new TinZ()) as TinZ;
                    BoundingBox B = BoundingBox.Null;

                    // Find all the facets in this
                    List<Facet> Facets = new List<Facet>(this._Facets.Where(f => f.GetMark() == i + 1));     // The facet mark is the component number
                    List<Vertex> Vertices = Facets.SelectMany(f => new[] { f.Vertex1, f.Vertex2, f.Vertex3 }).Distinct().ToList();

                    // Find the bounds for all these vertices
                    foreach (Vertex v in Vertices)
                    {
                        B.UnionWithSPoint3D(v.Position);
                        // Tags are cleared once the bounds are gathered so that the next loop can
                        // reuse them to map each old vertex to its copy in the new component.
                        v.Tag = null;
                    }
                    // Bounds are set before any vertex is added, because the vertex store is sized
                    // from them.
                    C.Vertices.Bounds = B;

                    // Add vertices and set tags
                    foreach (Vertex v in Vertices)
                    {
                        // AddVertexNoCheck skips the duplicate search; this holds because the
                        // vertices come from a single surface and are distinct already.
                        v.Tag = C.AddVertexNoCheck(v.Position);
                    }
                    // Add facets
                    foreach (Facet f in Facets)
                    {
                        // The facets keep the vertex order of the source, so orientation is kept
                        // in each component.
                        C.AddFacet(
                            (Vertex)f.Vertex1.Tag,
                            (Vertex)f.Vertex2.Tag,
                            (Vertex)f.Vertex3.Tag);
                    }

                    // Clear tags again
                    foreach (Vertex v in Vertices)
                    {
                        v.Tag = null;
                    }

                    ComponentList.Add(C);
                }
            }
            return ComponentList;
        }

        // Find connected component vertices of the TIN
        public IList<List<Vertex>> GetConnectedComponentsVertices()
        {
            List<List<Vertex>> ComponentList = new List<List<Vertex>>();
            int Components = CalculateComponents();        // Cleans up tags too
            for (int i = 0; i < Components; i++)
            {
                ComponentList.Add(
                    this._Facets.Where(f => f.GetMark() == i + 1).SelectMany(f => new[] { f.Vertex1, f.Vertex2, f.Vertex3 }).Distinct().ToList());
            } // for
            return ComponentList;
        }

        // Trim the TIN over a length tolerance - all facets with any side longer than the maximum are removed
        public int Trim(double maxSideLength)
        {
            List<Facet> remove = new List<Facet>(this._Facets.Where(f => Math.Max(f.Edge1.Length(), Math.Max(f.Edge2.Length(), f.Edge3.Length())) > maxSideLength));
            if (remove.Count == 0)
            {
                return 0;       // Nothing to do
            }

            // Unmark all the edges before we start
            foreach (Edge e in this._Edges)
            {
                e.Marked = false;
            }
            // Facet marking must start before RemoveFacet runs, so that the removed facets are the
            // ones marked.
            StartNewFacetMarking();         // Before removing them

            foreach (Facet f in remove)
            {
                RemoveFacet(f, true);
            }

            // Keep only the unmarked edges
            EdgeList el = new EdgeList();
            // The list is walked backwards, so the edges that are kept end up in reverse order;
            // the same holds for the facets below.
            for (int i = this._Edges.Count - 1; i >= 0; i--)
            {
                if (!this._Edges[i].Marked)     // Still there
                {
                    el.Add(this._Edges[i]);
                }
            }
            this._Edges = el;

            // Keep only the unmarked facets
            FacetList fl = new FacetList();
            for (int i = this._Facets.Count - 1; i >= 0; i--)
            {
                if (!this.IsFacetMarked(this._Facets[i]))
                {
                    fl.Add(this._Facets[i]);
                }
            }
            this._Facets = fl;
            return remove.Count;
        }

        // === Extending a TIN from a vertex to a linestring
        public void ExtendToString(IList<Vertex> fromVertices, LineStringZ ls)
        {
            // Add the vertices in the line string
            List<Vertex> toVertices = new List<Vertex>();
            foreach (SPoint3D p in ls.LineVertices)
            {
                toVertices.Add(AddVertex(p));
            }
            AddFacetsBetween(fromVertices, toVertices);
        }

        // Extend a TIN from a list of vertices to another list such that the boundaries remain.
        // There is no check that the boundary remains simple
        // 
        // Algorithm:
        // - If both lists end with the same vertex as their first, they are loops:
        //   find the closest pair of vertices and rotate both lists to start there
        // - Otherwise reverse the right list if it runs against the left one
        // - Add facets along the strip, choosing the next vertex from either side
        //
        public void AddFacetsBetween(IList<Vertex> lp, IList<Vertex> rp)
        {
            if (lp.Count == 0 || rp.Count == 0)
            {
                return;
            }
            int i, j;
            Vertex nl, nr;
            int l = lp.Count, r = rp.Count;
            // Both chains count as closed loops only when each has more than one vertex and
            // repeats its first vertex as its last; a single-vertex chain always takes the
            // open-chain path below.
            if (r > 1 && rp[0] == rp[r - 1] && l > 1 && lp[0] == lp[l - 1])
            {   // Both sides are closed, so we need to find the closest edge between both
                // Copies are taken so that rotating the loops never changes the caller's lists.
                rp = new List<Vertex>(rp);      // Copy first
                lp = new List<Vertex>(lp);
                double shortest = double.MaxValue;
                int ibest = -1, jbest = -1;
                for (i = 0; i < rp.Count; i++)
                {
                    for (j = 0; j < lp.Count; j++)
                    {
                        double d = lp[j].Position.DistanceTo(rp[i].Position);
                        if (d < shortest)
                        {
                            shortest = d;
                            jbest = j;
                            ibest = i;
                        }
                    }
                }
                // Now I have the closest distance, rotate the lists
                // Remove the final duplicate vertex
                rp.RemoveAt(r - 1);
                // Rotation example: with four distinct vertices A,B,C,D and ibest 2, the list
                // becomes C,D,A,B, and the next line closes it again as C,D,A,B,C.
                rp = rp.Skip(ibest).Concat(rp.Take(ibest)).ToList();
                rp.Add(rp[0]);      // Repairing duplicate at end
                lp.RemoveAt(l - 1);
                lp = lp.Skip(jbest).Concat(lp.Take(jbest)).ToList();
                lp.Add(lp[0]);      // Repairing duplicate at end
            }
            else
            {   // Not both closed, so we need to align the ends
                // A negative correlation means the two open chains run in opposite directions;
                // reversing the right one makes both strips start at the same end, so the facets
                // do not cross over.
                if (LineStringZ.Correlation(lp.Select(v => v.Position), rp.Select(v => v.Position)) < 0.0)     // Mis-aligned, so reverse right
                {
                    rp = new List<Vertex>(rp.Reverse());
                }
            }
            // Start at the first vertex of each list
            i = 0;
            j = 0;
            Vertex lf = lp[i], rf = rp[j];
            // Each pass adds one facet and advances exactly one side, so the loop ends after (l -
            // 1) + (r - 1) facets, once both sides reach their last vertex.
            while (true)
            {
                if (i < l - 1 && j < r - 1)
                {
                    nl = lp[i + 1];
                    nr = rp[j + 1];
                    // Make the cos a fraction so it's independent of the edge length
                    if (GeometryOps.AbsCosBetween(nl.Position - lf.Position, nl.Position - rf.Position) < GeometryOps.AbsCosBetween(nr.Position - lf.Position, nr.Position - rf.Position))
                    {
                        TryAddFacet(lf, rf, nl);
                        i = i + 1;
                        lf = nl;
                    }
                    else
                    {
                        TryAddFacet(lf, rf, nr);
                        j = j + 1;
                        rf = nr;
                    }
                }
                else if (i < l - 1)
                {
                    nl = lp[i + 1];
                    TryAddFacet(lf, rf, nl);
                    i = i + 1;
                    lf = nl;
                }
                else if (j < r - 1)
                {
                    nr = rp[j + 1];
                    TryAddFacet(lf, rf, nr);
                    j = j + 1;
                    rf = nr;
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Walks the boundary from v1 until it reaches v2 and yields each vertex on the way. A
        /// boundary edge is one with no opposite edge, or one whose opposite edge has no facet.
        /// </summary>
        public IEnumerable<Vertex> VerticesOnBoundaryBetween(Vertex v1, Vertex v2)
        {
            Vertex[] b1 = new Vertex[3];
            Vertex[] b2 = new Vertex[3];
            Edge[] ne = new Edge[3];        // Boundary edges for n
            Vertex[] n = new Vertex[3];     // Boundary vertices for v

            Vertex v = v1;
            Vertex last = v;
            while (v != v2)
            {
                int valence = 0;
                foreach (Edge e in v.Edges)
                {
                    if (e.Other == null || e.Other.Facet == null)
                    {
                        // A boundary vertex may have at most three boundary edges; the fixed
                        // three-slot arrays depend on this.
                        if (valence == 3)
                        {
                            throw new SpatialVUException("Unexpected valence of boundary vertex");
                        }
                        b1[valence] = e.Vertex1;
                        b2[valence] = e.Vertex2;
                        n[valence] = null;
                        ne[valence] = null;
                        valence++;
                    }
                }
                // With only one boundary edge the walk has reached a dead end, so it reports the
                // vertex and turns back to the previous one.
                if (valence == 1)
                {       // Hole in boundary - just switch sides. We had a reversal error but don't want to fix
                    yield return v;     // Report the end
                    v = last;
                    v1 = v;
                }
                if (valence == 2)
                {   // Expected valence. We could enforce two lines going in opposite directions here, but won't for now
                    Vertex left = null, right = null;
                    // The six checks below find which ends of the two boundary edges meet at v,
                    // giving the neighbour on each side; where several match, the last match wins.
                    if (b2[0] == b1[1])  // Sequence runs correctly
                    {
                        left = b1[0];
                        right = b2[1];
                    }
                    if (b2[1] == b1[0])  // Correct too, but backwards...
                    {
                        left = b1[1];
                        right = b2[0];
                    }
                    if (b1[0] == b2[0])  // tongue on left
                    {
                        left = b1[1];
                        right = b2[1];
                    }
                    if (b1[0] == b2[1])  // tongue on left (reverse)
                    {
                        left = b1[1];
                        right = b2[0];
                    }
                    if (b1[1] == b2[0])  // tongue on right
                    {
                        left = b1[0];
                        right = b2[1];
                    }
                    if (b1[1] == b2[1])  // tongue on right (reverse)
                    {
                        left = b1[0];
                        right = b2[0];
                    }
                    // We are ready to move along the alphabetically sorted boundary vertices
                    if (left == last)
                    {
                        yield return v;
                        last = v;
                        v = right;
                    }
                    else
                    {
                        yield return v;
                        last = v;
                        v = left;
                    }
                    if (v == v2)
                    {
                        yield return v;
                    }
                }
                if (valence > 2)
                {
                    throw new SpatialVUException("Unexpected valence of boundary vertex");
                }
                // A vertex with no boundary edge does not lie on the boundary; unless it is the
                // target, the walk returns to the previous vertex.
                if (valence == 0)
                {   // We can just carry on, if we need to, because we might have come to an island
                    yield return v;     // Report the end
                    if (v != v2)
                    {    // Do so, because we need to go round the hole
                        v = last;
                    }
                    v1 = v;     // And don't look at this one again!
                }
            }
        }

        // === Read from OFF file
        public static TinZ FromOffFile(string fileName)
        {
            using (FileStream F = File.OpenRead(fileName))
            {
                TinZ T = FromOffStream(F);
                F.Close();
                return T;
            }
        }

        public static TinZ FromOffStream(Stream str)
        {
            // The parser reads from a buffer of 512000 characters.
            return FromOffStreamParser(new StreamParser(new StreamReader(str), 512000));
        }

        private static TinZ FromOffStreamParser(StreamParser sp)
        {
            TinZ T = new TinZ();
            int i, j, k, count;

            List<SPoint3D> L = new List<SPoint3D>();
            BoundingBox B = BoundingBox.Null;

            // Check header
            string header = sp.PassLine();
            if (header == null || header.Trim() != "OFF")
            {
                throw new SpatialVUException("Invalid OFF file: Bad signature");

            }
            // Comment lines starting with # and empty lines between the header and the counts are
            // skipped.
            while (sp.Pass("#", false) || sp.EndOfLine)
            {
                sp.PassLine();
            }

            // Add vertices, checking the bounds as we go
            int VertexCount = 0;
            int FacetCount = 0;
            int unused = 0;
            if (!sp.PassInt(ref VertexCount))
            {
                throw new SpatialVUException("Invalid OFF file: Expected point count");
            }
            if (!sp.PassInt(ref FacetCount))
            {
                throw new SpatialVUException("Invalid OFF file: Expected face count");
            }
            // The third count, the number of edges, must be present but its value is not used.
            if (!sp.PassInt(ref unused))
            {
                throw new SpatialVUException("Invalid OFF file: Expected line count");
            }
            sp.PassLine();          // Getting to consistent state
            for (i = 0; i < VertexCount; i++)
            {
                double X = 0, Y = 0, Z = 0;
                if (!sp.PassDouble(ref X))
                {
                    throw new SpatialVUException("Invalid OFF file: X coordinate");
                }
                if (!sp.PassDouble(ref Y))
                {
                    throw new SpatialVUException("Invalid OFF file: Y coordinate");
                }
                if (!sp.PassDouble(ref Z))
                {
                    throw new SpatialVUException("Invalid OFF file: Z coordinate");
                }
                sp.PassLine();
                SPoint3D Pt = new SPoint3D(X, Y, Z);
                B.UnionWithSPoint3D(Pt);
                L.Add(Pt);
            }

            // Now I can add the vertices
            T.Vertices.Bounds = B;      // May write over fixed size
            foreach (SPoint3D p in L)
            {
                // OFF facets refer to vertices by index, so the vertices are added in file order
                // with no merging; merging would shift the indices.
                T.AddVertexNoCheck(p);
            }

            // Add facets
            for (k = 0; k < FacetCount; k++)
            {
                int[] VertexNumber = new int[4];      // Max four
                count = 0;
                if (!sp.PassInt(ref count))
                {
                    throw new SpatialVUException("Invalid OFF file: Expected face vertex count");
                }
                // Only triangles and quadrilaterals are accepted; other polygons cause an
                // exception.
                if (count != 3 && count != 4)
                {
                    throw new SpatialVUException("Invalid OFF file: Bad face vertex count");
                }
                for (j = 0; j < count; j++)
                {
                    if (!sp.PassInt(ref VertexNumber[j]))
                    {
                        throw new SpatialVUException("Invalid OFF file: Expected face vertex");
                    }
                }
                sp.PassLine();

                // Add a facet for three sided
                if (count == 3)
                {
                    T.TryAddFacet(VertexNumber[0], VertexNumber[1], VertexNumber[2]);
                }
                else
                {
                    // A quadrilateral 0,1,2,3 is split along the diagonal from 0 to 2 into
                    // triangles 0,1,2 and 0,2,3.
                    T.TryAddFacet(VertexNumber[0], VertexNumber[1], VertexNumber[2]);
                    T.TryAddFacet(VertexNumber[0], VertexNumber[2], VertexNumber[3]);
                    // Add two facets for four sided to avoid 'holes'
                }
            }

            return T;
        }

        // === Write to OFF file
        public void WriteToOffFile(string fileName)
        {
            using (StreamWriter SW = File.CreateText(fileName))
            {
                WriteToOff(SW);
                SW.Close();
            }
        }

        // === Write to OFF file
        public void WriteToOff(TextWriter tw)
        {
            tw.WriteLine("OFF");
            tw.WriteLine();
            tw.WriteLine("# Created from SpatialVU");
            tw.WriteLine();
            tw.Write(this._Vertices.Count);
            tw.Write(" ");
            tw.Write(this._Facets.Count);
            // The count line gives vertices, facets and an edge count of 0.
            tw.WriteLine(" 0");
            int nVertex = 0;
            foreach (Vertex v in this._Vertices)
            {
                tw.Write(NumberFormatter.ToString(v.Position.X));
                tw.Write(" ");
                tw.Write(NumberFormatter.ToString(v.Position.Y));
                tw.Write(" ");
                tw.Write(NumberFormatter.ToString(v.Position.Z));
                tw.WriteLine();
                // The tags hold each vertex's zero-based index in the output, which the facet
                // lines below rely on; they stay set after writing.
                v.Tag = nVertex++;
            }
            foreach (Facet f in this._Facets)
            {
                tw.Write("3 ");
                tw.Write((int)f.Vertex1.Tag);
                tw.Write(" ");
                tw.Write((int)f.Vertex2.Tag);
                tw.Write(" ");
                tw.Write((int)f.Vertex3.Tag);
                tw.WriteLine();
            }
        }

        // === Read from Geogram file
        public static TinZ FromGeogramFile(string fileName)
        {
            // The native mesh handle must always be freed, even when conversion throws, so the
            // delete is in a finally block.
            IntPtr mesh = LoadMesh(fileName);
            try
            {
                return FromManifold(mesh);
            }
            finally
            {
                if (mesh != IntPtr.Zero)
                {
                    DeleteMesh(mesh);
                }
            }
        }

        // === Write to Geogram file
        public void WriteToGeogramFile(string fileName)
        {
            GetArrays(out double[] vertices, out int[] facets);
            // The native library is given counts, not array lengths: three doubles per vertex and
            // three indices per facet.
            IntPtr mesh = CreateMesh(vertices.Length / 3, vertices, facets.Length / 3, facets);
            if (mesh == IntPtr.Zero)
            {
                throw new SpatialVUException("Failed to create mesh to save");
            }
            try
            {
                // Once the mesh exists it is always freed after saving, whether or not the save
                // throws.
                SaveMesh(mesh, fileName);
            }
            finally
            {
                DeleteMesh(mesh);
            }
        }

        // === Write to CSV file - Facets as polygon z,
        public void SaveFacetsCsv(string filename)
        {
            File.WriteAllText(filename, FacetsCsv());
        }

        // === Write to CSV file - Edges as linestring z
        public void SaveEdgesCsv(string filename)
        {
            File.WriteAllText(filename, EdgesCsv());
        }

        // === Write to CSV string - Facets as polygon z,
        public string FacetsCsv()
        {
            // A header row is written, followed by one closed ring per facet, where the first
            // vertex is repeated at the end.
            StringBuilder sb = new StringBuilder("\"Geometry\",");
            sb.Append("\r\n");
            foreach (Facet f in this.Facets)
            {
                sb.Append("\"Tin Z(((");
                sb.Append(f.Vertex1.Position.ToString());
                sb.Append(',');
                sb.Append(f.Vertex2.Position.ToString());
                sb.Append(',');
                sb.Append(f.Vertex3.Position.ToString());
                sb.Append(',');
                sb.Append(f.Vertex1.Position.ToString());
                sb.Append(")))\"");
                sb.Append("\r\n");
            }
            return sb.ToString();
        }

        // === Write to CSV string - Edges as linestring z
        public string EdgesCsv()
        {
            StringBuilder sb = new StringBuilder("\"Geometry\"");
            sb.Append(',');
            sb.Append("\"Intersection\"");
            sb.Append("\r\n");
            foreach (Edge e in this.Edges)
            {
                sb.Append("\"LineString Z(");
                sb.Append(e.Vertex1.Position.ToString());
                sb.Append(',');
                sb.Append(e.Vertex2.Position.ToString());
                sb.Append(")\"");
                sb.Append("\r\n");
            }
            return sb.ToString();
        }

        // === Calculate WebGL list of triangles
        public override string ToWebGLList()
        {
            StringBuilder sb = new StringBuilder();
            // Output is a list made of the multipolygon type code and one flat list holding the
            // three positions of each facet, separated by commas.
            sb.Append('[');         // Enclosing list for the triangles
            sb.Append((int)GeometryTypeCode.MULTIPOLYGON);
            sb.Append(",[");        // First ring

            // There is no outer ring ordering for TIN polygons
            // It follows that we don't need to rotate the ring either
            int Pass = 0;
            foreach (Facet f in this._Facets)
            {
                if (Pass > 0)
                {
                    sb.Append(',');
                }
                f.Vertex1.Position.ToStringBuilder(sb, " ");
                sb.Append(',');
                f.Vertex2.Position.ToStringBuilder(sb, " ");
                sb.Append(',');
                f.Vertex3.Position.ToStringBuilder(sb, " ");
                Pass++;
            }

            sb.Append("]]");
            return sb.ToString();
        }


        // === Thin the mesh: vertices within the tolerance are merged
        public override Geometry Thin(double tolerance)
        {
            TinZ tz = new TinZ();
            tz.Vertices.Bounds = this.Bounds();
            tz.Vertices.Tolerance = tolerance;
            foreach (Vertex v in Vertices)
            {
                v.Tag = tz.AddVertex(v.Position);
            }

            // Now add the facets
            foreach (Facet f in this.Facets)
            {
                Vertex
                    v1 = f.Vertex1.Tag as Vertex,
                    v2 = f.Vertex2.Tag as Vertex,
                    v3 = f.Vertex3.Tag as Vertex;
                // Facets that collapse because two of their corners merged are dropped.
                if (v1 != v2 && v2 != v3 && v3 != v1)
                {
                    tz.TryAddFacet(v1, v2, v3);
                }
            }
            return MakeSame(tz);
        }

        // === Clean geometry using geogram
        public TinZ Clean()
        {
            // Fails with SpatialVUException when the native side cannot build the mesh, and any
            // exception during conversion is wrapped the same way.
            GetArrays(out double[] vertices, out int[] facets);
            IntPtr mesh = IntPtr.Zero;
            try
            {
                mesh = CreateManifold(vertices.Length, vertices, facets.Length / 3, facets, true);
                if (mesh == IntPtr.Zero)
                {
                    throw new SpatialVUException("Failed to create mesh for cleaning");
                }
                return FromManifold(mesh);
            }
            catch (Exception e)
            {
                throw new SpatialVUException("Failed to create mesh for cleaning: " + e.Message, e);
            }
            finally
            {
                // The native manifold handle is freed in every case once it has been created.
                if (mesh != IntPtr.Zero)
                {
                    DeleteManifold(mesh);
                }
            }
        }

        // Rotate the array one place to the left
        static internal void ShiftArrayLeft<T>(T[] pts)
        {
            T tmp = pts[0];
            for (int i = 0; i < pts.Length - 1; i++)
            {
                pts[i] = pts[i + 1];
            }
            pts[pts.Length - 1] = tmp;
        }

        // Signed distance of the anchor from the plane through three points
        private static double OrientationDistance(ref SPoint3D v1, ref SPoint3D v2, ref SPoint3D v3, ref PlaneAnchor anchor)
        {
            return ((v2 - v1) * (v3 - v1)).Dot(v1 - anchor.Point);
        }

        // Find or create the copy of a vertex in the target surface
        private static Vertex MapVertex(Vertex v, ref ClipBuffer buffer)
        {
            Vertex mapped = v.Tag as Vertex;
            if (mapped != null)
            {
                return mapped;
            }
            v.Tag = buffer.Result.AddVertexNoCheck(v.Position);
            return v.Tag as Vertex;
        }

        // Rotate the array one place to the left
        static internal void ShiftArrayLeftInPlace<T>(T[] pts)
        {
            T tmp = pts[0];
            for (int i = 0; i < pts.Length - 1; i++)
            {
                pts[i] = pts[i + 1];
            }
            pts[pts.Length - 1] = tmp;
        }

        // Map from an edge to its facet information
        private sealed class EdgeFacetMap : Dictionary<Edge, EdgeFacetInfo>
        {
            public IEnumerable<EdgeFacetInfo> EnumerateNeighbours(EdgeFacetInfo a)
            {
                foreach (Edge e in a.SourceEdge.NeighbourFacetEdges)
                {
                    yield return this[e];
                }
            }

            public IEnumerable<EdgeFacetInfo> EnumerateOppositeFacets(EdgeFacetInfo a)
            {
                foreach (Edge e in a.SourceEdge.TouchingEdges)
                {
                    yield return this[e];
                }
            }

            // Find the vertex shared by two edges
            public SPoint3D SharedVertexPosition(EdgeFacetInfo a, EdgeFacetInfo b)
            {
                if (a.SourceEdge.Vertex1 == b.SourceEdge.Vertex1)
                {
                    return a.SourceEdge.Vertex1.Position;
                }
                else if (a.SourceEdge.Vertex1 == b.SourceEdge.Vertex2)
                {
                    return a.SourceEdge.Vertex1.Position;
                }
                else
                {
                    return a.SourceEdge.Vertex2.Position;
                }
            }
        }

        // Fixed size circular buffer
        private sealed class RingBuffer<T> : IEnumerable<T>
        {
            private T[] items;
            private int offset;

            public RingBuffer(int size)
            {
                Allocate(size);
            }

            public RingBuffer(IEnumerable<T> values)
            {
                items = values.ToArray();
            }

            public RingBuffer(params T[] values)
            {
                items = values.ToArray();
            }

            private void Allocate(int size)
            {
                items = new T[size];
            }

            /// <summary>
            /// Indices are taken modulo the size from the current offset. Example: with size 4 and
            /// offset 3, index 2 reads item 1. Negative indices are not supported.
            /// </summary>
            public T GetAt(int index)
            {
                return items[(index + offset) % items.Length];
            }

            public void SetAt(int index, T value)
            {
                items[(index + offset) % items.Length] = value;
            }

            public T GetNext(int index)
            {
                return GetAt(index + 1);
            }

            /// <summary>
            /// Size minus one is added rather than one subtracted, so that index 0 still yields a
            /// non-negative slot.
            /// </summary>
            public T GetPrevious(int index)
            {
                return GetAt(index + items.Length - 1);
            }

            public void Rewind(int count)
            {
                offset -= count;
                while (offset < 0)
                {
                    offset += items.Length;
                }
            }

            public void Advance(int count)
            {
                offset += count;
                while (offset >= items.Length)
                {
                    offset -= items.Length;
                }
            }

            public IEnumerator<T> GetEnumerator()
            {
                for (int index = 0; index < items.Length; index++)
                {
                    yield return GetAt(index);
                }
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                for (int index = 0; index < items.Length; index++)
                {
                    yield return GetAt(index);
                }
            }
        }

        // Vertex projected onto a plane
        private sealed class PlanarVertex
        {
            private SPoint2D projection;
            private Vertex sourceVertex;

            public PlanarVertex(Vertex vertex, SPoint3D xAxis, SPoint3D yAxis, SPoint3D origin)
            {
                sourceVertex = vertex;
                SPoint3D offset = vertex.Position - origin;
                projection.X = offset.Dot(xAxis);
                projection.Y = offset.Dot(yAxis);
            }

            public SPoint2D GetProjection()
            {
                return projection;
            }

            public Vertex GetVertex2()
            {
                return sourceVertex;
            }

            public override string ToString()
            {
                return projection.ToString();
            }
        }

        // Lexical ordering of edges by their vertices
        private sealed class EdgeComparer : IComparer<Edge>
        {
            public int Compare(Edge a, Edge b)
            {
                int c = SPoint3D.LexicalCompare(a.Vertex1.Position, b.Vertex1.Position);
                if (c != 0)
                {
                    return c;
                }
                return SPoint3D.LexicalCompare(a.Vertex2.Position, b.Vertex2.Position);
            }
        }

        private sealed class EdgeFacetInfo
        {
            public Edge SourceEdge;
            public SPoint3D FirstPoint;
            public bool? FirstSide;
            public SPoint3D SecondPoint;
            public bool? SecondSide;
        }

        // === Edge class - Connection between two vertices with threading
        public sealed partial class Edge
        {
            private Vertex firstVertex, secondVertex;        // Vertices at each end
            private Edge otherEdge;            // An adjacent edge, if there is one
            private Facet owningFacet;           // The facet to which this edge belongs
            private bool marked;             // So we can mark the edge

            internal Edge(Vertex V1, Vertex V2)
            {
                this.firstVertex = V1;
                this.secondVertex = V2;
            }
            public Vertex Vertex1 { get { return this.firstVertex; } set { this.firstVertex = value; } }
            public Vertex Vertex2 { get { return this.secondVertex; } set { this.secondVertex = value; } }

            public Edge Other { get { return this.otherEdge; } }

            internal void SetOtherEdge(Edge e)
            {
                otherEdge = e;
            }

            public Facet Facet { get { return this.owningFacet; } }

            internal void SetFacet(Facet f)
            {
                owningFacet = f;
            }

            // === Reverse the direction of this edge
            public void Swap()
            {
                Vertex v = Vertex1;
                Vertex1 = Vertex2;
                Vertex2 = v;
                Vertex2.Edges.Remove(this);
                Vertex1.Edges.Add(this);
                // An opposite edge with no facet is only a boundary marker; it is swapped as well
                // so that it keeps running against this edge.
                if (otherEdge != null && otherEdge.Facet == null)
                {   // Other is on boundary so we swap it too
                    Vertex v2 = otherEdge.Vertex1;
                    otherEdge.Vertex1 = otherEdge.Vertex2;
                    otherEdge.Vertex2 = v2;
                    otherEdge.Vertex2.Edges.Remove(otherEdge);
                    otherEdge.Vertex1.Edges.Add(otherEdge);
                }
            }

            public override string ToString()
            {
                return Vertex1.ToString() + " - " + Vertex2.ToString();
            }

            public bool Marked { get { return marked; } set { marked = value; } }  // User controlled marking

            public bool IsBoundary()
            {
                return (otherEdge == null || otherEdge.Facet == null);
            }
            public double Length()
            {
                return firstVertex.Position.DistanceTo(secondVertex.Position);
            }

            public bool Contains(Vertex v)
            {
                return (firstVertex == v || secondVertex == v);
            }

            // === Find non-facet neighbour edges

            // === Find touching edges - i.e. connected AND non-facet

            public Edge NextBoundingEdge()      // Finds the first bounding edge from Vertex2
            {
                foreach (Edge e in secondVertex.Edges)
                {
                    if (e.Other == null || e.Other.Facet == null)
                    {
                        return e;
                    }
                }
                return null;
            }
        }

        // === EdgeList class - Implements List<Edge>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class EdgeList : List<Edge>
        {
        }

        // === Facet class - Triangle with edge right hand threading
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public partial class Facet
        {
            /// <summary>
            /// Each edge starts at the corresponding vertex of the facet, so Vertex1, Vertex2 and
            /// Vertex3 are the start points of Edge1, Edge2 and Edge3.
            /// </summary>
            private Edge firstEdge, secondEdge, thirdEdge;     // 3 edges making the triangle, orientated so the correct edge follows
            private SPoint3D normal;            // Facet normal
            private int flags;              // To mark triangles, so they can be removed en masse

            internal Facet(Edge E1, Edge E2, Edge E3)
            {
                firstEdge = E1;
                secondEdge = E2;
                thirdEdge = E3;
                // Every edge is given a back reference to its facet, which the boundary tests
                // depend on.
                E1.SetFacet(this);
                E2.SetFacet(this);
                E3.SetFacet(this);
            }

            // === Caution this MUST not change the facet, just the edge
            public Edge Edge1 { get { return this.firstEdge; } set { this.firstEdge = value; } }
            public Edge Edge2 { get { return this.secondEdge; } set { this.secondEdge = value; } }
            public Edge Edge3 { get { return this.thirdEdge; } set { this.thirdEdge = value; } }

            public Edge Edge(int index)
            {
                switch (index)
                {
                    case 0:
                        return firstEdge;
                    case 1:
                        return secondEdge;
                    case 2:
                        return thirdEdge;
                    default:
                        throw new SpatialVUException("Facet edge index out of range");
                }
            }

            /// <summary>
            /// Returns null when there is no opposite edge, and also when the opposite edge is a
            /// free boundary edge with no facet.
            /// </summary>
            public Facet Neighbour(int index)
            {
                Edge e = Edge(index);
                if (e.Other != null)
                {
                    return e.Other.Facet;
                }
                return null;
            }

            public Facet[] Neighbours
            {
                get
                {
                    return new Facet[]
                    { 
                        Neighbour(0),
                        Neighbour(1),
                        Neighbour(2)
                    };
                }
            }

            /// <summary>
            /// Only neighbours that have a facet are counted, so the result runs from 0 to 3.
            /// </summary>
            public int NeighbourCount()
            {
                int m = 0;
                Edge e = firstEdge.Other;
                if (e != null && e.Facet != null)
                {
                    m++;
                }
                e = secondEdge.Other;
                if (e != null && e.Facet != null)
                {
                    m++;
                }
                e = thirdEdge.Other;
                if (e != null && e.Facet != null)
                {
                    m++;
                }
                return m;
            }

            // === Find the circumcenter of a facet
            public SPoint3D CircumCenter()
            {
                return GeometryOps.CircumCenter(Vertex1.Position, Vertex2.Position, Vertex3.Position, Normal);
            }

            // === Get vertices
            public Vertex Vertex1 { get { return this.firstEdge.Vertex1; } }
            public Vertex Vertex2 { get { return this.secondEdge.Vertex1; } }
            public Vertex Vertex3 { get { return this.thirdEdge.Vertex1; } }

            public Vertex this[int index]
            {
                get
                {
                    switch (index)
                    {
                        case 0:
                            return Vertex1;
                        case 1:
                            return Vertex2;
                        case 2:
                            return Vertex3;
                        default:
                            throw new SpatialVUException("Vertex index out of range");
                    }
                }
            }
        }
    }
}
