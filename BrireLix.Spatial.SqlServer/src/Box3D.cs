/*
 * Represents a box as eight vertices and twelve triangular facets inherited from TinZ. Each
 * constructor first builds the unit cube, and the base point and three edge vectors are then
 * applied through property setters that move vertices rather than store the vectors. The getters
 * read the vectors back as differences between vertices, so the vertex list is the only state, and
 * any base-class change to the vertices also changes BasePoint3D, Vx3D, Vy3D and Vz3D. Binary and
 * text input apply the base point first and then Vx, Vy and Vz in that order, and the writers emit
 * the same order. Side extraction and bounds read the same vertices, and most spatial operations
 * are passed on to TinZ.
 */
using System;
using System.IO;
using System.Text;
namespace BrireLix.Spatial.SqlServer {
    [Serializable()]
    public sealed class Box3D : TinZ {
        /// <summary>
        /// Leaves the unit cube from (0,0,0) to (1,1,1), which Parse then overwrites.
        /// </summary>
        public Box3D() {
            CreateUnitCube();
        }

        /// <summary>
        /// The vectors are applied after the base point, and each setter moves only the far face
        /// along its own axis, so the four values may describe a skewed parallelepiped rather than
        /// an axis-aligned box.
        /// </summary>
        public Box3D(SPoint3D basePt, SPoint3D vx, SPoint3D vy, SPoint3D vz) {
            CreateUnitCube();
            BasePoint3D = basePt;
            Vx3D = vx;
            Vy3D = vy;
            Vz3D = vz;
        }

        /// <summary>
        /// Example: base (10,20,0) with 2, 3 and 4 puts vertex 1 at (12,20,0), vertex 2 at
        /// (12,23,0) and vertex 6 at (12,23,4), because the Vx, Vy and Vz setters run in turn on
        /// the translated unit cube.
        /// </summary>
        public Box3D(SPoint3D basePt, double x, double y, double z) {
            CreateUnitCube();
            BasePoint3D = basePt;
            Vx3D = new SPoint3D(x, 0.0, 0.0);
            Vy3D = new SPoint3D(0.0, y, 0.0);
            Vz3D = new SPoint3D(0.0, 0.0, z);
        }

        /// <summary>
        /// Same as the previous constructor with the base point given as coordinates; dx, dy and dz
        /// are edge lengths along the world axes, and nothing here rejects zero or negative values.
        /// </summary>
        public Box3D(double x, double y, double z, double dx, double dy, double dz) {
            CreateUnitCube();
            BasePoint3D = new SPoint3D(x, y, z);
            Vx3D = new SPoint3D(dx, 0.0, 0.0);
            Vy3D = new SPoint3D(0.0, dy, 0.0);
            Vz3D = new SPoint3D(0.0, 0.0, dz);
        }

        public override int Dimension {
            get {
                return 3;
            }
        }
        /// <summary>
        /// Reports 1 exactly when IsNull holds, and IsNull tests only Vx3D.
        /// </summary>
        public override int IsEmpty() {
            return this.IsNull ? 1 : 0;
        }
        public override int IsSimple() {
            return 1;
        }
        // -----------------------------------------------------------------------
        // Vertices
        // -----------------------------------------------------------------------
        public override SPoint3D Vx3D {
            // Edge from vertex 0 to vertex 1. The setter keeps vertices 0, 3, 4 and 7 (the low-x
            // face) fixed and places 1, 2, 5 and 6 at those points plus the new vector, so Vy3D
            // and Vz3D keep their values.
            get { return Vertices[1].Position - Vertices[0].Position; }
            set {
                MakeDirty();
                Vertices[1].Position = Vertices[0].Position + value;
                Vertices[2].Position = Vertices[3].Position + value;
                Vertices[5].Position = Vertices[4].Position + value;
                Vertices[6].Position = Vertices[7].Position + value;
            }
        }
        public override SPoint3D Vy3D {
            // Edge from vertex 0 to vertex 3. The setter keeps the low-y face 0, 1, 4, 5 fixed and
            // rebuilds 3, 2, 7, 6 from it, so Vx3D and Vz3D keep their values.
            get { return Vertices[3].Position - Vertices[0].Position; }
            set {
                MakeDirty(); 
                Vertices[3].Position = Vertices[0].Position + value;
                Vertices[2].Position = Vertices[1].Position + value;
                Vertices[7].Position = Vertices[4].Position + value;
                Vertices[6].Position = Vertices[5].Position + value;
            }
        }
        public override SPoint3D Vz3D {
            // Edge from vertex 0 to vertex 4. The setter keeps the lower face 0 to 3 fixed and
            // sets the upper face 4 to 7 from it, so the box sides follow Vz3D while Vx3D and Vy3D
            // stay the same.
            get { return Vertices[4].Position - Vertices[0].Position; }
            set { 
                MakeDirty();
                Vertices[4].Position = Vertices[0].Position + value;
                Vertices[5].Position = Vertices[1].Position + value;
                Vertices[6].Position = Vertices[2].Position + value;
                Vertices[7].Position = Vertices[3].Position + value;
            }
        }
        public override SPoint3D BasePoint3D {
            get { return Vertices[0].Position; }
            set {
                MakeDirty();
                // The shift value minus vertex 0 is recomputed on every line, so vertex 0 must be
                // assigned last. Moving it first would make every later shift zero and leave the
                // other seven vertices where they were.
                Vertices[1].Position += (value - Vertices[0].Position);
                Vertices[2].Position += (value - Vertices[0].Position);
                Vertices[3].Position += (value - Vertices[0].Position);
                Vertices[4].Position += (value - Vertices[0].Position);
                Vertices[5].Position += (value - Vertices[0].Position);
                Vertices[6].Position += (value - Vertices[0].Position);
                Vertices[7].Position += (value - Vertices[0].Position);
                Vertices[0].Position = value;
            }
        }

