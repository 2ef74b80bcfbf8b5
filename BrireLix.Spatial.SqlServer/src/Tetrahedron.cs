/*
 * Models a tetrahedron as a TinZ surface of four vertices and four triangular facets, with Create
 * as the one routine that builds that state. The four-point constructor, each point setter, the
 * binary reader, the text parser and Clone all pass four points to Create, so vertex ordering and
 * facet layout are decided there alone. Binary and text forms store a non-empty marker or
 * parenthesis followed by the four stored points. Most geometric operations and relations are
 * handed unchanged to the base class, while ConvexHull returns a copy.
 */
using System;
using System.Text;
using System.Data.SqlTypes;
using System.IO;

namespace BrireLix.Spatial.SqlServer
{
    [Serializable]
    public sealed class Tetrahedron : TinZ
    {
        /// <summary>
        /// Leaves the vertex list empty, so IsEmpty reports 1 and WriteOGC and ToStringBuilder emit
        /// their empty forms.
        /// </summary>
        public Tetrahedron() { }
        public Tetrahedron(SPoint3D p1, SPoint3D p2, SPoint3D p3, SPoint3D p4)
        {
            Create(p1, p2, p3, p4);
        }
        // Basic Geometry members


        public override int Dimension
        {
            get { return 3; }
        }

        /// <summary>
        /// Empty is true if the geometry has no vertices
        /// </summary>
        /// <returns></returns>
        public override int IsEmpty()
        {
            // Returns 1 or 0 as an int rather than a bool, matching the other overrides here.
            return Vertices.Count == 0 ? 1 : 0;
        }

        /// <summary>
        /// IsSimple is always true
        /// </summary>
        /// <returns></returns>
        public override int IsSimple()
        {
            return 1;  // always
        }

        public SPoint3D P1
        {
            get { return Vertices[0].Position; }
            set
            {
                // Create rebuilds every vertex and may swap the second and third points, so a
                // value set through P2 can afterwards be returned by P3: if Create(v0, value, v2,
                // v3) fails the orientation test, the stored order becomes v0, v2, value, v3.
                this.MakeDirty();
                Create(value,
                    Vertices[1].Position, Vertices[2].Position, Vertices[3].Position);
            }
        }


        public SPoint3D P2
        {
            get { return Vertices[1].Position; }
            set
            {
                this.MakeDirty();
                Create(Vertices[0].Position,
                    value, Vertices[2].Position, Vertices[3].Position);
            }
        }

        public SPoint3D P3
        {
            get { return Vertices[2].Position; }
            set
            {
                this.MakeDirty();
                Create(Vertices[0].Position,
                    Vertices[1].Position, value, Vertices[3].Position);
            }
        }

        public SPoint3D P4
        {
            get { return Vertices[3].Position; }
            set
            {
                this.MakeDirty();
                Create(Vertices[0].Position,
                    Vertices[1].Position, Vertices[2].Position, value);
            }
        }

        public void Create(SPoint3D p1, SPoint3D p2, SPoint3D p3, SPoint3D p4)
        {
            // Clearing first means each call replaces the previous shape instead of adding to it.
            Clear();

            // order the base vertices so that the fourth point lies on the positive side of the base
            if (((p2 - p1) * (p3 - p1)).Dot((p4 - p1)) > 0)
            {
                // With * as the cross product the existing comment implies, p1=(0,0,0),
                // p2=(1,0,0), p3=(0,1,0), p4=(0,0,1) gives (0,0,1)·(0,0,1)=1, so the order is
                // kept; with p4=(0,0,-1) the result is -1 and p2 and p3 are swapped. A zero
                // result, from four coplanar points, also takes the swapping branch.
                AddVertex(p1);
                AddVertex(p2);
                AddVertex(p3);
                AddVertex(p4);
            }
            else
            {
                AddVertex(p1);
                AddVertex(p3);
                AddVertex(p2);
                AddVertex(p4);
            }
            // Fewer than four stored vertices is reported as duplicate input; because Clear has
            // already run, the instance then holds the added vertices but no facets.
            if (Vertices.Count != 4)
            {
                throw new SpatialVUException("Duplicate vertices in Tetrahedron definition");
            }
            // The windings are chosen so that each of the six edges appears in exactly two facets,
            // once in each direction: for example 0→1 in the first facet and 1→0 in the second.
            this.AddFacet(Vertices[0], Vertices[1], Vertices[2]);
            this.AddFacet(Vertices[0], Vertices[3], Vertices[1]);
            this.AddFacet(Vertices[1], Vertices[3], Vertices[2]);
            this.AddFacet(Vertices[2], Vertices[3], Vertices[0]);
        }

