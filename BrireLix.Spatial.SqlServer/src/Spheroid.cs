using System;
using System.Linq;
using System.Text;
using BrireLix.Algorithms;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Represents an approximation of a spheroid as a TIN
    /// </summary>
    [Serializable]
    public sealed class Spheroid
        : TinZ
    {
        private SPoint3D _Center;
        private SPoint3D _Vx;
        private SPoint3D _Vy;
        private SPoint3D _Vz;

        private int _HorizontalSegments = 32;
        private int _VerticalSegments = 16;

        /// <summary>
        /// Create a null spheroid
        /// </summary>
        public Spheroid()
        { 
        }

        /// <summary>
        /// Create a spheroid at the specified point with the specified
        /// axes.
        /// </summary>
        public Spheroid(SPoint3D center,SPoint3D vx,SPoint3D vy,SPoint3D vz)
        {
            // Create stores the axes and builds the mesh, so a spheroid made this way is ready to
            // use at once.
            Create(center, vx, vy, vz);
        }

        /// <summary>
        /// Overrides abstract member, Geometry.Dimension - a spheroid is 3D
        /// with no holes
        /// </summary>
        public override int Dimension
        {
            get
            { 
                return 3; 
            }
        }

        /// <summary>
        /// A spheroid is empty if it has the status is null bit sets
        /// </summary>
        public override int IsEmpty()
        {
            return IsNull ? 1 : 0;
        }

        /// <summary>
        /// Overrides abstract member, Geometry.IsSimple - a spheroid is always simple
        /// </summary>
        /// <returns>returns 1 (true)</returns>
        public override int IsSimple()
        {
            return 1;
        }


        /// <summary>
        /// Gets/Sets the number of facets to use when 
        /// approximating horizontal curves
        /// </summary>
        public int HorizontalSegments
        {
            get { return _HorizontalSegments; }
            set { _HorizontalSegments = value; Regenerate(); }
        }

        /// <summary>
        /// Sets the number of facets to use when approximating
        /// the surface.  
        /// </summary>
        /// <param name="vertical">The number of vertical
        /// divisions</param>
        /// <param name="horizontal">The number of horizontal
        /// divisions</param>
        public void SetSegments(int vertical,int horizontal)
        {
            _VerticalSegments = vertical;
            _HorizontalSegments = horizontal;
            Regenerate();
        }

        /// <summary>
        /// The number of vertical (equatorial) divisions
        /// </summary>
        public int VerticalSegments
        {
            get { return _VerticalSegments; }
            set { _VerticalSegments = value; Regenerate(); }
        }
        /// <summary>
        /// Regenerate the TIN that approximates the spheroid
        /// </summary>
        public void Regenerate()
        {
            // Rebuilds the whole mesh, so every setter that calls this discards the old facets.
            // Fewer than 2 vertical or horizontal segments leaves no valid ring to connect; for
            // example, VerticalSegments of 1 gives no ring rows and the bottom fan indexes past
            // the pole vertices.
            Clear();
            int iVertex = 0;
            int i1,i2,iNextSeg;
            double[] sinLong = new double[_HorizontalSegments];
            double[] cosLong = new double[_HorizontalSegments];
            double[] sinLat = new double[_VerticalSegments];
            double[] cosLat = new double[_VerticalSegments];
            for (i1 = 0; i1 < _HorizontalSegments; i1++)
            {
                double longit = 2.0 * Math.PI * i1 / _HorizontalSegments;
                sinLong[i1] = Math.Sin(longit);
                cosLong[i1] = Math.Cos(longit);
            }
            for (i1 = 0; i1 < _VerticalSegments; i1++)
            {
                // Latitude starts at the south pole (-PI/2) and steps by PI/VerticalSegments; row
                // 0 is the pole itself, which is why the ring loop starts at 1. With 16 segments
                // the rows are 11.25 degrees apart and there are 15 rings.
                double latit = -Math.PI / 2.0 + Math.PI * i1 / _VerticalSegments;
                sinLat[i1] = Math.Sin(latit);
                cosLat[i1] = Math.Cos(latit);
            }


            // Bottom most vertex
            AddVertexNoCheck(_Center - _Vz);
            for (i1 = 1; i1 < _VerticalSegments; i1++)
            {
                // The ring center moves along Vz by the sine of the latitude, and the ring radius
                // shrinks by the cosine, so vx, vy and vz need not be orthogonal or of equal
                // length for the mesh to be built.
                SPoint3D center = _Center + _Vz * sinLat[i1];
                for (i2 = 0; i2 < _HorizontalSegments; i2++)
                {
                    AddVertexNoCheck(center + (_Vx * cosLong[i2] + _Vy * sinLong[i2]) * cosLat[i1]);
                }
            }
            // Top most vertex
            TinZ.Vertex vTop = AddVertexNoCheck(_Center + _Vz);

            // Bottom most triangles
            for (i2 = 0; i2 < _HorizontalSegments - 1; i2++)
            {
                AddFacet(Vertices[0],Vertices[i2+1], Vertices[1 + i2 + 1]);
            }
            // Closes the bottom fan by joining the last vertex of the first ring (index
            // HorizontalSegments) back to index 1.
            AddFacet(Vertices[0], Vertices[1 + _HorizontalSegments - 1], Vertices[1]);

            // internal quadrilaterals (2 triangles)
            iNextSeg = _HorizontalSegments + 1;
            // Each pass joins ring i1 to ring i1+1; with 32 horizontal segments iNextSeg begins at
            // 33, the first vertex of the second ring, and iNextSeg - 32 is the matching vertex
            // one ring below.
            for (i1 = 1; i1 < _VerticalSegments - 1; i1++)
            {
                for (i2 = 0; i2 < _HorizontalSegments - 1; i2++)
                {
                    AddFacet(Vertices[iNextSeg - _HorizontalSegments], Vertices[iNextSeg], Vertices[iNextSeg + 1]);
                    AddFacet(Vertices[iNextSeg - _HorizontalSegments], Vertices[iNextSeg + 1], Vertices[iNextSeg - _HorizontalSegments + 1]);
                    iNextSeg++;
                }
                // The wrap-around quad for this ring pair; subtracting 2 * HorizontalSegments
                // returns to the first vertex of the lower ring.
                AddFacet(Vertices[iNextSeg - _HorizontalSegments], Vertices[iNextSeg], Vertices[iNextSeg - _HorizontalSegments + 1]);
                AddFacet(Vertices[iNextSeg - _HorizontalSegments], Vertices[iNextSeg - _HorizontalSegments + 1], Vertices[iNextSeg - 2 * _HorizontalSegments + 1]);
                iNextSeg++;
            }

            // Top most vertex
            iVertex = Vertices.Count - 1 - _HorizontalSegments;
            for (i1 = 0; i1 < _HorizontalSegments - 1; i1++)
            {
                // Top fan uses the opposite winding to the bottom fan so both caps face outward
                // consistently.
                AddFacet(vTop, Vertices[iVertex + i1 + 1], Vertices[iVertex + i1]);
            }
            AddFacet(vTop, Vertices[iVertex], Vertices[iVertex + _HorizontalSegments - 1]);
        }

        /// <summary>
        /// Create this spheroid to the specification below
        /// </summary>
        /// <param name="center">The center of the spheroid</param>
        /// <param name="vx">The distance from center to intersection with the
        /// equator and the positive X axis</param>
        /// <param name="vy">The distance from center to intersection with the
        /// equator and the positive Y axis</param>
        /// <param name="vz">The distance from center to intersection with the
        /// equator and the positive Z axis</param>
        public void Create(SPoint3D center,SPoint3D vx,SPoint3D vy,SPoint3D vz)
        {
            _Center = center;
            _Vx = vx;
            _Vy = vy;
            _Vz = vz;
            Regenerate();
        }
        
        /// <summary>
        /// Gets/Sets the center point of the spheroid.
        /// </summary>
        public override SPoint3D Center3D
        {
            get
            {
                return _Center;
            }
            set
            {
                _Center = value;
                Regenerate();
            }
        }

        /// <summary>
        /// Gets/Sets the vector from center to the equator and the semi-major X axis
        /// </summary>
        public override SPoint3D Vx3D
        {
            get
            {
                return _Vx;
            }
            set
            {
                _Vx = value;
                Regenerate();
            }
        }
        /// <summary>
        /// Gets/Sets the vector from center to the equator and the semi-major Y axis
        /// </summary>
        public override SPoint3D Vy3D
        {
            get
            {
                return _Vy;
            }
            set
            {
                _Vy = value;
                Regenerate();
            }
        }
        /// <summary>
        /// Gets/Sets the vector from center to the equator and the semi-minor Z axis
        /// </summary>
        public override SPoint3D Vz3D
        {
            get
            {
                return _Vz;
            }
            set
            {
                _Vz = value;
                Regenerate();
            }
        }

        /// <summary>
        /// Returns the surface area of the spheroid
        /// </summary>
        /// <returns>Surface area of the spheroid</returns>
        public override double Area()
        {
            return base.Area();
        }

        /// <summary>
        /// Returns the center point
        /// </summary>
        public override Geometry Centroid()
        {
            // Reports the defining center rather than a centroid computed from the facets.
            return MakeSame(new PointZ(_Center));
        }


        /// <summary>
        /// Returns a point on the surface of the spheroid
        /// </summary>
        public override Geometry PointOnSurface()
        {
            return base.PointOnSurface();
        }

        /// <summary>
        /// Return the geometry type code for this object
        /// (GeometryTypeCode.SPHEROID)
        /// </summary>
        public override GeometryTypeCode GeometryCode
        {
            get { return GeometryTypeCode.SPHEROID; }
        }

        /// <summary>
        /// Read a spheroid from an OpenGIS style binary stream
        /// </summary>
        /// <param name="rr">The stream to read from</param>
        public override void Read(System.IO.BinaryReader rr)
        {
            OGCBinaryReader r = new OGCBinaryReader(rr,false);
            ReadOGC(r);
            r.ReadAttributes(this);
        }

        /// <summary>
        /// Read a spheroid from an OpenGIS style binary stream
        /// </summary>
        /// <param name="r">The stream to read from</param>
        public override void ReadOGC(OGCBinaryReader r)
        {
            // The fields are read in the same order WriteOGC writes them: center, then Vx, Vy, Vz.
            // The mesh is not stored, so it is rebuilt with the current segment counts.
            r.ExpectGeometryTypeCode(this.GeometryCode);
            _Center.Read(r);
            _Vx.Read(r);
            _Vy.Read(r);
            _Vz.Read(r);
            Regenerate();
        }
        /// <summary>
        /// Write a spheroid to an OpenGIS style binary stream
        /// </summary>
        /// <param name="ww">The stream to write to</param>
        public override void Write(System.IO.BinaryWriter ww)
        {
            OGCBinaryWriter w = new OGCBinaryWriter(ww);
            WriteOGC(w);
            w.WriteAttributes(this);
        }
        /// <summary>
        /// Write a spheroid to an OpenGIS style binary stream
        /// </summary>
        /// <param name="w">The stream to write to</param>
        public override void WriteOGC(OGCBinaryWriter w)
        {
            // Only the defining vectors are written, not the segment counts, so a value read back
            // always uses whatever counts the reader's instance already holds, which is 32 and 16
            // for a new one.
            w.WriteGeometryTypeCode(this.GeometryCode);
            _Center.Write(w);
            _Vx.Write(w);
            _Vy.Write(w);
            _Vz.Write(w);
        }

        /// <summary>
        /// Returns whether this spheroid geometry is null.  A spheroid geometry
        /// is null when it has no mesh.
        /// </summary>
        public override bool IsNull
        {
            get 
            {
                // True when no mesh has been built, such as for a spheroid made with the
                // parameterless constructor.
                return Vertices.Count == 0;
            }
        }


        /// <summary>
        /// Parse this spheroid geometry from the specified text.
        /// </summary>
        /// <param name="sp">The text parser to read the spheroid geometry from</param>
        public override void FromString(StringParser sp)
        {
            // Expected text form: the type name, then "(center,vx,vy,vz)" where each point is
            // written with space-separated coordinates, matching ToStringBuilder.
            if (!sp.PassGeoCode(this.GeometryType))
                throw new SpatialVUException("Expected '" + this.GeometryType + "' in Spheroid representation");
            if (!sp.Pass("("))
                throw new SpatialVUException("Expected '(' after '" + this.GeometryType + "' in Spheroid representation");
            if (!_Center.FromString(sp))
                throw new SpatialVUException("Expected center in " + this.GeometryType + " representation");
            if (!sp.Pass(","))
                throw new SpatialVUException("Expected ',' after center in " + this.GeometryType + " representation");
            if (!_Vx.FromString(sp))
                throw new SpatialVUException("Expected X Radius vector in " + this.GeometryType + " representation");
            if (!sp.Pass(","))
                throw new SpatialVUException("Expected ',' after X Radius vector in " + this.GeometryType + " representation"); 
            if (!_Vy.FromString(sp))
                throw new SpatialVUException("Expected Y Radius vector in " + this.GeometryType + " representation");
            if (!sp.Pass(","))
                throw new SpatialVUException("Expected ',' Y Radius vector in " + this.GeometryType + " representation"); 
            if (!_Vz.FromString(sp))
                throw new SpatialVUException("Expected Z Radius vector in " + this.GeometryType + " representation");
            if (!sp.Pass(")"))
                throw new SpatialVUException("Expected ')' in " + this.GeometryType + " representation");
            // Fields are assigned while parsing, so a parse failure can leave some vectors updated
            // but the mesh not rebuilt.
            Regenerate();
        }


        /// <summary>
        /// Output this spheroid to the specified StringBuilder
        /// </summary>
        /// <param name="sb">The StringBuilder</param>
        public override void ToStringBuilder(StringBuilder sb)
        {
            sb.Append(this.GeometryType + "(");
            _Center.ToStringBuilder(sb, " ");
            sb.Append(',');
            _Vx.ToStringBuilder(sb, " ");
            sb.Append(',');
            _Vy.ToStringBuilder(sb, " ");
            sb.Append(',');
            _Vz.ToStringBuilder(sb, " ");
            sb.Append(')');
        }




        /// <summary>
        /// Parse a SPHEROID() from a string representation.  The string's spatial element is assumed to be in whatever units the software
        /// that emitted the string says it's in, or (failing that) in whatever units were previously assigned.
        /// </summary>
        /// <param name="s">The string to parse</param>
        /// <returns>The spheroid that was decoded from the string</returns>
        public static Spheroid Parse(string s)
        {
            StringParser sp = new StringParser(s);
            Spheroid result = new Spheroid();
            result.FromString(sp);
            return result;
        }


        /// <summary>
        /// Returns a null spheroid
        /// </summary>
        public static Spheroid Null
        {
            // A new instance is returned each time, so callers may change it without affecting
            // others.
            get { return new Spheroid(); }
        }


        
        /// <summary>
        /// Create a new spheroid matching the same shape as this spheroid
        /// </summary>
        public override Geometry Clone()
        {
            // Only the defining vectors are copied; the clone uses the default segment counts, not
            // this instance's counts.
            Spheroid s = new Spheroid();
            s.Create(_Center, _Vx, _Vy, _Vz);
            return MakeSame(s);
        }
        /// <summary>
        /// Return a string representation of this spheroid
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            ToStringBuilder(sb);
            return sb.ToString();
        }





        /// <summary>
        /// Raycast the spheroid
        /// </summary>
        /// <param name="px">Point to cast a ray from</param>
        /// <param name="py">Point to cast a ray from</param>
        /// <param name="tx">Perspective transformation</param>
        /// <param name="tolerance">picking tolerance</param>
        /// <param name="list">Where to put the information about a nearest hit</param>
        /// <returns>returns whether the hook was hit</returns>
        public override bool Hook(double px, double py, PerspectiveTransform tx, double tolerance, HookList list)
        {
            return base.Hook(px, py, tx, tolerance, list);
        }

        /// <summary>
        /// Transform the spheroid in place by the specified affine transformation
        /// </summary>
        /// <param name="tx">The transform to apply</param>
        public override void TransformInPlace(AffineTransform tx)
        {
            base.TransformInPlace(tx);
            SPoint3D c = tx.Apply(_Center);
            _Vx = tx.Apply(_Center + _Vx) - c;
            _Vy = tx.Apply(_Center + _Vy) - c;
            _Vz = tx.Apply(_Center + _Vz) - c;
            _Center = c;
        }

        /// <summary>
        /// Transform the spheroid by the specified affine transformation
        /// </summary>
        /// <param name="tx">The transform to apply</param>
        public override Geometry Transform(AffineTransform tx)
        {
            // Transformation is done on a clone so this spheroid is left unchanged.
            Geometry g = Clone();
            g.TransformInPlace(tx);
            return g.BaseObject();
        }

        /// <summary>
        /// Returns the boundary of this spheroid
        /// </summary>
        public override Geometry Boundary()
        {
            return base.Boundary();
        }

        /// <summary>
        /// Calculates the intersection of this spheroid with another object
        /// </summary>
        /// <param name="rhs">The object to intersect this one with</param>
        /// <returns>The intersection</returns>
        public override Geometry Intersection(Geometry rhs)
        {
            return base.Intersection(rhs);
        }

        /// <summary>
        /// Subtract the specified object from this geometry
        /// </summary>
        /// <param name="rhs">The object to subtract</param>
        /// <returns>The difference between this geometry and "rhs"</returns>
        public override Geometry Difference(Geometry rhs)
        {
            return base.Difference(rhs);
        }

        /// <summary>
        /// Returns the union of two geometry objects
        /// </summary>
        /// <param name="rhs">The right hand side of the union</param>
        /// <returns>The union of "this" and "rhs"</returns>
        public override Geometry Union(Geometry rhs)
        {
            return base.Union(rhs);
        }

        /// <summary>
        /// Return the result of the symmethric difference of these shapes.  The symmetric difference is all points that lie in either
        /// shape but not both.
        /// </summary>
        /// <param name="rhs">Another geometric object</param>
        /// <returns>The result</returns>
        public override Geometry SymmetricDifference(Geometry rhs)
        {
            return base.SymmetricDifference(rhs);
        }

        /// <summary>
        /// Return the geometric buffer for a geometric object
        /// </summary>
        /// <param name="d">The buffer distance</param>
        /// <returns>New geometric shape representing the geometric shape</returns>
        public override Geometry Buffer(double d)
        {
            return base.Buffer(d);
        }

        /// <summary>
        /// Returns the convex hull of a shape.  A spheroid is already convex, so
        /// this method simply returns this spheroid
        /// </summary>
        public override Geometry ConvexHull()
        {
            // Returns this instance itself, not a copy, so changing the result also changes the
            // spheroid.
            return this;
        }

        /// <summary>
        /// Returns whether two spheroids have the same shape
        /// </summary>
        /// <param name="rhs">Another geometry</param>
        /// <returns>returns whether the two geometries are identical to within the tolerance factor set for the system</returns>
        public override int Equals(Geometry rhs)
        {
            return base.Equals(rhs);
        }
        /// <summary>
        /// Returns whether this geometry is disjoint from another
        /// </summary>
        /// <param name="rhs">Another geometry</param>
        /// <returns>returns whether the two are disjoint</returns>
        public override int Disjoint(Geometry rhs)
        {
            return base.Disjoint(rhs);
        }
        /// <summary>
        /// Returns whether these geometry objects touch (whether the intersection of the interiors is empty, but the intersection overall
        /// is not empty)
        /// </summary>
        /// <param name="rhs">Another geometry</param>
        /// <returns>returns whether the two geometry objects touch</returns>
        public override int Touches(Geometry rhs)
        {
            return base.Touches(rhs);
        }
        /// <summary>
        /// Determines whether this spheroid is completely contained in another
        /// </summary>
        /// <param name="rhs">The spheroid to see if we're in</param>
        /// <returns>returns whether this geometry is competely contained within "geometryB"</returns>
        public override int Within(Geometry rhs)
        {
            return base.Within(rhs);
        }
        /// <summary>
        /// Returns whether two geometric shapes overlap
        /// </summary>
        /// <param name="rhs">Another geometry</param>
        /// <returns>The result</returns>
        public override int Overlaps(Geometry rhs)
        {
            return base.Overlaps(rhs);
        }
        /// <summary>
        /// Determines whether two geometry objects cross
        /// </summary>
        /// <param name="rhs">Another geometry</param>
        /// <returns>returns whether the two geometry objects cross</returns>
        public override int Crosses(Geometry rhs)
        {
            return base.Crosses(rhs);
        }
        /// <summary>
        /// Determines whether an object crosses this object
        /// </summary>
        /// <param name="rhs">The object to test to see if it's intersecting</param>
        /// <returns>Whether the objects intersect</returns>
        public override int Intersects(Geometry rhs)
        {
            return base.Intersects(rhs);
        }
        /// <summary>
        /// Returns whether this geometric object contains another geometric object
        /// </summary>
        /// <param name="rhs">The geometry object being compared</param>
        /// <returns>returns whether geometryA's interior is completely inside of, with at least some common boundary, geometryB</returns>
        public override int Contains(Geometry rhs)
        {
            return base.Contains(rhs);
        }
        /// <summary>
        /// Returns whether the geometric combination of all elements in the spheroid contains the pattern specified in the
        /// supplied data string
        /// </summary>
        /// <param name="rhs">Another geometry</param>
        /// <param name="patternMatrix">Compares the intersections between the interiors, boundaries and exteriors of two Geometries. The pattern must be a 9-character string, 
        ///     using the specific symbol set, in the exact order of: Interior/Interior, Interior/Boundary, Interior/Exterior, Boundary/Interior, Boundary/Boundary, Boundary/Exterior, 
        ///     Exterior/Interior, Exterior/Boundary, Exterior/Exterior. To irrelevate match that the matrix is using on comparison, simply use the asterisk character for that 
        ///     comparison. Valid pattern characters are: T, F, *, 0, 1, 2.</param>
        /// <returns>returns whether the combination of all elements in geometryA contains the pattern specified in the supplied data string</returns>
        public override int Relate(Geometry rhs, string patternMatrix)
        {
            return base.Relate(rhs, patternMatrix);
        }
        /// <summary>
        /// Returns the relation between two shapes.  The relation is specifying how the interior, boundary
        /// and exterior of this feature intersects with geometry B
        /// </summary>
        /// <param name="rhs">Another geometry</param>
        /// <returns>Relation between two objects</returns>
        public override string Relation(Geometry rhs)
        {
            return base.Relation(rhs);
        }
        /// <summary>
        /// Returns the distance between two geometries
        /// </summary>
        /// <param name="rhs">Another geometry</param>
        /// <returns>returns the distance between geometryA and geometryB</returns>
        public override double Distance(Geometry rhs)
        {
            return base.Distance(rhs);
        }

    }
}
