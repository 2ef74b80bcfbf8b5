/*
 * Holds an ordered list of survey tapes and converts it between XML text, a versioned binary
 * stream for SQL Server type storage, and a flat grid of typed rows for editing. GetGrid flattens
 * the tapes into rows in a fixed order. FromGrid rebuilds the tapes from rows in that order and
 * then runs Calculate. UpdateGrid copies computed values back into existing rows, using the
 * indices those rows carry. GetSelectedInGrid, SelectGridEntryTape, DeleteGridEntry and
 * ValidInsert work from the row order alone. Calculate updates each tape's end points and then the
 * tape, and raises Recalculated when it is done.
 */
namespace BrireLix.Spatial.SqlServer {
    using System;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Text;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.Xml.XPath;
    using System.Collections.Generic;
    using System.Data.SqlTypes;

    [Serializable()]
    [Description("GeoTapeSet"), XmlSchemaProvider("MySchema")]
    public partial class GeoTapeSet : IBinarySerialize, IXmlSerializable, INullable {
        /// <summary>
        /// Initial LengthY of every new GridEntry. It is read as each entry is constructed, so a
        /// change affects only rows created afterwards. Setting it to null makes new rows start
        /// with no length, which FromGrid rejects for Tape rows.
        /// </summary>
        public static double? DefaultTapeLength { get; set; } = 60;

        /// <summary>
        /// Element name that WriteXml writes and ReadXml requires with a case-sensitive match;
        /// MySchema also returns it as the type's qualified name.
        /// </summary>
        public const string XmlElementName = "GeoTapeSet";

        /// <summary>
        /// A BindingList, so ListChanged fires on each add; the constructor hooks that event to
        /// give unnamed tapes a name.
        /// </summary>
        private BindingList<GeoTape> _Tapes = new BindingList<GeoTape>();

        public GeoTapeSet() => _Tapes.ListChanged += OnTapeListChanged;

        /// <summary>
        /// Acts only on ItemAdded. A tape added with an empty name is named T plus its list
        /// position, so a tape added at index 2 becomes T2. A null name is left as is. Names are
        /// not renumbered on removal, so removing T0 and adding another unnamed tape at index 1
        /// gives a second T1.
        /// </summary>
        void OnTapeListChanged(object a, ListChangedEventArgs b) {
            if (b.ListChangedType == ListChangedType.ItemAdded && _Tapes[b.NewIndex].Name == "") _Tapes[b.NewIndex].Name = "T" + b.NewIndex.ToString();
        }
        /// <summary>
        /// Exposes the live list, so tapes added or removed through it go through the naming
        /// handler.
        /// </summary>
        public BindingList<GeoTape> Tapes { get { return _Tapes; } }

        /// <summary>
        /// Starts from an empty box and unions in each tape's box; with no tapes the result stays
        /// empty.
        /// </summary>
        public BoundingBox Bounds() {
            BoundingBox b = new BoundingBox() { Empty = true };
            foreach (GeoTape tape in _Tapes) {
                b.UnionWithBox(tape.Bounds(true));
            }
            return b;
        }

        public GeoTape FindTape(string name) {
            foreach (GeoTape tape in _Tapes) {
                // Case-insensitive comparison under the current culture; the first matching tape
                // in list order is returned.
                if (string.Compare(name, tape.Name, true) == 0) return tape;
            }
            return null;
        }

        /// <summary>
        /// Lazily walks tapes, then each tape's point sets, then their points, in list order.
        /// </summary>
        public IEnumerable<GeoTapePoint> AllPoints() {
            foreach (GeoTape tape in _Tapes) {
                foreach (GeoTapePointSet set in tape.PointSets) {
                    foreach (GeoTapePoint point in set.Points) yield return point;
                }
            }
        }
        /// <summary>
        /// Asks each tape in turn and returns the first point found, so an earlier tape wins when
        /// names repeat; null when no tape has it.
        /// </summary>
        public GeoTapePoint FindPoint(string referencedPoint) {
            foreach (GeoTape tape in _Tapes) {
                GeoTapePoint p = tape.FindPoint(referencedPoint, null);
                if (p != null) return p;
            }
            return null;
        }

