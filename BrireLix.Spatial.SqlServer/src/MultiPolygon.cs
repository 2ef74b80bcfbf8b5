using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// A geometry collection consisting only of Polygon objects
    /// Each part can, themselves, contain holes
    /// </summary>
	[Serializable]
	public sealed partial class MultiPolygon : GeometryCollection, IVertexEnumerable2D, IVertexSnapable, IVertexEditable
	{
		public MultiPolygon()
		{
		}

		public MultiPolygon(params Polygon [] items)
		{
			_Objects.AddRange(items);
		}

		public MultiPolygon(double [][][][] polyVerts)
		{
			for (int i=0; i<polyVerts.Length; i++)
				_Objects.Add(new Polygon(polyVerts[i]) );
		}

		public override int Dimension
		{
			get { return base.Dimension; }
		}

		public override int IsEmpty()
		{
			return IsNull ? 1 : 0;
		}

		public override int IsSimple()
		{
            return 1;
        }

        /// <summary>
        /// Return the spatial reference id
        /// </summary>
        public override int SRID
        {
            get { return base.SRID; }
            set
            {
                base.SRID = value;
            }
		}

		public override Geometry Centroid()
		{
			if (_CentroidDirty)
			{

                // Can't use bounding box centres.  
                double totalArea = 0.0;
                SPoint2D cent = new SPoint2D(0, 0);
                foreach (Polygon p in _Objects)
                {
                    SPoint2D c1 = new SPoint2D(0, 0);
                    double a1 = 0;
                    p._ExteriorRing.AreaCentroid(ref c1, ref a1);
                    // Contributions are summed from every ring, holes included; for a hole this
                    // relies on AreaCentroid giving a weighted centroid and a signed area of
                    // opposite sign, so the hole subtracts from the total.
                    cent = cent + c1;
                    totalArea += a1;
                    //also, the interior rings
                    foreach (LineString ls in p._InteriorRings)
                    {
                        ls.AreaCentroid(ref c1, ref a1);
                        cent = cent + c1;
                        totalArea += a1;
                    }
                }
                // A zero total area (empty or degenerate rings) skips the division, leaving the
                // centroid at the origin.
                if (totalArea != 0)
					cent /= totalArea;
                _Centroid = cent.Project3D();
				// The result is cached until MakeDirty clears the flag, so any path that changes
				// vertices must mark the object dirty or a stale centroid is returned.
				_CentroidDirty = false;
			}
			return MakeSame(new Point(_Centroid.Project()));
		}

        /// <summary>
        /// Return a point on the surface of the first polygon
        /// </summary>
        public override Geometry PointOnSurface()
        {
            // Throws on an empty multipolygon, since there is no first polygon.
            Geometry r = this[0].PointOnSurface();
            r.SRID = this.SRID;
            return r;
        }

		/// <summary>
		/// Add a polygon to the collection
		/// </summary>
		public new void Add(Polygon obj)
		{
			base.Add (obj);
		}

		private void ApplyBounds(BoundingBox b)
		{
			UpdateBounds (b);		// update the bounds
		}

		/// <summary>
		/// Remove an item from the collection
		/// </summary>
		/// <param name="obj">the object to remove</param>
		public new void Remove(Polygon obj)
		{
			base.Remove (obj);
		}

		public new void RemoveAt(int index)
		{
			base.RemoveAt (index);
		}

		public new int Count
		{
			get { return base.Count; }
		}

		public new Polygon this[int index]
		{
			get { return base[index] as Polygon; }
		}

		public Polygon GetItem(int index)
		{
			return base[index] as Polygon;
		}

		public override void FilterDistanceInPlace(double tolerance)
		{
			foreach(Polygon l in _Objects)
			{
				l._ExteriorRing.LineVertices = new Point2DList(
					GeometryOps.FilterDistance(l._ExteriorRing.LineVertices,tolerance ));
                foreach (LineString l1 in l._InteriorRings)
                {
                    l1.LineVertices = new Point2DList(
                        GeometryOps.FilterDistance(l1.LineVertices, tolerance));
                }
			}
			MakeDirty();
		}

		public override Geometry ToLineString()
		{
			MultiLineString m = new MultiLineString();
			foreach(Polygon p in _Objects)
			{
				LineString l = new LineString();
				l.LineVertices.AddRange(p._ExteriorRing.LineVertices);
				m.Add(l);
				foreach(LineString l2 in p._InteriorRings)
				{
					LineString l3 = new LineString();
					l3.LineVertices.AddRange(l2.LineVertices);
					m.Add(l3);
				}
			}
			return MakeSame(m);
		}

		public override Geometry ToMultiPolygon()
		{
			return Clone();
		}

		public override double Area()
		{
			double a = 0;
			foreach(Polygon p in _Objects)
				a += p.Area();
			return a;
		}

		public override GeometryTypeCode GeometryCode
		{
			get { return GeometryTypeCode.MULTIPOLYGON; }
		}

		public override int NumGeometries()
		{
			return _Objects.Count;
		}

		public Polygon GeometryN(int index)
		{
			// One based, as OGC accessor functions expect: GeometryN(1) is the first polygon, and
			// GeometryN(0) throws.
			return _Objects[index-1] as Polygon;	// ST is one based!!
		}

		public override void Read(BinaryReader rr)
		{
			OGCBinaryReader r = new OGCBinaryReader(rr,false);
			ReadOGC(r);
			r.ReadAttributes(this);
		}

		public override void ReadOGC(OGCBinaryReader r)
		{
			// Marked dirty both before clearing and after reading, so a failure part way through
			// still leaves cached bounds and centroid invalidated.
			MakeDirty();
			_Objects.Clear();
			r.ExpectGeometryTypeCode(GeometryCode);	// check its correct
			int numPolygons = r.ReadInt32();		// number of polygons
			// A negative count is rejected before the loop; a count of zero gives an empty
			// multipolygon.
			if (numPolygons < 0)
				throw new SpatialVUException("Invalid polygon count in MultiPolygon representation");
			for (int i=0; i<numPolygons; i++)
			{
                Polygon polygon = new Polygon();
                polygon.ReadOGC(r);
                _Objects.Add(polygon);
			}
			MakeDirty();
		}

		public override void Write(BinaryWriter ww)
		{
			OGCBinaryWriter w = new OGCBinaryWriter(ww);
			WriteOGC(w);
			w.WriteAttributes(this);
		}

		public override void WriteOGC(OGCBinaryWriter w)
		{
			// write the tag
			w.WriteGeometryTypeCode(GeometryCode);
			w.Write(_Objects.Count);
			foreach(Geometry g in _Objects)
			{
				((Polygon)g).WriteOGC(w);
			}
		}

		public override bool IsNull
		{
			get { return _Objects.Count==0; }
		}

		public override void FromString(StringParser sp)
		{
            if (!sp.PassGeoCode(this.GeometryType))
                throw new SpatialVUException("Expected '" + this.GeometryType + "' in MultiPolygon representation");
			if (!sp.Pass("("))
                throw new SpatialVUException("Expected '(' after '" + this.GeometryType + "' in MultiPolygon representation");
			_Objects.Clear();	// empty the collection
			do
			{
				// A missing '(' ends the list, so text such as "MULTIPOLYGON()" gives an empty
				// collection rather than an error.
				if (!sp.Pass("("))
					break;
				Polygon p = new Polygon();
				LineString l = p.ExteriorRing() as LineString;
				l.Clear();
				if (!sp.Pass("("))
                    throw new SpatialVUException(
                        "Expected '(' before Exterior ring in polygon in MultiPolygon representation");
				do
				{
					SPoint2D v = new SPoint2D();
					if (!v.FromString(sp))
					{
						// An empty ring is accepted only when no point has been read yet; a bad
						// point after the first is an error.
						if (l.VertexCount == 0)	// allow empty exterior rings
							break;
                        else throw new SpatialVUException(
                                "Expected point in exterior ring in Polygon in MultiPolygon representation");
					}
					l.Add(v);
				}
				while(sp.Pass(","));
				// Exterior rings are forced anticlockwise (positive signed area) and holes
				// clockwise below, so later area and clipping code can rely on ring orientation
				// whatever order the text used.
				if (l.SignedArea() < 0)	// clockwise - anti clockwise for exterior rings
					l.Reverse ();
				if (!sp.Pass(")"))
					throw new SpatialVUException(
                            "Expected ')' after exterior ring in Polygon in MultiPolygon representation");
				// now we are, potentially, ready to get interior rings, which is exactly the same as above, in 
				// essence
				p.InteriorRings.Clear();
				do
				{
					if (!sp.Pass(","))
						break;
					if (!sp.Pass("("))
                        throw new SpatialVUException("Expected '(' after ',' in Polygon in MultiPolygon representation");
					LineString ls = new LineString();
					do
					{
						SPoint2D v = new SPoint2D();
						if (!v.FromString(sp))
						{
							if (ls.VertexCount == 0)	// allow empty interior rings
								break;
                            else
                                throw new SpatialVUException("Expected point in interior ring in Polygon in MultiPolygon representation");
						}
						ls.Add(v);
					}
					while(sp.Pass(","));
					if (ls.SignedArea() > 0)	// make interior rings clockwise!
						ls.Reverse ();
					p.InteriorRings.Add(ls);
					if (!sp.Pass(")"))
                        throw new SpatialVUException("Expected ')' after interior ring in Polygon in MultiPolygon representation");
				}
				while(true);
				// OK, we've got the polygon now, so add it, check for another...
				if (!sp.Pass(")"))
                    throw new SpatialVUException("Expected ')' at end of Polygon in MultiPolygon representation");
				_Objects.Add(p);
			}
			while(sp.Pass(","));
			if (!sp.Pass(")"))
				throw new SpatialVUException("Expected ')' at end of  MultiPolygon representation");
		}

		public static MultiPolygon Parse(string s)
		{
			StringParser sp = new StringParser(s);
			MultiPolygon mp = new MultiPolygon();
			mp.FromString(sp);
			return mp;
		}

		public static MultiPolygon Null
		{
			get { return new MultiPolygon(); }
		}
		public override Geometry Clone()
		{
			List<Polygon> newPolys = new List<Polygon>();
			foreach (Polygon p in _Objects)
				newPolys.Add(p.Clone() as Polygon);
			return MakeSame(new MultiPolygon(newPolys.ToArray()));
		}

		public override void ToStringBuilder(StringBuilder sb)
		{
			sb.Append(GeometryType + "(");
			int polyCount = 0, i;
			foreach (Polygon a in _Objects)
			{
				if (polyCount > 0)
					sb.Append(',');
				sb.Append("((");
				LineString exterior = a.ExteriorRing() as LineString;
				for (i=0; i < exterior.VertexCount; i++)
				{
					if (i > 0)
						sb.Append(',');
					SPoint2D pt = exterior[i];
					pt.ToStringBuilder(sb," ");
				}
				sb.Append(')');
				for (int n = 0; n < a.NumInteriorRings(); n++)
				{
					sb.Append(", ");
					sb.Append('(');
					LineString ls = a.InteriorRingN(n + 1) as LineString;
					for (i = 0; i < ls.VertexCount; i++)
					{
						if (i > 0)
							sb.Append(',');
						SPoint2D pt = ls[i];
						pt.ToStringBuilder(sb," ");
					}
					sb.Append(')');
				}
				sb.Append(')');
				++polyCount;
			}
			sb.Append(')');
		}


		public override bool Hook(double px,double py,PerspectiveTransform tx,double tolerance,HookList list)
		{
			SPoint3D p = new SPoint3D(px,py,0.0);
			if (!tx.BackTransformToPlane(ref p))
				return false;
			if (PointInside(p.Project()))
			{
				list.Add(new HookDescriptor(this,p.Z,p));
				return true;
			}
			return false;
		}

		// Transforms
		public override void TransformInPlace(AffineTransform tx)
		{
			foreach(Geometry g in _Objects)
				((Polygon)g).TransformInPlace(tx);
			MakeDirty();
		}

		public override Geometry Transform(AffineTransform tx)
		{
			Geometry r = Clone();
			r.TransformInPlace(tx);
			return r.BaseObject();
		}
		
		public Geometry BooleanOperation(MultiPolygon rhs,bool leftInside,bool rightInside)
		{
			// we convert to long, because mulitplying by 100.0 only reduces
			// the rounding errors, but doesn't get rid of them
			if (!Bounds().Intersects(rhs.Bounds()) && leftInside && rightInside)
                return MakeSame(new MultiPolygon());
		    BoundingBox bds = Bounds();
		    bds = bds.Union(rhs.Bounds());
            // Both operands are mapped through the one combined box so that their integer
            // coordinates share a grid and Clipper can compare them exactly.
            BoundingBox2D transform = bds.Project();

            List<List<ClipperLib.IntPoint>> lexi = new List<List<ClipperLib.IntPoint>>();
			foreach(Polygon p in _Objects)
			{
				lexi.Add(transform.MapLong(p._ExteriorRing));
				foreach (LineString l in p._InteriorRings)
					lexi.Add(transform.MapLong(l));
			}
		    ClipperLib.Clipper c = new ClipperLib.Clipper(0);
		    Polygon.BooleanOpMap r = Polygon.FindBooleanOpMap(leftInside, rightInside);
            c.AddPaths(lexi, r.LeftPolyType, true);
			lexi.Clear();
			lexi = new List<List<ClipperLib.IntPoint>>();
			foreach(Polygon p in rhs._Objects)
			{
				lexi.Add(transform.MapLong(p._ExteriorRing));
				foreach(LineString l in p._InteriorRings)
					lexi.Add(transform.MapLong(l));
			}
			c.AddPaths(lexi,r.RightPolyType,true);

		    ClipperLib.PolyTree pc = new ClipperLib.PolyTree();
			// Even-odd filling is what makes the holes, passed as plain paths, cut out of their
			// exterior rings.
			if (!c.Execute(r.ClipOperation,pc,ClipperLib.PolyFillType.pftEvenOdd))
                return MakeSame(new MultiPolygon());

            MultiPolygon result = new MultiPolygon();
			// Read the results back into Polygons
            GetPolygons(transform, result, pc.Childs);
			// Optionally combine geometries
			if (result.Count == 1)
				return MakeSame((result [0]));
			return MakeSame(result);
		}


        public static void GetPolygons(BoundingBox2D bds, MultiPolygon rc, List<ClipperLib.PolyNode> plys)
		{
			// Convert the tree structure into Polygons
			foreach (ClipperLib.PolyNode n in plys)
			{
				// Each outer node becomes a polygon and its children become holes; the
				// grandchildren are islands inside those holes, so the recursion adds them as
				// further separate polygons.
				Polygon p = new Polygon(bds.UnMapLong(n.Contour));
				(p.ExteriorRing() as LineString).CloseInPlace();
				rc.Add(p);
				foreach (ClipperLib.PolyNode ch in n.Childs)
				{
					LineString l = bds.UnMapLong(ch.Contour);
					l.CloseInPlace();
					p._InteriorRings.Add(l);
					GetPolygons(bds, rc, ch.Childs);
				}
			}

		}
		
		private static void CollectRingsFromEdges(EdgeIndexer2D s,List<LineString>toAdd)
		{
			// Go through the edge net - starting at Included edges that have not been assigned an index to 
			// drive the traversal of contiguous line edges into a polyline - indexing them in the process
			foreach(EdgeIndexer2D.Edge2D e in s.Edges)
			{
				if (e.Included)
				{
					e.Included = false;
					// Indexes start at 2, and each ring collected raises the next value, so edges
					// of the same ring share one index.
					e.Index = toAdd.Count+2;
					LineString l = new LineString();	// accumulate it here
					// add the edge and move to the end
					l.Add(e.V1.Position);
					l.Add(e.V2.Position);
					// continue forward and back looking for edges...
					EdgeIndexer2D.Vertex cur = e.V2;
					bool found;
					do
					{
						// look first for an edge ( cur --> )
						found = false;
						foreach(EdgeIndexer2D.Edge2D a in s.ContainingLeftPoint(
							cur.Position,false))
						{
							if (a.V1 == cur && a.Included)
							{
								a.Included = false;
								a.Index = toAdd.Count+2;
								l.Add(a.V2.Position);
								cur = a.V2;
								found = true;
								break;
							}
						}
						if (!found)
						{
							// now look for an edge ( <-- cur )
							foreach(EdgeIndexer2D.Edge2D a in s.ContainingRightPoint(
								cur.Position,false))
							{
								if (a.V2 == cur && a.Included)
								{
									a.Included = false;
									a.Index = toAdd.Count+2;
									l.Add(a.V1.Position);
									cur = a.V1;
									// Following an edge backwards flips it so the edges along the
									// chain stay consistently directed.
									s.Reverse(a);
									found = true;
									break;
								}
							}
						}
					}
					while (found && l[0] != l[l.NumPoints()-1]);
					// this should have created a closed polyline of many edges, though not all of them are actually
					// part of the intersection, and they need to be split down
					if (l.NumPoints() > 0 && l[0] == l[l.NumPoints()-1])		// is it a closed loop
					{
						// yes, so we need to remove spurs and may have to split this into 2
						// here's the spur detection bit
						Dictionary<SPoint2D,int> find = new Dictionary<SPoint2D,int>();
						LineString second;
						int i, pos1=-1, j;
                        int pos3 = l.VertexCount;
						for (i=0; i<l.VertexCount; i++)
						{
							// look backwards for a repetition
                            if (find.ContainsKey(l[i]))
                            {
                                int j1 = find[l[i]];
                                if (pos1 == -1)
                                    pos1 = j1;	// this is the start of the main loop
                                {
                                    // 		remove it from pos to i
                                    second = new LineString();
                                    for (j = j1; j <= i; j++)
                                        second.LineVertices.Add(l[j]);
                                    // we have to hang on to these spurs because they are used by the
                                    // TopologyGraph
                                    find.Clear();
                                    pos3 = i + 1;
                                    if (second.VertexCount >= 2)
                                        toAdd.Add(second);
                                }
                            }
                            else find.Add(l[i], i);
						}
						LineString first = new LineString();
						// The main loop is rebuilt from the start up to the first repeat, then
						// from after the last split off section to the end.
						for (j=0; j<=pos1; j++)
							first.LineVertices.Add(l.LineVertices[j]);
						for (j=pos3; j<l.VertexCount; j++)
							first.LineVertices.Add(l.LineVertices[j]);
						if (first.VertexCount >=2)
							toAdd.Add(first);
					}
				}
			}
		}
			

		internal void IndexEdges(EdgeIndexer2D s,int level)
		{
			IndexEdges(s,level,false);
		}
		
		internal void IndexEdges(EdgeIndexer2D s,int level,bool base2D)
		{
			foreach(Geometry g in _Objects)
				((Polygon)g).AddEdgesDirected(s,level,base2D);
		}

		/// <summary>
		/// Extract the result of a boolean operation that normally shouldn't return a polygon
		/// </summary>
		public Geometry BooleanOperation(LineString rhs,bool rightInside)
		{
			if (!Bounds().Intersects(rhs.Bounds()))
			{
				if (rightInside)
					return MakeSame(new MultiPolygon());
			}
			BoundingBox bds = Bounds();
		    bds = bds.Union(rhs.Bounds());
			BoundingBox2D transform = bds.Project();
			List<List<ClipperLib.IntPoint>> lexi = new List<List<ClipperLib.IntPoint>>();
			foreach(Polygon p in _Objects)
			{
				lexi.Add(transform.MapLong(p._ExteriorRing));
				foreach (LineString l in p._InteriorRings)
					lexi.Add(transform.MapLong(l));
			}
		    ClipperLib.Clipper c = new ClipperLib.Clipper(0);
			c.AddPaths(lexi,ClipperLib.PolyType.ptClip,true);
			lexi.Clear();
			lexi = new List<List<ClipperLib.IntPoint>>();
			// The line is added as an open path, so Clipper returns the pieces of line inside (or
			// outside) the polygons, not areas.
			lexi.Add(transform.MapLong(rhs));	// Lines are open polys in Clipper
			c.AddPaths(lexi,ClipperLib.PolyType.ptSubject,false);
            var pc = new ClipperLib.PolyTree();
			if (!c.Execute(rightInside ? ClipperLib.ClipType.ctIntersection
				: ClipperLib.ClipType.ctDifference,pc,
				ClipperLib.PolyFillType.pftEvenOdd))
                return MakeSame(new MultiLineString());
			// Read the results back into LineStrings
            MultiLineString result = new MultiLineString();
			// Open path results are read from the top level nodes only; they carry no nested
			// holes.
			foreach (ClipperLib.PolyNode n in pc.Childs)
			{
				LineString l = transform.UnMapLong(n.Contour);
                result.Add(l);
			}
			// Optionally combine geometries
			if (result.Count == 1)
				return MakeSame((result [0]));
			return MakeSame(result);
		}

		public Geometry BooleanOperation(MultiLineString rhs,bool rightInside)
		{
			if (!Bounds().Intersects(rhs.Bounds()))
			{
				if (rightInside)
                    return MakeSame(new MultiLineString());
			}
            BoundingBox bds = Bounds();
			bds = bds.Union(rhs.Bounds());
			BoundingBox2D transform = bds.Project();
			List<List<ClipperLib.IntPoint>> lexi = new List<List<ClipperLib.IntPoint>>();
			foreach(Polygon p in _Objects)
			{
				lexi.Add(transform.MapLong(p._ExteriorRing));
				foreach (LineString l in p._InteriorRings)
					lexi.Add(transform.MapLong(l));
			}
		    ClipperLib.Clipper c = new ClipperLib.Clipper(0);
			c.AddPaths(lexi,ClipperLib.PolyType.ptClip,true);
			lexi.Clear();
			lexi = new List<List<ClipperLib.IntPoint>>();
			foreach (LineString l in rhs._Objects)
				lexi.Add(transform.MapLong(l));
			c.AddPaths(lexi,ClipperLib.PolyType.ptSubject,false);
            var pc = new ClipperLib.PolyTree();
			if (!c.Execute(rightInside ? ClipperLib.ClipType.ctIntersection
				: ClipperLib.ClipType.ctDifference,pc,
				ClipperLib.PolyFillType.pftEvenOdd))
                return MakeSame(new MultiLineString());
			// Read the results back into LineStrings
            MultiLineString result = new MultiLineString();
			foreach (ClipperLib.PolyNode n in pc.Childs)
			{
				LineString l = transform.UnMapLong(n.Contour);
                result.Add(l);
			}
			// Optionally combine geometries
			if (result.Count == 1)
				return MakeSame((result [0]));
			return MakeSame(result);
		}

		public static MultiPolygon FromLineStrings(IList<LineString> items)
		{
			// This method creates a nested set of polygons from the set of half joined up 
			// loose lines
			// Create a tree of nested rings from all the geometries
			RingForest<NestingItem> tree = new RingForest<NestingItem>();
			foreach(LineString geom in items)
			{
				// A closed ring needs at least 4 points, the first repeated as the last, so
				// shorter lines are dropped.
				if (geom.VertexCount >= 4)	// rings have at least 4 points
					tree.brm(new NestingItem(geom));
			}
			// go through the tree and build the polygons
			MultiPolygon p = new MultiPolygon();
			AssemblePolygons(tree.awr(),0,p);
			return p;
		}

		// The rule is:  at even level nesting consists of
		// [geom] contains [geom contains [geom],geom contains [geom]...]
		private static void AssemblePolygons(NestedNode<NestingItem> t,int level,MultiPolygon container)
		{
			// Even levels of the nesting tree hold exterior rings and odd levels hold their holes;
			// rings nested inside a hole start new polygons at the next even level.
			if (level % 2 == 1)		// on odd levels we skip
			{
				foreach(NestedNode<NestingItem> i in t.afs())
					AssemblePolygons(i,level+1,container);
			}
			else
			{
				foreach(NestedNode<NestingItem> exterior in t.afs())
				{
					Polygon p = new Polygon();
					// Force the exterior ring to be anti clockwise
					if (exterior.afo().eln().SignedArea() < 0)
						exterior.afo().eln().Reverse();
					p.SetExteriorRing(exterior.afo().eln());
					p._ExteriorRing.Close();
					// process interior rings
					foreach(NestedNode<NestingItem> interior in exterior.afs())
					{
						// Force the interior ring to be clockwise
						if (interior.afo().eln().SignedArea() > 0)
							interior.afo().eln().Reverse();
						interior.afo().eln().Close();
						p.InteriorRings.Add(interior.afo().eln());
					}
					// done the polygon - add it to the multipolygon
					container.Add(p);
					// then recurse any children
					AssemblePolygons(exterior,level+1,container);
				}
			}
		}

		public Geometry ToMultiLineString()
		{
			MultiLineString m = new MultiLineString();
			foreach(Polygon pg in _Objects)
			{
				foreach(LineString l in pg.InteriorRings)
					m.Add(l);
				m.Add(pg.ExteriorRing());
			}
			return MakeSame(m);
		}


		public bool PointInside(SPoint2D pt)
		{
            foreach (Polygon p in _Objects)
                if (p.PointInside(pt)) return true;
            return false;
		}

		// OK, define the core operations down the left here.  Don't assume a righ method
		// *** Won't work because of sequences of operators!!
		// Intersection
		public override Geometry Intersection(Geometry rhs)
		{
			rhs = rhs.TransformCoordinates(SRID);
            if (!Bounds().Intersects(rhs.Bounds()))
                return MakeSame(new MultiPolygon()); // empty
			// Polygon on the right is delegated to Polygon's own routine with this multipolygon as
			// the other operand.
			if (rhs.GetType() == typeof(Polygon))
				return (rhs as Polygon).BooleanOperation(this,true,true);
            if (rhs.GetType() == typeof(MultiPolygon))
                return BooleanOperation(rhs as MultiPolygon, true, true);
            if (rhs.GetType() == typeof(LineString))
                return BooleanOperation(rhs as LineString, true);
            if (rhs.GetType() == typeof(MultiLineString))
                return BooleanOperation(rhs as MultiLineString, true);
            if (rhs.GetType() == typeof(MultiPoint))
            {
                MultiPoint mp = rhs as MultiPoint;
                MultiPoint result = new MultiPoint();
                foreach (Point p in mp)
                {
                    if (PointInside(p._Point)) result.Add(p);
                }
                return MakeSame(result);
            }
            if (rhs.GetType() == typeof(Point))
            {
                Point p = rhs as Point;
                if (PointInside(p._Point)) return MakeSame(new Point(p._Point));
                return MakeSame(new MultiPolygon());
            }
            if (rhs.GetType() == typeof(Ellipse))
                return Intersection(rhs.ToMultiPolygon());
            if (rhs.GetType() == typeof(Arc))
            {
                LineString ls = rhs.ToLineString() as LineString;
                return BooleanOperation(ls, true);
            }
			return MakeSame(new MultiPolygon());	// not handled currently
		}

		// Difference
		public override Geometry Difference(Geometry rhs)
		{
			rhs = rhs.TransformCoordinates(SRID);
			if (rhs.GetType() == typeof(Polygon))
				return (rhs as Polygon).BooleanOperation(this,false,true);
			if (rhs.GetType() == typeof(MultiPolygon))
				return BooleanOperation(rhs as MultiPolygon,true,false);
			// subtracting a multipoint doesn't change this!
			return Clone();
		}

		// Union
		public override Geometry Union(Geometry rhs)
		{
			rhs = rhs.TransformCoordinates(SRID);
			if (rhs.GetType() == typeof(Polygon))
				return (rhs as Polygon).Union(this);
			if (rhs.GetType() == typeof(MultiPolygon))
				return BooleanOperation(rhs as MultiPolygon,false,false);
            if (rhs.GetType() == typeof(LineString))
                return MakeSame(new GeometryCollection(Clone(), BooleanOperation(rhs as LineString, false)));
            if (rhs.GetType() == typeof(MultiLineString))
                return MakeSame(new GeometryCollection(Clone(), BooleanOperation(rhs as MultiLineString, false)));
            if (rhs.GetType() == typeof(MultiPoint)) // untested
            {
                MultiPoint r = new MultiPoint();
                MultiPoint mp = rhs as MultiPoint;
                for (int i = 0; i < mp.NumPoints(); i++)
                    if (!PointInside((mp.PointN(i + 1) as Point)._Point))
                        r.AddPoint(new Point((mp.PointN(i + 1) as Point)._Point));
                return MakeSame(new GeometryCollection(Clone(), r));
            }
            if (rhs.GetType() == typeof(Point)) // untested
            {
                Point p = rhs as Point;
                if (!PointInside(p._Point))
                    return MakeSame(new GeometryCollection(Clone(), p.Clone()));
                return Clone();
            }
            if (rhs.GetType() == typeof(Arc))
                return Union((rhs as Arc).ToLineString());
            return MakeSame(new GeometryCollection(Clone(),rhs.Clone()));
        }

		// Symmetric difference
		// OK, so symmetric difference doesn't make sense when multi types are possible.
		// This gets interpreted like a union basically, gathering together geoms, without
		// operation, in a geometry collection
		public override Geometry SymmetricDifference(Geometry rhs)
		{
			rhs = rhs.TransformCoordinates(SRID);
			if (rhs.GetType() == typeof(Polygon) ||
				rhs.GetType() == typeof(MultiPolygon))
			{
		        BoundingBox bds = Bounds();
				bds = bds.Union(rhs.Bounds());
			    BoundingBox2D transform = bds.Project();
				List<List<ClipperLib.IntPoint>> lexi = new List<List<ClipperLib.IntPoint>>();
				foreach(Polygon p in _Objects)
				{
					lexi.Add(transform.MapLong(p._ExteriorRing));
					foreach (LineString l in p._InteriorRings)
						lexi.Add(transform.MapLong(l));
				}
			    ClipperLib.Clipper c = new ClipperLib.Clipper(0);
			    c.AddPaths(lexi,ClipperLib.PolyType.ptSubject,true);
				lexi.Clear();
				lexi = new List<List<ClipperLib.IntPoint>>();
				if (rhs.GetType() == typeof(MultiPolygon))
				{
					foreach(Polygon p in (rhs as MultiPolygon)._Objects)
					{
						lexi.Add(transform.MapLong(p._ExteriorRing));
						foreach (LineString l in p._InteriorRings)
							lexi.Add(transform.MapLong(l));
					}
				}
				else
				{
					lexi.Add(transform.MapLong((rhs as Polygon)._ExteriorRing));
					foreach(LineString l in (rhs as Polygon)._InteriorRings)
						lexi.Add(transform.MapLong(l));
				}
			    c.AddPaths(lexi,ClipperLib.PolyType.ptClip,true);
			    var pc = new ClipperLib.PolyTree();
				if (!c.Execute(ClipperLib.ClipType.ctXor,pc,ClipperLib.PolyFillType.pftEvenOdd))
					return MakeSame(new MultiPolygon());
				// Read the results back into Polygons
				MultiPolygon result = new MultiPolygon();
				foreach (ClipperLib.PolyNode n in pc.Childs)
				{
					Polygon p = new Polygon(transform.UnMapLong(n.Contour));
					result.Add(p);
					foreach (ClipperLib.PolyNode ch in n.Childs)
						p._InteriorRings.Add(transform.UnMapLong(ch.Contour));
				}
				// Optionally combine geometries
				if (result.Count == 1)
					return MakeSame((result [0]));
				return MakeSame(result);
			}
			if (rhs.GetType() == typeof(LineString))
			{
				Geometry m = BooleanOperation(rhs as LineString,false);
				return MakeSame(new GeometryCollection(Clone(),m));
			}
			if (rhs.GetType() == typeof(MultiLineString))
			{
				Geometry m = BooleanOperation(rhs as MultiLineString,false);
				return MakeSame(new GeometryCollection(Clone(),m));
			}
            if (rhs.GetType() == typeof(MultiPoint))
                return Union(rhs); 
            if (rhs.GetType() == typeof(Point))
                return Union(rhs); 
            if (rhs.GetType() == typeof(Arc))
                return SymmetricDifference((rhs as Arc).ToLineString());
			return Clone();
		}

		// Buffer
		public override Geometry Buffer(double d)
		{
		    BoundingBox2D transform = Bounds().Project();

            List<List<ClipperLib.IntPoint>> lexi = new List<List<ClipperLib.IntPoint>>();
			foreach(Polygon p in _Objects)
			{
				// Rings are thinned to a tenth of the buffer distance first, which reduces vertex
				// count without visible change at that offset.
				lexi.Add(transform.MapLong(p._ExteriorRing.FilterDistance(d/10.0) as LineString));
				foreach (LineString l in p._InteriorRings)
				{
					lexi.Add(transform.MapLong(l.FilterDistance(d/10.0) as LineString));
				}
			}
		    // The first argument is the miter limit and the second the arc tolerance for round
		    // joins, both in the mapped integer units.
		    var clipper_offset = new ClipperLib.ClipperOffset(2.0, 0.25);
            clipper_offset.AddPaths(lexi, ClipperLib.JoinType.jtRound,
                ClipperLib.EndType.etClosedPolygon);
            
            List<List<ClipperLib.IntPoint>> solution = new List<List<ClipperLib.IntPoint>>();
            clipper_offset.Execute(ref solution, transform.MapLong(d));

            MultiPolygon result = new MultiPolygon();
            Polygon p1 = null;
			for (int i=0; i<solution.Count; i++)
			{
				// anticlockwise contours start a new polygon, clockwise ones are its holes
				if (ClipperLib.Clipper.Orientation(solution[i]))
				{
					p1 = new Polygon();
					result.Add(p1);
                    p1.SetExteriorRing(transform.UnMapLong(solution[i]));
				}
				else
				{
                    if (p1 == null)
                        throw new SpatialVUException("Expected first poly to be anticlockwise in buffer result");
					LineString ls = transform.UnMapLong(solution[i]);
					p1._InteriorRings.Add(ls);
				}
			}
			// Optionally combine geometries
			if (result.Count == 1)
				return MakeSame(result [0]);
			return MakeSame(result);
		}

		// Convex Hull
		public override Geometry ConvexHull()
		{
			// create a polygon from all the points
			Geometry p = GeometryOps.ConvexHullAsPolyFromEnumerator(Vertices2D,0.0,6);
			return MakeSame(p);
		}
		
		// Return if are equal
		public override int Equals(Geometry rhs)
		{
			// The base check must pass first; after it rhs is taken to be a MultiPolygon.
			if (base.Equals(rhs)==0)
				return 0;
			rhs = rhs.TransformCoordinates(SRID);
			MultiPolygon m = rhs as MultiPolygon;
			if (m.NumGeometries() !=NumGeometries())
				return 0;
			// Make the results canonical, so checking the order within each compunet polygon
			// and the order of the polygons is irrelevant
			m = m.CanonicalForm();
			MultiPolygon m2 = CanonicalForm();
			for (int i=0; i<m.NumGeometries(); i++)
				if (m[i].Equals(m2[i])==0)
					return 0;
			return 1;
		}
		
		// return if are disjoint
		public override int Disjoint(Geometry rhs)
		{
			return base.Disjoint(rhs);
		}
		
		// return if touches
		public override int Touches(Geometry rhs)
		{
			return base.Touches(rhs);
		}
		
		// return if within
		public override int Within(Geometry rhs)
		{
			return base.Within(rhs);
		}
		
		// return if overlaps
		public override int Overlaps(Geometry rhs)
		{
			return base.Overlaps(rhs);
		}
		
		// return if crosses
		public override int Crosses(Geometry rhs)
		{
			return base.Crosses(rhs);
		}
		
		// return if intersects
		public override int Intersects(Geometry rhs)
		{
			rhs = rhs.TransformCoordinates(SRID);
			// This is cheaper
			if (_Objects.Count == 0)		// polys have to have extent in at least one dimension
				return 0;
			// Find a point in this object
			SPoint2D p=new SPoint2D();
			bool found = false;
			foreach(Polygon poly in _Objects)
			{
                if (poly._ExteriorRing.VertexCount > 0)
				{
					// This first vertex serves as a probe for whether this object lies wholly
					// inside the other when no edges cross.
					p = poly._ExteriorRing[0];	// grab first point
					found = true;
					break;
				}
			}
            if (!found)
                return 0;
			// Check that bounding boxes intersect at least
			BoundingBox b = Bounds();
			if (!b.Intersects(rhs.Bounds()))
			    return 0;

            // If those are ok we need to do a more thorough test. If the bounding boxes 
            // don't actually overlap but their boundaries do then we will have a problem
            // though so we need to test individual shapes potentially
            if (rhs.GetType() == typeof(Polygon))
			{
				Polygon p2 = rhs as Polygon;
				// find a point
				if (p2._ExteriorRing.VertexCount==0)
					return 0;
				BoundingBox bds0 = Bounds();
				bds0 = bds0.Union(rhs.Bounds());
				EdgeIndexer2D s = new EdgeIndexer2D(bds0.Project(),VertexCount + rhs.VertexCount );
				IndexEdges(s,0);
				p2.AddEdges(s,1);
                // Crossing edges mean intersection; otherwise one shape may still lie wholly
                // inside the other, tested with a single vertex from each side.
                if (s.Intersects()) 
                    return 1;
                if (s.Contains(1, p))    // project the first point (of this)
                    return 1; 
				if (s.Contains(0,p2._ExteriorRing[0]))	// epicenter of other poly
					return 1;
				return 0;
			}
            if (rhs.GetType() == typeof(MultiPolygon))
			{
                MultiPolygon mp = rhs as MultiPolygon;
                // find a point
                if (mp.NumGeometries() == 0)
					return 0;
				BoundingBox bds0 = Bounds();
				bds0 = bds0.Union(rhs.Bounds());
                EdgeIndexer2D s = new EdgeIndexer2D(bds0.Project(), VertexCount + rhs.VertexCount);
                IndexEdges(s, 0);
                mp.IndexEdges(s, 1);
                if (s.Intersects())
                    return 1;
                if (s.Contains(1, p))    // project the first point (of this)
                    return 1;
                for (int i = 0; i < mp.NumGeometries(); i++)
                {
                    if ((mp[i]._ExteriorRing.VertexCount>0) &&
                    s.Contains(0, mp[i]._ExteriorRing[0]))	// epicenter of other poly
                        return 1;
                }
                return 0;
            }
            if (rhs.GetType() == typeof(LineString))
            {
                LineString l = rhs as LineString;
                if (l.VertexCount == 0)
                    return 0;
				BoundingBox bds0 = Bounds();
				bds0 = bds0.Union(rhs.Bounds());
                EdgeIndexer2D s = new EdgeIndexer2D(bds0.Project(), VertexCount + rhs.VertexCount);
                IndexEdges(s, 0);
                l.AddEdgesTo(s, 1);
                if (s.Intersects())
                    return 1;
                if (s.Contains(0, l[0]))
                    return 1;
                return 0;
            }
            if (rhs.GetType() == typeof(MultiLineString))
            {
                MultiLineString ml = rhs as MultiLineString;
                if (ml.NumGeometries() == 0)
                    return 0;
				BoundingBox bds0 = Bounds();
				bds0 = bds0.Union(rhs.Bounds());
                EdgeIndexer2D s = new EdgeIndexer2D(bds0.Project(), VertexCount + rhs.VertexCount);
                IndexEdges(s, 0);
                ml.IndexEdges(s, 1);
                if (s.Intersects())
                    return 1;
                for (int i = 0; i < ml.NumGeometries(); i++)
                {
                    if ((ml[i].VertexCount > 0) && s.Contains(0, ml[i][0]))
                        return 1;
                }
                return 0;
            }
            if (rhs.GetType() == typeof(MultiPoint))
            {
                MultiPoint mp = rhs as MultiPoint;
                for (int i=0; i<mp.NumPoints(); i++)
                {
                    if (PointInside((mp.PointN(i + 1) as Point)._Point)) return 1;
                }
                return 0;
            }
            if (rhs.GetType() == typeof(Point))
            {
                Point p1 = rhs as Point;
                return PointInside(p1._Point) ? 1 : 0;
            }
            if (rhs.GetType() == typeof(Arc))
                return Intersects((rhs as Arc).ToLineString());
			return 0;
		}
		
		// return if contains
		public override int Contains(Geometry rhs)
		{
			rhs = rhs.TransformCoordinates(SRID);
			// keep this quick
			if (!Bounds().Contains(rhs.Bounds()))
				return 0;
			if (rhs is Point)
				return PointInside((rhs as Point)._Point) ? 1 : 0;
			IVertexEnumerable2D g = rhs as IVertexEnumerable2D;
			if (g !=null)
			{
				// Solve through an edge indexer, this time the edges are of the polygon exteriors
				// and holes.
				EdgeIndexer2D edg = new EdgeIndexer2D(Bounds().Project(),VertexCount + rhs.VertexCount);
				IndexEdges(edg,0);
				foreach(SPoint2D p in g.Vertices2D)
				{
					// Every vertex of rhs must be inside; an edge that leaves and returns between
					// vertices is not caught by this test.
					if (!edg.Contains(0,p))
						return 0;
				}
				return 1;
			}
            return 0;
        }

		// return if relate
		public override int Relate(Geometry rhs,string patternMatrix)
		{
			return base.Relate(rhs,patternMatrix);
		}
		
		// return geom relation
		public override string Relation(Geometry rhs)
		{
			// Starts with every cell false and merges in each polygon's relation with rhs.
			GeometryRelation r = new GeometryRelation("FFFFFFFFF");
			foreach(Polygon p in _Objects)
			{
				r.UnionWith(new GeometryRelation(p.Relation(rhs)));
			}
			return r.ToString();
		}
		
		// return distance
		public override double Distance(Geometry rhs)
		{
			return base.Distance(rhs);
		}


		/// <summary>
		/// Return an enumeration of the points that make up this object.
		/// </summary>
		public System.Collections.Generic.IEnumerable<SPoint2D> Vertices2D
		{
			get 
			{ 
				return GetVertices2D();
			}
		}
		
		/// <summary>
		/// Return a copy of this multipolygon, ordered by first point for the OGC equality 
		/// tests
		/// </summary>
		public MultiPolygon CanonicalForm()
		{
		    MultiPolygon p = new MultiPolygon();
			foreach(Polygon g in _Objects)
			{
				p.Add(g.CanonicalForm());
			}
			// Sorts polygons by the first vertex of their exterior ring, X then Y, so two
			// multipolygons with the same parts in a different order compare equal item by item;
			// polygons with an empty exterior ring sort first.
			p._Objects.Sort(new StartPointComparer());
			return p;
		}

        /// <summary>
        /// Transform the coordinates.
        /// I define this because inheritence doesn't work for geomCol - base handles all
        /// ATM
        /// </summary>
        public override Geometry TransformCoordinates(int newSrid)
        {
            // Returns this same instance, not a copy, when the SRID already matches, so callers
            // must not mutate the result expecting the original to stay unchanged.
            if (_SRID == newSrid)
                return this;

            CoordinateTransformation t = 
                new CoordinateTransformation(_SRID, newSrid);
            MultiPolygon g = new MultiPolygon();
            g._SRID = newSrid;
            foreach (Polygon p in _Objects)
            {
                // Force the new srid before the transform, because here
                // the target is different to the current
                p.SRID = SRID;
                g._Objects.Add(p.TransformCoordinates(newSrid));
            }
            return g;
        }

        /// <summary>
        /// Transform the coordinates.
        /// I define this because inheritence doesn't work for geomCol - base handles all
        /// ATM
        /// </summary>
        public override Geometry TransformCoordinateSystem(CoordinateTransformation tx)
        {
            MultiPolygon r = new MultiPolygon();
            foreach (Polygon p in _Objects)
            {
                // Force the new srid before the transform, because here
                // the target is different to the current
                p.SRID = SRID;
                r._Objects.Add(p.TransformCoordinateSystem(tx));
            }
            return MakeSame(r);
        }

        /// <summary>
        /// Points on this object are vertices of line segments edges
        /// </summary>
        public override int VertexCount
        {
            get
            {
                int vc = 0;
                foreach (Polygon p in _Objects)
                    vc += p.VertexCount;
                return vc;
            }
        }

        /// <summary>
        /// An enumerator that provides snappable vertices - this is all the structure 
        /// important vertices in a 3D points collection
        /// </summary>
        public IEnumerable<IEnumerable<SPoint3D>> SnapableVertices
        {
            get
            {
                return GetVertices3D();
            }
        }

        public int EditableVertexCount
        {
            get
            {
                // sum over the objects
                int sum = 0;
                foreach (Polygon p in _Objects)
                    sum += p.EditableVertexCount;
                return sum;
            }
        }
        
        private Polygon FindPolygonByVertex(ref int index)
        {
            // This only iterates over those polygons that have edit-able vertices
            int sum=0,indOff;
            foreach (Polygon p in _Objects)
            {
                indOff = index - sum;
                // The index is global across all polygons; subtracting the running sum turns it
                // into a local one, e.g. with counts 5 and 4, global index 7 becomes index 2 of
                // the second polygon.
                if (indOff < p.EditableVertexCount)
                {
                    // found it...
                    index = indOff;
                    return p;
                }
                sum += p.EditableVertexCount;
            }
            if (_Objects.Count == 0)
                return null;
            // When the index runs past every polygon, this points at the last polygon with an
            // index equal to its VertexCount; callers then reject it because that index is not
            // below EditableVertexCount.
            index = this[_Objects.Count - 1].VertexCount;
            return this[_Objects.Count - 1];
        }

        public SPoint3D GetEditableVertex(int index)
        {
            Polygon p = FindPolygonByVertex(ref index);
            if (p != null && index < p.EditableVertexCount)
            {
                return (p as IVertexEditable).GetEditableVertex(index);
            }
            throw new SpatialVUException("Index out of range");
        }
        
        public bool SetEditableVertex(SPoint3D val, int index)
        {
            Polygon p = FindPolygonByVertex(ref index);
            if (p != null && index < p.EditableVertexCount)
            {
                bool r= (p as IVertexEditable).SetEditableVertex(val,index);
                MakeDirty();
                return r;
            }

            return false;
        }

        /// <summary>
        /// Delete a snappable vertex
        /// </summary>
        public bool DeleteEditableVertex(int index)
        {
            Polygon p = FindPolygonByVertex(ref index);
            if (p != null && index < p.EditableVertexCount)
            {
                bool r = (p as IVertexEditable).DeleteEditableVertex(index);
                MakeDirty();
                return r;
            }
            return false;
        }

        /// <summary>
        /// Insert a vertex - don't return an iterator, because that'd
        /// invalidite it.
        /// </summary>
        public bool InsertEditableVertexBefore(SPoint3D val, int index)
        {
            Polygon p = FindPolygonByVertex(ref index);
            if (p != null && index < p.EditableVertexCount)
            {
                bool r = (p as IVertexEditable).InsertEditableVertexBefore(val, index);
                MakeDirty();
                return r;
            }
            return false;
        }

        public bool InsertEditableVertexAfter(SPoint3D val, int index)
        {
            Polygon p = FindPolygonByVertex(ref index);
            if (p != null && index < p.EditableVertexCount)
            {
                bool r = (p as IVertexEditable).InsertEditableVertexAfter(val, index);
                MakeDirty();
                return r;
            }
            return false;
        }

        /// <summary>
        /// Snap the points in this geometry to remove coincident points.
        /// Also removes intermediate collinear points.  Does not change the orientation
        /// of the geometry
        /// </summary>
        public override Geometry Thin(double tolerance)
        {
            MultiPolygon g = new MultiPolygon();
            foreach (Polygon p in _Objects)
            {
                g.Add(p.Thin(tolerance));
            }
            return MakeSame(g);
        }

        /// <summary>
        /// By overriding in the subclasses, we can project the geometrys into more info
        /// </summary>
        public override Geometry Project3D()
        {
            MultiPolygonZ r = new MultiPolygonZ();
            foreach (Polygon p in _Objects)
                r.Add(p.Project3D());
            return MakeSame(r);
        }

        public override Geometry Project2D()
        {
            return this;
        }

    	/// <summary>
    	/// Return the object in geoJSON representaion  
    	/// </summary>
    	public override string ToGeoJSON()
    	{
    		StringBuilder sb = new StringBuilder();
    		sb.Append('{');
    		sb.Append(Environment.NewLine);
    		sb.Append("\"type\": \"MultiPolygon\",");
    		sb.Append(Environment.NewLine);
    		sb.Append("\"coordinates\": [ ");
            int i,j,k;
    		bool first=true;
    		foreach(Polygon l in _Objects)
    		{
    			if (!first)
    				sb.Append(", ");
    			else first = false;
    			sb.Append(Environment.NewLine);
    			sb.Append("[[");
                LineString exterior = l.ExteriorRing() as LineString;
                for (i = 0; i < exterior.VertexCount; i++)
                {
                    if (i > 0)
                        sb.Append(", ");
                    sb.Append(exterior[i].ToGeoJSONCoordinates());

                }
                sb.Append(']');
                for (k = 0; k < l.NumInteriorRings(); k++)
                {
                    sb.Append(", ");
                    sb.Append('[');
                    LineString ls = l.InteriorRingN(k + 1) as LineString;
                    for (j = 0; j < ls.VertexCount; j++)
                    {
                        if (j > 0)
                            sb.Append(", ");
                        sb.Append(ls[j].ToGeoJSONCoordinates());

                    }
                    sb.Append(']');
                }
    			sb.Append(" ]");
    		}
    		sb.Append(" ]");
    		sb.Append(Environment.NewLine);
    		sb.Append('}');

    		return sb.ToString();
    	}


        public override Geometry ClipPlane(SPoint3D dir, double value)
        {
            MultiPolygon mp = new MultiPolygon();
            foreach (Polygon p in _Objects)
            {
                // Each polygon's clip result is cast to MultiPolygon and its parts copied in.
                mp._Objects.AddRange(((p.ClipPlane(dir, value)) as MultiPolygon)._Objects);
            }
            return mp;
        }

        public override double AreaBelowPlane(SPoint3D dir, double value)
        {
            double sum = 0.0;
            foreach (Polygon p in _Objects)
                sum += p.AreaBelowPlane(dir, value);
            return sum;
        }

        public override Array ToArrays()
        {
            // Each entry holds one polygon's ring arrays, ending as polygon, ring, vertex,
            // coordinate.
            double[][][][] rc = new double[NumGeometries()][][][];
            for (int i = 0; i < NumGeometries(); i++)
                rc[i] = (double[][][])_Objects[i].ToArrays();
            return rc;
        }
        #region IEnumerables

        private sealed class NestingItem : RingItemBase
        {
            private LineString ring;
            private SPoint2D interiorPoint;
                
            public NestingItem(LineString m3)
            {
                ring = m3;
                interiorPoint = m3.InteriorPoint();
            }
            public LineString eln() { return ring; }
            internal override LineString NestingRing { get { return ring; } }
            internal override SPoint2D NestingPoint { get { return interiorPoint; } }
        }
            
        private sealed class StartPointComparer : IComparer<Geometry>
        {
            public StartPointComparer()
            {
            }

            public int Compare(Geometry l1, Geometry r2)
            {
                Polygon lp = l1 as Polygon;
                Polygon rp = r2 as Polygon;
                // handle 0 vertex polygons - the order of these doesn't matter as they are empty, but 
                // these situations happen in reality (WKB importing OpenStreetMap shapes)
                if (lp._ExteriorRing.VertexCount == 0)
                {
                    // possible for rp also to have no vertices
                    if (rp._ExteriorRing.VertexCount == 0)
                        return 0;
                    return -1;
                }
                if (rp._ExteriorRing.VertexCount == 0)
                    return 1;
                SPoint2D lpp = lp._ExteriorRing[0];
                SPoint2D rpp = rp._ExteriorRing[0];
                // Orders by X, then Y; equal points return 0.
                if (lpp.X < rpp.X || (lpp.X == rpp.X && lpp.Y < rpp.Y))
                    return -1;
                if (lpp == rpp)
                    return 0;
                return 1;
            }

        }
        
        #endregion
    }
}
