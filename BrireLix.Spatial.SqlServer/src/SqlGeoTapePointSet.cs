using System;
using System.ComponentModel;
using System.Data.SqlTypes;

using System.IO;
using System.Xml.Serialization;
using Microsoft.SqlServer.Server;
using System.Xml.Schema;
using System.Data.SqlTypes;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// The geotape point set is used to group survey names among events. Typically the point set scope represents through which device
    /// the survey event was measured.
    /// </summary>
    [Serializable]
    [Microsoft.SqlServer.Server.SqlUserDefinedType(Microsoft.SqlServer.Server.Format.UserDefined, MaxByteSize = -1)]
    [XmlSchemaProvider("MySchema")]
    [DescriptionAttribute("GeoTapePointSet")]
    public class SqlGeoTapePointSet : IBinarySerialize, INullable, Microsoft.SqlServer.Server.IBinarySerialize
    {
        /// <summary>
        /// A point set wrapper. This field stays null after the parameterless constructor.
        /// </summary>
        public GeoTapePointSet BaseObject;
        #region Constructors
        /// <summary>
        /// Creates an empty survey point set.
        /// </summary>
        public SqlGeoTapePointSet()
            : base()
        {
        }
        /// <summary>
        /// Creates a survey point set wrapping the given point set.
        /// </summary>
        public SqlGeoTapePointSet(GeoTapePointSet set)
        {
            // Wraps set without copying it.
            BaseObject = set;
        }
        #endregion

        #region Default Object
        /// <summary>
        /// Shared instance returned by Null; mutating it through Name, Tape or PlanePoint affects
        /// every user.
        /// </summary>
        static readonly SqlGeoTapePointSet _Null = new SqlGeoTapePointSet( GeoTapePointSet.Null );
        #endregion
        #region Properties
        /// <summary>
        /// Gets the name of this survey.
        /// </summary>
        /// <value>
        /// The type of the survey.
        /// </value>
        public string Name
        {
            get { return BaseObject.Name; }
            set { 
                BaseObject.Name = value; 
            }
        }

        /// <summary>
        /// Gets the point count.
        /// </summary>
        /// <value>
        /// The point count.
        /// </value>
        public int PointCount
        {
            get
            {
                return BaseObject.PointCount;
            }
        }

        /// <summary>
        /// Gets the nth point in the geotape
        /// </summary>
        /// <param name="index">The zero-based index of the point to retrieve.</param>
        /// <returns></returns>
        public SqlGeoTapePoint GetPointN(int index)
        {
            // Zero-based, as the doc comment says; range checks are done by GeoTapePointSet.
            return new SqlGeoTapePoint(BaseObject.GetPointN(index));
        }

        /// <summary>
        /// Finds the point with the specified name in the geotape.
        /// </summary>
        /// <param name="name">The name of the point to find (case sensitive).</param>
        /// <returns>A geotape point with the matching point name, or Null if no such point could be found.</returns>
        public SqlGeoTapePoint FindPoint(string name)
        {
            // The match is case sensitive. A miss yields a wrapper whose IsNull is true, according
            // to the doc comment.
            return new SqlGeoTapePoint(BaseObject.FindPoint(name));
        }

        /// <summary>
        /// 
        /// Gets or sets the geo tape that tags are referenced to.
        /// 
        /// </summary>
        /// <value>
        /// The tape.
        /// </value>
        public SqlGeoTape Tape
        {
            get { 
                // A new SqlGeoTape wrapper is made on every get.
                return new SqlGeoTape(BaseObject.Tape); 
            }
            set { 
                // Assigning a null value throws here because value.BaseObject is read.
                BaseObject.Tape = value.BaseObject; 
            }
        }

        /// <summary>
        /// Gets or sets the plane point that lets tag points be based off a planar location.
        /// </summary>
        /// <value>
        /// The plane point.
        /// </value>
        public SqlGeoReferencePoint PlanePoint
        {
            get
            {
                return new SqlGeoReferencePoint(BaseObject.PlanePoint);
            }
            set
            {
                // Assigning a null value throws here because value.BaseObject is read.
                BaseObject.PlanePoint = value.BaseObject;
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
            // A new GeoTapePointSet is created when BaseObject has not been set yet.
            if (BaseObject == null)
                BaseObject = new GeoTapePointSet();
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
        public static SqlGeoTapePointSet Null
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
        public static SqlGeoTapePointSet Parse(SqlString s)
        {
            // Parsing belongs to GeoTapePointSet.Parse.
            return new SqlGeoTapePointSet(GeoTapePointSet.Parse(s));
        }
        #endregion

    }
}
