using System;
using System.Text;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using Microsoft.SqlServer.Server;
using System.IO;


#pragma warning disable 1591

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// A cone, or frustum, built as a faceted surface from a base centre, two radius vectors, an
    /// axis vector and a top radius factor.
    /// </summary>
    [Serializable]
    public sealed class Cone : TinZ
    {
        #region Fields

        private SPoint3D _BasePoint;
        private SPoint3D _Vx;
        private SPoint3D _Vy;
        private SPoint3D _Vz;
        /// <summary>
        /// Default number of facets around the rim; every geometry property change rebuilds the
        /// mesh from this count.
        /// </summary>
        private int _HorizontalSegments = 32;
        /// <summary>
        /// Scales the top rim against the base: 1.0 gives a cylinder, and a value below TOLERANCE3D
        /// collapses the top to a single apex.
        /// </summary>
        private double _TopFactor = 1.0;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Null Cone
        /// </summary>
        public Cone()
        {
        }

        /// <summary>
        /// Cone constructor
        /// </summary>
        public Cone(SPoint3D center, SPoint3D vx, SPoint3D vy, SPoint3D vz, double topFactor)
        {
            // Stores all parameters and builds the mesh in one step, so the facets always match
            // the fields after construction.
            Create(center, vx, vy, vz, topFactor);
        }

        /// <summary>
        /// Unit Cone
        /// </summary>
        public Cone(double x, double y, double z, double diam, double height)
        {
            // Axis aligned shape from a position, a diameter and a height; half of diam is the
            // radius vector length, so the base rim is drawn at distance diam / 2 from the centre.
            Create(new SPoint3D(x, y, z), new SPoint3D(diam / 2.0, 0.0, 0.0)
                , new SPoint3D(0.0, diam / 2.0, 0.0), new SPoint3D(0.0, 0.0, height), 1.0);
        }

        #endregion Constructors

        #region OGC methods

        /// <summary>
        /// The inherent dimension of this Geometry object, which must be
        /// less than or equal to the coordinate dimension.
        /// OGC SPEC The inherent dimension of this Geometry object, which must be less than or equal to the coordinate dimension.
        /// s_FC MM The return values are: 0. Points;  1. Curves; 2. Surfaces; 3. Solids.
        /// </summary>
        public override int Dimension
        {
            get { return 3; }
        }

        /// <summary>
        /// Returns true if this is the Null geometry
        /// </summary>
        public override int IsEmpty()
        {
            // Returns 1 only for a null cone, one with all three vectors zero such as Null.
            return (IsNull ? 1 : 0);
        }

        /// <summary>
        /// Always returns 1.
        /// OGC SPEC Returns 1 (TRUE) if this Geometry has no anomalous geometric points, such as
        /// self intersection or self tangency.
        /// </summary>
        public override int IsSimple()
        {
            return 1;
        }

        #endregion OGC methods

        #region Non-OGC properties

        public int HorizontalSegments
        {
            get { return _HorizontalSegments; }
            set
            {
                _HorizontalSegments = value;
                // The mesh is rebuilt as soon as the segment count changes; values below 3 give
                // degenerate or missing facets.
                Regenerate();
            }
        }

        #endregion Non-OGC properties

        #region Non-OGC methods

        /// <summary>
        /// Regenerate
        /// </summary>
        public void Regenerate()
        {
            // Every facet and vertex is rebuilt from scratch, so any vertex edits made earlier are
            // lost.
            Clear();

            double[] cx = new double[_HorizontalSegments];
            double[] cy = new double[_HorizontalSegments];

            // Fill stuff out

            for (int i = 0; i < _HorizontalSegments; i++)
            {
                // Unit circle at equal steps; with 32 segments each step is 2π/32, about 11.25
                // degrees.
                double angle = 2 * Math.PI * i / (double)_HorizontalSegments;
                cx[i] = Math.Sin(angle);
                cy[i] = Math.Cos(angle);
            }

            // Create base first

            AddVertexNoCheck(_BasePoint);
            for (int vertnum = 0; vertnum < _HorizontalSegments; vertnum++)
            {
                // Rim point = centre + Vx·cos + Vy·sin, so Vx and Vy give the ellipse radii and
                // directions.
                AddVertexNoCheck(_BasePoint + (_Vx * cy[vertnum] + _Vy * cx[vertnum]));
            }

            // Create top

            if (_TopFactor >= Parameters.TheParameters.TOLERANCE3D)
            {
                for (int vertnum = 0; vertnum < _HorizontalSegments; vertnum++)
                {
                    AddVertexNoCheck(_BasePoint + _Vz + (_Vx * cy[vertnum] + _Vy * cx[vertnum]) * _TopFactor);
                }
            }

            // Added in both cases: it is the apex of a pointed cone or the centre of the top cap
            // of a frustum.
            TinZ.Vertex topP = AddVertexNoCheck(_BasePoint + _Vz);

            // Create bottom edge

            for (int i = 0; i < _HorizontalSegments - 1; i++)
            {
                // Fan of triangles from the base centre over neighbouring rim vertices.
                AddFacet(Vertices[0], Vertices[i + 1], Vertices[i + 1 + 1]);
            }
            // Closes the fan by joining the last rim vertex, index n, back to vertex 1.
            AddFacet(Vertices[0], Vertices[1 + _HorizontalSegments - 1], Vertices[1]);


            // c2 starts at the first top rim vertex (n+1); c2 - n is the matching base rim vertex.
            int c2 = _HorizontalSegments + 1;

            if (_TopFactor >= Parameters.TheParameters.TOLERANCE3D)
            {
                // Then sides

                for (int i = 0; i < _HorizontalSegments - 1; i++)
                {
                    // Each side panel between base and top rim is split into two triangles.
                    AddFacet(Vertices[c2 - _HorizontalSegments], Vertices[c2], Vertices[c2 + 1]);
                    AddFacet(Vertices[c2 - _HorizontalSegments], Vertices[c2 + 1], Vertices[c2 - _HorizontalSegments + 1]);
                    c2++;
                }
                // The last panel wraps round: its top side runs from index 2n back to n+1, and c2
                // - 2n + 1 gives base vertex 1.
                AddFacet(Vertices[c2 - _HorizontalSegments], Vertices[c2], Vertices[c2 - _HorizontalSegments + 1]);
                AddFacet(Vertices[c2 - _HorizontalSegments], Vertices[c2 - _HorizontalSegments + 1], Vertices[c2 - 2 * _HorizontalSegments + 1]);

                // Then top
                int bc = Vertices.Count - 1 - _HorizontalSegments;
                for (int i = 0; i < _HorizontalSegments - 1; i++)
                {
                    // Vertex order is reversed compared with the base fan so the cap faces the
                    // other way.
                    AddFacet(topP, Vertices[bc + i + 1], Vertices[bc + i]);
                }
                AddFacet(topP, Vertices[bc], Vertices[bc + _HorizontalSegments - 1]);
            }
            else
            {
                // Just sides

                for (int i = 0; i < _HorizontalSegments - 1; i++)
                {
                    // Pointed cone: each side is one triangle from a base rim edge to the apex.
                    AddFacet(Vertices[c2 - _HorizontalSegments], topP, Vertices[c2 - _HorizontalSegments + 1]);
                    c2++;
                }
                // The last side triangle wraps round to base vertex 1.
                AddFacet(Vertices[c2 - _HorizontalSegments], topP, Vertices[c2 - 2 * _HorizontalSegments + 1]);
            }
        }

        /// <summary>
        /// Create from center, radius, and orientation
        /// </summary>
        public void Create(SPoint3D center, SPoint3D vx, SPoint3D vy, SPoint3D vz, double topFactor)
        {
            _BasePoint = center;
            _Vx = vx;
            _Vy = vy;
            _Vz = vz;
            _TopFactor = topFactor;

            Regenerate();
        }

        /// <summary>
        /// Setting TopFactor rebuilds the mesh, like the vector properties.
        /// </summary>
        public double TopFactor
        {
            get { return _TopFactor; }
            set { _TopFactor = value; Regenerate(); }
        }

        #endregion Non-OGC methods

        #region Spatial base methods

        public override SPoint3D BasePoint3D
        {
            get { return _BasePoint; }
            set { _BasePoint = value; Regenerate(); }
        }

        public override SPoint3D Vx3D
        {
            get { return _Vx; }
            set { _Vx = value; Regenerate(); }
        }

        public override SPoint3D Vy3D
        {
            get { return _Vy; }
            set { _Vy = value; Regenerate(); }
        }

        public override SPoint3D Vz3D
        {
            get { return _Vz; }
            set { _Vz = value; Regenerate(); }
        }

        #endregion Spatial base methods

        #region Table methods


        /// <summary>
        /// The area
        /// </summary>
        public override double Area()
        {
            return base.Area();
        }

        /// <summary>
        /// The centroid
        /// </summary>
        public override Geometry Centroid()
        {
            // The volume centroid: half way up for equal rings, a quarter of the height for a
            // pointed cone.
            double t = _TopFactor >= Parameters.TheParameters.TOLERANCE3D ? _TopFactor : 0.0;
            double frac = (1 + 2 * t + 3 * t * t) / (4 * (1 + t + t * t));
            return MakeSame(new PointZ(_BasePoint + (_Vz * frac)));
        }

        /// <summary>
        /// Point on the surface
        /// </summary>
        public override Geometry PointOnSurface()
        {
            return base.PointOnSurface();
        }

        public override GeometryTypeCode GeometryCode
        {
            get { return GeometryTypeCode.CONE; }
        }

        public override void Read(System.IO.BinaryReader rr)
        {
            OGCBinaryReader r = new OGCBinaryReader(rr, false);
            ReadOGC(r);
            r.ReadAttributes(this);
        }

        /// <summary>
        /// Field order here must match WriteOGC exactly; the mesh is rebuilt from the read values.
        /// </summary>
        public override void ReadOGC(OGCBinaryReader r)
        {
            r.ExpectGeometryTypeCode(GeometryCode);

            _BasePoint.Read(r);
            _Vx.Read(r);
            _Vy.Read(r);
            _Vz.Read(r);
            // Regenerate must run after all five fields are read because the mesh is derived only
            // from them.
            _TopFactor = r.ReadDouble();
            Regenerate();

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
            _BasePoint.Write(w);
            _Vx.Write(w);
            _Vy.Write(w);
            _Vz.Write(w);
            w.Write(_TopFactor);
        }

        public override bool IsNull
        {
            get { return _Vx == SPoint3D.Zero && _Vy == SPoint3D.Zero && _Vz == SPoint3D.Zero; }
        }

        /// <summary>
        /// Text form is GEOMETRYTYPE(centre, vx, vy, vz, topFactor) with points in the form
        /// StringParser reads; every missing part throws.
        /// </summary>
        public override void FromString(StringParser sp)
        {
            if (!sp.PassGeoCode(GeometryType))
            {
                throw new SpatialVUException("Expected '" + GeometryType + "' in Cone representation");
            }
            if (!sp.Pass("("))
            {
                throw new SpatialVUException("Expected '(' after '" + GeometryType + "' in Cone representation");
            }
            if (!(_BasePoint.FromString(sp)))
            {
                throw new SpatialVUException("Expected center in " + GeometryType + " representation");
            }
            if (!sp.Pass(","))
            {
                throw new SpatialVUException("Expected ',' after center in " + GeometryType + " representation");
            }
            if (!(_Vx.FromString(sp)))
            {
                throw new SpatialVUException("Expected X Radius vector in " + GeometryType + " representation");
            }
            if (!sp.Pass(","))
            {
                throw new SpatialVUException("Expected ',' after X Radius vector in " + GeometryType + " representation");
            }
            if (!(_Vy.FromString(sp)))
            {
                throw new SpatialVUException("Expected Y Radius vector in " + GeometryType + " representation");
            }
            if (!sp.Pass(","))
            {
                throw new SpatialVUException("Expected ',' Y Radius vector in " + GeometryType + " representation");
            }
            if (!(_Vz.FromString(sp)))
            {
                throw new SpatialVUException("Expected Z Axis vector in " + GeometryType + " representation");
            }
            if (!sp.Pass(","))
            {
                throw new SpatialVUException("Expected ',' Z Axis vector in " + GeometryType + " representation");
            }

            if (!sp.PassDouble(ref _TopFactor))
            {
                throw new SpatialVUException("Expected Top Factor in " + GeometryType + " representation");
            }
            
            if (!sp.Pass(")"))
            {
                throw new SpatialVUException("Expected ')' in " + GeometryType + " representation");
            }
            // The mesh is rebuilt only after the whole text has parsed; if parsing throws, fields
            // may be partly overwritten.
            Regenerate();
        }

        public override void ToStringBuilder(StringBuilder sb)
        {
            sb.Append(GeometryType + "(");
            _BasePoint.ToStringBuilder(sb, " ");
            sb.Append(',');
            _Vx.ToStringBuilder(sb, " ");
            sb.Append(',');
            _Vy.ToStringBuilder(sb, " ");
            sb.Append(',');
            _Vz.ToStringBuilder(sb, " ");
            sb.Append(',');
            // Uses NumberFormatter instead of culture dependent formatting, so FromString can read
            // the text back.
            sb.Append(NumberFormatter.ToString(_TopFactor));
            sb.Append(')');
        }

        /// <summary>
        /// Convert from a string into a new Cone as if by FromString
        /// </summary>
        public static Cone Parse(string s)
        {
            var sp = new StringParser(s);
            var r = new Cone();
            r.FromString(sp);
            return r;
        }
        public static Cone Null
        {
            get { return new Cone(); }
        }

        public override Geometry Clone()
        {
            var r = new Cone();
            // Copies the defining parameters and rebuilds the mesh, so the clone shares no facets
            // with this cone.
            r.Create(_BasePoint, _Vx, _Vy, _Vz, _TopFactor);
            return MakeSame(r);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            ToStringBuilder(sb);
            return sb.ToString();
        }


        public override Geometry Transform(AffineTransform tx)
        {
            var r = Clone();
            r.TransformInPlace(tx);
            return r.BaseObject();
        }

        /// <summary>
        /// Calculates a set-theoretic intersection of this Geometry and another 
        /// </summary>
        public override Geometry Intersection(Geometry rhs)
        {
            return base.Intersection(rhs);
        }

        /// <summary>
        /// Calculates a set-theoretic difference of this Geometry and another 
        /// </summary>
        public override Geometry Difference(Geometry rhs)
        {
            return base.Difference(rhs);
        }

        /// <summary>
        /// Calculates a set-theoretic union of this Geometry and another 
        /// </summary>
        public override Geometry Union(Geometry rhs)
        {
            return base.Union(rhs);
        }

        /// <summary>
        /// Calculates a set-theoretic symmetric-difference of this Geometry and another 
        /// </summary>
        public override Geometry SymmetricDifference(Geometry rhs)
        {
            return base.SymmetricDifference(rhs);
        }

        /// <summary>
        /// Returns a geometric object that represents all Points whose distance from this Geometry is less 
        /// than or equal to distance. Calculations are in the Spatial Reference System of this Geometry. 
        /// OGC compliant.
        /// </summary>
        public override Geometry Buffer(double d)
        {
            return base.Buffer(d);
        }

        /// <summary>
        /// A geometric object that represents the convex hull of this geometric object. 
        /// OGC compliant.
        /// </summary>
        public override Geometry ConvexHull()
        {
            // The cone itself is returned as its hull, not a copy, so changes to the result change
            // this object.
            return this;
        }

        /// <summary>
        /// Returns 1 (TRUE) if this Geometry is spatially equal to another Geometry. 
        /// OGC compliant.
        /// </summary>
        public override int Equals(Geometry rhs)
        {
            return base.Equals(rhs);
        }

        /// <summary>
        /// Returns 1 (TRUE) if this Geometry is spatially disjoint from another Geometry. 
        /// OGC compliant.
        /// </summary>
        public override int Disjoint(Geometry rhs)
        {
            return base.Disjoint(rhs);
        }

        /// <summary>
        /// Returns 1 (TRUE) if this Geometry spatially touches another Geometry. 
        /// OGC compliant.
        /// </summary>
        public override int Touches(Geometry rhs)
        {
            return base.Touches(rhs);
        }

        /// <summary>
        /// Returns 1 (TRUE) if this Geometry is spatially within another Geometry. 
        /// OGC compliant.
        /// </summary>
        public override int Within(Geometry rhs)
        {
            return base.Within(rhs);
        }

        /// <summary>
        /// Returns 1 (TRUE) if this Geometry spatially overlaps another Geometry. 
        /// OGC compliant.
        /// </summary>
        public override int Overlaps(Geometry rhs)
        {
            return base.Overlaps(rhs);
        }

        /// <summary>
        /// Returns 1 (TRUE) if this Geometry spatially crosses another Geometry. 
        /// OGC compliant.
        /// </summary>
        public override int Crosses(Geometry rhs)
        {
            return base.Crosses(rhs);
        }

        /// <summary>
        /// Returns 1 (TRUE) if this Geometry spatially intersects another Geometry. 
        /// OGC compliant.
        /// </summary>
        public override int Intersects(Geometry rhs)
        {
            return base.Intersects(rhs);
        }

        /// <summary>
        /// Returns 1 (TRUE) if this Geometry spatially contains another Geometry. 
        /// OGC compliant.
        /// </summary>
        public override int Contains(Geometry rhs)
        {
            return base.Contains(rhs);
        }

        /// <summary>
        /// Returns 1 (TRUE) if this Geometry is spatially relates to another Geometry by testing for intersections 
        /// between the Interior, Boundary and Exterior of the two geometries as specified by the values in the intersectionPatternMatrix. 
        /// OGC compliant.
        /// </summary>
        public override int Relate(Geometry rhs, string patternMatrix)
        {
            return base.Relate(rhs, patternMatrix);
        }

        public override string Relation(Geometry rhs)
        {
            return base.Relation(rhs);
        }

        /// <summary>
        /// The length of the shortest line between the two geometries
        /// </summary>
        public override double Distance(Geometry rhs)
        {
            return base.Distance(rhs);
        }
        #endregion Table methods
    }
}

#pragma warning restore 1591
