/*
 * Groups tape-located points that share one tape and one plane reference point, and keeps each
 * point's Set pointing back at this object so that the point's Calculate can reach them. Adding a
 * point to Points or assigning Tape sets that back-reference, and Calculate forwards to every
 * point. Like GeoTapePoint, it serializes to XML, with the plane point and each point nested
 * inside, and to a versioned binary layout.
 */
namespace BrireLix.Spatial.SqlServer
{
    using System;
    using System.ComponentModel;
    using System.Data.SqlTypes;
    using System.IO;
    using System.Text;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [XmlSchemaProvider("MySchema"), Serializable]
    [Description("GeoTapePointSet")]
    public class GeoTapePointSet : IBinarySerialize, IXmlSerializable, INullable
    {
        public String Name { get; set; } = "";

        private GeoTape _Tape;

        private BindingList<GeoTapePoint> _Points = new BindingList<GeoTapePoint>();
        public BindingList<GeoTapePoint> Points
        { get { return _Points; } }

        public int PointCount
        { get { return _Points.Count; } }

        public GeoTapePoint GetPointN(int index)
        { return _Points[index]; }

        /// <summary>
        /// Returns the first point whose name matches ignoring case under the current culture, or
        /// null when none does.
        /// </summary>
        public GeoTapePoint FindPoint(string name)
        { 
            foreach (GeoTapePoint gtp in _Points)
                if (String.Compare(name, gtp.Name, true) == 0)
                    return gtp;

            return null;
        }

        /// <summary>
        /// Only points marked dirty do any work, and each needs Tape and PlanePoint to be assigned.
        /// </summary>
        public void Calculate()
        {
            foreach (GeoTapePoint gtp in _Points)
                gtp.Calculate();
        }

        /// <summary>
        /// Reassigning Set resets every point's cached location to the new tape's start without
        /// marking the point dirty.
        /// </summary>
        public GeoTape Tape { get { return _Tape; } set { _Tape = value; foreach (GeoTapePoint gtp in _Points) gtp.Set = this; } }

        private GeoReferencePoint _PlanePoint = new GeoReferencePoint();
        public GeoReferencePoint PlanePoint
        {
            get { return _PlanePoint; }
            set { _PlanePoint = value; }
        }

        public GeoTapePointSet()
        {
            _Points.ListChanged += Points_ListChanged;
        }

        public static XmlQualifiedName MySchema(XmlSchemaSet xs)
        {
            XmlSerializer sr = new XmlSerializer(typeof(XmlSchema));
            using (Stream stream = typeof(Geometry).Assembly.GetManifestResourceStream("BrireLix.Spatial.Underground.GeoTapePointSet.xsd"))
            using (var textReader = new XmlTextReader(stream))
            {
                XmlSchema Model = (XmlSchema)sr.Deserialize(textReader, null);
                xs.XmlResolver = new XmlUrlResolver();
                xs.Add(Model);
            }

            return new XmlQualifiedName("GeoTapePointSet");
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(reader);
            XmlElement elt = doc.DocumentElement;

            ReadXml(elt);
        }
        public void ReadXml(XmlNode elt)
        {
            if (elt.Name != "GeoTapePointSet")
                throw new SpatialVUException("Invalid GeoTapePointSet XML node");

            Name = XmlHelper.Attribute(elt, "name", "");
            GeoTapePoint gtp;

            // Without a GeoReferencePoint child, the existing plane point is kept unchanged.
            XmlNode ep = elt.SelectSingleNode("GeoReferencePoint");
            if (ep != null)
            {
                _PlanePoint.ReadXml(ep);
            }

            XmlNodeList epRP = elt.SelectNodes("GeoTapePoint");
            // Points are replaced, not merged.
            _Points.Clear();
            foreach (XmlElement e in epRP)
            {
                gtp = new GeoTapePoint();
                // Set is assigned before reading, so its location reset happens first and the
                // location from XML then overwrites it; the Add below finds Set already correct.
                gtp.Set = this;
                gtp.ReadXml(e);
                _Points.Add(gtp);
            }

        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("GeoTapePointSet");
            writer.WriteAttributeString("name", Name);
            _PlanePoint.WriteXml(writer);
            foreach (GeoTapePoint gtp in _Points)
            {
                gtp.WriteXml(writer);
            }
            writer.WriteEndElement();
        }


        public void Read(System.IO.BinaryReader r)
        {
            int version = r.ReadInt32();	// the version

            Name = r.ReadString();
            // Version 1 data has no plane point, so the current one is kept; each point then reads
            // its own versioned block.
            if (version > 1)
                _PlanePoint.Read(r);

            int count = r.ReadInt32();
            _Points.Clear();

            for (int i = 0; i < count; i++)
            {
                GeoTapePoint gtp = new GeoTapePoint();
                gtp.Set = this;
                gtp.Read(r);
                _Points.Add(gtp);
            }
        }

        public void Write(System.IO.BinaryWriter w)
        {
            // Read expects a plane point only when this value is above 1.
            w.Write((Int32)2);		// the version
            w.Write(Name);
            _PlanePoint.Write(w);
            w.Write(_Points.Count);
            foreach (GeoTapePoint gtp in _Points)
                gtp.Write(w);
        }

        public bool IsNull
        {
            get
            {
                // Ignores the plane point: an unnamed set with no points counts as null.
                return (Name == "") && (_Points.Count == 0);
            }
        }

        /// <summary>
        /// Satisfies IsNull because a new set has an empty name and no points.
        /// </summary>
        private static readonly GeoTapePointSet _Null = new GeoTapePointSet();

        [System.ComponentModel.Browsable(false)] // prevent SQL attempt to include property in schema 
        public static GeoTapePointSet Null => _Null;
        

        public override String ToString()
        {
            StringBuilder builder = new StringBuilder();
            ToStringBuilder(builder);
            return builder.ToString();
        }

        public SqlChars AsText()
        {
            return new SqlChars(this.ToString());
        }

        public void ToStringBuilder(StringBuilder sb)
        {
            using (var writer = XmlWriter.Create(sb))
            {
                WriteXml(writer);
                writer.Close();
            }
        }


        /// <summary>
        /// Inverse of ToString; each point is linked to the new set while reading.
        /// </summary>
        public static GeoTapePointSet Parse(SqlString s)
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            xDoc.LoadXml(s.Value);
            GeoTapePointSet gtp = new GeoTapePointSet();
            gtp.ReadXml(xDoc.DocumentElement);
            return gtp;
        }

        private void Points_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Only additions are handled; a removed point keeps its Set reference to this object.
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                if (_Points[e.NewIndex].Set != this)
                    _Points[e.NewIndex].Set = this;
            }
        }
    }
}
