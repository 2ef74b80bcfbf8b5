/*
 * Models an arc of an ellipse in 3D as a center plus two axis vectors Vx and Vy and a start and
 * end angle, where the point at angle a is Center + Vx·cos(a) + Vy·sin(a), and a clockwise flag
 * selects which way the arc runs from start to end. The constructors derive these values from
 * point pairs, three points, a radius or two tangents, and several of them rely on the static
 * CalculateCircleCenter helpers. Vertices turns the arc into a chain of points, and Length,
 * ComputeBounds, Hook, ToLineString, Centroid and Distance all work from that chain. Binary and
 * text forms both store center, Vx, Vy, the two angles and a trailing clockwise marker. Coordinate
 * transforms move the center and rebuild the axes from the images of Center+Vx and Center+Vy, and
 * they keep the angles unchanged.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using BrireLix.Spatial;
using BrireLix.Algorithms;


namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// Arc is a section of an ellipse or circle, defined by two vectors that are not parallel.
	/// The StartAngle and EndAngle setters keep the private data members _StartAngle and _EndAngle between 0 and 2*pi.
	/// </summary>
	[System.Serializable]
	public sealed partial class ArcZ:BoundedGeometry,IVertexEnumerable
	{
#region ECMA Standard conformance

#region Fields
		/// <summary>
		/// Angle of the first endpoint; the StartAngle setter wraps it into [0, 2π], but
		/// constructors that write this field directly skip that wrapping.
		/// </summary>
		private double _StartAngle;
		/// <summary>
		/// When true the arc runs from the start toward decreasing angles, which changes Sweep and
		/// the stepping direction in Vertices.
		/// </summary>
		private bool _ClockWise;
		/// <summary>
		/// The default axes are unit X and unit Y, so an arc built with the default constructor
		/// lies in the XY plane with radius 1.
		/// </summary>
		private SPoint3D _Vx = new SPoint3D(1.0,0.0,0.0);
		private SPoint3D _Vy = new SPoint3D(0.0,1.0,0.0);
		private SPoint3D _Center = new SPoint3D(0,0,0);
		/// <summary>
		/// With the field default of 0 for _StartAngle this gives a full circle; Null sets it to 0
		/// so the two angles match and IsNull holds.
		/// </summary>
		private double _EndAngle = 2.0*Math.PI;
#endregion

#region Construction
#region NormalConstructors

		/// <summary>
		/// Keeps the field defaults: a counterclockwise unit circle at the origin running from 0 to
		/// 2π.
		/// </summary>
		public ArcZ() { }

        /// <summary>
        /// The full constructor allows specifying the ellipse vectors and angles.
        /// </summary>
        /// <param name="center">The ellipse/circle center</param>
        /// <param name="vx">The major semi-axis vector</param>
        /// <param name="vy">The minor semi-axis vector</param>
        /// <param name="startAngle">The angle of the first endpoint of the arc</param>
        /// <param name="endAngle">The angle of the final endpoint of the arc</param>
        /// <param name="clockWise">True if arc goes in direction of negative Z: default is positive Z</param>
        public ArcZ(SPoint3D center, SPoint3D vx, SPoint3D vy, double startAngle, double endAngle, bool clockWise = false)
        {
            _Center = center;
            _Vx = vx;
            _Vy = vy;
            // StartAngle and EndAngle make sure they are both b/w 0 and 2PI
            StartAngle = startAngle;
            EndAngle = endAngle;
            // The angles are set through the properties so they get wrapped, but the clockwise
            // flag is stored as given.
            _ClockWise = clockWise;
        }

        /// <summary>
        /// An arc with p1 at one end and p2 at the other end
        /// useful for side discretizations
        ///
        /// clockwise determines which way we move around the ellipse
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="vx"></param>
        /// <param name="vy"></param>
        /// <param name="clockwise"></param>
        
		public ArcZ(SPoint3D p1,SPoint3D p2, SPoint3D vx,SPoint3D vy,
					bool clockwise=false, bool bigAngle=false)
		{
			// Finds the center and angles from the chord p1−p2 expressed in the axis frame, using
			// half-angle identities that hold when vx and vy are orthogonal and of equal length r.
			_Vx=vx;
            _Vy=vy;
			_ClockWise=clockwise;
			/* First compute the center*/
			SPoint3D op;
					op=(p1-p2);
					double dot= op.Dot(vx),ddot;
					double det= op.Dot(vy);
					ddot= vx.LengthSquared();
					double adot = vy.LengthSquared();
					// For such a circle, angle is the mid-angle (s+e)/2 of the two endpoints, and
					// asindet is |sin((s−e)/2)|, which equals chord length divided by 2r.
					double angle = Math.Atan2(-dot/ddot, det/adot);
					double asindet= Math.Sqrt(dot*dot+det*det)/adot/2.0;
					// A value above 1 means the chord is longer than the diameter, so no arc with
					// these axes can reach both points.
					if (Math.Abs(asindet)>1.0)
					{
						throw new SpatialVUException("Attempt to create arcZ between points with too small axes");
					}
					double arc=Math.Asin(asindet);
                    double sAngle, eAngle;
                    sAngle = angle + arc;
                    eAngle = angle - arc;
                    // Example: vx=(1,0,0), vy=(0,1,0), p1=(0,1,0), p2=(1,0,0) gives dot=−1, det=1,
                    // angle=π/4, arc=π/4, so sAngle=π/2 and eAngle=0; both offsets then lead back
                    // to the center (0,0,0).
                    SPoint3D testCenter1 =  vx*Math.Cos(sAngle)+vy*Math.Sin(sAngle);
                    SPoint3D testCenter2 =  vx*Math.Cos(eAngle)+vy*Math.Sin(eAngle);
                    SPoint3D t1, t2;
                    t1=p1-testCenter1;
                    t2=p2-testCenter2;
                    // Each candidate center is an endpoint minus its axis offset. The pairing is
                    // accepted only when both endpoints imply the same center within an absolute
                    // 0.001; otherwise the two angles are tried the other way round.
                    if (t1.PracticallyEqual(t2, 0.001))
                    {
                        StartAngle = sAngle;
                        EndAngle = eAngle;
                        Center3D = t1;
                    }
                    else
                    {
                        t1=p1-testCenter2;
                        t2=p2-testCenter1;
                        SPoint3D temp = testCenter1; testCenter1 = testCenter2; testCenter2 = temp;
                        StartAngle = eAngle;
                        EndAngle = sAngle;
                        if (!t1.PracticallyEqual(t2, 0.001))
                            throw new SpatialVUException("Unable to determine arcZ given two points");
                        Center3D = t1;
                    }
                    // When the sweep found above is on the other side of π from the bigAngle
                    // request, both angles are shifted by π and the center is set again.
                    if (IsBigAngle != bigAngle)
                    {
                        StartAngle = StartAngle + Math.PI;
                        EndAngle = EndAngle + Math.PI;
                        Center3D = p1 + testCenter2;
                    }
		}

        public ArcZ(SPoint3D startPoint, double az1, double zenith1, double length,
					double az2, double zenith2) 
		{
            // The two directions are built with unit length, so SetFromTangents receives unit
            // tangents.
            SPoint3D st = SPoint3D.FromAzimuthZenith(az1, zenith1, 1.0);
            SPoint3D ex = SPoint3D.FromAzimuthZenith(az2, zenith2, 1.0);
            SetFromTangents(ref startPoint, ref st, length, ref ex);


        }

        public ArcZ(SPoint3D startPoint, SPoint3D tangent1, double length, SPoint3D tangent2)
		{
			// The tangents are passed as given; SetFromTangents reads the length of their product
			// as a sine, and that is only exact for unit tangents.
			SetFromTangents(ref startPoint, ref tangent1, length, ref tangent2);

		}
		
        /// <summary>
        /// Make an arc passing through three points, with a mid point
        /// </summary>
        public ArcZ(SPoint3D p1,SPoint3D p2, SPoint3D p3, bool makeCircle=false)
		{
			// With the circle found, Vx runs from the center to p1, so angle 0 is at p1. Vy = Vx ×
			// normal lies in the plane, is perpendicular to Vx and has the same length.
			SPoint3D normal;
			if (CalculateCircleCenter(p1, p2, p3, out _Center, out normal))
			{
				_Vx = p1-_Center;
				_Vy = _Vx*normal;
				if (!makeCircle)
				{
					// Because both axes have the same length, Atan2 of the two projections gives
					// each point's true angle in (−π, π].
					double angle1 = System.Math.Atan2((p2 - _Center).Dot(_Vy), (p2 - _Center).Dot(_Vx));
					double angle3 = System.Math.Atan2((p3 - _Center).Dot(_Vy), (p3 - _Center).Dot(_Vx));
					// The sign of p2's angle picks the direction: a positive value means the arc
					// reaches p2 counterclockwise. Negative end angles are raised by 2π so the end
					// stays in [0, 2π]. Example: angle1=−0.5 and angle3=−1 give clockwise with
					// EndAngle≈5.283, and Sweep=1.
					if (angle1 > 0.0)
					{
						if (angle3 > 0.0)
						{
							_StartAngle = 0.0;
							_EndAngle = angle3;
						}
						else
						{
							_StartAngle = 0.0;
							_EndAngle = angle3+2.0*System.Math.PI;
						}
					}
					else
					{
						if (angle3 < 0.0)
						{
							_StartAngle = 0.0;
							_EndAngle = angle3+2.0*System.Math.PI;
							_ClockWise = true;
						}
						else
						{
							_StartAngle= 0.0;
							_EndAngle = angle3;
							_ClockWise = true;
						}
					}
				}
			}
			else
			{
				// In the fallback the axes become a segment from p1 toward p3, and the default
				// angles are kept. Center3D reads _Center, so it has to be set first. With Vy
				// zero, StartPoint3D returns p1 and EndPoint3D returns p3.
				_Vy= new SPoint3D();
				_Center = p1;
				_Vx = p3-Center3D;
			}
		}

        public ArcZ(SPoint3D p1, SPoint3D p2, SPoint3D p3, double length)
        {
            SPoint3D normal;
            if (CalculateCircleCenter(p1, p2, p3, out _Center, out normal))
            {
                _Vx = p1 - _Center;
                _Vy = _Vx * normal;
                // Same axis setup as the three-point constructor, but the end angle comes from the
                // length rather than from p3: dividing arc length by the radius |Vx| gives
                // radians. Example: radius 2 and length π give π/2.
                double angle2 = System.Math.Atan2((p2 - _Center).Dot(_Vy), (p2 - _Center).Dot(_Vx));
                double angle3 = System.Math.Atan2((p3 - _Center).Dot(_Vy), (p3 - _Center).Dot(_Vx));
                if (angle2 > 0.0)
                {
                    _StartAngle = 0.0;
                    _EndAngle = length / _Vx.Length();
                }
                else
                {
                    _StartAngle = length / _Vx.Length();
                    _EndAngle = 0;
                }
            }
            else
            {
                // In the fallback Vx points from p1 toward p3 and its length is the requested
                // length.
                _Vy = new SPoint3D();
                _Center = p1;
                _Vx = (p3-Center3D).Normalize()*length;
            }
        }
		
        /// <summary>
        /// Make an arc passing through two points, with a radius and a third point,
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="radius"></param>
        /// <param name="p3"></param>
        /// <param name="makeCircle"></param>
        public ArcZ(SPoint3D p1,SPoint3D p2, double radius, SPoint3D p3, bool makeCircle=false)
		{
			SPoint3D normal;
			// The center comes from the radius helper, so angle 0 is again at p1, with Vy built
			// from Vx and the unit normal.
			if (CalculateCircleCenter(p1, p2, radius,p3,out _Center, out normal))
			{
				_Vx = p1-_Center;
				_Vy = _Vx*normal;
				if (!makeCircle)
				{
					double angle1 = System.Math.Atan2((p2 - _Center).Dot(_Vy), (p2 - _Center).Dot(_Vx));
					double angle3 = System.Math.Atan2((p3 - _Center).Dot(_Vy), (p3 - _Center).Dot(_Vx));
					if (angle1 > 0.0)
					{
						if (angle3 > 0.0)
						{
							_StartAngle = 0.0;
							_EndAngle = angle3;
						}
						else
						{
							_StartAngle = 0.0;
							_EndAngle = angle3+2.0*System.Math.PI;
						}
					}
					else
					{
						if (angle3 < 0.0)
						{
							_StartAngle = angle3;
							_EndAngle = 0.0;
						}
						else
						{
							_StartAngle = 3.0;
							_EndAngle = angle3+2.0*System.Math.PI;
						}
					}
				}
			}
			else
			{
				// When no center fits the radius, only the end angle is cleared. It then equals
				// the default start of 0, so the arc reports IsNull.
				_EndAngle = 0.0;
			}
		}

        /// <summary>
        /// Moves from the midpoint of chord p1→p2 along the in-plane perpendicular of that chord by
        /// sqrt(radius² − (chord/2)²). It returns false when the radius is shorter than half the
        /// chord. Example: p1=(0,0,0), p2=(2,0,0) and radius √2 give an offset of 1 from (1,0,0).
        /// p3 only fixes the plane and the side, through the normal.
        /// </summary>
        public static bool CalculateCircleCenter(SPoint3D p1, SPoint3D p2, double radius,
										SPoint3D p3, out SPoint3D center, out SPoint3D normal)
		{
		
			center= new SPoint3D();
			SPoint3D t1 = p2-p1;
			SPoint3D t2 = p3-p2;
			double r, det;
			SPoint3D normal1 = t1*t2;
			normal = normal1.Normalize();
			// t1 × normal is perpendicular to the chord and lies in the plane of the three points.
			SPoint3D v1 = t1*normal; 
			SPoint3D normalv1 = v1.Normalize();
			SPoint3D v2 = t2*normal;
			SPoint3D normalv2 = v2.Normalize();
			SPoint3D halfAlongChord = p1+t1/2.0;
			SPoint3D halfOverChord = p2+t2/2.0;
			r=(t1.Length())/2.0;
			det= radius*radius-r*r;
			if (det<0.0) return false;
			center = halfAlongChord+ normalv1*System.Math.Sqrt(det);
			return true;
		}
		/// <summary>
		/// Finds the circumcenter by intersecting the perpendicular bisectors of p1→p2 and p2→p3.
		/// It returns false when the normalized normal is shorter than TOLERANCE3D, or when the
		/// bisector system cannot be solved.
		/// </summary>
		public static bool CalculateCircleCenter(SPoint3D p1, SPoint3D p2, SPoint3D p3, out SPoint3D center, out SPoint3D normal)
		{
			center= new SPoint3D();
			SPoint3D l1 = p2-p1;
			SPoint3D l2 = p3-p2;
			SPoint3D tnormal=l1*l2;
			normal = tnormal.Normalize();
			if (normal.Length()<Parameters.TheParameters.TOLERANCE3D) return false;
			SPoint3D t1 = normal*l1;
			SPoint3D normalv1 = t1.Normalize();
			SPoint3D t2 = normal*l2;
			SPoint3D normalv2 = t2.Normalize();
			SPoint3D halfAlongChord = p1+l1/2.0;
			SPoint3D halfOverChord = p2+l2/2.0;
			// Setting m1 + s·n1 = m2 + t·n2 and taking the dot product with n1 and with n2 gives s
			// − t·cos = dp·n1 and s·cos − t = dp·n2. The coefficients passed below are that
			// system.
			double cosine = normalv1.Dot(normalv2);
			SPoint3D dp = halfOverChord-halfAlongChord;
			double s,t;
			s=0.0;
			t=0.0;
			if (!GeometryOps.Solve2Eqns(1.0, 
				-cosine, 
				cosine, 
				-1.0, 
				dp.Dot(normalv1),
				dp.Dot(normalv2), 
				ref s, 
				ref t))
				return false;
			// Only s is needed, because the center lies s along the first bisector from the first
			// chord's midpoint.
			center = halfAlongChord+normalv1*s;
			return true;
		}


        private void SetFromTangents(ref SPoint3D startPoint, ref SPoint3D tangent1, double length, ref SPoint3D tangent2)
        {
            // The length of the cross product of the tangents is used as the sine of the turn
            // between them; this holds for unit tangents.
            SPoint3D normal = (tangent1 * tangent2);
            double sine = normal.Length();


            // Nearly parallel tangents give a straight piece: Vx runs along tangent1 for the given
            // length and Vy is zero. The end methods then give startPoint and startPoint + Vx.
            if (sine < 1e-6)
            {
                _Center = startPoint;
                _StartAngle = Math.PI * 0.0;
                _EndAngle = Math.PI * 0.5;
                _Vx = tangent1 / tangent1.Length() * length;
                _Vy = new SPoint3D();
            }
            else
            {
                // Atan2 of the sine and the dot product gives the turn angle in [0, π]; the radius
                // is arc length divided by that angle. Example: tangents (1,0,0) and (0,1,0) with
                // length π/2 give normal (0,0,1), angle π/2 and radius 1, so Vx=(0,−1,0),
                // Vy=(1,0,0) and the center is startPoint+(0,1,0). The arc then starts heading
                // along tangent1 and ends heading along tangent2.
                double angle = Math.Atan2(sine, tangent1.Dot(tangent2));
                normal /= sine;
                double radius = length / angle;
                _Vx = tangent1 * normal * radius;
                _Vy = normal * _Vx;
                _Center = startPoint - _Vx;
                _StartAngle = 0;
                _EndAngle = angle;
            }
        }
		/// <summary>
		/// Angular extent, taken in the direction the arc runs and always in [0, 2π). Example:
		/// clockwise from 1 to 5 gives 2π−5+1 ≈ 2.283. Equal angles give 0, so a full circle needs
		/// 0 and 2π as two separate values.
		/// </summary>
		public double Sweep
		{
			get
			{
				if (_ClockWise)
					if (_StartAngle>=_EndAngle)
						return _StartAngle-_EndAngle;
					else
						return 2.0*Math.PI-_EndAngle+_StartAngle;
				else
					if (_StartAngle<=_EndAngle)
						return _EndAngle-_StartAngle;
				else
					return 2.0*Math.PI-_StartAngle+_EndAngle;
			}
		}

		/// <summary>
		/// Strictly more than half a turn; a sweep of exactly π counts as not big.
		/// </summary>
		public bool IsBigAngle
		{
			get
			{
				return Sweep>Math.PI;
			}
		}

