/*
 * Represents a 2D elliptical arc as a center plus two axis vectors, where the point at angle a is
 * Center + Vx·cos a + Vy·sin a, swept from StartAngle to EndAngle in the direction set by the
 * clockwise flag. The constructors derive these fields from several inputs: two end points with
 * fixed axes, three points, points plus an arc length, or points plus a radius. Binary and text
 * serialization write and read the same six fields in the same order. Most measurement and overlay
 * operations first turn the arc into a LineString built from Vertices2D and delegate to it, so
 * their accuracy follows that vertex sampling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;


namespace BrireLix.Spatial.SqlServer 
{
    [Serializable]
    public sealed partial class Arc : BoundedGeometry, IVertexEnumerable2D
    {
        /// <summary>
        /// The axes are offsets from the center: with Vx=(r,0) and Vy=(0,r) the arc lies on a
        /// circle of radius r, while unequal or non-perpendicular axes give an ellipse.
        /// </summary>
        private SPoint2D _Vx = new SPoint2D(1,0); 
        private SPoint2D _Vy = new SPoint2D(0,1); 
        private SPoint2D _Center = new SPoint2D(0,0); 
        private double _StartAngle;
        /// <summary>
        /// The defaults 0 and 2π make a new Arc a full turn; constructor paths that leave the
        /// angles alone, such as makeCircle, rely on this.
        /// </summary>
        private double _EndAngle = System.Math.PI*2;
        private bool _ClockWise; // direction of arc
        
	    public Arc() {}
	    /// <summary>
	    /// The angles are assigned through the property setters, so they are folded into [0, 2π].
	    /// </summary>
	    public Arc(SPoint2D center, SPoint2D vx, SPoint2D vy, 
                   double startAngle, double endAngle, bool clockWise=false)
	    {
		    _Center = center;
		    _Vx = vx;
		    _Vy = vy;
            StartAngle = startAngle;
            EndAngle = endAngle;
		    _ClockWise = clockWise;
	    }

        /// <summary>
        /// Builds the arc from p1 to p2 on an ellipse with the given axes, choosing the center so
        /// that p1 lies at StartAngle and p2 at EndAngle, then switching to the arc on the other
        /// side of the chord if its size disagrees with bigAngle.
        /// </summary>
        public Arc(SPoint2D p1, SPoint2D p2, SPoint2D vx, SPoint2D vy, bool clockwise=false, bool bigAngle=false)
	    {
		    _Vx = vx;
		    _Vy = vy;
		    _ClockWise = clockwise;


		    SPoint2D p3,p4,d1,d2;
		    double d,x,y,normvx,normvy;


		    d1 = p1 - p2;
		    x = d1.Dot(vx);
		    y = d1.Dot(vy);
			normvx = vx.LengthSquared();
			normvy = vy.LengthSquared();
		    // For circular axes of radius r, ba1 is the angle halfway between the two end points,
		    // and d is half the chord divided by r, which is the sine of half the angle between
		    // them.
		    double ba1 = System.Math.Atan2(-x/normvx, y/normvy);
		    d = System.Math.Sqrt(x*x+y*y)/normvy/2;
		    // A chord longer than the diameter gives a sine above 1, which Asin would turn into
		    // NaN, so it is rejected here.
		    if (System.Math.Abs(d) > 1.0)
		    {
			    throw new SpatialVUException("Attempt to create arc between points with too small axes");
		    }
		    d = System.Math.Asin(d);

		    // a1 and a2 are the two angles whose offsets p3 and p4 span the chord; the center is
		    // whichever of p1-p3 and p2-p4 agree within 0.001, tried first with p1 at a1 and then
		    // with the roles swapped.
		    double a1 = ba1+d;
		    double a2 = ba1-d;
		    p3 = vx*System.Math.Cos(a1)+vy*System.Math.Sin(a1);
		    p4 = vx*System.Math.Cos(a2)+vy*System.Math.Sin(a2);

		    d1 = p1-p3;
		    d2 = p2-p4;

		    // Example with unit axes, p1=(1,0), p2=(0,1): ba1=-3π/4, d=π/4, a1=-π/2, a2=-π,
		    // p3=(0,-1), p4=(-1,0); both candidates are (1,1), so the center is (1,1) with
		    // StartAngle 3π/2 and EndAngle π after folding.
		    if (d1.PracticallyEqual(d2,0.001))
		    {
			    StartAngle = a1;
			    EndAngle = a2;
			    _Center = d1;
		    }
		    else
		    {
			    d1 = p1-p4;
			    d2 = p2-p3;
			    SPoint2D tmp = p3;
			    p3 = p4;
			    p4 = tmp;
			    StartAngle = a2;
			    EndAngle = a1;
			    if (!d1.PracticallyEqual(d2,0.001))
				    throw new SpatialVUException("Unable to determine arc given two points");
			    _Center = d1;
		    }
		    // Continuing the example, the counterclockwise sweep from 3π/2 to π is 3π/2, so with
		    // bigAngle false the angles become 2π and π/2 and the center p1+p4=(0,0), giving the
		    // quarter circle.
		    if (IsBigAngle!=bigAngle)
		    {
			    // Moves the arc to the other side of the chord by swapping the angles and turning both
			    // a half turn; the center becomes p1+p4 so the old end point p4, rotated by half a
			    // turn, still lands on p1.
			    double oldStart = StartAngle;
			    StartAngle = EndAngle+System.Math.PI;
			    EndAngle = oldStart+System.Math.PI;
			    _Center = p1+p4;
		    }
	    }

        // anti-clockwise p1-p2-p3
        public Arc(SPoint2D p1, SPoint2D p2, SPoint2D p3, bool makeCircle=false)
        {
            SPoint3D P1 = p1.Project3D();
            SPoint3D P2 = p2.Project3D();
            SPoint3D P3 = p3.Project3D();
            SPoint3D center;
            SPoint3D vx;
            // Vx points from the fitted center to p1, so p1 sits at angle 0, and Vy is derived
            // from Vx to complete the frame.
            if (ArcZ.CalculateCircleCenter(P1, P2, P3, out center, out vx))
            {
                _Center = center.Project();
                _Vx = p1-_Center;
                _Vy = _Vx.Rotate90CW();
                // With makeCircle the angles keep their defaults of 0 and 2π, giving a full circle
                // through the three points.
                if (!makeCircle)
                {
                    // a1 and a2 are the angles of p2 and p3 in the Vx/Vy frame, each between -π
                    // and π; the sign of a1 picks the side of p1 on which the arc runs, and the
                    // arc ends at p3.
                    double a1 = System.Math.Atan2((p2-_Center).Dot(_Vy),(p2-_Center).Dot(_Vx));
                    double a2 = System.Math.Atan2((p3-_Center).Dot(_Vy),(p3-_Center).Dot(_Vx));

                    // Example: with a1 positive and a2=-π/2 the arc runs from 0 to 3π/2, and with
                    // a1 negative and a2=-π/2 it runs from -π/2 to 0. These branches write the
                    // fields directly, so a negative start is stored unfolded, which Sweep still
                    // handles.
                    if (a1>0)
                    {
                        if (a2>0)
                        {
                            _StartAngle = 0; _EndAngle = a2;
                        }
                        else
                        {
                            _StartAngle = 0; _EndAngle = a2+2*System.Math.PI;
                        }
                    }
                    else
                    {
                        if (a2<0)
                        {
                            _StartAngle = a2; _EndAngle = 0;
                        }
                        else
                        {
                            // The arc runs from the angle of p3 up to a full turn, where p1 lies.
                            _StartAngle = a2;_EndAngle = 2*System.Math.PI;
                        }
                    }
                }
            }
            else
            {
                // When CalculateCircleCenter fails, Vy is zero, so every point this arc yields
                // lies on the line through p1 and p3.
                _Vy = new SPoint2D();// set Vy empty
                _Center = p1;
                _Vx = p3-_Center;
            }
        }

        /// <summary>
        /// Works like the three-point constructor, but the sweep comes from an arc length rather
        /// than from p3: the angle is length divided by the radius |Vx|, starting at p1 and heading
        /// toward the side of p2.
        /// </summary>
        public Arc(SPoint2D p1, SPoint2D p2, SPoint2D p3, double length)
        {
            SPoint3D P1 = p1.Project3D();
            SPoint3D P2 = p2.Project3D();
            SPoint3D P3 = p3.Project3D();
            SPoint3D center;
            SPoint3D vx;
            if (ArcZ.CalculateCircleCenter(P1, P2, P3, out center, out vx))
            {
                _Center = center.Project();
                _Vx = p1-_Center;
                _Vy = _Vx.Rotate90CW();
                double a1 = System.Math.Atan2((p2-_Center).Dot(_Vy),(p2-_Center).Dot(_Vx));
                double a2 = System.Math.Atan2((p3-_Center).Dot(_Vy),(p3-_Center).Dot(_Vx));

                if (a1>0)
                {
                    // Example: a radius of 2 and a length of π give EndAngle π/2.
                    _StartAngle = 0; _EndAngle = length / _Vx.Length();
                }
                else
                {
                    // When p2 lies on the negative side, the sweep runs back from 0, so the start
                    // is the negated sweep and the end is 0.
                    StartAngle = -length / _Vx.Length(); _EndAngle = 0;;
                }
   
            }
            else
            {
                _Vy = new SPoint2D();// set Vy empty
                _Center = p1;
                // Without a circle, Vx becomes a vector of the requested length pointing from p1
                // toward p3.
                _Vx = (p3-_Center).Normalize()*length;
            }
        }

        // anti-clockwise p1-p3
        public Arc(SPoint2D p1, SPoint2D p2, double radius, SPoint2D p3, bool makeCircle=false)
        {
            SPoint3D P1 = p1.Project3D();
            SPoint3D P2 = p2.Project3D();
            SPoint3D P3 = p3.Project3D();
            SPoint3D center;
            SPoint3D vx;
            // The angle logic matches the three-point constructor; if no center is found, EndAngle
            // is set to 0, equal to the default StartAngle, so the arc counts as null.
            if (ArcZ.CalculateCircleCenter(P1, P2, radius, P3, out center, out vx))
            {
                _Center = center.Project();
                _Vx = p1-_Center;
                _Vy = _Vx.Rotate90CW();
                if (!makeCircle)
                {
                    double a1 = System.Math.Atan2((p2-_Center).Dot(_Vy),(p2-_Center).Dot(_Vx));
                    double a2 = System.Math.Atan2((p3-_Center).Dot(_Vy),(p3-_Center).Dot(_Vx));

                    if (a1>0)
                    {
                        if (a2>0)
                        {
                            _StartAngle = 0; _EndAngle = a2;
                        }
                        else
                        {
                            _StartAngle = 0; _EndAngle = a2+2*System.Math.PI;
                        }
                    }
                    else
                    {
                        if (a2<0)
                        {
                            _StartAngle = a2; _EndAngle = 0;
                        }
                        else
                        {
                            _StartAngle = a2;_EndAngle = 2*System.Math.PI;
                        }
                    }
                }
            }
            else
                _EndAngle = 0;
        }

        /// <summary>
        /// Returns the swept angle for the stored direction, adding a full turn when the sweep
        /// passes angle 0. Example: counterclockwise from 3π/2 to π/2 gives 2π-3π/2+π/2=π, and
        /// clockwise from π/2 to 3π/2 also gives π.
        /// </summary>
        public double Sweep
        {
            get
            {
                if (_ClockWise)
                {
                    if (_StartAngle >= _EndAngle)
                        return _StartAngle-_EndAngle;
                    else
                        return System.Math.PI*2-_EndAngle+_StartAngle;
                }
                else
                {
                    if (_StartAngle <= _EndAngle)
                        return _EndAngle-_StartAngle;
                    else
                        return System.Math.PI*2-_StartAngle+_EndAngle;
                }
            }
        }

        /// <summary>
        /// True when the sweep exceeds a half turn; the two-point constructor compares this with
        /// its bigAngle argument.
        /// </summary>
        public bool IsBigAngle
        {
            get
            {
                return this.Sweep>Math.PI;
            }
        }

        public bool ClockWise
        {
            get
            {
                return _ClockWise;
            }
            set
            {
                _ClockWise = value;
            }
        }

        /// <summary>
        /// Equal angles mean no sweep, which is also the test IsNull uses, so a null arc has
        /// dimension 0.
        /// </summary>
        public override int Dimension 
        {
            get 
            {
                return _StartAngle==_EndAngle ? 0:1;
            }
        }

        public override int IsEmpty() { return IsNull ? 1 : 0; }
        public override int IsSimple() { return 1; }

        public override SPoint2D Vx { get { return _Vx; } set { _Vx = value; } }
        public override SPoint2D Vy { get { return _Vy; } set { _Vy = value; } }
        public override SPoint2D Center { get { return _Center; } set { _Center = value; } }

        /// <summary>
        /// Folds the value into [0, 2π] by whole turns; exactly 2π is kept rather than turned into
        /// 0.
        /// </summary>
        public override double StartAngle 
        { 
		       get { return _StartAngle; } 
		       set 
               { 
			       _StartAngle = value; 
			       while (_StartAngle<0) 
				       _StartAngle = _StartAngle+2*System.Math.PI; 
			       while (_StartAngle>2*System.Math.PI) 
				       _StartAngle = _StartAngle-2*System.Math.PI; 
		       } 
        }

        /// <summary>
        /// Values within 1e-6 of zero are first snapped to exactly 0, so a tiny negative end
        /// becomes 0 rather than nearly 2π and exact comparisons against a start of 0, as in
        /// IsNull, still hold.
        /// </summary>
        public override double EndAngle 
        { 
		       get { return _EndAngle; } 
		       set 
		       { 
			       _EndAngle = value; 
			       if (System.Math.Abs(_EndAngle)<1.0e-6)
				       _EndAngle = 0;
			       while (_EndAngle<0) 
				       _EndAngle = _EndAngle+2*System.Math.PI; 
			       while (_EndAngle>2*System.Math.PI) 
				       _EndAngle = _EndAngle-2*System.Math.PI; 
		       } 
        }

        /// <summary>
        /// At angle 0 this gives Center+Vx, and at π/2 it gives Center+Vy.
        /// </summary>
        private SPoint2D PointAtAngle(double a)
        {
            double v = System.Math.Cos(a);
            double v1 =  System.Math.Sin(a);
            return _Center + _Vx * v + _Vy * v1;
        }

        public override Geometry StartPoint()
        {
            return new Point(PointAtAngle(_StartAngle));
        }
        public override Geometry EndPoint()
        {
            return new Point(PointAtAngle(_EndAngle));
        }
	    
        /// <summary>
        /// The arc is closed when the stored angles are a full turn apart within TOLERANCE2D, such
        /// as the defaults 0 and 2π; the test compares angles, not end points.
        /// </summary>
        public override int IsClosed()
        {
	        return Math.Abs(System.Math.Abs(_StartAngle-_EndAngle)-2*System.Math.PI)<Parameters.TheParameters.TOLERANCE2D ? 1 : 0;
        }
        public override int IsRing()
        {
            return IsClosed();
        }
	    public override Geometry Centroid()
	    {
            // The centroid is that of the polyline approximation, not of the exact curve.
            return (ToLineString() as LineString).Centroid();
	    }

        public override GeometryTypeCode GeometryCode { get { return GeometryTypeCode.ARC; } }

	    public override void Read(BinaryReader rr)
	    {
            OGCBinaryReader r = new OGCBinaryReader(rr, false);
            ReadOGC(r);
            r.ReadAttributes(this);
	    }
        /// <summary>
        /// Fields must be read in exactly the order WriteOGC emits them: type code, center, Vx, Vy,
        /// start, end, then one direction byte. The angles go straight into the fields, so they are
        /// not folded.
        /// </summary>
        public override void ReadOGC(OGCBinaryReader r)
        {
            r.ExpectGeometryTypeCode(GeometryCode);
            _Center.Read(r);
            _Vx.Read(r);
            _Vy.Read(r);
            _StartAngle = r.ReadDouble();
            _EndAngle = r.ReadDouble();
            // Any byte other than 1 reads as counterclockwise.
            _ClockWise = r.ReadByte() == 1;
        }

	    public override void Write(BinaryWriter ww)
	    {
            OGCBinaryWriter w = new OGCBinaryWriter(ww);
            WriteOGC(w);
            w.WriteAttributes(this);
        }
        public override void WriteOGC(OGCBinaryWriter w)
        {
            w.WriteGeometryTypeCode(GeometryCode);
            _Center.Write(w);
            _Vx.Write(w);
            _Vy.Write(w);
            w.Write(_StartAngle);
            w.Write(_EndAngle);
            w.Write((byte)(_ClockWise ? 1 : 0));
        }

        public override bool IsNull 
        { 
            get {return _StartAngle==_EndAngle;}
        }

	    /// <summary>
	    /// Parses the form written by ToStringBuilder: the type name, then in parentheses the
	    /// center, Vx and Vy separated by commas, then the start and end angles with no comma
	    /// between them and an optional direction flag.
	    /// </summary>
	    public override void FromString(StringParser sp)
	    {
		    if (!sp.PassGeoCode(GeometryType))
			    throw new SpatialVUException("Expected '"+GeometryType+"' in Arc representation");
		    if (!sp.Pass("("))
			    throw new SpatialVUException("Expected '(' after '"+GeometryType+"' in Arc representation");
		    if (!_Center.FromString(sp))
			    throw new SpatialVUException("Expected center after '(' in Arc representation");
		    if (!sp.Pass(","))
			    throw new SpatialVUException("Expected ',' after center in Arc representation");
		    if (!_Vx.FromString(sp))
			    throw new SpatialVUException("Expected Vx after ',' in Arc representation");
		    if (!sp.Pass(","))
			    throw new SpatialVUException("Expected ',' after Vx in Arc representation");
		    if (!_Vy.FromString(sp))
			    throw new SpatialVUException("Expected Vy after ',' in Arc representation");
		    if (!sp.Pass(","))
			    throw new SpatialVUException("Expected ',' after Vy in Arc representation");
		    double v=0;
		    if (!sp.PassDouble(ref v))
			    throw new SpatialVUException("Expected Startangle after Vy in Arc representation");
		    // Both angles go through the setters, so values from text are folded into [0, 2π].
		    StartAngle = v;
		    if (!sp.PassDouble(ref v))
			    throw new SpatialVUException("Expected EndAngle after StartAngle in Arc representation");
		    EndAngle = v;
		    int vi=0;
		    // A nonzero flag sets clockwise and a missing flag clears it, while a flag of 0 leaves
		    // the field as it was, which is false on an Arc created by Parse.
		    if (sp.PassInt(ref vi))
		    {
			    if (vi!=0)
				    _ClockWise = true;
		    }
		    else
			    _ClockWise = false;
		    if (!sp.Pass(")"))
			    throw new SpatialVUException("Expected ')' in Arc representation");
        }

	    public override void ToStringBuilder(StringBuilder sb)
	    {
            sb.Append(this.GeometryType+"(");
            _Center.ToStringBuilder(sb, " ");
            sb.Append(',');
            _Vx.ToStringBuilder(sb, " ");
            sb.Append(',');
            _Vy.ToStringBuilder(sb, " ");
            sb.Append(',');
            sb.Append(NumberFormatter.ToString(_StartAngle));
            sb.Append(' ');
            sb.Append(NumberFormatter.ToString(_EndAngle));
            // The direction flag is written only for clockwise arcs, and FromString treats a
            // missing flag as counterclockwise.
            if (_ClockWise)
                sb.Append(" 1");
            sb.Append(')');
	    }

	    public static Arc Parse(string s) 
	    {
		    StringParser sp = new StringParser(s);
		    Arc arc = new Arc();
		    arc.FromString(sp);
		    return arc;
	    }

        public override Geometry Clone()
        {
            // The copy is rebuilt through the constructor, so its angles pass through the folding
            // setters.
            Arc a = new Arc(_Center, _Vx, _Vy, _StartAngle, _EndAngle, _ClockWise);
            return MakeSame(a);
        }

	    public override string ToString()
	    {
		    StringBuilder sb = new StringBuilder();
		    this.ToStringBuilder(sb);
		    return sb.ToString();
	    }

	    /// <summary>
	    /// Start and end both 0 make IsNull true; a new object is returned on each access.
	    /// </summary>
	    public static Arc Null { get {return new Arc() { _EndAngle = 0};} }

        /// <summary>
        /// The bounds cover the sampled vertices rather than the exact curve, and the method
        /// returns false when Vertices2D yields nothing.
        /// </summary>
        public override bool ComputeBounds()
        {
            _Bounds.Empty = true;
            foreach (SPoint2D p2 in this.Vertices2D)
            {
                _Bounds.UnionWithSPoint3D(p2.Project3D());
            }
            return !_Bounds.Empty;
        }


        // returns hook in world coordinates
        public override bool Hook(double px, double py, PerspectiveTransform tx, double tolerance, HookList list)
        {
            // Walks consecutive vertex pairs, tests each transformed segment against (px, py)
            // within the tolerance, and adds one hook and stops on the first hit. On the first
            // pass rp3 and p3 are the same vertex, so that test is against a single point.
            if (!Visible || !Selectable)
                return false;
            SPoint3D p3 = new SPoint3D();
            SPoint3D pprev= p3;
            SPoint3D rp3 = new SPoint3D();
            double lam=0;
            bool vert = false;
            bool start = false;
            foreach (SPoint2D v in Vertices2D)
            {
                if (!start)
                {
                    p3 = v.Project3D();
                    pprev = p3;
                    tx.ApplyRef(ref p3);
                    start = true;
                }
                rp3.Assign(p3);
                SPoint3D ptemp = pprev;
                p3 = v.Project3D();
                pprev = p3;
                tx.ApplyRef(ref p3);
                if (GeometryOps.HookLine(rp3, p3, px, py, tolerance, ref lam))
                {
                    // Depth is read from the transformed segment at lam, while the hook position
                    // is interpolated at the same lam between ptemp and pprev.
                    double zz = (rp3 + (p3-rp3)*lam).Z;
                    vert = true;
                    HookDescriptor hook = new HookDescriptor(this, zz, ptemp + (pprev - ptemp) *lam);
                    hook.Lambda = lam;
                    list.Add(hook);
                    return true;
                }
            }
            return vert;
        }

        /// <summary>
        /// Sums the distances between consecutive vertices, so the result is the length of the
        /// polyline through Vertices2D; no vertex or a single vertex gives 0.
        /// </summary>
        public override double Length()
        {
            double length=0;
            SPoint2D p2 = new SPoint2D();
            bool start = false;
            foreach (SPoint2D v in Vertices2D)
            {
                if (!start)
                {
                    p2 = v;
                    start = true;
                }
                else
                {
                    length = length+v.DistanceTo(p2);
                    p2 = v;
                }
            }
            return length;
        }

        public override Geometry ToLineString()
        {
            LineString ls = new LineString();
            foreach (SPoint2D p in this.Vertices2D)
            {
                ls.Add(p);
            }
            // The SRID is copied so that operations delegated to the LineString stay in this arc's
            // coordinate system.
            ls.SRID = this.SRID;
            return MakeSame(ls) as LineString;
        }

        public override Geometry Boundary()
        {
            // For a closed arc the two points coincide.
            return new MultiPoint(new Point[]{this.StartPoint() as Point, this.EndPoint() as Point});
        }

        /// <summary>
        /// The center is mapped as a point and the axes with ApplyZeroRelative2D, because they are
        /// offsets from it; the angles stay the same, so the result is the affine image of the
        /// original curve.
        /// </summary>
        public override void TransformInPlace(AffineTransform tx)
        {
            _Center = tx.Apply2D(_Center);
            tx.ApplyZeroRelative2D(ref _Vx);
            tx.ApplyZeroRelative2D(ref _Vy);
            MakeDirty();
        }

        public override Geometry Transform(AffineTransform tx)
        {
            // The clone is transformed, so this arc is left unchanged.
            Geometry g = Clone();
            g.TransformInPlace(tx);
            return g.BaseObject();
        }

        public override Geometry Intersection(Geometry rhs)
        {
            return ToLineString().Intersection(rhs);
        }
        public override Geometry Difference(Geometry rhs)
        {
            return ToLineString().Difference(rhs);
        }
        public override Geometry Union(Geometry rhs)
        {
            // rhs is brought into this SRID first. The type tests are exact, so subclasses of
            // Polygon or MultiPolygon take the last branch, which collects both geometries without
            // merging them.
            rhs = rhs.TransformCoordinates(SRID);	    
            if (rhs.GetType()==typeof(Polygon))
            {
                // Against a polygon, the part of the arc outside it is combined with the polygon.
                return new GeometryCollection(new Geometry[]{Difference(rhs), rhs});
            }
            else if (rhs.GetType()==typeof(MultiPolygon))
            {
                return new GeometryCollection(new Geometry[]{Difference(rhs), rhs});
            }

            return new GeometryCollection(new Geometry[] { this, rhs });
        }

        public override Geometry SymmetricDifference(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            return ToLineString().SymmetricDifference(rhs);
        }
        public override Geometry Buffer(double d)
        {
            return ToLineString().Buffer(d);
        }
        public override Geometry ConvexHull()
        {
            Geometry g =GeometryOps.ConvexHullAsPolyFromEnumerator(Vertices2D, 0, 6);
            return MakeSame(g);
        }
        public override int Equals(Geometry rhs)
        {
            // Compares center, axes and angles exactly, with no tolerance, after bringing rhs into
            // this SRID; the clockwise flag is not compared.
            rhs = rhs.TransformCoordinates(SRID);
            Arc arc = rhs as Arc;
            if (arc==null)
                return 0;
            if (arc.Center!=Center || arc.StartAngle!=StartAngle || arc.EndAngle!=EndAngle || arc.Vx!=Vx || arc.Vy!=Vy)
                return 0;
            return 1;
        }

        public override int Disjoint(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            // Any result from Intersects other than 1 counts as disjoint.
            return (Intersects(rhs) == 1) ? 0 : 1; 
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
            return ToLineString().Intersects(rhs);
        }

        public override int Contains(Geometry rhs)
        {
            return ToLineString().Contains(rhs);
        }

        public override int Relate(Geometry rhs, string patternMatrix)
        {
            return base.Relate(rhs, patternMatrix);
        }

        public override string Relation(Geometry rhs)
        {
            return ToLineString().Relation(rhs);
        }

        public override double Distance(Geometry rhs)
        {
            return ToLineString().Distance(rhs);
        }


        public override Geometry TransformCoordinates(int newSrid)
        {
            // The instance itself is returned when the SRID already matches; otherwise a new Arc
            // is built, whose constructor folds the angles.
            if (_SRID==newSrid)
                return this;
            CoordinateTransformation ct = new CoordinateTransformation(_SRID, newSrid);
            SPoint2D center = ct.Transform2D(_Center);
            // Axes are moved by transforming the points center+Vx and center+Vy and subtracting
            // the new center; this is a local linear approximation of the projection.
            Arc a = new Arc(center, ct.Transform2D(this.Center+this.Vx)-center, 
                                    ct.Transform2D(this.Center+this.Vy)-center, 
                                    this.StartAngle, this.EndAngle, this._ClockWise) {_SRID=newSrid};
            return a;
        }

        public override void TransformCoordinatesInPlace(int newSrid)
        {
            if (_SRID==newSrid)
                return;
            CoordinateTransformation ct = new CoordinateTransformation(_SRID, newSrid);
            // The new center is computed first but stored last, because the axis points below are
            // read from the old center.
            SPoint2D center = ct.Transform2D(_Center);
            _Vx = ct.Transform2D(this.Center+this.Vx)-center;
            _Vy = ct.Transform2D(this.Center+this.Vy)-center;
            _Center = center;
            _SRID = newSrid;
            MakeDirty();
        }

        public override Geometry TransformCoordinateSystem(CoordinateTransformation tx)
        {
            // Same axis mapping as TransformCoordinates, but the SRID is left unchanged and the
            // result goes through MakeSame.
            SPoint2D center = tx.Transform2D(_Center);
            Arc a = new Arc(center, tx.Transform2D(this.Center + this.Vx) - center,
                                    tx.Transform2D(this.Center + this.Vy) - center,
                                    this.StartAngle, this.EndAngle, this._ClockWise);
            return MakeSame(a);
        }

        public override void TransformCoordinateSystemInPlace(CoordinateTransformation tx)
        {
            // As in TransformCoordinatesInPlace, the old center must stay in place until both axes
            // have been mapped.
            SPoint2D center = tx.Transform2D(_Center);
            _Vx = tx.Transform2D(this.Center + this.Vx) - center;
            _Vy = tx.Transform2D(this.Center + this.Vy) - center;
            _Center = center;
            MakeDirty();
        }

        public override Geometry Project3D()
        {
            // The parameters are copied into an ArcZ with the same angles and direction.
            ArcZ a = new ArcZ(_Center.Project3D(), _Vx.Project3D(), _Vy.Project3D(), this._StartAngle, this._EndAngle, this._ClockWise);
            return MakeSame(a);
        }

        public override Geometry Extrude(SPoint3D dir, double downWards, double upWards, bool closeTop, bool closeBottom)
        {
            return ToLineString().Extrude(dir, downWards, upWards, closeTop, closeBottom);
        }

        public override Geometry ProjectOut(double side, double up)
        {
            // Delegates to the ArcZ produced by Project3D.
            return (Project3D() as ArcZ).ProjectOut(side, up);
        }
    }
}