        /// <summary>
        /// Index 0 to 5 selects the lower, upper, low-x, high-x, low-y or high-y face. It relies on
        /// Facets holding the two triangles of each face at positions 2*index and 2*index+1, in the
        /// order CreateUnitCube added them.
        /// </summary>
        public TinZ GetSide(int index) {
            if (index < 0 || index >= 6) {
              throw new SpatialVUException("Invalid side index");
            }
            // The new TinZ gets this whole box's bounds on its vertex set before any facet is
            // added, rather than the bounds of the single face.
            TinZ side = new TinZ() { Vertices = {  Bounds = this.Bounds() } };
            TinZ.Facet a = Facets[index * 2];
            TinZ.Facet b = Facets[index * 2 + 1];
            side.AddFacet(a.Vertex1.Position, a.Vertex2.Position, a.Vertex3.Position);
            side.AddFacet(b.Vertex1.Position, b.Vertex2.Position, b.Vertex3.Position);
            return side;
        }

        // -----------------------------------------------------------------------
        // Private functions
        // -----------------------------------------------------------------------
        private void CreateUnitCube() {
          // Start in z lower plane
          AddVertex(new SPoint3D(0.0, 0.0, 0.0)); // 0
          AddVertex(new SPoint3D(1.0, 0.0, 0.0)); // 1
          AddVertex(new SPoint3D(1.0, 1.0, 0.0)); // 2
          AddVertex(new SPoint3D(0.0, 1.0, 0.0)); // 3
          // Finish in z upper plane
          AddVertex(new SPoint3D(0.0, 0.0, 1.0)); // 4
          AddVertex(new SPoint3D(1.0, 0.0, 1.0)); // 5
          AddVertex(new SPoint3D(1.0, 1.0, 1.0)); // 6
          AddVertex(new SPoint3D(0.0, 1.0, 1.0)); // 7

          TinZ.VertexSet v = this.Vertices;
          // Facets are *very* carefully ordered to give correct orientation
          // FYI: X is multiplied with Y to get Z.......
          // Lower layer
          AddFacet(v[0], v[1], v[2]);
          AddFacet(v[0], v[2], v[3]);
          // Upper layer
          AddFacet(v[4], v[6], v[5]);
          AddFacet(v[4], v[7], v[6]);
          // Left layer 
          AddFacet(v[0], v[3], v[7]);
          AddFacet(v[0], v[7], v[4]);
          // Right layer
          AddFacet(v[1], v[6], v[2]);
          AddFacet(v[1], v[5], v[6]);
          // Front
          AddFacet(v[0], v[5], v[1]);
          AddFacet(v[0], v[4], v[5]);
          // Back
          AddFacet(v[3], v[2], v[6]);
          AddFacet(v[3], v[6], v[7]);
        }
        // -----------------------------------------------------------------------
        // Geometry functions
        // -----------------------------------------------------------------------
        public override double Area() { return base.Area(); }
        public override Geometry Centroid() { return base.Centroid(); }
        public override Geometry PointOnSurface() { return base.PointOnSurface(); }
        // -----------------------------------------------------------------------
        // Geometry: Input/Output Methods
        // -----------------------------------------------------------------------
        public override GeometryTypeCode GeometryCode {
            get {
                return GeometryTypeCode.BOX3D;
            }
        }

