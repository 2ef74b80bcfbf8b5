/*
 * Turns an arc into a 2D polyline by sampling points along it. If either axis vector is shorter
 * than the 2D tolerance, the arc collapses to its centre, plus the centre offset by the other axis
 * when that axis is longer than the tolerance. Otherwise angles step from the start toward the end
 * angle, wrapping at most once through 2π or 0, and each angle is mapped through PointAtAngle.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer {
/// <summary>
/// An Arc geometry is a segment of an ellipse that is between two angles. 
/// Normally the angles are between 0 and 2 PI and the end angle is greater than the start angle. 
/// Angles continue around counter-clockwise unless the clockwise flag is set.
/// </summary>
public sealed partial class Arc : BoundedGeometry, IVertexEnumerable2D {
    public IEnumerable<SPoint2D> Vertices2D {
        get {
            if (_Vy.LengthSquared() < Parameters.TheParameters.TOLERANCE2D * Parameters.TheParameters.TOLERANCE2D) {
                yield return _Center;
                if (_Vx.LengthSquared() > Parameters.TheParameters.TOLERANCE2D * Parameters.TheParameters.TOLERANCE2D)
                    yield return _Center + _Vx;
                yield break;
            }
            if (_Vx.LengthSquared() < Parameters.TheParameters.TOLERANCE2D * Parameters.TheParameters.TOLERANCE2D) {
                yield return _Center;
                if (_Vy.LengthSquared() > Parameters.TheParameters.TOLERANCE2D * Parameters.TheParameters.TOLERANCE2D)
                    yield return _Center + _Vy;
                yield break;
            }

            // A full turn is split into ARC_LINE_SEGMENT_COUNT steps, so a shorter arc gets fewer
            // points; for example, 36 segments give 10-degree steps.
            double step = 2.0 * Math.PI / Parameters.TheParameters.ARC_LINE_SEGMENT_COUNT;
            bool wrapped = false;
            bool done = false;
            if (!_ClockWise) {
                for (double angle = _StartAngle; !done; angle += step) {
                    // When the end angle is below the start angle, the counter-clockwise sweep
                    // must pass 2π first. Subtracting 2π once sets wrapped, and from then on the
                    // plain end test applies. The last sample is clamped to exactly the end angle.
                    if (_StartAngle <= _EndAngle || wrapped) {
                        if (angle > _EndAngle) {
                            done = true;
                            angle = _EndAngle;
                        }
                    } else if (angle > Math.PI * 2.0) {
                        angle -= Math.PI * 2.0;
                        wrapped = true;
                        if (angle > _EndAngle) {
                            done = true;
                            angle = _EndAngle;
                        }
                    }
                    yield return PointAtAngle(angle);
                }
            } else {
                // This mirrors the loop above for clockwise arcs: angles decrease and wrap upward
                // by 2π when they drop below zero.
                for (double angle = _StartAngle; !done; angle -= step) {
                    if (_StartAngle >= _EndAngle || wrapped) {
                        if (angle < _EndAngle) {
                            done = true;
                            angle = _EndAngle;
                        }
                    } else if (angle < 0.0) {
                        angle += Math.PI * 2.0;
                        wrapped = true;
                        if (angle < _EndAngle) {
                            done = true;
                            angle = _EndAngle;
                        }
                    }
                    yield return PointAtAngle(angle);
                }
            }
        }
    }
}
}
