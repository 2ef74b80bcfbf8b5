/*
 * Holds one drill-hole survey reading: a depth with azimuth and zenith angles kept in degrees,
 * plus radian views. It offers in-place normalization, exact value equality, and binary and text
 * round-tripping. Both binary forms and the text form use the order depth, azimuth, zenith, so
 * readers and writers must stay in step. AngleSurveyList is a plain list of these readings with no
 * extra behavior.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using System.Data.SqlTypes;
using System.ComponentModel;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// An angle depth measurement, used in drilling and mining applications
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(AngleSurveyConverter))]
    [SpatialType(IsMining = true)]
    public struct AngleSurvey : IBinarySerialize, INullable
    {
        /// <summary>
        /// Backing fields default to 0; no setter or constructor checks or normalizes them.
        /// </summary>
        private Double _Depth;
        [Description("Depth to measurement")]
        public double Depth
        {
            get { return _Depth; }
            set { _Depth = value; }
        }

        private Double _Azimuth;
        [Description("Azimuth in degrees")]
        public double Azimuth
        {
            get { return _Azimuth; }
            set { _Azimuth = value; }
        }

        private Double _Zenith;
        [Description("Zenith in degrees")]
        public double Zenith
        {
            get { return _Zenith; }
            set { _Zenith = value; }
        }
        public AngleSurvey(double depth, double azimuthDegrees, double zenithDegrees)
        {
            _Depth = depth;
            _Azimuth = azimuthDegrees;
            _Zenith = zenithDegrees;
        }
        /// <summary>
        /// Static factory that gives the same result as the constructor.
        /// </summary>
        public static AngleSurvey Make(double depth, double azimuthDegrees, double zenithDegrees)
        {
            return new AngleSurvey(depth, azimuthDegrees, zenithDegrees);
        }
        [Description("Zenith in radians")]
        public double ZenithRadians
        {
            // Degree-to-radian conversion, e.g. 90° reads as π/2; the setter converts back and
            // stores degrees.
            get { return _Zenith / 180.0 * Math.PI; }
            set { _Zenith = value / Math.PI * 180.0; }
        }

        [Description("Azimuth in radians")]
        public double AzimuthRadians
        {
            get { return _Azimuth / 180.0 * Math.PI; }
            set { _Azimuth = value / Math.PI * 180.0; }
        }
        /// <summary>
        /// Folds zenith into [-90, 90] by moving it 180° and turning azimuth 180° each time, then
        /// wraps azimuth into [0, 360). E.g. zenith 100, azimuth 30 becomes zenith -80, azimuth
        /// 210; azimuth -30 becomes 330.
        /// </summary>
        public void Normalize()
        {
            while (_Zenith > 90.0)
            {
                _Zenith -= 180.0;
                _Azimuth += 180.0;
            }
            while (_Zenith < -90.0)
            {
                _Zenith += 180.0;
                _Azimuth -= 180.0;
            }
            while (_Azimuth < 0.0)
                _Azimuth += 360.0;
            while (_Azimuth >= 360.0)
                _Azimuth -= 360.0;
        }
        public void Assign(AngleSurvey rhs)
        {
            _Depth = rhs._Depth;
            _Azimuth = rhs._Azimuth;
            _Zenith = rhs._Zenith;
        }
        /// <summary>
        /// The length argument is stored as Depth unchanged.
        /// </summary>
        public static AngleSurvey FromLAZ(double length, double azimuthDegrees, double zenithDegrees)
        {
            return new AngleSurvey(length, azimuthDegrees, zenithDegrees);
        }
        /// <summary>
        /// Never assigned, so it holds the struct's default field values.
        /// </summary>
        public static readonly AngleSurvey _Null;

        public static AngleSurvey Null
        {
            get { return _Null; }
        }
        
        /// <summary>
        /// Built only from the three fields that == compares.
        /// </summary>
        public override int GetHashCode()
        {
            return _Azimuth.GetHashCode() + (360 * _Zenith.GetHashCode() ) + (360 * 180*_Depth.GetHashCode());
        }

        /// <summary>
        /// Only a boxed AngleSurvey can match. Comparison is exact and on raw fields, so azimuth 10
        /// and 370 are unequal unless Normalize is called first.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (obj.GetType() != typeof(AngleSurvey))
            {
                return false;
            }

            AngleSurvey target = (AngleSurvey)obj;

            return (this == target);
        }

        public static bool operator ==(AngleSurvey lhs, AngleSurvey rhs)
        {
            return lhs.Depth == rhs.Depth && lhs.Zenith == rhs.Zenith && lhs.Azimuth == rhs.Azimuth;
        }

        public static bool operator !=(AngleSurvey lhs, AngleSurvey rhs)
        {
            return (lhs.Depth != rhs.Depth || lhs.Zenith != rhs.Zenith || lhs.Azimuth != rhs.Azimuth);
        }

        #region BinarySerialization
        /// <summary>
        /// Reads three doubles (24 bytes) in the same order Write emits them.
        /// </summary>
        public void Read(BinaryReader r)
        {
            _Depth = r.ReadDouble();
            _Azimuth = r.ReadDouble();
            _Zenith = r.ReadDouble();
        }

        public void Write(BinaryWriter w)
        {
            w.Write(_Depth);
            w.Write(_Azimuth);
            w.Write(_Zenith);
        }
        /// <summary>
        /// OGC variants keep the same field order as the plain binary forms.
        /// </summary>
        public void Read(OGCBinaryReader r)
        {
            _Depth = r.ReadDouble();
            _Azimuth = r.ReadDouble();
            _Zenith = r.ReadDouble();
        }

        public void Write(OGCBinaryWriter w)
        {
            w.Write(_Depth);
            w.Write(_Azimuth);
            w.Write(_Zenith);
        }
        #endregion
        #region Serialization

        /// <summary>
        /// Returns false when no depth is found, but throws when a depth is present and an angle is
        /// missing.
        /// </summary>
        public bool FromString(StringParser sp)
        {
            if (sp.PassDouble(ref _Depth) == false)
                return false;

            if (sp.PassDouble(ref _Azimuth) == false)
                throw new SpatialVUException("Expected Azimuth in degrees");

            if (sp.PassDouble(ref _Zenith) == false)
                throw new SpatialVUException("Expected Zenith in degrees");

            return true;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            ToStringBuilder(sb);
            return sb.ToString();
        }

        /// <summary>
        /// Space-separated in the order FromString reads, so the output parses back.
        /// </summary>
        public void ToStringBuilder(StringBuilder sb)
        {
            sb.Append(NumberFormatter.ToString(_Depth));
            sb.Append(' ');
            sb.Append(NumberFormatter.ToString(_Azimuth));
            sb.Append(' ');
            sb.Append(NumberFormatter.ToString(_Zenith));
        }
        /// <summary>
        /// The false result from FromString is not checked, so text with no depth yields a survey
        /// with default fields.
        /// </summary>
        public static AngleSurvey Parse(SqlString s)
        {
            StringParser sp = new StringParser(s.Value);
            AngleSurvey a = new AngleSurvey();
            a.FromString(sp);
            return a;
        }
        
        #endregion
        #region nullable support
        /// <summary>
        /// Every instance reports non-null, Null included.
        /// </summary>
        [Browsable(false)]
        public bool IsNull
        {
            get { return false; }
        }
        #endregion
              
    }
    /// <summary>
    /// a collection of angle depth measurements.  
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]

    [SpatialType(IsMining = true)]
    public class AngleSurveyList : System.Collections.Generic.List<AngleSurvey>
    {
    }

}