        // returns the area of the perimeter -- it does not attempt to 'thicken' the surface
        public override double Area()
        {
            // Measures the four facets as a surface, not the enclosed volume.
            return base.Area();
        }

        // Tetrahedron methods of Geometry
        public override Geometry Centroid()
        {
            return base.Centroid();
        }

        // Returns a point that lies on the Tetrahedron's surface
        public override Geometry PointOnSurface()
        {
            return base.PointOnSurface();
        }

        // SqlUserDefinedType methods

        #region Serialization and Streaming

        public override GeometryTypeCode GeometryCode
        {
            get { return GeometryTypeCode.TETRAHEDRON; }
        }

        public override void Read(BinaryReader rr)
        {
            OGCBinaryReader r = new OGCBinaryReader(rr, false);
            // The geometry is read before its attributes, the same order Write emits them, so the
            // two must change together.
            ReadOGC(r);
            r.ReadAttributes(this);
        }

        public override void ReadOGC(OGCBinaryReader r)
        {
            // Binary Format:
            //      geometry type           int32
            //      not empty               byte
            //      if not empty
            //          points              [SPoint3D,SPoint3D,SPoint3D,SPoint3D]
            r.ExpectGeometryTypeCode(GeometryCode);
            // Any marker other than 1 skips the points and does not call Create, so vertices
            // already held by this instance are left as they were.
            if (r.ReadByte() == (byte)1)
            {
                SPoint3D p1, p2, p3, p4;

                p1 = new SPoint3D();
                p2 = new SPoint3D();
                p3 = new SPoint3D();
                p4 = new SPoint3D();

                p1.Read(r);
                p2.Read(r);
                p3.Read(r);
                p4.Read(r);

                // Create may swap the second and third points, so the order written back out can
                // differ from the order read in.
                Create(p1, p2, p3, p4);
            }
        }

        // Write the SQL Server binary format
        public override void Write(BinaryWriter ww)
        {
            OGCBinaryWriter w = new OGCBinaryWriter(ww);
            WriteOGC(w);
            w.WriteAttributes(this);
        }

        // Write the OGC well known binary format
        public override void WriteOGC(OGCBinaryWriter w)
        {
            w.WriteGeometryTypeCode(GeometryCode);
            // A non-empty instance is taken to hold exactly the four vertices Create produced.
            if (Vertices.Count > 0)
            {
                // The marker 1 written here is the value ReadOGC tests for before reading four
                // points.
                w.Write((byte)(1));
                Vertices[0].Position.Write(w);
                Vertices[1].Position.Write(w);
                Vertices[2].Position.Write(w);
                Vertices[3].Position.Write(w);
            }
            else
            {
                w.Write((byte)0);
            }
        }

        #endregion

        #region SqlFacets

        /// <summary>
        /// IsNull is never true; IsEmpty reports an instance with no vertices as empty.
        /// </summary>
        public override bool IsNull
        {
            // Emptiness is reported only through IsEmpty; no instance of this type reports itself
            // as null.
            get { return false; }
        }

        // Parse initializes the members of this instance from a string 'Tetrahedron.STGeomFromText-like string.
        public override void FromString(StringParser sp)
        {
            if (!sp.PassGeoCode(GeometryType))
            {
                throw new SpatialVUException("Expected '" + GeometryType + "' in Tetrahedron representation");
            }
            if (!sp.Pass("("))
            {
                throw new SpatialVUException("Expected '(' after '" + GeometryType + "' in Tetrahedron representation");
            }
            // An input of the type name followed by "()" yields an empty instance without calling
            // Create.
            if (sp.Pass(")"))  // special case of no points in Tetrahedron
            {
                return;
            }
    
            SPoint3D p1 = new SPoint3D();
            if (!p1.FromString(sp))
            {
                throw new SpatialVUException("Expected first point in " + GeometryType + " representation");
            }
            if (!sp.Pass(","))
            {
                throw new SpatialVUException("Expected ',' after first point in " + GeometryType + " representation");
            }
            SPoint3D p2 = new SPoint3D();
            if (!p2.FromString(sp))
            {
                throw new SpatialVUException("Expected second point in " + GeometryType + " representation");
            }
            if (!sp.Pass(","))
            {
                throw new SpatialVUException("Expected ',' after first point in " + GeometryType + " representation");
            }
            SPoint3D p3 = new SPoint3D();
            if (!p3.FromString(sp))
            {
                throw new SpatialVUException("Expected third point in " + GeometryType + " representation");
            }
            if (!sp.Pass(","))
            {
                throw new SpatialVUException("Expected ',' after third point in " + GeometryType + " representation");
            }
            SPoint3D p4 = new SPoint3D();
            if (!p4.FromString(sp))
            {
                throw new SpatialVUException("Expected fourth point in " + GeometryType + " representation");
            }
            if (!sp.Pass(")"))
            {
                throw new SpatialVUException("Expected ')' in " + GeometryType + " representation");
            }

            // Parsing can succeed and still throw here when two of the four points coincide.
            Create(p1, p2, p3, p4);
        }

