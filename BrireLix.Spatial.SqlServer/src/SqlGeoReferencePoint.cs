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
    /// A point described using a three dimensional location. The location can also be based off other points
    /// creating a two dimensional offset.
    /// </summary>
    [Serializable]
    [Microsoft.SqlServer.Server.SqlUserDefinedType(Microsoft.SqlServer.Server.Format.UserDefined, MaxByteSize = -1)]
    [XmlSchemaProvider("MySchema")]
    [DescriptionAttribute("GeoReferencePoint")]
    public class SqlGeoReferencePoint : IBinarySerialize, INullable, Microsoft.SqlServer.Server.IBinarySerialize
    {
        /// <summary>
        /// Every member delegates to this field. It stays null after the parameterless constructor
        /// until something assigns it.
        /// </summary>
        public GeoReferencePoint BaseObject;

        #region Constructors
        /// <summary>
        /// Creates an empty GeoReferencePoint.
        /// </summary>
        public SqlGeoReferencePoint()
            : base()
        {
        }
        /// <summary>
        /// Wraps pt without copying it.
        /// </summary>
        public SqlGeoReferencePoint(GeoReferencePoint pt)
        {
            BaseObject = pt;
        }
        #endregion

        #region Default Object
        /// <summary>
        /// Created once and shared by every caller of Null. Mutating it through Offset or
        /// GradeElevation would change the value Null returns from then on.
        /// </summary>
        private static readonly SqlGeoReferencePoint _Null = new SqlGeoReferencePoint(GeoReferencePoint.Null);
        #endregion

        #region Properties
        public SqlPoint3D Location
        {
            get
            {
                // Location may differ from BaseLocation when an offset from a referenced point
                // applies; GeoReferencePoint does the calculation.
                return new SqlPoint3D(BaseObject.Location);
            }
        }

        public SqlPoint3D BaseLocation
        {
            get
            {
                return new SqlPoint3D(BaseObject.BaseLocation);
            }
        }

        public string ReferencedPoint
        {
            get
            {
                // The referenced point is stored only as a name string, not as a point.
                return BaseObject.ReferencedPoint;
            }
        }

        public SqlPoint3D Offset
        {
            get
            {
                return new SqlPoint3D(BaseObject.Offset);
            }
            set
            {
                // A null value throws here, because value.BaseObject is read before assigning.
                BaseObject.Offset = value.BaseObject;
            }
        }

        public double GradeElevation
        {
            get
            {
                return BaseObject.GradeElevation;
            }
            set
            {
                // Setting the grade elevation does not set HasGradeElevation in this method; that
                // flag has its own setter.
                BaseObject.GradeElevation = value;
            }
        }

        public bool HasGradeElevation
        {
            get
            {
                return BaseObject.HasGradeElevation;
            }
            set
            {
                BaseObject.HasGradeElevation = value;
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
            // A new GeoReferencePoint is created when BaseObject has not been set yet.
            if (BaseObject == null)
                BaseObject = new GeoReferencePoint();
            BaseObject.Read(r);
        }
        /// <summary>
        /// Writes the specified w.
        /// </summary>
        /// <param name="w">The w.</param>
        public void Write(BinaryWriter w)
        {
            // The bytes written must stay in step with Read, because they form the stored column
            // value.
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
        public static SqlGeoReferencePoint Null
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
        public static SqlGeoReferencePoint Parse(SqlString s)
        {
            // Parsing rules belong to GeoReferencePoint.Parse.
            return new SqlGeoReferencePoint(GeoReferencePoint.Parse(s));
        }
        #endregion
    }
}
