/*
 * Models a cap of an ellipsoid as a TinZ mesh generated from a center, three axis vectors and a
 * rim angle. Rings of vertices are placed from the rim angle toward the pole along Vz3D, joined by
 * bands of triangles and closed with a fan around a pole vertex. The parameters live in private
 * fields and the mesh is derived from them, so every parameter or segment setter, Create, ReadOGC
 * and FromString ends in Regenerate, which clears and rebuilds the mesh. The binary and text forms
 * carry only the center, the vectors and the angle, so the segment counts of the receiving
 * instance decide the mesh density. Transforms update both the mesh and the stored parameters.
 */
using System;
using System.IO;
using System.Text;
namespace BrireLix.Spatial.SqlServer {
    [Serializable()]
    public sealed class Cap : TinZ {
        private SPoint3D _Center;
        private SPoint3D _Vx;
        private SPoint3D _Vy;
        private SPoint3D _Vz;
        private Double _Angle;
        /// <summary>
        /// Mesh density: HorizontalSegments is the number of points on each ring around Vz3D, and
        /// VerticalSegments is the number of latitude steps from the rim angle toward the pole.
        /// Neither count is serialized.
        /// </summary>
        private int _HorizontalSegments = 32;
        private int _VerticalSegments = 16;
        /// <summary>
        /// Leaves all vectors zero and the mesh empty, which is the instance Null returns.
        /// </summary>
        public Cap() : base() {
        }
        public Cap(SPoint3D center, SPoint3D vx, SPoint3D vy, SPoint3D vz, double angle) {
            Create(center, vx, vy, vz, angle);
        }
        public override int Dimension { get { return 2; } }
        public override int IsEmpty() {
            return this.IsNull ? 1 : 0;
        }
        public override int IsSimple() {
            return 1;
        }
        public int HorizontalSegments {
            get { return _HorizontalSegments; }
            set { _HorizontalSegments = value; Regenerate(); }
        }
        /// <summary>
        /// Sets both counts before a single rebuild, whereas using the two setters would regenerate
        /// twice.
        /// </summary>
        public void SetSegments(int vertical, int horizontal) {
            _VerticalSegments = vertical;
            _HorizontalSegments = horizontal;
            Regenerate();
        }

        public int VerticalSegments {
            get { return _VerticalSegments; }
            set { _VerticalSegments = value; Regenerate(); }
        }

