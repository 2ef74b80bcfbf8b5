/*
 * A mutable value type holding three double coordinates that serves as both a 3D point and a
 * vector, with SQL Server binary serialization and nullability. It provides vector arithmetic, dot
 * and cross products, and compass-style azimuth and elevation angles. It also derives strike, dip
 * and normal vectors for planes. Null is represented by NaN coordinates: Parse returns Null when
 * the text starts with no number, and IsNull reports any NaN. Methods returning void (Scale,
 * Maximize, Copy, NormalizeInPlace and others) change only the variable they are called on,
 * because the type is a struct.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Data.SqlTypes;
namespace BrireLix.Spatial.SqlServer
{
    [SerializableAttribute]
    [System.ComponentModel.TypeConverter(typeof(Point3DConverter))]
    public partial struct SPoint3D : IBinarySerialize, INullable, System.Collections.Generic.IEnumerable<double>
    {
        #region Fields

        /// <summary>
        /// Storage for the three coordinates. The properties, indexer, serializers and Copy/Assign
        /// all read and write these fields directly.
        /// </summary>
        double _X;
        double _Y;
        double _Z;
        #endregion
        #region 'Structors
        public SPoint3D(double x,double y,double z)
        {
            _X = x;
            _Y = y;
            _Z = z;
        }
        #endregion
        #region Static
        /// <summary>
        /// Every coordinate is NaN, so IsNull is true. Because == uses double comparison, _Null ==
        /// _Null is false; test with IsNull instead.
        /// </summary>
        public static readonly SPoint3D _Null = new SPoint3D(double.NaN, double.NaN, double.NaN);
        /// <summary>
        /// These are readonly struct fields, so calling a mutating method such as Scale on them
        /// changes a temporary copy, not the stored value.
        /// </summary>
        public static readonly SPoint3D Zero = new SPoint3D(0, 0, 0);
        public static readonly SPoint3D XAxis = new SPoint3D(1, 0, 0);
        public static readonly SPoint3D YAxis = new SPoint3D(0, 1, 0);
        public static readonly SPoint3D ZAxis = new SPoint3D(0, 0, 1);
        #endregion
        #region Accessors

        [Description("X Coordinate")]
        public double X
        {
            get { return _X; }
            set { _X = value; }
        }
        [Description("Y Coordinate")]
        public double Y
        {
            get { return _Y; }
            set { _Y = value; }
        }
        [Description("Z Coordinate")]
        public double Z
        {
            get { return _Z; }
            set { _Z = value; }
        }

        #endregion
        #region Assignment, Copying
        /// <summary>
        /// Same effect as Copy(SPoint3D), but it goes through the property setters.
        /// </summary>
        public void Assign(SPoint3D rhs)
        {
            X = rhs._X;
            Y = rhs._Y;
            Z = rhs._Z;
        }
        public void Copy(SPoint3D pt) { X = pt._X; Y = pt._Y; Z = pt._Z; }
        public void Copy(double x, double y, double z) { _X = x; _Y = y; _Z = z; }
        #endregion
        #region Azimuth
        /// <summary>
        /// Converts the mathematical angle counter-clockwise from +X into a bearing clockwise from
        /// +Y, in radians. Atan2 gives (-π, π], so the raw result falls in [-π/2, 3π/2) and adding
        /// 2π brings it into [0, 2π). Example: (-1, 1) gives π/2 - 3π/4 = -π/4, which wraps to 7π/4
        /// (315°).
        /// </summary>
        public double Azimuth()
        {
            double result = Math.PI/2.0 - Math.Atan2(_Y, _X);
            if (result < 0.0)
                result += Math.PI * 2.0;
            return result;
        }
        public double AzimuthDegrees()
        {
            // Same formula in degrees. (1, 0) gives 90, and (0, -1) gives 90 + 90 = 180.
            double result = 90.0-Math.Atan2(_Y, _X) / Math.PI * 180.0;
            if (result < 0.0)
                result += 360.0;
            return result;
        }
        public double Bearing() { return Azimuth(); }
        public double BearingDegrees() { return AzimuthDegrees(); }
        public string DirectionString
        {
            get { return SPoint2D.DirectionStringFromAzimuth(this.AzimuthDegrees()); }
        }
        #endregion
        #region Dip
        /// <summary>
        /// Elevation angle above the xy-plane, in [-π/2, π/2]. It is positive when Z &gt; 0. (1, 0,
        /// 1) gives π/4, and the zero vector gives Atan2(0, 0) = 0.
        /// </summary>
        public double Zenith()
        {
            double projLength = Math.Sqrt(_X * _X + _Y * _Y);
            return System.Math.Atan2(_Z, projLength);
        }
        public double ZenithDegrees()
        {
            double projLength = Math.Sqrt(_X * _X + _Y * _Y);
            return System.Math.Atan2(_Z, projLength) / Math.PI * 180.0;
        }
        /// <summary>
        /// Computes exactly the same value as Zenith. DipDegrees matches ZenithDegrees in the same
        /// way.
        /// </summary>
        public double Dip()
        {
            double projLength = Math.Sqrt(_X * _X + _Y * _Y);
            return System.Math.Atan2(_Z, projLength);
        }
        public double DipDegrees()
        {
            double projLength = Math.Sqrt(_X * _X + _Y * _Y);
            return System.Math.Atan2(_Z, projLength) / Math.PI * 180.0;
        }
        #endregion
        #region Length
        public double LengthSquared()
        {
            return _X * _X + _Y * _Y + _Z * _Z;
        }
        public double Length()
        {
            return System.Math.Sqrt(LengthSquared());
        }
        /// <summary>
        /// Chebyshev (infinity) norm: (1, -3, 2) gives 3.
        /// </summary>
        public double MaxNorm()
        {
            return Math.Max(Math.Max(Math.Abs(X), Math.Abs(Y)), Math.Abs(Z));
        }

        /// <summary>
        /// Largest absolute coordinate difference. This equals MaxNorm of (this - rhs) without
        /// building the intermediate point.
        /// </summary>
        public double MaxNormBetween(SPoint3D rhs)
        {
            return Math.Max(Math.Max(Math.Abs(X - rhs.X), Math.Abs(Y - rhs.Y)), Math.Abs(Z - rhs.Z));
        }
        /// <summary>
        /// A zero-length vector is returned unchanged rather than divided by zero.
        /// </summary>
        public SPoint3D Normalize()
        {
            double d = Length();
            if (d > 0.0)
                return new SPoint3D(_X / d, _Y / d, _Z / d);
            else return this;
        }
        /// <summary>
        /// Normalize the point, interpreted as a vector, in place.
        /// </summary>
        public void NormalizeInPlace()
        {
            // Scales by the reciprocal of the length. A zero vector is left as it is.
            double d = Length();
            if (d > 0.0)
                this.Scale(1.0 / d);
        }
        #endregion

        #region Operations +,-,*,/


        public static SPoint3D operator +(SPoint3D Arg1, SPoint3D Arg2)
        {
            return new SPoint3D(Arg1._X + Arg2._X, Arg1._Y + Arg2._Y, Arg1._Z + Arg2._Z);
        }


        /// <summary>
        /// Math.Round with its default midpoint mode rounds halves to even. A precision outside 0
        /// to 15 makes Math.Round throw ArgumentOutOfRangeException.
        /// </summary>
        public SPoint3D Round(int precision)
        {
            return new SPoint3D(Math.Round(_X, precision), Math.Round(_Y, precision), Math.Round(_Z, precision));
        }
        public static SPoint3D operator -(SPoint3D Arg1, SPoint3D Arg2)
        {
            return new SPoint3D(Arg1._X - Arg2._X, Arg1._Y - Arg2._Y, Arg1._Z - Arg2._Z);
        }
        public static SPoint3D operator *(SPoint3D Arg, double fac)
        {
            return new SPoint3D(Arg._X * fac, Arg._Y * fac, Arg._Z * fac);
        }
        /// <summary>
        /// Mutates in place. Multiply and operator * return a new point instead.
        /// </summary>
        public void Scale(double val)
        {
            _X *= val;_Y *= val;_Z *= val;
        }
        public SPoint3D Add(SPoint3D arg){return this + arg;}
        public SPoint3D Subtract(SPoint3D arg){return this - arg;}
        /// <summary>
        /// Double division by zero yields infinities or NaN and does not throw.
        /// </summary>
        public SPoint3D Divide(double arg) { return this / arg; }
        public SPoint3D Multiply(double arg) { return this * arg; }
        public static SPoint3D FromXYZ(double x,double y,double z)
        {
            return new SPoint3D(x,y,z);
        }
        public static SPoint3D FromAzimuthZenithDegrees(double azimuthDegrees,double zenithDegrees,double length)
        {
            return (FromAzimuthZenith(azimuthDegrees*Math.PI/180.0,zenithDegrees*Math.PI/180.0,length));
        }
        /// <summary>
        /// Inverts Azimuth/Zenith: the bearing is turned back into a math angle, cos(zenith) scales
        /// the horizontal part and sin(zenith) gives Z. Example: azimuth π/2 and zenith 0 give (1,
        /// 0, 0) times length, up to rounding.
        /// </summary>
        public static SPoint3D FromAzimuthZenith(double azimuth,double zenith,double length = 1.0)
        {
            azimuth = (Math.PI / 2.0) - azimuth;
            double t0 = Math.Cos(azimuth);
            double t1 = Math.Sin(azimuth);
            double t2 = Math.Cos(zenith);
            double t3 = Math.Sin(zenith);
            return new SPoint3D(t0 * t2 *length, t1 * t2 * length, t3*length);
        }
        public static SPoint3D FromBearingDipDegrees(double azimuthDegrees, double zenithDegrees, double length)
        {
            return (FromBearingDip(azimuthDegrees * Math.PI / 180.0, zenithDegrees * Math.PI / 180.0, length));
        }
        /// <summary>
        /// Same computation as FromAzimuthZenith, but length has no default.
        /// </summary>
        public static SPoint3D FromBearingDip(double azimuth, double zenith, double length)
        {
            azimuth = (Math.PI / 2.0) - azimuth;
            double t0 = Math.Cos(azimuth);
            double t1 = Math.Sin(azimuth);
            double t2 = Math.Cos(zenith);
            double t3 = Math.Sin(zenith);
            return new SPoint3D(t0 * t2 * length, t1 * t2 * length, t3 * length);
        }

        /// <summary>
        /// True only when all three coordinates are strictly smaller, so this is a partial order.
        /// For (0, 2, 0) versus (1, 1, 0), both &lt; and &gt;= are false.
        /// </summary>
        public static bool operator <(SPoint3D arg1, SPoint3D arg2)
        {
            return (arg1._X < arg2._X) && (arg1._Y < arg2._Y) && (arg1._Z < arg2._Z);
        }
        public static bool operator >(SPoint3D arg1, SPoint3D arg2)
        {
            return (arg1._X > arg2._X) && (arg1._Y > arg2._Y) && (arg1._Z > arg2._Z);
        }
        public static bool operator <=(SPoint3D arg1, SPoint3D arg2)
        {
            return (arg1._X <= arg2._X) && (arg1._Y <= arg2._Y) && (arg1._Z <= arg2._Z);
        }
        public static bool operator >=(SPoint3D arg1, SPoint3D arg2)
        {
            return (arg1._X >= arg2._X) && (arg1._Y >= arg2._Y) && (arg1._Z >= arg2._Z);
        }
        /// <summary>
        /// Exact double comparison. Any NaN coordinate makes == false and != true, even for a point
        /// compared with itself.
        /// </summary>
        public static bool operator ==(SPoint3D arg1, SPoint3D arg2)
        {
            return (arg1._X == arg2._X) && (arg1._Y == arg2._Y) && (arg1._Z == arg2._Z);
        }
        /// <summary>
        /// Equal coordinates give equal hashes. The weights 10 and 100 mix the three coordinate
        /// hashes so that swapped coordinates usually hash differently.
        /// </summary>
        public override int GetHashCode()
        {
            return _X.GetHashCode() + 10 * _Y.GetHashCode() + 100 * _Z.GetHashCode();
        }
        public override bool Equals(Object obj)
        {
            if (obj == null) return false;
            // Only a boxed SPoint3D can be equal; any other type, including a derived or converted
            // value, returns false.
            if (obj.GetType() != typeof(SPoint3D)) return false;
            SPoint3D rhs = (SPoint3D)obj;
            return this == rhs;
        }
        /// <summary>
        /// Standard lexical comparison of points.
        /// </summary>
        public static int LexicalCompare(SPoint3D p1,SPoint3D p2)
        {
            // Orders by X first, then Y as a tie-breaker, then Z. Returns 0 only when no
            // comparison succeeds, which also happens when NaN is involved.
            if (p1.X < p2.X) return -1;
            if (p1.X > p2.X) return 1;
            if (p1.Y < p2.Y) return -1;
            if (p1.Y > p2.Y) return 1;
            if (p1.Z < p2.Z) return -1;
            if (p1.Z > p2.Z) return 1;
            return 0;

        }
        /// <summary>
        /// Fuzzy comparison.
        /// </summary>
        public bool PracticallyEqual(SPoint3D rhs,double tolerance)
        {
            // A negative tolerance never matches. A zero tolerance requires exactly the same
            // position.
            if (tolerance < 0.0) return false;
            // Compares squared distance with squared tolerance, so no square root is needed.
            // Example: (0, 0, 0) against (3, 4, 0) with tolerance 5 gives 25 <= 25, which is true.
            double dsq = (this - rhs).LengthSquared();
            return dsq <= tolerance * tolerance;
        }
        public static bool operator !=(SPoint3D arg1, SPoint3D arg2)
        {
            return ((arg1._X != arg2._X) || (arg1._Y != arg2._Y) || (arg1._Z != arg2._Z));
        }
        public static SPoint3D operator /(SPoint3D Arg, double fac)
        {
            return new SPoint3D(Arg._X / fac, Arg._Y / fac, Arg._Z / fac);
        }
        /// <summary>
        /// The cross product, identical to Cross. Order matters: XAxis * YAxis is ZAxis, and YAxis
        /// * XAxis is -ZAxis.
        /// </summary>
        public static SPoint3D operator *(SPoint3D Arg1, SPoint3D Arg2)
        {
            return new SPoint3D
                (
                    Arg1._Y * Arg2._Z - Arg1._Z * Arg2._Y,
                    Arg1._Z * Arg2._X - Arg1._X * Arg2._Z,
                    Arg1._X * Arg2._Y - Arg1._Y * Arg2._X
                );
        }
        public SPoint3D Cross(SPoint3D pt)
        {
            return new SPoint3D
                (
                    _Y * pt._Z - _Z * pt._Y,
                    _Z * pt._X - _X * pt._Z,
                    _X * pt._Y - _Y * pt._X
                );
        }
        /// <summary>
        /// Derive a point on the same side in each coordinate as this axis.
        /// </summary>
        public SPoint3D Max(SPoint3D rhs)
        {
            // Component-wise maximum. Each coordinate is taken independently, so the result can
            // match neither input.
            double x = rhs._X;
            double y = rhs._Y;
            double z = rhs._Z;
            return new SPoint3D(_X > x ? _X : x, _Y > y ? _Y : y, _Z> z ? _Z : z);
        }
        /// <summary>
        /// Derive a point on the opposite side in each coordinate from this axis.
        /// </summary>
        public SPoint3D Min(SPoint3D rhs)
        {
            double x = rhs._X;
            double y = rhs._Y;
            double z = rhs._Z;
            return new SPoint3D(_X < x ? _X : x, _Y < y ? _Y : y, _Z < z ? _Z : z);
        }
        /// <summary>
        /// Constrain this axis to be on the same side as another axis in each coordinate.
        /// </summary>
        public void Maximize(SPoint3D rhs)
        {
            // In-place component-wise maximum. Minimize below is its in-place minimum counterpart.
            double x = rhs._X;
            double y = rhs._Y;
            double z = rhs._Z;
            _X = (_X > x ? _X : x);
            _Y = (_Y > y ? _Y : y);
            _Z = (_Z > z ? _Z : z);
        }
        /// <summary>
        /// Constrain this axis to be on the opposite side as another axis in each coordinate
        /// </summary>
        public void Minimize(SPoint3D rhs)
        {
            double x = rhs._X;
            double y = rhs._Y;
            double z = rhs._Z;
            _X = (_X < x ? _X : x);
            _Y = (_Y < y ? _Y : y);
            _Z = (_Z < z ? _Z : z);
        }
        public double Dot(SPoint3D rhs)
        {
            return _X * rhs._X + _Y * rhs._Y + _Z * rhs._Z;
        }
        public double DistanceTo(SPoint3D rhs) { return (this - rhs).Length(); }
        #endregion
        #region Array
        public double this[int Index]
        {
            get
            {
                // Any index other than 0 or 1, including negative values, reads or writes Z.
                if (Index == 0) return _X;
                if (Index == 1) return _Y;
                return _Z;
            }
            set
            {
                if (Index == 0) _X = value;
                else if (Index == 1) _Y = value;
                else _Z = value;
            }
        }
        #endregion
        #region Serialization
        /// <summary>
        /// Reads three doubles in X, Y, Z order, which must match Write. BinaryWriter stores each
        /// as 8 bytes, so a point takes 24 bytes.
        /// </summary>
        public void Read(BinaryReader r)
        {
            _X = r.ReadDouble();
            _Y = r.ReadDouble();
            _Z = r.ReadDouble();
        }
        public void Write(BinaryWriter w)
        {
            w.Write(_X);
            w.Write(_Y);
            w.Write(_Z);
        }
        #endregion
        #region OGC Serialization
        /// <summary>
        /// Same X, Y, Z order as the plain binary form, but through the OGC reader and writer
        /// types.
        /// </summary>
        public void Read(OGCBinaryReader r)
        {
            _X = r.ReadDouble();
            _Y = r.ReadDouble();
            _Z = r.ReadDouble();
        }
        public void Write(OGCBinaryWriter w)
        {
            w.Write(_X);
            w.Write(_Y);
            w.Write(_Z);
        }
        #endregion
        #region Text Serialization
        public bool FromString(StringParser sp)
        {
            // Missing X returns false, so Parse can treat the text as having no point. Once X has
            // been read, a missing Y or Z throws. The fields are filled through ref, so a failed
            // call can leave earlier coordinates already overwritten.
            if (!sp.PassDouble(ref _X)) return false;
            if (!sp.PassDouble(ref _Y)) throw new SpatialVUException("Expected Y coordinate");
            if (!sp.PassDouble(ref _Z)) throw new SpatialVUException("Expected Z coordinate");
            return true;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            ToStringBuilder(sb);
            return sb.ToString();
        }
        /// <summary>
        /// Coordinates are joined by the separator, a single space by default, with no surrounding
        /// brackets. For example, "1 2 3".
        /// </summary>
        public void ToStringBuilder(StringBuilder sb, string seperator = " ")
        {
            sb.Append(NumberFormatter.ToString(_X));
            sb.Append(seperator);
            sb.Append(NumberFormatter.ToString(_Y));
            sb.Append(seperator);
            sb.Append(NumberFormatter.ToString(_Z));
        }
        public static SPoint3D Parse(SqlString s)
        {
            StringParser parser = new StringParser(s.Value);
            // Text without a number yields Null. s.Value throws if s is SQL NULL.
            SPoint3D r = new SPoint3D();
            if (!r.FromString(parser)) return Null;
            return r;
        }
        #endregion


        public static SPoint3D Null => _Null;

        [Browsable(false)]
        public bool IsNull
        {
            get
            {
                // A single NaN coordinate is enough for the point to count as null, not only the
                // all-NaN _Null value.
                return (double.IsNaN(_X) || double.IsNaN(_Y) || double.IsNaN(_Z));
            }
        }
        public SPoint2D Project()
        {
            // Drops Z and keeps X and Y.
            return new SPoint2D(_X, _Y);
        }
        public SPoint3D GetANormal()
        {
            double len = Length();
            SPoint3D result;
            // Three cases, chosen by the direction relative to the length. If it lies nearly in
            // the xy-plane, (Y, -X, 0) is perpendicular because its dot product with (X, Y, Z) is
            // XY - YX = 0.
            if (Math.Abs(Z) / len < 1.0e-6)
            {
                // In xy-plane
                result = new SPoint3D(Y, -X, 0.0);
            }
            else
            {
                double proj = Math.Sqrt(X * X + Y * Y);
                if (proj / len > 1.0e-6)
                {
                    // The dot product with (X, Y, Z) is -(X²+Y²)/proj + proj = 0. Example: (3, 0,
                    // 4) gives (-1, 0, 0.75), and 3·(-1) + 4·0.75 = 0.
                    result = new SPoint3D(-X / proj, -Y / proj, proj / Z);
                }
                else
                {
                    // A nearly vertical vector falls back to the X direction. For example, (0, 0,
                    // 5) gives (5, 0, 0), which normalizes to (1, 0, 0).
                    result = new SPoint3D(len, 0.0, 0.0);
                }
            }
            result.NormalizeInPlace();
            return result;
        }
        public void GetBase(out SPoint3D v1,out SPoint3D v2)
        {
            v1 = GetANormal();
            // v1 is a unit vector perpendicular to this, so v2 = this × v1 is perpendicular to
            // both and has this vector's length. Example: (0, 0, 5) gives v1 = (1, 0, 0) and v2 =
            // (0, 5, 0).
            v2 = this.Cross(v1);
        }
        /// <summary>
        /// Get the strike of the plane with this normal vector
        /// </summary>
        public SPoint3D StrikeFromNormal()
        {
            // ZAxis × n = (-ny, nx, 0), which is horizontal and lies in the plane. Example: n =
            // (1, 0, 1) gives (0, 1, 0). A vertical normal gives the zero vector, which Normalize
            // returns unchanged.
            return (ZAxis*this).Normalize();
        }
        /// <summary>
        /// Get the dip of the plane with this normal vector
        /// </summary>
        public SPoint3D DipFromNormal()
        {
            // strike × n lies in the plane and is perpendicular to the strike. For n = (1, 0, 1):
            // (0, 1, 0) × (1, 0, 1) = (1, 0, -1), which normalizes to about (0.707, 0, -0.707).
            // That already points down, so no flip is needed.
            SPoint3D result = (StrikeFromNormal() * this).Normalize();
            // The direction of the dip vector is chosen so that the Dip is downwards.
            if (result.Z > 0) result = result * -1.0;
            return result;
        }
        /// <summary>
        /// Get a normal from an up and dip direction
        /// </summary>
        public SPoint3D NormalFromUpDip()
        {
            // this × (Z × this) expands to (-zx, -zy, x²+y²). This is perpendicular to this and
            // lies in the vertical plane containing it. Example: the dip (1, 0, -1) gives (1, 0,
            // 1), which normalizes to the normal that DipFromNormal started from above.
            SPoint3D normal = (this * (SPoint3D.ZAxis*this)).Normalize();
            // The normal is flipped when needed so that it points upward.
            if (normal.Z <0) normal = normal*(-1.0);
            return normal;
        }
        public IEnumerator<double> GetEnumerator()
        {
            // Yields X, Y, Z in that order, the same order the indexer uses for 0, 1 and 2.
            yield return _X;
            yield return _Y;
            yield return _Z;
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            yield return _X;
            yield return _Y;
            yield return _Z;
        }
    }
}
