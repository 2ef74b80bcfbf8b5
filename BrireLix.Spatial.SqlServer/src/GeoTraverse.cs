using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.IO;
using System.Data.SqlTypes;
using System.ComponentModel;
using Microsoft.SqlServer.Server;
#if SELF_CONTAINED_APP
using pt.algorithms;
#else
using BrireLix.Algorithms;
#endif
namespace BrireLix.Spatial.SqlServer
{
    /*
    Uses xsd

    <schema attributeFormDefault="unqualified" elementFormDefault="qualified">
        <element name="GeoTraverse">
            <complexType id="geo_traverse">
                <all>
                    <element name="Segment" type="geo_traverse_segment"  minOccurs="0" maxOccurs="unbounded"></element>
                </all>
            </complexType>
        </element>
        <complexType id="geo_traverse_segment">
            <attribute name="from" use="required" type="string" />
            <attribute name="to" use="required" type="string" />
        </complexType>
    </schema>
    */

    [Serializable]
    [XmlSchemaProvider("MySchema")]
    [System.ComponentModel.Description("Geological Traverse")]
    [SpatialType(IsMining=true)]
    public partial class GeoTraverse : BoundedGeometry, IVertexEnumerable, IVertexEditable, IVertexSnapable, IXmlSerializable
    {
        private bool isNull = true;

        private BindingList<TraverseSegment> segments = new BindingList<TraverseSegment>();

        public GeoTraverse()
        {
        }

        public override int Dimension
        {
            get { return 3; }
        }

        public override int SRID
        {
            get { return (base.SRID); }
            set { base.SRID = value; }
        }

        #region IXmlSerializable Members
        public static System.Xml.XmlQualifiedName MySchema(System.Xml.Schema.XmlSchemaSet xs)
        {
            XmlSerializer xsers = new XmlSerializer(typeof(XmlSchema));
            XmlSchema s = (XmlSchema)xsers.Deserialize(new XmlTextReader(typeof(Geometry).Assembly.GetManifestResourceStream("BrireLix.Spatial.Underground.GeoTraverse.xsd")));
            xs.XmlResolver = new XmlUrlResolver();
            xs.Add(s);
            return new XmlQualifiedName("GeoTraverse");
        }

        public XmlSchema GetSchema()
        {
            return (null);
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(reader);
            XmlElement elt = doc.DocumentElement;
            ReadXml(elt);
        }

        public void ReadXml(System.Xml.XmlNode elt)
        {
            if (elt.Name != "GeoTraverse")
                throw new SpatialVUException("Invalid GeoTraverse XML node");
            XmlNodeList xl = elt.SelectNodes("Segment");
            segments.Clear(); // Don't need segments.Dirty()
            foreach (XmlNode xn in xl)
            {
                segments.Add(new TraverseSegment(SPoint3D.Parse(new SqlString(XmlHelper.Attribute(xn, "from", ""))),SPoint3D.Parse(new SqlString(XmlHelper.Attribute(xn, "to","")))));
            }
            isNull = false;
        }

