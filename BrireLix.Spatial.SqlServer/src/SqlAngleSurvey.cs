using System;
using System.Xml.Serialization;
using Microsoft.SqlServer.Server;
using System.Data.SqlTypes;
using System.ComponentModel;


namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// The SqlAngleSurvey type is a Microsoft "User Defined Type" (UDT), which
    /// allows Microsoft SQL server 2008 to support angle survey data in 
    /// the xyz cartesian, depth-azimuth-dip (DAD), and length-azimuth-zenith spherical (LAZ spherical)
    /// coordinate systems.
    ///  
    /// The fundamental data type used in this object is a floating point angle
    /// or length value expressed in decimal units; for angles the units are
    /// expressed in degrees; for lengths, the units are expressed in whatever
    /// units the other parts of the database use for cartesian length.
    /// 
    /// A coordinate tuple from an angle survey is simply the tuple
    ///  Depth, Azimuth, Zenith.
    /// </summary>
    [Serializable]
    [SqlUserDefinedType(Format.UserDefined, MaxByteSize = 3 * 8)]
    [SpatialType(IsMining = true)]
    public class SqlAngleSurvey :
        IBinarySerialize, INullable, Microsoft.SqlServer.Server.IBinarySerialize
    {
        /// <summary>
        /// The underlying object for this SQL Server type
        /// </summary>
        public AngleSurvey BaseObject;

        /// <summary>
        /// Construct a null angle survey object
        /// </summary>
        public SqlAngleSurvey()
        { 
        }

        /// <summary>
        /// Construct an angle survey object wrapping another angle survey object
        /// </summary>
        /// <param name="surv">The underlying object to wrap</param>
        public SqlAngleSurvey(AngleSurvey surv)
        {
            // The survey is kept by reference, so the property setters below change the caller's
            // object.
            BaseObject = surv;
        }

        /// <summary>
        /// A null angle survey object
        /// </summary>
        public static readonly SqlAngleSurvey _Null = new SqlAngleSurvey(AngleSurvey.Null);


        /// <summary>
        /// Gets/Sets the depth
        /// </summary>
        [Description("Depth to measurement")]
        public double Depth
        {
            get { return BaseObject.Depth; }
            // The degree and radian properties all go through the same BaseObject.
            set { BaseObject.Depth = value; }
        }

        /// <summary>
        /// Gets/Sets the azimuth in degrees
        /// </summary>
        [Description("Azimuth in degrees")]
        public double Azimuth
        {
            get { return BaseObject.Azimuth; }
            set { BaseObject.Azimuth = value; }
        }

        /// <summary>
        /// Gets/Sets the zenith in degrees
        /// </summary>
        [Description("Zenith in degrees")]
        public double Zenith
        {
            get { return BaseObject.Zenith; }
            set { BaseObject.Zenith = value; }
        }

        /// <summary>
        /// Make a new angle survey & specify the 3 initial values to initialize the survey
        /// </summary>
        /// <param name="depth">Along the length of the object being surveyed, the distance to the survey measurement</param>
        /// <param name="azimuthDegrees">Horizontal angle in degrees</param>
        /// <param name="zenithDegrees">Vertical angle in degrees</param>
        /// <returns>The new angle survey object</returns>
        public static SqlAngleSurvey Make(double depth, double azimuthDegrees, double zenithDegrees)
        {
            return new SqlAngleSurvey(AngleSurvey.Make(depth, azimuthDegrees, zenithDegrees));
        }


        /// <summary>
        /// Gets/Sets the zenith in radians
        /// </summary>
        [Description("Zenith in radians")]
        public double ZenithRadians
        {
            get { return BaseObject.ZenithRadians; }
            set { BaseObject.ZenithRadians = value; }
        }

        /// <summary>
        /// Gets/Sets the azimuth in radians
        /// </summary>
        [Description("Azimuth in radians")]
        public double AzimuthRadians
        {
            get { return BaseObject.AzimuthRadians; }
            set { BaseObject.AzimuthRadians = value; }
        }

        /// <summary>
        /// Create a Length-Azimuth-Zenith angle survey object from the specified data 
        /// </summary>
        /// <param name="length">The length of the total survey</param>
        /// <param name="azimuthDegrees">The first angle, the azimuth in degrees.</param>
        /// <param name="zenithDegrees">The second angle, the zenith in degrees.</param>
        /// <returns>A sqlangle survey object</returns>
        public static SqlAngleSurvey FromLAZ(double length, double azimuthDegrees, double zenithDegrees)
        {
            return new SqlAngleSurvey(AngleSurvey.FromLAZ(length, azimuthDegrees, zenithDegrees));
        }

        /// <summary>
        /// Read an angle survey object from the specified binary reader.  Does not close the
        /// binary reader.
        /// </summary>
        /// <param name="r">The binary reader</param>
        public void Read(System.IO.BinaryReader r)
        {
            // Reads into the existing BaseObject, so a wrapper built with the parameterless
            // constructor throws here.
            BaseObject.Read(r);
        }

        /// <summary>
        /// Write this angle survey object to the specified binary writer.  Does not close
        /// the binary writer.
        /// </summary>
        /// <param name="w">The output binary writer</param>
        public void Write(System.IO.BinaryWriter w)
        {
            BaseObject.Write(w);
        }

        /// <summary>
        /// Returns a string representation of this angle survey object.
        /// </summary>
        /// <returns>The string version</returns>
        public override string ToString()
        {
            return BaseObject.ToString();
        }

        /// <summary>
        /// Parse an angle survey object from its string representation.
        /// </summary>
        /// <param name="s">The string representation of the object</param>
        /// <returns>The parsed angle survey object</returns>
        public static SqlAngleSurvey Parse(SqlString s)
        {
            return new SqlAngleSurvey(AngleSurvey.Parse(s));
        }

        /// <summary>
        /// Null angle survey object - read-only property providing access to a null sqlangle survey.
        /// </summary>
        public static SqlAngleSurvey Null
        {
            get { return _Null; }
        }

        /// <summary>
        /// Whether this angle survey object is null or not - whether it's a null object
        /// or not
        /// </summary>
        [Browsable(false)]
        public bool IsNull
        {
            get
            {
                // Throws when BaseObject is null instead of returning true.
                return BaseObject.IsNull;
            }
        }
    }
}
