/*
 * Models a point located from a survey tape by one or more ties, each a tape position plus a
 * length measured from it, and turns those ties into map coordinates. Editing the Ties list, a
 * tie's TapePos or Length, or DZ sets a dirty flag. Reading Location calls Calculate, which
 * averages the pairwise circle intersections of the ties, maps the result through the owning set's
 * tape and plane point, and clears the flag. The same state round-trips through XML attributes
 * with tie child elements and through a versioned binary layout.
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
    [Description("GeoTapePoint")]
    public class GeoTapePoint : IBinarySerialize, IXmlSerializable, INullable
    {
        private bool dirty;

        public GeoTapePoint()
        {
            // Adding, removing or resetting ties marks the location stale; the Clear in ReadXml
            // and Read raises a reset, so a freshly loaded point is always dirty.
            _Ties.ListChanged += Ties_ListChanged;
            _Ties.AddingNew += Ties_AddingNew;
        }

        // set when the ties or the offset change, cleared when the location is recalculated
        public bool Dirty { get { return dirty; } }

        // internal - used to set dirty - needed because property set
        internal void SetDirty(Boolean value) { dirty = value; }

        private double _TieError;

        // average squared error between the intersections of all tie pair
        public double TieError
        { get { return _TieError; } }

        /// <summary>
        /// Does nothing when the flag is clear; otherwise expects Set, Set.Tape and Set.PlanePoint
        /// to be assigned. The averaged tie gives x as the tape position, y as the offset length
        /// and z as DZ, and that tape-local point is mapped against the plane point's location.
        /// </summary>
        public void Calculate()
        {
            // recalculates location and TieError
            if (dirty)
            {
                Tie Average = new Tie();
                // Must run before the mapping because it fills Average; Average has no owning
                // point, so its setters mark nothing dirty.
                _TieError = AverageTies(Average, _Ties);
                _Location = _Set.Tape.MapCoordinates(new SPoint3D(Average.TapePos, Average.Length, _DZ), _Set.PlanePoint.Location);
                dirty = false;
            }
        }

        /// <summary>
        /// Sums the intersection of every unordered pair of ties into gtarg, which must start at
        /// zero, then divides by the pair count. The returned error is mean square minus squared
        /// mean on both axes: intersections (1,2), (3,2) and (2,5) average to (2,3), and the error
        /// is 14/3 + 11 - 4 - 9 = 8/3. Two ties make one pair and so zero error; an empty list
        /// returns 0 and leaves gtarg at zero.
        /// </summary>
        private static double AverageTies(GeoTapePoint.Tie gtarg, BindingList<GeoTapePoint.Tie> ties)
        {
            // returns the average error of intersections of all pairs of Ties
            // gets the average tapepos and tieoffset
            int trycount, i, j;
            double SumSquareError;

            if (ties.Count == 1)
            {
                // A lone tie has no partner to intersect, so its own values are the position.
                gtarg.Clone(ties[0]);
                return 0;
            }

            trycount = 0;
            double SumTapePosSq = 0;
            double SumTieOffsetSq = 0;
            SumSquareError = 0;
            for (i = 0; i < ties.Count; i++)
            {
                for (j = i + 1; j < ties.Count; j++)
                {
                    double tp1, to1;
                    SolveCircleIntersection(ties[i].TapePos, ties[i].Length, ties[j].TapePos, ties[j].Length, out tp1, out to1);
                    gtarg.TapePos += tp1;
                    gtarg.Length += to1;
                    SumTapePosSq += tp1 * tp1;
                    SumTieOffsetSq += to1 * to1;

                    trycount++;
                }
            }

            if (trycount > 0)
            {
                gtarg.TapePos /= trycount;
                gtarg.Length /= trycount;
                SumSquareError = (SumTapePosSq / trycount + SumTieOffsetSq / trycount) - gtarg.TapePos * gtarg.TapePos - gtarg.Length * gtarg.Length;
            }
            return SumSquareError;
        }
        
        // this is the set that forms basis of location calculation
        private GeoTapePointSet _Set;
        public GeoTapePointSet Set
        { 
            get { return _Set; }
            // Resets the cached location to the tape's start point, or a default point when there
            // is no tape, without marking the point dirty, so Location keeps that value until a
            // tie or DZ change forces a recalculation.
            set 
            { 
                _Set = value; 
                if ((_Set != null) && (_Set.Tape != null))
                    _Location = _Set.Tape.StartTapePoint; 
                else
                    _Location = new SPoint3D();
            }
        } 

        
        // distance below the tape for a point that has been temporarily put above the tape
        private double _DZ;
        public double DZ
        { get { return _DZ; } set { _DZ = value; dirty = true; } }

        // the ties 
        private BindingList<GeoTapePoint.Tie> _Ties = new BindingList<GeoTapePoint.Tie>();
        public BindingList<GeoTapePoint.Tie> Ties
        { get { return _Ties; } }

        private SPoint3D _Location;
        /// <summary>
        /// Recalculates first when dirty; LocationX, LocationY and LocationZ below skip that and
        /// return the last stored value.
        /// </summary>
        public SPoint3D Location
        { get { Calculate(); return _Location; } }

        // internal property - needed because Location property is publically read only
        internal void SetLocation(SPoint3D location) { _Location = location; }

        public double LocationX
        { get { return _Location.X; } }

        public double LocationY
        { get { return _Location.Y; } }

        public double LocationZ
        { get { return _Location.Z; } }

        private string _Name = "";
        public string Name
        { get { return _Name; } set { _Name = value; } }

        private string _Description = "";
        public string Description
        { get { return _Description; } set { _Description = value; } }

        /// <summary>
        /// Deserializes an XSD embedded in the assembly that defines Geometry, adds it to the
        /// caller's schema set and returns the qualified type name XmlSerializer associates with
        /// this class.
        /// </summary>
        public static XmlQualifiedName MySchema(XmlSchemaSet xs)
        {
            XmlSerializer sr = new XmlSerializer(typeof(XmlSchema));
            XmlSchema Model;
            using (var stream = typeof(Geometry).Assembly.GetManifestResourceStream("BrireLix.Spatial.Underground.GeoReferencePoint.xsd"))
            using (var textReader = new XmlTextReader(stream))
                Model = (XmlSchema)sr.Deserialize(textReader, null);
            xs.XmlResolver = new XmlUrlResolver();
            xs.Add(Model);

            return new XmlQualifiedName("GeoReferencePoint");
        }


        /// <summary>
        /// Returns null because the schema comes from the XmlSchemaProvider method instead.
        /// </summary>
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
            // The element passed must be the GeoTapePoint element itself, not its parent.
            if (elt.Name != "GeoTapePoint")
                throw new SpatialVUException("Invalid GeoTapePoint XML node");

            _Name = XmlHelper.Attribute(elt, "name", "");
            _Description = XmlHelper.Attribute(elt, "description", "");
            _DZ = XmlHelper.AttributeDouble(elt, "dz", 0);
            // The stored location is read, but because Clear below leaves the point dirty, it
            // lasts only until Location is next read.
            _Location.FromString(new StringParser(XmlHelper.Attribute(elt, "location", "0 0 0")));
            XmlNodeList tieOffsets = elt.SelectNodes("tie");
            _Ties.Clear();
            foreach (XmlElement eltTieOffset in tieOffsets)
            {
                GeoTapePoint.Tie aTie = new GeoTapePoint.Tie();
                // Linking before setting the values lets the setters mark this point dirty;
                // missing attributes default to 0.
                aTie.AssignPoint(this);
                aTie.TapePos = XmlHelper.AttributeDouble(eltTieOffset, "tapepos", 0);
                aTie.Length = XmlHelper.AttributeDouble(eltTieOffset, "length", 0);
                _Ties.Add(aTie);
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("GeoTapePoint");
            writer.WriteAttributeString("name", _Name);
            writer.WriteAttributeString("description", _Description);
            writer.WriteAttributeString("location", _Location.ToString());
            writer.WriteAttributeString("dz", NumberFormatter.ToString(_DZ));
            foreach (GeoTapePoint.Tie aTie in _Ties)
            {
                writer.WriteStartElement("tie");
                    writer.WriteAttributeString("length", NumberFormatter.ToString(aTie.Length));
                    writer.WriteAttributeString("tapepos", NumberFormatter.ToString(aTie.TapePos));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Must follow Write's order: version, name, description, location, dz (absent in version 0
        /// data), tie count, then length and tape position per tie.
        /// </summary>
        public void Read(System.IO.BinaryReader r)
        {
            int version = r.ReadInt32();

            _Name = r.ReadString();
            _Description = r.ReadString();
            _Location.Read(r);
            if (version > 0)
                _DZ = r.ReadDouble();

            int count = r.ReadInt32();

            _Ties.Clear();
            for (int i = 0; i < count; i++)
            {
                GeoTapePoint.Tie tpTie = new GeoTapePoint.Tie();
                tpTie.Length = r.ReadDouble();
                tpTie.TapePos = r.ReadDouble();
                tpTie.AssignPoint(this);
                _Ties.Add(tpTie);
            }
        }

        public void Write(System.IO.BinaryWriter w)
        {
            w.Write((Int32)1);		// the version
            w.Write(_Name);
            w.Write(_Description);
            _Location.Write(w);
            w.Write(_DZ);
            w.Write(_Ties.Count);
            foreach (GeoTapePoint.Tie aTie in _Ties)
            {
                w.Write(aTie.Length);
                w.Write(aTie.TapePos);
            }
        }

        /// <summary>
        /// True for an unnamed point with no ties, whatever its description, DZ or location.
        /// </summary>
        public bool IsNull
        {
            get
            {
                return (_Name == "") && (_Ties.Count == 0);
            }
        }

        private static readonly GeoTapePoint _Null = new GeoTapePoint();

        [System.ComponentModel.Browsable(false)] // prevent SQL attempt to include property in schema 
        public static GeoTapePoint Null => _Null;
        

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
        /// Accepts the XML that ToString produces. The new point has no Set, so its Location cannot
        /// be calculated until a set with a tape is assigned.
        /// </summary>
        public static GeoTapePoint Parse(SqlString s)
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            xDoc.LoadXml(s.Value);
            GeoTapePoint gtp = new GeoTapePoint();
            gtp.ReadXml(xDoc.DocumentElement);
            return gtp;
        }
        private void Ties_ListChanged(Object sender, ListChangedEventArgs e)
        {
            dirty = true;
        }

        /// <summary>
        /// Supplies the object BindingList.AddNew inserts, already linked to this point so that
        /// later edits mark the point dirty.
        /// </summary>
        private void Ties_AddingNew(Object sender, AddingNewEventArgs e)
        {
            AddingNewEventArgs anea = e;
            Tie ntie = new Tie();
            ntie.AssignPoint(this);
            anea.NewObject = ntie;
        }

        /// <summary>
        /// Intersects two circles centred on the tape axis at (trlx, 0) and (hlx, 0) with radii
        /// trly and hly. Subtracting the circle equations gives x; y is the root taking the sign of
        /// trly, so the first length's sign picks the side of the tape. Centres 0 and 6 with radii
        /// 5 and 5 give x = 36 / 12 = 3 and y = sqrt(25 - 9) = 4.
        /// </summary>
        internal static void SolveCircleIntersection(double trlx, double trly, double hlx, double hly,
            out double hax, out double hay)
        {
            // see if the two points have the same tape position
            if (hlx == trlx)
            {
                // Equal centres would divide by zero, so the mean of the two radii becomes the
                // offset.
                hax = hlx;
                hay = (trly + hly) / 2;
                return;    // short circuit it as a special case
            }

            // using x^2 + (y-d)^2 = r^2
            // x_0^2 + (y-d)^2 = r_0^2      (1)
            // x_1^2 + (y-d)^2 = r_1^2
            // subtracting the two equations and solving for d s
            hax = (trly * trly - hly * hly + hlx * hlx - trlx * trlx) / 2 / (hlx - trlx);

            double discriminant = (trly * trly - (hax - trlx) * (hax - trlx));
            if (discriminant < 0)
            {
                // Circles that do not meet put the result on the tape line.
                hay = 0;
            }
            else
                hay = Math.Sqrt(discriminant) * Math.Sign(trly);
        }

        /// <summary>
        /// One measurement: a position along the tape and a length from it. Once AssignPoint has
        /// linked an owner, setting either value marks that owner dirty.
        /// </summary>
        public class Tie
        {
            public Tie()
            {
            }

            private GeoTapePoint _Point;
            public GeoTapePoint Point
            { get { return _Point; } }
            internal void AssignPoint(GeoTapePoint value) { _Point = value; }

            private double _TapePos;
            public double TapePos
            { get { return _TapePos; } set { _TapePos = value; if (this.Point != null) this.Point.dirty = true; } }

            private double _Length;
            public double Length
            { get { return _Length; } set { _Length = value; if (this.Point != null) this.Point.dirty = true; } }

            public void Clone(GeoTapePoint.Tie t)
            {
                Length = t.Length;
                TapePos = t.TapePos;
            }

            /// <summary>
            /// Builds a line from the owner's location, which may trigger Calculate, to the tape
            /// position mapped at zero offset; needs an owner whose set has a tape.
            /// </summary>
            public Geometry TieGeometry()
            {
                return new LineStringZ(new SPoint3D[] { Point.Location, Point.Set.Tape.MapCoordinates(new SPoint3D(_TapePos, 0, 0)) });
            }
        }
    }
}