        public event EventHandler Recalculated;
        /// <summary>
        /// For each tape, both end points are calculated against this whole set before the tape
        /// recalculates, so the tape sees the updated end points. The event fires once after all
        /// tapes, and also when there are none.
        /// </summary>
        public void Calculate() {
            foreach (GeoTape tape in _Tapes) {
                tape.StartPoint.Calculate(this);
                tape.EndPoint.Calculate(this);
                tape.Recalculate();
            }
            if (Recalculated != null) Recalculated(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called through the XmlSchemaProvider attribute. It reads the XSD embedded as a manifest
        /// resource in the assembly that defines Geometry, adds it to the given schema set, and
        /// returns the GeoTapeSet name with no namespace.
        /// </summary>
        public static XmlQualifiedName MySchema(XmlSchemaSet xs) {
            XmlSerializer sez = new XmlSerializer(typeof(XmlSchema));
            using (XmlReader xr = new XmlTextReader(typeof(Geometry).Assembly.GetManifestResourceStream("BrireLix.Spatial.Underground.GeoTapeSet.xsd"))) {
                XmlSchema ps = (XmlSchema)sez.Deserialize(xr);
                xs.XmlResolver = new XmlUrlResolver();
                xs.Add(ps);
            }
            return new XmlQualifiedName(XmlElementName);
        }

        /// <summary>
        /// Returns null because the schema is supplied through MySchema.
        /// </summary>
        public XmlSchema GetSchema() {
            return null;
        }
        /// <summary>
        /// Loads the reader's content into a DOM and hands the root element to the node overload.
        /// </summary>
        public void ReadXml(XmlReader reader) {
            XmlDocument d = new XmlDocument();
            d.Load(reader);
            XmlElement e = d.DocumentElement;
            ReadXml(e);
        }
        /// <summary>
        /// Replaces the current tapes. The list is cleared only after the name check passes, and
        /// each direct GeoTape child is read into a fresh tape. Tapes added here still pass through
        /// the naming handler. An element with no GeoTape children leaves the set empty, which
        /// IsNull then reports as null.
        /// </summary>
        public void ReadXml(XmlNode elt) {
            if (elt.Name != XmlElementName) throw new SpatialVUException("Invalid GeoTapeSet XML node");
            _Tapes.Clear();
            foreach (XmlElement eicEl in elt.SelectNodes("GeoTape")) {
                GeoTape tape = new GeoTape();
                tape.ReadXml(eicEl);
                _Tapes.Add(tape);
            }
        }
        /// <summary>
        /// Writes the enclosing GeoTapeSet element itself, so the output has the root that
        /// ReadXml(XmlNode) and Parse require.
        /// </summary>
        public void WriteXml(XmlWriter writer) {
            writer.WriteStartElement(XmlElementName);
            foreach (GeoTape tape in _Tapes) tape.WriteXml(writer);
            writer.WriteEndElement();
        }
        /// <summary>
        /// Binary layout: a version number, then, only for versions 1 and below, one more integer
        /// that is read and discarded, then the tape count and each tape. Write produces version 2,
        /// which has no extra integer. A zero or negative count leaves the set empty.
        /// </summary>
        public void Read(BinaryReader r) {
            int v0 = r.ReadInt32();
            if (v0 <= 1) r.ReadInt32();
            int n = r.ReadInt32();
            _Tapes.Clear();
            for (int i = 0; i < n; i++) {
                GeoTape tape = new GeoTape();
                tape.Read(r);
                _Tapes.Add(tape);
            }
        }
        /// <summary>
        /// Writes version 2, the count, then each tape; Read must consume the same fields in this
        /// order.
        /// </summary>
        public void Write(BinaryWriter w) {
            w.Write(2);
            w.Write(_Tapes.Count);
            foreach (GeoTape tape in _Tapes) tape.Write(w);
        }
        /// <summary>
        /// An empty set counts as SQL null, so a set with no tapes cannot be told apart from Null.
        /// </summary>
        public bool IsNull { get { return _Tapes.Count == 0; } }

        /// <summary>
        /// Every caller of Null gets this one instance; tapes added through its Tapes list would
        /// make it non-null for all of them.
        /// </summary>
        private static readonly GeoTapeSet _Null = new GeoTapeSet();
        [Browsable(false)]
        public static GeoTapeSet Null { get { return _Null; } }
        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            ToStringBuilder(sb);
            return sb.ToString();
        }

        /// <summary>
        /// SQL-facing text form: the same XML that Parse reads back.
        /// </summary>
        public SqlChars AsText() => new SqlChars(new SqlString(ToString()));
        /// <summary>
        /// Serializes through an XmlWriter over the builder; with default writer settings the text
        /// begins with an XML declaration.
        /// </summary>
        public void ToStringBuilder(StringBuilder sb) {
            using (XmlWriter w = XmlWriter.Create(sb)) {
                WriteXml(w);
                w.Close();
            }
        }
        /// <summary>
        /// Inverse of ToString. It parses the whole string as XML and requires the root to be a
        /// GeoTapeSet element. A SQL null argument fails as soon as Value is read.
        /// </summary>
        public static GeoTapeSet Parse(SqlString s) {
            XmlDocument d = new XmlDocument();
            d.LoadXml(s.Value);
            GeoTapeSet set = new GeoTapeSet();
            set.ReadXml(d.DocumentElement);
            return set;
        }

        /// <summary>
        /// Collects the distinct, non-empty start and end reference names with the default
        /// case-sensitive comparer. The order of the returned set is not defined.
        /// </summary>
        public IEnumerable<string> ReferencedPoints() {
            HashSet<string> pts = new HashSet<string>();
            foreach (GeoTape tape in _Tapes) {
                if (!string.IsNullOrEmpty(tape.StartPointRefPoint)) pts.Add(tape.StartPointRefPoint);
                if (!string.IsNullOrEmpty(tape.EndPointRefPoint)) pts.Add(tape.EndPointRefPoint);
            }
            return pts;
        }
        /// <summary>
        /// Flattens each tape into rows in this order: Tape, Start, End, all LeftTie rows, then for
        /// each point set a Plane row followed by each point's Point row and its extra Tie rows,
        /// then all RightTie rows. FromGrid relies on this order. The indices stamped on each row
        /// are what UpdateGrid uses to find the model objects again.
        /// </summary>
        public IEnumerable<GridEntry> GetGrid() {
            int tapeIndex = 0;
            foreach (GeoTape tape in _Tapes) {
                // The Tape row reuses columns: PositionX carries the start point's X offset and DZ
                // carries the end point's X offset, matching how FromGrid reads them back.
                yield return new GridEntry() {
                    Type = GridEntryEnum.Tape,
                    Name = tape.Name,
                    PositionX = tape.StartPoint.Offset.X,
                    Error = tape.TieError,
                    LengthY = tape.Length,
                    DZ = tape.EndPoint.Offset.X,
                    Description = tape.Description,
                    TapeIndex = tapeIndex
                };
                // Start and End rows carry the reference point name, its base location in
                // PositionX, LengthY and Z, and its vertical offset in DZ.
                yield return new GridEntry() {
                    Type = GridEntryEnum.Start,
                    Name = tape.StartPoint.ReferencedPoint,
                    PositionX = tape.StartPoint.BaseLocation.X,
                    LengthY = tape.StartPoint.BaseLocation.Y,
                    Z = tape.StartPoint.BaseLocation.Z,
                    DZ = tape.StartPoint.Offset.Z,
                    Description = "",
                    TapeIndex = tapeIndex
                };
                yield return new GridEntry() {
                    Type = GridEntryEnum.End,
                    Name = tape.EndPoint.ReferencedPoint,
                    PositionX = tape.EndPoint.BaseLocation.X,
                    LengthY = tape.EndPoint.BaseLocation.Y,
                    Z = tape.EndPoint.BaseLocation.Z,
                    DZ = tape.EndPoint.Offset.Z,
                    Description = "",
                    TapeIndex = tapeIndex
                };
                // LeftTie rows get no TieIndex here, so it stays at -1 unless FromGrid later
                // assigns one.
                foreach (GeoTape.Tie tieL in tape.StartTies) {
                    yield return new GridEntry() {
                        Type = GridEntryEnum.LeftTie,
                        PositionX = tieL.TapePos,
                        LengthY = tieL.Length,
                        TapeIndex = tapeIndex
                    };
                }
                int pointSetIndex = 0;
                foreach (GeoTapePointSet set in tape.PointSets) {
                    // The Plane row describes the set's plane point in the same columns as a Start
                    // row, and it carries the set index.
                    yield return new GridEntry() {
                        Type = GridEntryEnum.Plane,
                        Name = set.PlanePoint.ReferencedPoint,
                        PositionX = set.PlanePoint.BaseLocation.X,
                        LengthY = set.PlanePoint.BaseLocation.Y,
                        Z = set.PlanePoint.BaseLocation.Z,
                        DZ = set.PlanePoint.Offset.Z,
                        Description = "",
                        TapeIndex = tapeIndex,
                        SetIndex = pointSetIndex
                    };
                    int pointIndex = 0;
                    foreach (GeoTapePoint pointE in set.Points) {
                        // The Point row takes its first tie's position and length, so each point
                        // must have at least one tie here. Its Z is the plane's base height less
                        // the plane's offset plus the point's DZ: base Z 100, plane offset 1.5 and
                        // DZ 0.4 give 98.9.
                        yield return new GridEntry() {
                            Type = GridEntryEnum.Point,
                            Name = pointE.Name,
                            Description = pointE.Description,
                            PositionX = pointE.Ties[0].TapePos,
                            LengthY = pointE.Ties[0].Length,
                            Z = set.PlanePoint.BaseLocation.Z - set.PlanePoint.Offset.Z + pointE.DZ,
                            DZ = pointE.DZ,
                            Error = pointE.TieError,
                            TapeIndex = tapeIndex,
                            SetIndex = pointSetIndex,
                            PointIndex = pointIndex
                        };
                        // Ties after the first become separate Tie rows that share the point's
                        // indices; they do not carry a TieIndex.
                        for (int i = 1; i < pointE.Ties.Count; i++) {
                            yield return new GridEntry() {
                                Type = GridEntryEnum.Tie,
                                PositionX = pointE.Ties[i].TapePos,
                                LengthY = pointE.Ties[i].Length,
                                TapeIndex = tapeIndex,
                                SetIndex = pointSetIndex,
                                PointIndex = pointIndex
                            };
                        }
                        pointIndex++;
                    }
                    pointSetIndex++;
                }
                // RightTie rows come last for the tape, after all of its point sets.
                foreach (GeoTape.Tie tieR in tape.EndTies) yield return new GridEntry() {
                    Type = GridEntryEnum.RightTie,
                    PositionX = tieR.TapePos,
                    LengthY = tieR.Length,
                    TapeIndex = tapeIndex
                };
                tapeIndex++;
            }
        }
        /// <summary>
        /// Refreshes values in rows that already exist, finding each model object through the row's
        /// stored indices. Rows whose indices fall outside the current lists are left unchanged,
        /// and names and descriptions are never overwritten. Only the computed or normalised
        /// columns are written.
        /// </summary>
        public void UpdateGrid(IEnumerable<GridEntry> grid) {
            foreach (GridEntry entry in grid) {
                int t = entry.TapeIndex;
                if (t >= 0 && t < _Tapes.Count) {
                    GeoTape tape = _Tapes[t];
                    switch (entry.Type) {
                        case GridEntryEnum.Tape:
                            // Same column packing as GetGrid: the start and end X offsets go to
                            // PositionX and DZ.
                            entry.Error = tape.TieError;
                            entry.LengthY = tape.Length;
                            entry.PositionX = tape.StartPoint.Offset.X;
                            entry.DZ = tape.EndPoint.Offset.X;
                            break;
                        case GridEntryEnum.Start:
                            entry.PositionX = tape.StartPoint.BaseLocation.X;
                            entry.LengthY = tape.StartPoint.BaseLocation.Y;
                            entry.Z = tape.StartPoint.BaseLocation.Z;
                            entry.DZ = tape.StartPoint.Offset.Z;
                            break;
                        case GridEntryEnum.End:
                            entry.PositionX = tape.EndPoint.BaseLocation.X;
                            entry.LengthY = tape.EndPoint.BaseLocation.Y;
                            entry.Z = tape.EndPoint.BaseLocation.Z;
                            entry.DZ = tape.EndPoint.Offset.Z;
                            break;
                        case GridEntryEnum.LeftTie:
                            // Relies on TieIndex, which FromGrid sets for tie rows.
                            if (entry.TieIndex >= 0 && entry.TieIndex < tape.StartTies.Count) {
                                GeoTape.Tie tieL = tape.StartTies[entry.TieIndex];
                                entry.PositionX = tieL.TapePos;
                                entry.LengthY = tieL.Length;
                            }
                            break;
                        case GridEntryEnum.RightTie:
                            if (entry.TieIndex >= 0 && entry.TieIndex < tape.EndTies.Count) {
                                GeoTape.Tie tieR = tape.EndTies[entry.TieIndex];
                                entry.PositionX = tieR.TapePos;
                                entry.LengthY = tieR.Length;
                            }
                            break;
                        case GridEntryEnum.Plane: {
                                if (entry.SetIndex >= 0 && entry.SetIndex < tape.PointSets.Count) {
                                    GeoTapePointSet set = tape.PointSets[entry.SetIndex];
                                    entry.DZ = set.PlanePoint.Offset.Z;
                                    entry.PositionX = set.PlanePoint.BaseLocation.X;
                                    entry.LengthY = set.PlanePoint.BaseLocation.Y;
                                    entry.Z = set.PlanePoint.BaseLocation.Z;
                                }
                            }
                            break;
                        case GridEntryEnum.Point:
                            // Point rows refresh only the error and, when the point has a tie, its
                            // first tie's values; Z and DZ stay as entered.
                            if (entry.SetIndex >= 0 && entry.SetIndex < tape.PointSets.Count && entry.PointIndex >= 0 && entry.PointIndex < tape.PointSets[entry.SetIndex].PointCount) {
                                GeoTapePoint point = tape.PointSets[entry.SetIndex].Points[entry.PointIndex];
                                entry.Error = point.TieError;
                                if (point.Ties.Count > 0) {
                                    entry.PositionX = point.Ties[0].TapePos;
                                    entry.LengthY = point.Ties[0].Length;
                                }
                            }
                            break;
                        case GridEntryEnum.Tie:
                            // TieIndex here indexes the point's full tie list. FromGrid gives the
                            // first Tie row index 1, because index 0 holds the tie taken from the
                            // Point row.
                            if (entry.SetIndex >= 0 && entry.SetIndex < tape.PointSets.Count && entry.PointIndex >= 0 && entry.PointIndex < tape.PointSets[entry.SetIndex].PointCount && entry.TieIndex >= 0 && entry.TieIndex < tape.PointSets[entry.SetIndex].Points[entry.PointIndex].Ties.Count) {
                                GeoTapePoint.Tie tie = tape.PointSets[entry.SetIndex].Points[entry.PointIndex].Ties[entry.TieIndex];
                                entry.PositionX = tie.TapePos;
                                entry.LengthY = tie.Length;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds all tapes from rows in GetGrid order. Each row attaches to the most recent
        /// Tape, Plane or Point row, and its indices are written back into the row for UpdateGrid.
        /// Missing numbers become 0 unless the row type requires them, in which case a
        /// GridException gives the row's position. Objects join the model before the required-value
        /// check, so after an exception the tapes built so far, including the failing row's object,
        /// remain.
        /// </summary>
        public void FromGrid(IEnumerable<GridEntry> grid) {
            _Tapes.Clear();
            GeoTape curTape = null;
            int entryIndex = 0;
            GeoTapePoint lastPoint = null;
            try {
                foreach (GridEntry entry in grid) {
                    switch (entry.Type) {
                        case GridEntryEnum.Tape:
                            curTape = new GeoTape() {
                                Length = entry.LengthY.GetValueOrDefault(),
                                Name = entry.Name,
                                Description = entry.Description
                            };
                            _Tapes.Add(curTape);
                            // The start and end X offsets come from the Tape row's PositionX and
                            // DZ. Start and End rows later set only the Z offset and keep these X
                            // and Y parts.
                            curTape.StartPoint.Offset = new SPoint3D(entry.PositionX.GetValueOrDefault(), 0, 0);
                            curTape.EndPoint.Offset = new SPoint3D(entry.DZ.GetValueOrDefault(), 0, 0);
                            entry.TapeIndex = _Tapes.IndexOf(curTape);
                            if (!entry.LengthY.HasValue) throw new GridException("Tape must have a length", entryIndex);
                            // Clearing lastPoint stops a Tie row right after a new Tape row from
                            // attaching to the previous tape's point.
                            lastPoint = null;
                            break;
                        case GridEntryEnum.Start:
                            if (curTape == null) throw new GridException("Start point without tape", entryIndex);
                            entry.TapeIndex = _Tapes.IndexOf(curTape);
                            curTape.StartPoint.ReferencedPoint = entry.Name;
                            curTape.StartPoint.BaseLocation = new SPoint3D(entry.PositionX.GetValueOrDefault(), entry.LengthY.GetValueOrDefault(), entry.Z.GetValueOrDefault());
                            curTape.StartPoint.Offset = new SPoint3D(curTape.StartPoint.Offset.X, curTape.StartPoint.Offset.Y, entry.DZ.GetValueOrDefault());
                            break;
                        case GridEntryEnum.End:
                            if (curTape == null) throw new GridException("Start point without tape", entryIndex);
                            entry.TapeIndex = _Tapes.IndexOf(curTape);
                            curTape.EndPoint.ReferencedPoint = entry.Name;
                            curTape.EndPoint.BaseLocation = new SPoint3D(entry.PositionX.GetValueOrDefault(), entry.LengthY.GetValueOrDefault(), entry.Z.GetValueOrDefault());
                            curTape.EndPoint.Offset = new SPoint3D(curTape.EndPoint.Offset.X, curTape.EndPoint.Offset.Y, entry.DZ.GetValueOrDefault());
                            break;
                        case GridEntryEnum.LeftTie:
                            if (curTape == null) throw new GridException("Left tie without tape", entryIndex);
                            if (!entry.LengthY.HasValue || !entry.PositionX.HasValue) throw new GridException("Left tie must specify tie values (PositionX and LengthY)", entryIndex);
                            curTape.StartTies.Add(new GeoTape.Tie() {
                                Length = entry.LengthY.GetValueOrDefault(),
                                TapePos = entry.PositionX.GetValueOrDefault(),
                            });
                            entry.TapeIndex = _Tapes.IndexOf(curTape);
                            // Records the new tie's position in StartTies for UpdateGrid.
                            entry.TieIndex = curTape.StartTies.Count - 1;
                            break;
                        case GridEntryEnum.RightTie:
                            if (curTape == null) throw new GridException("Right tie without tape", entryIndex);
                            if (!entry.LengthY.HasValue || !entry.PositionX.HasValue) throw new GridException("Right tie must specify tie values (PositionX and LengthY)", entryIndex);
                            curTape.EndTies.Add(new GeoTape.Tie() {
                                Length = entry.LengthY.GetValueOrDefault(),
                                TapePos = entry.PositionX.GetValueOrDefault(),
                            });
                            entry.TapeIndex = _Tapes.IndexOf(curTape);
                            entry.TieIndex = curTape.EndTies.Count - 1;
                            break;
                        case GridEntryEnum.Plane: {
                                if (curTape == null) throw new GridException("Plane point without tape", entryIndex);
                                // Each Plane row opens a new point set; later Point rows go into
                                // the current tape's last set.
                                GeoTapePointSet set = new GeoTapePointSet();
                                curTape.PointSets.Add(set);
                                GeoReferencePoint rp = new GeoReferencePoint() {
                                    ReferencedPoint = entry.Name,
                                    BaseLocation = new SPoint3D(entry.PositionX.GetValueOrDefault(), entry.LengthY.GetValueOrDefault(), entry.Z.GetValueOrDefault()),
                                    Offset = new SPoint3D(0, 0, entry.DZ.GetValueOrDefault())
                                };
                                set.PlanePoint = rp;
                                if (!entry.LengthY.HasValue || !entry.PositionX.HasValue || !entry.Z.HasValue) throw new GridException("Plane Point must specify x, y, z", entryIndex);
                                entry.TapeIndex = _Tapes.IndexOf(curTape);
                                entry.SetIndex = curTape.PointSets.IndexOf(set);
                            }
                            break;
                        case GridEntryEnum.Point:
                            if (curTape == null) throw new GridException("Point without tape", entryIndex);
                            // A Point row with no Plane row before it in this tape gets a point
                            // set created for it here.
                            if (curTape.PointSets.Count == 0) curTape.PointSets.Add(new GeoTapePointSet());
                            GeoTapePointSet s = curTape.PointSets.Last();
                            s.Points.Add(lastPoint = new GeoTapePoint() {
                                Name = entry.Name,
                                Description = entry.Description,
                                DZ = entry.DZ.GetValueOrDefault()
                            });
                            GeoTapePoint.Tie firstTie = new GeoTapePoint.Tie() {
                                Length = entry.LengthY.GetValueOrDefault(),
                                TapePos = entry.PositionX.GetValueOrDefault()
                            };
                            // The first tie comes from the Point row itself and is linked back to
                            // the point before being added.
                            firstTie.AssignPoint(lastPoint);
                            lastPoint.Ties.Add(firstTie);
                            if (!entry.LengthY.HasValue || !entry.PositionX.HasValue)
                                throw new GridException("Point must specify first tie values (PositionX and LengthY)", entryIndex);
                            entry.TapeIndex = _Tapes.IndexOf(curTape);
                            entry.SetIndex = curTape.PointSets.IndexOf(s);
                            entry.PointIndex = s.Points.IndexOf(lastPoint);
                            break;
                        case GridEntryEnum.Tie:
                            if (curTape == null) throw new GridException("Tie without tape", entryIndex);
                            // Tie rows belong to the last Point row. Only Tape rows reset
                            // lastPoint, so a Tie row right after a Plane row still attaches to
                            // the last point of the previous set.
                            if (lastPoint == null) throw new GridException("Tie without Point", entryIndex);
                            if (!entry.LengthY.HasValue || !entry.PositionX.HasValue) throw new GridException("Tie must specify first tie values (PositionX and LengthY)", entryIndex);
                            GeoTapePoint.Tie tie = new GeoTapePoint.Tie();
                            tie.AssignPoint(lastPoint);
                            tie.TapePos = entry.PositionX.GetValueOrDefault();
                            tie.Length = entry.LengthY.GetValueOrDefault();
                            lastPoint.Ties.Add(tie);
                            entry.TapeIndex = _Tapes.IndexOf(curTape);
                            // The indices are taken from the point's own set rather than the
                            // tape's last set, which covers the case above.
                            entry.SetIndex = curTape.PointSets.IndexOf(lastPoint.Set);
                            entry.PointIndex = lastPoint.Set.Points.IndexOf(lastPoint);
                            entry.TieIndex = lastPoint.Ties.Count - 1;
                            break;
                    }
                    // entryIndex counts every row, including any the switch ignores, so
                    // GridException positions match each row's place in the grid.
                    entryIndex++;
                }
            } finally {
                // Runs whether or not a row failed, so a partly built model is still calculated
                // and Recalculated still fires before the exception propagates.
                Calculate();
            }
        }

        /// <summary>
        /// Walks the rows up to and including position index and reports where that row sits, with
        /// -1 where a level does not apply. Start and End rows change nothing. Example: for rows
        /// Tape, Start, End, LeftTie, LeftTie, Plane, Point, Tie and index 7, the results are tape
        /// 0, point set 0, point 0, point tie 0, and -1 for both tie counters. pointTieIndex counts
        /// Tie rows only, so it is one less than the TieIndex FromGrid stores for the same tie. If
        /// index is past the end, the values describe the last row.
        /// </summary>
        public void GetSelectedInGrid(IEnumerable<GridEntry> grid, int index, out int tapeIndex, out int startTieIndex, out int endTieIndex, out int pointSetIndex, out int pointIndex,
            out int pointTieIndex) {
            tapeIndex = -1;
            startTieIndex = -1;
            endTieIndex = -1;
            pointSetIndex = -1;
            pointIndex = -1;
            pointTieIndex = -1;
            int i = 0;
            foreach (GridEntry entry in grid) {
                switch (entry.Type) {
                    case GridEntryEnum.Tape:
                        tapeIndex++;
                        startTieIndex = -1;
                        endTieIndex = -1;
                        pointSetIndex = -1;
                        pointIndex = -1;
                        pointTieIndex = -1;
                        break;
                    case GridEntryEnum.LeftTie:
                        startTieIndex++;
                        endTieIndex = -1;
                        break;
                    case GridEntryEnum.RightTie:
                        endTieIndex++;
                        startTieIndex = -1;
                        break;
                    case GridEntryEnum.Point:
                        startTieIndex = -1;
                        endTieIndex = -1;
                        pointIndex++;
                        pointTieIndex = -1;
                        break;
                    case GridEntryEnum.Tie:
                        startTieIndex = -1;
                        endTieIndex = -1;
                        pointTieIndex++;
                        break;
                    case GridEntryEnum.Plane:
                        startTieIndex = -1;
                        endTieIndex = -1;
                        pointIndex = -1;
                        pointTieIndex = -1;
                        pointSetIndex++;
                        break;
                }
                if (i == index) return;
                i++;
            }
        }
        /// <summary>
        /// Removes a row along with the rows that follow it by position. A Tape row takes
        /// everything up to the next Tape row. A Plane row takes everything up to the next Tape or
        /// Plane row. A Point row takes everything up to the next Tape, Plane or Point row, which
        /// includes its Tie rows and, for a tape's last point, that tape's RightTie rows. Other row
        /// types are removed alone, and an out-of-range index does nothing.
        /// </summary>
        public void DeleteGridEntry(IList<GridEntry> grid, int index) {
            if (index < 0 || index >= grid.Count) return;
            switch (grid[index].Type) {
                default: return;
                case GridEntryEnum.Start:
                case GridEntryEnum.End:
                case GridEntryEnum.LeftTie:
                case GridEntryEnum.RightTie:
                case GridEntryEnum.Tie:
                    grid.RemoveAt(index);
                    break;
                case GridEntryEnum.Tape:
                    grid.RemoveAt(index);
                    while (index < grid.Count && grid[index].Type != GridEntryEnum.Tape) grid.RemoveAt(index);
                    break;
                case GridEntryEnum.Point:
                    grid.RemoveAt(index);
                    while (index < grid.Count && grid[index].Type != GridEntryEnum.Tape && grid[index].Type != GridEntryEnum.Plane && grid[index].Type != GridEntryEnum.Point) grid.RemoveAt(index);
                    break;
                case GridEntryEnum.Plane:
                    grid.RemoveAt(index);
                    while (index < grid.Count && grid[index].Type != GridEntryEnum.Tape && grid[index].Type != GridEntryEnum.Plane) grid.RemoveAt(index);
                    break;
            }
        }
        /// <summary>
        /// Lists the row types that may be inserted at position index, judged from that row's type.
        /// Only Tape is offered when no Tape row comes before index. On a Tape row, End is offered
        /// only when no End row appears anywhere up to and including index, counting the rows of
        /// earlier tapes.
        /// </summary>
        public IEnumerable<GridEntryEnum> ValidInsert(IList<GridEntry> grid, int index) {
            bool noTape = grid.Count == 0 || !grid.Take(index).Any(p => p.Type == GridEntryEnum.Tape);
            if (noTape) yield return GridEntryEnum.Tape;
            else {
                switch (grid[index].Type) {
                    case GridEntryEnum.Tape:
                        yield return GridEntryEnum.Start;
                        if (!grid.Take(index + 1).Any(p => p.Type == GridEntryEnum.End)) yield return GridEntryEnum.End;
                        yield return GridEntryEnum.LeftTie;
                        yield return GridEntryEnum.RightTie;
                        yield return GridEntryEnum.Plane;
                        break;
                    case GridEntryEnum.End:
                        yield return GridEntryEnum.Tape;
                        yield return GridEntryEnum.Plane;
                        break;
                    case GridEntryEnum.LeftTie:
                    case GridEntryEnum.RightTie:
                        if (grid[index].Type == GridEntryEnum.LeftTie) yield return GridEntryEnum.LeftTie;
                        else yield return GridEntryEnum.RightTie;
                        yield return GridEntryEnum.Tie;
                        yield return GridEntryEnum.Point;
                        yield return GridEntryEnum.Tape;
                        yield return GridEntryEnum.Plane;
                        break;
                    default:
                        yield return GridEntryEnum.Tape;
                        yield return GridEntryEnum.Plane;
                        yield return GridEntryEnum.Point;
                        break;
                }
            }
        }
        /// <summary>
        /// Returns the position of the first row where the running tape counter equals tapeIndex
        /// and the point set and point counters also match, with -1 for pointSetIndex or pointIndex
        /// meaning any. With tapeIndex 1 and both others -1, the result is tape 1's Tape row. With
        /// pointSetIndex 0, it is that tape's first Plane row, because the set counter is still -1
        /// on the Tape, Start, End and LeftTie rows. The result is -1 when no row matches.
        /// </summary>
        public int SelectGridEntryTape(int tapeIndex, int pointSetIndex, int pointIndex, IEnumerable<GridEntry> grid) {
            int i = -1, ir = -1, ip = -1, ips = -1, pi = -1, it = -1;
            int j = 0;
            foreach (GridEntry entry in grid) {
                switch (entry.Type) {
                    case GridEntryEnum.Tape:
                        i++;
                        ips = -1;
                        ir = -1;
                        ip = -1;
                        pi = -1;
                        it = -1;
                        break;
                    case GridEntryEnum.LeftTie:
                        ir++;
                        break;
                    case GridEntryEnum.RightTie:
                        ip++;
                        break;
                    case GridEntryEnum.Point:
                        ir = -1;
                        ip = -1;
                        pi++;
                        it = -1;
                        break;
                    case GridEntryEnum.Plane:
                        ir = -1;
                        ip = -1;
                        pi = -1;
                        it = -1;
                        ips++;
                        break;
                    case GridEntryEnum.Tie:
                        ir = -1;
                        ip = -1;
                        it++;
                        break;
                }
                if (i == tapeIndex) {
                    if (pointSetIndex == -1 || ips == pointSetIndex) {
                        if (pointIndex == -1 || pointIndex == pi) return j;
                    }
                }
                j++;
            }
            return -1;
        }


        /// <summary>
        /// GetGrid emits these per tape in the order Tape, Start, End, LeftTie, Plane, Point, Tie,
        /// RightTie, which differs from the declaration order.
        /// </summary>
        public enum GridEntryEnum { Tape, Start, End, LeftTie, RightTie, Point, Tie, Plane }

        /// <summary>
        /// One editable grid row. What each column means depends on Type, as laid out in GetGrid.
        /// The index fields start at -1 and are filled by GetGrid or FromGrid.
        /// </summary>
        public class GridEntry {
            private GridEntryEnum entryType;
            private string nameValue = "";
            private double? positionXValue;
            /// <summary>
            /// Starts at DefaultTapeLength, so a new row has a length even for types that do not
            /// use one, and FromGrid's LengthY checks pass for such rows.
            /// </summary>
            private double? lengthYValue = DefaultTapeLength;
            private double? zValue;
            private double? dzValue;
            private double? errorValue;
            private string descriptionValue = "";
            public GridEntry() {
            }
            public GridEntryEnum Type {
                get { return entryType; }
                // Setting Type, even to the same value, clears Error. Object initializers must
                // therefore set Error after Type, as GetGrid does by listing Type first.
                set {
                    entryType = value;
                    Error = null;
                }
            }
            public string Name {
                get { return nameValue; }
                set { nameValue = value; }
            }
            public double? PositionX {
                get { return positionXValue; }
                set { positionXValue = value; }
            }
            public double? LengthY {
                get { return lengthYValue; }
                set { lengthYValue = value; }
            }
            public double? Z {
                get { return zValue; }
                set { zValue = value; }
            }
            public double? DZ {
                get { return dzValue; }
                set { dzValue = value; }
            }
            public double? Error {
                get { return errorValue; }
                set { errorValue = value; }
            }
            public string Description {
                get { return descriptionValue; }
                set { descriptionValue = value; }
            }
            /// <summary>
            /// The index fields use -1 for unassigned; UpdateGrid skips a row whose needed index is
            /// out of range.
            /// </summary>
            private int tapeIndexValue = -1;
            public int TapeIndex {
                get { return tapeIndexValue; }
                set { tapeIndexValue = value; }
            }
            private int setIndexValue = -1;
            public int SetIndex {
                get { return setIndexValue; }
                set { setIndexValue = value; }
            }
            private int pointIndexValue = -1;
            public int PointIndex {
                get { return pointIndexValue; }
                set { pointIndexValue = value; }
            }
            private int tieIndexValue = -1;
            public int TieIndex {
                get { return tieIndexValue; }
                set { tieIndexValue = value; }
            }

        }
        /// <summary>
        /// Thrown by FromGrid. EntryIndex is the zero-based position of the failing row in the grid
        /// sequence.
        /// </summary>
        public class GridException : Exception {
            private int entryIndexValue;
            public GridException(string msg, int entryIndex) : base(msg) => entryIndexValue = entryIndex;
            public int EntryIndex { get { return entryIndexValue; } }
        }


    }
}
