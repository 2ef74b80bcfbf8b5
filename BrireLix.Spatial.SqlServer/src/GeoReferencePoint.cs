/*
 * Stores a point given either as a base location plus an offset, or as an offset applied to a
 * named tape or point in a GeoTapeSet, and keeps the derived Location in a field. Setting
 * BaseLocation or Offset recomputes Location with no set, which gives BaseLocation + Offset;
 * Calculate with a set resolves the named reference. The same fields are written as attributes of
 * a GeoReferencePoint XML element and as a binary record, and ToString and Parse go through the
 * XML form. Reading either form restores Location as stored instead of recomputing it.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Xml;
using System.Reflection;
using System.IO;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Data.SqlTypes;

namespace BrireLix.Spatial.SqlServer
{
    [Serializable()]
    [System.Xml.Serialization.XmlSchemaProvider("MySchema")]
    [Description("GeoReferencePoint")]
    public class GeoReferencePoint : IBinarySerialize, System.Xml.Serialization.IXmlSerializable, INullable
    {
        SPoint3D _Location;
        SPoint3D _BaseLocation;
        SPoint3D _Offset;
        double _GradeElevation;
        bool _HasGradeElevation;

        string _ReferencedPoint = "";

        public GeoReferencePoint() { }

        /// <summary>
        /// Shared null value; the BaseLocation setter also runs Calculate, so its Location becomes
        /// SPoint3D.Null plus a default offset.
        /// </summary>
        private static readonly GeoReferencePoint _Null = new GeoReferencePoint() { BaseLocation = SPoint3D.Null };

        /// <summary>
        /// There is a flaw.
        /// On surface, the TAPE offset is Location - BaseLocation and the TAPE BaseLocation is BaseLocation
        /// Below surface, the TAPE offset is Location
        /// </summary>
        public SPoint3D Location
        {
            // Read-only here; assigned only by Calculate, ReadXml and Read.
            get { return _Location; }
        }

        public SPoint3D BaseLocation
        {
            get { return _BaseLocation; }
            set
            {
                _BaseLocation = value;
                Calculate(null);
            }
        }

        public string ReferencedPoint
        {
            get { return _ReferencedPoint; }
            set { _ReferencedPoint = value; }
        }

        /// <summary>
        /// Gets or sets the app. current value of the TAPE
        /// </summary>
        public SPoint3D Offset
        {
            get { return _Offset; }
            set
            {
                _Offset = value;
                Calculate(null);
            }
        }

        public double GradeElevation
        {
            get { return _GradeElevation; }
            set { _GradeElevation = value; }
        }

        public bool HasGradeElevation
        {
            get { return _HasGradeElevation; }
            set { _HasGradeElevation = value; }
        }

        public void Calculate(GeoTapeSet set)
        {
            // Cleared first, so when a tape name finds no tape, Location ends at default(SPoint3D)
            // and BaseLocation is left unchanged.
            this._Location = default(SPoint3D);

            if (!string.IsNullOrEmpty(_ReferencedPoint) && set != null)
            {
                // A reference starting with 'T' names a tape: Location is the offset mapped
                // through that tape, and BaseLocation is overwritten with the same value. Other
                // names are looked up as points.
                if (_ReferencedPoint[0] == 'T')
                {
                    GeoTape tape = set.FindTape(_ReferencedPoint);

                    if (tape != null)
                    {
                        _Location = tape.MapCoordinates(_Offset);
                        _BaseLocation = _Location;
                        return;
                    }
                }
                else
                {
                    GeoTapePoint point = set.FindPoint(_ReferencedPoint);

                    if (point != null)
                    {
                        // BaseLocation follows the found point, so later setter calls, which pass
                        // no set, keep using that point's location.
                        _BaseLocation = point.Location;
                        _Location = point.Location + Offset;
                        return;
                    }
                    else
                    {
                        // Unknown point name: falls back to the stored base location plus the
                        // offset.
                        _Location = _BaseLocation + Offset;
                    }
                }
            }
            else
            {
                this._Location = this._BaseLocation + this._Offset;
            }
        }

        #region IXmlSerializable Members

        /// <summary>
        /// Adds the XSD embedded in the assembly holding Geometry to the set and returns the
        /// unqualified type name; the XmlSchemaProvider attribute names this method.
        /// </summary>
        public static System.Xml.XmlQualifiedName MySchema(System.Xml.Schema.XmlSchemaSet xs)
        {
            XmlSerializer S=new XmlSerializer(typeof(XmlSchema));
            XmlSchema schema;
            using (Stream st = typeof(Geometry).Assembly.GetManifestResourceStream("BrireLix.Spatial.Underground.GeoReferencePoint.xsd"))
            using (XmlTextReader xr = new XmlTextReader(st))
            {
                schema = (XmlSchema)S.Deserialize(xr, null);
            }
            xs.XmlResolver = new System.Xml.XmlUrlResolver();
            xs.Add(schema);
            return new XmlQualifiedName("GeoReferencePoint");
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            System.Xml.XmlDocument d = new System.Xml.XmlDocument();
            d.Load(reader);

            System.Xml.XmlElement elt = d.DocumentElement;
            // Accepts either a GeoReferencePoint root or a wrapper whose direct child is
            // GeoReferencePoint.
            System.Xml.XmlElement inner = elt["GeoReferencePoint"];
            if (inner != null)
                elt = inner;
            ReadXml(elt);
        }

        public void ReadXml(XmlNode elt)
        {
            if (elt.Name != "GeoReferencePoint")
                throw new SpatialVUException("Invalid GeoReferencePoint XML node");

            this._ReferencedPoint = XmlHelper.Attribute(elt, "point", "");

            // Missing attributes fall back to '', '0 0 0', 0.0 and false; Location is taken as
            // written, not recomputed from base and offset.
            this._BaseLocation.FromString(new StringParser(XmlHelper.Attribute(elt, "baselocation", "0 0 0")));
            this._Location.FromString(new StringParser(XmlHelper.Attribute(elt, "location", "0 0 0")));
            this._Offset.FromString(new StringParser(XmlHelper.Attribute(elt, "tapeOffset", "0 0 0")));

            this._GradeElevation = XmlHelper.AttributeDouble(elt, "gradeElevation", 0.0);
            this._HasGradeElevation = XmlHelper.AttributeBool(elt, "hasGradeElevation", false);
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("GeoReferencePoint");
            writer.WriteAttributeString("point", this._ReferencedPoint);

            writer.WriteAttributeString("baselocation", this._BaseLocation.ToString());
            writer.WriteAttributeString("location", this._Location.ToString());
            writer.WriteAttributeString("tapeOffset", this._Offset.ToString());

            writer.WriteAttributeString("gradeElevation", NumberFormatter.ToString(this._GradeElevation));
            writer.WriteAttributeString("hasGradeElevation", _HasGradeElevation.ToString());

            writer.WriteEndElement();
        }

        #endregion

        #region IBinarySerialize Members

        public void Read(BinaryReader r)
        {
            // A leading count above zero means a base location follows the name; with zero or
            // less, _BaseLocation keeps its current value. The field order must match Write
            // exactly.
            int extended = r.ReadInt32();
            _ReferencedPoint = r.ReadString();

            if (extended > 0)
            {
                _BaseLocation.Read(r);
            }

            _Location.Read(r);
            _Offset.Read(r);
            _GradeElevation = r.ReadDouble();
            _HasGradeElevation = r.ReadBoolean();
        }

        public void Write(BinaryWriter w)
        {
            // Always writes 1, so every record written here carries the base location that Read
            // expects when the count is positive.
            w.Write(1);
            w.Write(this._ReferencedPoint);

            _BaseLocation.Write(w);

            _Location.Write(w);
            _Offset.Write(w);
            w.Write(_GradeElevation);
            w.Write(_HasGradeElevation);
        }

        #endregion

        #region INullable Members

        public bool IsNull
        {
            // Null only when there is no reference name and Location itself is null.
            get { return (_ReferencedPoint == "" && _Location.IsNull); }
        }
        [Browsable(false)]
        public static GeoReferencePoint Null
        {
            get { return _Null; }
        }

        #endregion

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            this.ToStringBuilder(sb);

            return sb.ToString();
        }

        public SqlChars AsText()
        {
            return new SqlChars(ToString());
        }

        public void ToStringBuilder(System.Text.StringBuilder sb)
        {
            // XmlWriter.Create with default settings may emit an XML declaration first; Parse
            // reads the text back through XmlDocument.LoadXml.
            using (XmlWriter w = XmlWriter.Create(sb))
            {
                this.WriteXml(w);
                w.Close();
            }
        }

        public static GeoReferencePoint Parse(SqlString s)
        {
            XmlDocument d = new XmlDocument();
            // With no resolver, external resources referenced by the text are not resolved;
            // s.Value throws for SqlString.Null.
            d.XmlResolver = null;
            d.LoadXml(s.Value);

            GeoReferencePoint server = new GeoReferencePoint();

            server.ReadXml(d.DocumentElement);

            return server;
        }
    }
}
