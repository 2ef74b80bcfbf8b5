using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Summary description for MultiLineString.
    /// </summary>
    [Serializable]
    public partial class MultiLineStringZ : GeometryCollection, IVertexEnumerable, IVertexEditable, IVertexSnapable
    {
        /// <summary>
        /// Construct a null geometry.
        /// </summary>
        public MultiLineStringZ()
        {
        }
        /// <summary>
        /// Construct from an array of LineStrings.
        /// </summary>
        /// <param name="items"></param>
        public MultiLineStringZ(params LineStringZ[] items)
        {
            _Objects.AddRange(items);
        }
        /// <summary>
        /// Construct from a string representation.
        /// </summary>
        /// <param name="verts"></param>
        public MultiLineStringZ(double[][][] verts)
        {
            foreach (double[][] c in verts)
            {
                _Objects.Add(new LineStringZ(c));
            }
        }
        /// <summary>
        /// Dimension of the geometry (2=2d,3=3d).
        /// </summary>
        public override int Dimension
        {
            get
            {
                return base.Dimension;
            }
        }
        /// <summary>
        /// Assigned spatial reference id.
        /// </summary>
        public override int SRID
        {
            get
            {
                return base.SRID;
            }
            set
            {
                base.SRID = value;
            }
        }
        /// <summary>
        /// Compute the centroid of the MultiLineString.
        /// </summary>
        /// <returns></returns>
        public override Geometry Centroid()
        {
            // Length-weighted mean of the segment midpoints. A single segment from (0,0,0) to
            // (2,0,0) adds (2,0,0)·2/2 = (2,0,0), and the total length is 2, giving (1,0,0).
            int i;
            SPoint3D centroid = new SPoint3D(0.0, 0.0, 0.0);
            double lengthTotal = 0.0;
            double length;
            foreach (LineStringZ ls in _Objects)
            {
                SPoint3D p1, p2;
                for (i = 0; i < ls.VertexCount - 1; i++)
                {
                    p1 = ls[i];
                    p2 = ls[i + 1];
                    length = p1.DistanceTo(p2);
                    centroid += (p1 + p2) * length / 2;
                    lengthTotal += length;
                }
            }
            // With no segments of positive length (an empty collection, single-vertex lines, or
            // all repeated vertices) the centroid stays at the origin instead of being divided by
            // zero.
            if (lengthTotal > 0.0)
            {
                centroid /= lengthTotal;
            }
            return MakeSame(new PointZ(centroid));
        }
        /// <summary>
        /// Directly add LineString to collection.
        /// </summary>
        /// <param name="obj"></param>
        public void Add(LineStringZ obj)
        {
            base.Add(obj);
        }

        void ApplyBounds(BoundingBox a)
        {
            UpdateBounds(a);
        }
        /// <summary>
        /// Directly remove LineString from collection.
        /// </summary>
        /// <param name="obj"></param>
        public void Remove(LineStringZ obj)
        {
            base.Remove(obj);
        }
        /// <summary>
        /// Directly remove LineString from collection.
        /// </summary>
        /// <param name="index"></param>
        public void RemoveAt(int index)
        {
            base.RemoveAt(index);
        }
        /// <summary>
        /// Number of objects in collection.
        /// </summary>
        public int Count
        {
            get
            {
                return base.Count;
            }
        }
        /// <summary>
        /// Return an object from the collection (returns null when out of bounds)
        /// </summary>
        public LineStringZ this[int index]
        {
            get
            {
                return (LineStringZ)base[index];
            }
        }
        /// <summary>
        /// Return an object from the collection (as an alternative to the array operator)
        /// </summary>
        public LineStringZ GetItem(int index)
        {
            return (LineStringZ)base[index];
        }
        /// <summary>
        /// Return the start point.
        /// </summary>
        /// <returns></returns>
        public override Geometry StartPoint3D()
        {
            // There is no check for an empty collection, so this requires at least one line.
            return MakeSame(this[0].StartPoint3D());
        }
        /// <summary>
        /// Return the end point.
        /// </summary>
        /// <returns></returns>
        public override Geometry EndPoint3D()
        {
            // The end of the last line in collection order. The end points of the other lines are
            // not considered.
            return MakeSame(this[_Objects.Count - 1].EndPoint3D());
        }
        /// <summary>
        /// Computed length of the linestring.
        /// </summary>
        public override double Length()
        {
            double length = 0.0;
            foreach (LineStringZ ls in _Objects)
            {
                length += ls.Length();
            }
            return length;
        }
        /// <summary>
        /// Return geometry type code.
        /// </summary>
        public override GeometryTypeCode GeometryCode
        {
            get
            {
                return GeometryTypeCode.MULTILINESTRING_Z;
            }
        }
        /// <summary>
        /// Number of geometries in this collection.
        /// </summary>
        /// <returns></returns>
        public override int NumGeometries()
        {
            return _Objects.Count;
        }
        /// <summary>
        /// Return a specific geometry in the collection by index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public LineStringZ GeometryN(int index)
        {
            // One-based, as in the OGC GeometryN. The first line is GeometryN(1).
            return _Objects[index - 1] as LineStringZ;
        }
        /// <summary>
        /// Filter out vertices that are closer than the supplied tolerance.
        /// </summary>
        /// <param name="tolerance">
        /// A distance (in units of the spatial reference system).
        /// </param>
        public override void FilterDistanceInPlace(double tolerance)
        {
            foreach (LineStringZ s in _Objects)
            {
                s.LineVertices = GeometryOps.FilterDistance(s.LineVertices, tolerance);
            }
        }
        /// <summary>
        /// Read using the OpenGIS standard Well Known Binary format.
        /// </summary>
        /// <param name="rr"></param>
        public override void Read(BinaryReader rr)
        {
            // The BrireLix attribute extension is read after the OGC body, so it must follow the
            // body in the stream. Write emits it in the same order.
            OGCBinaryReader r = new OGCBinaryReader(rr, false);
            ReadOGC(r);

            r.ReadAttributes(this);
        }
        /// <summary>
        /// Read the OpenGIS standard Well Known Binary format but not the BrireLix extensions.
        /// </summary>
        /// <param name="r"></param>
        public override void ReadOGC(OGCBinaryReader r)
        {
            // Clearing first means reading into an existing object replaces its parts rather than
            // appending to them.
            _Objects.Clear();
            r.ExpectGeometryTypeCode(GeometryCode);
            int nGeometries = r.ReadInt32();
            // A negative count can only come from corrupt input. It is rejected before the loop,
            // which would otherwise silently read nothing.
            if (nGeometries < 0)
            {
                throw new SpatialVUException("Invalid geometry count in " + GeometryType + " binary representation");
            }
            for (int i = 0; i < nGeometries; i++)
            {
                LineStringZ ob = new LineStringZ();
                ob.ReadOGC(r);
                _Objects.Add(ob);
            }
            // Marks the geometry as changed after its parts have been replaced wholesale.
            MakeDirty();
        }
        /// <summary>
        /// Write using the OpenGIS standard Well Known Binary format.
        /// </summary>
        /// <param name="ww"></param>
        public override void Write(BinaryWriter ww)
        {
            OGCBinaryWriter w = new OGCBinaryWriter(ww);
            WriteOGC(w);
            w.WriteAttributes(this);
        }
        /// <summary>
        /// Write the OpenGIS standard Well Known Binary format but not the BrireLix extensions.
        /// </summary>
        /// <param name="w"></param>
        public override void WriteOGC(OGCBinaryWriter w)
        {
            w.WriteGeometryTypeCode(GeometryCode);
            // The part count is written ahead of the parts, matching the count that ReadOGC
            // expects.
            w.Write(_Objects.Count);
            foreach (Geometry ob in _Objects)
            {
                ((LineStringZ)ob).WriteOGC(w);
            }
        }
        /// <summary>
        /// True if this is a null geometry (no vertices).
        /// </summary>
        public override bool IsNull
        {
            get { return _Objects.Count == 0; }
        }
        /// <summary>
        /// Parse a string representation.
        /// </summary>
        /// <param name="sp"></param>
        public override void FromString(StringParser sp)
        {
            if (!sp.PassGeoCode(GeometryType))
            {
                throw new SpatialVUException("Expected '" + GeometryType + "' in " + GeometryType + " representation");
            }
            if (!sp.Pass("("))
            {
                throw new SpatialVUException(
                        "Expected '(' after '" + GeometryType + "' in " + GeometryType + " representation");
            }
            // Parts parsed by an earlier call are discarded, so the result holds only what this
            // string contains.
            _Objects.Clear();
            do
            {
                // A missing inner "(" ends the list. "MULTILINESTRING Z ()" therefore parses to an
                // empty collection.
                if (!sp.Pass("("))
                {
                    break;
                }
                LineStringZ ls = new LineStringZ();
                do
                {
                    SPoint3D v = default(SPoint3D);
                    if (!v.FromString(sp))
                    {
                        // A point is optional only before the first vertex, so "()" yields a line
                        // with no vertices. A missing point after a comma is an error.
                        if (ls.VertexCount == 0)
                        {
                            break;
                        }
                        throw new SpatialVUException("Expected point in linestring representation in MultiLineStringZ");
                    }
                    ls.Add(v);
                } while (sp.Pass(","));
                if (!sp.Pass(")"))
                {
                    throw new SpatialVUException("Expected ')' in after line string MultiLineStringZ representation");
                }
                _Objects.Add(ls);
            } while (sp.Pass(","));
            if (!sp.Pass(")"))
            {
                throw new SpatialVUException("Expected ')' in MultiLineStringZ representation");
            }
        }
        /// <summary>
        /// Remove all objects from the collection.
        /// </summary>
        public void Clear()
        {
            base.Clear();
        }
        /// <summary>
        /// Construct a MultiLineString from a string.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static new MultiLineStringZ Parse(string s)
        {
            StringParser sp = new StringParser(s);
            MultiLineStringZ g = new MultiLineStringZ();
            g.FromString(sp);
            return g;
        }
        /// <summary>
        /// A collection with no points.
        /// </summary>
        public static new MultiLineStringZ Null
        {
            get { return new MultiLineStringZ(); }
        }
        /// <summary>
        /// Create a copy of the MultiLineString
        /// </summary>
        public override Geometry Clone()
        {
            // Each line is cloned, so edits to the copy never reach the lines of this collection.
            List<LineStringZ> copy = new List<LineStringZ>();
            foreach (LineStringZ ls in _Objects)
            {
                copy.Add(ls.Clone() as LineStringZ);
            }
            return MakeSame(new MultiLineStringZ(copy.ToArray()));
        }

        /// <summary>
        /// Output a string representation.
        /// </summary>
        /// <param name="sb"></param>
        public override void ToStringBuilder(StringBuilder sb)
        {
            sb.Append(GeometryType + "(");
            int i = 0;
            foreach (LineStringZ ls in _Objects)
            {
                if (i > 0)
                {
                    sb.Append(',');
                }
                sb.Append('(');
                for (int j = 0; j < ls.VertexCount; j++)
                {
                    if (j > 0)
                    {
                        sb.Append(',');
                    }
                    ls[j].ToStringBuilder(sb, " ");
                }
                sb.Append(')');
                i++;
            }
            sb.Append(')');
        }
        /// <summary>
        /// Output this string as a JSON array of arrays of vertices,
        /// representing this geometry in a MultiLineString.
        /// </summary>
        /// <returns></returns>
        public override string ToWebGLList()
        {
            StringBuilder sb = new StringBuilder();
            int i = 0;
            foreach (LineStringZ ls in _Objects)
            {
                if (i > 0)
                {
                    sb.Append(',');
                }
                i++;
                sb.Append(ls.ToWebGLList());
            }
            return sb.ToString();
        }
        /// <summary>
        /// Transform the geometry to an alternative affine device space.
        /// </summary>
        /// <param name="tx"></param>
        public override void TransformInPlace(AffineTransform tx)
        {
            foreach (LineStringZ ob in _Objects)
            {
                ob.TransformInPlace(tx);
            }
            MakeDirty();
        }
        /// <summary>
        /// Transform the geometry to an alternative affine device space.
        /// </summary>
        /// <param name="tx"></param>
        public override Geometry Transform(AffineTransform tx)
        {
            // Works on a clone so that this geometry is left unchanged.
            Geometry result = Clone();
            result.TransformInPlace(tx);
            return result.BaseObject();
        }
        /// <summary>
        /// Copy into a MultiPolygon using the edges of each polygon in this
        /// bag of LineStrings as the joined rings of the new polygon.
        /// </summary>
        /// <returns></returns>
        public override Geometry ToMultiPolygon()
        {
            // Each line becomes the outer ring of its own polygon. CloseInPlace supplies the
            // closing vertex when the line is open.
            MultiPolygonZ mp = new MultiPolygonZ();
            foreach (LineStringZ ls in _Objects)
            {
                PolygonZ p = new PolygonZ();
                p.OuterRing.LineVertices.AddRange(ls.LineVertices);
                p.OuterRing.CloseInPlace();
                mp.Add(p);
            }
            return MakeSame(mp);
        }
        /// <summary>
        /// Fast enumerator for shape vertices.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<SPoint3D> Vertices
        {
            get
            {
                foreach (LineStringZ s in _Objects)
                {
                    foreach (SPoint3D v in s.LineVertices)
                    {
                        yield return v;
                    }
                }
            }
        }
        /// <summary>
        /// Intersection operation.
        /// </summary>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public override Geometry Intersection(Geometry rhs)
        {
            // Both operands are brought into this geometry's SRID before any coordinates are
            // compared.
            rhs = rhs.TransformCoordinates(SRID);

            // TinZ and its subclasses handle the operation themselves, with this collection as
            // the argument.
            if (rhs.GetType() == typeof(TinZ) || rhs.GetType().IsSubclassOf(typeof(TinZ)))
            {
                return (rhs as TinZ).Intersection(this);
            }
            else if (rhs.GetType() == typeof(LineStringZ))
            {
                LineStringZ ls = rhs as LineStringZ;
                // Every segment of every line is tested against every segment of the other line.
                // Each hit is either a single point or a two-point overlapping piece.
                List<SPoint3D[]> parts = new List<SPoint3D[]>();
                foreach (LineStringZ trg in _Objects)
                {
                    for (int i = 0; i < trg.LineVertices.Count - 1; i++)
                    {
                        for (int j = 0; j < ls.LineVertices.Count - 1; j++)
                        {
                            SPoint3D[] its = GeometryOps.Intersection(
                                trg.LineVertices[i], trg.LineVertices[i + 1], ls.LineVertices[j], ls.LineVertices[j + 1]);
                            if (its != null)
                            {
                                parts.Add(its);
                            }
                        }
                    }
                }
                // remove duplicate, shorter points
                for (int i = parts.Count - 1; i >= 0; i--)
                {
                    if (parts[i].GetLength(0) == 1)
                    {
                        for (int j = i - 1; j >= 0; j--)
                        {
                            if (parts[i][0].PracticallyEqual(parts[j][0], Parameters.TheParameters.TOLERANCE3D) ||
                                (parts[j].GetLength(0) == 2 && parts[i][0].PracticallyEqual(parts[j][1], Parameters.TheParameters.TOLERANCE3D)))
                            {
                                parts.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }

                MultiPointZ mp = new MultiPointZ();
                MultiLineStringZ mls = new MultiLineStringZ();
                for (int i = 0; i < parts.Count; i++)
                {
                    if (parts[i].GetLength(0) == 1)
                    {
                        mp.AddPoint(new PointZ(parts[i][0]));
                    }
                    else
                    {
                        mls.Add(new LineStringZ(parts[i]));
                    }
                }
                if (mp.NumGeometries() == 0)
                {
                    if (mls.NumGeometries() == 0)
                    {
                        return MakeSame(new Geometry());
                    }
                    return MakeSame(mls);
                }
                else if (mls.NumGeometries() == 0)
                {
                    return MakeSame(mp);
                }
                GeometryCollection gc = new GeometryCollection();
                gc.Add(mp);
                gc.Add(mls);
                return MakeSame(gc);
            }
            else if (rhs.GetType() == typeof(MultiLineStringZ))
            {
                MultiLineStringZ mls = rhs as MultiLineStringZ;
                // The same all-pairs segment test as the LineStringZ case, run against every line
                // of the other collection.
                List<SPoint3D[]> parts = new List<SPoint3D[]>();
                foreach (LineStringZ trg in _Objects)
                {
                    for (int i = 0; i < trg.LineVertices.Count - 1; i++)
                    {
                        foreach (LineStringZ s in mls._Objects)
                        {
                            for (int j = 0; j < s.LineVertices.Count - 1; j++)
                            {
                                SPoint3D[] its = GeometryOps.Intersection(
                                    trg.LineVertices[i], trg.LineVertices[i + 1], s.LineVertices[j], s.LineVertices[j + 1]);
                                if (its != null)
                                {
                                    parts.Add(its);
                                }
                            }
                        }
                    }
                }
                // remove duplicate, shorter points
                for (int i = parts.Count - 1; i >= 0; i--)
                {
                    if (parts[i].GetLength(0) == 1)
                    {
                        for (int j = i - 1; j >= 0; j--)
                        {
                            if (parts[i][0].PracticallyEqual(parts[j][0], Parameters.TheParameters.TOLERANCE3D) ||
                                (parts[j].GetLength(0) == 2 && parts[i][0].PracticallyEqual(parts[j][1], Parameters.TheParameters.TOLERANCE3D)))
                            {
                                parts.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }

                MultiPointZ mp = new MultiPointZ();
                mls = new MultiLineStringZ();
                for (int i = 0; i < parts.Count; i++)
                {
                    if (parts[i].GetLength(0) == 1)
                    {
                        mp.AddPoint(new PointZ(parts[i][0]));
                    }
                    else
                    {
                        mls.Add(new LineStringZ(parts[i]));
                    }
                }
                if (mp.NumGeometries() == 0)
                {
                    if (mls.NumGeometries() == 0)
                    {
                        return MakeSame(new Geometry());
                    }
                    return MakeSame(mls);
                }
                else if (mls.NumGeometries() == 0)
                {
                    return MakeSame(mp);
                }
                GeometryCollection gc = new GeometryCollection();
                gc.Add(mp);
                gc.Add(mls);
                return MakeSame(gc);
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
                // An arc is compared as its line-string approximation.
                return this.Intersection((rhs as ArcZ).ToLineString());
            }
            return Clone();
        }
        /// <summary>
        /// Difference operation.
        /// </summary>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public override Geometry Difference(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);

            if (rhs.GetType().IsSubclassOf(typeof(TinZ)))
            {
                // Facets of the surface are indexed in an 8×8×8 grid over this geometry's bounds,
                // so each segment is tested only against nearby facets.
                FacetIndexer fi = new FacetIndexer(this.Bounds(), 8, 8, 8);
                fi.AddSurface(rhs as TinZ, true);
                MultiLineStringZ ths = this;
                MultiLineStringZ result = new MultiLineStringZ();
                LineStringZ ls = new LineStringZ();
                foreach (LineStringZ l in ths._Objects)
                {
                    for (int i = 0; i < l.VertexCount - 1; i++)
                    {
                        // The result comes in pairs of start and end points for the pieces of the
                        // segment outside the surface. The loop steps by two for this reason.
                        IList<SPoint3D> r = fi.IntersectionComplement(l[i], l[i + 1], true);
                        for (int j = 0; j < r.Count; j += 2)
                        {
                            if (ls.VertexCount == 0)
                            {
                                ls.Add(r[j]);
                                // A piece with identical ends adds only one vertex.
                                if (r[j] != r[j + 1])
                                {
                                    ls.Add(r[j + 1]);
                                }
                            }
                            else if (r[j] == ls[ls.VertexCount - 1])
                            {
                                if (r[j] != r[j + 1])
                                {
                                    ls.Add(r[j + 1]);
                                }
                            }
                            else
                            {
                                result.Add(ls);
                                ls = new LineStringZ();
                                ls.Add(r[j]);
                                if (r[j] != r[j + 1])
                                {
                                    ls.Add(r[j + 1]);
                                }
                            }
                        }
                    }
                }
                if (ls.VertexCount > 0)
                {
                    result.Add(ls);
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
        /// Union operation.
        /// </summary>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public override Geometry Union(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);

            if (rhs.GetType() == typeof(LineStringZ))
            {
                // Both the existing lines and the added ones are cloned, so the result shares no
                // line objects with either operand.
                MultiLineStringZ lhs = Clone() as MultiLineStringZ;
                lhs.Add(rhs.Clone() as LineStringZ);
                return MakeSame(lhs);
            }
            else if (rhs.GetType() == typeof(MultiLineStringZ))
            {
                MultiLineStringZ lhs = Clone() as MultiLineStringZ;
                MultiLineStringZ _rhs = rhs.Clone() as MultiLineStringZ;
                lhs._Objects.AddRange(_rhs._Objects);
                return MakeSame(lhs);
            }
            // For other types, both operands are wrapped unchanged in a plain collection.
            GeometryCollection rv = new GeometryCollection();
            rv.Add(this);
            rv.Add(rhs);
            return MakeSame(rv);
        }
        /// <summary>
        /// Symmetric difference operation.
        /// </summary>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public override Geometry SymmetricDifference(Geometry rhs)
        {
            return Union(rhs);
        }
        /// <summary>
        /// Computed the outline by applying a buffer of a given width.
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>        
        public override Geometry Buffer(double d)
        {
            ComplexZ plx = new ComplexZ();

            List<SPoint3D> l = new List<SPoint3D>();
            // Each vertex is replaced by an 8×8 sample of points on a spheroid with radius d on
            // every axis. The outline is then the boundary of the triangulated points. Segments
            // between vertices are not sampled.
            SPoint3D xp = new SPoint3D(d, 0, 0);
            SPoint3D yp = new SPoint3D(0, d, 0);
            SPoint3D zp = new SPoint3D(0, 0, d);
            foreach (SPoint3D v in Vertices)
            {
                l.AddRange(GeometryOps.SpheroidPoints(v, xp, yp, zp, 8, 8));
            }
            plx.TriangulatePoints(l, false);
            return MakeSame(plx.Boundary());
        }
        /// <summary>
        /// Return the outline of this geometry.
        /// </summary>
        /// <returns></returns>
        public override Geometry Boundary()
        {
            MultiPointZ mp = new MultiPointZ();
            foreach (LineStringZ ls in _Objects)
            {
                if (ls.IsClosed() != 1 && ls.VertexCount > 0)
                {
                    mp.Add(new PointZ(ls[0]));
                    if (ls.VertexCount > 1)
                    {
                        mp.Add(new PointZ(ls[ls.VertexCount - 1]));
                    }
                }
            }
            return MakeSame(mp);
        }
        ///<summary>
        /// Returns true if the given Geometry is "spatially equal" based on topology only.
        /// Note that dimension and spatial reference need not be equal to have
        /// "spatial equality".
        /// </summary>
        /// <param name="rhs"></param>
        public override int Equals(Geometry rhs)
        {
            // The base comparison runs first, so differing results there short-circuit before any
            // transform or sort.
            if (base.Equals(rhs) == 0)
            {
                return 0;
            }
            rhs = rhs.TransformCoordinates(SRID);

            MultiLineStringZ l = rhs as MultiLineStringZ;
            // Comparing the counts first avoids building canonical forms for collections that
            // cannot match.
            if (l.NumGeometries() != this.NumGeometries())
            {
                return 0;
            }
            // Canonical form sorts the lines by start point, so equality does not depend on the
            // order of the lines.
            l = l.CanonicalForm();
            MultiLineStringZ ths = this.CanonicalForm();
            for (int i = 0; i < l.NumGeometries(); i++)
            {
                if (ths[i].Equals(l[i]) == 0)
                {
                    return 0;
                }
            }
            return 1;
        }
        ///<summary>
        /// Returns true if the given Geometry is "spatially disjoint" based on topology only.
        /// Note that dimension and spatial reference need not be equal to be
        /// "spatially disjoint."
        /// </summary>
        /// <param name="rhs"></param>
        public override int Disjoint(Geometry rhs)
        {
            return base.Disjoint(rhs);
        }
        ///<summary>
        /// Returns true if the given Geometry is "spatially touches" based on topology only.
        /// Note that dimension and spatial reference need not be equal to be "spatially touches".
        /// </summary>
        /// <param name="rhs"></param>
        public override int Touches(Geometry rhs)
        {
            return base.Touches(rhs);
        }
        ///<summary>
        /// Returns true if the given Geometry is "spatially within" based on topology only.
        /// Note that dimension and spatial reference need not be equal to be "spatially within".
        /// </summary>
        /// <param name="rhs"></param>
        public override int Within(Geometry rhs)
        {
            return base.Within(rhs);
        }
        ///<summary>
        /// Returns true if the given Geometry is "spatially overlaps" based on topology only.
        /// Note that dimension and spatial reference need not be equal to be "spatially overlaps".
        /// </summary>
        /// <param name="rhs"></param>
        public override int Overlaps(Geometry rhs)
        {
            return base.Overlaps(rhs);
        }
        ///<summary>
        /// Returns true if the given Geometry is "spatially crosses"
        /// based on topology only. <BR><BR>
        /// Note that dimension and spatial reference need not be equal to be "spatially crosses".
        /// </summary>
        /// <param name="rhs"></param>
        public override int Crosses(Geometry rhs)
        {
            return base.Crosses(rhs);
        }
        /// <summary>
        /// Returns true if the given Geometry is "spatially intersects" based on topology only.
        /// Note that dimension and spatial reference need not be equal to be "spatially intersects".
        /// </summary>
        /// <param name="rhs"></param>
        public override int Intersects(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);

            if (rhs.GetType() == typeof(TinZ) || rhs.GetType().IsSubclassOf(typeof(TinZ)))
            {
                return rhs.Intersects(this);
            }
            else if (rhs.GetType() == typeof(LineStringZ))
            {
                // The bounding-box test rejects far-apart inputs before the all-pairs segment
                // loop.
                BoundingBox bb = this.Bounds();
                if (!bb.Intersects(rhs.Bounds()))
                {
                    return 0;
                }
                LineStringZ ls = rhs as LineStringZ;
                foreach (LineStringZ trg in _Objects)
                {
                    for (int i = 0; i < trg.LineVertices.Count - 1; i++)
                    {
                        for (int j = 0; j < ls.LineVertices.Count - 1; j++)
                        {
                            // Returns on the first crossing segment pair, so the worst case is the
                            // full product of the segment counts.
                            if (GeometryOps.Intersection(trg.LineVertices[i], trg.LineVertices[i + 1], ls.LineVertices[j], ls.LineVertices[j + 1]) != null)
                            {
                                return 1;
                            }
                        }
                    }
                }
                return 0;
            }
            else if (rhs.GetType() == typeof(MultiLineStringZ))
            {
                BoundingBox bb = this.Bounds();
                if (!bb.Intersects(rhs.Bounds()))
                {
                    return 0;
                }
                MultiLineStringZ mls = rhs as MultiLineStringZ;
                foreach (LineStringZ trg in _Objects)
                {
                    for (int i = 0; i < trg.LineVertices.Count - 1; i++)
                    {
                        foreach (LineStringZ s in mls._Objects)
                        {
                            for (int j = 0; j < s.LineVertices.Count - 1; j++)
                            {
                                if (GeometryOps.Intersection(trg.LineVertices[i], trg.LineVertices[i + 1], s.LineVertices[j], s.LineVertices[j + 1]) != null)
                                {
                                    return 1;
                                }
                            }
                        }
                    }
                }
                return 0;
            }
            else if (rhs.GetType() == typeof(MultiPointZ))
            {
                BoundingBox bb = this.Bounds();
                if (!bb.Intersects(rhs.Bounds()))
                {
                    return 0;
                }
                if (GeometryOps.PointsOnMultiLinestring3D((rhs as MultiPointZ).Vertices, this))
                {
                    return 1;
                }
                return 0;
            }
            else if (rhs.GetType() == typeof(PointZ))
            {
                BoundingBox bb = this.Bounds();
                if (!bb.Intersects(rhs.Bounds()))
                {
                    return 0;
                }
                foreach (LineStringZ trg in _Objects)
                {
                    if (GeometryOps.PointOnPolyline((rhs as PointZ)._Point3D, trg.LineVertices))
                    {
                        return 1;
                    }
                }
                return 0;
            }
            throw new SpatialVUException("Invalid geometry types in intersection: " + this.GetType().ToString() +
                ", " + rhs.GetType().ToString());
        }
        ///<summary>
        /// Returns true if the given Geometry is "spatially contains" based on topology only.
        /// Note that dimension and spatial reference need not be equal to be "spatially contains".
        /// </summary>
        /// <param name="rhs"></param>
        public override int Contains(Geometry rhs)
        {
            return base.Contains(rhs);
        }
        /// <summary>
        /// Tests if two geometries are spatially related 
        /// based upon a user specified DE-9IM intersection pattern.
        /// </summary>
        /// <param name="rhs"></param>
        /// <param name="patternMatrix"></param>
        public override int Relate(Geometry rhs, string patternMatrix)
        {
            return base.Relate(rhs, patternMatrix);
        }
        /// <summary>
        /// Returns an intersection pattern string for the given relationship.
        /// </summary>
        /// <param name="rhs"></param>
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
            else if (rhs.GetType() == typeof(PolygonZ))
            {
                return "FF1FF0103";
            }
            else if (rhs.GetType() == typeof(MultiPolygonZ))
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
            throw new SpatialVUException("Incompatible types in relation between " + GetType().Name + " and " + rhs.GetType().Name);
        }


        /// <summary>
        /// Returns the 2D distance between the two geometries.
        /// </summary>
        /// <param name="rhs"></param>
        public override double Distance(Geometry rhs)
        {
            rhs = rhs.BaseObject().TransformCoordinates(SRID);

            if (rhs.GetType() == typeof(TinZ) || rhs.GetType().IsSubclassOf(typeof(TinZ)))
            {
                return (rhs as TinZ).Distance(this);
            }
            else if (rhs.GetType() == typeof(LineStringZ))
            {
                // Squared distances are compared and the square root is taken once at the end. An
                // empty collection leaves double.MaxValue, whose root is returned.
                double lowest = double.MaxValue;
                foreach (LineStringZ src in _Objects)
                {
                    lowest = Math.Min(lowest, GeometryOps.SquareDistanceBetween(src, rhs as LineStringZ));
                }
                return Math.Sqrt(lowest);
            }
            else if (rhs.GetType() == typeof(MultiLineStringZ))
            {
                MultiLineStringZ mls = rhs as MultiLineStringZ;
                double lowest = double.MaxValue;
                foreach (LineStringZ src in _Objects)
                {
                    foreach (LineStringZ trg in mls._Objects)
                    {
                        lowest = Math.Min(lowest, GeometryOps.SquareDistanceBetween(src, trg));
                    }
                }
                return Math.Sqrt(lowest);
            }
            else if (rhs.GetType() == typeof(PointZ))
            {
                PointZ point = rhs as PointZ;
                double lowest = double.MaxValue;
                foreach (LineStringZ src in _Objects)
                {
                    lowest = Math.Min(lowest, GeometryOps.SquareDistanceBetween(point._Point3D, src));
                }
                return Math.Sqrt(lowest);
            }
            else if (typeof(GeometryCollection).IsInstanceOfType(rhs))
            {
                // Other collections compute the distance from their side, with this collection as
                // the argument.
                return rhs.Distance(this);
            }
            throw new NotSupportedException("Distance between " + this.GetType().ToString() + " and " + rhs.GetType().ToString() + " not supported");
        }
        /// <summary>
        /// Fit a 2d plane to the collection of points.
        /// </summary>
        /// <param name="normal">The normal to the plane is returned in this parameter.</param>
        /// <param name="centroid">The centroid of the cluster of points that the plane is being fitted to.</param>
        /// <returns></returns>
        public double FitPlane(ref SPoint3D normal, ref SPoint3D centroid)
        {
            return GeometryOps.FitPlane(this, ref normal, ref centroid);
        }
        /// <summary>
        /// Return a similar polyline with a canonical internal representation of vertices.
        /// </summary>
        /// <returns></returns>
        public MultiLineStringZ CanonicalForm()
        {
            MultiLineStringZ rv = new MultiLineStringZ();
            foreach (LineStringZ ls in _Objects)
            {
                rv.Add(ls.CanonicalForm());
            }
            // Sorting by start point gives a fixed order for Equals. The ordering itself is
            // defined by StartPointComparer.
            rv._Objects.Sort(new StartPointComparer());
            return rv;
        }
        /// <summary>
        /// Create a coordinate system transformation clone.
        /// </summary>
        /// <param name="newSrid"></param>
        /// <returns></returns>
        public override Geometry TransformCoordinates(int newSrid)
        {
            // The same SRID returns this instance, not a copy. Callers that modify the result also
            // modify this geometry.
            if (_SRID == newSrid)
            {
                return this;
            }
            CoordinateTransformation tx = new CoordinateTransformation(_SRID, newSrid);
            MultiLineStringZ rv = new MultiLineStringZ();
            rv._SRID = newSrid;

            foreach (Geometry g in _Objects)
            {
                // Each line is given the collection's SRID before it is transformed, so the
                // conversion starts from the collection's system. This also changes the SRID
                // stored on the original lines.
                g.SRID = this.SRID;
                rv._Objects.Add(g.TransformCoordinates(newSrid));
            }
            return rv;
        }
        /// <summary>
        /// Return the coordinate transformation specified.
        /// </summary>
        /// <param name="tx"></param>
        /// <returns></returns>
        public override Geometry TransformCoordinateSystem(CoordinateTransformation tx)
        {
            MultiLineStringZ rv = new MultiLineStringZ();
            foreach (Geometry g in _Objects)
            {
                // As in TransformCoordinates, the original lines have their SRID overwritten
                // before the transformation is applied.
                g.SRID = this.SRID;
                rv._Objects.Add(g.TransformCoordinateSystem(tx));
            }
            return MakeSame(rv);
        }
        /// <summary>
        /// Total number of vertices in all lines of the collection.
        /// </summary>
        public override int VertexCount
        {
            get
            {
                int vertexCount = 0;
                foreach (LineStringZ line in _Objects)
                {
                    vertexCount += line.VertexCount;
                }
                return vertexCount;
            }
        }
        /// <summary>
        /// Number of editable vertices in this geometry.
        /// </summary>
        public int EditableVertexCount
        {
            get
            {
                int vertexCount = 0;
                foreach (LineStringZ line in _Objects)
                {
                    vertexCount += line.VertexCount;
                }
                return vertexCount;
            }
        }
        /// <summary>
        /// Maps an index over the concatenated vertices of all lines to one line plus a local
        /// index. With lines of 3 and 4 vertices, index 5 gives the second line and local index 2.
        /// The index is passed by ref and rewritten to the local value.
        /// </summary>
        LineStringZ FindVertexSegment(ref int index)
        {
            int vertexCount = 0;
            int li;
            foreach (LineStringZ ls in _Objects)
            {
                // This is the position inside the current line once the vertices of all earlier
                // lines have been skipped.
                li = index - vertexCount;
                if (li < ls.VertexCount)
                {
                    index = li;
                    return ls;
                }
                vertexCount += ls.VertexCount;
            }
            // An empty collection has no line to return. Callers treat null as out of range.
            if (_Objects.Count == 0)
            {
                return null;
            }
            // Past the last vertex, the index is set to the last line's VertexCount. The callers'
            // check "index < line.VertexCount" then fails, so the edit is refused rather than
            // applied to the wrong vertex.
            index = this[_Objects.Count - 1].VertexCount;
            return this[_Objects.Count - 1];
        }

        /// <summary>
        /// Access a control vertex as an editable object.
        /// Indexing occurs in a concatenated fashion winding inside the loops.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public SPoint3D GetEditableVertex(int index)
        {
            LineStringZ line = FindVertexSegment(ref index);
            if (line != null && index < line.VertexCount)
            {
                return line[index];
            }
            throw new SpatialVUException("Index out of range");
        }
        /// <summary>
        /// Set a control vertex as an editable object. The editor is allowed to change the number
        /// of vertices in a simple polygon, but not the number of polygons when a multipolygon.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool SetEditableVertex(SPoint3D val, int index)
        {
            // The same concatenated indexing as GetEditableVertex. It returns false instead of
            // throwing when the index does not resolve to a vertex.
            LineStringZ line = FindVertexSegment(ref index);
            if (line != null && index < line.VertexCount)
            {
                line[index] = val;
                MakeDirty();
            }
            else
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Delete a control vertex as an editable object.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool DeleteEditableVertex(int index)
        {
            LineStringZ line = FindVertexSegment(ref index);
            if (line != null && index < line.VertexCount)
            {
                line.RemoveAt(index);
                MakeDirty();
            }
            else
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Insert a control vertex as an editable object.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool InsertEditableVertexBefore(SPoint3D val, int index)
        {
            // The index must point at an existing vertex. Because of this, the method cannot
            // append past the end of the last line.
            LineStringZ line = FindVertexSegment(ref index);
            if (line != null && index < line.VertexCount)
            {
                line.Insert(index, val);
                MakeDirty();
            }
            else
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Insert a control vertex as an editable object.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool InsertEditableVertexAfter(SPoint3D val, int index)
        {
            LineStringZ line = FindVertexSegment(ref index);
            if (line != null && index < line.VertexCount)
            {
                // Inserting at index + 1 places the new vertex after the addressed one. This is
                // valid even for the last vertex of a line, because List insertion at Count
                // appends.
                line.Insert(index + 1, val);
                MakeDirty();
            }
            else
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Fast enumerator for snapable shape vertices which are organised in several wind groups or parts (e.g. a multipolygon)
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IEnumerable<SPoint3D>> SnapableVertices
        {
            get
            {
                foreach (LineStringZ s in _Objects)
                {
                    // One group per line, so snapping can tell vertices of different lines apart.
                    yield return s.LineVertices;
                }
            }
        }
        /// <summary>
        /// Return the point at a given distance along the profile arc.
        /// </summary>
        /// <param name="distance"></param>
        /// <returns></returns>
        public override Geometry PointAtDistanceAlong(double distance)
        {
            // Returns an empty point rather than throwing when there are no lines.
            if (_Objects.Count == 0)
            {
                return MakeSame(new Point());
            }
            // The same walk as IndexAtDistanceAlong. The last line takes any remainder, so
            // distances outside the total length are left to LineStringZ.PointAtDistanceAlong.
            double xdist = distance;
            for (int i = 0; i < _Objects.Count; i++)
            {
                LineStringZ ls = this[i];
                if (i == _Objects.Count - 1)
                {
                    return ls.PointAtDistanceAlong(xdist);
                }
                else
                {
                    double length = ls.Length();
                    if (length < xdist)
                    {
                        xdist -= length;
                    }
                    else
                    {
                        return ls.PointAtDistanceAlong(xdist);
                    }
                }
            }
            return MakeSame(new Point());
        }
        /// <summary>
        /// Attempt to join linear elements up.
        /// </summary>
        public void LinkSegments()
        {
            // Joins open lines whose end points meet, reversing lines where needed so that the
            // vertex order runs continuously through each joined line.
            int j;
            LineStringZ ls, ss;
            int i = 0;
            // First pass: lines with no vertices are dropped, so the end-point lookups below never
            // index an empty line. The index only advances when nothing was removed.
            while (i < _Objects.Count)
            {
                LineStringZ ns = _Objects[i] as LineStringZ;
                if (ns.VertexCount == 0)
                {
                    _Objects.RemoveAt(i);
                }
                else if (ns.IsClosed() == 1 && ns.VertexCount == 3)
                {
                    ns.RemoveAt(2);
                    i++;
                }
                else
                {
                    i++;
                }
            }
            // A fixed absolute tolerance, in coordinate units, for deciding that two end points
            // coincide. It is independent of Parameters.TheParameters.TOLERANCE3D.
            double tol = 0.000001;

            for (i = 0; i < _Objects.Count - 1; i++)
            {
                ls = _Objects[i] as LineStringZ;
                // Closed lines are never extended, and they are skipped as join candidates as
                // well.
                if (ls.IsClosed() != 1)
                {
                    j = i + 1;
                    while (j < _Objects.Count)
                    {
                        ss = _Objects[j] as LineStringZ;
                        if (ss.IsClosed() == 1)
                        {
                            j++;
                        }
                        else if (ls[0].PracticallyEqual(ss[0], tol))
                        {
                            ls.Reverse();
                            ls.VertexList.AddRange(ss.VertexList);
                            RemoveAt(j);
                            // ls has grown, so lines already rejected may now touch its new end.
                            // The scan restarts from the line just after i.
                            j = i + 1;
                        }
                        else if (ls[0].PracticallyEqual(ss[ss.VertexCount - 1], tol))
                        {
                            ls.Reverse();
                            ss.Reverse();
                            ls.VertexList.AddRange(ss.VertexList);
                            RemoveAt(j);
                            j = i + 1;
                        }
                        else if (ls[ls.VertexCount - 1].PracticallyEqual(ss[0], tol))
                        {
                            ls.VertexList.AddRange(ss.VertexList);
                            RemoveAt(j);
                            j = i + 1;
                        }
                        else if (ls[ls.VertexCount - 1].PracticallyEqual(ss[ss.VertexCount - 1], tol))
                        {
                            ss.Reverse();
                            ls.VertexList.AddRange(ss.VertexList);
                            RemoveAt(j);
                            j = i + 1;
                        }
                        else
                        {
                            j++;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Computes the 2D length at a point by index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override double LengthAtIndex(double index)
        {
            // Index is a fractional position over the concatenated vertices of all lines. Fewer
            // than two vertices in total means there is no length to measure.
            int count = VertexCount;
            if (count < 2)
            {
                return 0;
            }
            // Negative indices count back from the end. With 7 vertices, -2 becomes 5.
            while (index < 0)
            {
                index += count;
            }
            // Indices past the end are clamped to the last vertex.
            if (index > count - 1)
            {
                index = count - 1;
            }
            
            double rv = 0.0;
            foreach (LineStringZ ls in Objects)
            {
                // The remaining index falls inside this line, including any fraction. The lengths
                // of all earlier lines are added on. Gaps between lines add nothing.
                if (index < ls.VertexCount)
                {
                    return ls.LengthAtIndex(index) + rv;
                }
                rv += ls.Length();
                index -= ls.VertexCount;
            }
            return rv;
        }
        /// <summary>
        /// Return index along the profile arc at a given distance.
        /// </summary>
        /// <param name="distance"></param>
        /// <returns></returns>
        public override double IndexAtDistanceAlong(double distance)
        {
            // An empty collection maps every distance to index 0.
            if (_Objects.Count == 0)
            {
                return 0.0;
            }
            // The distance is consumed line by line. The last line receives whatever remains, so
            // distances beyond the total length, and negative ones, are resolved by
            // LineStringZ.IndexAtDistanceAlong.
            double xdist = distance;
            int basev = 0;
            for (int i = 0; i < _Objects.Count; i++)
            {
                LineStringZ ls = this[i];
                if (i == _Objects.Count - 1)
                {
                    return basev + ls.IndexAtDistanceAlong(xdist);
                }
                else
                {
                    double length = ls.Length();
                    // A distance exactly equal to a line's length resolves to that line's end
                    // rather than the next line's start.
                    if (length < xdist)
                    {
                        xdist -= length;
                    }
                    else
                    {
                        return basev + ls.IndexAtDistanceAlong(xdist);
                    }
                }
                // This is the offset of the next line's first vertex in the concatenated index.
                // With lines of 3 and 4 vertices, the second line starts at 3.
                basev += ls.VertexCount;
            }
            return 0.0;
        }
        /// <summary>
        /// Return the point at a given distance along the collection together with a cross direction.
        /// The cross direction is a vector heading across this direction, in a counter-clockwise sense.
        /// </summary>
        /// <param name="distance"></param>
        /// <returns>Same geometry type and coordinate system, cleaned out of empty parts.</returns>
        public override Geometry PointAtDistanceAlongside(double distance, SPoint3D crossDirection)
        {
            if (_Objects.Count == 0)
            {
                return MakeSame(new Point());
            }
            // The same walk as PointAtDistanceAlong. The cross direction is filled in by the line
            // that the distance falls on.
            double xdist = distance;
            for (int i = 0; i < _Objects.Count; i++)
            {
                LineStringZ ls = this[i];
                if (i == _Objects.Count - 1)
                {
                    return ls.PointAtDistanceAlongside(xdist, crossDirection);
                }
                else
                {
                    double length = ls.Length();
                    if (length < xdist)
                    {
                        xdist -= length;
                    }
                    else
                    {
                        return ls.PointAtDistanceAlongside(xdist, crossDirection);
                    }
                }
            }
            return MakeSame(new Point());
        }
        /// <summary>
        /// Thin out structures that are close together according to the testing regimen
        /// used by cartographers for map features (point vs points and lines).
        /// 'Thinning' is an iterative process that completely removes structures 
        /// which are too close.
        /// In the case of point geometries, the points are completely removed.
        /// In the case of line geometries, double vertices are removed. This method
        /// can return empty geometry.
        /// </summary>
        /// <param name="tolerance">A tolerance distance which is used to separate the structures.</param>
        /// <returns>Same geometry type which may have had parts removed. 
        /// Parts may be completely removed. If the result will not have parts,
        /// an empty geometry is returned rather than null.</returns>
        public override Geometry Thin(double tolerance)
        {
            MultiLineStringZ rv = new MultiLineStringZ();
            foreach (LineStringZ g in _Objects)
            {
                // Each line is thinned on its own. Closeness between different lines is not
                // considered.
                rv.Add(g.Thin(tolerance));
            }
            return MakeSame(rv);
        }
        /// <summary>
        /// Reverse the line in situ.
        /// </summary>
        public void Reverse()
        {
            // Each line is reversed in place, but the order of the lines in the collection stays
            // the same.
            foreach (LineStringZ str in _Objects)
            {
                str.Reverse();
            }
        }
        /// <summary>
        /// Return the first segment of the profile arc.
        /// </summary>
        /// <returns>Same geometry type and coordinate system.</returns>
        public override Geometry StartSegment()
        {
            if (_Objects.Count > 0)
            {
                // The first segment of the first line in collection order.
                return MakeSame(_Objects[0].StartSegment());
            }
            return MakeSame(new Geometry());
        }
        /// <summary>
        /// Return the end segment of the profile arc.
        /// </summary>
        /// <returns>Same geometry type and coordinate system.</returns>
        public override Geometry EndSegment()
        {
            if (_Objects.Count > 0)
            {
                return MakeSame(_Objects[_Objects.Count - 1].EndSegment());
            }
            return MakeSame(new Geometry());
        }
        /// <summary>
        /// Project a 3D geometry into 2D space 
        /// (without changing the spatial reference: use TransformOrtho2D 
        /// if that is also required).
        /// </summary>
        /// <returns></returns>
        public override Geometry Project2D()
        {
            // The result is the 2D collection type. Its lines come from each LineStringZ's own
            // projection.
            MultiLineString result = new MultiLineString();
            foreach (LineStringZ ls in _Objects)
            {
                result.Add(ls.Project2D());
            }
            return MakeSame(result);
        }
        /// <summary>
        /// Return a copy of this geometry clipped down to the part
        /// lying below a specified plane.
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="value"></param>
        /// <param name="close"></param>
        /// <returns></returns>
        public MultiLineStringZ ClipPlane(SPoint3D dir, double value, bool close)
        {
            MultiLineStringZ rv = new MultiLineStringZ();
            foreach (LineStringZ ls in _Objects)
            {
                // A line may be split into several pieces by the plane. All pieces are collected
                // flat into one collection.
                rv._Objects.AddRange(ls.ClipPlane(dir, value, close)._Objects);
            }
            return rv;
        }
        /// <summary>
        /// Return the area of the integrand.
        /// </summary>
        /// <returns></returns>
        public double AreaBelowPlane(SPoint3D dir, double value)
        {
            double area = 0.0;
            foreach (LineStringZ ls in _Objects)
            {
                // The total is the sum over the lines, each computed independently.
                area += ls.AreaBelowPlane(dir, value);
            }
            return area;
        }

        /// <summary>
        /// Orders lines by their first vertex so that two collections holding the same lines in a
        /// different order line up index by index in Equals. Lines with no vertices sort ahead of
        /// lines that have them.
        /// </summary>
        private sealed class StartPointComparer : IComparer<Geometry>
        {
            public int Compare(Geometry a, Geometry b)
            {
                LineStringZ _a = a as LineStringZ;
                LineStringZ _b = b as LineStringZ;

                if (_a.VertexCount == 0)
                {
                    if (_b.VertexCount == 0)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }
                }

                if (_b.VertexCount == 0)
                {
                    return 1;
                }

                // Only the first vertex is compared, so two different lines that start at the same
                // point compare equal and keep no defined order between them.
                return SPoint3D.LexicalCompare(_a[0], _b[0]);
            }
        }
    }
}
