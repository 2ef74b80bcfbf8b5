/*
 * Wraps an SPoint3D so SQL Server can store a 3D point or vector as a user-defined type, and all
 * arithmetic, angles and serialization are done by the inner point. Most methods build and return
 * a new SqlPoint3D around the inner result. NormalizeInPlace, Scale, Maximize and Minimize are
 * marked IsMutator and change this instance's inner point instead. Normalize returns the raw
 * SPoint3D rather than a wrapper. Static factories, the axis constants and the Null instance give
 * starting values, and Read and Write move the point to and from both ordinary and OGC binary
 * streams.
 */
using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Text;
using Microsoft.SqlServer.Server;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// MaxByteSize caps the binary form written by Write at 24 bytes, which is the size of three
    /// 8-byte doubles.
    /// </summary>
    [Serializable]
    [SqlUserDefinedType(Format.UserDefined, MaxByteSize = 24)]
    public class SqlPoint3D : IBinarySerialize, INullable, Microsoft.SqlServer.Server.IBinarySerialize
    {
        /// <summary>
        /// Holds the point that every member works on. The parameterless constructor does not set
        /// it.
        /// </summary>
        public SPoint3D BaseObject;

        /// <summary>
        /// SQL Server creates instances through this constructor before calling Read.
        /// </summary>
        public SqlPoint3D()
            : base()
        {
        }

        public SqlPoint3D(SPoint3D pt)
            : base()
        {
            BaseObject = pt;
        }

        /// <summary>
        /// Made with NaN for all three coordinates, and the Null property returns this same
        /// instance. IsNull asks the inner point, so whether this counts as null is decided by
        /// SPoint3D.IsNull.
        /// </summary>
        public static readonly SqlPoint3D _Null = new SqlPoint3D(new SPoint3D(double.NaN, double.NaN, double.NaN));

        /// <summary>
        /// These unit vectors are shared static instances. Calling a mutating method such as Scale
        /// or Maximize on one changes the value every later user of that constant sees.
        /// </summary>
        public static readonly SqlPoint3D XAxis = new SqlPoint3D(new SPoint3D(1.0, 0.0, 0.0));
        public static readonly SqlPoint3D YAxis = new SqlPoint3D(new SPoint3D(0.0, 1.0, 0.0));
        public static readonly SqlPoint3D ZAxis = new SqlPoint3D(new SPoint3D(0.0, 0.0, 1.0));

        /// <summary>
        /// X Coordinate
        /// </summary>
        [Description("X Coordinate")]
        public double X { get { return this.BaseObject.X; } set { this.BaseObject.X = value; } }

        /// <summary>
        /// Y Coordinate
        /// </summary>
        [Description("Y Coordinate")]
        public double Y { get { return this.BaseObject.Y; } set { this.BaseObject.Y = value; } }
        /// <summary>
        /// Z Coordinate
        /// </summary>
        [Description("Z Coordinate")]
        public double Z { get { return this.BaseObject.Z; } set { this.BaseObject.Z = value; } }

        /// <summary>
        /// Return the azimuth (rotation around Z, anti-clockwise from the X axis) of the vector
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
            // Same angle as Azimuth, returned in degrees instead of radians.
            return this.BaseObject.AzimuthDegrees();
        }

        /// <summary>
        /// Return the zenith (rotation around the X axis, anti-clockwise from the Z axis) of the vector (radians)
        /// </summary>
        /// <returns></returns>
        public double Zenith()
        {
            return this.BaseObject.Zenith();
        }

        /// <summary>
        /// Return the zenith (rotation around the X axis, anti-clockwise from the Z axis) of the vector (degrees)
        /// </summary>
        /// <returns></returns>
        public double ZenithDegrees()
        {
            // Same angle as Zenith, returned in degrees instead of radians.
            return this.BaseObject.ZenithDegrees();
        }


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

        #region NORM
        public double MaxNorm()
        {
            return this.BaseObject.MaxNorm();
        }

        public double MaxNormBetween(SqlPoint3D rhs)
        {
            return this.BaseObject.MaxNormBetween(rhs.BaseObject);
        }
        #endregion

        #region NORMALIZE
        /// <summary>
        /// Returns the inner SPoint3D type rather than a SqlPoint3D wrapper. NormalizeInPlace is
        /// the variant that changes this instance.
        /// </summary>
        public SPoint3D Normalize()
        {
            return this.BaseObject.Normalize();
        }


        /// <summary>
        /// IsMutator lets SQL Server call this to change a stored value, for example as
        /// col.NormalizeInPlace() in an UPDATE SET clause.
        /// </summary>
        [SqlMethod(IsMutator = true)]
        public void NormalizeInPlace()
        {
            this.BaseObject.NormalizeInPlace();
        }
        #endregion


        public SqlPoint3D Round(int precision)
        {
            // Rounding is done by the inner point, and the result is wrapped in a new instance.
            return new SqlPoint3D(this.BaseObject.Round(precision));
        }

        /// <summary>
        /// Scale the object by the supplied value
        /// </summary>
        /// <param name="val"></param>
        [SqlMethod(IsMutator = true)]
        public void Scale(double val)
        {
            // Changes this instance in place, whereas Multiply returns a new point and leaves this
            // one as it is.
            this.BaseObject.Scale(val);
        }

        #region ADD/SUBTRACT/MULTIPLY/DIVIDE

        public SqlPoint3D Add(SqlPoint3D arg)
        {
            // Each arithmetic method wraps the inner result in a new SqlPoint3D rather than
            // updating this instance.
            return new SqlPoint3D(this.BaseObject.Add(arg.BaseObject));
        }

        public SqlPoint3D Subtract(SqlPoint3D arg)
        {
            return new SqlPoint3D(this.BaseObject.Subtract(arg.BaseObject));
        }

        public SqlPoint3D Divide(double arg)
        {
            return new SqlPoint3D(this.BaseObject.Divide(arg));
        }


        public SqlPoint3D Multiply(double arg)
        {
            return new SqlPoint3D(this.BaseObject.Multiply(arg));
        }

        #endregion

        #region NEW INSTANCES

        public static SqlPoint3D FromXYZ(double x, double y, double z)
        {
            // The factories build the inner point through SPoint3D and wrap it. The azimuth and
            // zenith forms take angles in degrees or radians and a length.
            return new SqlPoint3D(SPoint3D.FromXYZ(x, y, z));
        }


        public static SqlPoint3D FromAzimuthZenithDegrees(double azimuthDegrees, double zenithDegrees, double length)
        {
            return new SqlPoint3D(SPoint3D.FromAzimuthZenithDegrees(azimuthDegrees, zenithDegrees, length));
        }

        public static SqlPoint3D FromAzimuthZenith(double azimuth, double zenith, double length)
        {
            return new SqlPoint3D(SPoint3D.FromAzimuthZenith(azimuth, zenith, length));
        }

        #endregion

        #region COMPARE
        public static int LexicalCompare(SqlPoint3D p1, SqlPoint3D p2)
        {
            // Static, so two points can be ordered without a receiver. The int comes straight from
            // SPoint3D.LexicalCompare.
            return SPoint3D.LexicalCompare(p1.BaseObject, p2.BaseObject); ;
        }

        public bool PracticallyEqual(SqlPoint3D rhs, double tolerance)
        {
            // The tolerance is passed through unchanged, and the comparison itself is done by the
            // inner point.
            return this.BaseObject.PracticallyEqual(rhs.BaseObject, tolerance);
        }
        #endregion

        /// <summary>
        /// Return a new 3d vector that is perpendicular to both this and the supplied vector
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public SqlPoint3D Cross(SqlPoint3D pt)
        {
            return new SqlPoint3D(this.BaseObject.Cross(pt.BaseObject));
        }

        public SqlPoint3D Max(SqlPoint3D rhs)
        {
            // Max and Min return new points, while Maximize and Minimize below change this
            // instance.
            return new SqlPoint3D(this.BaseObject.Max(rhs.BaseObject));
        }

        public SqlPoint3D Min(SqlPoint3D rhs)
        {
            return new SqlPoint3D(this.BaseObject.Min(rhs.BaseObject));
        }

        /// <summary>
        /// Maximize this object against the supplied object
        /// </summary>
        /// <returns></returns>
        [SqlMethod(IsMutator = true)]
        public void Maximize(SqlPoint3D rhs)
        {
            // Marked IsMutator because it updates this instance's inner point.
            this.BaseObject.Maximize(rhs.BaseObject);
        }

        /// <summary>
        /// Minimize this object against the supplied object
        /// </summary>
        /// <returns></returns>
        [SqlMethod(IsMutator = true)]
        public void Minimize(SqlPoint3D rhs)
        {
            this.BaseObject.Minimize(rhs.BaseObject);
        }

        public double Dot(SqlPoint3D rhs)
        {
            return this.BaseObject.Dot(rhs.BaseObject);
        }

        /// <summary>
        /// Compute the 3d euclidean distance between two arbitrary points.
        /// </summary>
        /// <returns></returns>
        public double DistanceTo(SqlPoint3D rhs)
        {
            return this.BaseObject.DistanceTo(rhs.BaseObject);
        }


        #region IBinarySerialize Members

        /// <summary>
        /// This pair satisfies SQL Server's IBinarySerialize. Read fills the existing BaseObject
        /// and does not create a new one.
        /// </summary>
        public void Read(System.IO.BinaryReader r)
        {
            this.BaseObject.Read(r);
        }


        public void Write(System.IO.BinaryWriter w)
        {
            this.BaseObject.Write(w);
        }

        /// <summary>
        /// Overloads taking the OGC reader and writer types, which pass those streams to the
        /// matching inner methods.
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
            // Fills this instance from the parser and returns the inner method's result unchanged.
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

        #region SQL Compatibility

        /// <summary>
        /// SQL Server calls this static Parse to convert text to the type. The text is handled by
        /// SPoint3D.Parse.
        /// </summary>
        public static SqlPoint3D Parse(SqlString s)
        {
            return new SqlPoint3D(SPoint3D.Parse(s));
        }


        public static SqlPoint3D Null
        {
            get
            {
                return _Null;
            }
        }

        /// <summary>
        /// Browsable(false) hides IsNull from property grids. SQL Server still reads it through
        /// INullable.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool IsNull
        {
            get
            {
                return this.BaseObject.IsNull;
            }
        }
        #endregion


        public SqlPoint2D Project()
        {
            // Projects to a SqlPoint2D through the inner Project method.
            return new SqlPoint2D(this.BaseObject.Project());
        }

        public SqlPoint3D GetANormal()
        {
            // These four methods each wrap the matching SPoint3D calculation in a new SqlPoint3D
            // and leave this point unchanged at the wrapper level.
            return new SqlPoint3D(this.BaseObject.GetANormal());
        }

        public SqlPoint3D StrikeFromNormal()
        {
            return new SqlPoint3D(this.BaseObject.StrikeFromNormal());
        }

        public SqlPoint3D DipFromNormal()
        {
            return new SqlPoint3D(this.BaseObject.DipFromNormal());
        }

        public SqlPoint3D NormalFromUpDip()
        {
            return new SqlPoint3D(this.BaseObject.NormalFromUpDip());
        }

    } // class SqlPoint3D
}
