/*
 * Describes one straight 3D segment of a longer profile. The constructor fixes the endpoints,
 * their difference, the 3D length, the length of the projected difference, and the slope. It also
 * takes the segment's starting offset on two scales: along 3D length (basePos) and along projected
 * length (basePos2d). PointAt and PointAt2D turn an offset on either scale into a point by linear
 * interpolation. ProfileAt and ProfileAt2D wrap that point in an Entry with the offset converted
 * to the other scale, and Contains and Contains2D test whether an offset falls within this
 * segment.
 */
using System;
using System.Linq;
using System.Data.SqlTypes;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Text.Json.Serialization;

namespace BrireLix.Spatial {
    public class SegmentProfile {
        SPoint3D _p1, _p2;
        double _2dLength;
        double _3dLength;
        SPoint3D _delta;
        double _pos1, _pos2;
        double _slope = 0,            // gradient
            _slopeAngle = 0;          // angle derived from slope

        /// <summary>
        /// Example: if the projected delta has length 5 and delta.Z is 12, Slope is 2.4 and
        /// SlopeAngle is atan2(12,5) ≈ 1.176 rad. With zero projected length, Slope becomes
        /// infinite or NaN by floating-point division, while Atan2 still returns a finite angle.
        /// </summary>
        public SegmentProfile(SPoint3D point1, SPoint3D point2, double basePos,double basePos2d) {
            _pos1 = basePos;
            _pos2 = basePos2d;
            _p1 = point1;
            _p2 = point2;
            _delta = point2 - point1;
            _3dLength = _delta.Length();
            _2dLength = _delta.Project().Length();
            _slope = _delta.Z / _2dLength;
            _slopeAngle = Math.Atan2(_delta.Z,_2dLength);
        }

        public SPoint3D P1 {
            get {
                return _p1;
            }
        }

        public SPoint3D P2 {
            get {
                return _p2;
            }
        }

        public double Length {
            get {
                return _3dLength;
            }
        }

        public double Length2d {
            get {
                return _2dLength;
            }
        }

        public double Slope {
            get {
                return _slope;
            }
        }

        public double SlopeAngle {
            get {
                return _slopeAngle;
            }
        }

        public double BasePosition {
            get {
                return _pos1;
            }
        }

        public double EndPosition {
            get {
                // The end is the base plus the 3D length. EndPosition2D uses the projected length
                // on its own scale.
                return _pos1 + _3dLength;
            }
        }

        public double EndPosition2D {
            get {
                return _pos2 + _2dLength;
            }
        }

        public double BasePosition2D {
            get {
                return _pos2;
            }
        }

        /// <summary>
        /// The offset is taken relative to BasePosition and is not clamped, so values outside the
        /// segment extrapolate along the line. Example: base 100, length 13 and dist 106.5 give
        /// fraction 0.5, the midpoint. A zero-length segment returns P1.
        /// </summary>
        public SPoint3D PointAt(double dist) {
            dist = dist - _pos1;
            if (_3dLength == 0) {
                return _p1;
            }
            return _p1 + _delta * dist / _3dLength;
        }

        /// <summary>
        /// Uses the same interpolation, measured against BasePosition2D and the projected length.
        /// </summary>
        public SPoint3D PointAt2D(double dist) {
            dist = dist - _pos2;
            if (_2dLength == 0) {
                return _p1;
            }
            return _p1 + _delta * dist / _2dLength;
        }

        /// <summary>
        /// Converts the offset to the 2D scale by the same fraction. Example: base 100, base2d 80,
        /// lengths 13 and 5 and distance 106.5 give 80 + 6.5/13*5 = 82.5. SlopeAngle is the same at
        /// every point of the segment.
        /// </summary>
        public Entry ProfileAt(double distance) {
            var loc = PointAt(distance);
            return new Entry() {
                X = loc.X,
                Y = loc.Y,
                Z = loc.Z,
                Distance = distance,
                Distance2D = _pos2 + (distance - _pos1)/_3dLength * _2dLength,
                SlopeAngle = _slopeAngle
            };
        }

        /// <summary>
        /// The mirror of ProfileAt: the 2D offset is interpolated and then converted to the 3D
        /// scale by the ratio of the two lengths.
        /// </summary>
        public Entry ProfileAt2D(double distance) {
            var loc = PointAt2D(distance);
            return new Entry() {
                X = loc.X,
                Y = loc.Y,
                Z = loc.Z,
                Distance = _pos1 + (distance - _pos2) / _2dLength * _3dLength,
                Distance2D = distance,
                SlopeAngle = _slopeAngle
            };
        }

        /// <summary>
        /// The range is half-open. When the next segment starts at this EndPosition, the shared
        /// offset matches only that next segment, and a zero-length segment contains no offset.
        /// </summary>
        public bool Contains(double distance) {
            return distance >= _pos1 && distance < EndPosition;
        }

        public bool Contains2D(double distance) {
            return distance >= _pos2 && distance < EndPosition2D;
        }

        /// <summary>
        /// A plain result record filled by ProfileAt and ProfileAt2D; only the angle is stored, and
        /// Slope and SlopeAngleDegrees are derived from it.
        /// </summary>
        public class Entry {
            double _x;
            double _y;
            double _z;
            double _slopeAngle;
            double _dist;
            double _dist2d;

            public Entry() {
            }

            public double X {
                get {
                    return _x;
                }
                set {
                    _x = value;
                }
            }

            public double Y {
                get {
                    return _y;
                }
                set {
                    _y = value;
                }
            }

            public double Z {
                get {
                    return _z;
                }
                set {
                    _z = value;
                }
            }

            public double SlopeAngle {
                get {
                    return _slopeAngle;
                }
                set {
                    _slopeAngle = value;
                }
            }

            public double Distance {
                get {
                    return _dist;
                }
                set {
                    _dist = value;
                }
            }

            public double Distance2D {
                get {
                    return _dist2d;
                }
                set {
                    _dist2d = value;
                }
            }

            /// <summary>
            /// For a positive projected length this equals dz divided by the projected length, up
            /// to rounding, because it is the tangent of an Atan2 result.
            /// </summary>
            public double Slope {
                get {
                    return Math.Tan(SlopeAngle);
                }
            }

            /// <summary>
            /// Converts radians to degrees; for example, π/4 gives 45.
            /// </summary>
            public double SlopeAngleDegrees {
                get {
                    return SlopeAngle / Math.PI * 180;
                }
            }

        }

    }

}