#endregion //NormalConstructors
#endregion // Construction
#region properties

		public override SPoint3D Vx3D{get{return _Vx;} set{_Vx = value;}}
		public override SPoint3D Vy3D{get{return _Vy;} set{_Vy = value;}}
		public override SPoint3D Center3D{get{return _Center;} set{_Center = value;}}
		/// <summary>
		/// Wraps by whole turns into [0, 2π] inclusive, so 2π stays 2π and a full circle from 0 to
		/// 2π survives. Example: −π/2 becomes 3π/2, and 7 becomes about 0.717.
		/// </summary>
		public override double StartAngle{get{return _StartAngle;} 
		set{_StartAngle = value;while (_StartAngle<0.0) _StartAngle = _StartAngle+2.0*Math.PI;
			while (_StartAngle>2.0*Math.PI) _StartAngle = _StartAngle-2.0*Math.PI;}}
		public override double EndAngle{get{return _EndAngle;} 
		set{_EndAngle = value;while (_EndAngle<0.0) _EndAngle = _EndAngle+2.0*Math.PI;
			while (_EndAngle>2.0*Math.PI) _EndAngle = _EndAngle-2.0*Math.PI;}}




#endregion
#endregion // ECMA Standard conformance

#region Services

////////////////////////////

		public override int Dimension
		{
			get
			{
				// Only exactly equal angles count as a point, so an arc from 0 to 2π has dimension
				// 1.
				if (_StartAngle==_EndAngle) return 0;
				else
					return 1;
			}
		}
		public override int IsEmpty()
		{
			return IsNull ? 1 : 0;
		}
		public override int IsSimple()
		{
			return 1;
		}
		/// <summary>
		/// Evaluates the parametric form; Vertices repeats the same formula inline.
		/// </summary>
		private SPoint3D PointAtAngle(double angle)
		{
			double cosine = Math.Cos(angle);
			double sine = Math.Sin(angle);
            return _Center + _Vx * cosine + _Vy * sine;
		}
		public override Geometry StartPoint3D()
		{
            SPoint3D sPnt;
            // If either axis is shorter than TOLERANCE3D the arc is treated as a segment starting
            // at the center, matching the fallbacks in the constructors.
            if (_Vy.LengthSquared() < Parameters.TheParameters.TOLERANCE3D * Parameters.TheParameters.TOLERANCE3D || _Vx.LengthSquared() < Parameters.TheParameters.TOLERANCE3D * Parameters.TheParameters.TOLERANCE3D)
				sPnt = _Center;
			else sPnt = PointAtAngle(_StartAngle);
			return new PointZ(sPnt);
		}
		public override Geometry EndPoint3D()
		{

			SPoint3D p3;
			// For a degenerate arc the end is the center plus whichever axis is not zero, so the
			// arc behaves as a segment of that axis's length.
			if (_Vy.LengthSquared()<Parameters.TheParameters.TOLERANCE3D*Parameters.TheParameters.TOLERANCE3D)
				p3= _Center+_Vx;
			else
				if (_Vx.LengthSquared()<Parameters.TheParameters.TOLERANCE3D*Parameters.TheParameters.TOLERANCE3D)
					p3= _Center+_Vy;
				else
					p3= PointAtAngle(_EndAngle);
			return new PointZ(p3);
		}

		public override int IsClosed()
		{
			// Closed only when the raw angles differ by 2π within TOLERANCE2D, which in practice
			// is the 0 and 2π pair; equal angles mean null, not closed.
			return Math.Abs(Math.Abs(_StartAngle-_EndAngle)-2.0*Math.PI)<Parameters.TheParameters.TOLERANCE2D ? 1 : 0;
		}
		public override int IsRing()
		{
			return IsClosed();
		}
		public override GeometryTypeCode GeometryCode
		{
			get{ return GeometryTypeCode.ARC_Z;}
		}

		public override void Read(BinaryReader r)
		{
			OGCBinaryReader wr = new OGCBinaryReader(r, false);
			ReadOGC(wr);
			wr.ReadAttributes(this); 
		}

		public override void ReadOGC(OGCBinaryReader r)
		{
			// Field order must match WriteOGC exactly. The angles go straight into the fields, so
			// unlike FromString they are not wrapped.
			r.ExpectGeometryTypeCode(GeometryCode);
			_Center.Read(r);
			_Vx.Read(r);
			_Vy.Read(r);
			_StartAngle = (r.ReadDouble());
			_EndAngle = ((r.ReadDouble()));
            // The clockwise byte is read only while bytes remain in the stream; otherwise
            // _ClockWise keeps its current value. This needs a BaseStream that supports Length and
            // Position.
            if (r.Reader.BaseStream.Length > r.Reader.BaseStream.Position)
            {
                byte cw = r.ReadByte();
                _ClockWise = cw == (byte)1;
            }
		}

		public override void Write(BinaryWriter w)
		{
			OGCBinaryWriter ww = new OGCBinaryWriter(w);
			WriteOGC(ww);
			ww.WriteAttributes(this); 
		}

		public override void WriteOGC(OGCBinaryWriter w)
		{
			w.WriteGeometryTypeCode(GeometryCode);
			_Center.Write(w);
			_Vx.Write(w);
			_Vy.Write(w);
			w.Write(_StartAngle);	
			w.Write(_EndAngle);
            // The flag byte is always written, so data written here always carries the marker that
            // ReadOGC checks for.
            w.Write(_ClockWise ? (byte)1 : (byte)0);
		}

		public override bool IsNull
		{
			// Exact equality, with no tolerance, so nearly equal angles still count as a non-null
			// arc.
			get{return _StartAngle == _EndAngle;}
		}
		/// <summary>
		/// Parsing: expected form is:
		/// 
		/// GeometryType(center,Vx,Vy,StartAngle EndAngle[ 1])
		/// 
		/// </summary>
		/// <param name="sp"></param>

		public override void FromString(StringParser sp)
		{
			
			if (sp.PassGeoCode(GeometryType))
			{
				if (sp.Pass("("))
				{
					if (_Center.FromString(sp))
					{
						if (sp.Pass(","))
						{
							if (_Vx.FromString(sp))
							{
								if (sp.Pass(","))
								{
									if (_Vy.FromString(sp))
									{
										if (sp.Pass(","))
										{
											double ang=0.0;
											if (sp.PassDouble(ref ang))
											{
												StartAngle = ang;
												if (sp.PassDouble(ref ang))
												{
													EndAngle=ang;
                                                    int cw=0;
                                                    if (sp.PassInt(ref cw))
                                                    {
                                                        if (cw != 0) _ClockWise = true;
                                                    }
                                                    else
                                                        _ClockWise = false;
													if (!sp.Pass(")"))
														throw new SpatialVUException("Expected ')' in ArcZ representation");
												}
												else
													throw new SpatialVUException("Expected EndAngle after StartAngle in ArcZ representation");
											}
											else
												throw new SpatialVUException("Expected Startangle after Vy in ArcZ representation");
										}
										else
											throw new SpatialVUException("Expected ',' after Vy in ArcZ representation");
									}
									else
										throw new SpatialVUException("Expected Vy after ',' in ArcZ representation");
								}
								else
									throw new SpatialVUException("Expected ',' after Vx in ArcZ representation");
							}
							else
								throw new SpatialVUException("Expected Vx after ',' in ArcZ representation");
						}
						else
							throw new SpatialVUException("Expected ',' after center in ArcZ representation");
					}
					else
						throw new SpatialVUException("Expected center after '(' in ArcZ representation");
				}
				else
					throw new SpatialVUException("Expected '(' after '" +GeometryType+"' in ArcZ representation");
			}
			else
				throw new SpatialVUException("Expected '" + GeometryType + "' in ArcZ representation");
		}
        /// <summary>
        /// Writes the form FromString reads, adding " 1" only for clockwise arcs, so text
        /// round-trips. The angles are written raw and get wrapped when parsed.
        /// </summary>
        public override void ToStringBuilder(System.Text.StringBuilder sb)
        {
            sb.Append(GeometryType + "(");
            _Center.ToStringBuilder(sb, " ");
            sb.Append(',');
            _Vx.ToStringBuilder(sb, " ");
            sb.Append(',');
            _Vy.ToStringBuilder(sb, " ");
            sb.Append(',');
            sb.Append(NumberFormatter.ToString(_StartAngle));
            sb.Append(' ');
            sb.Append(NumberFormatter.ToString(_EndAngle));
            if (_ClockWise) sb.Append(" 1");
            sb.Append(')');
        }
        public static ArcZ Parse(string s)
        {
            StringParser sp = new StringParser(s);
            ArcZ lp = new ArcZ();
            lp.FromString(sp);
            return lp;
        }
