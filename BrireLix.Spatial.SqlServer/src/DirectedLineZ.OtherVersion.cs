/*
 * Models a 3D line as a start point plus a unit direction. An ordinate is the signed distance from
 * the start, measured along that direction. Setting Start or End recomputes the direction, while
 * setting Direction moves End to one unit from Start. Shift slides both ends along the line, and
 * ShiftLeft moves them sideways by the same offset. ClosestPoint solves for the nearest point on
 * this line to another line.
 */
using System;

namespace BrireLix.Spatial.SqlServer
{
	public class DirectedLineZ
	{
		private SPoint3D _Start;
		private SPoint3D _End;
		private SPoint3D _Direction;

		public DirectedLineZ(SPoint3D startPoint, SPoint3D endPoint)
		{
			_Start = startPoint;
			_End = endPoint;
			UpdateDirection();
		}

		public DirectedLineZ()
		{
		}

		public SPoint3D Start { get { return _Start; } set { _Start = value; UpdateDirection(); } }
		public SPoint3D End { get { return _End; } set { _End = value; UpdateDirection(); } }
		private void UpdateDirection()
		{
			_Direction = (_End - _Start).Normalize();
		}
		/// <summary>
		/// Example: Start (0,0,0) with Direction set to (0,3,0) stores (0,1,0) and puts End at
		/// (0,1,0), so the old segment length is lost.
		/// </summary>
		public SPoint3D Direction { get { return _Direction; } set { _Direction = value.Normalize(); _End = _Start + _Direction; } }

		/// <summary>
		/// Projects p onto the line. Start at the origin, direction (1,0,0) and p (3,4,0) give 3.
		/// </summary>
		public double Ordinate(SPoint3D p)
		{
			var move = p - _Start;
			return move.Dot(_Direction);
		}

		public double EndOrdinate { get { return Ordinate(_End); } }

		/// <summary>
		/// The end ordinate is read before the fields change. Example: ends at ordinates 0 and 10
		/// with amount 2 become 2 and 12.
		/// </summary>
		public void Shift(double amount)
		{
			var start = PointAt(amount);
			var end = PointAt(EndOrdinate + amount);

			// Update with these directly to avoid re-calcing the direction
			_Start = start;
			_End = end;
		}

		public Nullable<SPoint3D> ClosestPoint(DirectedLineZ rhs)
		{
			var B = _Direction.Dot(rhs._Direction);
			var a = 0.0;
			var b = 0.0;
			var v = rhs._Start - _Start;

			// a is the parameter along this line, and b the parameter along rhs. Only the point on
			// this line is returned.
			if (!GeometryOps.Solve2Eqns(1, -B, B, -1, v.Dot(_Direction), v.Dot(rhs._Direction), ref a, ref b))
			{
				// Parallel
				var pl = _Start;
				var pr = rhs.Start;
				var dist = pl.DistanceTo(pr);
				checkDist(ref dist, ref pl, ref pr, _Start, rhs._End);
				checkDist(ref dist, ref pl, ref pr, _End, rhs._Start);
				checkDist(ref dist, ref pl, ref pr, _End, rhs._End);
				// Bisect
				return (pl + pr) / 2.0;
			}
			return _Start + _Direction * a;
		}
		private void checkDist(ref double dist, ref SPoint3D retl, ref SPoint3D retr, SPoint3D l, SPoint3D r)
		{
			var td = l.DistanceTo(r);
			if (td < dist)
			{
				dist = td;
				retl = l;
				retr = r;
			}
		}

		public SPoint3D PointAt(double ordinate)
		{
			return _Start + (_Direction * ordinate);
		}

		public double Compare(SPoint3D left, SPoint3D right)
		{
			return (right - left).Dot(_Direction);
		}

		public void ShiftLeft(double distance)
		{
			// The same offset is added to both ends, so Direction stays valid without being
			// recomputed.
			var shift = ((_Direction * SPoint3D.ZAxis).Normalize()) * distance;
			_End += shift;
			_Start += shift;
		}
	}
}
