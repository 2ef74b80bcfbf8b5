/*
 * Treats a multi-line text label in 3D as geometry by laying out one parallelogram per text line
 * along a per-character advance vector Vx and a line-height vector Vy. Every spatial query,
 * measurement and set operation is then answered by the MultiPolygonZ that Polygon builds lazily.
 * The text, base point, both vectors, placements and font name define the object, and each of
 * their setters clears the cached polygon so the next Polygon read rebuilds it. The static
 * TextPolygonCreator hook, when filled, replaces the built-in rectangle layout for every instance.
 * Binary and text serialization write the defining fields in a fixed order that the matching read
 * methods consume in that same order.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    public class GraphicTextZ : BoundedGeometry, IVertexEnumerable, IVertexSnapable, IVertexEditable
    {
        /// <summary>
        /// Signature for a pluggable outliner: it receives the whole text object and returns the
        /// polygons that stand for it.
        /// </summary>
        public delegate MultiPolygonZ TextPolygonCreatorDelegate(GraphicTextZ txt);
        /// <summary>
        /// The array reference is readonly but its single element can be assigned, and Polygon
        /// checks element 0 on each rebuild. Installing a creator therefore changes every outline
        /// rebuilt afterwards, while already cached outlines stay as they are until a setter clears
        /// them.
        /// </summary>
        public static readonly TextPolygonCreatorDelegate[] TextPolygonCreator = new TextPolygonCreatorDelegate[1];
        /// <summary>
        /// Leaves the text empty and the vectors at their default values until ReadOGC, FromString
        /// or the setters fill them.
        /// </summary>
        public GraphicTextZ() { }

        public GraphicTextZ(string text, SPoint3D basePoint, double size, HorizontalPlacement horPlacement = HorizontalPlacement.Left, VerticalPlacement vertPlacement = VerticalPlacement.Top)
        {
            _Text = text;
            _Loc = basePoint;
            _Vx = new SPoint3D(size, 0, 0);
            _Vy = new SPoint3D(0, size, 0);
            _Hor = horPlacement;
            _Vert = vertPlacement;
        }

        /// <summary>
        /// Only the advance vector is given, and Vy is vx turned a quarter turn counterclockwise in
        /// the plane and then normalized. For vx = (3,0,0) this gives (0,1,0), so the line height
        /// does not follow the length of vx.
        /// </summary>
        public GraphicTextZ(string text, SPoint3D basePoint, SPoint3D vx, HorizontalPlacement horPlacement = HorizontalPlacement.Left, VerticalPlacement vertPlacement = VerticalPlacement.Top)
        {
            _Text = text;
            _Loc = basePoint;
            _Vx = vx;
            _Vy = vx.Project().Rotate90CCW().Project3D().Normalize();
            _Hor = horPlacement;
            _Vert = vertPlacement;
        }

        /// <summary>
        /// Both vectors are taken as given; when they are not perpendicular, the line outlines
        /// become parallelograms rather than rectangles.
        /// </summary>
        public GraphicTextZ(string text, SPoint3D basePoint, SPoint3D vx, SPoint3D vy, HorizontalPlacement horPlacement = HorizontalPlacement.Left, VerticalPlacement vertPlacement = VerticalPlacement.Top)
        {
            _Text = text;
            _Loc = basePoint;
            _Vx = vx;
            _Vy = vy;
            _Hor = horPlacement;
            _Vert = vertPlacement;
        }
        private string _Text = "";
        private string _FontName = @"Arial";
        private SPoint3D _Loc;
        private VerticalPlacement _Vert;
        private HorizontalPlacement _Hor;
        private SPoint3D _Vx;
        private SPoint3D _Vy;
        /// <summary>
        /// Cached outline; null means stale, and the next Polygon read rebuilds it.
        /// </summary>
        private MultiPolygonZ _Polygon;

        public string Text
        {
            get { return _Text; }
            set
            {
                _Text = value;
                _Polygon = null;
            }
        }

        public string FontName
        {
            get { return _FontName; }
            set
            {
                _FontName = value;
                _Polygon = null;
            }
        }

        public override SPoint3D BasePoint3D
        {
            get { return _Loc; }
            set
            {
                _Loc = value;
                _Polygon = null;
            }
        }

        public VerticalPlacement VerticalPlacement
        {
            get { return _Vert; }
            set
            {
                _Vert = value;
                _Polygon = null;
            }
        }

        public HorizontalPlacement HorizontalPlacement
        {
            get { return _Hor; }
            set
            {
                _Hor = value;
                _Polygon = null;
            }
        }

        public override SPoint3D Vx3D
        {
            get { return _Vx; }
            set
            {
                _Polygon = null;
                _Vx = value;
            }
        }

        public override SPoint3D Vy3D
        {
            get { return _Vy; }
            set
            {
                _Polygon = null;
                _Vy = value;
            }
        }

        /// <summary>
        /// Builds the outline on first use, preferring an installed TextPolygonCreator over
        /// CreatePolygon. The result is kept until a setter, a transform or FromString clears it.
        /// </summary>
        public MultiPolygonZ Polygon
        {
            get
            {
                if (_Polygon == null)
                {
                    if (TextPolygonCreator[0] != null)
                    {
                        _Polygon = TextPolygonCreator[0](this);
                    }
                    else
                    {
                        _Polygon = CreatePolygon();
                    }
                }
                return _Polygon;
            }
        }

        /// <summary>
        /// Lays out one parallelogram per text line, then shifts each one so the base point sits at
        /// the requested placement.
        /// </summary>
        private MultiPolygonZ CreatePolygon()
        {
            var cr = new List<PolygonZ>();
            // Carriage returns are dropped so that both \n and \r\n separate lines. Empty text
            // still yields one line of length 0 and thus a zero-width polygon.
            var lines = this._Text.Replace("\r", "").Split('\n');
            var dd = new double[lines.Length];
            for (int i = 0; i < lines.Length; i++)
            {
                dd[i] = lines[i].Length;
                cr.Add(new PolygonZ(new LineStringZ(new[]
                {
                    _Loc - (_Vy*i), _Loc - (_Vy*i) - _Vy, _Loc - (_Vy*i) - _Vy + (_Vx*dd[i]), _Loc - (_Vy*i) + (_Vx*dd[i]),
                    _Loc - (_Vy*i)
                })));
            }
            // cy counts line heights to move the whole block up along Vy. Top keeps the base point
            // on the top edge, VCenter moves by half the line count, and Bottom moves by the full
            // count so the base point ends on the bottom edge of the last line.
            double cy = 0;
            switch (_Vert)
            {
                case VerticalPlacement.VCenter:
                    cy = lines.Length/2.0;
                    break;
                case VerticalPlacement.Top:
                    break;
                case VerticalPlacement.Bottom:
                    cy = (double) lines.Length;
                    break;
            }
            // The horizontal shift is computed per line from that line's own length, so centered
            // or right-aligned lines of different lengths each align on the base point.
            for (int i = 0; i < dd.Length; i++)
            {
                double cx = 0;
                switch (_Hor)
                {
                    case HorizontalPlacement.Left:
                        break;
                    case HorizontalPlacement.Center:
                        cx = -dd[i]/2.0;
                        break;
                    case HorizontalPlacement.Right:
                        cx = -dd[i];
                        break;
                }
                var tx = new AffineTransform(_Vx*cx + _Vy*cy);
                // Replaces the list entry with the shifted copy; the cast expects Transform to
                // return a PolygonZ for a PolygonZ input.
                cr[i] = cr[i].Transform(tx) as PolygonZ;
            }
            var rv = new MultiPolygonZ();
            foreach (var polygon in cr)
            {
                rv.Objects.Add(polygon);
            }
            return rv;
        }

        public override double Area()
        {
            return Polygon.Area();
        }

        public override Geometry Boundary()
        {
            return Polygon.Boundary();
        }

        public override Geometry Buffer(double d)
        {
            return Polygon.Buffer(d);
        }

        public override Geometry Centroid()
        {
            return Polygon.Centroid();
        }

        /// <summary>
        /// The copy carries the defining fields and the font name; its outline is rebuilt on
        /// demand.
        /// </summary>
        public override Geometry Clone()
        {
            return new GraphicTextZ(_Text, _Loc, _Vx, _Vy, _Hor, _Vert) {FontName = _FontName};
        }

        /// <summary>
        /// Bounds come from the outline, and an empty outline marks _Bounds as empty instead. Both
        /// paths return false.
        /// </summary>
        public override bool ComputeBounds()
        {
            if (Polygon.IsEmpty() == 1)
            {
                _Bounds.Empty = true;
                return false;
            }
            _Bounds = Polygon.Bounds();
            return false;
        }

        public override int Contains(Geometry rhs)
        {
            return Polygon.Contains(rhs);
        }

        public override Geometry ConvexHull()
        {
            return Polygon.ConvexHull();
        }

        public override int Crosses(Geometry rhs)
        {
            return Polygon.Crosses(rhs);
        }

        public override Geometry Difference(Geometry rhs)
        {
            return Polygon.Difference(rhs);
        }

        public override int Dimension => Polygon.Dimension;

        public override int Disjoint(Geometry rhs)
        {
            return Polygon.Disjoint(rhs);
        }

        public override double Distance(Geometry rhs)
        {
            return Polygon.Distance(rhs);
        }

        public override Geometry Envelope => Polygon.Envelope;

        /// <summary>
        /// Follows the 0/1 integer convention of the other predicates. It returns 1 only for
        /// another GraphicTextZ with the same text and placements, and with vectors and base point
        /// equal within TOLERANCE3D.
        /// </summary>
        public override int Equals(Geometry rhs)
        {
            var gtx = rhs as GraphicTextZ;
            if (gtx == null)
            {
                return 0;
            }
            if (_Text != gtx._Text)
            {
                return 0;
            }
            if (!_Vx.PracticallyEqual(gtx._Vx, Parameters.TheParameters.TOLERANCE3D))
            {
                return 0;
            }
            if (!_Vy.PracticallyEqual(gtx._Vy, Parameters.TheParameters.TOLERANCE3D))
            {
                return 0;
            }
            if (!_Loc.PracticallyEqual(gtx._Loc, Parameters.TheParameters.TOLERANCE3D))
            {
                return 0;
            }
            if (_Vert != gtx._Vert)
            {
                return 0;
            }
            if (_Hor != gtx._Hor)
            {
                return 0;
            }
            return 1;
        }

        public override Geometry FilterDistance(double tolerance)
        {
            return Polygon.FilterDistance(tolerance);
        }

        public override GeometryTypeCode GeometryCode => GeometryTypeCode.GRAPHICTEXT_Z;

        public override bool IsNull => false;

        /// <summary>
        /// The outline is hooked into a private list so that only its first hit is reported. That
        /// hit is reported with this text object as the hooked item rather than a component
        /// polygon.
        /// </summary>
        public override bool Hook(double px, double py, PerspectiveTransform tx, double tolerance, HookList list)
        {
            var hl = new HookList();
            if (Polygon.Hook(px, py, tx, tolerance, hl))
            {
                list.Add(new HookDescriptor(this, hl[0].Distance, hl[0].HookPosition));
                return true;
            }
            return false;
        }

        public override Geometry Intersection(Geometry rhs)
        {
            return Polygon.Intersection(rhs);
        }

        public override int Intersects(Geometry rhs)
        {
            return Polygon.Intersects(rhs);
        }

        public override int Overlaps(Geometry rhs)
        {
            return Polygon.Overlaps(rhs);
        }

        /// <summary>
        /// Reads the OGC body and then the attributes, in the same order Write produces them.
        /// </summary>
        public override void Read(System.IO.BinaryReader rr)
        {
            var reader = new OGCBinaryReader(rr);
            ReadOGC(reader);
            reader.ReadAttributes(this);
        }

        /// <summary>
        /// Fields are read in the order WriteOGC writes them. The stored outline is then read
        /// straight into the cache, so a polygon produced by a creator hook at write time is kept
        /// rather than rebuilt.
        /// </summary>
        public override void ReadOGC(OGCBinaryReader r)
        {
            r.ExpectGeometryTypeCode(GeometryCode);
            _Text = r.ReadString();
            _Loc.Read(r);
            _Vx.Read(r);
            _Vy.Read(r);
            _Hor = (HorizontalPlacement) r.ReadByte();
            _Vert = (VerticalPlacement) r.ReadByte();

            this._Polygon = new MultiPolygonZ();
            this._Polygon.ReadOGC(r);
        }

        /// <summary>
        /// Reading Polygon here builds the outline if it is stale, so the record ends with a
        /// polygon that matches the fields just written.
        /// </summary>
        public override void WriteOGC(OGCBinaryWriter w)
        {
            w.WriteGeometryTypeCode(GeometryCode);
            w.Write(_Text);
            _Loc.Write(w);
            _Vx.Write(w);
            _Vy.Write(w);
            w.Write((byte) _Hor);
            w.Write((byte) _Vert);
            this.Polygon.WriteOGC(w);
        }

        public override void Write(System.IO.BinaryWriter ww)
        {
            var w = new OGCBinaryWriter(ww);
            WriteOGC(w);
            w.WriteAttributes(this);
        }

        public override int Relate(Geometry rhs, string patternMatrix)
        {
            return Polygon.Relate(rhs, patternMatrix);
        }

        public override string Relation(Geometry rhs)
        {
            return Polygon.Relation(rhs);
        }

        public override Geometry SymmetricDifference(Geometry rhs)
        {
            return Polygon.SymmetricDifference(rhs);
        }

        public override Geometry ToMultiPolygon()
        {
            return Polygon;
        }

        public override int Touches(Geometry rhs)
        {
            return Polygon.Touches(rhs);
        }

        /// <summary>
        /// Text form: the type name, then the text in double quotes with embedded quotes doubled
        /// (He"y becomes "He""y"), the base point, Vx and Vy as space-separated coordinates, the
        /// quoted font name, and the two placements as integers. All parts are comma-separated, and
        /// FromString parses this layout back.
        /// </summary>
        public override void ToStringBuilder(System.Text.StringBuilder sb)
        {
            sb.Append(GeometryType + "(");
            sb.Append('"');
            sb.Append(_Text.Replace("\"", "\"\""));
            sb.Append('"');
            sb.Append(',');
            _Loc.ToStringBuilder(sb, " ");
            sb.Append(',');
            _Vx.ToStringBuilder(sb, " ");
            sb.Append(',');
            _Vy.ToStringBuilder(sb, " ");
            sb.Append(',');
            sb.Append('"');
            sb.Append(_FontName);
            sb.Append('"');
            sb.Append(',');
            sb.Append((int) _Hor);
            sb.Append(',');
            sb.Append((int) _Vert);
            sb.Append(')');
        }

        /// <summary>
        /// Parses the ToStringBuilder layout field by field and throws a SpatialVUException naming
        /// the first missing piece. Fields parsed before a failure keep their new values.
        /// </summary>
        public override void FromString(StringParser sp)
        {
            if (!sp.PassGeoCode(GeometryType))
                throw new SpatialVUException("Expected '" + GeometryType + "' in GraphicTextZ representation");
            if (!sp.Pass("(")) throw new SpatialVUException("Expected '(' after '" + GeometryType + "' in GraphicTextZ representation");
            if (!sp.PassQuotedString(ref _Text)) throw new SpatialVUException("Expected quoted string after ( in GraphicTextZ representation");
            if (!sp.Pass(",")) throw new SpatialVUException("Expected ',' after text in GraphicTextZ representation");
            if (!_Loc.FromString(sp)) throw new SpatialVUException("Expected location coordinates after text in GraphicTextZ representation");
            if (!sp.Pass(",")) throw new SpatialVUException("Expected ',' after location coordinates in GraphicTextZ representation");
            if (!_Vx.FromString(sp)) throw new SpatialVUException("Expected two coordinates of the X vector after , in GraphicTextZ representation");
            if (!sp.Pass(",")) throw new SpatialVUException("Expected ',' after X vector coordinates in GraphicTextZ representation");
            if (!_Vy.FromString(sp)) throw new SpatialVUException("Expected two coordinates of the Y vector after , in GraphicTextZ representation");
            if (!sp.Pass(",")) throw new SpatialVUException("Expected ',' after Y vector coordinates in GraphicTextZ representation");
            if (!sp.PassQuotedString(ref _FontName)) throw new SpatialVUException("Expected fontName after Y vector coordinates in GraphicTextZ representation");
            if (!sp.Pass(",")) throw new SpatialVUException("Expected ',' after font Name in GraphicTextZ representation");
            int hor = 0;
            // Placement codes outside 0 to 2 are refused before the cast, so no undefined enum
            // value is stored. The same variable is then reused for the vertical code.
            if (!sp.PassInt(ref hor) || hor > 2 || hor < 0) throw new SpatialVUException("Expected 0, 1 or 2 for horizontal placement after font name in GraphicTextZ representation");
            _Hor = (HorizontalPlacement) hor;

            if (!sp.Pass(",")) throw new SpatialVUException("Expected ',' after horizontal alignment in GraphicTextZ representation");
            if (!sp.PassInt(ref hor) || hor > 2 || hor < 0) throw new SpatialVUException("Expected 0, 1 or 2 for vertical placement after horizontal placement in GraphicTextZ representation");
            _Vert = (VerticalPlacement) hor;

            if (!sp.Pass(")")) throw new SpatialVUException("Expected ')' after vertical alignment in GraphicTextZ representation");
            // The parsed fields make the cached outline stale, so it is cleared before MakeDirty,
            // as in the other mutators.
            _Polygon = null;
            MakeDirty();
        }

        /// <summary>
        /// Works on a copy, so this object stays unchanged.
        /// </summary>
        public override Geometry Transform(AffineTransform tx)
        {
            var rv = Clone();
            rv.TransformInPlace(tx);
            return rv.BaseObject();
        }

        /// <summary>
        /// A coordinate transformation need not be linear, so the vectors are rebuilt by
        /// transforming their tips, _Loc + Vx3D and _Loc + Vy3D, and subtracting the transformed
        /// base point. With Vx = (10,0,0), the new Vx is T(Loc + (10,0,0)) - T(Loc). When the SRID
        /// already matches, this object itself is returned rather than a copy.
        /// </summary>
        public override Geometry TransformCoordinates(int newSrid)
        {
            if (this._SRID == newSrid) return this;
            var ct = new CoordinateTransformation(this._SRID, newSrid);
            var n = ct.Transform3D(_Loc);
            return new GraphicTextZ(_Text, n, ct.Transform3D(_Loc + Vx3D) - n, ct.Transform3D(_Loc + Vy3D) - n, _Hor, _Vert) {_SRID = newSrid, FontName = _FontName};
        }

        /// <summary>
        /// Uses the same tip-based mapping, done in place. _Loc must be replaced last because both
        /// vector tips are computed from the old base point.
        /// </summary>
        public override void TransformCoordinatesInPlace(int newSrid)
        {
            if (this._SRID == newSrid) return;
            var ct = new CoordinateTransformation(this._SRID, newSrid);
            var n = ct.Transform3D(_Loc);
            _Vx = ct.Transform3D(_Loc + Vx3D) - n;
            _Vy = ct.Transform3D(_Loc + Vy3D) - n;
            _Loc = n;
            this._SRID = newSrid;
            _Polygon = null;
            MakeDirty();
        }

        /// <summary>
        /// Uses the same tip-based mapping for an explicit transformation; the new object passes
        /// through MakeSame before it is returned.
        /// </summary>
        public override Geometry TransformCoordinateSystem(CoordinateTransformation tx)
        {
            var l2 = tx.Transform3D(_Loc);
            var newOb = new GraphicTextZ(_Text, l2, tx.Transform3D(_Loc + Vx3D) - l2, tx.Transform3D(_Loc + Vy3D) - l2, _Hor, _Vert);
            return MakeSame(newOb);
        }

        /// <summary>
        /// As above, _Loc is overwritten only after both vectors have used its old value.
        /// </summary>
        public override void TransformCoordinateSystemInPlace(CoordinateTransformation tx)
        {
            var l2 = tx.Transform3D(_Loc);
            _Vx = tx.Transform3D(_Loc + Vx3D) - l2;
            _Vy = tx.Transform3D(_Loc + Vy3D) - l2;
            _Loc = l2;
            _Polygon = null;
            MakeDirty();
        }

        /// <summary>
        /// The base point is mapped as a position, while Vx and Vy go through ApplyZeroRelative
        /// because they are offsets from the base point rather than points.
        /// </summary>
        public override void TransformInPlace(AffineTransform tx)
        {
            _Loc = tx.Apply(_Loc);
            tx.ApplyZeroRelative(ref _Vx);
            tx.ApplyZeroRelative(ref _Vy);
            _Polygon = null;
            MakeDirty();
        }

        public override Geometry Union(Geometry rhs)
        {
            return Polygon.Union(rhs);
        }

        public override int Within(Geometry rhs)
        {
            return Polygon.Within(rhs);
        }

        /// <summary>
        /// Vertex and snap lists come from the outline, whereas editing exposes only the base
        /// point.
        /// </summary>
        public IEnumerable<SPoint3D> Vertices => Polygon.Vertices;

        public IEnumerable<IEnumerable<SPoint3D>> SnapableVertices => Polygon.SnapableVertices;
        /// <summary>
        /// Only the base point is editable: index is ignored by the get and set methods, and delete
        /// or insert requests are refused by returning false.
        /// </summary>
        public int EditableVertexCount => 1;

        public SPoint3D GetEditableVertex(int index)
        {
            return _Loc;
        }

        /// <summary>
        /// Moving the base point clears the cached outline so the text is laid out again at the new
        /// place.
        /// </summary>
        public bool SetEditableVertex(SPoint3D val, int index)
        {
            _Loc = val;
            _Polygon = null;
            return true;
        }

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

        /// <summary>
        /// The 2D copy drops Z from the base point and both vectors, keeping the text, placements
        /// and font name.
        /// </summary>
        public override Geometry Project2D()
        {
            var rv = new GraphicText(_Text, _Loc.Project(), _Vx.Project(), _Vy.Project(), _Hor, _Vert) {FontName = _FontName};
            return MakeSame(rv);
        }

        /// <summary>
        /// Extrudes the text outline as a MultiPolygon.
        /// </summary>
        public override Geometry Extrude(SPoint3D dir, double downWards, double upWards, bool closeTop,
            bool closeBottom)
        {
            return ToMultiPolygon().Extrude(dir, downWards, upWards, closeTop, closeBottom);
        }
    }
}