        private static Geometry ParseGeometryNode(System.Xml.XmlNode a, string b)
        {
            System.Xml.XmlNode c = a.SelectSingleNode(b);
            if (c == null)
                return (null);
            return Geometry.FromWKT(c.InnerText);
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("GeoTraverse");
            foreach (TraverseSegment ts in segments)
            {
                writer.WriteStartElement("Segment");
                writer.WriteAttributeString("from", ts.From.ToString());
                writer.WriteAttributeString("to", ts.To.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
        #endregion

        #region GeoTRAVERSE Methods
        public BindingList<TraverseSegment> Segments
        {
            get { return (segments); }
        }

        public override GeometryTypeCode GeometryCode
        {
            get { return (GeometryTypeCode.GEOTRAVERSE); }
        }

        public void AddSegment(SPoint3D from, SPoint3D to)
        {
            segments.Add(new TraverseSegment(from, to));
            isNull = false;
            _BoundsDirty = true;
        }

        public void InsertSegment(int index, SPoint3D from, SPoint3D to)
        {
            segments.Insert(index, new TraverseSegment(from, to));
            _BoundsDirty = true;
        }

        public void RemoveSegment(int index)
        {
            segments.RemoveAt(index);
            _BoundsDirty = true;
        }

        public void Clear()
        {
            segments.Clear();
            _BoundsDirty = true;
        }

        public SPoint3D GetSegmentFrom(int index)
        {
            return (segments[index].From);
        }

        public SPoint3D GetSegmentTo(int index)
        {
            return (segments[index].To);
        }

        public void SetSegmentFrom(int index, SPoint3D val)
        {
            segments[index].From = val;
            _BoundsDirty = true;
        }

        public void SetSegmentTo(int index, SPoint3D val)
        {
            segments[index].To = val;
            _BoundsDirty = true;
        }

        public void SetSegment(int index, SPoint3D from, SPoint3D to)
        {
            segments[index].From = from;
            segments[index].To = to;
            _BoundsDirty = true;
        }

        /// <summary>
        /// Description:  Convert on the fly to a LineString.  Or we could not store it as LineString, but only as TraverseSegment.
        /// We'll evaluate a linestring every time.
        /// </summary>
        /// <returns></returns>
        public override bool ComputeBounds()
        {
            if (segments.Count > 0)
            {
                _Bounds = ToLineString().Bounds();
                return (true);
            }
            else
            {
                _Bounds = BoundingBox.Null;
                return (false);
            }
        }

        /// <summary>
        /// 1-based index for geometry
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override Geometry GeometryN(int index)
        {
            index--;
            TraverseSegment s = segments[index];
            return MakeSame(new LineStringZ(new SPoint3D[] { s.From, s.To }));
        }

        public override int NumGeometries()
        {
            return (segments.Count);
        }

        public override Geometry ToLineString()
        {
            MultiLineStringZ s = new MultiLineStringZ();
            for (int i = 0; i < segments.Count; i++)
            {
                s.Add(GeometryN(i + 1) as LineStringZ);
            }
            return MakeSame(s);
        }
        #endregion

        #region GEOMETRY Methods
        public override void Read(System.IO.BinaryReader rr)
        {
            OGCBinaryReader r = new OGCBinaryReader(rr, false);
            ReadOGC(r);
            r.ReadAttributes(this);
        }

        public override void ReadOGC(OGCBinaryReader r)
        {
            r.ExpectGeometryTypeCode(GeometryCode);
            int i, numSegs = r.ReadInt32();
            segments.Clear(); 
            for (i = 0; i < numSegs; i++)
            {
                TraverseSegment s = new TraverseSegment();
                s.From.Read(r);
                s.To.Read(r);
                segments.Add(s);
            }
            isNull = false;
            this._BoundsDirty = true;
        }

        public override void Write(System.IO.BinaryWriter ww)
        {
            OGCBinaryWriter w = new OGCBinaryWriter(ww);
            WriteOGC(w);
            w.WriteAttributes(this);
        }

        public override void WriteOGC(OGCBinaryWriter w)
        {
            w.WriteGeometryTypeCode(GeometryCode);
            w.Write(segments.Count);
            foreach (TraverseSegment s in segments)
            {
                s.From.Write(w);
                s.To.Write(w);
            }
        }

        public override Boolean IsNull
        {
            get { return (this.isNull); }
        }

        public override void FromString(StringParser s)
        {
            if (!s.PassGeoCode(GeometryType))
                throw new SpatialVUException("Expected '" + GeometryType + "' in " + GeometryType + " representation");
            if (!s.Pass("("))
                throw new SpatialVUException("Expected '(' after '" + GeometryType + "' in " + GeometryType + " representation");
            segments.Clear(); 
            bool closed = s.Pass(")");
            while (!closed && (s.Pass(",") || segments.Count == 0))
            {
                SPoint3D from = new SPoint3D(), to = new SPoint3D();
                if (!from.FromString(s))
                    throw new SpatialVUException("Expected a valid point in " + GeometryType + " representation");
                if (!s.Pass(","))
                    throw new SpatialVUException("Expected comma after point in " + GeometryType + " representation");
                if (!to.FromString(s))
                    throw new SpatialVUException("Expected a valid point after comma in " + GeometryType + " representation");
                segments.Add(new TraverseSegment(from, to));
            }
            if (!closed && !s.Pass(")"))
                throw new SpatialVUException("Expected ')' ending " + GeometryType + " representation");
            isNull = false;
            this._BoundsDirty = true;
        }

        public static GeoTraverse Parse(SqlString s)
        {
            StringParser sp = new StringParser(s.Value);
            GeoTraverse p = new GeoTraverse();
            p.FromString(sp);
            return p;
        }

        public static GeoTraverse Null
        {
            get
            {
                GeoTraverse pt = new GeoTraverse();
                pt.isNull = true;
                return (pt);
            }
        }

        public override Geometry Clone()
        {
            GeoTraverse newGeo = new GeoTraverse();
            newGeo.segments = new BindingList<TraverseSegment>();
            foreach (TraverseSegment ts in this.segments)
                newGeo.segments.Add(new TraverseSegment(ts.From, ts.To));
            newGeo.isNull = this.isNull;
            return MakeSame(newGeo);
        }

        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            ToStringBuilder(sb);
            return sb.ToString();
        }

        public SqlChars AsText()
        {
            return new SqlChars(ToString());
        }

        public override void ToStringBuilder(System.Text.StringBuilder sb)
        {
            sb.Append(GeometryType + "(");
            int cnt = 0;
            foreach (TraverseSegment seg in segments)
            {
                if (cnt > 0)
                    sb.Append(',');
                seg.From.ToStringBuilder(sb, " ");
                sb.Append(',');
                seg.To.ToStringBuilder(sb, " ");
                cnt++;
            }
            sb.Append(')');
        }

        public override void TransformInPlace(AffineTransform tx)
        {
            foreach (TraverseSegment ts in segments)
            {
                ts.From = tx.Apply(ts.From);
                ts.To = tx.Apply(ts.To);
            }
            _BoundsDirty = true;
        }

        public override Geometry Transform(AffineTransform tx)
        {
            Geometry r = Clone() as Geometry;
            r.TransformInPlace(tx);
            return (r.BaseObject());
        }

        public IEnumerable<SPoint3D> Vertices
        {
            get
            {
                foreach (TraverseSegment ts in segments)
                {
                    yield return (ts.From);
                    yield return (ts.To);
                }
                yield break;
            }
        }
        #endregion

        #region GEOMETRY Analysis
        public override Geometry Intersection(Geometry rhs)
        {
            return (ToLineString().Intersection(rhs));
        }

        public override Geometry Difference(Geometry rhs)
        {
            return (ToLineString().Difference(rhs));
        }

        public override Geometry Union(Geometry rhs)
        {
            return (ToLineString().Union(rhs));
        }

        public override Geometry SymmetricDifference(Geometry rhs)
        {
            return (ToLineString().SymmetricDifference(rhs));
        }

        public override Geometry Buffer(double d)
        {
            return (ToLineString().Buffer(d));
        }

        public override Geometry Boundary()
        {
            return MakeSame(ToLineString().Boundary());
        }

        public override int Equals(Geometry rhs)
        {
            if (base.Equals(rhs) == 0)
                return (0);
            rhs = rhs.TransformCoordinates(SRID);
            GeoTraverse yy = rhs.BaseObject() as GeoTraverse;
            if (yy == null)
                return (0);
            if (this.segments.Count != yy.segments.Count)
                return (0);
            for (int i = 0; i < this.segments.Count; i++)
            {
                if (!this.segments[i].From.PracticallyEqual(yy.segments[i].From, Parameters.TheParameters.TOLERANCE3D))
                    return (0);
                if (!this.segments[i].To.PracticallyEqual(yy.segments[i].To, Parameters.TheParameters.TOLERANCE3D))
                    return (0);
            }
            return (1);
        }

        public override int Disjoint(Geometry rhs)
        {
            return (this.ToLineString().Disjoint(rhs));
        }

        public override int Touches(Geometry rhs)
        {
            return (this.ToLineString().Touches(rhs));
        }

        public override int Within(Geometry rhs)
        {
            return (this.ToLineString().Within(rhs));
        }

        public override int Overlaps(Geometry rhs)
        {
            return (this.ToLineString().Overlaps(rhs));
        }

        public override int Crosses(Geometry rhs)
        {
            return (this.ToLineString().Crosses(rhs));
        }

        public override int Intersects(Geometry rhs)
        {
            return (this.ToLineString().Intersects(rhs));
        }

        public override int Contains(Geometry rhs)
        {
            return (this.ToLineString().Contains(rhs));
        }

        public override int Relate(Geometry rhs, string patternMatrix)
        {
            return (ToLineString().Relate(rhs, patternMatrix));
        }

        public override string Relation(Geometry rhs)
        {
            return (ToLineString().Relation(rhs));
        }

        public override double Distance(Geometry rhs)
        {
            return (ToLineString().Distance(rhs));
        }

        public override Geometry TransformCoordinates(int newSrid)
        {
            if (this._SRID == newSrid)
                return (this);
            else
            {
                CoordinateTransformation c = new CoordinateTransformation(_SRID, newSrid);
                GeoTraverse s = TransformCoordinateSystem(c) as GeoTraverse;
                s._SRID = newSrid;
                return (s);
            }
        }
      
        public override void TransformCoordinatesInPlace(int newSrid)
        {
            if (this._SRID == newSrid)
                return;
            else
            {
                CoordinateTransformation c = new CoordinateTransformation(_SRID, newSrid);
                TransformCoordinateSystemInPlace(c);
                _SRID = newSrid;
            }
        }

        public override Geometry TransformCoordinateSystem(CoordinateTransformation tx)
        {
            GeoTraverse s = new GeoTraverse();
            foreach (TraverseSegment ts in segments)
            {
                s.AddSegment(tx.Transform3D(ts.From), tx.Transform3D(ts.To));
            }
            return MakeSame(s);
        }
        
        public override void TransformCoordinateSystemInPlace(CoordinateTransformation tx)
        {
            foreach (TraverseSegment ts in segments)
            {
                ts.From = tx.Transform3D(ts.From);
                ts.To = tx.Transform3D(ts.To);
            }
            MakeDirty();
        }
        #endregion
        
        #region IVertexEdit Members
        public override int VertexCount
        {
            get
            {
                return (segments.Count * 2);
            }
        }

        public int EditableVertexCount
        {
            get {return (segments.Count*2);}
        }

        public SPoint3D GetEditableVertex(int index)
        {
            if (index >= 0 && index < segments.Count*2)
            {
                if ((index % 2) == 0) return (segments[index / 2].From);
                return (segments[index / 2].To);
            }
            throw new SpatialVUException("Index out of range");
        }

        public bool SetEditableVertex(SPoint3D val, int index)
        {
            if (index >= 0 && index < segments.Count * 2)
            {
                if ((index % 2) == 0) segments[index / 2].From = val;
                else segments[index / 2].To = val;
                _BoundsDirty = true;
            }
            else
                return (false);
            return (true);
        }

        public bool DeleteEditableVertex(int index)
        {
            return (false);
        }

        public bool InsertEditableVertexBefore(SPoint3D val, int index)
        {
            return (false);
        }

        public bool InsertEditableVertexAfter(SPoint3D val, int index)
        {
            return (false);
        }
        #endregion
        #region IVertexSnapable Members

        public IEnumerable<IEnumerable<SPoint3D>> SnapableVertices
        {
            get
            {
                yield return (EnumerateSegmentPoints());
            }
        }
        #endregion

        public override Geometry Project2D()
        {
            return MakeSame(ToLineString().Project2D());
        }

        private IEnumerable<SPoint3D> EnumerateSegmentPoints()
        {
            foreach (TraverseSegment ts in segments)
            {
                yield return (ts.From);
                yield return (ts.To);
            }
        }
    }
}