        /// <summary>
        /// Rebuilds from scratch. The index arithmetic below assumes each added vertex takes the
        /// next index, so ring r (counting from 0) holds vertex r*H+l for l from 0 to H-1, and the
        /// pole follows the last ring, where H and V are the horizontal and vertical counts.
        /// </summary>
        public void Regenerate() {
            Clear();
            int j, k, l, vRimFirstIndex, RimEndIndex;
            double[] sinTheta = new double[_HorizontalSegments];
            double[] cosTheta = new double[_HorizontalSegments];
            double[] sinPhi = new double[_VerticalSegments];
            double[] cosPhi = new double[_VerticalSegments];
            double theta, phi;

            // Example: with the default 32 horizontal segments, theta steps by 2π/32 and stops one
            // step before 2π, so the seam is closed by facets rather than by a duplicate vertex.
            for (j = 0; j < _HorizontalSegments; j++) {
                theta = (2.0 * System.Math.PI * j) / _HorizontalSegments;
                sinTheta[j] = System.Math.Sin(theta);
                cosTheta[j] = System.Math.Cos(theta);
            }
            // phi is a latitude in radians measured from the Vx/Vy plane. It starts at _Angle and
            // rises toward π/2 in V equal steps without reaching it, since the pole is added as
            // its own vertex. Example: angle 0 and V = 16 give phi from 0 up to 15π/32.
            double anglerange = System.Math.PI / 2.0 - _Angle;
            for (int K = 0; K < _VerticalSegments; K++) {
                phi = _Angle + (anglerange * K) / _VerticalSegments;
                sinPhi[K] = Math.Sin(phi);
                cosPhi[K] = Math.Cos(phi);
            }
            // Rings start at k = 1, so the lowest ring lies at phi[1]. Each ring is centered at
            // Center + Vz*sin(phi), with the Vx/Vy ellipse scaled by cos(phi). The defaults give
            // 15 rings of 32 points, vertices 0 to 479.
            for (k = 1; k < _VerticalSegments; k++) {
                SPoint3D rim = _Center + _Vz * sinPhi[k];
                for (l = 0; l < _HorizontalSegments; l++) {
                    AddVertexNoCheck(rim + (_Vx * cosTheta[l] + _Vy * sinTheta[l]) * cosPhi[k]);
                }
            }
            // The pole lands at index (V-1)*H, which is 480 with the defaults, right after the
            // last ring.
            Vertex vUpperPole = AddVertexNoCheck(_Center + _Vz);
            // vRimFirstIndex walks along the upper ring of each band, starting at the first vertex
            // of ring 1; the vertex H positions below it is the matching point on the lower ring.
            vRimFirstIndex = _HorizontalSegments;
            // V-2 bands join consecutive rings with two triangles per quad. With the defaults that
            // is 14 bands of 64 triangles, 896 facets.
            for (k = 1; k < (_VerticalSegments - 1); k++) {
                for (l = 0; l < _HorizontalSegments - 1; l++) {
                    AddFacet(Vertices[vRimFirstIndex - _HorizontalSegments], Vertices[vRimFirstIndex], Vertices[vRimFirstIndex + 1]);
                    AddFacet(Vertices[vRimFirstIndex - _HorizontalSegments], Vertices[vRimFirstIndex + 1], Vertices[vRimFirstIndex - _HorizontalSegments + 1]);
                    vRimFirstIndex++;
                }
                // Closing quad of the band: vRimFirstIndex is now the last vertex of the upper
                // ring, so +1-H is the first vertex of that ring and +1-2H the first vertex of the
                // lower ring, which wraps the seam at theta 0. The increment after it lands on the
                // first vertex of the next ring.
                AddFacet(Vertices[vRimFirstIndex - _HorizontalSegments], Vertices[vRimFirstIndex], Vertices[vRimFirstIndex - _HorizontalSegments + 1]);
                AddFacet(Vertices[vRimFirstIndex - _HorizontalSegments], Vertices[vRimFirstIndex - _HorizontalSegments + 1], Vertices[vRimFirstIndex - 2 * _HorizontalSegments + 1]);
                vRimFirstIndex++;
            }
            // Count-1 is the pole, so RimEndIndex is the first vertex of the top ring, (V-2)*H;
            // the fan needs VerticalSegments of at least 2 so that a top ring exists.
            RimEndIndex = Vertices.Count - 1 - _HorizontalSegments;
            for (l = 0; l < _HorizontalSegments - 1; l++) {
                // (pole, l+1, l) turns in the same order as the bands' second triangle (lower l,
                // upper l+1, lower l+1), with the pole taking the upper place. The final triangle
                // joins the last rim vertex back to the first, giving H fan triangles in all.
                AddFacet(vUpperPole, Vertices[RimEndIndex + l + 1], Vertices[RimEndIndex + l]);
            }
            AddFacet(vUpperPole, Vertices[RimEndIndex], Vertices[RimEndIndex + _HorizontalSegments - 1]);
        }
        public void Create(SPoint3D center, SPoint3D vx, SPoint3D vy, SPoint3D vz, double angle) {
            // Sets all five parameters before a single rebuild.
            _Center = center; _Vx = vx; _Vy = vy; _Vz = vz; _Angle = angle;
            Regenerate();
        }

        public override SPoint3D Center3D {
            get { return _Center; }
            set { _Center = value; Regenerate(); }
        }

        public override SPoint3D Vx3D {
            get { return _Vx; }
            set { _Vx = value; Regenerate(); }
        }

        public override SPoint3D Vy3D {
            get { return _Vy; }
            set { _Vy = value; Regenerate(); }
        }

        public override SPoint3D Vz3D {
            get { return _Vz; }
            set { _Vz = value; Regenerate(); }
        }

        public double Angle {
            get { return _Angle; }
            set { _Angle = value;Regenerate(); }
        }
        // -----------------------------------------------------------------------
        // Geometry functions
        // -----------------------------------------------------------------------
        public override double Area() { return base.Area(); }
        /// <summary>
        /// Returns the stored center parameter as a PointZ instead of averaging the mesh.
        /// </summary>
        public override Geometry Centroid() { return this.MakeSame(new PointZ(_Center)); }
        public override Geometry PointOnSurface() { return base.PointOnSurface(); }
        // -----------------------------------------------------------------------
        // Geometry: Input/Output Methods
        // -----------------------------------------------------------------------
        public override GeometryTypeCode GeometryCode {
            get {
                return GeometryTypeCode.CAP;
            }
        }

        // Does not include OGC Geometry Type as read through streamer function
        public override void Read(BinaryReader rr) {
            OGCBinaryReader r = new OGCBinaryReader(rr, false);
            this.ReadOGC(r);
            r.ReadAttributes(this);
        }
        // IComponent implementations (for reading from the database)
        public override void ReadOGC(OGCBinaryReader r) {
            // The four points and the angle must come in WriteOGC's order. The rebuild uses this
            // instance's current segment counts, because the stream does not carry them.
            r.ExpectGeometryTypeCode(GeometryCode);
            _Center.Read(r);
            _Vx.Read(r);
            _Vy.Read(r);
            _Vz.Read(r);
            _Angle = r.ReadDouble();
            Regenerate();
        }

        public override void Write(BinaryWriter ww) {
            OGCBinaryWriter w = new OGCBinaryWriter(ww);
            this.WriteOGC(w);
            w.WriteAttributes(this);
        }
        // IComponent implementations (for writing to the database)
        public override void WriteOGC(OGCBinaryWriter w) {
            w.WriteGeometryTypeCode(GeometryCode);
            _Center.Write(w);
            _Vx.Write(w);
            _Vy.Write(w);
            _Vz.Write(w);
            w.Write(_Angle);
        }

