/*
 * Holds a slope region value, made of an index string, a direction and a slope, exposed as a SQL
 * Server user-defined type. It round-trips through XML as a Region element with direction, index
 * and slope attributes, which ReadXml, WriteXml, Parse and ToString share. It also round-trips
 * through a fixed binary layout used by Read and Write. A region whose slope and direction are
 * both zero counts as null.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Text;
using System.ComponentModel;

using System.Data.SqlTypes;
using System.Data.SqlClient;
using BrireLix.Spatial;

namespace BrireLix.Spatial.SqlServer {
    [Serializable, XmlSchemaProvider("MySchema"), TypeConverter(typeof(GeometryConverter)), Description("Slope region object"),SpatialType(IsMining=true)]
    public class SlopeRegion : IBinarySerialize, IXmlSerializable, System.Data.SqlTypes.INullable
    {
        private string _Index = string.Empty;
        private double _Direction = 0;
        private double _Slope = 0;

        public const string SlopeRegionKey = "Region";

        /// <summary>
        /// Name of the embedded XSD resource that MySchema loads from the assembly containing
        /// Geometry.
        /// </summary>
        private const string XsdName = "BrireLix.Spatial.OptimumShell.SlopeRegion.xsd";
        private const string XmlName = "SlopeRegion";
        private const string DirectionKey = "direction";
        private const string IndexKey = "index";
        private const string SlopeKey = "slope";


        public SlopeRegion()
        {
        }
        #region Properties

        public string Index
        {
            get { return _Index;}
            set { _Index = value; }
        }

        public double Direction
        {
            get { return _Direction; }
            set { _Direction = value; }
        }

        public double Slope
        {
            get { return _Slope; }
            set { _Slope = value; }
        }
        #endregion
        #region IXmlSerialzable

        /// <summary>
        /// Called through the XmlSchemaProvider attribute: deserializes the embedded XSD, adds it
        /// to the schema set and returns the SlopeRegion type name, which is why GetSchema can
        /// return null.
        /// </summary>
        public static XmlQualifiedName MySchema(XmlSchemaSet xs) 
        {

            XmlSerializer s = new XmlSerializer(typeof(XmlSchema));     
            XmlSchema sch;
            using (XmlTextReader tr = new XmlTextReader(typeof(Geometry).Assembly.GetManifestResourceStream(XsdName)))
            {
                sch = (XmlSchema)s.Deserialize(tr, null);
            }

            xs.XmlResolver = new XmlUrlResolver();

            xs.Add(sch);

            return new XmlQualifiedName(XmlName);
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader) 
        { 
            XmlDocument xd = new XmlDocument();
            xd.Load(reader);
            XmlElement element = xd.DocumentElement;
            ReadXml(element);
        }

        public void ReadXml(XmlNode node)
        {
            // Rejects any element not named Region; missing attributes fall back to 0 or an empty
            // index.
            if (node.Name != SlopeRegionKey) throw new SpatialVUException("Invalid SlopeRegion XML node");

            this._Direction = XmlHelper.AttributeDouble(node, DirectionKey, 0);
            this._Index = XmlHelper.Attribute(node, IndexKey, string.Empty);
            this._Slope = XmlHelper.AttributeDouble(node, SlopeKey, 0);

        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(SlopeRegionKey);

            // Values are written with the default ToString, in the order direction, index, slope.
            writer.WriteAttributeString(DirectionKey, this._Direction.ToString());
            writer.WriteAttributeString(IndexKey, this._Index.ToString());
            writer.WriteAttributeString(SlopeKey, this._Slope.ToString());
            
            writer.WriteEndElement();

        }

        public static SlopeRegion Parse(SqlString s)
        {
            XmlDocument xd = new XmlDocument();
            // Clearing the resolver keeps LoadXml from fetching external DTDs or entities named in
            // the input string.
            xd.XmlResolver = null;
            xd.LoadXml(s.Value);
            SlopeRegion sr = new SlopeRegion();
            sr.ReadXml(xd.DocumentElement);
            return sr;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // The writer must be closed before reading the builder, or buffered output may be
            // missing from the returned string.
            XmlWriter xw = XmlWriter.Create(sb);
            this.WriteXml(xw);
            xw.Close();
            return sb.ToString();
            
        }
        #endregion
        #region INullable
        public bool IsNull
        {
            get
            {
                // Index is ignored, so a region with index "A", slope 0 and direction 0 still
                // reports IsNull true, as does the default instance behind Null.
                return (this.Slope == 0 && this.Direction == 0);
            }
        }

        private static readonly SlopeRegion _Null = new SlopeRegion();
        [Browsable(false)]
        public static SlopeRegion Null
        {
            get
            {
                return _Null;
            }
        }
        #endregion
        #region IBinarySerialize

        public void Read(System.IO.BinaryReader r)
        {

            // Consumes the leading Int32 that Write emits as 0; the fields must be read in exactly
            // the order Write stores them.
            int dummy = r.ReadInt32();
            this._Direction = r.ReadDouble();
            this._Index = r.ReadString();
            this._Slope = r.ReadDouble(); 

        }

        public void Write(System.IO.BinaryWriter w)
        {

            // Layout: Int32 0, then Direction, Index as a length-prefixed string, then Slope.
            w.Write(0);
            w.Write(this._Direction);
            w.Write(this._Index);
            w.Write(this._Slope);

        }

        #endregion
    }
}