/////////////////////////// end read/write methods

		public override Geometry Clone()
		{
            // Goes through the full constructor, so the copy's angles pass through the wrapping
            // setters.
            return MakeSame(new ArcZ(_Center, _Vx, _Vy, _StartAngle, _EndAngle, _ClockWise));
		}
		/// <summary>
		/// Puts an Arc into a string.
		/// </summary>

		public override string ToString()
		{
			System.Text.StringBuilder w = new System.Text.StringBuilder();
			ToStringBuilder(w);
			return w.ToString();
		}

		public static ArcZ Null
		{
			get
			{
				// Equal angles of 0 make this arc null, of dimension 0 and empty.
				return new ArcZ(){ _EndAngle= 0.0};

			}
		}


        // First is the method for BoundedGeometry

        /// <summary>
        /// produce the bounding box for n ellipse, using its center, and vx,vy
        /// </summary>
        public override bool ComputeBounds()
        {
            //loop through all the points of the n-gon comprising the ellipse (getting precise if arc)

            _Bounds.Empty = true;

            // The bounds are the union of the discretized vertices, so they follow the polyline
            // approximation and can miss the exact extremes of the curve between vertices.
            foreach (SPoint3D p in Vertices)
            {
                _Bounds.UnionWithSPoint3D(p);
            }

            return !(_Bounds.Empty);
        }

        public override bool Hook(double px, double py, PerspectiveTransform tx, double tolerance, HookList list)
        {
            if (!Visible || !Selectable) return false;
            SPoint3D p2 = new SPoint3D(), up2 = new SPoint3D(), p1;
            double fraction=0.0;
            SPoint3D u1 = new SPoint3D(), u2 = new SPoint3D();
            p1 = new SPoint3D();
            bool foundHit = false, gotEndPoint=false;
            // Tests each pair of consecutive vertices after transforming them to screen space. The
            // first pass pairs the first vertex with itself. The search stops at the first segment
            // hit, and it records the Z of the transformed hit and the untransformed point
            // interpolated by the same fraction.
            foreach (SPoint3D p in Vertices)
            {
                if (!gotEndPoint)
                {
                    p2 = p;
                    up2 = p2; tx.ApplyRef(ref p2);
                    gotEndPoint = true;
                }
                p1.Assign(p2); u1 = up2;
                p2 = p; up2 = p2; tx.ApplyRef(ref p2);
                if (GeometryOps.HookLine(p1, p2, px, py, tolerance, ref fraction))
                {
                    SPoint3D Add;
                    double z;
                    Add = p1 + ((p2 - p1) * fraction); z = Add.Z;
                    foundHit = true;
                    HookDescriptor hd = new HookDescriptor(this, z, u1 + ((up2 - u1) * fraction));
                    // Lambda is the fraction within the hit segment, not along the whole arc.
                    hd.Lambda = fraction;
                    list.Add(hd);
                    return true;
                }
            }
            return foundHit;
        }
        /// <summary>
		/// produce the total length of this arc
		/// </summary>
		public override double Length()
		{
			double result =0.0;
			SPoint3D p2;
            p2 = new SPoint3D();
            bool firstTime = false;
			// Sums chord lengths between consecutive vertices. The first vertex is paired with
			// itself and adds zero, and the result is slightly shorter than the true curve length.
			foreach (SPoint3D p in Vertices)
			{
				if (!firstTime)
					{p2=p;firstTime=true;}
				result+=p.DistanceTo(p2);
				p2=p;
			}
			return result;
		}
		/// <summary>
		/// Produce a polyline that best represents *this
		/// </summary>
		public override Geometry ToLineString()
		{
			// The polyline holds exactly the points Vertices yields, so its detail depends on
			// ARC_LINE_SEGMENT_COUNT.
			LineStringZ il = new LineStringZ();
			foreach (SPoint3D p in Vertices)
				il.Add(p);
            
			return MakeSame(il) as LineStringZ;
		}
		/// <summary>
		/// Produce an PointZSet which is the boundary of *this. 
		/// Boundary is inclusive.
		/// </summary>
		public override Geometry Boundary()
		{
			PointZ pp=this.StartPoint3D() as PointZ;
			PointZ p=this.EndPoint3D() as PointZ;
			return new MultiPointZ(new PointZ[] {pp,p});
		}

		/// <summary>
		/// Apply a general affine transform to an ellipse
		/// Note that we cannot avoid the possibility of creating circles from
		/// ellipses
		/// </summary>
		/// <param name="tx"></param>
		public override void    TransformInPlace(AffineTransform tx)
		{
			// Only the center is moved as a point; the axes are offsets from it and go through
			// ApplyZeroRelative. The angles are unchanged, and MakeDirty marks the cached state as
			// stale.
			_Center = tx.Apply(_Center);
			tx.ApplyZeroRelative(ref _Vx);
			tx.ApplyZeroRelative(ref _Vy);
			MakeDirty();
		}
		/// <summary>
		/// Apply a general affine transformation to an ellipse (return a copy).
		/// </summary>
		/// <param name="tx"></param>
		public override Geometry Transform(AffineTransform tx)
		{
			
			// Clones first, so this arc is left unchanged.
			Geometry result = Clone();
			result.TransformInPlace(tx);
			return result.BaseObject();
		}

		/// <summary>
		/// intersection unimplemented: returns empty set
		/// </summary>
		/// <param name="rhs"></param>
		public override Geometry    Intersection(Geometry rhs)
		{
			return new Geometry();
		}

		public override Geometry Difference(Geometry rhs)
		{
			return Union(rhs);
		}
		
		public override Geometry    Union(Geometry rhs)	
		{
			return new GeometryCollection(new Geometry[] {this,rhs});
		}
		public override Geometry SymmetricDifference(Geometry rhs)
		{
			return Union(rhs);
		}
		
		public override Geometry    Buffer(double d)
		{
			return this;
		}
	
		public override int Equals(Geometry rhs)
		{
			if (base.Equals(rhs)==0) return 0;
			// After the base check, rhs is moved to this SRID and compared part by part, each
			// within TOLERANCE2D: center, start angle, end angle, Vx, Vy. The clockwise flag is
			// not compared.
			rhs = rhs.TransformCoordinates(SRID);
			return 
				_Center.DistanceTo(((ArcZ)rhs)._Center)>Parameters.TheParameters.TOLERANCE2D ? 0 :
				Math.Abs(_StartAngle-((ArcZ)rhs)._StartAngle)>Parameters.TheParameters.TOLERANCE2D ? 0 :
				Math.Abs(_EndAngle-((ArcZ)rhs)._EndAngle)>Parameters.TheParameters.TOLERANCE2D ? 0 :
				_Vx.DistanceTo(((ArcZ)rhs)._Vx)>Parameters.TheParameters.TOLERANCE2D ? 0 :
				_Vy.DistanceTo(((ArcZ)rhs)._Vy)>Parameters.TheParameters.TOLERANCE2D ? 0 : 1;
				
		}
		public override int	Disjoint(Geometry rhs)
		{
			return base.Disjoint(rhs);
		}
		public override int	Touches(Geometry rhs)
		{
			return base.Touches(rhs);
		}
		public override int	Within(Geometry rhs)
		{
			return base.Within(rhs);
		}
		public override int Overlaps(Geometry rhs)
		{
			return base.Overlaps(rhs);
		}
		public override int	Crosses(Geometry rhs)
		{
			return base.Crosses(rhs);
		}
		public override int	Intersects(Geometry rhs)
		{
            rhs = rhs.TransformCoordinates(SRID);
				return 0;
		}
		public override int	Contains(Geometry rhs)
		{
			return base.Contains(rhs);
		}
		public override int	Relate(Geometry rhs, string patternMatrix)
		{
			return base.Relate(rhs,patternMatrix);
		}
		public override string Relation(Geometry rhs)
		{
			return base.Relation(rhs);
		}
		/// <summary>
		/// returns in map units; uses map information
		/// </summary>
		/// <param name="rhs"></param>
		public override double    Distance(Geometry rhs)
		{
			// Measured against the polyline approximation.
			return ToLineString().Distance(rhs);
		}
