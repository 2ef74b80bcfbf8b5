/*
 * Describes how point pairs are binned for an experimental variogram: two runs of lag intervals,
 * direction and dip sectors with tolerances, and a cylinder radius, stored as a SQL Server CLR
 * type. Lag, Direction and Dip turn a bin index into a value, and Range gives the distance that
 * both lag runs cover. Binary Read and Write share one fixed field order behind a leading version
 * integer. XML keeps every setting as an attribute of a single variogramSpec element. Strings and
 * byte arrays convert implicitly through Parse and FromBinary, and Null is one shared default
 * instance recognised by reference.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Reflection;
using Microsoft.SqlServer.Server;
using System.Xml.Schema;
using System.Data.SqlTypes;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// XmlSchemaProvider names MySchema as the static method that supplies this type's XML schema.
    /// </summary>
    [Serializable]
    [Description("Experimental variagram spec")]
    [XmlSchemaProvider("MySchema")]
    [TypeConverter(typeof(DelegatingExpandableConverter))]
    [SpatialType(IsMining = true)]
    public class VariogramSpec : IBinarySerialize, IXmlSerializable, INullable
    {
        public VariogramSpec()
        {
        }

        /// <summary>
        /// IsNull compares by reference, so only this instance is null. A freshly constructed spec
        /// with identical default values is not.
        /// </summary>
        static readonly VariogramSpec _Null = new VariogramSpec();

        private double _StartDirection;

        public double StartDirection
        {
            get { return this._StartDirection; }
            set { this._StartDirection = value; }
        }

        /// <summary>
        /// Start dip for directional variograms.
        /// </summary>
        private double _StartDip = -90;

        /// <summary>
        /// Start dip for directional variograms.
        /// </summary>
        public double StartDip
        {
            get { return this._StartDip; }
            set { this._StartDip = value; }
        }

        /// <summary>
        /// Number of lag intervals for directional variograms.
        /// </summary>
        private int _NumFirstLags = 5;

        /// <summary>
        /// Number of lag intervals for directional variograms.
        /// </summary>
        public int NumFirstLags
        {
            // Has no setter, so this count changes only through Read or ReadXml. Together with the
            // interval, it fixes where the second lag run begins.
            get { return this._NumFirstLags; }
        }

        /// <summary>
        /// Width of lag intervals for directional variograms.
        /// </summary>
        private double _FirstLagInterval = 1.0;

        /// <summary>
        /// Width of lag intervals for directional variograms.
        /// </summary>
        public double FirstLagInterval
        {
            get { return this._FirstLagInterval; }
            set { this._FirstLagInterval = value; }
        }

        private double _FirstLagTolerance = 0.5;

        public double FirstLagTolerance
        {
            get { return this._FirstLagTolerance; }
            set { this._FirstLagTolerance = value; }
        }

        /// <summary>
        /// Number of lag intervals for directional variograms.
        /// </summary>
        private int _NumSecondLags = 5;

        /// <summary>
        /// Number of lag intervals for directional variograms.
        /// </summary>
        public int NumSecondLags
        {
            // Has no setter either, so this value is set only by Read or ReadXml.
            get { return this._NumSecondLags; }
        }

        /// <summary>
        /// Width of lag intervals for directional variograms.
        /// </summary>
        private double _SecondLagInterval = 10.0;

        /// <summary>
        /// Width of lag intervals for directional variograms.
        /// </summary>
        public double SecondLagInterval
        {
            get { return this._SecondLagInterval; }
            set { this._SecondLagInterval = value; }
        }

        private double _SecondLagTolerance = 5.0;

        public double SecondLagTolerance
        {
            get { return this._SecondLagTolerance; }
            set { this._SecondLagTolerance = value; }
        }

        /// <summary>
        /// By default the tolerance is half the interval: 45 against 90.
        /// </summary>
        private double _DirectionTolerance = 45;
        private double _DirectionInterval = 90;
        /// <summary>
        /// Number of direction intervals for directional variograms.
        /// </summary>
        private int _NumDirections;

        /// <summary>
        /// Number of direction intervals for directional variograms.
        /// </summary>
        public int NumDirections
        {
            // Defaults to 0 and has no setter, so only Read or ReadXml give it another value.
            get { return this._NumDirections; }
        }

        public double DirectionTolerance
        {
            get { return this._DirectionTolerance; }
            set { this._DirectionTolerance = value; }
        }

        public double DirectionInterval
        {
            get { return this._DirectionInterval; }
            set { this._DirectionInterval = value; }
        }

        /// <summary>
        /// Defaults to 0 and is set only by Read or ReadXml.
        /// </summary>
        private int _NumDips;

        /// <summary>
        /// Number of dip intervals for directional variograms.
        /// </summary>
        public int NumDips
        {
            get { return this._NumDips; }
        }

        /// <summary>
        /// By default the tolerance is half the interval: 15 against 30.
        /// </summary>
        private double _DipTolerance = 15;
        public double DipTolerance
        {
            get { return this._DipTolerance; }
            set { this._DipTolerance = value; }
        }

        private double _DipInterval = 30;
        public double DipInterval
        {
            get { return this._DipInterval; }
            set { this._DipInterval = value; }
        }

        private double _CylinderRadius;
        public double CylinderRadius
        {
            get { return this._CylinderRadius; }
            set { this._CylinderRadius = value; }
        }

        public int TotalLags
        {
            // Number of lag bins across both runs, 5 + 5 = 10 with the defaults. Lag gives values
            // within the two runs for indexes 0 to TotalLags - 1.
            get { return _NumFirstLags + _NumSecondLags; }
        }

        /// <summary>
        /// Calculate actual direction from index
        /// </summary>
        public double Direction(int index)
        {
            // Adds half an interval, so the value sits mid-sector. With StartDirection 0 and
            // interval 90, index 0 gives 45 and index 1 gives 135.
            return _StartDirection + ((index + 0.5) * _DirectionInterval);
        }

        /// <summary>
        /// Calcaulte actual dip from index
        /// </summary>
        public double Dip(int index)
        {
            // Has no half-step offset, so index 0 returns StartDip itself. With the defaults of
            // -90 and 30, index 3 gives 0.
            return _StartDip + ((index) * _DipInterval);
        }

        /// <summary>
        /// Calculate total range of variogram
        /// </summary>
        public double Range
        {
            // Total length of both lag runs, which is 1*5 + 10*5 = 55 with the defaults.
            get { return (_FirstLagInterval * _NumFirstLags) + (_SecondLagInterval * _NumSecondLags); }
        }

        /// <summary>
        /// Calculate actual lag value from index
        /// </summary>
        public double Lag(int index)
        {
            // First-run indexes give midpoints of the fine intervals, and later indexes add
            // second-run midpoints to the end of the first run. With the defaults, index 2 gives
            // 2.5, index 5 gives 5 + 0.5*10 = 10, and index 9 gives 50. The index is not
            // bounds-checked, so values past TotalLags keep extrapolating.
            if (index < _NumFirstLags)
                return (index + 0.5) * _FirstLagInterval;
            else
                return (_FirstLagInterval * (_NumFirstLags)) + ((index - _NumFirstLags + 0.5) * _SecondLagInterval);
        }

        /// <summary>
        /// Must read fields in exactly the order Write emits them. The version integer is read and
        /// ignored.
        /// </summary>
        public virtual void Read(BinaryReader r)
        {
            r.ReadInt32(); // version
            _NumFirstLags = r.ReadInt32();
            _FirstLagInterval = r.ReadDouble();
            _FirstLagTolerance = r.ReadDouble();
            _NumSecondLags = r.ReadInt32();
            _SecondLagInterval = r.ReadDouble();
            _SecondLagTolerance = r.ReadDouble();
            _NumDirections = r.ReadInt32();
            _StartDirection = r.ReadDouble();
            _DirectionInterval = r.ReadDouble();
            _DirectionTolerance = r.ReadDouble();
            _NumDips = r.ReadInt32();
            _StartDip = r.ReadDouble();
            _DipInterval = r.ReadDouble();
            _DipTolerance = r.ReadDouble();
            _CylinderRadius = r.ReadDouble();
        }

        /// <summary>
        /// Writes five 4-byte ints (the version 0 and the four counts) and eleven 8-byte doubles,
        /// 108 bytes in all. Any change here must be mirrored in Read.
        /// </summary>
        public virtual void Write(BinaryWriter w)
        {
            w.Write(0);
            w.Write(_NumFirstLags);
            w.Write(_FirstLagInterval);
            w.Write(_FirstLagTolerance);
            w.Write(_NumSecondLags);
            w.Write(_SecondLagInterval);
            w.Write(_SecondLagTolerance);
            w.Write(_NumDirections);
            w.Write(_StartDirection);
            w.Write(_DirectionInterval);
            w.Write(_DirectionTolerance);
            w.Write(_NumDips);
            w.Write(_StartDip);
            w.Write(_DipInterval);
            w.Write(_DipTolerance);
            w.Write(_CylinderRadius);
        }

        public byte[] AsBinary()
        {
            using (var ms = new MemoryStream())
            using (var w = new BinaryWriter(ms))
            {
                Write(w);
                // ToArray returns only the written data.
                return ms.ToArray();
            }
        }

        /// <summary>
        /// A null buffer yields a new default spec, not the shared Null instance, so IsNull is
        /// false for it.
        /// </summary>
        public static VariogramSpec FromBinary(byte[] buffer)
        {
            if (buffer == null) return new VariogramSpec();
            return VariogramSpec.FromBinary(new BinaryReader(new MemoryStream(buffer)));
        }

        public static VariogramSpec FromBinary(BinaryReader r)
        {
            VariogramSpec vg = new VariogramSpec();
            vg.Read(r);
            return vg;
        }

        [Browsable(false)]
        public virtual bool IsNull { get { return ReferenceEquals(this, _Null); } }

        public virtual void ToStringBuilder(StringBuilder sb)
        {
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                WriteXml(writer);
                writer.Close();
            }
        }
        /// <summary>
        /// Reading s.Value throws SqlNullValueException when the SqlString is SQL null.
        /// </summary>
        public static VariogramSpec Parse(SqlString s)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(s.Value)))
            {
                VariogramSpec geo = new VariogramSpec();
                geo.ReadXml(reader);
                reader.Close();
                return geo;
            }
        }

        [Browsable(false)]
        public static VariogramSpec Null { get { return _Null; } }

        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            ToStringBuilder(sb);
            return sb.ToString();
        }

        /// <summary>
        /// The string converts implicitly to SqlString and then goes through Parse, so it must
        /// contain a variogramSpec element.
        /// </summary>
        public static implicit operator VariogramSpec(string str)
        {
            return Parse(str);
        }

        public static explicit operator byte[](VariogramSpec vg)
        {
            return vg.AsBinary();
        }
        /// <summary>
        /// A null array gives a default spec through FromBinary.
        /// </summary>
        public static implicit operator VariogramSpec(byte[] buffer)
        {
            return VariogramSpec.FromBinary(buffer);
        }
        #region XmlSerialization Helpers

        /// <summary>
        /// Loads the embedded XSD from the assembly that holds Geometry, adds it to the set and
        /// returns the type name that the XmlSchemaProvider attribute refers to.
        /// </summary>
        public static XmlQualifiedName MySchema(XmlSchemaSet xs)
        {
            XmlSerializer s = new XmlSerializer(typeof(XmlSchema));
            XmlSchema schema;
            using (Stream stream = typeof(Geometry).Assembly.GetManifestResourceStream("BrireLix.Spatial.Variogram.xsd"))
            using (XmlTextReader xr = new XmlTextReader(stream))
            {
                schema = (XmlSchema)s.Deserialize(xr);
            }
            xs.XmlResolver = new XmlUrlResolver(); xs.Add(schema);
            return new XmlQualifiedName("variogram");
        }
        public XmlSchema GetSchema() { return null; }
        /// <summary>
        /// The current element must be variogramSpec, or SpatialVUException is thrown. Unknown
        /// attributes are skipped and absent ones keep their current values, which are the field
        /// defaults on a fresh instance.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            if (!reader.IsStartElement("variogramSpec"))
                throw new SpatialVUException("Expected variogramSpec");
            for (int i = 0; i < reader.AttributeCount; i++)
            {
                reader.MoveToAttribute(i);
                switch (reader.LocalName)
                {
                    // Count attributes are parsed as integers with XmlConvert, while the other
                    // settings go through NumberFormatter as doubles.
                    case "numFirstLags": _NumFirstLags = XmlConvert.ToInt32(reader.Value); break;
                    case "firstLagInterval": _FirstLagInterval = NumberFormatter.StringToDouble(reader.Value); break;
                    case "firstLagTolerance": _FirstLagTolerance = NumberFormatter.StringToDouble(reader.Value); break;
                    case "numSecondLags": _NumSecondLags = XmlConvert.ToInt32(reader.Value); break;
                    case "secondLagInterval": _SecondLagInterval = NumberFormatter.StringToDouble(reader.Value); break;
                    case "secondLagTolerance": _SecondLagTolerance = NumberFormatter.StringToDouble(reader.Value); break;
                    case "startDirection": _StartDirection = NumberFormatter.StringToDouble(reader.Value); break;
                    case "directionInterval": _DirectionInterval = NumberFormatter.StringToDouble(reader.Value); break;
                    case "directionTolerance": _DirectionTolerance = NumberFormatter.StringToDouble(reader.Value); break;
                    case "numDirections": _NumDirections = XmlConvert.ToInt32(reader.Value); break;
                    case "startDip": _StartDip = NumberFormatter.StringToDouble(reader.Value); break;
                    case "dipInterval": _DipInterval = NumberFormatter.StringToDouble(reader.Value); break;
                    case "dipTolerance": _DipTolerance = NumberFormatter.StringToDouble(reader.Value); break;
                    case "numDips": _NumDips = XmlConvert.ToInt32(reader.Value); break;
                    case "cylinderRadius": _CylinderRadius = NumberFormatter.StringToDouble(reader.Value); break;
                }
            }
            // The settings are all attributes, so the element is passed over whole, empty or not.
            reader.MoveToElement();
            reader.Skip();
        }

        public void WriteXml(XmlWriter writer)
        {
            // The attribute names match the names ReadXml looks for.
            writer.WriteStartElement("variogramSpec");
            writer.WriteAttributeString("firstLagInterval", NumberFormatter.ToString(_FirstLagInterval));
            writer.WriteAttributeString("firstLagTolerance", NumberFormatter.ToString(_FirstLagTolerance));
            writer.WriteAttributeString("numFirstLags", NumberFormatter.ToString((double)_NumFirstLags));
            writer.WriteAttributeString("secondLagInterval", NumberFormatter.ToString(_SecondLagInterval));
            writer.WriteAttributeString("secondLagTolerance", NumberFormatter.ToString(_SecondLagTolerance));
            writer.WriteAttributeString("numSecondLags", NumberFormatter.ToString((double)_NumSecondLags));
            writer.WriteAttributeString("startDirection", NumberFormatter.ToString(_StartDirection));
            writer.WriteAttributeString("directionInterval", NumberFormatter.ToString(_DirectionInterval));
            writer.WriteAttributeString("directionTolerance", NumberFormatter.ToString(_DirectionTolerance));
            writer.WriteAttributeString("numDirections", NumberFormatter.ToString((double)_NumDirections));
            writer.WriteAttributeString("startDip", NumberFormatter.ToString(_StartDip));
            writer.WriteAttributeString("dipInterval", NumberFormatter.ToString(_DipInterval));
            writer.WriteAttributeString("dipTolerance", NumberFormatter.ToString(_DipTolerance));
            writer.WriteAttributeString("numDips", NumberFormatter.ToString((double)_NumDips));
            writer.WriteAttributeString("cylinderRadius", NumberFormatter.ToString(_CylinderRadius));
            writer.WriteEndElement();
        }
        #endregion
    }
}
