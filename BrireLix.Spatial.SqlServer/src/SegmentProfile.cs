/*
 * Models one straight segment between two 3D points placed at a given position along a longer
 * path, measured both in 3D and in projected 2D distance. The constructor computes the difference
 * vector, both lengths and the slope once; the other members convert a path distance into a point
 * or a profile Entry by linear interpolation along that vector. Contains and Contains2D test the
 * half-open range [base, end) so adjoining segments do not both claim a shared end point.
 */
using System;

namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// SegmentProfile, utility class for curve handling and profiling
	/// The Segment profile object represents one single 2-3D line segment.
	/// </summary>
	public class SegmentProfile
	{
		public class Entry
		{
			public Entry() { }

			public double X { get; set; }
			public double Y { get; set; }
			public double Z { get; set; }
			/// <summary>
			/// Radians; Slope and SlopeAngleDegrees are derived from it.
			/// </summary>
			public double SlopeAngle { get; set; }
			public double Distance { get; set; }
			public double Distance2D { get; set; }
			public double Slope { get { return Math.Tan(SlopeAngle); } }
			public double SlopeAngleDegrees { get { return (SlopeAngle/Math.PI)*180; } }
		}

		private SPoint3D _Point1;
		private SPoint3D _Point2;
		private double _Length;
		private double _Length2d;
		private SPoint3D _Diff;
		private double _Slope;
		private double _SlopeAngle;
		private double _BasePos;
		private double _BasePos2d;

		public SegmentProfile(SPoint3D point1, SPoint3D point2, double basePos,double basePos2d)
		{
			_BasePos = basePos;
			_BasePos2d = basePos2d;
			_Point1 = point1;
			_Point2 = point2;
			_Diff = point2 - point1;
			_Length = _Diff.Length();
			_Length2d = _Diff.Project().Length();
			// A vertical or zero-length segment gives a zero divisor, so the slope becomes
			// infinity or NaN rather than throwing; Atan2 still yields a finite angle.
			_Slope = _Diff.Z / _Length2d;
			_SlopeAngle = Math.Atan2(_Diff.Z, _Length2d);
		}

		public SPoint3D P1
		{
			get { return _Point1; }
		}

		public SPoint3D P2
		{
			get { return _Point2; }
		}

		public double Length
		{
			get { return _Length; }
		}

		public double Length2d
		{
			get { return _Length2d; }
		}

		public double Slope
		{
			get { return _Slope; }
		}

		public double SlopeAngle
		{
			get { return _SlopeAngle; }
		}

		public double BasePosition
		{
			get { return _BasePos; }
		}

		public double EndPosition
		{
			get { return _BasePos + _Length; }
		}

		public double EndPosition2D
		{
			get { return _BasePos2d + _Length2d; }
		}

		public double BasePosition2D
		{
			get { return _BasePos2d; }
		}


		public SPoint3D PointAt(double dist)
		{
			dist -= _BasePos;
			if (_Length == 0)
				return _Point1;
			// The distance is not clamped, so values before the base or past the end extrapolate
			// along the line. Example: base 10, length 5, distance 12 gives P1 plus 2/5 of the
			// difference.
			return _Point1 + (_Diff*dist/_Length);
		}

		public SPoint3D PointAt2D(double dist)
		{
			dist -= _BasePos2d;
			if (_Length2d == 0)
				return _Point1;
			return _Point1 + (_Diff * dist / _Length2d);
		}

		public Entry ProfileAt(double distance)
		{
			SPoint3D res = PointAt(distance);
			return new Entry()
			           {
			               X = res.X,
			               Y = res.Y,
			               Z = res.Z,
			               Distance = distance,
			               Distance2D = _Length == 0 ? _BasePos2d : _BasePos2d + (distance - _BasePos)/_Length*_Length2d,
			               SlopeAngle = _SlopeAngle
			           };
		}

		public Entry ProfileAt2D(double distance)
		{
			SPoint3D res = PointAt2D(distance);
			return new Entry()
			{
				X = res.X,
				Y = res.Y,
				Z = res.Z,
				Distance = _Length2d == 0 ? _BasePos : _BasePos + (distance - _BasePos2d) / _Length2d * _Length,
				Distance2D = distance,
				SlopeAngle = _SlopeAngle
			};
		}

		public bool Contains(double distance)
		{
			// A zero-length segment contains no distance, since its base equals its end.
			return (distance >= _BasePos) && (distance < EndPosition);
		}

		public bool Contains2D(double distance)
		{
			return (distance >= _BasePos2d) && (distance < EndPosition2D);
		}
	}
}
