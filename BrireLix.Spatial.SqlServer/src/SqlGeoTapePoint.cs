using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;
using System.IO;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Data.SqlTypes;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Represents a three dimensional survey event along a geotape. Tape events have locations
    /// that can be off by a z-offset dependent on the grade elevation.
    /// 
    /// Tape Events can contain information pertaining to engineering tolerances that can be used
    /// to report tapes in and out of tolerance zones. Furthermore, tape events can contain information
    /// pertaining to survey events and survey names.
    /// </summary>
    [Serializable]
    [Microsoft.SqlServer.Server.SqlUserDefinedType(Microsoft.SqlServer.Server.Format.UserDefined, MaxByteSize = -1)]
    [XmlSchemaProvider("MySchema")]
    [DescriptionAttribute("GeoTapePoint")]
    public class SqlGeoTapePoint : IBinarySerialize, INullable, Microsoft.SqlServer.Server.IBinarySerialize
    {
        /// <summary>
        /// A tape survey event wrapper. BaseObject stays null after the parameterless constructor.
        /// </summary>
        public GeoTapePoint BaseObject;

        #region Constructors
        /// <summary>
        /// Creates an empty geotape point.
        /// </summary>
        public SqlGeoTapePoint()
            : base()
        {
        }
        public SqlGeoTapePoint(GeoTapePoint pt)
        {
            BaseObject = pt;
        }
        #endregion
        #region Default Object
        /// <summary>
        /// Shared instance returned by Null; setting properties on it mutates the shared value.
        /// </summary>
        static readonly SqlGeoTapePoint _Null = new SqlGeoTapePoint(BrireLix.Spatial.SqlServer.GeoTapePoint.Null);
        #endregion

        #region Properties
        /// <summary>
        /// Gets the tie error in the x plane.
        /// </summary>
        public double TieError
        {
            // This is the tie error of this point, not of the whole tape.
            get { return BaseObject.TieError; }
        }

        /// <summary>
        /// Gets or sets the point set.
        /// </summary>
        /// <value>
        /// The point set this tape point belongs to.
        /// </value>
        public SqlGeoTapePointSet Set
        {
            // Returns a new wrapper around the owning set.
            get { return new SqlGeoTapePointSet(BaseObject.Set); }
            set { 
                // Assigning a null value throws here because value.BaseObject is read.
                BaseObject.Set = value.BaseObject; 
            }
        }

        /// <summary>
        /// Gets or sets the grade elevation.
        /// </summary>
        /// <value>
        /// The grade elevation.
        /// </value>
        public double DZ
        {
            get
            {
                return BaseObject.DZ;
            }
            set
            {
                // DZ is the grade elevation offset, as the summary says; Location is calculated by
                // GeoTapePoint.
                BaseObject.DZ = value;
            }
        }

        /// <summary>
        /// Gets the location.
        /// </summary>
        /// <value>
        /// The location.
        /// </value>
        public SqlPoint3D Location
        {
            get
            {
                // Location, LocationX, LocationY and LocationZ are read-only and come from
                // GeoTapePoint.
                return new SqlPoint3D(BaseObject.Location);
            }
        }

        /// <summary>
        /// Gets the location x.
        /// </summary>
        /// <value>
        /// The location x.
        /// </value>
        public double LocationX
        {
            get
            {
                return BaseObject.LocationX;
            }
        }

        /// <summary>
        /// Gets the location y.
        /// </summary>
        /// <value>
        /// The location y.
        /// </value>
        public double LocationY
        {
            get
            {
                return BaseObject.LocationY;
            }
        }

        /// <summary>
        /// Gets the location z.
        /// </summary>
        /// <value>
        /// The location z.
        /// </value>
        public double LocationZ
        {
            get
            {
                return BaseObject.LocationZ;
            }
        }

        /// <summary>
        /// Gets or sets the name of the tape point.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get
            {
                return BaseObject.Name;
            }
            set
            {
                BaseObject.Name = value;
            }
        }

        /// <summary>
        /// Gets or sets the description of the tape point.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description
        {
            get
            {
                return BaseObject.Description;
            }
            set
            {
                BaseObject.Description = value;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Reads the specified r.
        /// </summary>
        /// <param name="r">The r.</param>
        public void Read(BinaryReader r)
        {
            // A new GeoTapePoint is created when BaseObject has not been set yet.
            if (BaseObject == null)
                BaseObject = new GeoTapePoint();
            BaseObject.Read(r);
        }
        /// <summary>
        /// Writes the specified w.
        /// </summary>
        /// <param name="w">The w.</param>
        public void Write(BinaryWriter w)
        {
            // The bytes written must match what Read consumes.
            BaseObject.Write(w);
        }

        /// <summary>
        /// Gets a value indicating whether this instance is null.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is null; otherwise, <c>false</c>.
        /// </value>
        public bool IsNull
        {
            get
            {
                return BaseObject.IsNull;
            }
        }

        /// <summary>
        /// Gets the null instance.
        /// </summary>
        /// <value>
        /// The null instance.
        /// </value>
        [Browsable(false)]
        public static SqlGeoTapePoint Null
        {
            get
            {
                return _Null;
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return BaseObject.ToString();
        }

        /// <summary>
        /// Returns the text representing this geometry.
        /// For example, POINT(4 3) is the text representation of a point where X = 4, Y = 3.
        /// </summary>
        /// <returns></returns>
        public SqlChars AsText()
        {
            return BaseObject.AsText();
        }

        /// <summary>
        /// Parses the specified s.
        /// </summary>
        /// <param name="s">The s.</param>
        /// <returns></returns>
        public static SqlGeoTapePoint Parse(SqlString s)
        {
            // Parsing belongs to GeoTapePoint.Parse.
            return new SqlGeoTapePoint(GeoTapePoint.Parse(s));
        }
        #endregion
    }
}
