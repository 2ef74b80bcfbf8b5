/*
 * Holds an ordered list of PitBench objects together with road settings and an optional closed
 * base ring, and exposes them as a SQL CLR user-defined type. It can persist itself as XML, as a
 * binary stream and as a text form. Calculate chains the benches: the first is built from the base
 * ring and each later one from its predecessor's NextToe, so bench order is the build order. After
 * calculation, the road totals, the road edges and ToSurface read the geometry back out of the
 * benches. Every list change goes through members that raise ListChanged, so bound editors stay in
 * step, and a table-valued function returns the benches as rows.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Data.SqlTypes;
using System.Text;
using System.Xml.Serialization;
using System.ComponentModel.Design.Serialization;
using Microsoft.SqlServer.Server;
using System.Xml;
using System.Xml.Schema;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System.Collections;

namespace BrireLix.Spatial.SqlServer
{
    [Serializable]
    [XmlSchemaProvider("MySchema")]
    [Description("Pit bench set object")]
    [SpatialType(IsMining = true)]
    public class PitBenchSet : IBinarySerialize, IXmlSerializable, INullable,
        IList<PitBench>, IBindingList
    {
        /// <summary>
        /// Road settings that Calculate passes only to the first bench; later benches get an offset
        /// of zero and inWards.
        /// </summary>
        private double roadWidth;
        private bool antiClockWise;
        private bool inWards;
        private double roadStartOffset;
        /// <summary>
        /// When set through BaseRing it is either null or a closed LineStringZ. The readers and
        /// Parse assign this field directly, so they skip that check.
        /// </summary>
        private Geometry baseRing;
        /// <summary>
        /// Bench order matters: index i is built from bench i-1 in Calculate.
        /// </summary>
        private List<PitBench> benches = new List<PitBench>();

        public PitBenchSet() { }
        /// <summary>
        /// Default-constructed, so its IsNull is true: road width zero, no benches and no base
        /// ring.
        /// </summary>
        private static readonly PitBenchSet _Null = new PitBenchSet();


        public double RoadWidth { get { return roadWidth; } set { roadWidth = value; } }
        public bool AntiClockWise { get { return antiClockWise; } set { antiClockWise = value; } }
        public bool InWards { get { return inWards; } set { inWards = value; } }
        public double RoadStartOffset { get { return roadStartOffset; } set { roadStartOffset = value; } }
        public Geometry BaseRing
        {
            get { return baseRing; }
            set
            {
                // A null value is accepted and clears the ring; anything else must be a closed
                // LINESTRING_Z, checked on the base object.
                if (value != null && (value.BaseObject().GeometryCode != GeometryTypeCode.LINESTRING_Z
                    || value.IsClosed() == 0))
                    throw new SpatialVUException("BaseRing must be a closed LineStringZ");
                baseRing = value;
            }
        }

#region XML

        /// <summary>
        /// Named by the XmlSchemaProvider attribute. It deserializes the embedded XSD resource from
        /// the assembly that holds Geometry, adds it to the caller's set and names PitBenchSet,
        /// with no namespace, as the type.
        /// </summary>
        public static XmlQualifiedName MySchema(XmlSchemaSet xs)
        {
            XmlSerializer ss = new XmlSerializer(typeof(XmlSchema));

            XmlSchema schema;

            using (Stream xsdStream = typeof(Geometry).Assembly.GetManifestResourceStream("BrireLix.Spatial.Pit.PitBenchSet.xsd"))
            using (XmlTextReader xsdReader = new XmlTextReader(xsdStream))
                schema = (XmlSchema)ss.Deserialize(
                    xsdReader,
                    null);

            // The resolver lets the set resolve any imports or includes the embedded schema
            // references.
            xs.XmlResolver = new XmlUrlResolver();
            xs.Add(schema);

            return new XmlQualifiedName("PitBenchSet");
        }

        /// <summary>
        /// Returns null because the schema comes from MySchema through XmlSchemaProvider.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return (null);
        }

        /// <summary>
        /// Loads the whole reader into a DOM and then hands the root element to the node-based
        /// overload.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(reader);
            XmlElement docEle = doc.DocumentElement;
            ReadXml(docEle);
        }

        /// <summary>
        /// Any attribute that is absent keeps its default (false or 0), and so does a baseRing
        /// child that is absent. The attribute names, including "antiCloclWise", must match the
        /// ones WriteXml uses or values are lost on a round trip.
        /// </summary>
        public void ReadXml(XmlNode elt)
        {
            if (elt.Name != "PitBenchSet")
                throw new SpatialVUException("Invalid pitbenchset XML node");

            inWards = XmlHelper.AttributeBool(elt, "inwards", false);
            antiClockWise = XmlHelper.AttributeBool(elt, "antiCloclWise", false);
            roadWidth = XmlHelper.AttributeDouble(elt, "roadWidth", 0);
            roadStartOffset = XmlHelper.AttributeDouble(elt, "roadStartOffset", 0);
            baseRing = ReadGeometry(elt, "baseRing");

            // The direct Clear raises no Reset event, but each Add below raises ItemAdded and sets
            // the bench's Owner.
            benches.Clear();
            foreach (XmlNode bn in elt.SelectNodes("PitBench"))
            {
                PitBench pb = new PitBench();
                pb.ReadXml(bn);
                Add(pb);
            }
        }

        /// <summary>
        /// Returns null when no child of that name exists. Otherwise it parses the child's text as
        /// WKT, which is what WriteXml stores through baseRing.ToString().
        /// </summary>
        private static Geometry ReadGeometry(XmlNode node, string name)
        {
            XmlNode zn = node.SelectSingleNode(name);
            if (zn == null)
                return null;

            return Geometry.FromWKT(zn.InnerText);
        }

        /// <summary>
        /// Writes the settings as attributes, then each bench through its own WriteXml, then the
        /// optional baseRing child. ReadXml finds benches and baseRing by element name, so their
        /// order does not matter when reading.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("PitBenchSet");//root
            writer.WriteAttributeString("antiCloclWise", antiClockWise.ToString());
            writer.WriteAttributeString("roadWidth", roadWidth.ToString());
            writer.WriteAttributeString("inwards", inWards.ToString());
            writer.WriteAttributeString("roadStartOffset", roadStartOffset.ToString());
            foreach (PitBench pb in benches)
                pb.WriteXml(writer);
            if (baseRing != null)//this is a new field added on later, so check in case plugin open with old version
            {
                writer.WriteStartElement("baseRing");
                writer.WriteString(baseRing.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();//root
           
        }

#endregion

#region IBinarySerialize Members

        /// <summary>
        /// Field order must mirror Write exactly: an Int32 that is ignored, then roadWidth,
        /// antiClockWise, roadStartOffset, inWards, the bench count, each bench, and finally a
        /// presence flag with the base ring.
        /// </summary>
        public void Read(BinaryReader r)
        {
            r.ReadInt32();//dummy..old ver
            roadWidth = r.ReadDouble();
            antiClockWise = r.ReadBoolean();
            roadStartOffset = r.ReadDouble();
            inWards = r.ReadBoolean();

            // The count written by Write. Each bench then reads its own bytes, so the stream must
            // be positioned right after the count.
            int i = r.ReadInt32();

            benches.Clear();
            for (int docount = 0; docount < i; docount++)
            {
                PitBench pb = new PitBench();
                pb.Read(r);
                Add(pb);
            }
            baseRing = ReadGeometry(r);
        }

        /// <summary>
        /// A leading bool marks whether a geometry follows, so a null ring costs one byte and
        /// ReadGeometry knows whether to call FromBinary.
        /// </summary>
        private void WriteGeometry(BinaryWriter w, Geometry g)
        {
            if (g == null)
            {
                w.Write(false);
                return;
            }
            w.Write(true);
            g.Write(w);
        }

        private Geometry ReadGeometry(BinaryReader r)
        {
            if (r.ReadBoolean())
                return Geometry.FromBinary(r);
            return null;
        }

        public void Write(BinaryWriter w)
        {
            // Placeholder Int32 that Read skips. It keeps the stream layout fixed.
            w.Write(0);
            w.Write(roadWidth);
            w.Write(antiClockWise);
            w.Write(roadStartOffset);
            w.Write(inWards);

            w.Write(this.Count);
            foreach (PitBench pb in benches)
                pb.Write(w);

            WriteGeometry(w, baseRing);
        }

#endregion

#region INullable Members

        /// <summary>
        /// Only road width, bench count and base ring are checked. For example, a set with
        /// roadStartOffset 3 and no benches, no ring and zero width still reports null.
        /// </summary>
        public bool IsNull { get { return roadWidth == 0 && Count == 0 && baseRing == null; } }

        [Browsable(false)]
        public static PitBenchSet Null { get { return _Null; } }
#endregion

#region String conversion

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            ToStringBuilder(sb);
            return sb.ToString();
        }

        /// <summary>
        /// Text form of ToString wrapped for SQL. Parse reads the same layout.
        /// </summary>
        public SqlChars AsText() {
            return new SqlChars(this.ToString());
        }

		/// <summary>
		/// Writes roadwidth and anticlockwise, then benches and baseRing only when present. It does
		/// not write inWards or roadStartOffset, and Parse does not accept them, so a text round
		/// trip leaves those two at their defaults. Benches are appended back to back with no
		/// separator, which Parse tolerates because the comma between benches is optional.
		/// </summary>
		public void ToStringBuilder(StringBuilder sb) {
            sb.Append("PitBenchSet(");
            sb.Append("roadwidth="); sb.Append(roadWidth.ToString());
            sb.Append(','); sb.Append("anticlockwise="); sb.Append(antiClockWise.ToString());
            if (this.Count > 0) {
                sb.Append(',');
                sb.Append("benches=(");
                for (int i = 0; i < this.Count; i++) {
                    benches[i].ToStringBuilder(sb);
                }
                sb.Append(')');
            }
            if (baseRing != null) {
                sb.Append(',');
                sb.Append("baseRing=");
                baseRing.ToStringBuilder(sb);
            }
            sb.Append(')');
        }

        /// <summary>
        /// Reads "PitBenchSet(" and then name=value items separated by optional commas until ")".
        /// For example, "PitBenchSet(roadwidth=5,anticlockwise=true)" gives width 5, anticlockwise
        /// true and no benches. Names are matched case-insensitively, an unknown name throws, and a
        /// repeated name overwrites the earlier value, except benches, which accumulate.
        /// </summary>
        public static PitBenchSet Parse(SqlString s) {
            StringParser sp = new StringParser(s.Value);

			if (!sp.Pass("PitBenchSet")) {
                throw new SpatialVUException("Expected 'PitBenchSet'");
            }
            if (!sp.Pass("(")) {
                throw new SpatialVUException("Expected '(' after 'PitBenchSet'");
            }
            PitBenchSet result = new PitBenchSet();
            while (true) {
                // A comma is optional before every item, so a leading or doubled separator is
                // accepted.
                sp.Pass(",");
                if (!sp.Pass(")")) {
                    string itemname = "";
                    if (!sp.PassVariableName(out itemname)) {
                        throw new SpatialVUException("Expected an item name in 'PitBenchSet'");
                    }
                    if (!sp.Pass("=")) {
                        throw new SpatialVUException("Expected '=' after item name in 'PitBenchSet'");
                    }
                    switch (itemname.ToLower()) {
                        case "roadwidth":
                            if (!sp.PassDouble(out result.roadWidth)) {
                                throw new SpatialVUException("Invalid roadwidth in 'PitBenchset'");
                            }
                            break;
                        case "basering":
                            // Stored without the closed LineStringZ check that the BaseRing setter
                            // applies.
                            result.baseRing = Geometry.CreateFromParser(sp).BaseObject();
                            break;
                        case "anticlockwise":
                            string w = "";
                            if (!sp.PassVariableName(out w)) {
                                throw new SpatialVUException("Exptected true or false for anticlockwise in 'PitBenchSet'");
                            }
                            // Any word other than "true", in any case, yields false. For example,
                            // "yes" gives false rather than an error.
                            result.antiClockWise = w.ToLower() == "true" ? true : false;
                            break;
                        case "benches":
                            if (!sp.Pass("(")) {
                                throw new SpatialVUException("Expected '(' after 'benches=' in 'PitBenchSet'");
                            }
                            // Each bench is parsed by PitBench.FromStringParser. Add sets its
                            // Owner and raises ItemAdded.
                            while (true) {
                                if (sp.Pass(")")) {
                                    break;
                                }
                                sp.Pass(",");
                                PitBench pb = PitBench.FromStringParser(sp);
                                result.Add(pb);
                            }
                            break;
                        default:
                            throw new SpatialVUException("Unknown item name in 'PitBenchSet': " + itemname);
                    }
                    continue;
                }
                break;
            }
            return result;
        }
#endregion

        /// <summary>
        /// Sum of each bench's RoadLength. It is 0 for an empty set, and the value reflects the
        /// last Calculate.
        /// </summary>
        public double RoadLength
        {
            get
            {
                double rl = 0;
                foreach (PitBench pb in benches)
                    rl += pb.RoadLength;
                return rl;
            }
        }
        public double RoadVolume
        {
            get
            {
                double rv = 0;
                foreach (PitBench pb in benches)
                    rv += pb.RoadVolume;
                return rv;
            }
        }

        /// <summary>
        /// Concatenates the inside-edge vertices of every bench in bench order into one new
        /// LineStringZ. Benches without an edge are skipped, and an empty set yields an empty line
        /// string. RoadOutsideEdge below does the same for the outside edge.
        /// </summary>
        public Geometry RoadInsideEdge
        {
            get
            {
                LineStringZ l = new LineStringZ();
                foreach (PitBench pb in benches)
                {
                    if (pb.RoadInsideEdge != null)
                        l.LineVertices.AddRange((pb.RoadInsideEdge as IVertexEnumerable).Vertices);
                }
                return l;
            }
        }

        public Geometry RoadOutsideEdge
        {
            get
            {
                LineStringZ l = new LineStringZ();
                foreach (PitBench pb in benches)
                {
                    if (pb.RoadOutsideEdge != null)
                        l.LineVertices.AddRange((pb.RoadOutsideEdge as IVertexEnumerable).Vertices);
                }
                return l;
            }
        }
        /// <summary>
        /// Does nothing for an empty set. Otherwise the first bench is built from baseRing with the
        /// road settings, and the direction flag is inverted before it is passed. Each later bench
        /// is built from the previous bench's NextToe with offset 0, so a bench whose predecessor
        /// has not been calculated in this pass gets stale or missing input.
        /// </summary>
        public void Calculate()
        {
            if (Count == 0)
                return;

            PitBench prevBench = benches[0];
            prevBench.CreateFromRing(baseRing, roadStartOffset, roadWidth, !antiClockWise, inWards);
            for (int i = 1; i < Count; i++)
            {
                // prevBench has just been rebuilt, so its NextToe is current. This is why the loop
                // runs in index order.
                benches[i].CreateFromRoadEntrance(prevBench.NextToe, 0, inWards);
                prevBench=benches[i];
            }
        }

        /// <summary>
        /// Collects the base ring, each bench's crest, its inner and outer road edges, and every
        /// NextToe except the last bench's. It triangulates them along +Z. With close set, it also
        /// triangulates the last bench's crest along -Z and merges that in, which requires at least
        /// one bench.
        /// </summary>
        public Geometry ToSurface(bool close=false)
        {
            GeometryCollection gc = new GeometryCollection();
            if (baseRing != null)
                gc.Add(baseRing);

            for (int i = 0; i < benches.Count; i++)
            {
                PitBench pb = benches[i];
                if (pb.Crest != null)
                    gc.Add(pb.Crest);

                // The last bench's NextToe is left out, so the surface ends at the final crest.
                if (pb.NextToe != null && i < benches.Count-1)//dont include last  next toe
                    gc.Add(pb.NextToe);

                if (pb.RoadInsideEdge != null)
                    gc.Add(pb.RoadInsideEdge);
                if (pb.RoadOutsideEdge != null)
                    gc.Add(pb.RoadOutsideEdge);
            }
            TinZ ts = Geometry.BuildTin(gc, SPoint3D.ZAxis) as TinZ;

            if (close)
            {
                // Indexes the last bench, so calling with close true on an empty set throws.
                TinZ final = Geometry.BuildTin(
                    new GeometryCollection(new Geometry[] { benches[benches.Count - 1].Crest }), SPoint3D.ZAxis * -1)
                    as TinZ;
                ts.MergWith(final);
            }
            return ts;
        }

#region IList<PitBench> Members

        public int IndexOf(PitBench item)
        {
            return benches.IndexOf(item);
        }

        /// <summary>
        /// Unlike Add, this stores the bench without setting its Owner, and the indexer setter does
        /// the same.
        /// </summary>
        public void Insert(int index, PitBench item)
        {
            benches.Insert(index, item);
            OnListChanged(ListChangedType.ItemAdded, index);
        }

        public void RemoveAt(int index)
        {
            benches.RemoveAt(index);
            OnListChanged(ListChangedType.ItemDeleted, index);
        }

        public PitBench this[int index]
        {
            get
            {
                return benches[index];
            }
            set
            {
                benches[index] = value;
                OnListChanged(ListChangedType.ItemChanged, index);
            }
        }

#endregion

#region ICollection<PitBench> Members

        /// <summary>
        /// Add is the route taken by AddNew, AddBench, IList.Add, both readers and Parse. It
        /// appends the bench, makes this set its Owner and reports the new index Count - 1 to
        /// listeners.
        /// </summary>
        public void Add(PitBench item)
        {
            benches.Add(item);
            item.Owner = this;
            OnListChanged(ListChangedType.ItemAdded, Count - 1);
        }

        /// <summary>
        /// Raises Reset with index -1, so listeners rebuild their whole view.
        /// </summary>
        public void Clear()
        {
            benches.Clear();
            OnListChanged(ListChangedType.Reset, -1);
        }

        public bool Contains(PitBench item)
        {
            return benches.Contains(item);
        }

        public void CopyTo(PitBench[] array, int arrayIndex)
        {
            benches.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return benches.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Goes through RemoveAt so listeners get ItemDeleted at the old index. It returns false,
        /// and raises nothing, when the bench is not in the list.
        /// </summary>
        public bool Remove(PitBench item)
        {
            int i = benches.IndexOf(item);
            if (i >= 0)
            {
                RemoveAt(i);
                return true;
            }
            return false;
        }

#endregion

#region IEnumerable<PitBench> Members

        public IEnumerator<PitBench> GetEnumerator()
        {
            return ((IEnumerable<PitBench>)benches).GetEnumerator();
        }

#endregion

#region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<PitBench>)benches).GetEnumerator();
        }

#endregion

#region IBindingList Members

        public void AddIndex(PropertyDescriptor property)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Binding-list hook: creates a default PitBench, adds it through Add, so it gets an Owner
        /// and an event, and returns it to the binder.
        /// </summary>
        public object AddNew()
        {
            PitBench newPit = new PitBench();
            Add(newPit);
            return newPit;
        }

        public bool AllowEdit
        {
            get { return true; }
        }

        public bool AllowNew
        {
            get { return true; }
        }

        public bool AllowRemove
        {
            get { return true; }
        }

        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            throw new NotSupportedException();
        }

        public int Find(PropertyDescriptor property, object key)
        {
            throw new NotSupportedException();
        }

        public bool IsSorted
        {
            get { return false; }
        }

        public event ListChangedEventHandler ListChanged;

        /// <summary>
        /// Raises the event only when there are subscribers.
        /// </summary>
        internal void OnListChanged(ListChangedType t, int i)
        {
            if (ListChanged != null)
                ListChanged(this, new ListChangedEventArgs(t, i));
        }

        public void RemoveIndex(PropertyDescriptor property)
        {
            throw new NotSupportedException();
        }

        public void RemoveSort()
        {
            throw new NotSupportedException();
        }

        public ListSortDirection SortDirection
        {
            get { throw new NotSupportedException(); }
        }

        public PropertyDescriptor SortProperty
        {
            get { throw new NotSupportedException(); }
        }

        public bool SupportsChangeNotification
        {
            get { return true; }
        }

        public bool SupportsSearching
        {
            get { return false; }
        }

        public bool SupportsSorting
        {
            get { return false; }
        }

#endregion

#region IList Members

        /// <summary>
        /// The value is converted with "as", so a non-PitBench reaches Add as null. The returned
        /// index assumes the value was appended at the end.
        /// </summary>
        public int Add(object value)
        {
            Add(value as PitBench);
            return Count - 1;
        }

        public bool Contains(object value)
        {
            return Contains(value as PitBench);
        }

        public int IndexOf(object value)
        {
            return IndexOf(value as PitBench);
        }

        public void Insert(int index, object value)
        {
            Insert(index, value as PitBench);
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        public void Remove(object value)
        {
            Remove(value as PitBench);
        }

        /// <summary>
        /// Non-generic view of the typed indexer, which raises ItemChanged on set.
        /// </summary>
        object IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                this[index] = value as PitBench;
            }
        }

#endregion

#region ICollection Members

        /// <summary>
        /// Copies through a temporary array because the target is an untyped Array.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            benches.ToArray().CopyTo(array, index);
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { throw new NotSupportedException(); }
        }

#endregion

        public PitBench Bench(int index)
        {
            return benches[index];
        }

        public void AddBench(PitBench pb)
        {
            this.Add(pb);
        }
    }

    public static class PitBenchSetTableValuedFunctions
    {

        /// <summary>
        /// SQL Server enumerates the returned object and calls SelectBenches once per element to
        /// fill the single Bench column of type ST.PitBench.
        /// </summary>
        [SqlFunction(DataAccess = DataAccessKind.None,
                SystemDataAccess = SystemDataAccessKind.None, FillRowMethodName = "SelectBenches",
                IsDeterministic = true, TableDefinition = "Bench ST.PitBench")]
        public static System.Collections.IEnumerable Benches(PitBenchSet benchSet)
        {
            // The set itself is the enumerable, and its items are PitBench objects.
            return (benchSet);
        }

        /// <summary>
        /// Row filler: each enumerated object is cast to PitBench, and any other type would give a
        /// null Bench.
        /// </summary>
        public static void SelectBenches(object obj, out PitBench bench)
        {
            bench = obj as PitBench;
        }
    }
}
