/*
 * Stores a 3D polyline as an ordered list of SPoint3D vertices and provides measurement,
 * conversion, spatial predicates and a set of editing routines over that list. Distance-along
 * queries (PointAtDistanceAlong, IndexAtDistanceAlong, LengthAtIndex) form the base for the
 * cutting routines (SplitSection, RemoveSection, TrimTo, TrimStart, MidString), and those in turn
 * feed InsertRoadStart, InsertSwitchBack and InsertRoad. Operations that take a second geometry
 * first reproject it to this SRID and then branch on its exact runtime type. Many derived results
 * are new linestrings passed through MakeSame, while the in-place methods edit or replace the
 * LineVertices list directly. Binary input and output run through ReadOGC and WriteOGC, with
 * attributes written and read after the geometry body.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ProjNet;

namespace BrireLix.Spatial.SqlServer
{
    [Serializable()]
    public sealed partial class LineStringZ : BoundedGeometry, IVertexEnumerable, IVertexEditable, IVertexSnapable
    {

        //Fields
        public Point3DList LineVertices = new Point3DList();

        //Constructors
        public LineStringZ()
        {
        }

        /// <summary>
        /// Appends the points in the order given, so a call with no arguments yields an empty
        /// linestring whose IsNull is true.
        /// </summary>
        public LineStringZ(params SPoint3D[] pts)
        {
            LineVertices.AddRange(pts);
        }

        /// <summary>
        /// Only the underlying _Point3D of each PointZ is taken into the vertex list.
        /// </summary>
        public LineStringZ(params PointZ[] pts)
        {
            foreach (PointZ p in pts)
            {
                LineVertices.Add(p._Point3D);
            }
        }

        /// <summary>
        /// Each inner array is read as X, Y, Z from its first three entries; any further entries
        /// are ignored, and an array shorter than three throws on indexing.
        /// </summary>
        public LineStringZ(double[][] verts)
        {
            foreach (double[] v in verts)
            {
                LineVertices.Add(new SPoint3D(v[0], v[1], v[2]));
            }
        }

        /// <summary>
        /// Builds a two-vertex segment running from (x1, y1, z1) to (x2, y2, z2).
        /// </summary>
        public LineStringZ(double x1, double y1, double z1, double x2, double y2, double z2)
        {
            LineVertices.Add(new SPoint3D(x1, y1, z1));
            LineVertices.Add(new SPoint3D(x2, y2, z2));
        }

        //Methods
        public override int Dimension
        {
            // Any non-empty list reports 1, including a single vertex; only an empty list reports
            // 0.
            get
            {
                return (LineVertices.Count > 0) ? 1 : 0;
            }

        }

        /// <summary>
        /// Goes through IsNull, so the result is 1 exactly when the vertex list is empty.
        /// </summary>
        public override int IsEmpty()
        {
            return IsNull ? 1 : 0;
        }

        /// <summary>
        /// Reports 1 whatever the vertices are.
        /// </summary>
        public override int IsSimple()
        {
            return 1;
        }

        /// <summary>
        /// Weights each segment's midpoint by that segment's length and divides by the total
        /// length. Example: (0,0,0),(2,0,0),(2,2,0) contributes (2,0,0) and (4,2,0), totalling
        /// (6,2,0) over length 4, which gives (1.5,0.5,0).
        /// </summary>
        public override Geometry Centroid()
        {
            SPoint3D result = new SPoint3D(0, 0, 0);
            double length = 0.0;
            int i;
            for (i = 0; i < VertexCount - 1; i++)
            {
                SPoint3D p1 = this[i];
                SPoint3D p2 = this[i + 1];
                double l = p1.DistanceTo(p2);
                result += (p1 + p2) * l / 2.0;
                length += l;
            }
            // With a single vertex, or with every vertex coincident, the total length stays 0, the
            // division is skipped, and the result is the origin rather than a vertex.
            if (length > 0.0)
            {
                result /= length;
            }
            return MakeSame(new PointZ(result));
        }

        /// <summary>
        /// An empty line yields Geometry.Null; otherwise a new PointZ is returned without passing
        /// through MakeSame, and EndPoint3D below follows the same pattern.
        /// </summary>
        public override Geometry StartPoint3D()
        {
            if (LineVertices.Count == 0)
            {
                return Geometry.Null;
            }
            else
            {
                return new PointZ(LineVertices[0]);
            }
        }

        public override Geometry EndPoint3D()
        {
            if (LineVertices.Count == 0)
            {
                return Geometry.Null;
            }
            else
            {
                return new PointZ(LineVertices[LineVertices.Count - 1]);
            }
        }

        /// <summary>
        /// Fewer than two vertices never count as closed. With two or more, the endpoints are
        /// compared with exact ==, whereas CloseInPlace tests them with TOLERANCE3D.
        /// </summary>
        public override int IsClosed()
        {
            int vertexCount = LineVertices.Count;
            if (vertexCount == 0)
            {
                return 0;
            }
            else if (vertexCount == 1)
            {
                return 0;
            }
            else
            {
                // A line whose ends differ by less than TOLERANCE3D is left unchanged by
                // CloseInPlace, yet still reports 0 here.
                return (LineVertices[0] == LineVertices[vertexCount - 1]) ? 1 : 0;
            }
        }

        /// <summary>
        /// A ring here is any closed line; simplicity is not tested.
        /// </summary>
        public override int IsRing()
        {
            return IsClosed();
        }

        public override GeometryTypeCode GeometryCode
        {
            get
            {
                return GeometryTypeCode.LINESTRING_Z;
            }
        }

        /// <summary>
        /// Builds a new linestring from LineVertices.ToArray() through the params SPoint3D
        /// constructor, and MakeSame is applied to the result.
        /// </summary>
        public override Geometry Clone()
        {
            return MakeSame(new LineStringZ(LineVertices.ToArray()));
        }

        /// <summary>
        /// Works on a clone, so this instance keeps its own vertices.
        /// </summary>
        public override Geometry Close()
        {
            LineStringZ cp = Clone() as LineStringZ;
            cp.CloseInPlace();
            return cp;
        }

        /// <summary>
        /// Closes the linestring in place so start point == end point
        /// </summary>
        public void CloseInPlace()
        {
            // A single vertex is left as it is. When the two ends already match within
            // TOLERANCE3D, nothing is added, so calling this twice appends at most one vertex.
            if (VertexCount > 1)
            {
                if (!LineVertices[0].PracticallyEqual(LineVertices[VertexCount - 1], Parameters.TheParameters.TOLERANCE3D))
                {
                    LineVertices.Add(LineVertices[0]);
                }
            }
        }

        /// <summary>
        /// Replaces the list object itself. Any Point3DList obtained earlier through VertexList or
        /// Vertices goes on referring to the old list.
        /// </summary>
        public override void FilterDistanceInPlace(double tolerance)
        {
            LineVertices = GeometryOps.FilterDistance(LineVertices, tolerance);
        }

        /// <summary>
        /// The reader is wrapped with a false flag. The geometry body is read before the
        /// attributes, which matches the order Write uses.
        /// </summary>
        public override void Read(BinaryReader rr)
        {
            OGCBinaryReader r = new OGCBinaryReader(rr, false);
            ReadOGC(r);
            r.ReadAttributes(this);
        }

        /// <summary>
        /// Expected layout: the geometry type code, then an Int32 vertex count, then that many
        /// points. A count of zero gives an empty line.
        /// </summary>
        public override void ReadOGC(OGCBinaryReader r)
        {
            r.ExpectGeometryTypeCode(GeometryCode);
            int count = r.ReadInt32();
            // The type code and the count are checked before Clear, so a stream rejected at either
            // step leaves the existing vertices untouched.
            if (count < 0)
            {
                throw (new SpatialVUException("Invalid vertex count in linestring representation"));
            }
            LineVertices.Clear();
            for (int i = 0; i < count; i++)
            {
                SPoint3D p = new SPoint3D();
                p.Read(r);
                LineVertices.Add(p);
            }
            // Called once the whole vertex list has been replaced.
            MakeDirty();
        }

        public override void Write(BinaryWriter ww)
        {
            OGCBinaryWriter w = new OGCBinaryWriter(ww);
            WriteOGC(w);
            w.WriteAttributes(this);
        }

        /// <summary>
        /// Mirrors ReadOGC: the type code, then VertexCount as an Int32, then each vertex in order.
        /// </summary>
        public override void WriteOGC(OGCBinaryWriter w)
        {
            w.WriteGeometryTypeCode(GeometryCode);
            w.Write(VertexCount);
            for (int i = 0; i < VertexCount; i++)
            {
                LineVertices[i].Write(w);
            }
        }

        /// <summary>
        /// Emptiness means zero vertices. Dimension, IsEmpty and the static Null all rest on this.
        /// </summary>
        public override bool IsNull
        {
            get
            {
                return (LineVertices.Count == 0);
            }

        }

        //Create linestring from string
        public override void FromString(StringParser sp)
        {
            //Parse Geocode
            if (!sp.PassGeoCode(GeometryType))
            {
                throw (new SpatialVUException("Expected '" + GeometryType + "' in linestring3D representation"));
            }
            if (!(sp.Pass("(")))
            {
                throw (new SpatialVUException("Expected '(' after '" + GeometryType + "' in linestring3D representation"));
            }
            //Parse content
            LineVertices.Clear();
            // After the opening parenthesis the loop reads a point and then continues only if a
            // comma follows. If no point can be read at the very start, the loop ends with an
            // empty list, so an empty parenthesis pair is accepted. A missing point after a comma
            // throws instead.
            while (true)
            {
                SPoint3D p = new SPoint3D();
                if (!p.FromString(sp))
                {
                    if (LineVertices.Count == 0)
                    {
                        break;
                    }
                    else
                    {
                        throw (new SpatialVUException("Expected point in linestring representation"));
                    }
                }
                // Add appends to the list without calling MakeDirty.
                Add(p);
                if (!sp.Pass(","))
                {
                    break;
                }
            }
            //Parse closing parenthesis
            if (!(sp.Pass(")")))
            {
                throw (new SpatialVUException("Expected ')' in Linestring representation"));
            }
        }

        //Create string representation
        public override void ToStringBuilder(StringBuilder sb)
        {
            // Vertices are separated by ',' and each vertex's coordinates by a single space. An
            // empty line produces the type name followed by "()".
            sb.Append(GeometryType + "(");
            for (int i = 0; i < LineVertices.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(',');
                }
                LineVertices[i].ToStringBuilder(sb, " ");
            }
            sb.Append(')');
        }

        /// <summary>
        /// Create a string of the form [ &lt;type&gt;, [ &lt;serialised&gt; ] ]
        /// </summary>
        /// <returns>the string</returns>
        public override String ToWebGLList()
        {
            // The output is a two-element list whose first element is the literal 3, followed by
            // the vertex list with ", " separators.
            StringBuilder sb = new StringBuilder();
            sb.Append('[');
            sb.Append(3);
            sb.Append(",[");
            LineVertices.ToStringBuilder(sb, ", ");
            sb.Append("]]");
            return sb.ToString();
        }

        //Methods
        public override int NumPoints()
        {
            return LineVertices.Count;
        }

        /// <summary>
        /// The index is 1-based: n = 1 returns the first vertex. n is not range-checked in this
        /// method.
        /// </summary>
        public override Geometry PointN(int n)
        {
            return new PointZ(LineVertices[n - 1]);
        }

        /// <summary>
        /// The getter returns a default SPoint3D for an empty line. The setter does nothing on an
        /// empty line and otherwise replaces only vertex 0; the other vertices stay where they are.
        /// </summary>
        public override SPoint3D BasePoint3D
        {
            get
            {
                if (VertexCount > 0)
                {
                    return LineVertices[0];
                }
                else
                {
                    return new SPoint3D();
                }
            }
            set
            {
                if (VertexCount > 0)
                {
                    LineVertices[0] = value;
                }
            }
        }

        /// <summary>
        /// Builds an empty line and fills it through FromString, so parse failures surface as
        /// SpatialVUException.
        /// </summary>
        public static LineStringZ Parse(String s)
        {
            StringParser sp = new StringParser(s);
            LineStringZ result = new LineStringZ();
            result.FromString(sp);
            return result;
        }

        /// <summary>
        /// Each access builds a fresh empty instance, so callers may modify what they get without
        /// affecting later calls.
        /// </summary>
        public static LineStringZ Null
        {
            get
            {
                return new LineStringZ();
            }
        }

        /// <summary>
        /// Resets _Bounds and then unions in every vertex. An empty line leaves the bounds empty
        /// and returns false.
        /// </summary>
        public override bool ComputeBounds()
        {
            _Bounds.Empty = true;
            //Consider every point
            for (int i = 0; i < LineVertices.Count; i++)
            {
                _Bounds.UnionWithSPoint3D(LineVertices[i]);
            }
            return (!_Bounds.Empty);
        }

        /// <summary>
        /// Hit test in the projected space. Each vertex is passed through tx and each segment is
        /// tested against (px, py) within tolerance. On the first hit a single HookDescriptor is
        /// added and the method returns. Lines that are invisible, unselectable or empty never
        /// register a hit.
        /// </summary>
        public override bool Hook(double px, double py, PerspectiveTransform tx, double tolerance, HookList list)
        {
            if (!Visible || !Selectable || LineVertices.Count == 0)
            {
                return false;
            }
            //Scan moveTo and lineTo points
            int i;
            SPoint3D prev3 = LineVertices[0];
            tx.ApplyRef(ref prev3);
            double hookLambda = 0.0;
            // A single vertex is tested as a degenerate segment from the point to itself.
            if (LineVertices.Count == 1)
            {
                //Single point
                if (GeometryOps.HookLine(prev3, prev3, px, py, tolerance, ref hookLambda))
                {
                    HookDescriptor h = new HookDescriptor(this, prev3.Z, LineVertices[0]);
                    h.Lambda = hookLambda;
                    list.Add(h);
                    return (true);
                }
                return (false);
            }
            else
            {
                SPoint3D p3;
                bool result = false;
                //Line
                for (i = 0; i < LineVertices.Count - 1; i++)
                {
                    // prev3 carries the already-transformed end of the previous segment, so each
                    // vertex goes through tx only once.
                    p3 = prev3;
                    prev3 = LineVertices[i + 1];
                    tx.ApplyRef(ref prev3);
                    if (GeometryOps.HookLine(p3, prev3, px, py, tolerance, ref hookLambda))
                    {
                        // Z is interpolated between the transformed endpoints, while the stored
                        // location is interpolated between the original vertices using the same
                        // lambda. Example: a hit at lambda 0.25 on segment 2 records Index 2 and
                        // the point a quarter of the way from vertex 2 to vertex 3.
                        double z = (p3 + (prev3 - p3) * hookLambda).Z;
                        result = true;
                        HookDescriptor h = new HookDescriptor(this, z, LineVertices[i] + (LineVertices[i + 1] - LineVertices[i]) * hookLambda);
                        h.Index = i;
                        h.Lambda = hookLambda;
                        list.Add(h);
                        return (true);
                    }
                }
                return (result);
            }
        }

        /// <summary>
        /// Add and AddForce both append unconditionally and neither calls MakeDirty.
        /// </summary>
        public void Add(SPoint3D p)
        {
            LineVertices.Add(p);
        }

        public void AddForce(SPoint3D p)
        {
            LineVertices.Add(p);
        }

        public override int VertexCount
        {
            get
            {
                return LineVertices.Count;
            }
        }

        public void Insert(int Index, SPoint3D p)
        {
            LineVertices.Insert(Index, p);
        }

        public void RemoveAt(int Index)
        {
            LineVertices.RemoveAt(Index);
        }

        public void Clear()
        {
            LineVertices.Clear();
        }

        /// <summary>
        /// Sums the 3D segment lengths, giving 0 for fewer than two vertices. Example:
        /// (0,0,0),(3,4,0),(3,4,12) gives 5 + 12 = 17.
        /// </summary>
        public override double Length()
        {
            double d = 0.0;
            for (int i = 0; i < VertexCount - 1; i++)
            {
                d += this[i].DistanceTo(this[i + 1]);
            }
            return d;
        }

        /// <summary>
        /// Writing through this indexer does not call MakeDirty; SetEditableVertex does.
        /// </summary>
        public SPoint3D this[int index]
        {
            get
            {
                return LineVertices[index];
            }
            set
            {
                LineVertices[index] = value;
            }
        }

        public SPoint3D GetVertex(int index)
        {
            return this[index];
        }

        /// <summary>
        /// Fans triangles out from vertex 0: for each pair of consecutive later vertices it takes
        /// the * product of their offsets from vertex 0 and sums them. The sum is then halved.
        /// Fewer than three vertices leave the zero vector.
        /// </summary>
        public SPoint3D AreaVector()
        {
            SPoint3D av = new SPoint3D();
            for (int i = 2; i < VertexCount; i++)
            {
                SPoint3D e0 = this[i - 1] - this[0];
                SPoint3D e1 = this[i] - this[0];
                av += e0 * e1;
            }
            // Area uses the length of this vector. InsertRoadStart, InsertSwitchBack and
            // InsertRoad read its Z component to decide the orientation.
            av /= 2.0;
            return av;
        }

        /// <summary>
        /// Uses the magnitude of AreaVector, so the result is never negative whichever way the
        /// vertices run.
        /// </summary>
        public override double Area()
        {
            return AreaVector().Length();
        }

        /// <summary>
        /// A closed line has an empty boundary. An open line's boundary is its two end points,
        /// gathered in a MultiPointZ.
        /// </summary>
        public override Geometry Boundary()
        {
            if (IsClosed() == 1)
            {
                return MakeSame(new Geometry());
            }
            else
            {
                return MakeSame(new MultiPointZ(StartPoint3D() as PointZ, EndPoint3D() as PointZ));
            }
        }

        /// <summary>
        /// Applies tx to each vertex in place, then calls MakeDirty once after the whole list has
        /// been updated.
        /// </summary>
        public override void TransformInPlace(AffineTransform tx)
        {
            for (int i = 0; i < LineVertices.Count; i++)
            {
                LineVertices[i] = tx.Apply(LineVertices[i]);
            }
            MakeDirty();
        }

        /// <summary>
        /// Transforms a clone, so this instance is unchanged, and returns the clone's BaseObject.
        /// </summary>
        public override Geometry Transform(AffineTransform tx)
        {
            Geometry cp = Clone();
            cp.TransformInPlace(tx);
            return cp.BaseObject();
        }

        public void Reverse()
        {
            LineVertices.Reverse();
        }

        /// <summary>
        /// Copies the vertices into the outer ring of a new PolygonZ and closes that ring with the
        /// tolerance test in CloseInPlace. The value returned is that single polygon, passed
        /// through MakeSame.
        /// </summary>
        public override Geometry ToMultiPolygon()
        {
            PolygonZ pp = new PolygonZ();
            pp.OuterRing.LineVertices.AddRange(LineVertices);
            pp.OuterRing.CloseInPlace();
            return MakeSame(pp);
        }

        /// <summary>
        /// Returns a clone rather than this instance, so callers can edit the result freely.
        /// </summary>
        public override Geometry ToLineString()
        {
            return Clone();
        }

        /// <summary>
        /// rhs is first reprojected to this SRID. Several branches hand the work back to rhs; ArcZ
        /// is first converted to a linestring and then fed back into this method.
        /// </summary>
        public override Geometry Intersection(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            // This compares exact types; subclasses of TinZ fall through to the final else
            // and give an empty geometry.
            if (rhs.GetType() == typeof(TinZ))
            {
                return rhs.Intersection(this);
            }
            else if (rhs.GetType() == typeof(LineStringZ))
            {
                LineStringZ rhsline = rhs as LineStringZ;
                // Tests every segment of this line against every segment of rhs, so the cost grows
                // with the product of the two segment counts. Each non-null result holds one point
                // for a crossing or two points for an overlap.
                List<SPoint3D[]> oss = new List<SPoint3D[]>();
                for (int i = 0; i < LineVertices.Count - 1; i++)
                {
                    for (int j = 0; j < rhsline.LineVertices.Count - 1; j++)
                    {
                        SPoint3D[] os = GeometryOps.Intersection(LineVertices[i], LineVertices[i + 1], rhsline.LineVertices[j], rhsline.LineVertices[j + 1]);
                        if (os != null)
                        {
                            oss.Add(os);
                        }
                    }
                }
                //Remove curious duplicates - need to fix Intersection routine, really
                for (int i = oss.Count - 1; i >= 0; i--)
                {
                    // Walks backwards so that RemoveAt leaves the lower indices still to be
                    // visited unchanged. A one-point result is dropped when it matches, within
                    // TOLERANCE3D, the first point of any earlier result or the second point of an
                    // earlier two-point result. This way a crossing found on two adjoining
                    // segments at their shared vertex is kept only once.
                    if (oss[i].GetLength(0) == 1)
                    {
                        for (int j = i - 1; j >= 0; j--)
                        {
                            if (oss[i][0].PracticallyEqual(oss[j][0], Parameters.TheParameters.TOLERANCE3D) ||
                                ((oss[j].GetLength(0) == 2) && (oss[i][0].PracticallyEqual(oss[j][1], Parameters.TheParameters.TOLERANCE3D))))
                            {
                                oss.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }
                // One-point results become PointZ members of a MultiPointZ, and two-point results
                // become two-vertex LineStringZ members of a MultiLineStringZ.
                MultiPointZ mp = new MultiPointZ();
                MultiLineStringZ ml = new MultiLineStringZ();
                for (int i = 0; i < oss.Count; i++)
                {
                    if (oss[i].GetLength(0) == 1)
                    {
                        mp.AddPoint(new PointZ(oss[i][0]));
                    }
                    else
                    {
                        ml.Add(new LineStringZ(oss[i]));
                    }
                }
                // With no results the answer is an empty Geometry. With only one kind, that
                // collection is returned on its own. With both kinds, a GeometryCollection holds
                // both.
                if (mp.NumGeometries() == 0)
                {
                    if (ml.NumGeometries() == 0)
                    {
                        return MakeSame(new Geometry());
                    }
                    else
                    {
                        return MakeSame(ml);
                    }
                }
                else if (ml.NumGeometries() == 0)
                {
                    return MakeSame(mp);
                }
                else
                {
                    return MakeSame(new GeometryCollection(mp, ml));
                }
            }
            else if (rhs.GetType() == typeof(MultiLineStringZ))
            {
                return rhs.Intersection(this);
            }
            else if (rhs.GetType() == typeof(MultiPointZ))
            {
                return rhs.Intersection(this);
            }
            else if (rhs.GetType() == typeof(PointZ))
            {
                return rhs.Intersection(this);
            }
            else if (rhs.GetType() == typeof(ArcZ))
            {
                return this.Intersection((rhs as ArcZ).ToLineString());
            }
            else
            {
                return MakeSame(new Geometry());
            }
        }

        /// <summary>
        /// rhs is reprojected first. Only types for which IsSubclassOf(TinZ) is true take the
        /// surface branch; IsSubclassOf is false for TinZ itself, so a plain TinZ, like every other
        /// type, gets a clone back.
        /// </summary>
        public override Geometry Difference(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            if (rhs.GetType().IsSubclassOf(typeof(TinZ)))
            {
                // The indexer covers this line's own Bounds, and the given surface is added to it.
                FacetIndexer fi = new FacetIndexer(Bounds(), 8, 8, 8);
                fi.AddSurface(rhs as TinZ, true);
                IList<SPoint3D> intersections;
                LineStringZ path, difference;
                MultiLineStringZ result;
                path = this;
                result = new MultiLineStringZ();
                difference = new LineStringZ();
                for (int i = 0; i < path.VertexCount - 1; i++)
                {
                    // The result is read as consecutive pairs, entries j and j+1 forming one
                    // piece, so its Count is taken to be even.
                    intersections = fi.IntersectionComplement(path[i], path[i + 1], true);
                    for (int j = 0; j < intersections.Count; j += 2)
                    {
                        // A piece whose start matches the current run's last vertex exactly
                        // extends that run, and a zero-length piece adds no second vertex. A piece
                        // that starts anywhere else moves the current run into result and starts
                        // an empty one.
                        if (difference.VertexCount == 0)
                        {
                            difference.Add(intersections[j]);
                            if (intersections[j] != intersections[j + 1])
                            {
                                difference.Add(intersections[j + 1]);
                            }
                        }
                        else if (intersections[j] == difference[difference.VertexCount - 1])
                        {
                            if (intersections[j] != intersections[j + 1])
                            {
                                difference.Add(intersections[j + 1]);
                            }
                        }
                        else
                        {
                            result.Add(difference);
                            difference = new LineStringZ();
                        }
                    }
                }
                // Adds the last open run, which the loop never moves into result itself.
                if (difference.VertexCount > 0)
                {
                    result.Add(difference);
                }
                return MakeSame(result);
            }
            else if (rhs.GetType() == typeof(LineStringZ))
            {
                return Clone();
            }
            else if (rhs.GetType() == typeof(MultiLineStringZ))
            {
                return Clone();
            }
            else if (rhs.GetType() == typeof(MultiPointZ))
            {
                return Clone();
            }
            else if (rhs.GetType() == typeof(PointZ))
            {
                return Clone();
            }
            return Clone();
        }

        /// <summary>
        /// rhs is reprojected first. Two plain linestrings are grouped into a MultiLineStringZ
        /// without merging. For types other than LineStringZ and MultiLineStringZ, a
        /// GeometryCollection of this and rhs is returned without MakeSame.
        /// </summary>
        public override Geometry Union(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            if (rhs.GetType() == typeof(LineStringZ))
            {
                MultiLineStringZ goNowhereFast = new MultiLineStringZ(Clone() as LineStringZ, rhs as LineStringZ);
                return MakeSame(goNowhereFast);
            }
            else if (rhs.GetType() == typeof(MultiLineStringZ))
            {
                return rhs.Union(this);
            }
            else
            {
                return new GeometryCollection() { this, rhs };
            }
        }

        /// <summary>
        /// Gives the same result as Union for every input.
        /// </summary>
        public override Geometry SymmetricDifference(Geometry rhs)
        {
            return this.Union(rhs);
        }

        /// <summary>
        /// Offsets dx, dy and dz scale the spheroid to radius d along each axis. Sample points come
        /// only from spheroids around the vertices; points between vertices on a segment are not
        /// sampled.
        /// </summary>
        public override Geometry Buffer(double d)
        {
            ComplexZ buffer = new ComplexZ();
            List<SPoint3D> buffPoints = new List<SPoint3D>();
            SPoint3D dx = new SPoint3D(d, 0, 0);
            SPoint3D dy = new SPoint3D(0, d, 0);
            SPoint3D dz = new SPoint3D(0, 0, d);
            foreach (SPoint3D lvert in LineVertices)
            {
                buffPoints.AddRange(GeometryOps.SpheroidPoints(lvert, dx, dy, dz, 8, 8));
            }
            // The combined sample cloud is triangulated into a ComplexZ, and the boundary of that
            // complex is what gets returned.
            buffer.TriangulatePoints(buffPoints, false);
            return MakeSame(buffer.Boundary());
        }

        /// <summary>
        /// Returns 1 when both lines, put into CanonicalForm, agree vertex by vertex within
        /// TOLERANCE2D. As a result, an open line equals its own reversal, and a closed ring equals
        /// the same ring started from any of its vertices.
        /// </summary>
        public override int Equals(Geometry rhs)
        {
            //Return true if this geometry is geometrically equal to rhs
            rhs = rhs.TransformCoordinates(SRID);
            if (base.Equals(rhs) == 0)
            {
                return 0;
            }
            LineStringZ other = rhs as LineStringZ;
            // The counts are compared on the raw lists before CanonicalForm filters out
            // near-duplicate vertices, so two lines that differ only by such a vertex give 0.
            if (other.VertexCount != this.VertexCount)
            {
                return 0;
            }
            other = other.CanonicalForm();
            LineStringZ us = this.CanonicalForm();
            for (int v = 0; v < other.VertexCount; v++)
            {
                if (us[v].DistanceTo(other[v]) > Parameters.TheParameters.TOLERANCE2D)
                {
                    return 0;
                }
            }
            return 1;
        }

        /// <summary>
        /// Derived from Intersects, so it throws for the same geometry types that Intersects
        /// rejects.
        /// </summary>
        public override int Disjoint(Geometry rhs)
        {
            return 1 - Intersects(rhs);
        }

        public override int Touches(Geometry rhs)
        {
            return base.Touches(rhs);
        }

        /// <summary>
        /// Hands the test to rhs.Contains with this line as the argument.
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

        /// <summary>
        /// rhs is reprojected first. For line and point inputs a bounds test runs before any
        /// segment work, and types not listed here throw.
        /// </summary>
        public override int Intersects(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            if (rhs.GetType() == typeof(TinZ) || rhs.GetType().IsSubclassOf(typeof(TinZ)))
            {
                return rhs.Intersects(this);
            }
            else if(rhs.GetType() == typeof(BlockZ))
            {
                // A BlockZ is converted with ToSurface and the test is handed to that surface.
                return rhs.ToSurface().Intersects(this);
            }
            else if (rhs.GetType() == typeof(LineStringZ))
            {
                if (!(Bounds().Intersects(rhs.Bounds())))
                    return 0;
                LineStringZ rl = rhs as LineStringZ;
                for (int i = 0; i < LineVertices.Count - 1; i++)
                {
                    for (int j = 0; j < rl.LineVertices.Count - 1; j++)
                    {
                        // Returns as soon as one segment pair gives any result, so overlaps and
                        // single crossing points count alike.
                        if (GeometryOps.Intersection(LineVertices[i], LineVertices[i + 1], rl.LineVertices[j], rl.LineVertices[j + 1]) != null)
                        {
                            return (1);
                        }
                    }
                }
                return (0);
            }
            else if (rhs.GetType() == typeof(MultiLineStringZ))
            {
                return rhs.Intersects(this);
            }
            else if (rhs.GetType() == typeof(MultiPointZ))
            {
                // This line is wrapped in a one-member MultiLineStringZ so that the multi-line
                // point test can be reused.
                if (!(Bounds().Intersects(rhs.Bounds())))
                    return 0;
                if (GeometryOps.PointsOnMultiLinestring3D((rhs as MultiPointZ).Vertices, new MultiLineStringZ(this)))
                {
                    return (1);
                }
                else
                {
                    return (0);
                }
            }
            else if (rhs.GetType() == typeof(PointZ))
            {
                if (!(Bounds().Intersects(rhs.Bounds())))
                    return 0;
                if (GeometryOps.PointOnPolyline((rhs as PointZ)._Point3D, LineVertices))
                {
                    return (1);
                }
                else
                {
                    return (0);
                }
            }
            else
            {
                throw (new SpatialVUException("Invalid geometry types in intersection: " + GetType().ToString() + ", " + rhs.GetType().ToString()));
            }
        }

        public override int Contains(Geometry rhs)
        {
            return base.Contains(rhs);
        }

        public override int Relate(Geometry rhs, string patternMatrix)
        {
            return base.Relate(rhs, patternMatrix);
        }

        /// <summary>
        /// rhs is reprojected first. TinZ and its subclasses delegate to the surface. Every other
        /// listed type returns a fixed matrix string chosen by type alone, with no coordinate test;
        /// unlisted types throw.
        /// </summary>
        public override string Relation(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            if (rhs.GetType() == typeof(TinZ) || rhs.GetType().IsSubclassOf(typeof(TinZ)))
            {
                return (rhs as TinZ).Relation(this);
            }
            else if (rhs.GetType() == typeof(LineStringZ))
            {
                return "FF1FF0103";
            }
            else if (rhs.GetType() == typeof(MultiLineStringZ))
            {
                return "FF1FF0103";
            }
            else if (rhs.GetType() == typeof(MultiPointZ))
            {
                return "FF0FF0003";
            }
            else if (rhs.GetType() == typeof(PointZ))
            {
                return "FF0FF0003";
            }
            else if (rhs.GetType() == typeof(PolygonZ))
            {
                return "FF1FF0103";
            }
            else if (rhs.GetType() == typeof(MultiPolygonZ))
            {
                return "FF1FF0103";
            }
            else
            {
                throw (new SpatialVUException("Incompatible types in relation between " + GetType().Name + " and " + rhs.GetType().Name));
            }
        }

        public override double Distance(Geometry rhs)
        {
            // BaseObject is taken before reprojection, so the type branches below see the base
            // geometry.
            rhs = rhs.BaseObject().TransformCoordinates(SRID);
            if (rhs.GetType() == typeof(TinZ) || rhs.GetType().IsSubclassOf(typeof(TinZ)))
            {
                return(rhs as TinZ).Distance(this);
            }
            else if (rhs.GetType() == typeof(LineStringZ))
            {
                // The squared distance between the two lines is computed first and its square root
                // taken; the point branch below does the same.
                return System.Math.Sqrt(GeometryOps.SquareDistanceBetween(this, rhs as LineStringZ));
            }
            else if (rhs.GetType() == typeof(MultiLineStringZ))
            {
                return rhs.Distance(this);
            }
            else if (rhs.GetType() == typeof(PointZ))
            {
                return System.Math.Sqrt(GeometryOps.SquareDistanceBetween((rhs as PointZ)._Point3D, this));
            }
            else if(typeof(GeometryCollection).IsInstanceOfType(rhs))
            {
                // IsInstanceOfType also matches subclasses of GeometryCollection, unlike the
                // exact-type tests above it.
                return rhs.Distance(this);
            }
            else
            {
                // Types not handled above throw NotSupportedException instead of returning a
                // value.
                throw new System.NotSupportedException("Distance between " + GetType().ToString() + " and " + rhs.GetType().ToString() + " not supported");
            }
        }

        /// <summary>
        /// Exposes the live vertex list rather than a copy.
        /// </summary>
        public IEnumerable<SPoint3D> Vertices
        {
            get
            {
                return LineVertices;
            }
        }

        /// <summary>
        /// Changes made through this list reach this geometry without MakeDirty. After
        /// FilterDistanceInPlace, SegmentInPlace or CanonicalForm-style replacement, a reference
        /// taken earlier is detached from this geometry.
        /// </summary>
        public Point3DList VertexList
        {
            get
            {
                return LineVertices;
            }
        }

        /// <summary>
        /// When the SRID already matches, this same instance is returned, so a caller that edits
        /// the result edits the original. Otherwise a new line is built with only _SRID set and
        /// without MakeSame.
        /// </summary>
        public override Geometry TransformCoordinates(int newSrid)
        {
            if (_SRID == newSrid)
            {
                return this;
            }
            else
            {
                CoordinateTransformation tx = new CoordinateTransformation(_SRID, newSrid);
                LineStringZ ls = new LineStringZ();
                ls._SRID = newSrid;
                foreach (SPoint3D p in LineVertices)
                {
                    ls.LineVertices.Add(tx.Transform3D(p));
                }
                return ls;
            }
        }

        /// <summary>
        /// The transformation is built from the old SRID before _SRID is overwritten, and MakeDirty
        /// runs once after all vertices have been converted.
        /// </summary>
        public override void TransformCoordinatesInPlace(int newSrid)
        {
            if (_SRID == newSrid)
            {
                return;
            }
            else
            {
                CoordinateTransformation tx = new CoordinateTransformation(_SRID, newSrid);
                _SRID = newSrid;
                for (int i = 0; i < LineVertices.Count; i++)
                {
                    LineVertices[i] = tx.Transform3D(LineVertices[i]);
                }
                MakeDirty();
            }
        }

        /// <summary>
        /// Converts into a new line, leaving this one unchanged; the in-place variant below
        /// converts the stored vertices instead.
        /// </summary>
        public override Geometry TransformCoordinateSystem(CoordinateTransformation tx)
        {
            LineStringZ ls = new LineStringZ();
            foreach(SPoint3D p in LineVertices)
            {
                ls.LineVertices.Add(tx.Transform3D(p));
            }
            return MakeSame(ls);
        }

        public override void TransformCoordinateSystemInPlace(CoordinateTransformation tx)
        {
            for(int i = 0; i < LineVertices.Count; i++)
            {
                LineVertices[i] = tx.Transform3D(LineVertices[i]);
            }
            MakeDirty();
        }

        /// <summary>
        /// Passes this line to GeometryOps as an IVertexEnumerable, with normal and centroid filled
        /// through ref.
        /// </summary>
        public double FitPlane(ref SPoint3D normal, ref SPoint3D centroid)
        {
            return GeometryOps.FitPlane(this as IVertexEnumerable, ref normal, ref centroid);
        }

        /// <summary>
        /// Produces a normalised clone used by Equals. Vertices closer than TOLERANCE2D are merged
        /// by FilterDistance. A closed line is then rotated so that its lexically smallest vertex
        /// comes first. An open line is oriented so that its start compares lower than its end.
        /// </summary>
        public LineStringZ CanonicalForm()
        {
            LineStringZ newLS = Clone() as LineStringZ;
            if (newLS.VertexCount < 2)
            {
                return newLS;
            }
            // Filtering happens before the closed test, so the endpoints of a closed line must
            // still compare exactly equal after filtering for the ring branch to apply.
            newLS.LineVertices = GeometryOps.FilterDistance(newLS.LineVertices, Parameters.TheParameters.TOLERANCE2D);
            if (newLS.IsClosed() == 1)
            {
                int i;
                int minIndex = -1;
                Point3DList list;
                SPoint3D bestMinPoint = new SPoint3D(double.MaxValue, double.MaxValue, double.MaxValue);
                // The sentinel of double.MaxValue in every coordinate loses to any real vertex.
                // Strict less-than keeps the first occurrence, so the closing duplicate never
                // replaces vertex 0.
                for (i = 0; i < newLS.VertexCount; i++)
                {
                    SPoint3D p = newLS[i];
                    if (SPoint3D.LexicalCompare(p, bestMinPoint) == -1)
                    {
                        bestMinPoint = p;
                        minIndex = i;
                    }
                }
                if (minIndex != 0)
                {
                    // Vertices from minIndex to the end, which includes the closing copy of vertex
                    // 0, come first, then vertices 1 to minIndex-1, then the new first vertex
                    // again. Example: A,B,C,D,A with C smallest (minIndex 2) becomes C,D,A,B,C.
                    list = new Point3DList();
                    for (int j = minIndex; j < newLS.VertexCount; j++)
                    {
                        list.Add(newLS[j]);
                    }
                    for (int j = 1; j < minIndex; j++)
                    {
                        list.Add(newLS[j]);
                    }
                    list.Add(list[0]);
                    newLS.LineVertices = list;
                }
            }
            else
            {
                // Example: an open line from (5,0,0) to (1,0,0) is reversed so that it starts at
                // (1,0,0). Ends that compare as equal are reversed as well.
                SPoint3D s = newLS[0];
                SPoint3D e = newLS[newLS.VertexCount - 1];
                if (SPoint3D.LexicalCompare(s, e) != -1)
                {
                    newLS.Reverse();
                }
            }
            return newLS;
        }

        //IVertexEditable
        public int EditableVertexCount
        {
            get
            {
                return LineVertices.Count;
            }
        }

        public SPoint3D GetEditableVertex(int index)
        {
            return LineVertices[index];
        }

        /// <summary>
        /// The editing methods here all call MakeDirty after the change and always return true. The
        /// index is not range-checked in these methods.
        /// </summary>
        public bool SetEditableVertex(SPoint3D val, int index)
        {
            LineVertices[index] = val;
            MakeDirty();
            return true;
        }

        public bool DeleteEditableVertex(int index)
        {
            LineVertices.RemoveAt(index);
            MakeDirty();
            return true;
        }

        public bool InsertEditableVertexBefore(SPoint3D val, int index)
        {
            LineVertices.Insert(index, val);
            MakeDirty();
            return true;
        }

        /// <summary>
        /// Inserting after the last index (Count - 1) appends to the end.
        /// </summary>
        public bool InsertEditableVertexAfter(SPoint3D val, int index)
        {
            LineVertices.Insert(index + 1, val);
            MakeDirty();
            return true;
        }

        /// <summary>
        /// Returns the unit direction of the segment reached at the given distance. Fewer than two
        /// vertices give a zero vector.
        /// </summary>
        public SPoint3D DirectionAtDistanceAlong(double distance)
        {
            if (LineVertices.Count <= 1)
            {
                return new SPoint3D();
            }
            int i;
            double localLength = distance;
            // On a closed line the distance is wrapped by repeatedly subtracting the length; a
            // negative distance is not wrapped.
            if (IsClosed() == 1)
            {
                double lineLength = Length();
                while (localLength > lineLength)
                {
                    localLength -= lineLength;
                }
            }
            for (i = 1; i < LineVertices.Count; i++)
            {
                // Reached when the distance falls on vertex i-1 within TOLERANCE3D. If the segment
                // that starts there has zero length, the direction is taken from neighbouring
                // distinct vertices rather than from that segment.
                if (localLength <= Parameters.TheParameters.TOLERANCE3D)
                {
                    int vertexIndex = i;
                    SPoint3D start = LineVertices[i - 1];
                    // Prefers the incoming direction from the nearest earlier distinct vertex.
                    // Only when every earlier vertex coincides with the start does it search
                    // forward for the outgoing direction, and it returns a zero vector when every
                    // vertex coincides.
                    if (start.PracticallyEqual(LineVertices[vertexIndex], Parameters.TheParameters.TOLERANCE3D))
                    {
                        vertexIndex = i - 1;
                        while (vertexIndex > 0 && start.PracticallyEqual(LineVertices[vertexIndex - 1], Parameters.TheParameters.TOLERANCE3D))
                        {
                            vertexIndex--;
                        }
                        if (vertexIndex == 0)
                        {
                            vertexIndex = i;
                            while (vertexIndex < LineVertices.Count && start.PracticallyEqual(LineVertices[vertexIndex], Parameters.TheParameters.TOLERANCE3D))
                            {
                                vertexIndex++;
                            }
                            if (vertexIndex < LineVertices.Count)
                            {
                                return (LineVertices[vertexIndex] - start).Normalize();
                            }
                            else
                            {
                                return new SPoint3D();
                            }
                        }
                        else
                        {
                            return (start - LineVertices[vertexIndex - 1]).Normalize();
                        }
                    }
                }
                SPoint3D st = LineVertices[i - 1];
                double localDist = st.DistanceTo(LineVertices[i]);
                // Example on (0,0,0),(10,0,0),(10,10,0): distance 4 gives (1,0,0); distance 15
                // passes the first segment with 5 left over and gives (0,1,0). Past the end, the
                // direction of the last segment is returned.
                if (localDist > localLength || i == LineVertices.Count - 1)
                {
                    return (LineVertices[i] - LineVertices[i - 1]) / localDist;
                }
                localLength -= localDist;
            }
            return new SPoint3D();
        }

        /// <summary>
        /// Walks the segments, subtracting each length until the remaining distance falls inside
        /// one segment, then interpolates linearly. An empty line returns a bare new PointZ without
        /// MakeSame. A single vertex returns that vertex.
        /// </summary>
        public override Geometry PointAtDistanceAlong(double distance)
        {
            if (LineVertices.Count == 0)
            {
                return new PointZ();
            }
            int i;
            double localLength = distance;
            // On a closed line, distances greater than the length wrap around; on an open line
            // they do not.
            if (IsClosed() == 1)
            {
                double lineLength = Length();
                while (localLength > lineLength)
                {
                    localLength -= lineLength;
                }
            }
            SPoint3D sp = LineVertices[0];
            for (i = 1; i < LineVertices.Count; i++)
            {
                // A remaining distance at or below TOLERANCE3D snaps to vertex i-1. This is also
                // how a negative distance ends up on the first vertex.
                if (localLength <= Parameters.TheParameters.TOLERANCE3D)
                {
                    sp = LineVertices[i - 1];
                    break;
                }
                double localDist = LineVertices[i - 1].DistanceTo(LineVertices[i]);
                // Example on (0,0,0),(10,0,0),(10,10,0): distance 15 leaves 5 on the second
                // segment, which gives (10,5,0).
                if (localDist > localLength)
                {
                    sp = LineVertices[i - 1] + (LineVertices[i] - LineVertices[i - 1]) * localLength / localDist;
                    break;
                }
                // On the last segment the ratio may exceed 1, so the point is extrapolated beyond
                // the end. Example: distance 25 on the line above gives (10,15,0).
                if (i == LineVertices.Count - 1)
                {
                    sp = LineVertices[i - 1] + (LineVertices[i] - LineVertices[i - 1]) * localLength / localDist;
                    break;
                }
                localLength -= localDist;
            }
            PointZ result = new PointZ(sp);
            return MakeSame(result);
        }

        /// <summary>
        /// Returns a fractional vertex index: the whole part is the segment's start vertex and the
        /// fraction is the share of that segment covered. Example on (0,0,0),(10,0,0),(10,10,0):
        /// distance 15 gives 1.5, and distance 25 on that open line gives 2.5, beyond the last
        /// index. An empty or single-vertex line gives 0.
        /// </summary>
        public override double IndexAtDistanceAlong(double distance)
        {
            if (LineVertices.Count == 0)
            {
                return 0;
            }
            int i;
            double localLength = distance;
            if (IsClosed() == 1)
            {
                double lineLength = Length();
                while (localLength > lineLength)
                {
                    localLength -= lineLength;
                }
            }
            for (i = 1; i < LineVertices.Count; i++)
            {
                if (localLength <= Parameters.TheParameters.TOLERANCE3D)
                {
                    return i - 1;
                }
                double localDist = LineVertices[i - 1].DistanceTo(LineVertices[i]);
                if (localDist > localLength)
                {
                    return i - 1 + (localLength / localDist);
                }
                if (i == LineVertices.Count - 1)
                {
                    return i - 1 + (localLength / localDist);
                }
                localLength -= localDist;
            }
            return 0;
        }

        /// <summary>
        /// Inverts IndexAtDistanceAlong for indices within range. Fewer than two vertices give 0.
        /// </summary>
        public override double LengthAtIndex(double index)
        {
            //Return the length of this linestring up to the point at the specified index
            if (VertexCount < 2)
                return 0;
            // Negative indices are counted from the end: -1 becomes the last vertex.
            while (index < 0)
                index += VertexCount;
            // Indices past the end are clamped to the last vertex, so no extrapolation happens
            // here, unlike IndexAtDistanceAlong.
            if(index > VertexCount - 1)
                index = VertexCount - 1;
            double result = 0;
            SPoint3D previous = LineVertices[0];
            int i;
            // Adds the segment lengths up to vertex floor(index); the first pass adds the zero
            // distance from vertex 0 to itself.
            for(i = 0; i <= index; i++)
            {
                SPoint3D thisPoint = LineVertices[i];
                result += thisPoint.DistanceTo(previous);
                previous = thisPoint;
            }
            i--;
            // Example on (0,0,0),(10,0,0),(10,10,0) with index 1.5: the loop stops at i = 2, i is
            // stepped back to 1, 10 has been summed, and half of the next segment adds 5, giving
            // 15.
            double frac = index - i;
            if(frac > 0 && i < VertexCount - 1)
            {
                result += frac * LineVertices[i].DistanceTo(LineVertices[i + 1]);
            }
            return result;
        }

        /// <summary>
        /// Converts a distance to a fractional index and inserts there. A distance beyond an open
        /// line's end yields an index past the last vertex, which results in no insertion.
        /// </summary>
        public int InsertVertexAtDistance(double dist)
        {
            double i = IndexAtDistanceAlong(dist);
            return InsertVertexAtIndex(i);
        }

        /// <summary>
        /// Returns the index of a vertex at the requested position and inserts one only when
        /// needed. The vertex list is edited directly, without MakeDirty.
        /// </summary>
        public int InsertVertexAtIndex(double ind)
        {
            int fromStart = (int)Math.Floor(ind);
            // A fraction below TOLERANCE3D reuses the existing vertex. Note that a fraction of an
            // index is compared here against a distance tolerance.
            if (ind - fromStart < Parameters.TheParameters.TOLERANCE3D)
                return fromStart;
            // An index that falls on or past the last vertex inserts nothing and returns that
            // index.
            if (fromStart == VertexCount - 1)
                return fromStart;
            //Insert a vertex into the lineString at the (possibly fractional) index:
            LineVertices.Insert(fromStart + 1, LineVertices[fromStart] + (LineVertices[fromStart + 1] - LineVertices[fromStart]) * (ind - fromStart));
            return fromStart + 1;
        }

        /// <summary>
        /// Follows the same walk as PointAtDistanceAlong, without wrapping on closed lines, and
        /// then offsets the point by crossDirection * (unit direction of the segment reached). An
        /// empty line returns a 2D Point. A single vertex leaves the direction as the zero vector.
        /// </summary>
        public override Geometry PointAtDistanceAlongside(double distance, SPoint3D crossDirection)
        {
            if (LineVertices.Count == 0)
            {
                return new Point();
            }
            int i;
            double localLength = distance;
            SPoint3D normal;
            SPoint3D sp = LineVertices[0];
            normal = new SPoint3D();
            for (i = 1; i < LineVertices.Count; i++)
            {
                if (localLength <= Parameters.TheParameters.TOLERANCE3D)
                {
                    sp = LineVertices[i - 1];
                    normal = LineVertices[i] - LineVertices[i - 1];
                    break;
                }
                double localDist = LineVertices[i - 1].DistanceTo(LineVertices[i]);
                if (localDist > localLength)
                {
                    sp = LineVertices[i - 1] + (LineVertices[i] - LineVertices[i - 1]) * localLength / localDist;
                    normal = LineVertices[i] - LineVertices[i - 1];
                    break;
                }
                if (i == LineVertices.Count - 1)
                {
                    sp = LineVertices[i - 1] + (LineVertices[i] - LineVertices[i - 1]) * localLength / localDist;
                    normal = LineVertices[i] - LineVertices[i - 1];
                    break;
                }
                localLength -= localDist;
            }
            normal = normal.Normalize();
            // The size of the sideways offset comes from this * product, so it depends on the
            // length of crossDirection.
            normal = crossDirection * normal;
            PointZ result = new PointZ(sp + normal);
            return MakeSame(result);
        }

        /// <summary>
        /// Extracts the stretch from distanceStart to distanceEnd, interpolating the cut points. An
        /// end beyond the line is extended straight past the last vertex.
        /// </summary>
        public override Geometry SegmentAtLocation(double distanceStart, double distanceEnd)
        {
            if (LineVertices.Count == 0)
            {
                return new LineStringZ();
            }
            LineStringZ result = new LineStringZ();
            int i;
            double currentDist = 0;
            for (i = 1; i < LineVertices.Count; i++)
            {
                // The first phase finds the start: an existing vertex if the distance travelled
                // has already reached distanceStart, otherwise an interpolated point. currentDist
                // is not advanced past the segment where the start lies, so the second phase
                // measures that segment again.
                if (currentDist >= distanceStart)
                {
                    result.Add(LineVertices[i - 1]);
                    break;
                }
                double dist = LineVertices[i - 1].DistanceTo(LineVertices[i]);
                if (dist + currentDist >= distanceStart)
                {
                    result.Add(LineVertices[i - 1] + (LineVertices[i] - LineVertices[i - 1]) * (distanceStart - currentDist) / dist);
                    break;
                }
                currentDist += dist;
            }
            for (; i < LineVertices.Count; i++)
            {
                double dist = LineVertices[i - 1].DistanceTo(LineVertices[i]);
                // Example on (0,0,0),(10,0,0),(10,10,0) from 4 to 15: the start is (4,0,0); the
                // second segment reaches 20 ≥ 15, so the end is (10,5,0), giving
                // (4,0,0),(10,0,0),(10,5,0).
                if (dist + currentDist >= distanceEnd)
                {
                    result.Add(LineVertices[i - 1] + (LineVertices[i] - LineVertices[i - 1]) * (distanceEnd - currentDist) / dist);
                    currentDist = distanceEnd;
                    break;
                }
                result.Add(LineVertices[i]);
                currentDist += dist;
            }
            // When distanceEnd is beyond the line, the extension follows the direction from the
            // last vertex that differs from the end point. If every vertex coincides, the
            // direction is (0,0,-1). Example: ending at 25 on the line above appends (10,15,0).
            if (currentDist < distanceEnd && LineVertices.Count >= 2)
            {
                i = LineVertices.Count - 1;
                SPoint3D endPoint = LineVertices[i];
                i--;
                SPoint3D direction = new SPoint3D(0, 0, -1);
                for (; i >= 0; i--)
                {
                    SPoint3D sp = LineVertices[i];
                    if (!sp.PracticallyEqual(endPoint, Parameters.TheParameters.TOLERANCE3D))
                    {
                        direction = endPoint - sp;
                        break;
                    }
                }
                direction.NormalizeInPlace();
                // When distanceStart was also beyond the end, the first phase added nothing, so
                // the start point is extended along the same direction before the end point.
                if (result.VertexCount == 0)
                {
                    result.Add(endPoint + direction * (distanceStart - currentDist));
                }
                result.Add(endPoint + direction * (distanceEnd - currentDist));
            }
            return MakeSame(result);
        }

        /// <summary>
        /// Intersects this line with the plane through point with the given normal, and returns the
        /// crossing that lies farthest along dir. With no crossing it returns SPoint3D.Null. On a
        /// tie the earliest crossing is kept.
        /// </summary>
        public SPoint3D ExtremePlaneIntersection(SPoint3D normal, SPoint3D point, SPoint3D dir)
        {
            List<SPoint3D> intersections = GeometryOps.IntersectLinestringAndPlane(LineVertices, normal, point);
            if (intersections.Count == 0)
            {
                return SPoint3D.Null;
            }
            SPoint3D result = intersections[0];
            double value = result.Dot(dir);
            for (int i = 1; i < intersections.Count; i++)
            {
                SPoint3D current = intersections[i];
                double v = current.Dot(dir);
                if (v > value)
                {
                    value = v;
                    result = current;
                }
            }
            return result;
        }

        /// <summary>
        /// p1 receives the crossing with the largest dot product along dir and p2 the one with the
        /// smallest. Both stay SPoint3D.Null when there is no crossing, and a single crossing fills
        /// both.
        /// </summary>
        public void ExtremePlaneIntersections(SPoint3D normal, SPoint3D point, SPoint3D dir, out SPoint3D p1, out SPoint3D p2)
        {
            p1 = SPoint3D.Null;
            p2 = SPoint3D.Null;
            List<SPoint3D> intersections = GeometryOps.IntersectLinestringAndPlane(LineVertices, normal, point);
            if (intersections.Count < 1)
            {
                return;
            }
            p1 = intersections[0];
            p2 = intersections[0];
            double v = p1.Dot(dir);
            double hv1 = p1.Dot(dir);
            int i;
            for (i = 1; i < intersections.Count; i++)
            {
                SPoint3D current = intersections[i];
                double v1 = current.Dot(dir);
                if (v1 > v)
                {
                    v = v1;
                    p1 = current;
                }
                if (v1 < hv1)
                {
                    hv1 = v1;
                    p2 = current;
                }
            }
        }

        /// <summary>
        /// Yields the vertices lazily, so enumeration reads the list as it stands at that moment.
        /// </summary>
        private IEnumerable<SPoint3D> EnumerateVertices()
        {
            foreach (SPoint3D v in LineVertices)
            {
                yield return v;
            }
        }

        /// <summary>
        /// Yields exactly one sequence, the whole vertex list, for snapping.
        /// </summary>
        public IEnumerable<IEnumerable<SPoint3D>> SnapableVertices
        {
            get
            {
                yield return EnumerateVertices();
            }
        }

        /// <summary>
        /// Builds a new line from GeometryOps.Thin, leaving this one unchanged.
        /// </summary>
        public override Geometry Thin(double tolerance)
        {
            LineStringZ result = new LineStringZ();
            result.LineVertices.AddRange(GeometryOps.Thin(LineVertices, tolerance));
            return MakeSame(result);
        }

        /// <summary>
        /// MakeSame is applied to the empty result before the spline points are added to it.
        /// </summary>
        public override Geometry Smooth(double tension = 0, int extraPoints = 10)
        {
            LineStringZ result = MakeSame(new LineStringZ()) as LineStringZ;
            result.LineVertices.AddRange(Spline3D.Points(LineVertices, extraPoints, tension));
            return result;
        }

        public override void SmoothInPlace(double tension = 0, int extraPoints = 10)
        {
            // The spline output is collected into a separate list before Clear, so the spline is
            // computed from the unchanged vertices. There is no MakeDirty call here.
            List<SPoint3D> result = new List<SPoint3D>(Spline3D.Points(LineVertices, extraPoints, tension));
            LineVertices.Clear();
            LineVertices.AddRange(result);
        }

        /// <summary>
        /// Keeps every original vertex and inserts intermediate points at steps of segLength along
        /// each segment.
        /// </summary>
        private Point3DList Densify(double segLength)
        {
            Point3DList list = new Point3DList();
            if (VertexCount == 0)
            {
                return list;
            }
            SPoint3D prev = this[0];
            list.Add(prev);
            if (VertexCount == 1)
            {
                return list;
            }
            for (int i = 1; i < VertexCount; i++)
            {
                SPoint3D vertPoint = this[i];
                double prevLeng = vertPoint.DistanceTo(prev);
                SPoint3D incPoint = ((vertPoint - prev).Normalize()) * segLength;  //incremental vector = direction * size
                // Example: a segment of length 10 with segLength 3 gains points at 3, 6 and 9
                // before the vertex at 10. A length of exactly 9 gains only 3 and 6, because the
                // test is strict, so no point duplicates the end vertex.
                while (prevLeng > segLength)
                {
                    prev += incPoint;
                    list.Add(prev);
                    prevLeng -= segLength;
                }
                list.Add(vertPoint);
                prev = vertPoint;
            }
            return list;
        }

        public override void SegmentInPlace(double minSegLength)
        {
            LineVertices = Densify(minSegLength);
        }

        /// <summary>
        /// Returns a new densified line without MakeSame, while SegmentInPlace above replaces this
        /// line's list with the same result.
        /// </summary>
        public override Geometry Segment(double minSegLength)
        {
            return new LineStringZ() { LineVertices = Densify(minSegLength) };
        }

        /// <summary>
        /// Projects pt1 and pt2 onto the line and returns the path between the two projections
        /// along the line, using the indices reported by SquareDistanceBetween. The result has no
        /// MakeSame.
        /// </summary>
        public LineStringZ PointsClosestAlong(SPoint3D pt1, SPoint3D pt2)
        {
            LineStringZ result = new LineStringZ();
            SPoint3D proj1, proj2;
            int index1, index2, i, j, n;
            GeometryOps.SquareDistanceBetween(pt1, this, out proj1, out index1);
            GeometryOps.SquareDistanceBetween(pt2, this, out proj2, out index2);
            result.Add(proj1);
            // On an open line the vertices between the two indices are walked in whichever
            // direction leads from pt1 towards pt2. Equal indices give just the two projections.
            if (IsClosed() == 0)
            {
                if (index1 < index2)
                {
                    for (j = index1 + 1; j <= index2; j++)
                    {
                        result.Add(VertexList[j]);
                    }
                }
                else if (index2 < index1)
                {
                    for (i = index1; i > index2; i--)
                    {
                        result.Add(VertexList[i]);
                    }
                }
            }
            else
            {
                // On a closed line the walk always moves forward with wrap-around, from the vertex
                // after index1 up to and including index2.
                n = VertexCount;
                index2 = (index2 + 1) % n;
                index1 = (index1 + 1) % n;
                i = index1;
                while (i != index2)
                {
                    result.Add(VertexList[i]);
                    i = (i + 1) % n;
                }
            }
            result.Add(proj2);
            return result;
        }

        /// <summary>
        /// The PointZ returned holds the vector from vertex 0 to vertex 1, not a location;
        /// EndSegment does the same for the last two vertices. Fewer than two vertices give an
        /// empty Geometry.
        /// </summary>
        public override Geometry StartSegment()
        {
            if (LineVertices.Count > 1)
            {
                return MakeSame(new PointZ(LineVertices[1] - LineVertices[0]));
            }
            return MakeSame(new Geometry());
        }

        public override Geometry EndSegment()
        {
            if (LineVertices.Count > 1)
            {
                return MakeSame(new PointZ(LineVertices[LineVertices.Count - 1] - LineVertices[LineVertices.Count - 2]));
            }
            return MakeSame(new Geometry());
        }

        /// <summary>
        /// Keeps only what Project returns for each vertex, inside a 2D LineString.
        /// </summary>
        public override Geometry Project2D()
        {
            LineString answer = new LineString();
            foreach (SPoint3D p in LineVertices)
            {
                answer.Add(p.Project());
            }
            return MakeSame(answer);
        }

        /// <summary>
        /// Offsets every vertex by dir * downWards and by dir * upWards and joins the two copies
        /// with a strip of triangles in a TinZ. A single vertex instead yields the two-vertex
        /// segment between its offsets, and an empty line yields Geometry.Null.
        /// </summary>
        public override Geometry Extrude(SPoint3D dir, double downWards, double upWards, bool closeTop, bool closeBottom)
        {
            SPoint3D topvec = dir * upWards;
            SPoint3D botvec = dir * downWards;
            if (VertexCount == 1)
            {
                return MakeSame(new LineStringZ(LineVertices[0] + botvec, LineVertices[0] + topvec));
            }
            if (VertexCount == 0)
            {
                return Geometry.Null;
            }
            // The surface's vertex bounds are seeded from this line's own Bounds before any offset
            // vertex is added.
            TinZ tin = new TinZ();
            tin.Vertices.Bounds = Bounds();
            List<TinZ.Vertex> topVertices, botVertices;
            topVertices = new List<TinZ.Vertex>();
            botVertices = new List<TinZ.Vertex>();
            //Add vertices
            foreach (SPoint3D p in LineVertices)
            {
                topVertices.Add(tin.AddVertex(p + topvec));
                botVertices.Add(tin.AddVertex(p + botvec));
            }
            //Add facets
            int m = topVertices.Count;
            for (int k = 1; k < m; k++)
            {
                // Each quad between vertices k-1 and k is split into the triangles (top k-1,
                // bottom k-1, bottom k) and (bottom k, top k, top k-1).
                tin.TryAddFacet(topVertices[k - 1], botVertices[k - 1], botVertices[k]);
                tin.TryAddFacet(botVertices[k], topVertices[k], topVertices[k - 1]);
            }
            return MakeSame(tin);
        }

        /// <summary>
        /// Compares the shapes of two lines. Each is sampled at numSplits equal fractions of its
        /// own length; each sample is taken as a vector from the line's first vertex, and the
        /// average cosine of the angle between paired vectors is returned, within [-1, 1]. Example
        /// with numSplits 10: the samples sit at 10%, 20% and so on up to 100% of each length.
        /// </summary>
        public double Correlation(LineStringZ rhs, int numSplits = 10)
        {
            double deltaX = Length() / numSplits;
            double deltaY = rhs.Length() / numSplits;
            // A zero-length line on either side returns 0 before any sampling; this also covers
            // numSplits being large enough to make a step round to zero.
            if (deltaX == 0 || deltaY == 0)
            {
                return 0;
            }
            double cor = 0;
            double l1, l2;
            SPoint3D p1base = LineVertices[0];
            SPoint3D p2base = rhs.LineVertices[0];
            for (int i = 1; i <= numSplits; i++)
            {
                SPoint3D p1 = ((PointAtDistanceAlong(deltaX * i) as PointZ).UnderlyingPoint - p1base);
                SPoint3D p2 = ((rhs.PointAtDistanceAlong(deltaY * i) as PointZ).UnderlyingPoint - p2base);
                l1 = p1.Length();
                l2 = p2.Length();
                // A sample that coincides with its start vertex adds nothing but still counts in
                // the divisor, which pulls the average towards 0.
                if (l1 > 0 && l2 > 0)
                {
                    cor = cor + (p1.Dot(p2) / l1 / l2);
                }
            }
            return cor / numSplits;
        }

        /// <summary>
        /// Wraps both point sequences in temporary lines and compares them with 10 samples.
        /// </summary>
        public static double Correlation(IEnumerable<SPoint3D> lp, IEnumerable<SPoint3D> rp)
        {
            LineStringZ left = new LineStringZ();
            left.LineVertices.AddRange(lp);
            LineStringZ right = new LineStringZ();
            right.LineVertices.AddRange(rp);
            return left.Correlation(right, 10);
        }

        /// <summary>
        /// Builds a new line from GeometryOps.ProjectOut with the given side and up amounts,
        /// leaving this one unchanged.
        /// </summary>
        public override Geometry ProjectOut(double side, double up)
        {
            LineStringZ result = new LineStringZ();
            result.LineVertices.AddRange(GeometryOps.ProjectOut(LineVertices, side, up));
            return MakeSame(result);
        }

        /// <summary>
        /// Keeps each vertex's X and Y and replaces Z with a constant grade measured over the 2D
        /// distance, passing through a chosen pivot. The pivot is at vertexIndex, with negative
        /// values counted from the end, and it keeps its current elevation unless setElevation
        /// supplies one.
        /// </summary>
        public LineStringZ GradeAbout(double vertexIndex, double grade, bool setElevation = false, double elevation = 0.0)
        {
            LineStringZ result = new LineStringZ();
            while (VertexCount > 0 && vertexIndex < 0)
            {
                vertexIndex += VertexCount;
            }
            double ccLength;
            // The pivot elevation is read at the 3D length up to vertexIndex, while the grade
            // below is measured in 2D, so the two lengths differ on a line that is not level.
            double baseElev = PointAtDistanceAlong(LengthAtIndex(vertexIndex)).Z;
            if (setElevation)
            {
                baseElev = elevation;
            }
            // Example: plan positions (0,0),(100,0),(200,0), pivot index 1 at elevation 50 and
            // grade 0.1 give a start elevation of 50 - 0.1*100 = 40, so the new Z values are 40,
            // 50 and 60.
            double baseLev = baseElev - grade * Project2D().LengthAtIndex(vertexIndex);
            ccLength = 0;
            result.Add(new SPoint3D(LineVertices[0].X, LineVertices[0].Y, baseLev));
            SPoint2D last2 = LineVertices[0].Project();
            for (int i = 1; i < VertexCount; i++)
            {
                SPoint2D p2 = LineVertices[i].Project();
                ccLength += p2.DistanceTo(last2);
                result.Add(new SPoint3D(p2.X, p2.Y, baseLev + ccLength * grade));
                last2 = p2;
            }
            return MakeSame(result) as LineStringZ;
        }

        /// <summary>
        /// Shifts the vertex order so that vertex amount comes first; negative amounts are wrapped
        /// by adding the vertex count.
        /// </summary>
        public LineStringZ RotateVertices(int amount)
        {

            LineStringZ result = new LineStringZ();
            if (IsClosed() == 1)
            {
                // A closed line rotates only its distinct vertices, leaving out the closing
                // duplicate, and then closes again. Example: A,B,C,D,A rotated by 1 becomes
                // B,C,D,A,B.
                int n = VertexCount - 1;
                if (n == 0)
                {
                    result.Add(LineVertices[0]);
                }
                else
                {
                    while (amount < 0)
                        amount += n;
                    for (int i = 0; i < n; i++)
                        result.Add(LineVertices[(i + amount) % n]);
                    result.Add(result[0]);
                }
            }
            else
            {
                // An open line rotates all of its vertices cyclically: A,B,C rotated by 1 becomes
                // B,C,A.
                int n = VertexCount;
                if (n == 0)
                {
                    result.Add(LineVertices[0]);
                }
                else
                {
                    while (amount < 0)
                        amount += n;
                    for (int i = 0; i < n; i++)
                        result.Add(LineVertices[(i + amount) % n]);
                }
            }
            return MakeSame(result) as LineStringZ;
        }

        /// <summary>
        /// Works on a clone with a vertex inserted at fractional index ind. A direction is fitted
        /// through four projected vertices around that point, and a turn and a forward vector are
        /// derived from it. Part of the line of length width is then cut out at that point and the
        /// gap is bridged with an ArcZ. Null is returned when there are too few vertices or no line
        /// can be fitted, and an open line with too little room either side throws.
        /// </summary>
        public LineStringZ InsertRoadStart(double ind, double width, bool antiClockwiseOrReverse = false, bool insideOrRight = false)
        {
            LineStringZ line = Clone() as LineStringZ;
            int i = line.InsertVertexAtIndex(ind);
            // The closed test is made on this original line; the inserted vertex lies between
            // existing ones, so it does not change the result.
            if (IsClosed() == 1)
            {
                // Rotating by the inserted index makes the new vertex the start of the closed
                // line.
                LineStringZ start = line.RotateVertices(i);
                SPoint3D normalVector = start.AreaVector();
                // The flag is true when the AreaVector of the rotated line has positive Z.
                bool clockwise = normalVector.Z > 0;
                // Reverses whenever the orientation flag equals insideOrRight and then flips the
                // flag, so from here on the flag always differs from insideOrRight.
                if ((clockwise && insideOrRight) || (!clockwise && !insideOrRight))
                {
                    start.Reverse();
                    clockwise = !clockwise;
                }
                // This checks the vertex count of the original line, counted before the insertion.
                if (VertexCount < 4)
                {
                    return Null;
                }
                // The four projected points are the vertex before the closing one, the closing
                // copy of the start, the start itself and the vertex after it.
                SPoint2D[] boundingVerts = new SPoint2D[] {
                            start[start.VertexCount - 2].Project(), start[start.VertexCount - 1].Project(),
                            start[0].Project(), start[1].Project()
                        };
                SPoint2D dir, left;
                // dir is not used afterwards; only the left normal from the fit feeds into the arc
                // directions.
                if (GeometryOps.LineThrough(boundingVerts, out dir, out left))
                {
                    SPoint2D myDir = boundingVerts[3] - boundingVerts[0];
                    // Flips left when needed so that it has a non-negative dot product with the
                    // span running from the first of the four points to the last.
                    if (myDir.Dot(left) < 0)
                    {
                        left *= -1;
                    }
                    SPoint2D temp;
                    // turnDirection is left rotated 90° clockwise, and forwardDirection is the
                    // same vector rotated by a further 45°.
                    temp = left.Rotate90CW();
                    SPoint3D turnDirection = temp.Project3D();
                    temp = left.Rotate90CW();
                    temp = temp.RotateDegrees(45);
                    SPoint3D forwardDirection = temp.Project3D();
                    // When the two orientation flags differ, width is trimmed off the start and
                    // the arc is placed at the front, with the old start vertex put back ahead of
                    // it. Otherwise width is trimmed off the end and the arc closes the line.
                    if (antiClockwiseOrReverse != clockwise)
                    {
                        SPoint3D existing = start[0];
                        start = start.TrimStart(width);
                        SPoint3D arc1w = existing + (turnDirection * width);
                        SPoint3D arc3w = existing + (forwardDirection * width);
                        SPoint3D arc2w = start[0];
                        ArcZ arcavit = new ArcZ(arc1w, arc3w, arc2w, false);
                        start.LineVertices.InsertRange(0, arcavit.Vertices);
                        start.LineVertices.Insert(0, existing);
                    }
                    else
                    {
                        start = start.TrimTo(start.Length() - width);
                        SPoint3D arc1w = start[start.VertexCount - 1];
                        SPoint3D arc2w = start[0] + (forwardDirection * width);
                        SPoint3D arc3w = start[0] + (turnDirection * width);
                        ArcZ arcavit = new ArcZ(arc1w, arc2w, arc3w, false);
                        start.LineVertices.AddRange(arcavit.Vertices);
                        start.CloseInPlace();
                    }
                }
                else
                {
                    return Null;
                }
                // This final reversal happens exactly when antiClockwiseOrReverse differs from
                // insideOrRight.
                if ((antiClockwiseOrReverse && !insideOrRight) || (!antiClockwiseOrReverse && insideOrRight))
                {
                    //reverse the linestring to keep the orientation correct
                    start.Reverse();
                }
                return MakeSame(start) as LineStringZ;
            }
            else
            {
                // Here the vertex count is taken from the clone, after the insertion.
                if (line.VertexCount < 4)
                {
                    return Null;
                }
                // llength is the distance along the line to the inserted vertex.
                double llength = line.LengthAtIndex(ind);
                // Going forward needs at least width of line before the point; in reverse it needs
                // width of line after the point.
                if ((!antiClockwiseOrReverse && llength < width) || (antiClockwiseOrReverse && llength + width > line.Length()))
                {
                    throw new SpatialVUException("Unable to insert road start at point on string less that road width along it");
                }
                // The two preceding indices wrap around modulo the vertex count, but i + 1 is used
                // as it stands.
                SPoint2D[] boundingVerts = new SPoint2D[] {
                            line.LineVertices[(i - 2 + line.VertexCount) % line.VertexCount].Project(), line.LineVertices[(i - 1 + line.VertexCount) % line.VertexCount].Project(),
                            line.LineVertices[i].Project(), line.LineVertices[i + 1].Project()
                        };
                SPoint2D dir, left;
                if (GeometryOps.LineThrough(boundingVerts, out dir, out left))
                {
                    SPoint2D myDir = boundingVerts[3] - boundingVerts[0];
                    if (myDir.Dot(left) < 0)
                    {
                        left *= -1;
                    }
                    SPoint3D turnDirection, forwardDirection;
                    SPoint2D temp;
                    // insideOrRight chooses which way the turn and forward vectors are rotated. In
                    // this branch forward is offset by +45° on one side and by -45° on the other.
                    if (!insideOrRight)
                    {
                        temp = left.Rotate90CW();
                        turnDirection = temp.Project3D();
                        temp = left.Rotate90CW();
                        temp = temp.RotateDegrees(45);
                        forwardDirection = temp.Project3D();
                    }
                    else
                    {
                        temp = left.Rotate90CCW();
                        turnDirection = temp.Project3D();
                        temp = left.Rotate90CCW();
                        temp = temp.RotateDegrees(-45);
                        forwardDirection = temp.Project3D();
                    }
                    MultiLineStringZ mls;
                    // In reverse, the width of line after the point is removed; otherwise the
                    // width before it is. Both give a front piece and a rear piece.
                    if (antiClockwiseOrReverse)
                    {
                        mls = line.SplitSection(llength, width);
                    }
                    else
                    {
                        mls = line.SplitSection(llength - width, width);
                    }
                    // SplitSection returns only a front piece when the removed stretch reaches the
                    // last vertex, and that case is rejected here.
                    if (mls.NumGeometries() < 2)
                    {
                        throw new SpatialVUException("Unable to insert road start at point on string less that road width along it");
                    }
                    LineStringZ result = new LineStringZ();
                    result.LineVertices.AddRange((mls[0] as LineStringZ).Vertices);
                    // In reverse the arc runs from the end of the front piece, offset by turn and
                    // forward, to the start of the rear piece. Otherwise it runs from the end of
                    // the front piece to the rear start offset by forward and turn.
                    if (antiClockwiseOrReverse)
                    {
                        SPoint3D arc1w = (mls[0] as LineStringZ)[(mls[0] as LineStringZ).VertexCount - 1] + (turnDirection * width);
                        SPoint3D arc2w = (mls[0] as LineStringZ)[(mls[0] as LineStringZ).VertexCount - 1] + (forwardDirection * width);
                        SPoint3D arc3w = (mls[1] as LineStringZ)[0];
                        ArcZ arcavit = new ArcZ(arc1w, arc2w, arc3w, false);
                        result.LineVertices.AddRange(arcavit.Vertices);
                    }
                    else
                    {
                        SPoint3D arc1w = (mls[0] as LineStringZ)[(mls[0] as LineStringZ).VertexCount - 1];
                        SPoint3D arc2w = (mls[1] as LineStringZ)[0] + (forwardDirection * width);
                        SPoint3D arc3w = (mls[1] as LineStringZ)[0] + (turnDirection * width);
                        ArcZ arcavit = new ArcZ(arc1w, arc2w, arc3w, false);
                        result.LineVertices.AddRange(arcavit.Vertices);
                    }
                    result.LineVertices.AddRange((mls[1] as LineStringZ).Vertices);
                    return MakeSame(result) as LineStringZ;
                }
                else
                {
                    return Null;
                }
            }
        }

        /// <summary>
        /// Needs a closed line. Returns two lines: the closed loop rebuilt around a switchback arc
        /// at the start edge, and a second arc running from the reflected start point to the edge's
        /// far end.
        /// </summary>
        public MultiLineStringZ InsertSwitchBack(int roadStartEdgeIndex, bool inwards = false)
        {
            if (IsClosed() == 0)
            {
                throw (new SpatialVUException("InsertSwitchback needs a closed linestring"));
            }
            //Orient the linestring by the mean of the vertex normals
            SPoint3D avgNormal = AreaVector();
            double orientationZ;
            avgNormal = avgNormal.Normalize();
            orientationZ = avgNormal.Z;
            // The orientation is the Z component of the unit AreaVector; a line that is nearly
            // edge-on to the XY plane cannot be oriented and throws.
            if (Math.Abs(orientationZ) < 0.001)
            {
                throw (new SpatialVUException("Unable to orient linestring in InsertSwitchback"));
            }
            LineStringZ result, oriented;
            int in1 = (roadStartEdgeIndex + 1) % VertexCount;
            int next = 1;
            SPoint3D direction , cross;
            // Steps forward from in1 until it finds a vertex that does not coincide with it, so
            // that cross is a non-zero unit direction leaving the start edge.
            do
            {
                direction = LineVertices[(in1 + next) % VertexCount] - LineVertices[in1];
                cross = direction.Normalize();
                next++;
            } while (cross.Length() < Parameters.TheParameters.TOLERANCE3D);
            direction = LineVertices[in1] - LineVertices[roadStartEdgeIndex];
            double distToOpp = direction.Length();
            SPoint2D cr2;
            SPoint3D turnDirection;
            // The turn direction is perpendicular in plan to the start edge, on the side given by
            // the sign of the orientation. inwards then flips both the turn direction and the
            // orientation.
            if (orientationZ > 0)
            {
                direction = (LineVertices[in1] - LineVertices[roadStartEdgeIndex]);
                cr2 = direction.Project();
                cr2 = cr2.Rotate90CW();
                direction = cr2.Project3D();
                turnDirection = direction.Normalize();
            }
            else
            {
                direction = (LineVertices[in1] - LineVertices[roadStartEdgeIndex]);
                cr2 = direction.Project();
                cr2 = cr2.Rotate90CCW();
                direction = cr2.Project3D();
                turnDirection = direction.Normalize();
            }
            if (inwards)
            {
                turnDirection *= -1;
                orientationZ = -orientationZ;
            }
            oriented = Clone() as LineStringZ;
            // When the line leaving the edge heads against the turn direction, the clone is
            // reversed and the edge index is remapped as Count - index - 2. Example: with 5
            // vertices (4 distinct plus the closure), edge 1→2 becomes edge 2→3 of the reversed
            // list, which is the same edge walked the other way.
            if (cross.Dot(turnDirection) < 0)
            {
                oriented.Reverse();
                //Update count
                roadStartEdgeIndex = VertexCount - roadStartEdgeIndex - 2;
                in1 = (roadStartEdgeIndex + 1) % oriented.VertexCount;
                orientationZ = -orientationZ;
            }
            SPoint3D start = oriented[roadStartEdgeIndex];
            SPoint3D split = oriented[in1];
            // split2 is split reflected through start.
            SPoint3D split2 = start * 2 - split;
            SPoint3D edge1 = start;
            cr2 = (split - start).Project().Rotate90CW();
            // The plan perpendicular of start→split keeps that edge's length and is then scaled by
            // orientationZ, whose magnitude is at most 1.
            SPoint3D edge2 = edge1 + cr2.Project3D() * orientationZ;
            SPoint3D edge3 = start;
            // extra lies on the edge vector rotated by -π/4, scaled in the same way, and serves as
            // the middle point for both arcs.
            cr2 = (split - start).Project().Rotate(-Math.PI / 4);
            SPoint3D extra = edge3 + cr2.Project3D() * orientationZ;
            // A vertex is inserted distToOpp further along than in1, measured from in1.
            int insertedPoint = oriented.InsertVertexAtIndex(oriented.IndexAtDistanceAlong(oriented.LengthAtIndex(in1) + distToOpp));
            ArcZ arc = new ArcZ(split2, extra, edge2, false);
            // The loop runs from start through the arc, then around the oriented line from the
            // inserted vertex back to the start edge, and is finally closed.
            result = new LineStringZ(start);
            result.LineVertices.AddRange(arc.Vertices);
            result.LineVertices.AddRange(oriented.MidString(insertedPoint, roadStartEdgeIndex).LineVertices);
            result.CloseInPlace();
            ArcZ arc2 = new ArcZ(split2, extra, split, false);
            Geometry result2 = arc2.ToLineString();
            return new MultiLineStringZ(result, result2 as LineStringZ);
        }

        /// <summary>
        /// Needs a closed line. Builds a road of bench height benchHeight rising at
        /// roadAngleDegrees from the start edge, together with a bench of width benchWidth. Returns
        /// four lines: the raised loop, the bench edge, and two portal lines graded to climb
        /// benchHeight.
        /// </summary>
        public MultiLineStringZ InsertRoad(int roadStartEdgeIndex, double benchWidth, double benchHeight, double roadAngleDegrees, double faceAngleDegrees, bool inside = false, double insideFade = 0.2, double outsideFade = 0.2)
        {
            RoadParameters parameters = new RoadParameters();
            parameters.Source = this;
            parameters.InsideFade = insideFade;
            parameters.OutsideFade = outsideFade;
            if (IsClosed() == 0)
            {
                throw (new SpatialVUException("InsertRoad needs a closed linestring"));
            }
            LineStringZ result, other;
            // The road's horizontal run is |benchHeight / tan(roadAngle)|. Example: benchHeight 10
            // with tan 0.1 gives a run of 100.
            double roadTan = Math.Tan(roadAngleDegrees / 180 * Math.PI);
            double benchToDolomite = 0;
            // A level road (tan 0) leaves the run at 0, and RoadStartOffset is then also set to 0.
            if (roadTan != 0)
            {
                benchToDolomite = Math.Abs(benchHeight / roadTan);
            }
            // A run longer than the whole line throws before any geometry is built.
            if (benchToDolomite > Length())
            {
                throw (new SpatialVUException("Road is too long for the base line string"));
            }
            // The face's horizontal offset is |benchHeight / tan(faceAngle)|; for example, a 45°
            // face with benchHeight 10 gives 10.
            parameters.FaceOffset = Math.Abs(benchHeight / Math.Tan(faceAngleDegrees / 180 * Math.PI));
            //Orient the linestring by the mean of the vertex normals
            SPoint3D avgNormal = AreaVector();
            double orientationZ;
            avgNormal = avgNormal.Normalize();
            orientationZ = avgNormal.Z;
            // The orientation is taken in the same way as in InsertSwitchBack, and nearly edge-on
            // lines throw.
            if (Math.Abs(orientationZ) < 0.001)
            {
                throw (new SpatialVUException("Unable to orient linestring in InsertRoad"));
            }
            int in1 = (roadStartEdgeIndex + 1) % VertexCount;
            int next = 1;
            SPoint3D direction, cross;
            do
            {
                direction = LineVertices[(in1 + next) % VertexCount] - LineVertices[in1];
                cross = direction.Normalize();
                next++;
            } while (cross.Length() < Parameters.TheParameters.TOLERANCE3D);
            direction = LineVertices[in1] - LineVertices[roadStartEdgeIndex];
            SPoint2D cr2;
            // The road start is offset by the length of the start edge, except for a level road.
            parameters.RoadStartOffset = direction.Length();
            if (benchToDolomite == 0)
            {
                parameters.RoadStartOffset = 0;
            }
            SPoint3D turnDirection;
            if (orientationZ > 0)
            {
                direction = (LineVertices[in1] - LineVertices[roadStartEdgeIndex]);
                cr2 = direction.Project();
                cr2 = cr2.Rotate90CW();
                direction = cr2.Project3D();
                turnDirection = direction.Normalize();
            }
            else
            {
                direction = (LineVertices[in1] - LineVertices[roadStartEdgeIndex]);
                cr2 = direction.Project();
                cr2 = cr2.Rotate90CCW();
                direction = cr2.Project3D();
                turnDirection = direction.Normalize();
            }
            if (inside)
            {
                turnDirection *= -1;
                orientationZ = -orientationZ;
            }
            LineStringZ oriented = Clone() as LineStringZ;
            // When the line leaving the edge heads against the turn direction, the clone is
            // reversed, the edge index is remapped as Count - index - 2, and the orientation sign
            // flips, as in InsertSwitchBack.
            if (cross.Dot(turnDirection) < 0)
            {
                oriented.Reverse();
                //Update count
                roadStartEdgeIndex = VertexCount - roadStartEdgeIndex - 2;
                in1 = (roadStartEdgeIndex + 1) % oriented.VertexCount;
                orientationZ = -orientationZ;
            }
            // Inserts the vertex where the road's horizontal run ends, measured from in1 along the
            // oriented line.
            int insertedPoint = oriented.InsertVertexAtIndex(oriented.IndexAtDistanceAlong(oriented.LengthAtIndex(in1) + benchToDolomite));
            // The portal base runs from the vertex after in1 to the inserted vertex, wrapping past
            // the end of the list when needed.
            LineStringZ startString = oriented.MidString((in1 + 1) % oriented.VertexCount, insertedPoint);
            //Offset the index line outwards
            LineStringZ newIndexLine = startString.ProjectOut(orientationZ * (parameters.RoadStartOffset + parameters.FaceOffset), 0) as LineStringZ;
            //Calculate the two portal lines
            LineStringZ start1 = startString.InterpolateBetween(newIndexLine, parameters.ProjectBenchToFaceDoll, parameters.ProjectDollToCrest, 0);
            // The two portal lines blend the base with its outward offset using the inside and the
            // outside fade respectively. The second portal also gets the in1 vertex at its front.
            LineStringZ start2 = startString.InterpolateBetween(newIndexLine, parameters.ProjectBenchToCrestDoll, parameters.ProjectFaceToDoll, 0);
            start2.Insert(0, oriented[in1]);
            //Whole road edge
            LineStringZ bro = oriented.MidString(insertedPoint, roadStartEdgeIndex);
            // The road edge is offset outwards by FaceOffset; the orientation sign chooses the
            // side.
            LineStringZ fromFace = bro.ProjectOut(orientationZ * (parameters.FaceOffset), 0) as LineStringZ;
            result = new LineStringZ();
            other = new LineStringZ();
            // The loop is assembled in this order: end of portal 1, the offset road edge, the
            // offset portal base, end of portal 2. It is then raised by benchHeight through
            // ProjectOut.
            result.LineVertices.Add(start1[start1.VertexCount - 1]);
            result.LineVertices.AddRange(fromFace.LineVertices);
            result.LineVertices.AddRange(newIndexLine.LineVertices);
            result.LineVertices.Add(start2[start2.VertexCount - 1]);
            //New string has had no elevation forming part of it
            result = result.ProjectOut(0, benchHeight) as LineStringZ;
            //Bench out too
            other = result.ProjectOut(orientationZ * (benchWidth), 0) as LineStringZ;
            // The bench edge blends the raised loop with its benchWidth offset, and it ends at
            // portal 1's end point raised by benchHeight.
            other = result.InterpolateBetween(other, parameters.BenchToCrestDollar, parameters.DollarToFace, 0);
            other.LineVertices.Add(start1[start1.VertexCount - 1] + new SPoint3D(0, 0, benchHeight));
            // Both lines are closed, and the bench edge is then reversed so that it runs the
            // opposite way to the loop.
            result.CloseInPlace();
            other.CloseInPlace();
            other.Reverse();
            // Each portal gets grade benchHeight over its plan length, pivoted at vertex 0, so it
            // starts at its current Z and ends benchHeight higher.
            return new MultiLineStringZ(result, other, start1.GradeAbout(0, benchHeight / start1.Project2D().Length()), start2.GradeAbout(0, benchHeight / start2.Project2D().Length()));
        }

        /// <summary>
        /// A 0→1→0 ramp: it rises over the first outsideFade fraction, stays at 1, and falls over
        /// the last insideFade fraction. Example with both fades at 0.2: a weight of 0.1 gives 0.5
        /// and a weight of 0.9 gives 0.5.
        /// </summary>
        private double TaperWeight(double outsideFade, double insideFade, double weight)
        {
            if (weight < outsideFade)
            {
                return weight / outsideFade;
            }
            else if (weight > 1 - insideFade)
            {
                return (1 - weight) / insideFade;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Copies the vertices from indexFrom through indexTo inclusive. When indexFrom is not less
        /// than indexTo, the copy wraps from the end back to the start.
        /// </summary>
        public LineStringZ MidString(int indexFrom, int indexTo)
        {
            LineStringZ result = new LineStringZ();
            if (indexFrom < indexTo)
                for (int i = indexFrom; i <= indexTo && i < this.VertexCount; i++)
                    result.Add(LineVertices[i]);
            else
            {
                // Example on the ring A,B,C,D,A from 3 to 1: D and A are taken, vertex 0 is
                // skipped because it matches the closing A, and then B is added, giving D,A,B.
                // Equal indices give the whole ring, such as C,D,A,B,C from 2 to 2.
                for (int i = indexFrom; i < this.VertexCount; i++)
                    result.Add(LineVertices[i]);
                for (int i = 0; i <= indexTo && i < this.VertexCount; i++)
                {
                    if (i == 0 && result.VertexCount > 0)
                        if (LineVertices[i].PracticallyEqual(result.LineVertices[result.VertexCount - 1], Parameters.TheParameters.TOLERANCE3D))
                            continue;
                    result.Add(LineVertices[i]);
                }
            }
            return MakeSame(result) as LineStringZ;
        }

        /// <summary>
        /// Cuts out the stretch from distance to distance + length. The front piece holds the
        /// vertices up to the cut plus the cut point; a rear piece is added only when the cut ends
        /// before the last vertex.
        /// </summary>
        public MultiLineStringZ SplitSection(double distance, double length)
        {
            int i, j;
            double iFrom = IndexAtDistanceAlong(distance);
            int iTo;
            double fTo = IndexAtDistanceAlong(distance + length);
            MultiLineStringZ result = new MultiLineStringZ();
            LineStringZ front = new LineStringZ();
            // The integer j is compared with the fractional index, so this takes vertices 0
            // through floor(iFrom).
            for (j = 0; j <= iFrom; j++)
            {
                front.Add(LineVertices[j]);
            }
            // The cut point is added only when it differs, beyond TOLERANCE3D, from the last
            // vertex taken.
            SPoint3D frontPoint = (PointAtDistanceAlong(distance) as PointZ).UnderlyingPoint;
            if (front.VertexCount > 0 && !frontPoint.PracticallyEqual(front.LineVertices[front.VertexCount - 1], Parameters.TheParameters.TOLERANCE3D))
            {
                front.Add(frontPoint);
            }
            result.Add(front);
            // Example on (0,0,0),(10,0,0),(10,10,0) with distance 4 and length 8: the front is
            // (0,0,0),(4,0,0); the end index 1.2 is below 2, so the rear is (10,2,0),(10,10,0).
            if (fTo < VertexCount - 1)
            {
                //Create rear section
                LineStringZ rear = new LineStringZ();
                SPoint3D rearPoint = (PointAtDistanceAlong(distance + length) as PointZ).UnderlyingPoint;
                rear.Add(rearPoint);
                iTo = (int)Math.Ceiling(fTo);
                for (i = iTo; i < VertexCount; i++)
                {
                    // The first vertex after the cut is skipped when it coincides with the rear
                    // cut point.
                    if (i != iTo || !rearPoint.PracticallyEqual(LineVertices[i], Parameters.TheParameters.TOLERANCE3D))
                    {
                        rear.Add(LineVertices[i]);
                    }
                }
                result.Add(rear);
            }
            return MakeSame(result) as MultiLineStringZ;
        }

        /// <summary>
        /// Follows the same cuts as SplitSection but joins the pieces into one line, running
        /// straight from the front cut point to the rear cut point.
        /// </summary>
        public LineStringZ RemoveSection(double distance, double length)
        {
            int i, j;
            double iFrom = IndexAtDistanceAlong(distance);
            int iTo;
            double fTo = IndexAtDistanceAlong(distance + length);
            LineStringZ result = new LineStringZ();
            for (j = 0; j <= iFrom; j++)
            {
                result.Add(LineVertices[j]);
            }
            SPoint3D frontPoint = (PointAtDistanceAlong(distance) as PointZ).UnderlyingPoint;
            if (result.VertexCount > 0 && !frontPoint.PracticallyEqual(result.LineVertices[result.VertexCount - 1], Parameters.TheParameters.TOLERANCE3D))
            {
                result.Add(frontPoint);
            }
            if (fTo < VertexCount - 1)
            {
                //Create rear section
                SPoint3D rearPoint = (PointAtDistanceAlong(distance + length) as PointZ).UnderlyingPoint;
                result.Add(rearPoint);
                iTo = (int)Math.Ceiling(fTo);
                for (i = iTo; i < VertexCount; i++)
                {
                    if (i != iTo || !rearPoint.PracticallyEqual(LineVertices[i], Parameters.TheParameters.TOLERANCE3D))
                    {
                        result.Add(LineVertices[i]);
                    }
                }
            }
            return MakeSame(result) as LineStringZ;
        }

        /// <summary>
        /// Keeps the line up to the given length, adding the cut point unless it coincides with the
        /// last vertex kept.
        /// </summary>
        public LineStringZ TrimTo(double length)
        {
            double toIndex = IndexAtDistanceAlong(length);
            LineStringZ result = new LineStringZ();
            for (int j = 0; j <= toIndex; j++)
            {
                result.Add(LineVertices[j]);
            }
            SPoint3D frontPoint = (PointAtDistanceAlong(length) as PointZ).UnderlyingPoint;
            if (result.VertexCount > 0 && !frontPoint.PracticallyEqual(result.LineVertices[result.VertexCount - 1], Parameters.TheParameters.TOLERANCE3D))
            {
                result.Add(frontPoint);
            }
            return MakeSame(result) as LineStringZ;
        }

        /// <summary>
        /// A length at or beyond the whole line returns the empty Null line.
        /// </summary>
        public LineStringZ TrimStart(double length)
        {
            if (length >= Length())
            {
                return Null;
            }
            double fTo = IndexAtDistanceAlong(length);
            LineStringZ result = new LineStringZ();
            SPoint3D frontPoint = (PointAtDistanceAlong(length) as PointZ).UnderlyingPoint;
            result.Add(frontPoint);
            // The vertex at the rounded-up index is skipped when it coincides with the new start
            // point.
            int iTo = (int)Math.Ceiling(fTo);
            for (int i = iTo; i < VertexCount; i++)
            {
                if (i != iTo || !frontPoint.PracticallyEqual(LineVertices[i], Parameters.TheParameters.TOLERANCE3D))
                {
                    result.Add(LineVertices[i]);
                }
            }
            return MakeSame(result) as LineStringZ;
        }

        /// <summary>
        /// Samples numIntervals + 1 points evenly by fraction of each line's own length. Each
        /// output point is p1 * weight1(t) + p2 * weight2(t) with t = i / numIntervals. The weights
        /// are not normalised here, and the result has no MakeSame.
        /// </summary>
        public LineStringZ InterpolateBetween(LineStringZ ls2, Func<double, double> weight1Func, Func<double, double> weight2Func, int numIntervals = 0)
        {
            LineStringZ ls1 = this;
            //Find the border area and resolution
            if (numIntervals == 0)
            {
                // By default the number of intervals is the larger vertex count of the two lines.
                numIntervals = Math.Max(ls1.VertexCount, ls2.VertexCount);
            }
            // At least one interval is kept, so the division by numIntervals below never divides
            // by 0.
            numIntervals = Math.Max(1, numIntervals);
            double length1 = ls1.Length();
            double length2 = ls2.Length();
            double interval1 = length1 / numIntervals;
            double interval2 = length2 / numIntervals;
            //Interpolate
            LineStringZ result = new LineStringZ();
            for (int i = 0; i <= numIntervals; i++)
            {
                double t = (double)i / numIntervals;
                double weight1 = weight1Func.Invoke(t);
                double weight2 = weight2Func.Invoke(t);
                // Example at i = 0: t = 0, and both samples are the start vertices.
                result.Add(ls1.PointAtDistanceAlong(interval1 * i).UnderlyingPoint * weight1 +
                    ls2.PointAtDistanceAlong(interval2 * i).UnderlyingPoint * weight2);
            }
            return result;
        }


        /// <summary>
        /// Finds the point on p1→p2 where the dot product with dir equals value. The fraction is
        /// not clamped, so the point may lie beyond the segment. Example: dir (0,0,1), value 5,
        /// with z running from 0 to 10, gives the midpoint.
        /// </summary>
        public static SPoint3D intPoint(SPoint3D p1, SPoint3D p2, SPoint3D dir, double value)
        {
            double d1 = p1.Dot(dir);
            double d2 = p2.Dot(dir) - d1;
            // When the dot product changes by less than TOLERANCE3D along the segment, p1 is
            // returned in place of a division by a near-zero value.
            if (Math.Abs(d2) < Parameters.TheParameters.TOLERANCE3D)
            {
                return p1;
            }
            double frac = (value - d1) / d2;
            return p1 + ((p2 - p1) * frac);
        }

        /// <summary>
        /// Delegates with close set to false, so the pieces are left open.
        /// </summary>
        public override Geometry ClipPlane(SPoint3D dir, double value)
        {
            return ClipPlane(dir, value, false);
        }

        /// <summary>
        /// Treats the vertex list as cyclic and keeps the runs of vertices whose dot product with
        /// dir is at most value. Each run becomes a piece that starts and ends at interpolated
        /// crossing points, and is closed if close is set.
        /// </summary>
        public MultiLineStringZ ClipPlane(SPoint3D dir, double value, bool close)
        {
            int i, j, k, n, h;
            LineStringZ ls;
            MultiLineStringZ result;
            result = new MultiLineStringZ();
            i = 0;
            n = VertexCount;
            // Finds a starting vertex that is inside and directly follows an outside one. If every
            // vertex is inside, a clone is returned; if every vertex is outside, the empty result
            // is returned.
            if (VertexList[i].Dot(dir) <= value)
            {
                //Scan backwards until you find one that's outside
                j = (i + n - 1) % n;
                while ((j != i) && (VertexList[j].Dot(dir) <= value))
                {
                    j = (j + n - 1) % n;
                }
                if (j == i)
                {
                    return new MultiLineStringZ(Clone() as LineStringZ);
                }
                else
                {
                    i = (j + 1) % n;
                }
            }
            else
            {
                //Scan forwards until you find one that's inside
                k = (i + 1) % n;
                while ((k != i) && (VertexList[k].Dot(dir) > value))
                {
                    k = (k + 1) % n;
                }
                if (k == i)
                {
                    return result;
                }
                else
                {
                    i = k;
                }
            }
            //The first vertex is inside
            h = i;
            do
            {
                ls = new LineStringZ();
                // The entry point lies between the outside predecessor and the first inside vertex
                // of this run.
                ls.Add(intPoint(VertexList[(h + n - 1) % n], VertexList[h], dir, value));
                ls.Add(VertexList[h]);
                j = (h + 1) % n;
                while ((j != i) && (VertexList[j].Dot(dir) <= value))
                {
                    ls.Add(VertexList[j]);
                    j = (j + 1) % n;
                }
                // The exit point lies between the last inside vertex and the outside vertex j.
                ls.Add(intPoint(VertexList[(j + n - 1) % n], VertexList[j], dir, value));
                if(close)
                    ls.CloseInPlace();
                result.Add(ls);
                //Skip to the next vertex that's inside
                while (VertexList[j].Dot(dir) > value)
                    j = (j + 1) % n;
                // After skipping the outside vertices, h is the start of the next run, and the
                // loop stops once it comes back round to the first run's start.
                h = j;
            } while (h != i);
            return result;
        }

        /// <summary>
        /// Scans the runs in the same way as ClipPlane. For each run it sums the fan of * products
        /// from the entry point through the inside vertices to the exit point, and adds half the
        /// magnitude of that sum. Because each run adds a magnitude, separate pieces do not cancel
        /// each other.
        /// </summary>
        public override double AreaBelowPlane(SPoint3D dir, double value)
        {
            int i, j, k, n, h;
            SPoint3D aT;
            double result = 0.0;
            i = 0;
            n = VertexCount;
            if (VertexList[i].Dot(dir) <= value)
            {
                //Scan backwards until you find one that's outside
                j = (i + n - 1) % n;
                while ((j != i) && (VertexList[j].Dot(dir) <= value))
                {
                    j = (j + n - 1) % n;
                }
                if (j == i)
                {
                    // When every vertex lies inside, the whole Area is returned; when every vertex
                    // lies outside, the result is 0.
                    return Area();
                }
                else
                {
                    i = (j + 1) % n;
                }
            }
            else
            {
                //Scan forwards until you find one that's inside
                k = (i + 1) % n;
                while ((k != i) && (VertexList[k].Dot(dir) > value))
                {
                    k = (k + 1) % n;
                }
                if (k == i)
                {
                    return 0;
                }
                else
                {
                    i = k;
                }
            }
            //The first vertex is inside
            h = i;
            do
            {
                aT = new SPoint3D();
                SPoint3D p1 = intPoint(VertexList[(h + n - 1) % n], VertexList[h], dir, value) ;
                SPoint3D p, pOld;
                pOld = VertexList[h];
                j = (h + 1) % n;
                while ((j != i) && (VertexList[j].Dot(dir) <= value))
                {
                    // Each new inside vertex adds one fan triangle anchored at the entry point p1.
                    p = VertexList[j];
                    //Area of the triangle p1 - pold - p: should come out negative
                    aT += (pOld - p1) * (p - p1);
                    pOld = p;
                    j = (j + 1) % n;
                }
                //Area of the triangle p1 - pold - p2
                aT += (pOld - p1) * (intPoint(VertexList[(j + n - 1) % n], VertexList[j], dir, value) - p1);
                // The closing triangle to the exit point has already been added to aT, so half its
                // magnitude is this run's area.
                result += aT.Length() / 2;
                //Skip to the next vertex that's inside
                while (VertexList[j].Dot(dir) > value)
                    j = (j + 1) % n;
                h = j;
            } while (h != i);
            return result;
        }

        private sealed partial class RoadParameters
        {
            /// <summary>
            /// FaceOffset is the horizontal face offset computed by InsertRoad from the bench
            /// height and face angle.
            /// </summary>
            public double FaceOffset;
            /// <summary>
            /// RoadStartOffset is the length of the start edge, or 0 for a level road; InsertRoad
            /// offsets the portal base outwards by this amount plus FaceOffset.
            /// </summary>
            public double RoadStartOffset;
            /// <summary>
            /// Source, InsideFade and OutsideFade are set by InsertRoad before any blend function
            /// is used.
            /// </summary>
            public LineStringZ Source;
            public double InsideFade;
            public double OutsideFade;

            public RoadParameters()
            {
            }

            // Blend weights for InterpolateBetween: the second line's weight rises linearly from 0 to 1
            // over the first fade fraction of the run and the first line's weight is its complement.
            static double Fade(double t, double fade) { return fade <= 0 ? 1.0 : Math.Min(1.0, t / fade); }
            /// <summary>
            /// Example with InsideFade 0.2: at t = 0.1 this pair gives 0.5 and 0.5; from t = 0.2
            /// onwards it gives 0 and 1. A fade of zero or less gives 0 and 1 from t = 0.
            /// </summary>
            public Func<double, double> ProjectBenchToFaceDoll { get { return t => 1.0 - Fade(t, InsideFade); } }
            public Func<double, double> ProjectDollToCrest { get { return t => Fade(t, InsideFade); } }
            /// <summary>
            /// This pair follows the same pattern using OutsideFade and blends the second portal
            /// line in InsertRoad.
            /// </summary>
            public Func<double, double> ProjectBenchToCrestDoll { get { return t => 1.0 - Fade(t, OutsideFade); } }
            public Func<double, double> ProjectFaceToDoll { get { return t => Fade(t, OutsideFade); } }
            /// <summary>
            /// This pair has the same weights as the first pair and blends the bench edge in
            /// InsertRoad.
            /// </summary>
            public Func<double, double> BenchToCrestDollar { get { return t => 1.0 - Fade(t, InsideFade); } }
            public Func<double, double> DollarToFace { get { return t => Fade(t, InsideFade); } }
        }
    }
}
