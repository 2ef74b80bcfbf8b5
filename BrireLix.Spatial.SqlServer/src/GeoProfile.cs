/*
 * Models a profile as a base point, a direction vector and an ordered list of (from, to) distances
 * along that direction, where each pair stands for one 3D line segment from basePoint +
 * direction*from to basePoint + direction*to. Bounds, set operations, predicates and distance are
 * all worked out on ToLineString, which builds a MultiLineStringZ holding one two-point
 * LineStringZ per segment in list order. The same fields round-trip through XML attributes, OGC
 * binary and text, and each of those readers clears isNull. The segment and point setters mark
 * _BoundsDirty so cached bounds are recomputed from the changed segments.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Data.SqlTypes;
using System.Reflection;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// A profile is a base point, a direction and intervals along it; segment (from, to) spans
    /// basePoint + direction*from to basePoint + direction*to.
    /// </summary>
    [Serializable()]
    [System.Xml.Serialization.XmlSchemaProvider("MySchema")]
    [Description("Geological Profile")]
    [SpatialType(IsMining = true)]
    public partial class GeoProfile : BoundedGeometry, IVertexEnumerable, IVertexEditable, IVertexSnapable, System.Xml.Serialization.IXmlSerializable
    {
        /// <summary>
        /// Origin from which every segment distance is measured; it is also editable vertex 0.
        /// </summary>
        SPoint3D basePoint;
        /// <summary>
        /// Segment distances are multiplied by this vector. The setters store it as given, and only
        /// the transforms normalise it, so a distance equals a length only when it has unit length.
        /// </summary>
        SPoint3D direction;

        /// <summary>
        /// Starts null; XML, binary or text reads clear it.
        /// </summary>
        bool isNull = true;
        
        /// <summary>
        /// List order fixes the order of lines in ToLineString and the 1-based GeometryN indices;
        /// BindingList lets bound views see additions and removals.
        /// </summary>
        BindingList<ProfileSegment> segments = new BindingList<ProfileSegment>();

        public GeoProfile()
        {
        }

        /// <summary>
        /// Always 3 because every segment is built as a LineStringZ.
        /// </summary>
        public override int Dimension
        {
            get
            {
                return 3;
            }
        }


        public override int SRID
        {
            get
            {
                return base.SRID;
            }
            set
            {
                base.SRID = value;
            }
        }

        /// <summary>
        /// Named by the XmlSchemaProvider attribute on the class; it loads the schema from an
        /// embedded resource in Geometry's assembly, adds it to the set and returns the GeoProfile
        /// type name for the serializer to use.
        /// </summary>
        public static System.Xml.XmlQualifiedName MySchema(System.Xml.Schema.XmlSchemaSet xs)
        {
            System.Xml.Serialization.XmlSerializer S = new System.Xml.Serialization.XmlSerializer(typeof(System.Xml.Schema.XmlSchema));
            System.Xml.Schema.XmlSchema schema = (XmlSchema)S.Deserialize(new System.Xml.XmlTextReader(typeof(Geometry).Assembly.GetManifestResourceStream("BrireLix.Spatial.Underground.GeoProfile.xsd")), null);
            xs.XmlResolver = new System.Xml.XmlUrlResolver();


            xs.Add(schema);
            return new System.Xml.XmlQualifiedName("GeoProfile");
        }

        /// <summary>
        /// Returns null because the schema comes through MySchema, which XmlSchemaProvider uses in
        /// place of GetSchema.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Loads the current element into a document and hands its root to the node overload, which
        /// does all the parsing.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            System.Xml.XmlDocument d = new System.Xml.XmlDocument();
            d.Load(reader);

            System.Xml.XmlElement elt = d.DocumentElement;
            ReadXml(elt);
        }

        /// <summary>
        /// Missing attributes default to 0, so an empty element reads as a profile at the origin
        /// with a zero direction and no segments.
        /// </summary>
        public void ReadXml(System.Xml.XmlNode elt)
        {
            // The name check runs before any field is written, so a wrong element throws and
            // leaves the profile unchanged.
            if (elt.Name != "GeoProfile")
                throw new SpatialVUException("Invalid GeoProfile XML node");

            this.basePoint.X = XmlHelper.AttributeDouble(elt, "baseX", 0.0);
            this.basePoint.Y = XmlHelper.AttributeDouble(elt, "baseY", 0.0);
            this.basePoint.Z = XmlHelper.AttributeDouble(elt, "baseZ", 0.0);

            this.direction.X = XmlHelper.AttributeDouble(elt, "directionX", 0.0);
            this.direction.Y = XmlHelper.AttributeDouble(elt, "directionY", 0.0);
            this.direction.Z = XmlHelper.AttributeDouble(elt, "directionZ", 0.0);

            // Only direct Segment children are read, in document order, and that order becomes the
            // list order.
            System.Xml.XmlNodeList nl = elt.SelectNodes("Segment");
            // Cleared first, so reading replaces the segments rather than appending to them.
            this.segments.Clear();
            foreach (System.Xml.XmlNode sn in nl)
            {
                this.segments.Add(new ProfileSegment(XmlHelper.AttributeDouble(sn, "from", 0.0), XmlHelper.AttributeDouble(sn, "to", 0.0)));
            }

            this.isNull = false;
        }

        /// <summary>
        /// Returns null when the child named by part is absent; otherwise it parses that child's
        /// text as WKT.
        /// </summary>
        private static Geometry ReadGeometryNode(System.Xml.XmlNode node, string part)
        {
            System.Xml.XmlNode elt = node.SelectSingleNode(part);

            if (elt == null)
            {
                return null;
            }
            else
            {
                return Geometry.FromWKT(elt.InnerText);
            }
        }



        /// <summary>
        /// Uses the attribute names ReadXml reads and formats numbers through NumberFormatter, so
        /// the output can be read back by ReadXml.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // The wrapper element is written here, and its name is the one ReadXml checks for.
            writer.WriteStartElement("GeoProfile");
            writer.WriteAttributeString("baseX", NumberFormatter.ToString(basePoint.X));
            writer.WriteAttributeString("baseY", NumberFormatter.ToString(basePoint.Y));
            writer.WriteAttributeString("baseZ", NumberFormatter.ToString(basePoint.Z));

            writer.WriteAttributeString("directionX", NumberFormatter.ToString(direction.X));
            writer.WriteAttributeString("directionY", NumberFormatter.ToString(direction.Y));
            writer.WriteAttributeString("directionZ", NumberFormatter.ToString(direction.Z));

            foreach (ProfileSegment seg in segments)
            {
                writer.WriteStartElement("Segment");
                writer.WriteAttributeString("from", NumberFormatter.ToString(seg.From));
                writer.WriteAttributeString("to", NumberFormatter.ToString(seg.To));
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Returns the live list, not a copy, so callers edit this profile's segments directly.
        /// </summary>
        public BindingList<ProfileSegment> Segments
        {
            get { return segments; }
        }

        public override GeometryTypeCode GeometryCode
        {
            get { return GeometryTypeCode.GEOPROFILE; }
        }

        /// <summary>
        /// from and to are stored as given, unordered and unchecked; from greater than to gives a
        /// line running back toward the base point.
        /// </summary>
        public void AddSegment(double from, double to)
        {
            this.segments.Add(new ProfileSegment(from, to));
            this._BoundsDirty = true;
        }

        /// <summary>
        /// index follows BindingList.Insert rules, so it may equal Count to append.
        /// </summary>
        public void InsertSegment(int index, double from, double to)
        {
            this.segments.Insert(index, new ProfileSegment(from, to));
            this._BoundsDirty = true;
        }

        public void RemoveSegment(int index)
        {
            this.segments.RemoveAt(index);
            this._BoundsDirty = true;
        }

        public void Clear()
        {
            this.segments.Clear();
            this._BoundsDirty = true;
        }

        /// <summary>
        /// Returns the stored distance, not a point; GeometryN gives the point form.
        /// </summary>
        public double GetSegmentFrom(int index)
        {
            return this.segments[index].From;
        }

        public double GetSegmentTo(int index)
        {
            return this.segments[index].To;
        }

        public void SetSegmentFrom(int index, double val)
        {
            this.segments[index].From = val;
            this._BoundsDirty = true;
        }

        public void SetSegmentTo(int index, double val)
        {
            this.segments[index].To = val;
            this._BoundsDirty = true;
        }

        public void SetSegment(int index, double from, double to)
        {
            this.segments[index].From = from;
            this.segments[index].To = to;
            this._BoundsDirty = true;
        }

        /// <summary>
        /// Reads and writes the same field as basePoint under the base class name, so generic code
        /// can move the profile origin.
        /// </summary>
        public override SPoint3D BasePoint3D
        {
            get { return basePoint; }
            set
            {
                basePoint = value;
                this._BoundsDirty = true;
            }
        }

        /// <summary>
        /// Shares the direction field with the Direction property below, and like it leaves the
        /// value unnormalised.
        /// </summary>
        public override SPoint3D Vx3D
        {
            get { return direction; }
            set
            {
                this.direction = value;
                this._BoundsDirty = true;
            }
        }

        public SPoint3D Direction
        {
            get { return direction; }
            set
            {
                this.direction = value;
                this._BoundsDirty = true;
            }
        }

        /// <summary>
        /// Bounds come from the segment lines only, so the base point itself does not widen them
        /// unless a segment starts there.
        /// </summary>
        public override bool ComputeBounds()
        {
            // Example: base (0,0,0), direction (0,0,-1), segments 5..8 and 12..20 give a box at x
            // = y = 0 with z from -20 to -5.
            if (segments.Count > 0)
            {
                this._Bounds = ToLineString().Bounds();
                return true;
            }
            else
            {
                // With no segments the bounds are Null and false is returned, even when the base
                // point is set.
                this._Bounds = BoundingBox.Null;
                return false;
            }
        }

        /// <summary>
        /// Index is 1-based, as OGC GeometryN; index 0 throws from the list.
        /// </summary>
        public override Geometry GeometryN(int index)
        {
            // Converts the 1-based index to the list's 0-based one.
            index--;

            ProfileSegment segment = segments[index];
            // Example: base (10,0,0), direction (0,0,-1), segment 5..8 gives a line from (10,0,-5)
            // to (10,0,-8).
            return MakeSame(new LineStringZ(new SPoint3D[] { basePoint + direction * segment.From, basePoint + direction * segment.To }));
        }

        public override int NumGeometries()
        {
            return segments.Count;
        }

        public override Geometry ToLineString()
        {
            MultiLineStringZ mls = new MultiLineStringZ();

            for (int i = 0; i < segments.Count; i++)
            {
                // GeometryN takes 1-based indices, hence i + 1.
                mls.Add(GeometryN(i + 1) as LineStringZ);
            }
            return MakeSame(mls);
        }

        /// <summary>
        /// Reads the OGC body, then the attributes that Write appends after it, so the two steps
        /// must stay in this order.
        /// </summary>
        public override void Read(System.IO.BinaryReader rr)
        {
            OGCBinaryReader r = new OGCBinaryReader(rr, false);

            ReadOGC(r);

            r.ReadAttributes(this);
        }

        /// <summary>
        /// Field order must match WriteOGC: type code, base point, direction, count, then from/to
        /// pairs.
        /// </summary>
        public override void ReadOGC(OGCBinaryReader r)
        {
            // Throws unless the next type code is GEOPROFILE.
            r.ExpectGeometryTypeCode(GeometryCode);

            this.basePoint.Read(r);
            this.direction.Read(r);

            // A zero or negative count runs no loop and leaves the profile with no segments.
            int num = r.ReadInt32();

            // Cleared before reading, so the stream fully replaces the old segments.
            this.segments.Clear();

            for (int i = 0; i < num; i++)
            {
                double from = r.ReadDouble();
                double to = r.ReadDouble();

                this.segments.Add(new ProfileSegment(from, to));
            }

            this.isNull = false;
            this._BoundsDirty = true;
        }

        /// <summary>
        /// Writes the OGC body and then the attributes, the order Read expects.
        /// </summary>
        public override void Write(System.IO.BinaryWriter ww)
        {
            OGCBinaryWriter w = new OGCBinaryWriter(ww);
            
            WriteOGC(w);

            w.WriteAttributes(this);
        }

        /// <summary>
        /// Writes type code, base point, direction, segment count and the from/to pairs, the order
        /// ReadOGC reads them back.
        /// </summary>
        public override void WriteOGC(OGCBinaryWriter w)
        {
            w.WriteGeometryTypeCode(GeometryCode);

            this.basePoint.Write(w);
            this.direction.Write(w);

            // The count goes before the pairs so the reader knows how many to read.
            w.Write(this.segments.Count);

            foreach (ProfileSegment seg in this.segments)
            {
                w.Write(seg.From);
                w.Write(seg.To);
            }

        }

        public override bool IsNull
        {
            get { return isNull; }
        }

        /// <summary>
        /// Reads the type name, '(', base point, ',', direction, then any number of ', from to'
        /// pairs and a closing ')'; each step throws on unexpected text.
        /// </summary>
        public override void FromString(StringParser sp)
        {
            //Parser work
            if (!sp.PassGeoCode(this.GeometryType))
                throw new SpatialVUException("Expected '" + this.GeometryType + "' in " + this.GeometryType + " representation");

            if (!sp.Pass("("))
                throw new SpatialVUException("Expected '(' after '" + this.GeometryType + "' in " + this.GeometryType + " representation");


            //Cooordinate
            basePoint.FromString(sp);

            if (!sp.Pass(","))
                throw new SpatialVUException("Expected ',' after basepoint in " + this.GeometryType + " representation");

            direction.FromString(sp);

            // Segments are cleared only after base and direction have parsed, so a failure earlier
            // keeps the old segments while basePoint may already be changed.
            segments.Clear();

            // Each segment follows a comma as two numbers, e.g. "GEOPROFILE(0 0 0,0 0 -1,5 8,12
            // 20)".
            while (sp.Pass(","))
            {
                double f = 0.0;
                double t = 0.0;

                if (!sp.PassDouble(ref f))
                    throw new SpatialVUException("Expected a valid number " + this.GeometryType + " representation");

                if (!sp.PassDouble(ref t))
                    throw new SpatialVUException("Expected a valid number " + this.GeometryType + " representation");

                this.segments.Add(new ProfileSegment(f, t));
                this.isNull = false;
                this._BoundsDirty = true;
            }

            if (!sp.Pass(")"))
                throw new SpatialVUException("Expected ')' ending " + this.GeometryType + " representation");

            // Set after the loop too, so a profile with no segments, such as one holding only a
            // base point and direction, still counts as non-null.
            this.isNull = false;
            this._BoundsDirty = true;
        }

        /// <summary>
        /// SqlString.Value throws on a SQL NULL argument, so a null string never reaches the
        /// parser.
        /// </summary>
        public static GeoProfile Parse(SqlString s)
        {
            StringParser sp = new StringParser(s.Value);
            GeoProfile p = new GeoProfile();

            p.FromString(sp);

            return p;
        }

        /// <summary>
        /// Builds a new instance on each call rather than sharing one.
        /// </summary>
        public static GeoProfile Null
        {
            get
            {
                return new GeoProfile() { isNull = true };
            }
        }

        public override Geometry Clone()
        {
            GeoProfile result = new GeoProfile();

            result.basePoint = basePoint;
            result.direction = direction;
            // The list is copied but the ProfileSegment objects may be shared, so editing a
            // segment on the clone can also change the source.
            result.segments = new BindingList<ProfileSegment>(segments);

            return MakeSame(result);
        }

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

        /// <summary>
        /// Writes the type name, base point and direction separated by a comma, then ', from to'
        /// per segment, the layout FromString parses.
        /// </summary>
        public override void ToStringBuilder(System.Text.StringBuilder sb)
        {
            sb.Append(this.GeometryType + "(");
            this.basePoint.ToStringBuilder(sb, " ");
            sb.Append(',');
            this.direction.ToStringBuilder(sb, " ");
            
            foreach (ProfileSegment seg in this.segments)
            {
                sb.Append(',');
                sb.Append(NumberFormatter.ToString(seg.From));
                sb.Append(' ');
                sb.Append(NumberFormatter.ToString(seg.To));
            }

            sb.Append(')');
        }

        public override void TransformInPlace(AffineTransform tx)
        {
            // basePoint is already transformed when direction is sampled below; for an affine map
            // the difference of the two images does not depend on which point is used.
            basePoint = tx.Apply(basePoint);
            // The direction is mapped as the difference of two transformed points, so translation
            // drops out; normalising means a scaling transform changes segment distances relative
            // to the geometry.
            direction = (tx.Apply(basePoint + direction) - tx.Apply(basePoint)).Normalize();

            this._BoundsDirty = true;
        }

        /// <summary>
        /// Works on a clone, so this profile is left unchanged.
        /// </summary>
        public override Geometry Transform(AffineTransform tx)
        {
            Geometry g = this.Clone();
            g.TransformInPlace(tx);
            return g.BaseObject();
        }

        /// <summary>
        /// Yields the base point, then both ends of each segment, even where an end coincides with
        /// the next segment's start.
        /// </summary>
        public IEnumerable<SPoint3D> Vertices
        {
            get {
                yield return basePoint;

                foreach (ProfileSegment seg in this.segments)
                {
                    yield return basePoint + direction * seg.From;
                    yield return basePoint + direction * seg.To;
                }
            }
        }

        /// <summary>
        /// Set operations act only on the segment lines, and the result is whatever the line
        /// collection returns, not a GeoProfile.
        /// </summary>
        public override Geometry Intersection(Geometry rhs)
        {
            return ToLineString().Intersection(rhs);
        }

        public override Geometry Difference(Geometry rhs)
        {
            return ToLineString().Difference(rhs);
        }

        public override Geometry Union(Geometry rhs)
        {
            return ToLineString().Union(rhs);
        }

        public override Geometry SymmetricDifference(Geometry rhs)
        {
            // Result is the union of this profile's lines with rhs.
            return this.Union(rhs);
        }

        /// <summary>
        /// Buffers the segment lines; the base point adds nothing unless a segment starts there.
        /// </summary>
        public override Geometry Buffer(double d)
        {
            return ToLineString().Buffer(d);
        }

        public override Geometry Boundary()
        {
            return MakeSame(ToLineString().Boundary());
        }

        /// <summary>
        /// Returns 1 for equal and 0 otherwise; when base.Equals gives 0 the profile fields are not
        /// compared.
        /// </summary>
        public override int Equals(Geometry rhs)
        {
            if (base.Equals(rhs) == 0)
                return 0;

            // rhs is compared in this profile's SRID, so equal profiles in different systems can
            // match.
            rhs= rhs.TransformCoordinates(this.SRID);
            // Any geometry that is not a GeoProfile after reprojection compares unequal.
            GeoProfile that = (rhs.BaseObject() as GeoProfile);
            if (that == null)
                return 0;

            if (!this.basePoint.PracticallyEqual(that.basePoint, Parameters.TheParameters.TOLERANCE3D))
                return 0;

            if (!this.direction.PracticallyEqual(that.direction, Parameters.TheParameters.TOLERANCE3D))
                return 0;

            // Segments are compared by position, so the same segments in another order are
            // unequal.
            if (this.segments.Count != that.segments.Count)
                return 0;

            for (int i = 0; i < this.segments.Count; i++)
            {
                // Segment ends compare within TOLERANCE3D, the same tolerance used for the points.
                if (Math.Abs(this.segments[i].From - that.segments[i].From) > Parameters.TheParameters.TOLERANCE3D)
                    return 0;

                if (Math.Abs(this.segments[i].To - that.segments[i].To) > Parameters.TheParameters.TOLERANCE3D)
                    return 0;
            }

            return 1;
        }

        /// <summary>
        /// Topological predicates act on the segment lines; with no segments they act on an empty
        /// MultiLineStringZ.
        /// </summary>
        public override int Disjoint(Geometry rhs)
        {
            return ToLineString().Disjoint(rhs);
        }

        public override int Touches(Geometry rhs)
        {
            return ToLineString().Touches(rhs);
        }

        public override int Within(Geometry rhs)
        {
            return ToLineString().Within(rhs);
        }

        public override int Overlaps(Geometry rhs)
        {
            return ToLineString().Overlaps(rhs);
        }

        public override int Crosses(Geometry rhs)
        {
            return ToLineString().Crosses(rhs);
        }

        public override int Intersects(Geometry rhs)
        {
            return ToLineString().Intersects(rhs);
        }

        public override int Contains(Geometry rhs)
        {
            return ToLineString().Contains(rhs);
        }

        public override int Relate(Geometry rhs, string patternMatrix)
        {
            return ToLineString().Relate(rhs, patternMatrix);
        }

        public override string Relation(Geometry rhs)
        {
            return ToLineString().Relation(rhs);
        }

        public override double Distance(Geometry rhs)
        {
            return ToLineString().Distance(rhs);
        }

        /// <summary>
        /// Returns this same object, not a copy, when it is already in newSrid.
        /// </summary>
        public override Geometry TransformCoordinates(int newSrid)
        {
            if (this._SRID == newSrid)
                return this;

            CoordinateTransformation tx = new CoordinateTransformation(this._SRID, newSrid);

            // TransformCoordinateSystem works on a clone, so this profile keeps its coordinates.
            GeoProfile result = TransformCoordinateSystem(tx) as GeoProfile;

            // The SRID is set after the coordinates are converted, on the result only.
            result._SRID = newSrid;

            return result;
        }

        public override void TransformCoordinatesInPlace(int newSrid)
        {
            // No work is done when the SRID already matches.
            if (this._SRID == newSrid)
                return;

            CoordinateTransformation tx = new CoordinateTransformation(this._SRID, newSrid);

            TransformCoordinateSystemInPlace(tx);
            _SRID = newSrid;
        }
        public override Geometry TransformCoordinateSystem(CoordinateTransformation tx)
        {
            GeoProfile result = Clone() as GeoProfile;

            SPoint3D newBasePoint = tx.Transform3D(result.basePoint);
            // The direction is taken before the base point is replaced, so both samples use the
            // old base point.
            result.direction = (tx.Transform3D(result.basePoint + result.direction) - tx.Transform3D(result.basePoint)).Normalize();
            result.basePoint = newBasePoint;

            return MakeSame(result);
        }

        public override void TransformCoordinateSystemInPlace(CoordinateTransformation tx)
        {
            SPoint3D newBasePoint = tx.Transform3D(basePoint);
            // As in the copying version, direction is sampled at the old base point before
            // basePoint is replaced.
            direction = (tx.Transform3D(basePoint + direction) - tx.Transform3D(basePoint)).Normalize();

            basePoint = newBasePoint;
            this.MakeDirty();
        }

        #region IVertexEditable Members

        /// <summary>
        /// Counts segment ends only; the editable vertices also include the base point.
        /// </summary>
        public override int VertexCount
        {
            get
            {
                return segments.Count * 2;
            }
        }

        /// <summary>
        /// One editable point per segment plus the base point.
        /// </summary>
        public int EditableVertexCount
        {
            get { return segments.Count + 1; }
        }

        public SPoint3D GetEditableVertex(int index)
        {
            // Index 0 is the base point; then index 2k+1 is segment k's From and 2k+2 its To.
            if (index == 0)
            {
                return this.basePoint;
            }
            else if (index < segments.Count + 1)
            {
                index--;
                if (index % 2 == 0) //it's even
                {
                    return basePoint + this.direction * this.segments[index / 2].From;
                }
                else
                {
                    return basePoint + this.direction * this.segments[index / 2].To;
                }
            }
            else throw new SpatialVUException("Index out of range");
        }

        /// <summary>
        /// Returns false for an index past the range GetEditableVertex accepts. Example: base
        /// (0,0,0), direction (0,0,-1) and val (3,0,-7) at an odd index set From to 7, so the 3
        /// across the axis is dropped.
        /// </summary>
        public bool SetEditableVertex(SPoint3D val, int index)
        {
            if (index == 0)
            {
                // Moving the base point moves every segment, because each end is measured from it.
                this.basePoint = val;
            }
            else if (index < segments.Count + 1)
            {
                index--;
                if (index % 2 == 0) //it's even
                {
                    // The new point is projected onto the direction, so only the along-axis part
                    // is kept; this equals the distance only for a unit direction.
                    this.segments[index / 2].From = (val-basePoint).Dot(this.direction);
                }
                else
                {
                    this.segments[index / 2].To = (val - basePoint).Dot(this.direction);
                }
            }
            else return false;

            return true;
        }

        /// <summary>
        /// This and the two insert methods refuse every request by returning false; segments change
        /// only through the segment methods.
        /// </summary>
        public bool DeleteEditableVertex(int index)
        {
            return false;
        }

        public bool InsertEditableVertexBefore(SPoint3D val, int index)
        {
            return false;
        }

        public bool InsertEditableVertexAfter(SPoint3D val, int index)
        {
            return false;
        }

        #endregion

        #region IVertexSnapable Members

        /// <summary>
        /// Gives one two-point array per segment, so snapping sees each segment's ends as a
        /// separate group.
        /// </summary>
        public System.Collections.Generic.IEnumerable<System.Collections.Generic.IEnumerable<SPoint3D>> SnapableVertices
        {
            get {
                foreach (ProfileSegment seg in segments)
                {
                    yield return new SPoint3D[] { basePoint + direction * seg.From, basePoint + direction * seg.To };
                }
            }
        }

        #endregion

        /// <summary>
        /// Projects the segment lines, not the base point, to 2D.
        /// </summary>
        public override Geometry Project2D()
        {
            return MakeSame(ToLineString().Project2D());
        }

        /// <summary>
        /// Yields the base point first, then both ends of each segment in list order.
        /// </summary>
        private IEnumerable<SPoint3D> EnumerateVertices()
        {
            yield return basePoint;

            foreach (ProfileSegment segment in this.segments)
            {
                SPoint3D s = basePoint + direction * segment.From;
                SPoint3D e = basePoint + direction * segment.To;

                yield return s;
                yield return e;
            }
        }


    }
}