        /*
         * OGC Binary Database Format
         */

        // Does not include OGC Geometry Type as read through streamer function
        public override void Read(BinaryReader rr) {
            // Reads the box geometry and then its attributes, the same order Write produces.
            OGCBinaryReader r = new OGCBinaryReader(rr, false);
            this.ReadOGC(r);
            r.ReadAttributes(this);
        }
        // IComponent implementations (for reading from the database)
        public override void ReadOGC(OGCBinaryReader r) {
            // The type code must match before the four points are read. They arrive in WriteOGC's
            // order and are applied base first, so each vector setter works from the already
            // translated cube.
            r.ExpectGeometryTypeCode(GeometryCode);
            SPoint3D b = default(SPoint3D);
            b.Read(r); BasePoint3D = b;
            b.Read(r); Vx3D = b;
            b.Read(r); Vy3D = b;
            b.Read(r); Vz3D = b;
        }

        /// <summary>
        /// Writes the geometry and then the attributes, the order Read expects.
        /// </summary>
        public override void Write(BinaryWriter ww) {
            OGCBinaryWriter w = new OGCBinaryWriter(ww);
            this.WriteOGC(w);
            w.WriteAttributes(this);
        }
        // IComponent implementations (for writing to the database)
        public override void WriteOGC(OGCBinaryWriter w) {
            w.WriteGeometryTypeCode(GeometryCode);
            BasePoint3D.Write(w);
            Vx3D.Write(w);
            Vy3D.Write(w);
            Vz3D.Write(w);
        }

        public override bool IsNull {
            // Only the length of Vx3D is tested, so a box whose Vy3D or Vz3D is zero still counts
            // as non-null. Null relies on this test by zeroing only Vx3D.
            get { return Vx3D.LengthSquared() == 0; }
        }
        // -----------------------------------------------------------------------
        // Geometry: Text Output/Input Methods
        // -----------------------------------------------------------------------
        public override void FromString(StringParser sp) {
            // Accepts the type name, '(', then the base point, Vx, Vy and Vz separated by commas,
            // then ')', matching ToStringBuilder. Each point is applied as soon as it parses, so a
            // failure part-way throws with the earlier values already set on this box.
            if (!sp.PassGeoCode(GeometryType))
                throw new SpatialVUException("Expected '" + GeometryType + "' in Box3D representation");
            if (!sp.Pass("("))
                throw new SpatialVUException("Expected '(' after '" + GeometryType + "' in Box3D representation");
            SPoint3D p = default(SPoint3D);
            // Base Point
            if (!p.FromString(sp))
                throw new SpatialVUException("Expected Base Point in " + GeometryType + " representation");
            BasePoint3D = p;
            if (!sp.Pass(","))
                throw new SpatialVUException("Expected ',' after base point in " + GeometryType + " representation");
            // Vx
            if (!p.FromString(sp)) throw new SpatialVUException("Expected Vx after base point in " + GeometryType + " representation");
            Vx3D = p;
            if (!sp.Pass(","))
                throw new SpatialVUException("Expected ',' after Vx in " + GeometryType + " representation");
            // Vy
            if (!p.FromString(sp)) throw new SpatialVUException("Expected Vy after Vx in " + GeometryType + " representation");
            Vy3D = p;
            if (!sp.Pass(","))
                throw new SpatialVUException("Expected ',' after Vy in " + GeometryType + " representation");
            // Vz
            if (!p.FromString(sp)) throw new SpatialVUException("Expected Vz after Vy in " + GeometryType + " representation");
            Vz3D = p;
            if (!sp.Pass(")"))
                throw new SpatialVUException("Expected ')' in " + GeometryType + " representation");
        }

