using System;
using System.Data.SqlTypes;
using System.IO;
using System.Text;
using Microsoft.SqlServer.Server;

namespace BrireLix.Spatial.SqlServer
{
    // 2D Point
    [Serializable]
    [SqlUserDefinedType(Format.UserDefined, MaxByteSize = 16)]
    public class SqlPoint2D : IBinarySerialize, INullable, Microsoft.SqlServer.Server.IBinarySerialize
    {
        /// <summary>
        /// The wrapped point. SPoint2D values X and Y, so they fit within MaxByteSize 16 (two
        /// 8-byte doubles).
        /// </summary>
        public SPoint2D BaseObject;

        public SqlPoint2D()
            : base()
        { } // SqlPoint2D

        public SqlPoint2D(SPoint2D pt)
        {
            BaseObject = pt;
        }

        /// <summary>
        /// Shared Null singleton, based on SPoint2D.Null.
        /// </summary>
        private static readonly SqlPoint2D flr = new SqlPoint2D(SPoint2D.Null);

        /// <summary>
        /// Unit vectors along X and Y. They are shared static instances, so mutators such as
        /// Maximize must not be called on them.
        /// </summary>
        public static readonly SqlPoint2D XAxis = new SqlPoint2D(new SPoint2D(1.0, 0.0));
        public static readonly SqlPoint2D YAxis = new SqlPoint2D(new SPoint2D(0.0, 1.0));

        public double X { get { return this.BaseObject.X; } set { this.BaseObject.X = value; } }

        public double Y { get { return this.BaseObject.Y; } set { this.BaseObject.Y = value; } }

        /// <summary>
        /// Return the azimuth (rotation around Z, anti-clockwise from the X axis) of the vector (radians)
        /// </summary>
        /// <returns></returns>
        public double Azimuth()
        {
            return this.BaseObject.Azimuth();
        }

        /// <summary>
        /// Return the azimuth (rotation around Z, anti-clockwise from the X axis) of the vector (degrees)
        /// </summary>
        /// <returns></returns>
        public double AzimuthDegrees()
        {
            return this.BaseObject.AzimuthDegrees();
        }

        /// <summary>
        /// Round the point to the given precision
        /// </summary>
        /// <param name="precision"></param>
        /// <returns></returns>
        public SqlPoint2D Round(int precision)
        {
            return new SqlPoint2D(this.BaseObject.Round(precision));
        }
        #region ADD/SUBTRACT/MULTIPLY/DIVIDE
        public SqlPoint2D Add(SqlPoint2D arg)
        {
            return new SqlPoint2D(this.BaseObject.Add(arg.BaseObject));
        }

        public SqlPoint2D Subtract(SqlPoint2D arg)
        {
            return new SqlPoint2D(this.BaseObject.Subtract(arg.BaseObject));
        }

        public SqlPoint2D Divide(double arg)
        {
            return new SqlPoint2D(this.BaseObject.Divide(arg));
        }


        public SqlPoint2D Multiply(double arg)
        {
            return new SqlPoint2D(this.BaseObject.Multiply(arg));
        }
         #endregion


        #region LENGTH
        public double LengthSquared()
        {
            return this.BaseObject.LengthSquared();
        }

        public double Length()
        {
            return this.BaseObject.Length();
        }
        #endregion


        public double MaxNorm()
        {
            return this.BaseObject.MaxNorm();
        }

        /// <summary>
        /// Compares against rhs under the max norm, the largest absolute coordinate difference; for
        /// (0,0) and (3,-4) that is 4.
        /// </summary>
        public double MaxNormBetween(SqlPoint2D rhs)
        {
            return this.BaseObject.MaxNormBetween(rhs.BaseObject);
        }

        public bool PracticallyEqual(SqlPoint2D rhs, double tolerance)
        {
            return this.BaseObject.PracticallyEqual(rhs.BaseObject, tolerance);
        }

        public SqlPoint2D Normalize()
        {
            return new SqlPoint2D(this.BaseObject.Normalize());
        }


        /// <summary>
        /// The 2D cross product is a scalar, x1*y2 - y1*x2; for (1,0) and (0,1) it gives 1.
        /// </summary>
        public double Cross(SqlPoint2D arg)
        {
            return this.BaseObject.Cross(arg.BaseObject);
        }

        public SqlPoint2D Max(SqlPoint2D p)
        {
            return new SqlPoint2D(this.BaseObject.Max(p.BaseObject));
        }

        public static SqlPoint2D FromXY(double x, double y)
        {
            return new SqlPoint2D(SPoint2D.FromXY(x, y));
        }

