#region REMARKS

// REFERENCE: OpenGIS Simple Features Specification For SQL



#endregion

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using BrireLix.Algorithms;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>Represents a polygon. A polygon is a simple surface that is defined by one exterior boundary and zero or more interior boundaries.</summary>
    [Serializable]
    public sealed partial class PolygonZ : BoundedGeometry, IVertexEnumerable, IVertexSnapable, IVertexEditable
    {
		private TinZ _Surface3D = null;
		#region native methods
		private const double TriangulationRes = 0.0001;

		[DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
		extern private static IntPtr Triangulate2DPoly([MarshalAs(UnmanagedType.LPArray, SizeParamIndex=0, SizeConst=4)] double[] bounds, int NPts, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=1)] double[] pts);
		[DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
		extern private static void Triangulate2DPolyAddRing(IntPtr object1, int NPts, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=0)] double[] pts);

		[DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
		extern private static int Triangulate2DPolyFacetCount(IntPtr object1);
		[DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
		extern private static int Triangulate2DPolyFacets(IntPtr object1, int num, [Out]  [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=1)] int[] facetList);
		[DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
		extern private static void Triangulate2DPolyRelease(IntPtr object1);
		#endregion


        internal LineStringZ _ExteriorRing = new LineStringZ();
        internal System.Collections.Generic.List<LineStringZ> _InteriorRings = new System.Collections.Generic.List<LineStringZ>();

        //*******************************************
        // constructors
        //*******************************************
        /// <summary>Constructor</summary>
        public PolygonZ()
        {
        }
        /// <summary>Constructor</summary>
        public PolygonZ(params LineStringZ[] rings)
        {
            // The first ring is the exterior. An empty array throws IndexOutOfRangeException here
            // rather than producing an empty polygon.
            _ExteriorRing = rings[0];
            for (int i = 1; i < rings.GetLength(0); i++)
            {
                // Every element after the first becomes a hole. Ring objects are stored by
                // reference, not copied, so later edits to a passed ring show up in this polygon.
                _InteriorRings.Add(rings[i]);
            }
        }
        /// <summary>Constructor</summary>
        public PolygonZ(double[][][] ringVerts)
        {
            // Same layout as the ring constructor: index 0 is the outer boundary and indexes 1..n
            // are holes. An empty outer array throws.
            _ExteriorRing = new LineStringZ(ringVerts[0]);
            for (int i = 1; i < ringVerts.Length; i++)
            {
                _InteriorRings.Add(new LineStringZ(ringVerts[i]));

            }
        }

        //*******************************************
        // properties
        //*******************************************
        /// <summary>The InteriorRings collection of the polygon</summary>
        public System.Collections.Generic.IList<LineStringZ> InteriorRings
        {
            // This returns the live list, so adding or removing holes through it does not clear
            // _Surface3D. A cached triangulation can then go stale until some other edit resets
            // it.
            get { return _InteriorRings; }
        }
     
        //overridden because must propigate down to rings
        /// <summary>The value that specifies the spatial reference system associated with the geometry instance. The SRID must correspond with one of the predefined spatial reference systems defined in the spatial_ref_sys view. See SRIDs for a list of valid values and a description of how to specify SRIDs for system-internal spatial reference systems.</summary>
        public override int SRID
        {
            get { return _SRID; }
            // The rings carry their own SRID, and coordinate transforms read it from them. Setting
            // it here keeps every ring in step with the polygon.
            set
            {
                _SRID = value;
                _ExteriorRing.SRID = value;
                foreach (LineStringZ subRing in _InteriorRings)
                    subRing.SRID = value;
            }
        }

        /// <summary>Intrinsic dimensionality of the geometry instance. For example, the Intrinsic dimension of polygons is 2.</summary>
        public override int Dimension
        {
            // Returns -1 when the polygon is empty, 2 when the net area is positive, and 1
            // otherwise. Because holes are subtracted, a polygon whose holes cancel its area
            // reports dimension 1.
            get { return (_ExteriorRing.VertexCount == 0 ? -1 : Area() > 0 ? 2 : _ExteriorRing.VertexCount > 0 ? 1 : 0); }
        }
        /// <summary>Indicates whether the geometry instance represents an empty set. Returns 1 if TRUE, or 0 if FALSE.</summary>
        public override int IsEmpty() { return (_ExteriorRing.VertexCount == 0 ? 1 : 0); }
        /// <summary>Indicates whether the geometry instance has any anomalous point(s), such as self-intersection or self-tangency. Returns 1 if TRUE, or 0 if FALSE.</summary>
        public override int IsSimple() { return 1; }

        //*******************************************
        // Instance Methods
        //*******************************************
        /// <summary>Returns the area of the geometry instance in square units of the measured space.</summary>
        public override double Area()
        {
            // Net area is the exterior area minus each hole area. For example, an exterior of 100
            // with holes of 10 and 5 gives 85. The result depends on how LineStringZ.Area reports
            // ring orientation.
            double area = _ExteriorRing.Area();
            for (int i = 0; i < _InteriorRings.Count; i++)
            {
                area -= _InteriorRings[i].Area();
            }
            return area;
        }
        /// <summary>Indicates whether the geometry instance is closed (start point equals end point), as defined by the instance of the OpenGISCurve interface from which it instantiates, and the SQLGeometryType enum value that identifies the subtype. Returns 1 if TRUE, or 0 if FALSE.</summary>
        public override int IsClosed()
        {
            // The rings' 0/1 flags are multiplied together, so one open ring makes the whole
            // result 0. With no holes, this is simply the exterior's flag.
            int closed = _ExteriorRing.IsClosed();
            foreach (LineStringZ subRing in _InteriorRings)
                closed *= subRing.IsClosed();
            return closed;
        }
        /// <summary>Returns the length of the geometry instance in length units of the measured space.</summary>
        public override double Length()
        {
            // The length is the total perimeter of all rings, holes included. For example, an
            // exterior of 40 plus a hole of 8 gives 48.
            double length = _ExteriorRing.Length();
            foreach (LineStringZ subRing in _InteriorRings)
                length += subRing.Length();
            return length;
        }
        /// <summary>Returns the centroid point of the geometry instance. If the geometry is empty a null geometry is returned.</summary>
        public override Geometry Centroid()
        {
            // This is a length-weighted average of the ring centroids, so it is a centroid of the
            // boundary, not of the enclosed area. For example, an exterior of length 40 centred at
            // (0,0) and a hole of length 8 centred at (6,0) give (48/48, 0) = (1,0).
            SPoint3D centerPoint = new SPoint3D();
            double length, totalLength = 0;
            length = _ExteriorRing.Length();
            centerPoint += _ExteriorRing.Centroid().UnderlyingPoint * length;
            totalLength += length;
            foreach (LineStringZ subRing in _InteriorRings)
            {
                length = subRing.Length();
                centerPoint += subRing.Centroid().UnderlyingPoint * length; ;
                totalLength += length;
                
            }
            // If every ring has zero length, the sum is returned undivided, which avoids dividing
            // by zero.
            if (totalLength != 0)
                centerPoint /= totalLength;
            return MakeSame(new PointZ(centerPoint));
        }
        /// <summary>Returns a point guaranteed to intersect a surface. If the geometry is empty a null geometry is returned. If the geometry is a point, multipoint or a linestring, a null is returned.</summary>
        public override Geometry PointOnSurface()
        {
            // This returns the exterior's first vertex, which lies on the boundary. It throws on
            // an empty polygon.
            return new PointZ(_ExteriorRing[0]) {SRID = this.SRID };
        }
        /// <summary>Removes vertices closer together than the tolerance from all rings, in place.</summary>
        public override void FilterDistanceInPlace(double tolerance)
        {
            _ExteriorRing.LineVertices = GeometryOps.FilterDistance(_ExteriorRing.LineVertices, tolerance);
            foreach (LineStringZ subRing in _InteriorRings)
                subRing.LineVertices = GeometryOps.FilterDistance(subRing.LineVertices, tolerance);
            // The vertex lists change, so the cached triangulation must be rebuilt on next use.
            _Surface3D = null;
        }

        //*******************************************
        // properties: accessor methods
        //*******************************************
        /// <summary>Returns the type of the geometry. Possible values are POINT, LINESTRING, POLYGON, MULTIPOINT, MULTILINESTRING, MULTIPOLYGON, and GEOMETRYCOLLECTION</summary>
        public override GeometryTypeCode GeometryCode { get { return GeometryTypeCode.POLYGON_Z; } }
        /// <summary>Returns a linestring representing the exterior ring of the polygon.</summary>
        public override Geometry ExteriorRing()
        {
            // This returns the ring itself, not a copy, and edits made through it do not clear
            // _Surface3D.
            return _ExteriorRing;
        }
        /// <summary>A property to access the outer ring</summary>
        public LineStringZ OuterRing
        {
            get{ return _ExteriorRing; }
            // The cache is dropped because the surface was built from the previous ring.
            set { _ExteriorRing = value; _Surface3D = null; }
        }
        public void SetExteriorRing(LineStringZ ls)
        {
            _ExteriorRing = ls;
            _Surface3D = null;
        }

        /// <summary>Returns the number of interior rings in the polygon.</summary>
        public override int NumInteriorRings()
        {
            return _InteriorRings.Count;
        }
        /// <summary>Returns the Nth interior ring for the polygon as a LineString.</summary>
        public override Geometry InteriorRingN(int index)
        {
            // The index is 1-based, as in the OGC convention: index 1 returns _InteriorRings[0].
            return _InteriorRings[index - 1];
        }

        //*******************************************
        // Implmentations inherited from abstract methods in base class
        //*******************************************
        //internal accessor methods
        public override void Read(System.IO.BinaryReader rr)
        {
            // Reads the OGC body first and then the attribute block, which matches the order Write
            // uses.
            OGCBinaryReader r = new OGCBinaryReader(rr, false);
            ReadOGC(r);
            r.ReadAttributes(this);
        }

        public override void ReadOGC(OGCBinaryReader r)
        {
            // The cache and any derived state are cleared before reading, because the rings are
            // about to be replaced.
            _Surface3D = null;
            MakeDirty();
            int k;
            r.ExpectGeometryTypeCode(GeometryCode);
            // The ring count includes the exterior, so numRings - 1 holes follow the exterior
            // ring. A count of 0 still reads one exterior ring.
            int numRings = r.ReadInt32();
            // The exterior ring object is cleared and refilled rather than replaced, so anyone
            // holding a reference to it sees the new vertices.
            _InteriorRings.Clear();
            int numPoints;
            int i;
            _ExteriorRing.Clear();
            numPoints = r.ReadInt32();
            for (i = 0; i < numPoints; i++)
            {
                SPoint3D pt = new SPoint3D();
                pt.Read(r);
                _ExteriorRing.Add(pt);
            }
            LineStringZ subRing;
            // Each hole is prefixed with its own point count, in the same layout as the exterior.
            for (k = 0; k < numRings - 1; k++)
            {
                subRing = new LineStringZ();
                numPoints = r.ReadInt32();
                for (i = 0; i < numPoints; i++)
                {
                    SPoint3D pt = new SPoint3D();
                    pt.Read(r);
                    subRing.Add(pt);
                }
                _InteriorRings.Add(subRing);
            }
            // This is called again after loading so that bounds computed from the new vertices are
            // invalidated.
            this.MakeDirty();
        }

        public override void Write(System.IO.BinaryWriter ww)
        {
            OGCBinaryWriter w = new OGCBinaryWriter(ww);
            WriteOGC(w);
            w.WriteAttributes(this);
        }
        public override void WriteOGC(OGCBinaryWriter w)
        {
            w.WriteGeometryTypeCode(GeometryCode);
            // The ring total written here is holes + 1, which is what ReadOGC expects.
            w.Write(_InteriorRings.Count + 1);
            //write out the exterior ring
            w.Write(_ExteriorRing.NumPoints());
            for (int p = 0; p < _ExteriorRing.NumPoints(); p++)
                _ExteriorRing[p].Write(w);
            //now write out the interior rings
            for (int r = 0; r < _InteriorRings.Count; r++)
            {
                w.Write(_InteriorRings[r].NumPoints());
                for (int p = 0; p < _InteriorRings[r].NumPoints(); p++)
                    _InteriorRings[r][p].Write(w);

            }
        }

        //Returns true if exterior ring is null.
        /// <summary>Checks whether this is a null polygon, that is one without exterior ring vertices.</summary>
        public override bool IsNull { get { return (_ExteriorRing.VertexCount == 0); } }

        public override void FromString(StringParser sp)
        {
            // The expected layout is TYPE((x y z, ...),(hole),...). The outer paren and the
            // exterior ring's paren are both required.
            if (!sp.PassGeoCode(GeometryType))
                throw new SpatialVUException("Expected \'" + GeometryType + "\' in PolygonZ representation");
            if (!sp.Pass("("))
                throw new SpatialVUException("Expected \'(\' after \'" + GeometryType + "\' in PolygonZ representation");
            if (!sp.Pass("("))
                throw new SpatialVUException("Expected \'(\' after \'(\' in PolygonZ representation");
            _ExteriorRing.Clear();
            do
            {
                SPoint3D pt = new SPoint3D();
                if (!pt.FromString(sp))
                {
                    // A first point that fails to parse is allowed, so "((" followed by ")" yields
                    // an empty exterior. A bad point after a valid one throws.
                    if (_ExteriorRing.VertexCount == 0)
                        break;
                    else
                        throw new SpatialVUException("Expected point in exterior ring in PolygonZ representation");

                }
                _ExteriorRing.Add(pt);
            } while (sp.Pass(","));
            if (!sp.Pass(")"))
                throw new SpatialVUException("Expected \')\' after exterior ring in PolygonZ representation");

            _InteriorRings.Clear();
            // Each further comma after the exterior ring starts another hole group.
            while (sp.Pass(","))
            {
                if (!sp.Pass("("))
                    throw new SpatialVUException("Expected \'(\' after \',\' in PolygonZ representation");

                LineStringZ subRing = new LineStringZ();
                do
                {
                    SPoint3D pt = new SPoint3D();
                    if (!pt.FromString(sp))
                    {
                        // An empty hole group "()" is accepted and added as a ring with no
                        // vertices.
                        if (subRing.VertexCount == 0)
                            break;
                        else
                            throw new SpatialVUException("Expected point in interior ring in PolygonZ representation");
                    }
                    subRing.Add(pt);
                } while (sp.Pass(","));
                _InteriorRings.Add(subRing);
                if (!sp.Pass(")"))
                    throw new SpatialVUException("Expected \')\' after exterior ring in PolygonZ representation");
            }
            if (!sp.Pass(")"))
                throw new SpatialVUException("Expected \')\' at end of PolygonZ representation");
			// The rings were rebuilt, so the cached surface is discarded.
			_Surface3D = null;

        }
        public override void ToStringBuilder(StringBuilder sb)
        {
            // Holes are written in list order after the exterior, in the same form FromString
            // parses.
            sb.Append(GeometryType + "((");
            for (int vtx = 0; vtx < _ExteriorRing.VertexCount; vtx++)
            {
                if (vtx > 0) sb.Append(',');
                _ExteriorRing[vtx].ToStringBuilder(sb, " ");
            }
            sb.Append(")");
            for (int ring = 0; ring < _InteriorRings.Count; ring++)
            {
                sb.Append(",(");
                for (int vtx = 0; vtx < _InteriorRings[ring].VertexCount; vtx++)
                {
                    if (vtx > 0) sb.Append(',');
                    _InteriorRings[ring][vtx].ToStringBuilder(sb, " ");
                }
                sb.Append(")");
            }
            sb.Append(")");
        }
        //*******************************************
        // Implmentations inherited from abstract methods in base class
        //*******************************************
        /// <summary>Returns the number of points in the exterior ring, including the closing endpoint.</summary>
        public override int NumPoints() { return _ExteriorRing.VertexCount; }
        /// <summary>Returns the Nth point of a geometry that contains Points.</summary>
        public override Geometry PointN(int n)
        {
            // The index refers to the exterior ring only; holes are not reachable here.
            return new PointZ(_ExteriorRing[n]);
        }
        /// <summary>Returns the first point of a geometry that contains Points.</summary>
        public override Geometry StartPoint()
        {
            return _ExteriorRing.StartPoint();
        }
        /// <summary>Returns the last point of a geometry that contains Points.</summary>
        public override Geometry EndPoint()
        {
            return _ExteriorRing.EndPoint();
        }
        /// <summary>Adds a point to the exterior ring</summary>
        public void AddPoint(PointZ pt)
        {
            // Appending a point does not close the ring. Callers must add the closing vertex
            // themselves if they need it.
            _ExteriorRing.Add(new SPoint3D(pt.X, pt.Y, pt.Z));
            _Surface3D = null;
        }
        /// <summary>Parses a string representation of the geometry into a new polygon.</summary>
        public static PolygonZ Parse(string s)
        {
            StringParser sp = new StringParser(s);
            PolygonZ pl = new PolygonZ();
            pl.FromString(sp);
            return pl;
        }
        //used for copying
        /// <summary>
        /// Deep copies geometry instance.
        /// 
        /// </summary>
        /// <returns></returns>
        public override Geometry Clone()
        {
            // Every ring is cloned, so the copy shares no vertex lists with this polygon. The ring
            // constructor takes the exterior first.
            System.Collections.Generic.List<LineStringZ> rings = new System.Collections.Generic.List<LineStringZ>();
            rings.Add(_ExteriorRing.Clone() as LineStringZ);
            foreach (LineStringZ ls in _InteriorRings)
                rings.Add(ls.Clone() as LineStringZ);
            return MakeSame(new PolygonZ(rings.ToArray()));
        }

        /// <summary>
        /// Makes geometry instance closed by linking start and end points.
        /// 
        /// </summary>
        /// <returns></returns>
        public override Geometry Close()
        {
            // The closing is applied to a clone, so this polygon is left unchanged.
            PolygonZ p = Clone() as PolygonZ;
            p.CloseInPlace();
            return p;
        }
        /// <summary>
        /// Makes geometry instance closed by linking start and end points.
        /// 
        /// </summary>
        public void CloseInPlace()
        {

            _ExteriorRing.CloseInPlace();
            // Closing may add vertices to any ring, so the cache is dropped afterwards.
            _InteriorRings.ForEach(ls => ls.CloseInPlace());
			_Surface3D = null;
        }

        /// <summary>Returns a new empty polygon.</summary>
        public static PolygonZ Null
        {
            get { return new PolygonZ(); }
        }
        //Compute the bounds from scratch
        /// <summary>Computes the bounds for this geometry from scratch. In general you want to call Bounds() to access the bounds, which will simply return the bounds directly if they have been set</summary>
        public override bool ComputeBounds()
        {
            _Bounds.Empty = true;
            // Only the exterior contributes to the bounds. Holes lie inside it for a valid
            // polygon, so they would not widen the box.
            if (!(_ExteriorRing.VertexCount == 0))
            {
                for (int k = 0; k < _ExteriorRing.VertexCount; k++)
                    _Bounds.UnionWithSPoint3D(_ExteriorRing[k]);
            }
            // Returns false for an empty polygon, in which case _Bounds stays Empty.
            return !_Bounds.Empty;
        }

        /// <summary>Returns the closure of the combinatorial boundary of the geometry instance (the combinatorial boundary; is defined for each geometry type in "Implementation of Geometry Types").</summary>
        public override Geometry Boundary()
        {
            MultiLineStringZ retVal = new MultiLineStringZ();
            // Clones are used so that simplifying the boundary cannot change this polygon's rings.
            retVal.Add(_ExteriorRing.Clone());
            foreach (LineStringZ ls in _InteriorRings)
                retVal.Add(ls.Clone());
            retVal.SRID = _SRID;
            return retVal.Simplify();
        }

        /// <summary>Tests if a mouse position is close to the geometry</summary>
        /// <param name="px">The x coordinate (in model space) to hook against</param>
        /// <param name="py">The y coordinate (in model space) to hook against</param>
        /// <param name="tx">The perspective transform. Topographic world is the model space. Projective world is the rendering space</param>
        /// <param name="tolerance">The distance below which the mouse should be considered to be hooked</param>
        /// <param name="list">On return, a list of everything that is hooked, and related information</param>
        /// <returns>true if hooked</returns>
        public override bool Hook(double px, double py, PerspectiveTransform tx, double tolerance, HookList list)
        {
            // Hidden or unselectable polygons never hook.
            if (Visible && Selectable)
            {
                HookList hookList = new HookList();
                // The cheap envelope test runs first, and the more expensive ring and surface
                // tests run only when the mouse is near the box.
                if (this.Bounds().Envelope().Hook(px, py, tx, tolerance, hookList))
                {
                    hookList.Clear();
                    // Rings are tested before the filled surface, so edge hits take precedence.
                    // Only the first entry of the scratch list is reported, wrapped as a hit on
                    // this polygon.
                    if (_ExteriorRing.Hook(px, py, tx, tolerance, hookList))
                    {
                        list.Add(new HookDescriptor(this, hookList[0].Distance, hookList[0].HookPosition));
                        return true;
                    }
                    foreach (LineStringZ subRing in _InteriorRings)
                    {
                        if (subRing.Hook(px, py, tx, tolerance, hookList))
                        {
                            list.Add(new HookDescriptor(this, hookList[0].Distance, hookList[0].HookPosition));
                            return true;
                        }
                    }
                    // The fill test can build and cache the triangulation on first use.
                    if (this.ToSurface().Hook(px, py, tx, tolerance, hookList))
                    {
                        list.Add(new HookDescriptor(this, hookList[0].Distance, hookList[0].HookPosition));
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>Set this to true if the geometry should be highlighted when hooked</summary>
        public override bool Highlighted
        {
            get
            {
                return base.Highlighted;
            }
            set
            {
                base.Highlighted = value;
                _ExteriorRing.Highlighted = value;
                foreach (LineStringZ ls in _InteriorRings)
                    ls.Highlighted = value;
                // The surface is updated only if it has already been built; a later ToSurface call
                // creates it with default highlighting.
                if (_Surface3D != null)
                    _Surface3D.Highlighted = value;
            }
        }

        //transforming functions
        /// <summary>Swaps the coords in this to a new affine coord system</summary>
        /// <param name="tx">The affine transform from one coordinate system to another</param>
        public override void TransformInPlace(AffineTransform tx)
        {
            this._ExteriorRing.TransformInPlace(tx);
            foreach (LineStringZ subRing in _InteriorRings)
                subRing.TransformInPlace(tx);
            // The cached surface is transformed along with the rings instead of being dropped, so
            // it stays valid without re-triangulating.
            if (_Surface3D != null)
                _Surface3D.TransformInPlace(tx);
            this.MakeDirty();
        }
        /// <summary>
        /// Returns the geometry instance transformed into a new coordinate system according to the transformation matrix. The function first makes a deep copy of the instance, then transforms each point within it according to the transformation matrix, and then returns the new geometry instance.
        /// 
        /// </summary>
        /// <param name="tx"></param>
        /// <returns></returns>
        public override Geometry Transform(AffineTransform tx)
        {
            Geometry clone = Clone();
            clone.TransformInPlace(tx);
            // BaseObject is applied to the transformed clone before it is returned.
            return clone.BaseObject();
        }

        /// <summary>Converts the polygon to a copy of its exterior ring as a LineStringZ, or to a MultiLineStringZ of all its rings if it has interior rings.</summary>
        public override Geometry ToLineString()
        {
            if (_InteriorRings.Count == 0)
            {
                LineStringZ retVal = new LineStringZ();
                // The vertices are copied into new lists, so editing the result does not affect
                // this polygon.
                retVal.LineVertices.AddRange(_ExteriorRing.LineVertices);
                return MakeSame(retVal);
            }
                
            MultiLineStringZ retVal2 = new MultiLineStringZ();
            LineStringZ newExt = new LineStringZ();
            newExt.LineVertices.AddRange(_ExteriorRing.LineVertices);
            retVal2.Add(newExt);
            foreach (LineStringZ subRing in _InteriorRings)
            {
                LineStringZ newInt = new LineStringZ();
                newInt.LineVertices.AddRange(subRing.LineVertices);
                retVal2.Add(newInt);
            }
            return MakeSame(retVal2);
        }
        /// <summary>Returns the polygon itself</summary>
        public override Geometry ToMultiPolygon()
        {
            // Returns this instance, not a MultiPolygonZ and not a copy.
            return this;
        }
        /// <summary>Converst a PolygonZ into a string formatted for OpenGL usage in a web browser</summary>
        public override string ToWebGLList()
        {
            StringBuilder sb = new StringBuilder();
            // The output is the surface triangles first, then the exterior outline, then each hole
            // outline, separated by commas.
            sb.Append(ToSurface().ToWebGLList());
            sb.Append(',');

            sb.Append(_ExteriorRing.ToWebGLList());
            foreach (LineStringZ iring in _InteriorRings)
            {
                sb.Append(',');
                sb.Append(iring.ToWebGLList());
            }
            return sb.ToString();
        }
        /// <summary>Converts a PolygonZ (or MultiPolygonZ) to a TIN</summary>
        public override Geometry ToSurface()
        {
            try
            {
                // The triangulation is built lazily and cached until an edit sets _Surface3D to
                // null.
                if (_Surface3D == null)
                    _Surface3D = TriangulateSurface();
            }
            catch (SpatialVUException)
            {
                // If triangulation fails, an empty surface is cached so it is not retried on every
                // call; the failure persists until the next edit clears the cache.
                _Surface3D = new TinZ();
            }
            return _Surface3D;
        }
        /// <summary>
        /// This variant uses the native triangulator and is not called from the shown code;
        /// ToSurface uses TriangulateSurface.
        /// </summary>
        private TinZ TriangulateSurfaceNative()
        {
            TinZ retVal = new TinZ();
            retVal.Vertices.Bounds = _Bounds;
            // The area vector's direction is the ring's plane normal. Its length near zero means
            // the ring is degenerate (collinear or empty), so an empty surface is returned.
            SPoint3D norm = _ExteriorRing.AreaVector();
            double len = norm.Length();
            if (len < 1e-8)
                return retVal;
            norm = norm / len;
            SPoint3D here0 = _ExteriorRing[0];
            // dir1 and dir2 span the ring's plane. Each vertex is projected onto them relative to
            // here0 to obtain 2D triangulation coordinates.
            norm.GetBase(out SPoint3D dir1, out SPoint3D dir2);
            List<double> res = new List<double>();
            BoundingBox2D fix = new BoundingBox2D() { Empty = true };
            // Near-duplicate vertices are removed first. The closing vertex is then skipped, so
            // each position appears once.
            Point3DList vtxList = (_ExteriorRing.FilterDistance(TriangulationRes) as LineStringZ).LineVertices;
            foreach (SPoint3D vtx3 in vtxList.Take(vtxList.Count - 1))
            {
                SPoint3D there = vtx3 - here0;
                double x_here = there.Dot(dir1), y_here = there.Dot(dir2);
                fix.UnionWithSPoint2D(new SPoint2D(x_here, y_here));
                res.Add(x_here);
                res.Add(y_here);
                // The order in which vertices are added matters: the native facet indices refer to
                // positions in this same order, exterior first and then each hole.
                retVal.AddVertexNoCheck(vtx3);
            }
            // The 2D bounds passed to the native code are enlarged by the factor 0.2.
            fix = fix.ExpandByFactor(0.2);
            {
                double[] ptsIn = new double[] {fix.Lower.X, fix.Lower.Y, fix.Upper.X, fix.Upper.Y};
                try
                {
                    // The native handle must always be released, which the finally block
                    // guarantees even if adding a ring or reading facets throws.
                    IntPtr pObject1 = Triangulate2DPoly(ptsIn, res.Count/2, res.ToArray());
                    try
                    {
                        foreach (LineStringZ subRing in InteriorRings)
                        {
                            res.Clear();
                            Point3DList vtxList2 = (subRing.FilterDistance(TriangulationRes) as LineStringZ).LineVertices;
                            foreach (SPoint3D vtx3 in vtxList2.Take(vtxList2.Count - 1))
                            {
                                SPoint3D there = vtx3 - here0;
                                double x_here = there.Dot(dir1), y_here = there.Dot(dir2);
                                res.Add(x_here);
                                res.Add(y_here);
                                retVal.AddVertexNoCheck(vtx3);
                            }
                            Triangulate2DPolyAddRing(pObject1, res.Count / 2, res.ToArray());
                        }
                        // res holds the last ring's 2D coordinates here (the exterior if there are
                        // no holes). Fewer than six values means fewer than three points, and an
                        // unfinished surface is returned.
                        if (res.Count < 6)
                            return retVal;
                        int NumTris = Triangulate2DPolyFacetCount(pObject1);
                        int[] TriIndices = new int[NumTris * 3];
                        Triangulate2DPolyFacets(pObject1, NumTris * 3, TriIndices);
                        int nvtx = retVal.Vertices.Count;
                        for (int i = 0, j; i < NumTris; i++)
                        {
                            j = 3 * i;
                            int a = TriIndices[j++];
                            int b = TriIndices[j++];
                            int c = TriIndices[j];
                            // Facet indices that are out of range are skipped rather than allowed
                            // to throw.
                            if (a < nvtx && b < nvtx && c < nvtx)
                                retVal.TryAddFacet(retVal.Vertices[a], retVal.Vertices[b], retVal.Vertices[c]);
                        }
                    }
                    finally
                    {
                        Triangulate2DPolyRelease(pObject1);
                    }
                }
                catch
                {

                }
                // Any native failure is swallowed, so the result can be an empty or partial
                // surface.
                return MakeSame(retVal) as TinZ;
            }
        }
        private TinZ TriangulateSurface()
        {
            TinZ retVal = new TinZ();
            retVal.Vertices.Bounds = _Bounds;

            SPoint3D norm = _ExteriorRing.AreaVector();
            double len = norm.Length();
            if (len < 1e-8)
                return retVal;
            norm = norm / len;
            SPoint3D here0 = _ExteriorRing[0];
            norm.GetBase(out SPoint3D dir1, out SPoint3D dir2);
            List<Triangulation<TinZ.Vertex>.TPoint> ext = new List<Triangulation<TinZ.Vertex>.TPoint>();

			// add exterior ring
			Point3DList vtxList = (_ExteriorRing.FilterDistance(TriangulationRes) as LineStringZ).LineVertices;
			// The last vertex is the closing copy of the first, so only nExt - 1 points are added.
			int nExt = vtxList.Count;
			for (int i = 0; i < nExt - 1; i++)
			{
				SPoint3D there = vtxList[i] - here0;
				Triangulation<TinZ.Vertex>.TPoint tpt = new Triangulation<TinZ.Vertex>.TPoint(there.Dot(dir1), there.Dot(dir2)
					, retVal.AddVertex(vtxList[i]));
				ext.Add(tpt);
			}
			// Fewer than three distinct points cannot form a triangle, so an empty surface is
			// returned.
			if (ext.Count < 3) return retVal;
			Triangulation<TinZ.Vertex> trig = new Triangulation<TinZ.Vertex>();
            // The exterior keeps its interior on the left (LeftIn), while holes use RightIn so
            // that their inside is excluded. This depends on the rings having opposite
            // orientations.
            trig.AddConstraintString(ext, Triangulation<TinZ.Vertex>.ConstraintType.LeftIn, true);
            foreach (LineStringZ subRing in _InteriorRings)
            {
                List<Triangulation<TinZ.Vertex>.TPoint> sub = new List<Triangulation<TinZ.Vertex>.TPoint>();
                // add interior ring(s)
                Point3DList vtxList2 = (subRing.FilterDistance(TriangulationRes) as LineStringZ).LineVertices;
                nExt = vtxList2.Count;
                for (int i = 0; i < nExt - 1; i++)
                {
                    SPoint3D there = vtxList2[i] - here0;
                    Triangulation<TinZ.Vertex>.TPoint tpt = new Triangulation<TinZ.Vertex>.TPoint(there.Dot(dir1), there.Dot(dir2)
                        , retVal.AddVertex(vtxList2[i]));
                    sub.Add(tpt);
                }
                trig.AddConstraintString(sub, Triangulation<TinZ.Vertex>.ConstraintType.RightIn, true);
            }
            try
            {
                // Triangulation failures are ignored, and whatever triangles were included are
                // still used.
                trig.Triangulate(Triangulation<TinZ.Vertex>.TriangulationType.Polygon);
            }
            catch (Exception)
            {
            }
            foreach(Triangulation<TinZ.Vertex>.Triangle tri in trig.IncludedTriangles())
            {
                TinZ.Vertex a = tri.Points[0].Tag;
                TinZ.Vertex b = tri.Points[1].Tag;
                TinZ.Vertex c = tri.Points[2].Tag;
                // Triangulator points without a tag are not ring vertices, so facets touching them
                // are skipped.
                if (a != null && b != null && c != null)
                    retVal.TryAddFacet(a, b, c);
            }
            return MakeSame(retVal) as TinZ;
        }
        /// <summary>Returns a geometry that represents the point set intersection of this geometry and another geometry.</summary>
        public override Geometry Intersection(Geometry rhs)
        {
            // rhs is brought into this SRID before dispatch. Matching is by exact runtime type, so
            // subclasses fall through to the empty result at the end.
            rhs = rhs.BaseObject().TransformCoordinates(SRID);
            if (rhs.GetType() == typeof(PolygonZ))
                return BooleanOperation(rhs as PolygonZ, true, true);
            if (rhs.GetType() == typeof(MultiPolygonZ))
                return BooleanOperation(rhs as MultiPolygonZ, true, true);
            if (rhs.GetType() == typeof(LineStringZ))
                return BooleanOperation(rhs as LineStringZ, true);
            if (rhs.GetType() == typeof(MultiLineStringZ))
                return BooleanOperation(rhs as MultiLineStringZ, true);
            if (rhs.GetType() == typeof(MultiPointZ))
            {
                // Point and multipoint cases return an empty polygon early when the bounding boxes
                // do not meet.
                if (!(Bounds().Intersects(rhs.Bounds())))
                    return MakeSame(new PolygonZ());
                ProjectionContext pc = new ProjectionContext();
                pc.Add(this);
                pc.Add(rhs);
                return MakeSame(pc.ReverseProject(pc.Project(this).Intersection(pc.Project(rhs))));
            }
            if (rhs.GetType() == typeof(PointZ))
            {
                if (!(Bounds().Intersects(rhs.Bounds())))
                    return MakeSame(new PolygonZ());
                ProjectionContext pc = new ProjectionContext();
                pc.Add(this);
                pc.Add(rhs);
                return MakeSame(pc.ReverseProject(pc.Project(this).Intersection(pc.Project(rhs))));
            }
            if (rhs.GetType() == typeof(ArcZ))
            {
                if (!(Bounds().Intersects(rhs.Bounds())))
                    return MakeSame(new PolygonZ());
                return Intersection((rhs as ArcZ).ToLineString());
            }
            // 2D inputs are lifted with Project3D and then follow the same paths as their Z
            // counterparts.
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
                if (!(Bounds().Intersects(rhs.Bounds())))
                    return MakeSame(new PolygonZ());
                ProjectionContext pc = new ProjectionContext();
                pc.Add(this);
                pc.Add(rhs.Project3D());
                return MakeSame(pc.ReverseProject(pc.Project(this).Intersection(pc.Project(rhs))));
            }
            if (rhs.GetType() == typeof(Point))
            {
                if (!(Bounds().Intersects(rhs.Bounds())))
                    return MakeSame(new PolygonZ());
                ProjectionContext pc = new ProjectionContext();
                pc.Add(this);
                pc.Add(rhs.Project3D());
                return MakeSame(pc.ReverseProject(pc.Project(this).Intersection(pc.Project(rhs))));
            }
            if (rhs.GetType() == typeof(Arc))
            {
                if (!(Bounds().Intersects(rhs.Bounds())))
                    return MakeSame(new PolygonZ());
                return Intersection((rhs as Arc).ToLineString().Project3D());
            }
            // Types not handled above give an empty polygon, not an exception.
            return MakeSame(new PolygonZ());
        }
        /// <summary>Returns a geometry that represents that portion of geometry A that does not intersect with geometry B.</summary>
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
            // Non-areal operands leave the polygon unchanged, so a copy is returned.
            return Clone();
        }
        /// <summary>Returns a geometry that represents the point set union of the Geometry instance with the geometry_2.</summary>
        public override Geometry Union(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            if (rhs.GetType() == typeof(PolygonZ))
                return BooleanOperation(rhs as PolygonZ, false, false);
            if (rhs.GetType() == typeof(MultiPolygonZ))
                return BooleanOperation(rhs as MultiPolygonZ, false, false);
            // A polygon united with lines yields a collection of this polygon and the part of the
            // line lying outside it.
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
            // Other types are simply collected together with copies of both operands.
            return MakeSame(new GeometryCollection(Clone(), rhs.Clone()));
        }
        /// <summary>Returns a geometry that represents the union of geometry instance and geometry_2 minus the intersection of geometry_ instance and geometry_2.</summary>
        public override Geometry SymmetricDifference(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            if (rhs.GetType() == typeof(PolygonZ) || rhs.GetType() == typeof(MultiPolygonZ))
            {
                ProjectionContext pc = new ProjectionContext();
                pc.Add(this);
                pc.Add(rhs);
                return MakeSame(pc.ReverseProject(pc.Project(this).SymmetricDifference(pc.Project(rhs))));
            }
            if (rhs.GetType() == typeof(Polygon) || rhs.GetType() == typeof(MultiPolygon))
            {
                ProjectionContext pc = new ProjectionContext();
                pc.Add(this.Project3D());
                pc.Add(rhs.Project3D());
                return MakeSame(pc.ReverseProject(pc.Project(this).SymmetricDifference(pc.Project(rhs))));
            }
            if (rhs.GetType() == typeof(LineStringZ) || rhs.GetType() == typeof(MultiLineStringZ))
            {
                ProjectionContext pc = new ProjectionContext();
                pc.Add(this);
                pc.Add(rhs);
                return MakeSame(pc.ReverseProject(pc.Project(this).SymmetricDifference(pc.Project(rhs))));
            }
            if (rhs.GetType() == typeof(LineString) || rhs.GetType() == typeof(MultiLineString))
            {
                ProjectionContext pc = new ProjectionContext();
                pc.Add(this.Project3D());
                pc.Add(rhs.Project3D());
                return MakeSame(pc.ReverseProject(pc.Project(this).SymmetricDifference(pc.Project(rhs))));
            }
            // A point has no area to subtract, so the symmetric difference reduces to union.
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
			// Unlike the other operations, unsupported types throw here.
			throw new SpatialVUException("Incompatible types in symdifference between " + GetType().Name + " and " + rhs.GetType().Name);
		}
        /// <summary>Returns a geometry that represents all points whose distance from this geometry instance is less than or equal to the distance parameter.</summary>
        public override Geometry Buffer(double d)
        {
            ProjectionContext pc = new ProjectionContext();
            pc.Add(this.Project3D());
            return MakeSame(pc.ReverseProject(pc.Project(this).Buffer(d)));
        }
        // REMARK: this implementation only works on "Simple Polygons". 

        /// <summary>Performs Boolean Operations between PolygonZ and (Multi)PolygonZ. Finds booleans for Intersection, Union, and Difference</summary>
        /// <param name="rhs">The other polygon</param>
        /// <param name="leftInside">Determines if boolean operation is greater than or less than for left side OR degenerate rings are part of left side</param>
        /// <param name="rightInside">Determines if boolean operation is greater than or less than for right side OR degenerate rings are part of </param>
        public Geometry BooleanOperation(PolygonZ rhs, bool leftInside, bool rightInside)//Warning these are the so called simple polygons
        {
            // Both shapes are registered in one projection context so they share the same 2D
            // frame; the result is then mapped back to 3D.
            ProjectionContext pc = new ProjectionContext();
            pc.Add(this);
            pc.Add(rhs);
            if(leftInside)
            {
                if(rightInside)
                    return MakeSame(pc.ReverseProject(pc.Project(this).Intersection(pc.Project(rhs))));
                else
                    return MakeSame(pc.ReverseProject(pc.Project(this).Difference(pc.Project(rhs))));
            }
            else
            {
                if (rightInside)
                    return MakeSame(pc.ReverseProject(pc.Project(rhs).Difference(pc.Project(this))));
                else
                    return MakeSame(pc.ReverseProject(pc.Project(this).Union(pc.Project(rhs))));
            }
        }
        /// <summary>Performs Boolean Operations between PolygonZ and (Multi)PolygonZ. Finds booleans for Intersection, Union, and Difference</summary>
        /// <param name="rhs">The other polygon</param>
        /// <param name="leftInside">Determines if boolean operation is greater than or less than for left side OR degenerate rings are part of left side</param>
        /// <param name="rightInside">Determines if boolean operation is greater than or less than for right side OR degenerate rings are part of </param>
        public Geometry BooleanOperation(MultiPolygonZ rhs, bool leftInside, bool rightInside)//Warning these are the so called simple polygons
        {
            // The early exit applies only to intersection. Disjoint boxes still reach the full
            // computation for the other operations.
            if (!(Bounds().Intersects(rhs.Bounds())))
                if (leftInside && rightInside)
                    return MakeSame(new MultiPolygonZ());
            ProjectionContext pc = new ProjectionContext();
            pc.Add(this);
            pc.Add(rhs);
            if (leftInside)
            {
                if (rightInside)
                    return MakeSame(pc.ReverseProject(pc.Project(this).Intersection(pc.Project(rhs))));
                else
                    return MakeSame(pc.ReverseProject(pc.Project(this).Difference(pc.Project(rhs))));
            }
            else
            {
                if (rightInside)
                    return MakeSame(pc.ReverseProject(pc.Project(rhs).Difference(pc.Project(this))));
                else
                    return MakeSame(pc.ReverseProject(pc.Project(this).Union(pc.Project(rhs))));
            }
        }
        /// <summary>Performs Boolean Operations between PolygonZ and (Multi)LineStringZ. Only finds Intersections Operators</summary>
        /// <param name="rhs">The other LineStringZ/MultiLineStringZ</param>
        /// <param name="rightInside">Determines if boolean operation is greater than or less than for right side OR degenerate rings are part of </param>
        public Geometry BooleanOperation(LineStringZ rhs, bool rightInside)
        {
            if (!(Bounds().Intersects(rhs.Bounds())))
                if (rightInside)
                    return MakeSame(new LineStringZ());
            if (!(Bounds().Intersects(rhs.Bounds())))
                if (rightInside)
                    return MakeSame(new LineStringZ());
            ProjectionContext pc = new ProjectionContext();
            pc.Add(this);
            pc.Add(rhs);
            // With rightInside set, the result is the part of the line inside the polygon;
            // otherwise it is the part of the line outside.
            if (rightInside)
                return MakeSame(pc.ReverseProject(pc.Project(this).Intersection(pc.Project(rhs))));
            else
                return MakeSame(pc.ReverseProject(pc.Project(rhs).Difference(pc.Project(this))));
        }
        /// <summary>Performs Boolean Operations between PolygonZ and (Multi)LineStringZ. Only finds Intersections Operators</summary>
        /// <param name="rhs">The other LineStringZ/MultiLineStringZ</param>
        /// <param name="rightInside">Determines if boolean operation is greater than or less than for right side OR degenerate rings are part of </param>
        public Geometry BooleanOperation(MultiLineStringZ rhs, bool rightInside)
        {
            if (!(Bounds().Intersects(rhs.Bounds())))
                if (rightInside)
                    return MakeSame(new MultiLineStringZ());
            if (!(Bounds().Intersects(rhs.Bounds())))
                if (rightInside)
                    return MakeSame(new MultiLineStringZ());
            ProjectionContext pc = new ProjectionContext();
            pc.Add(this);
            pc.Add(rhs);
            if (rightInside)
                return MakeSame(pc.ReverseProject(pc.Project(this).Intersection(pc.Project(rhs))));
            else
                return MakeSame(pc.ReverseProject(pc.Project(rhs).Difference(pc.Project(this))));
        }


        //camparison
        /// <summary>Compares this geometry with a given geometry to ensure that they are equal.</summary>
        public override int Equals(Geometry rhs)
        {
            // The base check runs first, and a 0 from it short-circuits the ring comparison.
            if (base.Equals(rhs) == 0)
                return 0;
            rhs = rhs.TransformCoordinates(SRID);
            PolygonZ p = rhs as PolygonZ;
            if (p == null) return 0;
            // Different hole counts make the polygons unequal without normalising.
            if (p._InteriorRings.Count != _InteriorRings.Count) return 0;
            // make sure I normalize direction to clockwise and rotate rings so first is lowest index (thus comparable)
            p = p.CanonicalForm();
            // Both sides are canonicalised, so the starting vertex, direction and hole order do
            // not affect the result.
            PolygonZ lhs = CanonicalForm();
            if (lhs._ExteriorRing.Equals(p._ExteriorRing) == 0)
                return 0;

            for (int index = 0; index < _InteriorRings.Count; index++)
            {
                if (lhs._InteriorRings[index].Equals(p._InteriorRings[index]) == 0)
                    return 0;
            }
            return 1;
        }

        /// <summary>Returns true if this geometry spatially intersects the geometry_2. Think of it as the geometry instance is the yolk of an egg and the geometry_2 is the white of an egg. They share a common point.</summary>
        public override int Intersects(Geometry rhs)
        {
            // Contains, Relation and Distance are evaluated on the boundary rings, not on the
            // filled area. Intersects also tests the filled area.
            if (ToLineString().Intersects(rhs) == 1)
                return 1;
            return Intersection(rhs).IsEmpty() == 0 ? 1 : 0;
        }
        /// <summary>Returns true if this geometry spatially contains the rhs geometry. Think of it as an egg with a hard boiled yolk. The yolk is contained in the egg.</summary>
        public override int Contains(Geometry rhs)
        {
            return ToLineString().Contains(rhs);
        }

        /// <summary>Returns a string representing the intersection matrix (that is the outer product of the geometry instance and geometry_2&rsquo;s defining parameters).</summary>
        public override string Relation(Geometry rhs)
        {
            return ToLineString().Relation(rhs);
        }
        /// <summary>Computes the shortest distance between two geometries.</summary>
        public override double Distance(Geometry rhs)
        {
            return ToLineString().Distance(rhs);
        }

        /// <summary>Enumerate the coord set</summary>
        public IEnumerable<SPoint3D> Vertices
        {
            get
            {
                for (int i = 0; i < _ExteriorRing.VertexCount; i++)
                    yield return _ExteriorRing[i];
                foreach (LineStringZ subRing in _InteriorRings)
                {
                    for (int i = 0; i < subRing.VertexCount; i++)
                        yield return subRing[i];
                }
            }
        }

        /// <summary>Transforms the target geometry between coordinate systems based on the CoordinateTransformation instance.</summary>
        /// <param name="newSrid"></param>
        /// <returns></returns>
        public override Geometry TransformCoordinates(int newSrid)
        {
            // When the SRID is unchanged, this returns the same instance, not a copy.
            if (_SRID == newSrid) return this;
            List<LineStringZ> rings = new List<LineStringZ>();
            // The rings' SRID is forced to match the polygon's first, so each ring transforms from
            // the correct source system.
            _ExteriorRing.SRID = this.SRID;
            rings.Add(_ExteriorRing.TransformCoordinates(newSrid) as LineStringZ);
            foreach (LineStringZ subRing in _InteriorRings)
            {
                subRing.SRID = this.SRID;
                rings.Add(subRing.TransformCoordinates(newSrid) as LineStringZ);
            }
            // New ring objects are built, and the SRID is set directly on the field without
            // passing through the property.
            return new PolygonZ(rings.ToArray()) { _SRID = newSrid };
        }
        /// <summary>
        /// Transforms the target geometry to a new spatial reference system identified by newSrid.The newSrid must be registered in the Spatial_ref_sys View.The function first converts the geometry instance to the same coordinate system as the newSrid. It then replaces each coordinate within the instance with the results of the following calculations: Newpoint.X = instance.Point.X factor_x Newpoint.Y = instance.Point.Y factor_y + offset_y Newpoint.Z = instance.Point.Z factor_z + offset_z&nbsp; The function sets the instance's SRID property with the newSrid value.If the instance is null then null is returned, otherwise the modified instance is returned</summary>
        /// <param name="newSrid"></param>
        public override void TransformCoordinatesInPlace(int newSrid)
        {
            if (_SRID == newSrid) return;
            _ExteriorRing.SRID = this.SRID;
            _ExteriorRing.TransformCoordinatesInPlace(newSrid);
            foreach (LineStringZ subRing in _InteriorRings)
            {
                subRing.SRID = this.SRID;
                subRing.TransformCoordinatesInPlace(newSrid);
            }
            _SRID = newSrid;
            _Surface3D = null;
            MakeDirty();
        }
        /// <summary>Transforms the target geometry between coordinate systems based on the CoordinateTransformation instance.</summary>
        /// <param name="tx"></param>
        /// <returns></returns>
        public override Geometry TransformCoordinateSystem(CoordinateTransformation tx)
        {
            List<LineStringZ> rings = new List<LineStringZ>();
            _ExteriorRing.SRID = this.SRID;
            rings.Add(_ExteriorRing.TransformCoordinateSystem(tx) as LineStringZ);
            foreach (LineStringZ subRing in _InteriorRings)
            {
                subRing.SRID = this.SRID;
                rings.Add(subRing.TransformCoordinateSystem(tx) as LineStringZ);
            }
            // The result's SRID comes from MakeSame.
            PolygonZ pnew = new PolygonZ(rings.ToArray());
            return MakeSame(pnew);
        }
        /// <summary>
        /// Transforms the target geometry to a target spatial reference system identified by out_srid.
        /// The function uses the supplied CoordinateTransformation to convert the geometry instance to 
        /// the same coordinate system as the out_srid. It then replaces each coordinate within the 
        /// geometry with the results of the calculations specified by the CoordinateTransformation and 
        /// sets the SRID property of the instance to the out_srid value. The out_srid must be registered 
        /// in the SPatial_ref_sys View. If the instance is null then null is returned, otherwise the 
        /// geometry instance is returned after being modified.
        /// </summary>
        /// <param name="tx"></param>
        public override void TransformCoordinateSystemInPlace(CoordinateTransformation tx)
        {
            _ExteriorRing.SRID = this.SRID;
            _ExteriorRing.TransformCoordinateSystemInPlace(tx);
            foreach (LineStringZ subRing in _InteriorRings)
            {
                subRing.SRID = this.SRID;
                subRing.TransformCoordinateSystemInPlace(tx);
            }
            _Surface3D = null;
            MakeDirty();
        }

        /// <summary>Returns a copy of the polygon with every ring in canonical form and the interior rings sorted by their first vertex, so that polygons can be compared.</summary>
        /// <returns></returns>
        public PolygonZ CanonicalForm()
        {
			PolygonZ poly = new PolygonZ();
			poly._ExteriorRing = _ExteriorRing.CanonicalForm();
			foreach (LineStringZ subRing in _InteriorRings)
			poly._InteriorRings.Add(subRing.CanonicalForm());
			// Holes are ordered by their first vertex, so two polygons listing the same holes in
			// different order compare equal.
			poly._InteriorRings.Sort(new LineStringZComparer());
			return poly;
        }

        private sealed class LineStringZComparer : System.Collections.Generic.IComparer<LineStringZ>
        {
            public int Compare(LineStringZ lhs, LineStringZ rhs)
            {
                if (lhs.VertexCount == 0)
                {
                    if (rhs.VertexCount == 0) return 0;
                    return -1;
                }
                if (rhs.VertexCount == 0) return 1;
                SPoint3D lp = lhs[0], rp = rhs[0];
                // Rings are ordered lexicographically on X, then Y, then Z of the first vertex. An
                // empty ring sorts before any non-empty one.
                return (lp.X < rp.X || (lp.X == rp.X && lp.Y < rp.Y) || (lp.X == rp.X && lp.Y == rp.Y && lp.Z < rp.Z)) ? -1 : lp == rp ? 0 : 1;
            }
        }

        /// <summary>The number of vertices in the exterior ring, plus all the int rings</summary>
        public override int VertexCount
        {
            get
            {
                int nMax = _ExteriorRing.VertexCount;
                foreach (LineStringZ subRing in _InteriorRings)
                    nMax += subRing.VertexCount;
                return nMax;
            }
        }

        /// <summary>Gets all snapable vertices</summary>
        public IEnumerable<IEnumerable<SPoint3D>> SnapableVertices
        {
            get
            {
                yield return _ExteriorRing.Vertices;
                foreach (LineStringZ subRing in _InteriorRings)
                    yield return subRing.Vertices;
            }
        }
        // Edit functions

        /// <summary>Number of editable vertices in the edit list.</summary>
        public int EditableVertexCount
        {
            get
            {
                int nMax = _ExteriorRing.VertexCount;
                foreach (LineStringZ subRing in _InteriorRings)
                    nMax += subRing.VertexCount;
                return nMax;
            }
        }
        /// <summary>Get a vertex from the edit list</summary>
        public SPoint3D GetEditableVertex(int index)
        {
            // Editable indexes run through the exterior's vertices first and then each hole's in
            // order. For example, with a 5-vertex exterior and a 4-vertex hole, index 6 is hole
            // vertex 1.
            if (index < _ExteriorRing.VertexCount) return _ExteriorRing[index];
            index -= _ExteriorRing.VertexCount;
            foreach (LineStringZ subRing in _InteriorRings)
            {
                if (index < subRing.VertexCount) return subRing[index];
                index -= subRing.VertexCount;
            }
            // An out-of-range index returns a default point rather than throwing.
            return new SPoint3D();
        }
        /// <summary>Sets a vertex in the edit list. Returns false if val is invalid, or if the index is wrong</summary>
        /// <param name="val">The new value</param>
        /// <param name="index">The index of the point to be changed</param>
        public bool SetEditableVertex(SPoint3D val, int index)
        {
            if (index < _ExteriorRing.VertexCount)
            {
                _ExteriorRing[index] = val;
                // The first and last vertices are the same closing point, so writing one end also
                // writes the other to keep the ring closed.
                if (index == 0)
                    _ExteriorRing[_ExteriorRing.VertexCount - 1] = val;
                else if (index == _ExteriorRing.VertexCount - 1)
                    _ExteriorRing[0] = val;
                this._Surface3D = null;
                MakeDirty();
                return true;
            }
            index -= _ExteriorRing.VertexCount;
            foreach (LineStringZ subRing in _InteriorRings)
            {
                if (index < subRing.VertexCount)
                {
                    subRing[index] = val;
                    if (index == 0)
                        subRing[subRing.VertexCount - 1] = val;
                    else if (index == subRing.VertexCount - 1)
                        subRing[0] = val;
                    this._Surface3D = null;
                    MakeDirty();
                    return true;
                }
                index -= subRing.VertexCount;
            }
            return false;
        }
        /// <summary>Deletes a vertex edit list. Returns false if the index is invalid</summary>
        /// <param name="index">The index of the point to be deleted</param>
        public bool DeleteEditableVertex(int index)
        {
            if (index < _ExteriorRing.VertexCount)
            {
                _ExteriorRing.RemoveAt(index);
                // After removing an end vertex, the opposite end is copied from the new end so the
                // ring stays closed. A ring that becomes empty is left as it is.
                if (_ExteriorRing.VertexCount > 0)
                {
                    if (index == 0)
                        _ExteriorRing[_ExteriorRing.VertexCount - 1] = _ExteriorRing[0];
                    else if (index == _ExteriorRing.VertexCount)
                        _ExteriorRing[0] = _ExteriorRing[_ExteriorRing.VertexCount - 1];
                }
                this._Surface3D = null;
                MakeDirty();
                return true;
            }
            index -= _ExteriorRing.VertexCount;
            foreach (LineStringZ subRing in _InteriorRings)
            {
                if (index < subRing.VertexCount)
                {
                    subRing.RemoveAt(index);
                    if (subRing.VertexCount > 0)
                    {
                        if (index == 0)
                            subRing[subRing.VertexCount - 1] = subRing[0];
                        else if (index == subRing.VertexCount)
                            subRing[0] = subRing[subRing.VertexCount - 1];
                    }
                    this._Surface3D = null;
                    MakeDirty();
                    return true;
                }
                index -= subRing.VertexCount;
            }
            return false;
        }
        /// <summary>Inserts a vertex into the edit list before the specified index. Returns false if the index is invalid</summary>
        /// <param name="val">Value to insert</param>
        /// <param name="index">The index before-which the value will be inserted.</param>
        public bool InsertEditableVertexBefore(SPoint3D val, int index)
        {
            if (index < _ExteriorRing.VertexCount)
            {
                _ExteriorRing.Insert(index, val);
                // Inserting at 0 creates a new start point, so the closing vertex is updated to
                // match it.
                if (index == 0)
                    _ExteriorRing[_ExteriorRing.VertexCount - 1] = _ExteriorRing[0];
                this._Surface3D = null;
                MakeDirty();
                return true;
            }
            index -= _ExteriorRing.VertexCount;
            foreach (LineStringZ subRing in _InteriorRings)
            {
                if (index < subRing.VertexCount)
                {
                    subRing.Insert(index, val);
                    if (index == 0)
                        subRing[subRing.VertexCount - 1] = subRing[0];
                    this._Surface3D = null;
                    MakeDirty();
                    return true;
                }
                index -= subRing.VertexCount;
            }
            return false;
        }

        /// <summary>Inserts a vertex into the edit list after the specified index. Returns false if the index is invalid</summary>
        /// <param name="val">Value to insert</param>
        /// <param name="index">The index after-which the value will be inserted.</param>
        public bool InsertEditableVertexAfter(SPoint3D val, int index)
        {
            if (index < _ExteriorRing.VertexCount)
            {
                _ExteriorRing.Insert(index + 1, val);
                // Inserting after the old last vertex makes the new point the end, so the start is
                // set to match it and the ring stays closed.
                if (index == _ExteriorRing.VertexCount - 2)
                    _ExteriorRing[0] = _ExteriorRing[_ExteriorRing.VertexCount - 1];
                this._Surface3D = null;
                MakeDirty();
                return true;
            }
            index -= _ExteriorRing.VertexCount;
            foreach (LineStringZ subRing in _InteriorRings)
            {
                if (index < subRing.VertexCount)
                {
                    subRing.Insert(index+1, val);
                    if (index == subRing.VertexCount - 2)
                        subRing[0] = subRing[subRing.VertexCount - 1];
                    this._Surface3D = null;
                    MakeDirty();
                    return true;
                }
                index -= subRing.VertexCount;
            }
            return false;
        }

        /// <summary>Thins out all the rings that are included</summary>
        public override Geometry Thin(double tolerance)
        {
            PolygonZ res = new PolygonZ();
            res._ExteriorRing = _ExteriorRing.Thin(tolerance) as LineStringZ;
            foreach (LineStringZ subRing in _InteriorRings)
            {
                res._InteriorRings.Add(subRing.Thin(tolerance) as LineStringZ);
            }
            return MakeSame(res);
        }

        /// <summary>Smooths the exterior and internal rings of a polygon or multipolygon</summary>
        /// <param name="tension">Optional value if you want a certain amount of tension in the spline</param>
        /// <param name="extraPoints">Optional value if you want more or less vertices in the resulting lines</param>
        public override Geometry Smooth(double tension = 0, int extraPoints = 10)
        {
            // The result's SRID and related state are taken from this polygon before the rings are
            // added.
            PolygonZ res = MakeSame(new PolygonZ()) as PolygonZ;
            res.SetExteriorRing(_ExteriorRing.Smooth(tension, extraPoints) as LineStringZ);
            foreach (LineStringZ subRing in _InteriorRings)
            {
                res.InteriorRings.Add(subRing.Smooth(tension, extraPoints) as LineStringZ);
            }
            return res;
        }
        /// <summary>Smooths the exterior and internal rings of a polygon or multipolygon</summary>
        /// <param name="tension">Optional value if you want a certain amount of tension in the spline</param>
        /// <param name="extraPoints">Optional value if you want more or less vertices in the resulting lines</param>
        public override void SmoothInPlace(double tension = 0, int extraPoints = 10)
        {
            SetExteriorRing(_ExteriorRing.Smooth(tension, extraPoints) as LineStringZ);
            // A new list replaces the old one, so anyone holding the previous InteriorRings list
            // no longer sees this polygon's holes.
            var tmp = _InteriorRings;
            _InteriorRings = new List<LineStringZ>();
            foreach (LineStringZ subRing in tmp)
            {
                _InteriorRings.Add(subRing.Smooth(tension, extraPoints) as LineStringZ);
            }
            _Surface3D = null;
        }

        /// <summary>Splits (densifies) outline of the target geometry (including holes) by introducing additional vertices string-wise.If minsegLength is not a legal parameter or reliable a geom_null is returned.</summary>
        public override Geometry Segment(double minSegLength)
        {
            PolygonZ ans=(Clone() as PolygonZ);
            ans.SegmentInPlace(minSegLength);
            return MakeSame(ans);
        }

        /// <summary>Splits (densifies) outline of the target geometry (including holes) by introducing additional vertices string-wise.If minsegLength is not a legal parameter or reliable a geom_null is returned. Inplace version of normal Segment</summary>
        public override void SegmentInPlace(double minSegLength)
        {
            // The cache is not cleared here, so an already-built surface keeps the old vertices.
            _ExteriorRing.SegmentInPlace(minSegLength);
            foreach(LineStringZ r in _InteriorRings)
                r.SegmentInPlace(minSegLength);
        }



        /// <summary>A very nasty algorithm that will reform the polygon such that any interior ring is linked to the exterior ring by a connecting point, then returns the shape with zero rings.</summary>
        public PolygonZ ToPolygonWithoutInnerRings()
        {
            // The exterior ring object is shared with this polygon, not copied, although the loop
            // below only replaces it and never mutates it.
            PolygonZ res = new PolygonZ(_ExteriorRing);
            List<LineStringZ> remain = new List<LineStringZ>(_InteriorRings);
            while(remain.Count > 0)
            {
				// find closest pair of vertices in exterior and interior
				int index1 = -1, index2 = -1, index3 = -1;
				double mindist = Double.MaxValue;
				// Each pass finds the closest exterior–hole vertex pair across all remaining
				// holes. The cost is O(holes × hole vertices × exterior vertices) per pass.
				for (int i = 0; i < remain.Count; i++)
				{
					LineStringZ ring2 = remain[i];
					for(int j=0;j<ring2.VertexCount;j++)
					{
						for (int k = 0; k < res._ExteriorRing.VertexCount; k++)
						{
							double d = res._ExteriorRing[k].DistanceTo(ring2[j]);
							if(d<mindist)
							{
								mindist = d;
								index1 = i;
								index2 = j;
								index3 = k;
							}
						}
					}
				}

				// recombine vertices from the three rings
				LineStringZ newExterior = new LineStringZ();
				// The hole is spliced in: the exterior runs up to vertex k, goes fully around the
				// hole starting and ending at vertex j, then returns to k and continues. Vertices
				// j and k are each repeated to form the two sides of the connecting cut.
				LineStringZ ext = res._ExteriorRing;

				// exterior from index 0 to index3
				for (int i = 0; i <= index3; i++)
					newExterior.Add(ext[i]);

				LineStringZ ring = remain[index1];
				// interior starting at index2, all the way around back to index2
				for (int i = index2; i < ring.VertexCount; i++)
					newExterior.Add(ring[i]);
				for (int i = 0; i <= index2; i++)
					newExterior.Add(ring[i]);

				// exterior from index3 to the end
				for (int i = index3; i < ext.VertexCount; i++)
					newExterior.Add(ext[i]);

				// erase this ring and repeat
				remain.RemoveAt(index1);
				res._ExteriorRing = newExterior;
			}
			return MakeSame(res) as PolygonZ;
        }
        /// <summary>Projects a 2.5 dimensional geometry instance to a 2 dimensional geometry instance by stripping its Z coordinate.</summary>
        public override Geometry Project2D()
        {
            Polygon proj = new Polygon(_ExteriorRing.Project2D() as LineString);
            foreach (LineStringZ ring in _InteriorRings)
                proj._InteriorRings.Add(ring.Project2D() as LineString);
            return MakeSame(proj);
        }

        /// <summary>Test to see if the polygon is a valid polygon: the exterior ring has at least four vertices and every ring is closed</summary>
        public override bool IsValid()
        {
            // A closed ring needs at least three distinct points plus the closing one, so at least
            // four vertices.
            if (_ExteriorRing.VertexCount < 4) return false;
            if(!_ExteriorRing.VertexList[0].PracticallyEqual(_ExteriorRing.VertexList[_ExteriorRing.VertexList.Count-1],Parameters.TheParameters.TOLERANCE3D))
                return false;
            foreach(LineStringZ ring in _InteriorRings)
            {
                // Holes are only required to be non-empty and closed; they have no four-vertex
                // minimum.
                if(ring.VertexCount<1)
                    return false;
                if (!ring.VertexList[0].PracticallyEqual(ring.VertexList[ring.VertexCount - 1], Parameters.TheParameters.TOLERANCE3D))
                    return false;
            }
            return true;
        }
        /// <summary>Fixes polygon ring dangling point issues</summary>
        public override void Validate()
        {
            // Exteriors with fewer than four vertices are left untouched and their holes are not
            // cleaned.
            if (_ExteriorRing.VertexCount < 4) return;
            List<LineStringZ> rsToRemove = new List<LineStringZ>();
            SPoint3D f = _ExteriorRing.VertexList[0];
            // Closure is checked with the 2D tolerance, whereas IsValid uses the 3D tolerance.
            if (!f.PracticallyEqual(_ExteriorRing.VertexList[_ExteriorRing.VertexList.Count - 1], Parameters.TheParameters.TOLERANCE2D))
                _ExteriorRing.VertexList.Add(_ExteriorRing.VertexList[0]);
            foreach (LineStringZ ring in _InteriorRings)
            {
                if (ring.VertexCount < 1)
                    rsToRemove.Add(ring);
                else
                {
                    f = ring.VertexList[0];
                    if (!f.PracticallyEqual(ring.VertexList[ring.VertexCount - 1], Parameters.TheParameters.TOLERANCE2D))
                        ring.VertexList.Add(ring.VertexList[0]);
                }
            }
            // Empty holes are collected first and removed after the loop, because removing them
            // while iterating would invalidate the enumerator.
            foreach(LineStringZ ringToRemove in rsToRemove)
                _InteriorRings.Remove(ringToRemove);
        }
        /// <summary>Extrudes a geometry along the given direction. No-op on non-surfaces.</summary>
        /// <param name="dir">The extrusion path</param>
        /// <param name="downWards">How far down the geometry should be extruded</param>
        /// <param name="upWards">How far up the geometry should be extruded</param>
        /// <param name="closeTop">Whether the resulting shape should be closed upper side</param>
        /// <param name="closeBottom">Whether the resulting shape should be closed bottom side</param>
        public override Geometry Extrude(SPoint3D dir, double downWards, double upWards, bool closeTop, bool closeBottom)
        {
            SPoint3D up = dir * upWards, down = dir * downWards;
            // A single-vertex polygon extrudes to a vertical segment from down to up.
            if (_ExteriorRing.VertexCount == 1)
            {
                return MakeSame(new LineStringZ(new SPoint3D[] { _ExteriorRing[0] + down, _ExteriorRing[0] + up }));
            }
            if (VertexCount == 0)
                return Geometry.Null;
            TinZ retVal = new TinZ();

            SPoint3D norm = _ExteriorRing.AreaVector();
            double len = norm.Length();
            if (len < 1e-8)
                return retVal;
            norm = norm/len;
            SPoint3D here0 = _ExteriorRing[0];
            norm.GetBase(out SPoint3D dir1, out SPoint3D dir2);
            retVal.Vertices.Bounds = Bounds().Shift(up).Union(Bounds().Shift(down));
            List<LineStringZ> allRings = new List<LineStringZ>() { _ExteriorRing };
            allRings.AddRange(_InteriorRings);
            // The first ring, the exterior, uses LeftIn and a wall winding opposite to the holes.
            // side is cleared after the first pass so every hole uses the reverse.
            bool side = true;
            Triangulation<Pair<TinZ.Vertex>> trig = new Triangulation<Pair<TinZ.Vertex>>();
            foreach (LineStringZ ring in allRings)
            {
                List<TinZ.Vertex> tupTop = new List<TinZ.Vertex>();
                List<TinZ.Vertex> tupBottom = new List<TinZ.Vertex>();
                List<Triangulation<Pair<TinZ.Vertex>>.TPoint> sub = new List<Triangulation<Pair<TinZ.Vertex>>.TPoint>();
                // add the ring's top and bottom vertices
                foreach (SPoint3D pt3 in ring.Vertices)
                {
                    SPoint3D there = pt3 - here0;
                    Triangulation<Pair<TinZ.Vertex>>.TPoint tpt = 
                        new Triangulation<Pair<TinZ.Vertex>>.TPoint(there.Dot(dir1), there.Dot(dir2));
                    // Each 2D point is tagged with its top (Left) and bottom (Right) vertices, so
                    // one triangulation serves for both caps.
                    tpt.Tag = new Pair<TinZ.Vertex>(retVal.AddVertex(pt3 + up), retVal.AddVertex(pt3 + down));
                    tupTop.Add(tpt.Tag.Left);
                    tupBottom.Add(tpt.Tag.Right);
                    sub.Add(tpt);
                }
                trig.AddConstraintString(sub, side ? Triangulation<Pair<TinZ.Vertex>>.ConstraintType.LeftIn : Triangulation<Pair<TinZ.Vertex>>.ConstraintType.RightIn, true);
                // Wall quads are built from consecutive vertices. Because the ring repeats its
                // closing point, the last segment closes the wall.
                for (int i = tupTop.Count, j = 1; j < i; j++)
                {
                    if (side)
                    {
                        retVal.TryAddFacet(tupTop[j - 1], tupBottom[j - 1], tupBottom[j]);
                        retVal.TryAddFacet(tupBottom[j], tupTop[j], tupTop[j - 1]);
                    }
                    else
                    {
                        retVal.TryAddFacet(tupBottom[j - 1], tupTop[j - 1], tupBottom[j]);
                        retVal.TryAddFacet(tupTop[j], tupBottom[j], tupTop[j - 1]);
                    }
                }
                side = false;
            }
            // close top and bottom
            if (closeBottom || closeTop)
            {
                try
                {
                    trig.Triangulate(Triangulation<Pair<TinZ.Vertex>>.TriangulationType.Polygon);
                }
                catch (Exception)
                {

                }
                foreach (Triangulation<Pair<TinZ.Vertex>>.Triangle tri in trig.GetIncludedTriangles())
                {
                    if (closeTop)
                        retVal.AddFacet(tri.Points[0].Tag.Left, tri.Points[1].Tag.Left, tri.Points[2].Tag.Left);
                    if (closeBottom)
                        retVal.AddFacet(tri.Points[1].Tag.Right, tri.Points[0].Tag.Right, tri.Points[2].Tag.Right);
                }
            }
            return MakeSame(retVal);
        }

        /// <summary>Applies ProjectOut to every ring of the polygon.</summary>
        /// <param name="side">The sideways offset.</param>
        /// <param name="up">The upward offset.</param>
        public override Geometry ProjectOut(double side, double up)
        {
            PolygonZ res = new PolygonZ(_ExteriorRing.ProjectOut(side, up) as LineStringZ);
            foreach (LineStringZ ring in _InteriorRings)
                res.InteriorRings.Add(ring.ProjectOut(side, up) as LineStringZ);
            return MakeSame(res);
        }

        /// <summary>Clips a geometry to what is above or below the geometry, keeping the resulting geometry as a multipolygonZ type.</summary>
        /// <param name="dir">The plane normal</param>
        /// <param name="value">The plane value as a normalized dot product</param>
        public override Geometry ClipPlane(SPoint3D dir, double value)
        {
            MultiPolygonZ ret = new MultiPolygonZ();
            foreach (LineStringZ q in _ExteriorRing.ClipPlane(dir, value, true))
                if (q.VertexCount > 2)
                    ret.Add(new PolygonZ(q));
            var d = new List<LineStringZ>(); foreach (LineStringZ w in _InteriorRings) foreach (LineStringZ q in w.ClipPlane(dir, value, true).Objects) d.Add(q);
            // Clipped holes are attached only when the exterior clips to exactly one piece; with
            // several pieces, the holes are discarded.
            if (ret.Count == 1)
                ret[0]._InteriorRings.AddRange(d);
            return ret;
        }
        /// <summary>Does the math to see how much of this object is below the given plane.</summary>
        /// <param name="dir">Normalized normal of the plane.</param>
        /// <param name="value">The plane value as defined by the plane equation.</param>
        public override double AreaBelowPlane(SPoint3D dir, double value)
        {
            double ar = _ExteriorRing.AreaBelowPlane(dir, value);
            foreach (LineStringZ w in _InteriorRings)
                ar -= w.AreaBelowPlane(dir, value);
            return ar;
        }
    }
}
