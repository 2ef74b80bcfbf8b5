/*
 * Represents a set of line strings kept in the inherited `_Objects` list, and most members loop
 * over that list and combine the per-line results by summing, requiring every line to pass, or
 * concatenating. Intersection, Intersects and SplitWithLinestring load this geometry's edges into
 * an `EdgeIndexer2D` tagged 0 and the other geometry's edges tagged 1, then read back crossing
 * points or split pieces. Buffer and ToMultiPolygon map vertices to integer coordinates inside the
 * projected bounding box, run them through Clipper, and map the output back. The vertex-editing
 * and distance-along members treat the vertices of all lines as one flat sequence in list order,
 * with no length counted for the gap between one line's end and the next line's start.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

using BrireLix.Algorithms;
using ClipperLib;


namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// Summary description for MultiLineString.
	/// </summary>
	[Serializable]
	public sealed partial class MultiLineString : GeometryCollection, IVertexEnumerable2D, IVertexEditable, IVertexSnapable
	{
		#region Constructors

		public MultiLineString()
		{
		}

		/// <summary>
		/// Construct a multiline string from the specified <see cref="LineString"/>s.
		/// </summary>
		/// <param name="items"></param>
		public MultiLineString(params LineString[] items)
		{
            // The given line objects themselves are stored, so later edits to them show up in this
            // collection.
            _Objects.AddRange(items);
		}

		/// <summary>
		/// Each outer element becomes one line built from its array of coordinate arrays, and the
		/// lines keep the order of the outer array.
		/// </summary>
		public MultiLineString(double[][][] verts)
		{
			foreach (double[][] p in verts)
			{
				_Objects.Add(new LineString(p));
			}
		}
		#endregion

		public override int Dimension
		{
			get { return base. Dimension; }
		}

		/// <summary>
		/// Follows IsNull, so a collection holding only lines with no vertices still returns 0
		/// here.
		/// </summary>
		public override int IsEmpty()
		{
			return IsNull ? 1 : 0;
		}

		/// <summary>
		/// Returns 1 only when every line reports itself simple, and this method does no test
		/// between different lines; a collection with no lines returns 1.
		/// </summary>
		public override int IsSimple()
		{
			foreach (Geometry geom in _Objects)
			{
				if (((LineString) geom).IsSimple() == 0)
					return 0;
			}
			return 1;
		}

		/// <summary>
		/// Same all-lines rule as IsSimple: the first line that is not closed gives 0, and no lines
		/// gives 1.
		/// </summary>
		public override int IsClosed()
		{
			foreach (Geometry geom in _Objects)
			{
				if (((LineString) geom).IsClosed() == 0)
					return 0;
			}
			return 1;
		}

		/// <summary>
		/// Same all-lines rule: each line must report itself a ring, and no lines gives 1.
		/// </summary>
		public override int IsRing()
		{
			foreach (Geometry geom in _Objects)
			{
				if (((LineString) geom).IsRing() == 0)
					return 0;
			}
			return 1;
		}
		public override int SRID
		{
			get { return base.SRID; }
			set { base.SRID = value; }
		}

		/// <summary>
		/// Builds a length-weighted average of segment midpoints, so long segments pull the
		/// centroid more than short ones. For example, segments (0,0)-(2,0) with length 2 and
		/// (2,0)-(2,4) with length 4 give ((1,0)*2 + (2,2)*4)/6 = (10,8)/6, which is about (1.667,
		/// 1.333).
		/// </summary>
		public override Geometry Centroid()
		{
            int i;
            double len;
			SPoint2D val = new SPoint2D(0, 0);
			len = 0;
            SPoint2D p2;
            double d;
            SPoint2D p1;
            foreach (LineString ls in _Objects)
            {
                for (i = 0; i < ls.VertexCount - 1; i++)
                {
                    p1 = ls[i];
                    p2 = ls[i + 1];
                    d = p1.DistanceTo(p2);
                    // (p1 + p2) * d / 2 is the segment midpoint times the segment length, added to
                    // the running sum.
                    val += (p1 + p2) * d / 2;
                    len += d;
                }
            }

			// When the total length is zero, either because there are no segments or because all
			// points coincide, the division is skipped and the result is the origin (0,0).
			if (len > 0)
				val /= len;

			// The 2D result is lifted to 3D to build a PointZ, then passed through MakeSame so it
			// matches this geometry's settings.
			return MakeSame(new PointZ(val.Project3D()));
		}

		public override Geometry StartPoint()
		{
			return MakeSame(this[0].StartPoint());
		}

		public override Geometry EndPoint()
		{
			return MakeSame(this[_Objects.Count - 1].EndPoint());
		}

		/// <summary>
		/// Scans every segment of every line to find the one nearest to pt by squared distance,
		/// then returns the SPoint2D `*` product of (pt - segment start) and the segment direction.
		/// The sign of that value is what tells which side pt lies on.
		/// </summary>
		public double PointSide(SPoint2D pt)
		{
			// Find the segment closest to us.
			// Search all segments for the nearest to us, find side.
			SPoint2D before = default(SPoint2D), after = default(SPoint2D); 

			double minDist = double.MaxValue;
			foreach(LineString l in _Objects)
			{
				int count = l.LineVertices.Count;

				// A line with zero or one vertex ends the whole search at once with 0, even when
				// other lines have usable segments.
				if (count <= 1)
					return 0; // No side, no lines.

				SPoint2D start = l.LineVertices[0];
				for(int i=1; i<count; i++)
				{
					SPoint2D end = l.LineVertices[i];
					double dist = GeometryOps.SquareDistanceFromPointToLineSegment(pt, start, end);
					// Strict less-than keeps the first segment found when two segments are equally
					// near.
					if (dist < minDist)
					{
						minDist = dist;
						before = start;
						after = end;
					}
					start = end;
				}
			}
			
			// If there were no lines at all, before and after are still default values here, so
			// the direction term is a zero vector.
			return (pt - before) * (after - before);
		}

		/// <summary>
		/// Typed wrapper over the base Add, so callers can only add line strings through this
		/// overload.
		/// </summary>
		public void Add(LineString obj)
		{
			base.Add((Geometry)obj);
		}

		private void RefreshBounds(BoundingBox box)
		{
			UpdateBounds(box);
		}

		public void Remove(LineString obj)
		{
			base.Remove((Geometry)obj);
		}

		public void RemoveAt(int index)
		{
			base.RemoveAt(index);
		}

		/// <summary>
		/// The count of line strings, not of vertices; VertexCount gives the vertex total.
		/// </summary>
		public int Count
		{
			get { return base.Count; }
		}

		/// <summary>
		/// Zero-based typed access. The cast throws if the base collection holds a non-line item at
		/// this index.
		/// </summary>
		public LineString this[int index]
		{
			get { return (LineString)base[index]; }
		}

		public LineString GetItem(int index)
		{
			return (LineString)base[index];
		}

		/// <summary>
		/// Replaces each line's vertex list with the list returned by GeometryOps.FilterDistance,
		/// which takes the tolerance as given.
		/// </summary>
		public override void FilterDistanceInPlace(double tolerance)
		{
			foreach(LineString l in _Objects)
			{
				l.LineVertices = GeometryOps.FilterDistance(l.LineVertices, tolerance) as Point2DList;
			}
		}

        /// <summary>
        /// Adds up the lengths of the lines; gaps between the end of one line and the start of the
        /// next are not counted.
        /// </summary>
        public override double Length()
        {
            double length = 0.0;
            foreach (LineString l in _Objects)
            {
                length += l.Length();
            }
            return length;
        }

		public override GeometryTypeCode GeometryCode
		{
			get { return GeometryTypeCode.MULTILINESTRING;}
		}
		// Methods and properties from OGC.
	
		public int NumGeometries()
		{
			return _Objects.Count;
		}

		/// <summary>
		/// OGC numbering is one-based, so GeometryN(1) returns the first line; index 0 would read
		/// position -1 of the list.
		/// </summary>
		public LineString GeometryN(int index)
		{
			GeometryList ol = _Objects;
			
			return ol[index-1] as LineString;
		}

		/// <summary>
		/// Asks each line to add its hits to the shared list, then rewrites those hits so they
		/// refer to the whole collection.
		/// </summary>
		public override bool Hook(double px, double py, PerspectiveTransform tx, double tolerance, HookList list)
		{
			int i;
			bool val = false;

			foreach(Geometry l in _Objects)
			{
				val = val || ((LineString)l).Hook(px, py, tx, tolerance, list);
			}
			// Only entries whose geometry is one of this collection's own lines are replaced;
			// entries already in the list from other geometries are left alone. The distance and
			// hook position are kept.
			for(i=0; i<list.Count; i++)
			{
                // Fix the bounding geometry to be the whole of the multi line, not the component thats hit.
                if (_Objects.Contains(list[i].Geometry))
					list[i] = new HookDescriptor(this, list[i].Distance, list[i].HookPosition);
            }
			return val;
		}

        #region Reading/Writing

        /// <summary>
		/// Read a binary encoded (VU format) MultiLineString from the specified stream.
		/// </summary>
		/// <param name="rr">Stream from which to read.</param>
		/// <remarks> Reads VU format.. </remarks>
		public override void Read(BinaryReader rr)
		{
			// VU format is the OGC body read by ReadOGC followed by attributes, so the attributes
			// must be read after the geometry, in the same order Write produces them.
			OGCBinaryReader r = new OGCBinaryReader(rr, false);
			ReadOGC(r);
			r.ReadAttributes(this);
		}

		/// <summary>
		/// Read a binary encoded (OGC format) MultiLineString from the specified stream.
		/// </summary>
		/// <param name="r">Stream from which to read.</param>
		/// <remarks> Reads OGC format. Does not actually read the header byte. </remarks>
		public override void ReadOGC(OGCBinaryReader r)
		{
			// Clearing first means a read replaces the current contents instead of adding to them.
			_Objects.Clear();
			// Checks that the type code read matches MULTILINESTRING; the header byte has already
			// been consumed by the caller.
			r.ExpectGeometryTypeCode(GeometryCode);
			int count = r.ReadInt32();
			// A count of zero is accepted and yields an empty collection; only a negative count is
			// rejected.
			if (count < 0)
				throw new SpatialVUException("Invalid line string count in MultiLineString representation");
			for(int i = 0; i < count; i++)
			{
				LineString ls = new LineString();
				ls.ReadOGC(r);
				_Objects.Add(ls);
			}
			// Called once after all lines are read, because the lines were added through
			// `_Objects` directly and not through Add.
			MakeDirty();
		}

		/// <summary>
		/// Write the MultiLineString to the specified stream as VU format.
		/// </summary>
		/// <param name="ww">Stream to write to.</param>
		public override void Write(BinaryWriter ww)
		{
			// Writes the OGC body and then the attributes, in the order Read expects.
			OGCBinaryWriter w = new OGCBinaryWriter(ww);
			WriteOGC(w);
			w.WriteAttributes(this);
		}

		/// <summary>
		/// Write the MultiLineString to the specified stream as OGC format.
		/// </summary>
		/// <param name="w">Stream to write to.</param>
		public override void WriteOGC(OGCBinaryWriter w)
		{
			// Layout is the type code, the line count, then each line's own OGC encoding, which
			// ReadOGC reads back in the same order.
			w.WriteGeometryTypeCode(GeometryCode);
			w.Write(_Objects.Count);
			foreach (LineString l in _Objects)
				l.WriteOGC(w);
		}
        #endregion

		/// <summary>
		/// True only when there are no lines at all; empty lines still count as content.
		/// </summary>
		public override bool IsNull
		{
			get { return _Objects.Count == 0; }
		}

		/// <summary>
		/// Parses text of the form TYPE((p, p, ...), (p, ...)), where each point is parsed by
		/// SPoint2D.FromString. The form TYPE() parses to an empty collection, and a pair of
		/// parentheses with no points yields an empty line.
		/// </summary>
		public override void FromString(StringParser sp)
		{
			if (!sp.PassGeoCode(GeometryType))
				throw new SpatialVUException("Expected '" + GeometryType + "' in MultiLineString representation");
			if (!sp.Pass("("))
				throw new SpatialVUException("Expected '(' after '" + GeometryType + "' in MultiLineString representation");

			// Existing lines are discarded only after the type name and the opening parenthesis
			// have been accepted; if one of those is missing, the exception is thrown and the old
			// contents stay.
			_Objects.Clear();
			do
			{
				// No '(' here ends the list of lines, and the closing ')' is then required at the
				// end of the method.
				if (!sp.Pass("("))
					break;

				LineString ls = new LineString();
				do
				{
					SPoint2D pt = default(SPoint2D);
					if (!pt.FromString(sp))
					{
						// A failed point parse is allowed only as the first item, which is how an
						// empty pair of parentheses is read; a failure after a comma is an error.
						if (ls.VertexCount == 0)
							break;
						throw new SpatialVUException("Expected point in linestring representation in MultiLineString");
					}
					ls.Add(pt);
				}
				while (sp.Pass(","));

				if (!sp.Pass(")"))
					throw new SpatialVUException("Expected ')' in after line string MultiLineString representation");
				// The line is added only after its ')' is found, so a parse that fails partway
				// leaves the earlier lines in place.
				_Objects.Add(ls);
			}
			while (sp.Pass(","));

			if (!sp.Pass(")"))
				throw new SpatialVUException("Expected ')' in MultiLineString representation");
		}

        // Other modification methods.

        public override Geometry SplitWithLinestring(Geometry geo)
        {
            MultiLineString ml;

            // BaseObject is used so that a wrapped multi-line-string is also accepted; a plain
            // LineString is wrapped in a one-line collection.
            ml = geo.BaseObject() as MultiLineString;
            if (ml == null)
            {
                if (geo is LineString val)
                {
                    ml = new MultiLineString(val);
                }
            }
            if (ml == null)
            {
                throw (new SpatialVUException("SplitWithLineString exxpects a LineString or MultiLineString as parameter"));
            }

            BoundingBox cbox = this.Bounds();
            if (!cbox.Intersects(ml.Bounds()))
            {
                return null;
            }
            // No need for or, since we know these bounds intersection!
            cbox = this.Bounds();
            // The index space has to cover both inputs so that every edge maps inside it.
            cbox = cbox.Union(ml.Bounds());

            // The second argument, the combined vertex count, is passed as the capacity hint for
            // the indexer.
            EdgeIndexer2D esx = new EdgeIndexer2D(cbox.Project(), this.VertexCount + ml.VertexCount);
            // Add in this & other

            IndexEdges(esx, 0);
            // Tag 0 marks edges from this collection and tag 1 marks edges from the splitter; the
            // loop below relies on these tags to keep only this collection's pieces.
            ml.IndexEdges(esx, 1);

            // Split all lines at interestions, leaving no internal intersections.

            if (esx.SplitAtIntersections(false) == 0)
            {
                return null;
            }

            // Make linestrings from all the pieces that were included in 'this' linestring.
            // And the result on the (empty at the moment) collection of self lines.
            foreach (EdgeIndexer2D.Edge2D ei in esx.Edges)
            {
                // After the split each piece keeps its source tag, so Index 0 selects the
                // sub-edges from this collection and the splitter's own edges are dropped.
                if (ei.Index == 0) // Include part of self
                {
                    ei.Included = true;
                }
            }

            List<LineString> sl = new List<LineString>();
            // mustCross set to true stops each chain at an intersection vertex, so a piece never
            // runs on through a cut point.
            BuildLinesFromEdges(esx, sl, true); // First time, it will extract the result
            MultiLineString tv = new MultiLineString();
            foreach (LineString l in sl)
            {
                tv.Add(l);
            }
            // The pieces are collected into a plain collection first, then passed through MakeSame
            // to copy this geometry's settings.
            Geometry tmpVal = MakeSame(tv);
            return tmpVal;
        }

        /// <summary>
        /// Joins the edges marked Included into polylines. Each unused edge starts a new line,
        /// which grows forward from V2 and then backward from V1 through edges that share the end
        /// vertex. Each edge used is cleared from Included and re-tagged with the number of the
        /// result it joined, so it is taken only once.
        /// </summary>
        internal static void BuildLinesFromEdges(EdgeIndexer2D esx, List<LineString> results, bool mustCross)
        {
            EdgeIndexer2D.Vertex v;
            foreach (EdgeIndexer2D.Edge2D e in esx.Edges)
            {
                if (e.Included)
                {
                    e.Included = false;
                    // Adding 2 keeps these tags apart from the input tags 0 and 1 used in the
                    // indexer.
                    e.Index = results.Count + 2; // (first set will be 2,3)
                    bool recheck;
                    LineString l = new LineString();


                    l.Add(esx.UnMap(e.V1.Position));
                    l.Add(esx.UnMap(e.V2.Position));

                    // Forward pass: each step looks for an unused edge that leaves v, or failing
                    // that one that arrives at v, and moves v to that edge's far end.
                    v = e.V2;
                    do
                    {
                        if (mustCross && v.Intersection) // Can't take the next line through the other line - break
                        {
                            break;
                        }
                        recheck = false;
                        foreach (EdgeIndexer2D.Edge2D ei in esx.ContainingLeftPoint(v.Position, true))
                        {
                            if (ei.V1 == v && ei.Included)
                            {
                                ei.Included = false;
                                ei.Index = results.Count + 2; // (first set will be 2,3)
                                l.Add(esx.UnMap(ei.V2.Position));
                                v = ei.V2;
                                recheck = true;
                                break;
                            }
                        }
                        if (!recheck)
                        {
                            foreach (EdgeIndexer2D.Edge2D ei in esx.ContainingRightPoint(v.Position, true))
                            {
                                // An edge that ends at v runs against the chain, so its V1 is
                                // appended and the edge is reversed in the indexer so that its
                                // stored direction matches the line.
                                if (ei.V2 == v && ei.Included)
                                {
                                    ei.Included = false;
                                    ei.Index = results.Count + 2; // (first set will be 2,3)
                                    l.Add(esx.UnMap(ei.V1.Position));
                                    v = ei.V1;
                                    esx.Reverse(ei);
                                    recheck = true;
                                    break;
                                }
                            }
                        }
                    }
                    while (recheck);

                    // Backward pass from the first edge's V1: the same matching rules apply, but
                    // vertices are inserted at the front so the line stays in order.
                    v = e.V1;
                    do
                    {
                        if (mustCross && v.Intersection) // Can't take the next line through the other line - break
                            break;
                        recheck = false;
                        foreach (EdgeIndexer2D.Edge2D ei in esx.ContainingLeftPoint(v.Position, true))
                        {
                            if (ei.V1 == v && ei.Included)
                            {
                                ei.Included = false;
                                ei.Index = results.Count + 2; // (first set will be 2,3)
                                l.Insert(0, esx.UnMap(ei.V2.Position));
                                v = ei.V2;
                                recheck = true;
                                break;

                            }
                        }
                        if (!recheck)
                        {
                            foreach (EdgeIndexer2D.Edge2D ei in esx.ContainingRightPoint(v.Position, true))
                            {
                                if (ei.V2 == v && ei.Included)
                                {
                                    ei.Included = false;
                                    ei.Index = results.Count + 2; // (first set will be 2,3)
                                    l.Insert(0, esx.UnMap(ei.V1.Position));
                                    v = ei.V1;
                                    esx.Reverse(ei);
                                    recheck = true;
                                    break;

                                }
                            }
                        }
                    }
                    while (recheck);
                    // Every line already holds the two vertices of its starting edge, so this
                    // check adds each built chain to the results.
                    if (l.VertexCount > 1)
                    {
                        results.Add(l);
                    }
                }
            }
        }
        /// <summary>
        /// Tags every edge of every line with objNum so results can be traced back to this
        /// collection or to the other input.
        /// </summary>
        internal void IndexEdges(EdgeIndexer2D esx, int objNum)
		{
			foreach(Geometry l2 in _Objects)
			{
				((LineString) l2).AddEdgesTo(esx, objNum);
			}
		}

        /// <summary>
        /// Builds a new collection from text using FromString; malformed text throws
        /// SpatialVUException.
        /// </summary>
        public static MultiLineString Parse(string s)
		{
			StringParser sp = new StringParser(s);
			MultiLineString l = new MultiLineString();
			l.FromString(sp);
			return l;
		}

		/// <summary>
		/// Returns a fresh empty instance on each access, so a caller can change it without
		/// touching other users.
		/// </summary>
		public static MultiLineString Null
		{
			get { return new MultiLineString();}
		}

        /// <summary>
        /// Clones each line, then builds a new collection from the copies, so changing the clone's
        /// vertices leaves this one unchanged.
        /// </summary>
        public override Geometry Clone()
		{
			List<LineString> ls = new List<LineString>();
			foreach(Geometry l in this._Objects)
			{
				ls.Add(l.Clone() as LineString);
			}
			MultiLineString tmpVal = new MultiLineString(ls.ToArray());
			return MakeSame(tmpVal);
		}

		/// <summary>
		/// Writes the same bracketed text that FromString reads, with coordinates inside a point
		/// separated by a space.
		/// </summary>
		public override void ToStringBuilder(StringBuilder sb)
		{
			sb.Append(GeometryType + "(");
			int i = 0;
			foreach (LineString l in this._Objects)
			{
				if (i > 0) sb.Append(",");
				sb.Append("(");
				for (int j = 0; j < l.VertexCount; j++)
				{
					if (j > 0) sb.Append(",");
					l[j].ToStringBuilder(sb, " ");
				}
				sb.Append(")");
				i++;
			}
			sb.Append(")");
		}

		// Inherited from GeometryCollection - don't know if applies, implement anyway.
		public override void TransformInPlace(AffineTransform tx)
		{
			foreach(Geometry l in _Objects)
				((LineString) l).TransformInPlace(tx);
			MakeDirty();
		}

		/// <summary>
		/// Works on a clone, so this instance is left as it is; BaseObject is returned from the
		/// transformed copy.
		/// </summary>
		public override Geometry Transform(AffineTransform tx)
		{
			Geometry g = Clone();
			g.TransformInPlace(tx);
			return g.BaseObject();
		}

		/// <summary>
		/// Dispatches on the exact runtime type of rhs, so a subclass does not match these branches
		/// and falls through to the empty result at the end. For line-type inputs the result is a
		/// MultiPoint of crossing points, not a set of overlapping lines.
		/// </summary>
		public override Geometry Intersection(Geometry rhs)
		{
			// The transformed copy replaces rhs so that the bounding boxes and coordinates
			// compared below are in this geometry's SRID.
			rhs = rhs.TransformCoordinates(SRID);	// Must be in same coordinate space
			BoundingBox bounds = Bounds();
			// Can't intersect if our bounds don't intersect their bounds!
			if (!bounds.Intersects(rhs.Bounds()))
				return MakeSame(new MultiLineString());

            // For polygon inputs the polygon side does the work through BooleanOperation, with
            // this collection passed as the operand.
            if (rhs.GetType() == typeof(Polygon))
                return (rhs as Polygon).BooleanOperation(this, true);

            if (rhs.GetType() == typeof(MultiPolygon))
                return (rhs as MultiPolygon).BooleanOperation(this, true);

            if (rhs.GetType() == typeof(LineString))
            {

                LineString r = rhs as LineString;
                bounds = Bounds();
                bounds = bounds.Union(rhs.Bounds());
                // The index covers the union of both bounding boxes; this collection's edges are
                // tagged 0 and the other input's edges are tagged 1.
                EdgeIndexer2D esx = new EdgeIndexer2D(bounds.Project(), VertexCount + rhs.VertexCount);
                IndexEdges(esx, 0);
                r.AddEdgesTo(esx, 1);

                MultiPoint result = new MultiPoint();
                result.AddPoints(esx.GetIntersections());
                return MakeSame(result);
            }
            if (rhs.GetType() == typeof(MultiLineString))
            {
                MultiLineString r = rhs as MultiLineString;
                bounds = Bounds();
                bounds = bounds.Union(rhs.Bounds());
                EdgeIndexer2D esx = new EdgeIndexer2D(bounds.Project(), VertexCount + rhs.VertexCount);
                IndexEdges(esx, 0);
                r.IndexEdges(esx, 1);

                MultiPoint result = new MultiPoint();
                result.AddPoints(esx.GetIntersections());
                return MakeSame(result);
            }

            // An arc is first converted to a line string, then treated like the LineString case.
            if (rhs.GetType() == typeof(Arc))
            {
                bounds = Bounds();
                bounds = bounds.Union(rhs.Bounds());

                EdgeIndexer2D esx = new EdgeIndexer2D(bounds.Project(), VertexCount + rhs.VertexCount);
                Arc r = rhs as Arc;
                IndexEdges(esx, 0);

                (r.ToLineString() as LineString).AddEdgesTo(esx, 1);
                MultiPoint result = new MultiPoint();
                result.AddPoints(esx.GetIntersections());
                return MakeSame(result);
            }


            return MakeSame(new MultiLineString());
        }

		public override Geometry Difference(Geometry rhs)
		{
			rhs = rhs.TransformCoordinates(SRID);	// Must be in same coordinate space
			return MakeSame(new MultiLineString());
		}

		public override Geometry Union(Geometry rhs)
		{
			rhs = rhs.TransformCoordinates(SRID);	// Must be in same coordinate space
			if (rhs.GetType() == typeof(Polygon)) { return null; }
			else if (rhs.GetType() == typeof(MultiPolygon)) { return null; }
			else if (rhs.GetType() == typeof(LineString)) { return null; }
			else if (rhs.GetType() == typeof(MultiLineString)) { return null; }
			else if (rhs.GetType() == typeof(MultiPoint)) { return null; }
			else if (rhs.GetType() == typeof(Point)) { return null; }
			else if (rhs.GetType() == typeof(Arc)) { return null; }
			// Any runtime type not listed above gives a plain collection holding this instance and
			// the transformed rhs side by side, with no geometric merge.
			GeometryCollection m = new GeometryCollection();
			m.Add(this);
			m.Add(rhs);
			return MakeSame(m);
		}

		public override Geometry SymmetricDifference(Geometry rhs)
		{
			rhs = rhs.TransformCoordinates(SRID);	// Must be in same coordinate space
			return MakeSame(new MultiLineString());
		}

		/// <summary>
		/// Builds a round-ended, round-joined offset of distance d around every line using Clipper.
		/// Each line is thinned at d/10 first, which cuts the vertex count before offsetting.
		/// Coordinates and the distance are both mapped into the integer space of the projected
		/// bounding box.
		/// </summary>
		public override Geometry Buffer(double d)
		{
            // Implement with clipper.
            int i;
            Polygon currentPoly;
            BoundingBox2D bx = this.Bounds().Project();

            List<List<ClipperLib.IntPoint>> ms_in;

            ms_in = new List<List<ClipperLib.IntPoint>>();
            foreach (LineString l in Objects)
            {
                ms_in.Add(bx.MapLong(l.FilterDistance(d/10) as LineString, true));
            }
            // In Clipper the arguments are the miter limit and the arc tolerance; with round
            // joins, the arc tolerance sets how closely round ends and joins are stepped.
            ClipperOffset co = new ClipperOffset(2.0, 0.25);
            co.AddPaths(ms_in, JoinType.jtRound, EndType.etOpenRound);
            List<List<ClipperLib.IntPoint>> ms_out = new List<List<ClipperLib.IntPoint>>();

            // The distance goes through the same MapLong scaling as the vertices, so the offset is
            // in the same units as the mapped coordinates.
            co.Execute(ref ms_out, bx.MapLong(d));
            MultiPolygon ml = new MultiPolygon();
            currentPoly = null;
            for (i = 0; i < ms_out.Count; i++)
            {
                // Output order matters: a path with positive orientation starts a new polygon as
                // its exterior ring, and each path that follows with negative orientation is added
                // as a hole of the most recent exterior.
                if (Clipper.Orientation(ms_out[i]))
                {
                    currentPoly = new Polygon();
                    ml.Add(currentPoly);
                    currentPoly.SetExteriorRing(bx.UnMapLong(ms_out[i]));
                }
                else
                {
                    if (currentPoly == null)
                        throw new SpatialVUException("Expected first poly to be anticlockwise in buffer result");

                    currentPoly._InteriorRings.Add(bx.UnMapLong(ms_out[i]));
                }
            }
            // A single polygon result is returned unwrapped, without a MultiPolygon around it.
            if (ml.Count == 1)
                return MakeSame(ml[0]);
            return MakeSame(ml);
        }


        public override Geometry ConvexHull()
        {
            return base.ConvexHull();
        }

        /// <summary>
        /// Returns 1 when the base checks pass, the line counts match, and the canonical forms
        /// match line by line. Canonical ordering makes the result independent of line order and of
        /// each line's own canonical form.
        /// </summary>
        public override int Equals(Geometry rhs)
		{
			if (base.Equals(rhs)==0)
				return 0;

			rhs = rhs.TransformCoordinates(SRID);	// Need to do this, since base 
													// compare requires same SRID to compare
			MultiLineString rhsCast = rhs as MultiLineString;

			// Two linestrings are equal if:
			// Count matches
			if (rhsCast.NumGeometries() != NumGeometries())
				return 0;

			// canonical forms match
			rhsCast = rhsCast.CanonicalForm();
			// Both sides are sorted by first vertex with LineStringOrderComparer, so matching
			// lines sit at the same position before the pairwise compare.
			MultiLineString ccf = this.CanonicalForm();

			for (int i=0; i<rhsCast.NumGeometries(); i++)
			{
				if (ccf[i].Equals(rhsCast[i]) == 0)
					return 0;
			}
			return 1;
		}

		// OGC Spatial Predicate functions

		public override int Disjoint(Geometry rhs)
		{
			return base.Disjoint(rhs);
		}
		public override int Touches(Geometry rhs)
		{
			return base.Touches(rhs);
		}
		public override int Within(Geometry rhs)
		{
			return base.Within(rhs);
		}
		public override int Overlaps(Geometry rhs)
		{
			return base.Overlaps(rhs);
		}
		public override int Crosses(Geometry rhs)
		{
			return base.Crosses(rhs);
		}

		/// <summary>
		/// Polygon inputs are handed to the polygon's own Intersects. For line inputs, a
		/// bounding-box rejection runs first, then an edge-index test for any crossing. Other types
		/// delegate to rhs.Intersects(this).
		/// </summary>
		public override int Intersects(Geometry rhs)
		{
            rhs = rhs.TransformCoordinates(SRID);	// Must be in same coordinate space
            
            if (rhs.GetType() == typeof(Polygon))
                return (rhs as Polygon).Intersects(this);

            if (rhs.GetType() == typeof(MultiPolygon))
                return (rhs as MultiPolygon).Intersects(this);

            if (rhs.GetType() == typeof(LineString))
            {
                BoundingBox bounds = Bounds();
                // Can't intersect if our bounds don't intersect their bounds!
                if (!bounds.Intersects(rhs.Bounds()))
                    return 0;

                LineString r = rhs as LineString;
                bounds = Bounds();
                bounds = bounds.Union(rhs.Bounds());
                EdgeIndexer2D esx = new EdgeIndexer2D(bounds.Project(), VertexCount + rhs.VertexCount);
                IndexEdges(esx, 0);
                r.AddEdgesTo(esx, 1);

                return (esx.Intersects() ? 1 : 0);
            }
            if (rhs.GetType() == typeof(MultiLineString))
            {
                BoundingBox bounds = Bounds();
                // Can't intersect if our bounds don't intersect their bounds!
                if (!bounds.Intersects(rhs.Bounds()))
                    return 0;

                MultiLineString r = rhs as MultiLineString;
                bounds = Bounds();
                bounds = bounds.Union(rhs.Bounds());
                EdgeIndexer2D esx = new EdgeIndexer2D(bounds.Project(), VertexCount + rhs.VertexCount);
                IndexEdges(esx, 0);
                r.IndexEdges(esx, 1);

                return (esx.Intersects() ? 1 : 0);
            }

            // Trust that the other geometry knows how to detect intersect with this.
            return rhs.Intersects(this);
		}

		public override int Contains(Geometry rhs)
		{
			return base.Contains(rhs);
		}

		public override int Relate(Geometry rhs, string patternMatrix)
		{
			return base.Relate(rhs, patternMatrix);
		}

		/// <summary>
		/// Starts from an all-false DE-9IM matrix and merges in each line's relation through
		/// UnionWith, so each line is related to rhs separately.
		/// </summary>
		public override string Relation(Geometry rhs)
		{
			GeometryRelation relLeft = new GeometryRelation("FFFFFFFFF");
			// We'd have to connect all the lines together properly to properly define inside polygons :(
			foreach(LineString ls in _Objects)
				relLeft.UnionWith(new GeometryRelation(ls.Relation(rhs)));
			return relLeft.ToString();
		}

		public override double Distance(Geometry rhs)
		{
			return base.Distance(rhs);
		}


		#region IVertexEnumerable2D Members

		#endregion

		#region VertexEditable Members

		// To make editable, we'll treat each vertex of each linestring like they were all actually in the same set.
		// We won't really need to know about the linestring subdivisions, except to insert or delete properly.
		#endregion

		public override Geometry ToMultiPolygon()
		{
			// Translate edges into areas.
			// We can eliminate area overlaps by having all of them contribute +dy to the same shape,
			// building the shape up, making sure it closes at both ends!

			BoundingBox2D bx = Bounds().Project();

			// Translate
			List<List<ClipperLib.IntPoint>> lsx = new List<List<ClipperLib.IntPoint>>();
			foreach(LineString l in _Objects)
			{
                lsx.Add(bx.MapLong(l, false));
			}

			// Do shatter, operation of lines with themselves.
			ClipperLib.Clipper c = new ClipperLib.Clipper();
            c.AddPaths(lsx, ClipperLib.PolyType.ptSubject, true);

            lsx = new List<List<ClipperLib.IntPoint>>();
            PolyTree solution = new PolyTree();
            // A failed Execute returns an empty MultiPolygon, not an error.
            if (!c.Execute(ClipType.ctUnion, solution)) // Overlap?
            {
                MultiPolygon emptyResult = new MultiPolygon();
                return MakeSame(emptyResult);
            }


            MultiPolygon mp = new MultiPolygon();
            // Only two levels of the tree are read: top-level nodes and their direct children.
            // Nodes nested deeper than that are not copied into the result.
            foreach (PolyNode n in solution.Childs)
            {
                Polygon p = new Polygon(bx.UnMapLong(n.Contour));
                (p.ExteriorRing() as LineString).CloseInPlace();
                mp.Add(p);

                foreach (PolyNode pn in n.Childs)
                {
                    LineString g;
                    g = bx.UnMapLong(pn.Contour);
                    g.CloseInPlace();
                    p._InteriorRings.Add(g);
                }
            }

			return MakeSame(mp);
		}

		/// <summary>
		/// Returns a new collection of each line's canonical form, sorted by the first vertex; this
		/// instance is not changed.
		/// </summary>
		public MultiLineString CanonicalForm()
		{
			// Canonical ordering is something we can impose on multilinestrings.
			// We can even canonical order the LineStrings they contain i think..
			MultiLineString canon = new MultiLineString();
			foreach(LineString l in _Objects)
			{
				canon.Add(l.CanonicalForm());
			}
            canon._Objects.Sort(new LineStringOrderComparer());
			return canon;
		}

        /// <summary>
        /// Sums whatever Area each line reports.
        /// </summary>
        public override double Area()
        {
            double area = 0;
            foreach (LineString l in _Objects)
            {
                area += l.Area();
            }
            return area;
        }
        #region IVertexEditable Members

        /// <summary>
        /// When the SRID already matches, this same instance is returned, not a copy, so callers
        /// that change the result also change the original.
        /// </summary>
        public override Geometry TransformCoordinates(int newSrid)
		{
			if (_SRID == newSrid)
				return this;

            // This transformation object is not used in the loop below; each line is transformed
            // through its own TransformCoordinates.
            CoordinateTransformation ct = new CoordinateTransformation(_SRID, newSrid);

			MultiLineString mlstmp = new MultiLineString();
			// The new SRID is written to the field directly, and the result is not passed through
			// MakeSame.
			mlstmp._SRID = newSrid;
			foreach(LineString l in _Objects)
			{
				l.SRID = SRID;
				mlstmp._Objects.Add(l.TransformCoordinates(newSrid));
			}

			return mlstmp;
		}
		/// <summary>
		/// Unlike TransformCoordinates, the caller supplies the transformation, and the result is
		/// passed through MakeSame.
		/// </summary>
		public override Geometry TransformCoordinateSystem(CoordinateTransformation tx)
		{
			MultiLineString mlstmp = new MultiLineString();
			foreach(LineString l in _Objects)
			{
				l.SRID = SRID;
				mlstmp._Objects.Add(l.TransformCoordinateSystem(tx));
			}
			return MakeSame(mlstmp);
		}
        #endregion
        #region IVertexEnumerable2D Members

        /// <summary>
        /// Total vertices across all lines; this is the range of the flat index used by the editing
        /// and distance methods.
        /// </summary>
        public override int VertexCount
        {
            get
            {
                int u = 0;
                foreach (LineString l in _Objects)
                {
                    u += l.VertexCount;
                }
                return u;
            }
        }
        #endregion
        #region IVertexEditable Members

        /// <summary>
        /// Uses the same flat vertex numbering as VertexCount, so editable index k and vertex k
        /// refer to the same point.
        /// </summary>
        public int EditableVertexCount
        {
            get
            {
                int u = 0;
                foreach (LineString l in _Objects)
                {
                    u += l.VertexCount;
                }
                return u;
            }
        }

        /// <summary>
        /// Turns a flat vertex index into a line and a local index. For example, with lines of 3
        /// and 4 vertices, index 5 gives the second line with local index 2. An index past the end
        /// returns the last line with a local index equal to its vertex count, which makes the
        /// callers' bound check fail. An empty collection returns null.
        /// </summary>
        private LineString FindLineAtIndex(ref int Index)
        {
            int skip = 0;
            int i;
            foreach (LineString l in _Objects)
            {
                i = Index - skip;
                if (i < l.VertexCount)
                {
                    Index = i;
                    return l;
                }
                skip += l.VertexCount;
            }
            if (_Objects.Count == 0) return null;
            Index = this[_Objects.Count - 1].VertexCount;
            return this[_Objects.Count - 1];
        }

        /// <summary>
        /// Throws when the flat index falls past the last vertex or the collection has no lines.
        /// </summary>
        public SPoint3D GetEditableVertex(int index)
        {
            LineString l = FindLineAtIndex(ref index);
            if (l != null && index < l.VertexCount)
            {
                return l[index].Project3D();
            }
            throw (new SpatialVUException("Index out of range"));
        }

        /// <summary>
        /// Returns false, and leaves the geometry unchanged, when the flat index is out of range.
        /// The 3D value is projected to 2D before it is stored.
        /// </summary>
        public bool SetEditableVertex(SPoint3D val, int index)
        {
            LineString l = FindLineAtIndex(ref index);
            if (l != null && index < l.VertexCount)
            {
                l[index] = val.Project();
                MakeDirty();
            }
            else
                return false;
            return true;
        }

        /// <summary>
        /// Removes a vertex from whichever line holds the flat index; the line stays in the
        /// collection even if this leaves it empty.
        /// </summary>
        public bool DeleteEditableVertex(int index)
        {
            LineString l = FindLineAtIndex(ref index);
            if (l != null && index < l.VertexCount)
            {
                l.RemoveAt(index);
                MakeDirty();
            }
            else
                return false;
            return true;
        }

        /// <summary>
        /// Inserts into the line that holds the flat index, so the new point can never start a new
        /// line or land between two lines.
        /// </summary>
        public bool InsertEditableVertexBefore(SPoint3D val, int index)
        {
            LineString l = FindLineAtIndex(ref index);
            if (l != null && index < l.VertexCount)
            {
                l.Insert(index, val.Project());
                MakeDirty();
            }
            else
                return false;
            return true;
        }

        /// <summary>
        /// Inserting after the last vertex of a line appends to that line, not to the start of the
        /// next line.
        /// </summary>
        public bool InsertEditableVertexAfter(SPoint3D val, int index)
        {
            LineString l = FindLineAtIndex(ref index);
            if (l != null && index < l.VertexCount)
            {
                l.Insert(index + 1, val.Project());
                MakeDirty();
            }
            else return false;
            return true;
        }

        #endregion


        #region IVertexSnapable Members

        /// <summary>
        /// Lazily yields one vertex sequence per line, in list order, so snapping keeps the line
        /// boundaries.
        /// </summary>
        public IEnumerable<IEnumerable<SPoint3D>> SnapableVertices
        {
            get
            {
                foreach (LineString l in _Objects)
                {
                    yield return l.Vertices;
                }
            }
        }

        #endregion
        /// <summary>
        /// Sort key for CanonicalForm that compares only the first vertex.
        /// </summary>
        private sealed class LineStringOrderComparer : IComparer<Geometry>
		{
			public LineStringOrderComparer() { }

			/// <summary>
			/// Orders lines by first vertex, X then Y. Empty lines sort first.
			/// </summary>
			public int Compare(Geometry a, Geometry b)
			{
				LineString la = (LineString)a;
				LineString lb = (LineString)b;
				if (la.VertexCount==0)
				{
					if (lb.VertexCount==0)
						return 0;
					else
						return -1;
				}
				if (lb.VertexCount==0)
					return 1;

				SPoint2D pa = la[0], pb=lb[0];
				// For example, first vertices (1,5) and (1,7) give -1: X is equal, so Y decides.
				if (pa.X < pb.X || (pa.X == pb.X && pa.Y < pb.Y))
					return -1;
				else if (pa == pb)
					return 0;
				return 1;
			}
		}

        /// <summary>
        /// Walks the lines in order, subtracting each full length from the distance until a line is
        /// long enough. For example, with lengths 3 and 4, distance 5 becomes 2 along the second
        /// line. A distance exactly equal to a line's length stays on that line. The last line
        /// always receives whatever distance is left, so distances past the end are handled by
        /// LineString.
        /// </summary>
        public override Geometry PointAtDistanceAlong(double distance)
        {
            if (_Objects.Count == 0)
            {
                return MakeSame(new Point());
            }
            double x = distance;
            for (int i = 0; i < _Objects.Count; i++)
            {
                LineString l = this[i];
                if (i == _Objects.Count - 1)
                    return l.PointAtDistanceAlong(x);
                else
                {
                    double len = l.Length();
                    if (len < x)
                    {
                        x -= len;
                    }
                    else
                        return l.PointAtDistanceAlong(x);
                }
            }
            return MakeSame(new Point());
        }

        /// <summary>
        /// Edits this collection in place. It drops lines with no vertices, trims closed
        /// three-vertex lines to two vertices, then merges open lines whose ends meet within 1e-6,
        /// until no two open lines share an endpoint.
        /// </summary>
        public void LinkSegments()
        {


            int j, i;


            LineStringZ l, k;

            // First remove linestrings with no content.
            i = 0;
            while (i < _Objects.Count)
            {
                LineString l2 = _Objects[i] as LineString;
                if (l2.VertexCount == 0)
                {
                    _Objects.RemoveAt(i);

                }
                else if (l2.IsClosed() == 1 && l2.VertexCount == 3) // Linestrings with zero length.
                    {
                        l2.RemoveAt(2);
                        i++;
                    }
                  else   
                    i++;
                
            }

            double tolerance = 0.000001;
            for (i = 0; i < _Objects.Count -1; i++)
            {
                // Closed lines are never joined, neither as the target here nor as a candidate
                // below.
                l = _Objects[i] as LineStringZ;
                if (l.IsClosed() == 1)
                    continue;

                j = i + 1;
                while (j < _Objects.Count)
                {
                    k = _Objects[j] as LineStringZ;
                    if (k.IsClosed() == 1)
                    {
                        j++;
                        continue;
                    }
                    // Each branch reverses l, k or both so that l's end meets k's start, then
                    // appends all of k. The meeting vertex is kept from both lines, so it appears
                    // twice in a row.
                    if (l[0].PracticallyEqual(k[0],tolerance))
                    {
                        l.Reverse();
                        l.VertexList.AddRange(k.VertexList);    
                        RemoveAt(j);
                        // l's endpoints have just changed, so the candidate scan starts again from
                        // i + 1 to find lines that now touch the new ends.
                        j = i + 1;
                        continue;
                    }
                    else if (l[0].PracticallyEqual(k[k.VertexCount - 1],tolerance))
                    {
                        l.Reverse();
                        k.Reverse();
                        l.VertexList.AddRange(k.VertexList);
                        RemoveAt(j);
                        j = i + 1;
                        continue;

                    }
                    else if (l[l.VertexCount - 1].PracticallyEqual(k[0],tolerance))
                    {
                        l.VertexList.AddRange(k.VertexList);
                        RemoveAt(j);
                        j = i + 1;
                        continue;

                    }
                    else if (l[l.VertexCount - 1].PracticallyEqual(k[k.VertexCount - 1],tolerance))
                    {
                        k.Reverse();
                        l.VertexList.AddRange(k.VertexList);
                        RemoveAt(j);
                        j = i + 1;
                        continue;

                    }
                    j++;
                }
            }
        }

        #region Point Ops
        /// <summary>
        /// Converts a fractional flat vertex index into a distance along the whole collection.
        /// Negative indexes wrap by adding the vertex total, and indexes past the end clamp to the
        /// last vertex. For example, with lines of 3 and 4 vertices, index 4.5 gives the first
        /// line's length plus the second line's length at index 1.5.
        /// </summary>
        public override double LengthAtIndex(double index)
        {
            int totalVertices = VertexCount;
            switch (totalVertices)
            {
                case 0:
                    return 0;

                case 1:
                    return 0;

                default:
                    while (index < 0)
                    {
                        index += totalVertices;
                    }
                    if (index > totalVertices - 1)
                        index = totalVertices - 1;

                    double before = 0;
                    foreach (LineString l in Objects)
                    {
                        if (index < l.VertexCount)
                        {
                            return l.LengthAtIndex(index) + before;
                        }
                        else
                        {
                            before += l.Length();
                            index -= l.VertexCount;
                        }
                    }
                    return before;
            }
        }

        /// <summary>
        /// Inverse of LengthAtIndex: walks the lines as PointAtDistanceAlong does, adding up vertex
        /// counts. For example, with lengths 3 and 4 and 3 vertices in the first line, distance 5
        /// gives 3 plus the second line's index at distance 2.
        /// </summary>
        public override double IndexAtDistanceAlong(double distance)
        {

            if (_Objects.Count == 0)
            {
                return 0;
            }
            double x = distance;
            int index = 0;
            for (int i = 0; i < _Objects.Count; i++)
            {
                LineString l = this[i];
                if (i == _Objects.Count - 1)
                    return index + l.IndexAtDistanceAlong(x);
                else
                {
                    double len = l.Length();
                    if (len < x)
                        x -= len;
                    else
                        return index + l.IndexAtDistanceAlong(x);
                }

                index += l.VertexCount;
            }
            return 0;

        }

        /// <summary>
        /// Uses the same walk as PointAtDistanceAlong, with crossDirection passed unchanged to the
        /// line that the distance lands on.
        /// </summary>
        public override Geometry PointAtDistanceAlongside(double distance, SPoint3D crossDirection)
        {
            if (_Objects.Count == 0)
            {
                return MakeSame(new Point());
            }
            double x = distance;
            for (int i = 0; i < _Objects.Count; i++)
            {
                LineString l = this[i];
                if (i == _Objects.Count - 1)
                    return l.PointAtDistanceAlongside(x, crossDirection);
                else
                {
                    double len = l.Length();
                    if (len < x)
                    {
                        x -= len;
                    }
                    else
                        return l.PointAtDistanceAlongside(x, crossDirection);
                }

            }
            return MakeSame(new Point());
        }

        /// <summary>
        /// Each thinned line is added through the base Add because Thin returns a Geometry, and
        /// this class's own Add only accepts a LineString.
        /// </summary>
        public override Geometry Thin(double tolerance)
        {
            MultiLineString tmpVal = new MultiLineString();
            foreach (LineString l in _Objects)
            {
                ((GeometryCollection)tmpVal).Add(l.Thin(tolerance));
            }
            return MakeSame(tmpVal);
        }

        /// <summary>
        /// Reverses each line in place but keeps the order of the lines, so the distance walks
        /// still begin with the first line.
        /// </summary>
        public void Reverse()
        {
            foreach (LineString l in Objects)
                l.Reverse();
        }
        #endregion
        /// <summary>
        /// Taken from the first line. An empty collection gives a bare Geometry, and so does
        /// EndSegment below.
        /// </summary>
        public override Geometry StartSegment()
        {
            if (_Objects.Count > 0)
            {
                return MakeSame(_Objects[0].StartSegment());
            }
            return MakeSame(new Geometry());
        }

        public override Geometry EndSegment()
        {
            if (_Objects.Count > 0)
            {
                return MakeSame(_Objects[_Objects.Count - 1].EndSegment());
            }
            return MakeSame(new Geometry());
        }

        public override Geometry Project3D()
        {
            // Each line's 3D form is added through the base Add, which accepts the Geometry that
            // Project3D returns.
            MultiLineStringZ result = new MultiLineStringZ();
            foreach (LineString l in _Objects)
            {
                ((GeometryCollection)result).Add(l.Project3D());
            }
            return MakeSame(result);
        }

        /// <summary>
        /// Already 2D, so this same instance is returned, not a copy.
        /// </summary>
        public override Geometry Project2D()
        {
            return this;
        }

        /// <summary>
        /// Joins the lists of the lines with commas, leaving out brackets and line separators.
        /// </summary>
        public override string ToWebGLList()
        {
            StringBuilder sb = new StringBuilder();
            int i = 0;
            foreach (LineString l in _Objects)
            {
                if (i > 0)
                    sb.Append(',');
                i++;
                sb.Append(l.ToWebGLList());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes a GeoJSON MultiLineString with one coordinate array per line; an empty collection
        /// gives an empty coordinates array.
        /// </summary>
        public override string ToGeoJSON()
        {
            StringBuilder b = new StringBuilder();
            b.Append("{");
            b.Append(Environment.NewLine);
            b.Append("\"type\": \"MultiLineString\",");
            b.Append(Environment.NewLine);
            b.Append("\"coordinates\": [ ");

            bool first = true;
            foreach (LineString ls in _Objects)
            {
                if (!first)
                    b.Append(", ");
                else first = false;

                b.Append(Environment.NewLine);
                b.Append("[ ");

                for (int i = 0; i < ls.VertexCount; i++)
                {
                    if (i > 0)
                        b.Append(", ");
                    b.Append(ls[i].ToGeoJSONCoordinates());
                }
                b.Append(" ]");
            }

            b.Append(" ]");
            b.Append(Environment.NewLine);
            b.Append("}");
            return b.ToString();
        }

        /// <summary>
        /// The 3D direction is reduced to 2D and the clipped lines are left open.
        /// </summary>
        public override Geometry ClipPlane(SPoint3D dir, double value)
        {
            return ClipPlane(dir.Project(), value, false);
        }

        /// <summary>
        /// Each line's clip result is a collection that can hold several pieces, and all the pieces
        /// are flattened into one result in line order.
        /// </summary>
        public MultiLineString ClipPlane(SPoint2D dir, double value, bool close)
        {
            MultiLineString result = new MultiLineString();
            foreach (LineString l in _Objects)
            {
                result._Objects.AddRange(l.ClipPlane( dir, value, close)._Objects);
            }

            return result;
        }

        /// <summary>
        /// Adds up each line's AreaBelowPlane for the same plane.
        /// </summary>
        public override double AreaBelowPlane(SPoint3D dir, double value)
        {
            double result = 0;
            foreach (LineString l in _Objects)
            {
               result += l.AreaBelowPlane( dir, value);
            }
            return result; 
        }
    }


}
