/*
 * Models a sphere as a center point and radius, where any negative radius means null or empty.
 * Containment tests, Union and Intersect all work on that pair and return new spheres. Text goes
 * through FillFromParser and ToStringBuilder as "Empty" or "center, radius". Binary data goes
 * through Read and Write, which must keep the same center-then-radius order.
 */
using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.IO;
using System.Text;

namespace BrireLix.Spatial.SqlServer
{

    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public struct BoundingSphere : IBinarySerialize, INullable
    {

        private SPoint3D _Center;
        /// <summary>
        /// Only the sign matters for nullness: Null and the parsed "Empty" both store -1.
        /// </summary>
        private double _Radius;

        public BoundingSphere(SPoint3D center, double radius)
        {
            _Center = center; _Radius = radius;
        }
        private static readonly BoundingSphere _Null = new BoundingSphere(new SPoint3D(0, 0, 0), -1);

        public SPoint3D Center { get { return _Center; } set { _Center = value; } }
        public double Radius { get { return _Radius; } set { _Radius = value; } }

        public bool IsNull { get { return _Radius < 0; } }
        public bool Contains(SPoint3D pt)
        {
            // A null sphere contains nothing, and points exactly on the surface count as inside.
            return !IsNull && pt.DistanceTo(_Center) <= _Radius;
        }
        public bool ContainsPoint(SPoint3D pt)
        {
            return Contains(pt);
        }
        public bool ContainsCoords(double x, double y, double z)
        {
            return Contains(new SPoint3D(x, y, z));
        }

        public static BoundingSphere MakeAboutPoint(SPoint3D pt, double radius)
        {
            return new BoundingSphere(pt, radius);
        }

        public static BoundingSphere MakeFromCoords(double x, double y, double z, double radius)
        {
            return new BoundingSphere(new SPoint3D(x, y, z), radius);
        }

        public BoundingSphere Union(BoundingSphere rhs)
        {
            if (IsNull) return rhs;
            if (rhs.IsNull) return this;
            double d = _Center.DistanceTo(rhs.Center);
            // Centers closer than the 3D tolerance are treated as concentric, which also keeps the
            // divisions by d below away from zero.
            if (d < Parameters.TheParameters.TOLERANCE3D)
            {
                return new BoundingSphere(_Center, Math.Max(_Radius, rhs._Radius));
            }
            // If one sphere lies wholly inside the other, the outer one is returned unchanged.
            if (d + rhs._Radius <= _Radius) return this;
            if (d + _Radius <= rhs._Radius) return rhs;
            // Otherwise the result reaches from the far side of one sphere to the far side of the
            // other. Example: centers (0,0,0) and (10,0,0) with radii 2 and 4 give d=10, radius
            // (10+2+4)/2=8 and center (0,0,0)*8/20+(10,0,0)*12/20=(6,0,0), spanning x from -2 to
            // 14.
            return new BoundingSphere((_Center * (_Radius - rhs._Radius + d) / d / 2) + (rhs.Center * (rhs._Radius - _Radius + d) / d / 2), (d + _Radius + rhs._Radius) / 2);
        }

        public BoundingSphere Intersect(BoundingSphere rhs)
        {
            double d = _Center.DistanceTo(rhs.Center);
            if (d < Parameters.TheParameters.TOLERANCE3D)
            {
                return new BoundingSphere(_Center, Math.Min(_Radius, rhs._Radius));
            }
            // Spheres farther apart than their summed radii do not meet, so the result is a null
            // sphere.
            if (d > _Radius + rhs._Radius)
            {
                return new BoundingSphere(new SPoint3D(0, 0, 0), -1);
            }
            // x is the distance from this center to the plane of the intersection circle, and r is
            // that circle's radius. Example: radii 5 and 5 with d=8 give x=(25-25+64)/16=4,
            // r=sqrt(25-16)=3, and a center 4 units toward rhs.
            double x = (_Radius * _Radius - rhs._Radius * rhs._Radius + d * d) / d / 2;
            double r = Math.Sqrt(_Radius * _Radius - x * x);
            return new BoundingSphere(_Center + (rhs._Center - _Center) * (x / d), r);
        }


        public static BoundingSphere Parse(SqlString s)
        {
            // A SQL null string maps to the shared Null sphere without parsing.
            if (s.IsNull) return Null;
            StringParser p = new StringParser(s.Value);
            BoundingSphere b = new BoundingSphere();
            b.FillFromParser(p);
            return b;
        }
        internal void FillFromParser(StringParser p)
        {
            // The accepted text is the word Empty, or a center point, a comma and a radius. A
            // missing comma or radius throws SpatialVUException.
            if (p.Pass("Empty"))
            {
                _Radius = -1;
                return;
            }
            _Center.FromString(p);
            if (!p.Pass(","))
                throw new SpatialVUException("Expected ',' after center point");
            if (!p.PassDouble(ref _Radius))
                throw new SpatialVUException("Expected radius after center");
        }

        public void ToStringBuilder(StringBuilder sb)
        {
            // Any negative radius is written as "Empty", which FillFromParser reads back as -1.
            if (_Radius < 0)
            {
                sb.Append("Empty");
                return;
            }
            Center.ToStringBuilder(sb, " ");
            sb.Append(", ");
            sb.Append(_Radius);
        }
        [Browsable(false)]
        public static BoundingSphere Null { get { return _Null; } }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            ToStringBuilder(sb);
            return sb.ToString();
        }

        public void Read(BinaryReader r)
        {
            // The center is read first and then the radius, matching the order in which Write
            // emits them.
            _Center.Read(r);
            _Radius = r.ReadDouble();
        }
        public void Write(BinaryWriter w)
        {
            _Center.Write(w);
            w.Write(_Radius);
        }
    }
}