        public override void ToStringBuilder(StringBuilder sb) {
            // Each point is written through SPoint3D.ToStringBuilder with " " passed as its
            // separator, and commas separate the four points.
            sb.Append(GeometryType + "(");
            BasePoint3D.ToStringBuilder(sb, " ");
            sb.Append(','); Vx3D.ToStringBuilder(sb, " ");
            sb.Append(','); Vy3D.ToStringBuilder(sb, " ");
            sb.Append(','); Vz3D.ToStringBuilder(sb, " ");
            sb.Append(')');
        }

        public static Box3D Parse(string s) {
            StringParser sp = new StringParser(s);
            // Starting from the unit cube means FromString only has to overwrite it.
            Box3D pn = new Box3D();
            pn.FromString(sp);
            return pn;
        }

        public static Box3D Null {
            // Zeroing Vx3D collapses vertices 1, 2, 5 and 6 onto 0, 3, 4 and 7. That makes IsNull
            // true while the box keeps its unit Vy3D and Vz3D.
            get { return new Box3D() { Vx3D = new SPoint3D(0.0, 0.0, 0.0) }; }
        }

        public override Geometry Clone() {
            // Builds a fresh box from the four derived vectors, so the clone gets its own unit
            // cube and does not share vertex objects with this box.
            return this.MakeSame(new Box3D(BasePoint3D, Vx3D, Vy3D, Vz3D));
        }

        public override String ToString() {
            StringBuilder sb = new StringBuilder();
            this.ToStringBuilder(sb);
            return sb.ToString();
        }
        // -----------------------------------------------------------------------
        //
        // Geometry: Bounding Box
        //
        public override bool ComputeBounds() {
            // The bounds are restarted empty on each call and widened by all eight vertices, so a
            // skewed box gets bounds around every corner.
            _Bounds = new BoundingBox();
            _Bounds.Empty = true;
            foreach (Vertex v in Vertices) {
                _Bounds.UnionWithSPoint3D(v.Position);
            }
            return (!_Bounds.Empty); // Returns true if NOT empty/null.
        }
        // -----------------------------------------------------------------------
        //
        // Real 'Geometry' 2D functions required by DE9IM relationship analysis
        //
        public override bool Hook(double px, double py, PerspectiveTransform tx, double tolerance, HookList list) {
            return base.Hook(px, py, tx, tolerance, list);
        }
        public override void TransformInPlace(AffineTransform tx) {
            // The box keeps no separate vector fields, so nothing beyond the base call is needed;
            // the getters read back from whatever vertices the base call leaves.
            base.TransformInPlace(tx);
        }
        public override Geometry Transform(AffineTransform tx) {
            // Works on a clone so that this box stays unchanged.
            Geometry g = Clone();
            g.TransformInPlace(tx);
            return g.BaseObject();
        }
        public override Geometry Boundary() {
            // Returns a new plain Geometry rather than a TinZ built from the six faces.
            return new Geometry();
        }
        public override Geometry Intersection(Geometry rhs) {
            return base.Intersection(rhs);
        }
        public override Geometry Difference(Geometry rhs) {
            return base.Difference(rhs); 
        }
        public override Geometry Union(Geometry rhs) {
            return base.Union(rhs);
        }
        public override Geometry SymmetricDifference(Geometry rhs) {
            return base.SymmetricDifference(rhs);
        }
        public override Geometry Buffer(double d) {
            return base.Buffer(d);
        }
        public override Geometry ConvexHull() {
            // Returns this same instance rather than a copy, so a caller that modifies the hull
            // modifies the box.
            return this;
        }
        public override int Equals(Geometry rhs) {
            return base.Equals(rhs);
        }
        public override int Disjoint(Geometry rhs) {
            return base.Disjoint(rhs);
        }
        public override int Touches(Geometry rhs) {
            return base.Touches(rhs);
        }
        public override int Within(Geometry rhs) {
            return base.Within(rhs);
        }
        public override int Overlaps(Geometry rhs) {
            return base.Overlaps(rhs);
        }
        public override int Crosses(Geometry rhs) {
            return base.Crosses(rhs);
        }
        public override int Intersects(Geometry rhs) {
            return base.Intersects(rhs);
        }
        public override int Contains(Geometry rhs) {
            return base.Contains(rhs);
        }
        public override int Relate(Geometry rhs, string patternMatrix) {
            return base.Relate(rhs, patternMatrix);
        }
        public override string Relation(Geometry rhs) {
            return base.Relation(rhs); 
        }
        public override Double Distance(Geometry rhs) {
            return base.Distance(rhs); 
        }
    } // Class Box3D
} // Namespace