        /// <summary>
        /// Builds a vector of the given length at that azimuth in degrees, measured anti-clockwise
        /// from X; 90 degrees with length 2 gives about (0,2).
        /// </summary>
        public static SqlPoint2D FromAzimuthDegrees(double azimuthDegrees, double length)
        {
            return new SqlPoint2D(SPoint2D.FromAzimuthDegrees(azimuthDegrees, length));
        }

        public static SqlPoint2D FromAzimuth(double azimuth, double length)
        {
            return new SqlPoint2D(SPoint2D.FromAzimuth(azimuth, length));
        }

        public SqlPoint2D Min(SqlPoint2D p)
        {
            return new SqlPoint2D(this.BaseObject.Min(p.BaseObject));
        }

        public double DistanceTo(SqlPoint2D p)
        {
            return this.BaseObject.DistanceTo(p.BaseObject);
        }

        public double Dot(SqlPoint2D p)
        {
            return this.BaseObject.Dot(p.BaseObject);
        }

        /// <summary>
        /// Return a new instance of this object rotated by 90 degrees from the X axis
        /// </summary>
        /// <returns></returns>
        public SqlPoint2D Rotate90CW()
        {
            // The summary mentions the X axis, but the method name says the vector is turned 90
            // degrees clockwise; by the usual convention (1,0) becomes (0,-1).
            return new SqlPoint2D(this.BaseObject.Rotate90CW());
        }

        /// <summary>
        /// Return a new instance of this object rotated by 90 degrees from the X axis
        /// </summary>
        /// <returns></returns>
        public SqlPoint2D Rotate90CCW()
        {
            // Counter-clockwise turn; by the usual convention (1,0) becomes (0,1).
            return new SqlPoint2D(this.BaseObject.Rotate90CCW());
        }

        /// <summary>
        /// Return a new instance of this object rotated by the angle radians from the X axis
        /// </summary>
        /// <returns></returns>
        public SqlPoint2D Rotate(double angle)
        {
            return new SqlPoint2D(this.BaseObject.Rotate(angle));
        }

        /// <summary>
        /// Return a new instance of this object rotated by the angle degrees from the X axis
        /// </summary>
        /// <returns></returns>
        public SqlPoint2D RotateDegrees(double angle)
        {
            return new SqlPoint2D(this.BaseObject.RotateDegrees(angle));
        }

        /// <summary>
        /// Maximize this object against the supplied object.
        /// </summary>
        /// <returns></returns>
        [SqlMethod(IsMutator = true)]
        public void Maximize(SqlPoint2D rhs)
        {
            // Changes this instance in place, unlike Max, which returns a new point. It carries the
            // IsMutator attribute, as the 3D version does.
            this.BaseObject.Maximize(rhs.BaseObject);
        }

        /// <summary>
        /// Minimize this object against the supplied object.
        /// </summary>
        /// <returns></returns>
        [SqlMethod(IsMutator = true)]
        public void Minimize(SqlPoint2D rhs)
        {
            this.BaseObject.Minimize(rhs.BaseObject);
        }

        #region IBinarySerialize Members

        public void Read(BinaryReader r)
        {
            this.BaseObject.Read(r);
        }

        public void Write(BinaryWriter w)
        {
            this.BaseObject.Write(w);
        }

        /// <summary>
        /// Overload for the OGC binary reader; SQL Server itself only calls the BinaryReader
        /// overload.
        /// </summary>
        public void Read(OGCBinaryReader r)
        {
            this.BaseObject.Read(r);
        }

        public void Write(OGCBinaryWriter w)
        {
            this.BaseObject.Write(w);
        }

        #endregion

        public bool FromString(StringParser sp)
        {
            return this.BaseObject.FromString(sp);
        }

        public override string ToString()
        {
            return this.BaseObject.ToString();
        }


        public void ToStringBuilder(StringBuilder sb, string seperator = " ")
        {
            this.BaseObject.ToStringBuilder(sb, seperator);
        }

        public SqlPoint3D Project3D()
        {
            return new SqlPoint3D(this.BaseObject.Project3D());
        }


        #region SQL Compatibility - Don't Remove
        /// <summary>
        /// Parse and Null are required by SQL Server for every user-defined type.
        /// </summary>
        public static SqlPoint2D Parse(SqlString s)
        {
            return new SqlPoint2D(SPoint2D.Parse(s));
        }


        public static SqlPoint2D Null
        {
            get
            {
                return flr;
            }
        }

        public bool IsNull
        {
            get
            {
                return this.BaseObject.IsNull;
            }
        }
        #endregion

        /// <summary>
        /// Output the point as JSON
        /// </summary>
        public string ToGeoJSONCoordinates()
        {
            return this.BaseObject.ToGeoJSONCoordinates();
        } // ToGeoJSONCoordinates
    } // class SqlPoint2D
}
