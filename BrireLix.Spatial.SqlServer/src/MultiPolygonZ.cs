/*
 * Holds a collection of 3D polygons (PolygonZ) in the inherited _Objects list and implements
 * geometry operations over it, mostly by looping over the member polygons and summing or gathering
 * their results. FromString/Parse and ToStringBuilder handle the text form, and ReadOGC/WriteOGC
 * handle a binary form laid out as type code, polygon count, then each polygon. Set operations
 * convert the other operand to this SRID, dispatch on its exact runtime type and run through
 * ProjectionContext, mostly via the BooleanOperation overloads. FromLineStrings builds polygons
 * from loose rings by nesting their planar projections. The IVertexEditable members map one flat
 * vertex index onto a member polygon, and methods that change vertices call MakeDirty afterwards.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Data.SqlTypes;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    [Serializable]
    public partial class MultiPolygonZ : GeometryCollection, IVertexEnumerable, IVertexSnapable, IVertexEditable
    {


        public MultiPolygonZ()
            : base()
        {

        }

        /// <summary>
        /// The given polygons are added to the list as they are, not cloned, so later changes to
        /// them show through this collection.
        /// </summary>
        public MultiPolygonZ(params PolygonZ[] items)
            : base()
        {
            _Objects.AddRange(items);
        }

        /// <summary>
        /// Each outer array element holds the vertex arrays for one polygon and is passed whole to
        /// the PolygonZ constructor, so the result has polyVerts.Length polygons in the same order.
        /// </summary>
        public MultiPolygonZ(double[][][][] polyVerts)
            : base()
        {
            for (int i = 0; i < polyVerts.Length; i++)
            {
                _Objects.Add(new PolygonZ(polyVerts[i]));
            }

        }


        public override int Dimension
        {
            get
            {
                return base.Dimension;
            }
        }

        /// <summary>
        /// Returns 1 when the collection holds no polygons (IsNull) and 0 otherwise, following the
        /// int-valued style of the other predicates.
        /// </summary>
        public override int IsEmpty()
        {
            return IsNull ? 1 : 0;
        }

        /// <summary>
        /// Reports 1 for every collection without examining its polygons.
        /// </summary>
        public override int IsSimple()
        {
            return 1;
        }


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
        /// Averages the member centroids, weighting each by its polygon's Length(). For example,
        /// lengths 4 and 12 with centroids (0,0,0) and (4,0,0) give (0*4 + 4*12)/16 = (3,0,0). When
        /// the total weight is zero, including an empty collection, the unscaled sum is kept, so an
        /// empty collection yields a PointZ at the default SPoint3D.
        /// </summary>
        public override Geometry Centroid()
        {
            SPoint3D p = new SPoint3D();
            double l;
            double t = 0;
            foreach (PolygonZ pgon in this._Objects)
            {
                l = pgon.Length();
                p += pgon.Centroid().UnderlyingPoint * l;
                t += l;
            }
            if (t != 0)
                p = p / t;
            return MakeSame(new PointZ(p));
        }

        /// <summary>
        /// Delegates to the first polygon only, so the collection must hold at least one polygon;
        /// the SRID is copied over because the member's own SRID may differ.
        /// </summary>
        public override Geometry PointOnSurface()
        {
            Geometry result = this[0].PointOnSurface();
            result.SRID = this.SRID;
            return result;
        }

        public void Add(PolygonZ obj)
        {
            base.Add(obj);
        }

        private void RefreshBounds(BoundingBox a)
        {
            base.UpdateBounds(a);
        }

        public void Remove(PolygonZ obj)
        {
            base.Remove(obj);
        }

        public void RemoveAt(int index)
        {
            base.RemoveAt(index);
        }


        public int Count
        {
            get
            {
                return base.Count;
            }
        }

        /// <summary>
        /// The cast assumes every stored object is a PolygonZ; the typed Add and the readers in
        /// this class only ever insert PolygonZ instances.
        /// </summary>
        public PolygonZ this[int index]
        {
            get
            {
                return (PolygonZ)base[index];
            }
        }

        public PolygonZ GetItem(int index)
        {
            return (PolygonZ)base[index];
        }


        /// <summary>
        /// Replaces the vertex list of every exterior and interior ring with a distance-filtered
        /// copy. The rings are written through their fields rather than through polygon methods, so
        /// MakeDirty is needed at the end to mark the collection as changed.
        /// </summary>
        public override void FilterDistanceInPlace(double tolerance)
        {
            foreach (PolygonZ poly in _Objects)
            {
                poly._ExteriorRing.LineVertices = GeometryOps.FilterDistance(poly._ExteriorRing.LineVertices, tolerance);
                foreach (LineStringZ l in poly._InteriorRings)
                {
                    l.LineVertices = GeometryOps.FilterDistance(l.LineVertices, tolerance);
                }
            }
            MakeDirty();
        }


        /// <summary>
        /// Adds up the member areas without merging overlaps, so area shared by two polygons is
        /// counted once for each of them.
        /// </summary>
        public override double Area()
        {
            double ret = 0;
            foreach (PolygonZ t in _Objects)
            {
                ret += t.Area();
            }
            return ret;

        }

        public override GeometryTypeCode GeometryCode
        {
            get
            {
                return GeometryTypeCode.MULTIPOLYGON_Z;
            }
        }

        public override int NumGeometries()
        {
            return _Objects.Count;
        }

        /// <summary>
        /// Uses 1-based numbering: GeometryN(1) returns the first polygon, and an index of 0 falls
        /// outside the list. The as-cast gives null for a stored object that is not a PolygonZ.
        /// </summary>
        public PolygonZ GeometryN(int index)
        {
            return _Objects[index - 1] as PolygonZ;
        }

        #region IGeometry Members

        /// <summary>
        /// Reads the OGC body first and the attributes after it, matching the order Write produces.
        /// </summary>
        public override void Read(BinaryReader rr)
        {
            OGCBinaryReader r = new OGCBinaryReader(rr, false);
            ReadOGC(r);
            r.ReadAttributes(this);
        }

        /// <summary>
        /// The current contents are cleared before reading, so a read replaces the polygons rather
        /// than appending to them. The stored type code must match MULTIPOLYGON_Z and a negative
        /// count is rejected; each polygon then reads its own rings in sequence.
        /// </summary>
        public override void ReadOGC(OGCBinaryReader r)
        {
            MakeDirty();
            _Objects.Clear();
            r.ExpectGeometryTypeCode(this.GeometryCode);
            int numPolys = r.ReadInt32();
            if (numPolys < 0)
                throw new SpatialVUException("Invalid polygon count in MultiPolygonZ binary representation");
            for (int i = 0; i < numPolys; i++)
            {
                PolygonZ t = new PolygonZ();
                t.ReadOGC(r);
                _Objects.Add(t);
            }
            MakeDirty();
        }

        public override void Write(BinaryWriter ww)
        {
            OGCBinaryWriter w = new OGCBinaryWriter(ww);
            WriteOGC(w);
            w.WriteAttributes(this);
        }

        /// <summary>
        /// Writes the type code, the polygon count and then each polygon, the exact layout ReadOGC
        /// expects, so the two must change together.
        /// </summary>
        public override void WriteOGC(OGCBinaryWriter w)
        {
            w.WriteGeometryTypeCode(this.GeometryCode);
            w.Write(_Objects.Count);
            foreach (PolygonZ t in _Objects)
            {
                t.WriteOGC(w);
            }
        }

        #endregion
        #region INullable Members


        /// <summary>
        /// A collection counts as null exactly when it has no polygons, so an empty collection and
        /// Null are indistinguishable.
        /// </summary>
        public override bool IsNull
        {
            get
            {
                return _Objects.Count == 0;
            }
        }

        #endregion


        /// <summary>
        /// Accepts the type keyword followed by "((x y z, ...), (hole...)), ((...))": each polygon
        /// is a parenthesised list of rings, exterior first. If no "(" follows where a polygon
        /// should start, the loop stops and only the closing ")" is expected, so "TYPE()" parses to
        /// zero polygons. Any polygons already present are discarded.
        /// </summary>
        public override void FromString(StringParser sp)
        {
            if (!sp.PassGeoCode(GeometryType))
                throw new SpatialVUException("Expected '" + GeometryType + "' in MultiPolygonZ representation");
            if (!sp.Pass("("))
                throw new SpatialVUException("Expected '(' after '" + GeometryType + "' in MultiPolygonZ representation");
            this._Objects.Clear();
            do
            {
                if (!sp.Pass("("))
                    break;
                // The new polygon's exterior ring is emptied before parsing, so only the points
                // read from the text end up in it.
                PolygonZ PolyZ = new PolygonZ();
                (PolyZ.ExteriorRing() as LineStringZ).Clear();
                if (!sp.Pass("("))
                    throw new SpatialVUException("Expected '(' before Exterior ring in polygon in MultiPolygonZ representation");
                do
                {
                    SPoint3D p = new SPoint3D();
                    if (!p.FromString(sp))
                    {
                        // A ring with no points at all, as in "(())", is accepted; a point that
                        // fails to parse after at least one good point is an error.
                        if (PolyZ.ExteriorRing().VertexCount == 0)
                            break;
                        throw new SpatialVUException("Expected point in exterior ring in PolygonZ in MultiPolygonZ representation");
                    }
                    (PolyZ.ExteriorRing() as LineStringZ).Add(p);
                } while (sp.Pass(","));
                if (!sp.Pass(")"))
                    throw new SpatialVUException("Expected ')' after exterior ring in PolygonZ in MultiPolygonZ representation");
                // Interior rings follow the exterior ring, each introduced by a comma.
                PolyZ.InteriorRings.Clear();
                while (sp.Pass(","))
                {
                    if (!sp.Pass("("))
                        throw new SpatialVUException("Expected '(' after ',' in PolygonZ in MultiPolygonZ representation");
                    LineStringZ l = new LineStringZ();
                    do
                    {
                        SPoint3D p = new SPoint3D();
                        if (!p.FromString(sp))
                        {
                            if (l.VertexCount == 0)
                                break;
                            throw new SpatialVUException("Expected point in interior ring in PolygonZ in MultiPolygonZ representation");
                        }
                        l.Add(p);
                    } while (sp.Pass(","));
                    // The ring is stored before its closing ")" is checked, so a missing ")"
                    // throws after the ring has already been attached to the unfinished polygon.
                    PolyZ.InteriorRings.Add(l);
                    if (!sp.Pass(")"))
                        throw new SpatialVUException("Expected ')' after interior ring in PolygonZ in MultiPolygonZ representation");
                }
                if (!sp.Pass(")"))
                    throw new SpatialVUException("Expected ')' at end of PolygonZ in MultiPolygonZ representation");
                this._Objects.Add(PolyZ);
            } while (sp.Pass(","));
            if (!sp.Pass(")"))
                throw new SpatialVUException("Expected ')' at end of  MultiPolygonZ representation");
        }

        /// <summary>
        /// Parses into a fresh instance; any syntax error surfaces as a SpatialVUException from
        /// FromString.
        /// </summary>
        public static MultiPolygonZ Parse(string s)
        {
            StringParser sp = new StringParser(s);
            MultiPolygonZ p = new MultiPolygonZ();
            p.FromString(sp);
            return p;
        }

        /// <summary>
        /// Each access creates a new empty instance, so callers may modify the result without
        /// affecting others.
        /// </summary>
        public static MultiPolygonZ Null
        {
            get
            {
                return new MultiPolygonZ();
            }
        }

        /// <summary>
        /// Deep copy: each polygon is cloned on its own, so the copy shares no ring objects with
        /// the source.
        /// </summary>
        public override Geometry Clone()
        {
            List<PolygonZ> res = new List<PolygonZ>();
            foreach (PolygonZ p in _Objects)
            {
                res.Add(p.Clone() as PolygonZ);
            }
            return MakeSame(new MultiPolygonZ(res.ToArray()));
        }

        /// <summary>
        /// Writes the same nesting FromString reads: polygons separated by ',', each as
        /// "((exterior)" followed by ", (hole)" for every interior ring and a closing ")". For
        /// example, one square with one hole gives "TYPE(((a,b,c,d,a), (e,f,g,e)))", where each
        /// point is written with space-separated coordinates.
        /// </summary>
        public override void ToStringBuilder(StringBuilder sb)
        {
            sb.Append(GeometryType + "(");
            int i, r, j;
            int n = 0;
            LineStringZ l;
            SPoint3D p;
            foreach (PolygonZ poly in _Objects)
            {
                if (n > 0)
                {
                    sb.Append(',');
                }
                sb.Append("((");
                l = poly.ExteriorRing() as LineStringZ;
                for (i = 0; i < l.VertexCount; i++)
                {
                    if (i > 0)
                        sb.Append(',');
                    p = l[i];
                    p.ToStringBuilder(sb, " ");
                }
                sb.Append(")");
                for (j = 0; j < poly.NumInteriorRings(); j++)
                {
                    sb.Append(", ");
                    sb.Append('(');
                    // InteriorRingN is 1-based, hence j + 1.
                    l = poly.InteriorRingN(j + 1) as LineStringZ;
                    for (r = 0; r < l.VertexCount; r++)
                    {
                        if (r > 0)
                            sb.Append(',');
                        p = l[r];
                        p.ToStringBuilder(sb, " ");
                    }
                    sb.Append(")");

                }
                sb.Append(")");
                n++;
            }
            sb.Append(")");
        }


        /// <summary>
        /// The other operand is reduced to its base object and converted to this SRID first, so
        /// bounds and coordinates compare in one system. Disjoint bounds give an empty PolygonZ
        /// straight away. Types are matched exactly with GetType(), so a subclass of a listed type
        /// falls through to the empty result at the end; 2D types are lifted with Project3D and
        /// arcs are converted to line strings and dispatched again.
        /// </summary>
        public override Geometry Intersection(Geometry rhs)
        {
            rhs = rhs.BaseObject().TransformCoordinates(SRID);
            if (!Bounds().Intersects(rhs.Bounds()))
                return MakeSame(new PolygonZ());
            if (rhs.GetType() == typeof(PolygonZ))
                return BooleanOperation(rhs as PolygonZ, true, true);
            if (rhs.GetType() == typeof(MultiPolygonZ))
                return BooleanOperation(rhs as MultiPolygonZ, true, true);
            if (rhs.GetType() == typeof(LineStringZ))
                return BooleanOperation(rhs as LineStringZ, true);
            if (rhs.GetType() == typeof(MultiLineStringZ))
                return BooleanOperation(rhs as MultiLineStringZ, true);
            // Points and multipoints bypass BooleanOperation; both operands are registered with
            // one ProjectionContext before either is projected, and the intersection of the
            // projected forms is mapped back with ReverseProject.
            if (rhs.GetType() == typeof(MultiPointZ))
            {
                ProjectionContext context = new ProjectionContext();
                context.Add(this);
                context.Add(rhs);
                return MakeSame(context.ReverseProject(context.Project(this).Intersection(context.Project(rhs))));
            }
            if (rhs.GetType() == typeof(PointZ))
            {
                ProjectionContext context = new ProjectionContext();
                context.Add(this);
                context.Add(rhs);
                return MakeSame(context.ReverseProject(context.Project(this).Intersection(context.Project(rhs))));
            }
            if (rhs.GetType() == typeof(ArcZ))
                return Intersection((rhs as ArcZ).ToLineString());
            if (rhs.GetType() == typeof(Polygon))
                return BooleanOperation(rhs.Project3D() as PolygonZ, true, true);
            if (rhs.GetType() == typeof(MultiPolygon))
                return BooleanOperation(rhs.Project3D() as MultiPolygonZ, true, true);
            if (rhs.GetType() == typeof(LineString))
                return BooleanOperation(rhs.Project3D() as LineStringZ, true);
            if (rhs.GetType() == typeof(MultiLineString))
                return BooleanOperation(rhs.Project3D() as MultiLineStringZ, true);
            if (rhs.GetType() == typeof(MultiPoint))
            {
                ProjectionContext context = new ProjectionContext();
                context.Add(this);
                context.Add(rhs.Project3D());
                return MakeSame(context.ReverseProject(context.Project(this).Intersection(context.Project(rhs))));
            }
            if (rhs.GetType() == typeof(Point))
            {
                ProjectionContext context = new ProjectionContext();
                context.Add(this);
                context.Add(rhs.Project3D());
                return MakeSame(context.ReverseProject(context.Project(this).Intersection(context.Project(rhs))));
            }
            if (rhs.GetType() == typeof(Arc))
                return Intersection((rhs as Arc).ToLineString().Project3D());
            return MakeSame(new PolygonZ());
        }


        /// <summary>
        /// Only areal operands can remove area, so every non-polygon type returns an unchanged copy
        /// of this collection.
        /// </summary>
        public override Geometry Difference(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            if (rhs.GetType() == typeof(PolygonZ))
                return BooleanOperation(rhs as PolygonZ, true, false);
            if (rhs.GetType() == typeof(MultiPolygonZ))
                return BooleanOperation(rhs as MultiPolygonZ, true, false);
            if (rhs.GetType() == typeof(Polygon))
                return BooleanOperation(rhs.Project3D() as PolygonZ, true, false);
            if (rhs.GetType() == typeof(MultiPolygon))
                return BooleanOperation(rhs.Project3D() as MultiPolygonZ, true, false);
            return Clone();
        }

        /// <summary>
        /// Line operands produce a collection of this copy plus the line part that BooleanOperation
        /// returns with rightInside false, which is the line minus the polygons. Unlisted types are
        /// paired unchanged with this copy in a plain GeometryCollection.
        /// </summary>
        public override Geometry Union(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            if (rhs.GetType() == typeof(PolygonZ))
                return BooleanOperation(rhs as PolygonZ, false, false);
            if (rhs.GetType() == typeof(MultiPolygonZ))
                return BooleanOperation(rhs as MultiPolygonZ, false, false);
            if (rhs.GetType() == typeof(LineStringZ))
                return MakeSame(new GeometryCollection(Clone(), BooleanOperation(rhs as LineStringZ, false)));
            if (rhs.GetType() == typeof(MultiLineStringZ))
                return MakeSame(new GeometryCollection(Clone(), BooleanOperation(rhs as MultiLineStringZ, false)));
            if (rhs.GetType() == typeof(ArcZ))
                return Union((rhs as ArcZ).ToLineString());
            if (rhs.GetType() == typeof(Polygon))
                return BooleanOperation(rhs.Project3D() as PolygonZ, false, false);
            if (rhs.GetType() == typeof(MultiPolygon))
                return BooleanOperation(rhs.Project3D() as MultiPolygonZ, false, false);
            if (rhs.GetType() == typeof(LineString))
                return MakeSame(new GeometryCollection(Clone(), BooleanOperation(rhs.Project3D() as LineStringZ, false)));
            if (rhs.GetType() == typeof(MultiLineString))
                return MakeSame(new GeometryCollection(Clone(), BooleanOperation(rhs.Project3D() as MultiLineStringZ, false)));
            if (rhs.GetType() == typeof(Arc))
                return Union((rhs as Arc).ToLineString().Project3D());
            return MakeSame(new GeometryCollection(Clone(), rhs.Clone()));
        }

        /// <summary>
        /// Areal and linear operands go through one shared ProjectionContext; point operands add no
        /// area or length, so the result is their union with this collection. Any type not listed
        /// throws.
        /// </summary>
        public override Geometry SymmetricDifference(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            if (rhs.GetType() == typeof(PolygonZ) || rhs.GetType() == typeof(MultiPolygonZ))
            {
                ProjectionContext context = new ProjectionContext();
                context.Add(this);
                context.Add(rhs);
                return MakeSame(context.ReverseProject(context.Project(this).SymmetricDifference(context.Project(rhs))));
            }
            if (rhs.GetType() == typeof(Polygon) || rhs.GetType() == typeof(MultiPolygon))
            {
                ProjectionContext context = new ProjectionContext();
                context.Add(Project3D());
                context.Add(rhs.Project3D());
                return MakeSame(context.ReverseProject(context.Project(this).SymmetricDifference(context.Project(rhs))));
            }
            if (rhs.GetType() == typeof(LineStringZ) || rhs.GetType() == typeof(MultiLineStringZ))
            {
                ProjectionContext context = new ProjectionContext();
                context.Add(this);
                context.Add(rhs);
                return MakeSame(context.ReverseProject(context.Project(this).SymmetricDifference(context.Project(rhs))));
            }
            if (rhs.GetType() == typeof(LineString) || rhs.GetType() == typeof(MultiLineString))
            {
                ProjectionContext context = new ProjectionContext();
                context.Add(Project3D());
                context.Add(rhs.Project3D());
                return MakeSame(context.ReverseProject(context.Project(this).SymmetricDifference(context.Project(rhs))));
            }
            if (rhs.GetType() == typeof(MultiPoint))
                return Union(rhs);
            if (rhs.GetType() == typeof(Point))
                return Union(rhs);
            if (rhs.GetType() == typeof(Arc))
                return SymmetricDifference((rhs as Arc).ToLineString());
            if (rhs.GetType() == typeof(MultiPointZ))
                return Union(rhs);
            if (rhs.GetType() == typeof(PointZ))
                return Union(rhs);
            if (rhs.GetType() == typeof(ArcZ))
                return SymmetricDifference((rhs as ArcZ).ToLineString());
            throw new SpatialVUException("Incompatible types in symdifference between " + GetType().Name + " and " + rhs.GetType().Name);
        }

        /// <summary>
        /// Only this geometry is registered with the context; the buffer runs on the projected form
        /// with distance d and is mapped back.
        /// </summary>
        public override Geometry Buffer(double d)
        {
            ProjectionContext context = new ProjectionContext();
            context.Add(Project3D());
            return MakeSame(context.ReverseProject(context.Project(this).Buffer(d)));
        }

        /// <summary>
        /// The two flags select the operation. (true,true) gives this ∩ rhs, (true,false) gives
        /// this − rhs, (false,true) gives rhs ∩ this and (false,false) gives the symmetric
        /// difference. The early exit on disjoint bounds applies only to the intersection case; the
        /// other cases still run through the projection.
        /// </summary>
        public Geometry BooleanOperation(PolygonZ rhs, bool leftInside, bool rightInside)
        {
            if (!Bounds().Intersects(rhs.Bounds()))
                if (leftInside && rightInside)
                    return MakeSame(new PolygonZ());
            ProjectionContext context = new ProjectionContext();
            context.Add(this);
            context.Add(rhs);
            if (leftInside)
            {
                if (rightInside)
                    return MakeSame(context.ReverseProject(context.Project(this).Intersection(context.Project(rhs))));
                return MakeSame(context.ReverseProject(context.Project(this).Difference(context.Project(rhs))));
            }
            if (rightInside)
                return MakeSame(context.ReverseProject(context.Project(rhs).Intersection(context.Project(this))));
            return MakeSame(context.ReverseProject(context.Project(this).SymmetricDifference(context.Project(rhs))));
        }

        /// <summary>
        /// Same flag meaning and early exit as the PolygonZ overload, with an empty MultiPolygonZ
        /// as the disjoint intersection result.
        /// </summary>
        public Geometry BooleanOperation(MultiPolygonZ rhs, bool leftInside, bool rightInside)
        {
            if (!Bounds().Intersects(rhs.Bounds()))
                if (leftInside && rightInside)
                    return MakeSame(new MultiPolygonZ());
            ProjectionContext context = new ProjectionContext();
            context.Add(this);
            context.Add(rhs);
            if (leftInside)
            {
                if (rightInside)
                    return MakeSame(context.ReverseProject(context.Project(this).Intersection(context.Project(rhs))));
                return MakeSame(context.ReverseProject(context.Project(this).Difference(context.Project(rhs))));
            }
            if (rightInside)
                return MakeSame(context.ReverseProject(context.Project(rhs).Intersection(context.Project(this))));
            return MakeSame(context.ReverseProject(context.Project(this).SymmetricDifference(context.Project(rhs))));

        }
        /// <summary>
        /// With rightInside true the result is the part of the line inside the polygons; with false
        /// it is the line minus the polygons, which is what Union attaches next to the polygons.
        /// </summary>
        public Geometry BooleanOperation(LineStringZ rhs, bool rightInside)
        {
            if (!Bounds().Intersects(rhs.Bounds()))
                if (rightInside)
                    return MakeSame(new LineStringZ());
            if (!Bounds().Intersects(rhs.Bounds()))
                if (rightInside)
                    return MakeSame(new LineStringZ());
            ProjectionContext context = new ProjectionContext();
            context.Add(this);
            context.Add(rhs);
            if (rightInside)
                return MakeSame(context.ReverseProject(context.Project(this).Intersection(context.Project(rhs))));
            return MakeSame(context.ReverseProject(context.Project(rhs).Difference(context.Project(this))));
        }
        /// <summary>
        /// Same selection as the LineStringZ overload, applied to a multi-line operand.
        /// </summary>
        public Geometry BooleanOperation(MultiLineStringZ rhs, bool rightInside)
        {
            if (!Bounds().Intersects(rhs.Bounds()))
                if (rightInside)
                    return MakeSame(new MultiLineStringZ());
            if (!Bounds().Intersects(rhs.Bounds()))
                if (rightInside)
                    return MakeSame(new MultiLineStringZ());
            ProjectionContext context = new ProjectionContext();
            context.Add(this);
            context.Add(rhs);
            if (rightInside)
                return MakeSame(context.ReverseProject(context.Project(this).Intersection(context.Project(rhs))));
            return MakeSame(context.ReverseProject(context.Project(rhs).Difference(context.Project(this))));
        }


        /// <summary>
        /// Each polygon is transformed where it is, so the collection itself changes and MakeDirty
        /// marks it.
        /// </summary>
        public override void TransformInPlace(AffineTransform tx)
        {
            foreach (PolygonZ poly in _Objects)
            {
                poly.TransformInPlace(tx);
            }
            MakeDirty();
        }
        /// <summary>
        /// Works on a clone, so this collection stays unchanged.
        /// </summary>
        public override Geometry Transform(AffineTransform tx)
        {
            Geometry g = Clone();
            g.TransformInPlace(tx);
            return g.BaseObject();
        }
        /// <summary>
        /// Returns one line string per ring, in the order exterior ring then its holes, polygon by
        /// polygon. The vertices are added to new line strings, so the result's vertex lists are
        /// separate lists from the polygons' own lists.
        /// </summary>
        public override Geometry ToLineString()
        {
            MultiLineStringZ m = new MultiLineStringZ();
            LineStringZ l;
            foreach (PolygonZ p in _Objects)
            {
                l = new LineStringZ();
                l.LineVertices.AddRange(p._ExteriorRing.LineVertices);
                m.Add(l);
                foreach (LineStringZ l0 in p._InteriorRings)
                {
                    l = new LineStringZ();
                    l.LineVertices.AddRange(l0.LineVertices);
                    m.Add(l);
                }
            }
            return MakeSame(m);
        }
        /// <summary>
        /// Returns this instance itself, not a copy, so changes made through the result affect this
        /// collection.
        /// </summary>
        public override Geometry ToMultiPolygon()
        {
            return this;
        }
        /// <summary>
        /// Each polygon is converted to its own TinZ and the pieces are merged into a single
        /// surface.
        /// </summary>
        public override Geometry ToSurface()
        {
            TinZ res = new TinZ();
            List<TinZ> tlist = new List<TinZ>();
            foreach (PolygonZ poly in _Objects)
            {
                tlist.Add(poly.ToSurface() as TinZ);
            }
            res.MergWithList(tlist);
            return MakeSame(res);
        }

        /// <summary>
        /// Create a multipolygon from a collection of LineStringZ
        /// </summary>
        public static MultiPolygonZ FromLineStrings(IList<LineStringZ> items, SPoint3D normal)
        {
            // An empty input gives an empty collection.
            if (items.Count == 0)
                return MultiPolygonZ.Null;
            SPoint3D x, y;
            // GetBase supplies two vectors x and y from the normal. Together with an offset taken
            // from the first ring's centroid dotted with each vector, they build the transform
            // that carries every ring into one common plane before Project2D.
            normal.GetBase(out x, out y);
            var c = items[0].Centroid().UnderlyingPoint;
            double xx = -c.Dot(x);
            c = items[0].Centroid().UnderlyingPoint;
            SPoint3D tr = new SPoint3D(xx, -c.Dot(y), 0);
            AffineTransform fx = new AffineTransform(tr, x, y, new SPoint3D());
            RingForest<RingEntry> ptree = new RingForest<RingEntry>();
            foreach (var rr in items)
            {
                // Rings with fewer than 4 vertices are skipped, since a closed ring needs at least
                // three distinct points plus the repeated first point.
                if (rr.VertexCount >= 4)
                    ptree.brm(new RingEntry(rr, rr.Transform(fx).Project2D() as LineString));
            }

            var m = new MultiPolygonZ();
            // The node returned by awr() is handled at depth 0, so its children become the
            // outermost exterior rings.
            BuildRings(ptree.awr(), 0, m);
            return m;
        }

        /// <summary>
        /// Walks the nesting tree by depth parity. At an even depth each child becomes a polygon's
        /// exterior ring and that child's own children become its holes. The recursion then passes
        /// through the holes (odd depth) to reach rings nested inside them, which start new
        /// polygons two levels down. For example, island-in-lake-in-island yields two polygons, the
        /// outer one holding the lake as a hole.
        /// </summary>
        private static void BuildRings(NestedNode<RingEntry> node, int depth, MultiPolygonZ r)
        {

            if (depth % 2 == 1)
            {
                foreach (NestedNode<RingEntry> child in node.afs())
                {
                    BuildRings(child, depth + 1, r);
                }
            }
            else
            {
                foreach (NestedNode<RingEntry> items in node.afs())
                {
                    var p = new PolygonZ();

                    // Orientation is judged on the projected ring and then both rings are reversed
                    // together, keeping the 3D ring and its projection in the same vertex order.
                    // Exterior rings end up with positive signed area and holes with negative.
                    if (items.afo().enr().SignedArea() < 0)
                    {
                        items.afo().gnc().Reverse();
                        items.afo().enr().Reverse();
                    }

                    p.SetExteriorRing(items.afo().gnc());

                    // Closing makes the last vertex equal the first, as a polygon ring requires.
                    p._ExteriorRing.Close();
                    foreach (NestedNode<RingEntry> items1 in items.afs())
                    {
                        if (items1.afo().enr().SignedArea() > 0)
                        {
                            items1.afo().enr().Reverse();
                            items1.afo().gnc().Reverse();
                        }
                        items1.afo().gnc().Close();
                        p.InteriorRings.Add(items1.afo().gnc());
                    }
                    r.Add(p);
                    BuildRings(items, depth + 1, r);
                }
            }

        }

        private sealed partial class RingEntry : RingItemBase
        {
            /// <summary>
            /// Fields set once in the constructor; the interior point is computed there once and
            /// then reused for every nesting test.
            /// </summary>
            private LineString projectedRing;
            private LineStringZ originalRing;
            private SPoint2D interiorPoint;

            public RingEntry(LineStringZ rightToLeft, LineString leftToRight)
            {
                originalRing = rightToLeft;
                projectedRing = leftToRight;
                interiorPoint = leftToRight.InteriorPoint();
            }
            public LineString enr() { return projectedRing; }
            public LineStringZ gnc() { return originalRing; }
            /// <summary>
            /// These overrides hand the projected 2D ring and its interior point to the
            /// RingItemBase nesting logic, while gnc() keeps the 3D ring that ends up in the
            /// result.
            /// </summary>
            internal override LineString NestingRing { get { return projectedRing; } }
            internal override SPoint2D NestingPoint { get { return interiorPoint; } }
        }

        public IEnumerable<SPoint3D> Vertices
        {
            get
            {
                return LineVertices();
            }
        }

        /// <summary>
        /// Orders polygons with empty exterior rings first, then by the first exterior vertex,
        /// comparing X and then Y. Equal points give 0; any other pair gives 1, including points
        /// that match in X and Y but differ elsewhere.
        /// </summary>
        private sealed class PointOrderComparer : IComparer<Geometry>
        {
            public int Compare(Geometry x, Geometry y)
            {
                var a = x as PolygonZ;
                var b = y as PolygonZ;
                if (a._ExteriorRing.VertexCount == 0)
                {
                    if (b._ExteriorRing.VertexCount == 0)
                        return 0;
                    else
                        return -1;
                }
                if (b._ExteriorRing.VertexCount == 0)
                    return 1;
                var pa = a._ExteriorRing[0];
                var pb = b._ExteriorRing[0];
                if (pa.X < pb.X || (pa.X == pb.X && pa.Y < pb.Y))
                    return -1;
                if (pa == pb)
                    return 0;
                return 1;
            }
        }
        /// <summary>
        /// Builds a new collection from the canonical form of each polygon and sorts it with
        /// PointOrderComparer, so two collections with the same polygons in a different order
        /// produce the same sequence.
        /// </summary>
        public MultiPolygonZ CanonicalForm()
        {
            MultiPolygonZ m = new MultiPolygonZ();
            foreach (PolygonZ p in _Objects)
            {
                m.Add(p.CanonicalForm());
            }
            m._Objects.Sort(new PointOrderComparer());
            return m;
        }
        /// <summary>
        /// Returns this very instance when the SRID already matches. Otherwise each polygon is
        /// given this collection's SRID before it is transformed, which changes the member polygons
        /// of the source, and the result carries newSrid.
        /// </summary>
        public override Geometry TransformCoordinates(int newSrid)
        {
            if (_SRID == newSrid)
                return this;
            CoordinateTransformation tx = new CoordinateTransformation(_SRID, newSrid);
            MultiPolygonZ res = new MultiPolygonZ();
            res._SRID = newSrid;
            foreach (PolygonZ p in _Objects)
            {
                p.SRID = SRID;
                res._Objects.Add(p.TransformCoordinates(newSrid));
            }
            return res;

        }

        public override Geometry TransformCoordinateSystem(CoordinateTransformation tx)
        {
            MultiPolygonZ res = new MultiPolygonZ();
            foreach (PolygonZ p in _Objects)
            {
                p.SRID = SRID;
                res._Objects.Add(p.TransformCoordinateSystem(tx));
            }
            return MakeSame(res);
        }

        /// <summary>
        /// The total vertex count is the sum of every polygon's VertexCount.
        /// </summary>
        public override int VertexCount
        {
            get
            {
                int res = 0;
                foreach (PolygonZ p in _Objects)
                {
                    res += p.VertexCount;
                }
                return res;
            }
        }

        public IEnumerable<IEnumerable<SPoint3D>> SnapableVertices
        {
            get
            {
                return GetVertices3D();
            }
        }

        #region IVertexEditable Members

        /// <summary>
        /// Global editable indices run polygon by polygon, so the total here is the upper bound for
        /// every index accepted by the editing methods below.
        /// </summary>
        public int EditableVertexCount
        {
            get
            {
                int res = 0;
                foreach (PolygonZ p in _Objects)
                {
                    res += p.EditableVertexCount;
                }
                return res;
            }
        }

        /// <summary>
        /// Converts a global editable index into a polygon and an index local to it by subtracting
        /// the counts of earlier polygons. For example, with counts 5 and 4, index 7 skips the
        /// first polygon (7 ≥ 5) and returns the second with index 2. Past the end, it returns the
        /// last polygon with the index set to its VertexCount, and null when there are no polygons;
        /// callers recheck the local index.
        /// </summary>
        private PolygonZ FindVertexOwner(ref int index)
        {
            int c = 0;
            int j;
            foreach (PolygonZ p in _Objects)
            {
                j = index - c;
                if (j < p.EditableVertexCount)
                {
                    index = j;
                    return p;
                }
                c += p.EditableVertexCount;
            }
            if (_Objects.Count == 0)
                return null;
            index = this[_Objects.Count - 1].VertexCount;
            return this[_Objects.Count - 1];
        }

        /// <summary>
        /// Throws rather than returning a default when the index maps to no vertex.
        /// </summary>
        public SPoint3D GetEditableVertex(int index)
        {
            PolygonZ p = FindVertexOwner(ref index);
            if (p != null && index < p.EditableVertexCount)
                return (p as IVertexEditable).GetEditableVertex(index);
            throw new SpatialVUException("Index out of range");
        }

        /// <summary>
        /// Returns false without touching anything when the index is out of range; MakeDirty runs
        /// only after a successful dispatch.
        /// </summary>
        public bool SetEditableVertex(SPoint3D val, int index)
        {
            PolygonZ p = FindVertexOwner(ref index);
            if (p != null && index < p.EditableVertexCount)
            {
                bool b = (p as IVertexEditable).SetEditableVertex(val, index);
                MakeDirty();
                return b;
            }
            return false;
        }

        public bool DeleteEditableVertex(int index)
        {
            PolygonZ p = FindVertexOwner(ref index);
            // Like the set and insert methods, this one calls MakeDirty after a deletion.
            bool b = p != null && index < p.EditableVertexCount && (p as IVertexEditable).DeleteEditableVertex(index);
            // MakeDirty runs here even when the index is out of range and false is returned.
            MakeDirty();
            return b;
        }

        /// <summary>
        /// The same range check as SetEditableVertex applies, so an index equal to the total count
        /// is rejected rather than used to append.
        /// </summary>
        public bool InsertEditableVertexBefore(SPoint3D val, int index)
        {
            PolygonZ p = FindVertexOwner(ref index);
            if (p != null && index < p.EditableVertexCount)
            {
                bool b = (p as IVertexEditable).InsertEditableVertexBefore(val, index);
                MakeDirty();
                return b;
            }
            return false;
        }

        public bool InsertEditableVertexAfter(SPoint3D val, int index)
        {
            PolygonZ p = FindVertexOwner(ref index);
            if (p != null && index < p.EditableVertexCount)
            {
                bool b = (p as IVertexEditable).InsertEditableVertexAfter(val, index);
                MakeDirty();
                return b;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Each polygon is thinned on its own and the results are collected in a new instance,
        /// leaving this collection unchanged.
        /// </summary>
        public override Geometry Thin(double tolerance)
        {
            MultiPolygonZ res = new MultiPolygonZ();
            foreach (PolygonZ p in _Objects)
            {
                res.Add(p.Thin(tolerance));
            }
            return MakeSame(res);
        }

        /// <summary>
        /// Produces a 2D MultiPolygon holding the Project2D result of each polygon, in order.
        /// </summary>
        public override Geometry Project2D()
        {
            MultiPolygon res = new MultiPolygon();
            foreach (PolygonZ p in _Objects)
            {
                res.Add(p.Project2D());
            }
            return MakeSame(res);
        }

        /// <summary>
        /// Requires each PolygonZ.ClipPlane result to be a MultiPolygonZ; any other result makes
        /// the as-cast null and the _Objects access throw.
        /// </summary>
        public override Geometry ClipPlane(SPoint3D dir, double value)
        {
            MultiPolygonZ res = new MultiPolygonZ();
            foreach (PolygonZ p in this._Objects)
            {
                // The polygons produced by each polygon's ClipPlane result are gathered into this
                // collection.
                res._Objects.AddRange((p.ClipPlane(dir, value) as MultiPolygonZ)._Objects);
            }
            return res;
        }

        /// <summary>
        /// Sums the per-polygon areas below the plane; as in Area, overlapping polygons are not
        /// merged.
        /// </summary>
        public override double AreaBelowPlane(SPoint3D dir, double value)
        {
            double res = 0;
            foreach (PolygonZ p in _Objects)
            {
                res += p.AreaBelowPlane(dir, value);
            }
            return res;
        }

    }
}