#endregion // Services

		#region IVertexEnumerable Members

		public IEnumerable<SPoint3D> Vertices
		{
            get 
            {
                // Example with ARC_LINE_SEGMENT_COUNT=4 and a counterclockwise arc from 0 to 2π:
                // it yields 0, π/2, π and 3π/2, then the step reaches 2π and is clamped to it, and
                // the end point is yielded, giving five vertices. The step is always 2π/N whatever
                // the sweep, so an arc shorter than one step yields just its two endpoints.
                double curAngle = StartAngle;
                // Starting at −2 lets the first pass skip the stop test; ++index makes it −1 at
                // the first yield.
                int index = -2;
                while (true)
                {
                    // Stops when the angle is back at StartAngle or clamped to EndAngle (after the first
                    // pass) or after about LineSegments steps; the last vertex is always the exact EndAngle
                    // point so rounding never leaves a gap at the end.
                    if (((curAngle == StartAngle || curAngle == EndAngle) && index != -2) || (index +2 >= Parameters.TheParameters.ARC_LINE_SEGMENT_COUNT && index != 0))
                    {
                        // Might as well add 0, assuming Arcs are apt to be shorter than 2*Pi; 
                        // Only done to reduce a few places of error
                        yield return Center3D + Vx3D * Math.Cos(EndAngle) + Vy3D * Math.Sin(EndAngle);
                        break;
                    }
                    ++index;
                    yield return Center3D + Vx3D * Math.Cos(curAngle) + Vy3D * Math.Sin(curAngle);
                    if (_ClockWise)
                    {
                        curAngle -= Math.PI * 2 / Parameters.TheParameters.ARC_LINE_SEGMENT_COUNT;
                        while (curAngle < 0) curAngle += Math.PI * 2;
                    }
                    else
                    {
                        curAngle += 2 * Math.PI / Parameters.TheParameters.ARC_LINE_SEGMENT_COUNT;
                        while (curAngle > Math.PI * 2) curAngle -= Math.PI * 2;
                    }
                    // Clamps the step to EndAngle, in the direction the arc turns, so the last segment ends
                    // exactly on the arc end; a clockwise arc with StartAngle < EndAngle is clamped once it has
                    // wrapped past 0 (above StartAngle). When the arc wraps past 2*pi counter-clockwise
                    // (StartAngle > EndAngle), nothing clamps here and the loop runs until the segment limit.
                    if (!_ClockWise && _StartAngle < _EndAngle && curAngle >= _EndAngle) curAngle = _EndAngle;
                    else if (_ClockWise && curAngle <= _EndAngle && (_StartAngle > _EndAngle || curAngle > _StartAngle)) curAngle = _EndAngle;
                }
            }
		}

		#endregion

		/// <summary>
		/// Moves a geometry to a new Spatial Reference using old SR information
		/// </summary>
        public override Geometry TransformCoordinates(int newSrid)
        {
            // For the same SRID this arc itself is returned, not a copy.
            if (_SRID == newSrid) return this;

            CoordinateTransformation ct = new CoordinateTransformation(_SRID, newSrid);
            SPoint3D myCenter = ct.Transform3D(_Center);
            // Only the three points Center, Center+Vx and Center+Vy are mapped; the new axes are
            // the differences of their images. The angles are kept as they are.
            return new ArcZ(myCenter, (ct.Transform3D(Center3D + Vx3D) - myCenter), (ct.Transform3D(Center3D + Vy3D) - myCenter), StartAngle, EndAngle, _ClockWise) { _SRID = newSrid };

        }



        public override void TransformCoordinatesInPlace(int newSrid)
        {
            if (_SRID == newSrid) return;

            CoordinateTransformation ct = new CoordinateTransformation(_SRID, newSrid);
            SPoint3D myCenter = ct.Transform3D(_Center);
            // The axes are computed from the old center and the new center, so _Center must be
            // overwritten last, because Center3D reads it.
            _Vx = (ct.Transform3D(Center3D + Vx3D) - myCenter);
            _Vy = (ct.Transform3D(Center3D + Vy3D) - myCenter);
            _Center = myCenter;
            _SRID = newSrid;
            MakeDirty();

        }
        public override Geometry TransformCoordinateSystem(CoordinateTransformation ct)
        {
            SPoint3D myCenter = ct.Transform3D(_Center);
            ArcZ me = new ArcZ(myCenter, (ct.Transform3D(Center3D + Vx3D) - myCenter), (ct.Transform3D(Center3D + Vy3D) - myCenter), StartAngle, EndAngle, _ClockWise);
            return MakeSame(me); 
        }
        public override void TransformCoordinateSystemInPlace(CoordinateTransformation ct)
        {
            SPoint3D myCenter = ct.Transform3D(_Center);
            // Same order as TransformCoordinatesInPlace: both axes are read before _Center is
            // replaced. This variant leaves _SRID untouched.
            _Vx = (ct.Transform3D(Center3D + Vx3D) - myCenter);
            _Vy = (ct.Transform3D(Center3D + Vy3D) - myCenter);
            _Center = myCenter;
            MakeDirty();
        }

		/// <summary>
		/// Get the centroid of this arc
		/// </summary>
		/// <returns></returns>
		public override Geometry Centroid()
		{
			// This is the centroid of the vertex chain from ToLineString.
			return MakeSame(ToLineString().Centroid());
		}

		/// <summary>
		/// Produce a 2D projection of this arc
		/// </summary>
		public override Geometry Project2D()
		{
			// Drops each vector to 2D and builds the planar Arc with the same angles and
			// direction.
			Arc arc = new Arc(_Center.Project(), _Vx.Project(), _Vy.Project(), _StartAngle, _EndAngle, _ClockWise);
			return MakeSame(arc);
		}
		public override Geometry Extrude(SPoint3D dir, double downWards, double upWards, bool closeTop, bool closeBottom)
		{
            return  ToLineString().Extrude(dir, downWards, upWards, closeTop, closeBottom);
		}
		/// <summary>
		/// Project the ellipse outwards at the top and the side
		/// </summary>
		/// <param name="side"></param>
		/// <param name="up"></param>
        public override Geometry ProjectOut(double side, double up)
        {
            // An arc with one zero axis is a segment, so it is shifted sideways by
            // GeometryOps.SideVector along the other axis. Otherwise each axis grows by side while
            // keeping its direction, and the center rises by up along Z. Example: a radius-5
            // circle with side 1 becomes radius 6.
            double si = _Vx.Length();
            double dsi = _Vy.Length();
            if (si < Parameters.TheParameters.TOLERANCE3D)
            {
                SPoint3D Vec = GeometryOps.SideVector(_Center, _Center + _Vy, side, up);
                ArcZ Line3Dd1 = new ArcZ(_Center + Vec,
                                               _Vx,
                                               _Vy,
                                                _StartAngle,
                                                _EndAngle,
                                                _ClockWise);
                return MakeSame(Line3Dd1);
            }
            if (dsi < Parameters.TheParameters.TOLERANCE3D)
            {
                SPoint3D Vec = GeometryOps.SideVector(_Center, _Center + _Vx, side, up);
                ArcZ Line3Dd1 = new ArcZ(_Center + Vec,
                                               _Vx,
                                               _Vy,
                                               _StartAngle,
                                               _EndAngle,
                                               _ClockWise);
                return MakeSame(Line3Dd1);
            }
            ArcZ Line3D = new ArcZ(_Center + SPoint3D.ZAxis * up,
                                      _Vx / si * (si + side),
                                      _Vy / dsi * (dsi + side),
                                      _StartAngle,
                                      _EndAngle,_ClockWise);
            return MakeSame(Line3D);
        }
	} // class ArcZ

} // namespace BrireLix.Spatial.SqlServer