        /// <summary>
        /// A cap with all three axis vectors zero, such as Null, reports null.
        /// </summary>
        public override bool IsNull {
            get { return _Vx == SPoint3D.Zero && _Vy == SPoint3D.Zero && _Vz == SPoint3D.Zero; }
        }
        // -----------------------------------------------------------------------
        // Geometry: Text Output/Input Methods
        // -----------------------------------------------------------------------
        public override void FromString(StringParser sp) {
            // Parses straight into the fields and rebuilds only at the end, so a failure part-way
            // leaves the earlier fields replaced while the mesh still reflects the old parameters.
            if (!sp.PassGeoCode(GeometryType))
                throw new SpatialVUException("Expected '" + GeometryType + "' in Cap representation");
            if (!sp.Pass("("))
                throw new SpatialVUException("Expected '(' after '" + GeometryType + "' in Cap representation");
            // Center Point
            if (!_Center.FromString(sp))
                throw new SpatialVUException("Expected center in " + GeometryType + " representation");
            if (!sp.Pass(","))
                throw new SpatialVUException("Expected ',' after center in " + GeometryType + " representation");
            // Vx
            if (!_Vx.FromString(sp))
                throw new SpatialVUException("Expected X Radius vector in " + GeometryType + " representation");
            if (!sp.Pass(","))
                throw new SpatialVUException("Expected ',' after X Radius vector in " + GeometryType + " representation");
            // Vy
            if (!_Vy.FromString(sp))
                throw new SpatialVUException("Expected Y Radius vector in " + GeometryType + " representation");
            if (!sp.Pass(","))
                throw new SpatialVUException("Expected ',' Y Radius vector in " + GeometryType + " representation");
            // Vz
            if (!_Vz.FromString(sp))
                throw new SpatialVUException("Expected Z Radius vector in " + GeometryType + " representation");
            if (!sp.Pass(","))
                throw new SpatialVUException("Expected ',' Y Radius vector in " + GeometryType + " representation");
            // Angle
            if (!sp.PassDouble(ref _Angle))
                throw new SpatialVUException("Expected rim angle in " + GeometryType + " representation");
            if (!sp.Pass(")"))
                throw new SpatialVUException("Expected ')' in " + GeometryType + " representation");
            Regenerate();
        }

        public override void ToStringBuilder(StringBuilder sb) {
            sb.Append(GeometryType + "(");
            _Center.ToStringBuilder(sb, " ");
            sb.Append(','); _Vx.ToStringBuilder(sb, " ");
            sb.Append(','); _Vy.ToStringBuilder(sb, " ");
            sb.Append(','); _Vz.ToStringBuilder(sb, " ");
            // The angle is written with the invariant culture's ToString, so parsing it back relies
            // on StringParser reading the same format.
            sb.Append(','); sb.Append(_Angle.ToString(System.Globalization.CultureInfo.InvariantCulture));
            sb.Append(')');
        }

        public static Cap Parse(string s) {
            StringParser sp = new StringParser(s);
            Cap c = new Cap();
            c.FromString(sp);
            return c;
        }

        public static Cap Null {
            get { return new Cap(); }
        }

        public override Geometry Clone() {
            Cap c = new Cap();
            // Segment counts are copied before the rebuild, so the clone has the same mesh.
            c._HorizontalSegments = _HorizontalSegments;
            c._VerticalSegments = _VerticalSegments;
            c.Create(_Center, _Vx, _Vy, _Vz, _Angle);
            return this.MakeSame(c);
        }

        public override String ToString() {
            StringBuilder sb = new StringBuilder();
            this.ToStringBuilder(sb);
            return sb.ToString();
        }

        // -----------------------------------------------------------------------
        //
        // Real 'Geometry' 2D functions required by DE9IM relationship analysis
        //
        public override bool Hook(double px, double py, PerspectiveTransform tx, double tolerance, HookList list) {
            return base.Hook(px, py, tx, tolerance, list);
        }
        public override void TransformInPlace(AffineTransform tx) {
            // After the base call transforms the mesh, the center is updated with ApplyTo and the
            // three vectors with ApplyZeroRelative. A later Regenerate or serialization therefore
            // uses the transformed parameters instead of rebuilding the old shape.
            base.TransformInPlace(tx);
            tx.ApplyTo(ref _Center);
            tx.ApplyZeroRelative(ref _Vx);
            tx.ApplyZeroRelative(ref _Vy);
            tx.ApplyZeroRelative(ref _Vz);
        }
        public override Geometry Transform(AffineTransform tx) {
            Geometry g = Clone();
            g.TransformInPlace(tx);
            return g.BaseObject();
        }
        public override Geometry Boundary() { 
            return base.Boundary();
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
            // Returns this same instance rather than a computed hull.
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
    } // Class Cap
} // Namespace
