/*
 * Models a 3D line as a start, an end and a unit direction from start to end, which is recomputed
 * whenever either end is set. Ordinates are signed distances along that direction measured from
 * the start, and the comparison, shifting and closest-point methods all work in those terms. The
 * parameterless constructor leaves every field at its default until an end is set.
 */
using System;
using BrireLix.Spatial.SqlServer;

namespace BrireLix.Spatial.SqlServer;

/**
 * Assists in comparing points to each-other using a line as a baseline.
 */
public class DirectedLineZ {
	private SPoint3D _Start;
	private SPoint3D _End;
	private SPoint3D _Direction;

	public DirectedLineZ(SPoint3D startPoint, SPoint3D endPoint) {
		_Start = startPoint;
		_End = endPoint;
		UpdateValues();
	}

	public DirectedLineZ() {
	}
	public SPoint3D Start {
		get { return _Start; }
		set {
			_Start = value;
			UpdateValues();
		}
	}

	public SPoint3D End {
		get => _End;
		set {
			_End = value;
			UpdateValues();
		}
	}

	private void UpdateValues() {
		_Direction = (_End - _Start).Normalize();
	}

	public SPoint3D Direction {
		get { return _Direction; }
		set {
			_Direction = value.Normalize();
			// Setting the direction places the end one unit from the start, so EndOrdinate becomes
			// 1.
			_End = _Start + _Direction;
		}
	}

	public double Ordinate(SPoint3D p) {
		// Example: start (0,0,0), end (10,0,0) and p (3,4,0) give an ordinate of 3; points behind
		// the start give negative values.
		return (p - _Start).Dot(_Direction);
	}
	public double EndOrdinate => Ordinate(_End);

	//! Shift the line
	public void Shift(double amount) {
		// Both new ends are found before either field is assigned, because PointAt reads the
		// current start. The length and direction are kept, so there is no need to call
		// UpdateValues.
		var pp = this.PointAt(amount);
		var pq = this.PointAt(this.EndOrdinate + amount);
		_Start = pp;
		_End = pq;
	}

	//! Internal: test against shortest length
	void UpdateClosest(ref double dist, ref SPoint3D p, ref SPoint3D q, SPoint3D np, SPoint3D nq) {
		var d = np.DistanceTo(nq);
		if (d < dist) {
			dist = d;
			p = np;
			q = nq;
		}
	}
	//! Closest point between this line and another line.
	public SPoint3D? ClosestPoint(DirectedLineZ rhs) {
		var dot = _Direction.Dot(rhs._Direction);
		var p = rhs._Start - _Start;
		double ua = 0, ub = 0;
		// When the system is solved, only the point at parameter ua on this line is returned, not
		// a midpoint between the two lines.
		if (GeometryOps.Solve2Eqns(1, -dot, dot, -1, p.Dot(_Direction), p.Dot(rhs._Direction), ref ua, ref ub)) {
			var distA = (_Start + _Direction * ua);
			return distA;
		}
		// No solution: compare the end points in pairs till we have the best match
		SPoint3D ap = _Start, bp = rhs.Start;
		var dist = ap.DistanceTo(bp);
		UpdateClosest(ref dist, ref ap, ref bp, _Start, rhs._End);
		UpdateClosest(ref dist, ref ap, ref bp, _End, rhs._Start);
		UpdateClosest(ref dist, ref ap, ref bp, _End, rhs._End);
		return (ap + bp) / 2;
	}

	//! Get a point at the specified ordinate, measured from the start
	public SPoint3D PointAt(double ordinate) {
		return _Start + (_Direction * ordinate);
	}

	//! Return the difference of ordinates in left and right respective of the directed line given
	public double Compare(SPoint3D left, SPoint3D right) {
		// The result is positive when right lies further along the direction than left; for
		// example, ordinates 2 and 5 give 3.
		return (right - left).Dot(_Direction);
	}

	//! Shift the line sideways, perpendicular to its direction and the Z axis.
	public void ShiftLeft(double distance) {
		var across = (_Direction * SPoint3D.ZAxis).Normalize();
		var shift = across * distance;
		// Both ends move by the same vector, so the direction is unchanged and is not recomputed.
		_End += shift;
		_Start += shift;
	}
}