        // ToString produces a string in the STGeomFromText form.
        public override void ToStringBuilder(StringBuilder sb)
        {
            sb.Append(GeometryType + "(");
            // An empty instance prints as the type name followed by "()", which FromString reads
            // back as empty.
            if (Vertices.Count > 0)
            {
                Vertices[0].Position.ToStringBuilder(sb, " ");
                sb.Append(',');
                Vertices[1].Position.ToStringBuilder(sb, " ");
                sb.Append(',');
                Vertices[2].Position.ToStringBuilder(sb, " ");
                sb.Append(',');
                Vertices[3].Position.ToStringBuilder(sb, " ");
            }
            sb.Append(')');
        }

        public static Tetrahedron Parse(string s)
        {
            StringParser sp = new StringParser(s);
            Tetrahedron p = new Tetrahedron();
            p.FromString(sp);
            return p;
        }

        #endregion

        #region ISpatialVU members

        public static Tetrahedron Null
        {
            // Each access builds a new empty instance, so callers never share or mutate a common
            // null value.
            get { return new Tetrahedron(); }
        }

        public override Geometry Clone()
        {
            Tetrahedron clone = new Tetrahedron();
            // For a non-degenerate tetrahedron the stored order already passes the orientation
            // test, so Create keeps the vertex order in the copy; an empty source yields an empty
            // copy.
            if (Vertices.Count > 0)
            {
                clone.Create(Vertices[0].Position, Vertices[1].Position, Vertices[2].Position, Vertices[3].Position);
            }
            return MakeSame(clone);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            ToStringBuilder(sb);
            return sb.ToString();
        }

        public override bool Hook(double px, double py, PerspectiveTransform tx, double tolerance, HookList list)
        {
            return base.Hook(px, py, tx, tolerance, list);
        }

        public override void TransformInPlace(AffineTransform tx)
        {
            base.TransformInPlace(tx);
        }

        public override Geometry Transform(AffineTransform tx)
        {
            // Transforming a clone in place leaves this instance unchanged.
            Geometry clone = this.Clone();
            clone.TransformInPlace(tx);
            // The transformed copy is returned through BaseObject rather than as the clone itself.
            return (clone.BaseObject());
        }
        #endregion

        #region Spatial methods
        public override Geometry Boundary()
        {
            return new Geometry();
        }

        public override Geometry Intersection(Geometry rhs)
        {
            return base.Intersection(rhs);
        }

        public override Geometry Difference(Geometry rhs)
        {
            return base.Difference(rhs);
        }

        public override Geometry Union(Geometry rhs)
        {
            return base.Union(rhs);
        }

        public override Geometry SymmetricDifference(Geometry rhs)
        {
            return base.SymmetricDifference(rhs);
        }

        public override Geometry Buffer(double d)
        {
            return base.Buffer(d);
        }

        public override Geometry ConvexHull()
        {
            // A tetrahedron is its own convex hull, so a copy of this instance is returned.
            return this.Clone();
        }

        /// <summary>
        /// Returns an int result for a Geometry argument, separate from the object.Equals override.
        /// </summary>
        public override int Equals(Geometry rhs)
        {
            return base.Equals(rhs);
        }

        public override int Disjoint(Geometry rhs)
        {
            return base.Disjoint(rhs);
        }

        public override int Touches(Geometry rhs)
        {
            return base.Touches(rhs);
        }

        public override int Within(Geometry rhs)
        {
            return base.Within(rhs);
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
            return base.Intersects(rhs);
        }

        public override int Contains(Geometry rhs)
        {
            return base.Contains(rhs);
        }

        public override int Relate(Geometry rhs, string patternMatrix)
        {
            return base.Relate(rhs, patternMatrix);
        }

        public override string Relation(Geometry rhs)
        {
            return base.Relation(rhs);
        }

        public override double Distance(Geometry rhs)
        {
            return base.Distance(rhs);
        }
        #endregion
    }
}
