/*
 * Holds an ordered list of child geometries and treats them as one geometry. Most properties and
 * operations loop over the children. Some push settings such as SRID, visibility and highlighting
 * down to each child, and others combine per-child results into a sum, a fresh collection or a
 * single 0/1 verdict. Children added through Add, the constructor, ReadOGC or FromString get their
 * parent link set to this collection, which UpdateBounds relies on. Flat editable-vertex indices
 * run across children in list order, and BuildSurface projects every child into a plane and feeds
 * it to a native constrained triangulator to produce a TinZ.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using BrireLix.Spatial;
using ProjNet.CoordinateSystems.Transformations;
using System.Runtime.InteropServices;
using System.Collections.ObjectModel;
using System.IO;
using System.Data;

namespace BrireLix.Spatial.SqlServer
{
    [Serializable]
    public partial class GeometryCollection : BoundedGeometry, IEnumerable<Geometry>, IEnumerable, IVertexEnumerable, IVertexSnapable, IVertexEditable
    {
        #region Triangulation Imports
        private const double TriangulationRes = 0.0001;

        /// <summary>
        /// Native constrained triangulator entry points. A structure is created from a 2D box given
        /// as four doubles, then filled with points, open lines and closed rings. Each of these is
        /// passed as a count of x,y pairs plus a flat array of twice that many doubles. The
        /// structure is then queried for facets and must be freed with
        /// TriangulateConstrainedRelease, which BuildSurface does in a finally block.
        /// </summary>
        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        static private extern IntPtr TriangulateConstrained([MarshalAs(UnmanagedType.LPArray, SizeConst = 4, SizeParamIndex = 0)] double[] boundingBox);
        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        static private extern void TriangulateConstrainedAddPoints(IntPtr structure, int count, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] double[] points); // x, y pairs
        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        static private extern void TriangulateConstrainedAddLinestring(IntPtr structure, int count, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] double[] points); // x, y pairs
        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        static private extern void TriangulateConstrainedAddRing(IntPtr structure, int count, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] double[] points); // x, y pairs
        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        static private extern int TriangulateConstrainedFacetCount(IntPtr structure);
        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        static private extern int TriangulateConstrainedFullFacetCount(IntPtr structure);
        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        static private extern void TriangulateConstrainedRemoveExteriorTriangles(IntPtr structure);
        /// <summary>
        /// Writes three vertex indices per facet into result; count is the array length, so callers
        /// pass three times the facet count.
        /// </summary>
        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        static private extern int TriangulateConstrainedFacets(IntPtr structure, int count, // 3 vertices
   [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] int[] result); // index of inserted points

        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        static private extern void TriangulateConstrainedRelease(IntPtr structure);
        #endregion // Triangulation Imports

        #region State
        /// <summary>
        /// Children in order. Code that adds directly to this list, as several methods below do,
        /// does not get the parent link or MakeDirty call that Add performs.
        /// </summary>
        internal GeometryList _Objects = new GeometryList();
        #endregion // State

        #region Constructors
        public GeometryCollection()
        {
        }
        /// <summary>
        /// Each item is linked to this collection as its parent and appended in the order given.
        /// </summary>
        public GeometryCollection(params Geometry[] items)
        {
            foreach (Geometry obj in items)
            {
                obj._ParentCollection = this;
                _Objects.Add(obj);
            }
        }
        #endregion // Constructors

        #region Public Properties
        /// <summary>
        /// Returns the live list, not a copy, so changes made through it act on this collection
        /// directly without setting parent links.
        /// </summary>
        public GeometryList Objects
        {
            get
            {
                return _Objects;
            }
        }
        /// <summary>
        /// Highest child dimension; an empty collection reports 0. Example: a point (0) and a
        /// polygon (2) give 2.
        /// </summary>
        public override int Dimension
        {
            get
            {
                int dim = 0;
                foreach (Geometry g in _Objects)
                {
                    dim = Math.Max(g.Dimension, dim);
                }
                return dim;
            }
        }

        public override int SRID
        {
            get
            {
                return _SRID;
            }
            // The value is stored on the collection and then assigned to every child through the
            // child's own SRID setter.
            set
            {
                _SRID = value;
                foreach (Geometry g in _Objects)
                {
                    g.SRID = value;
                }
            }
        }
        public override RenderAttributesSet RenderAttributesSet
        {
            get
            {
                return _RenderAttributesSet;
            }
            // Only children with no set, or still sharing the collection's current set, move to
            // the new one; a child carrying its own distinct set keeps it. The comparison needs
            // the old value, so the field is assigned after the loop.
            set
            {
                foreach( Geometry g in _Objects )
                {
                    if (g.RenderAttributesSet == null || g.RenderAttributesSet == _RenderAttributesSet)
                    {
                        g.RenderAttributesSet = value;
                    }
                }
                _RenderAttributesSet = value;
            }
        }
        public override bool Highlighted
        {
            get
            {
                return _Highlighted;
            }
            // Stored here and copied to every child; a later change on a single child can leave it
            // different from the collection.
            set
            {
                _Highlighted = value;
                foreach (Geometry g in _Objects)
                {
                    g.Highlighted = value;
                }
            }
        }
        public override bool Visible
        {
            get
            {
                return _Visible;
            }
            // Hook checks this collection's own Visible and Selectable flags before visiting any
            // child.
            set
            {
                _Visible = value;
                foreach (Geometry g in _Objects)
                {
                    g.Visible = value;
                }
            }
        }
        public override bool Selectable
        {
            get
            {
                return _Selectable;
            }
            set
            {
                _Selectable = value;
                foreach (Geometry g in _Objects)
                {
                    g.Selectable = value;
                }
            }
        }
        /// <summary>
        /// Links the child to this collection, appends it and marks this geometry dirty.
        /// </summary>
        public void Add(Geometry obj)
        {
            obj._ParentCollection = this;
            _Objects.Add(obj);
            MakeDirty();
        }
        /// <summary>
        /// Grows this collection's bounds by box and passes the same box to the parent, which
        /// repeats it, so every ancestor's bounds also cover the box.
        /// </summary>
        protected void UpdateBounds(BoundingBox box)
        {
            _Bounds.UnionWithBox(box);
            if (ParentCollection != null)
            {
                ParentCollection.UpdateBounds(box);
            }
        }
        /// <summary>
        /// The parent link is cleared before the child leaves the list.
        /// </summary>
        public void Remove(Geometry obj)
        {
            obj._ParentCollection = null;
            _Objects.Remove(obj);
        }
        /// <summary>
        /// index must be valid for the list, since it is read before removal to clear the parent
        /// link.
        /// </summary>
        public void RemoveAt(int index)
        {
            _Objects[index]._ParentCollection = null;
            _Objects.RemoveAt(index);
        }
        public int Count
        {
            get
            {
                return _Objects.Count;
            }
        }
        public Geometry this[int index]
        {
            get
            {
                return _Objects[index];
            }
        }
        /// <summary>
        /// Zero-based, unlike the OGC-style GeometryN.
        /// </summary>
        public Geometry GetItem(int index)
        {
            return _Objects[index];
        }
        #endregion // Public Properties
        #region Public Methods
        /// <summary>
        /// Sum of child lengths; an empty collection gives 0. Area and Volume below follow the same
        /// pattern.
        /// </summary>
        public override double Length()
        {
            double len = 0;
            foreach (Geometry g in _Objects)
            {
                len += g.Length();
            }
            return len;
        }
        public override double Area()
        {
            double area = 0.0;
            foreach (Geometry g in _Objects)
            {
                area += g.Area();
            }
            return area;
        }
        public override double Volume()
        {
            double vol = 0.0;
            foreach (Geometry g in _Objects)
            {
                vol += g.Volume();
            }
            return vol;
        }

        // IEnumerable
        public IEnumerator<Geometry> GetEnumerator()
        {
            return _Objects.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _Objects.GetEnumerator();
        }

        #endregion // Public Methods
        #region OGC Geometry Methods
        public override GeometryTypeCode GeometryCode
        {
            get
            {
                return GeometryTypeCode.GEOMETRYCOLLECTION;
            }
        }
        /// <summary>
        /// Counts direct children only; a nested collection counts as one.
        /// </summary>
        public override int NumGeometries()
        {
            return Count;
        }
        /// <summary>
        /// OGC indexing is 1-based, so GeometryN(1) returns _Objects[0].
        /// </summary>
        public override Geometry GeometryN(int index)
        {
            return GetItem(index - 1);
        }
        /// <summary>
        /// Start point of the first child; the collection must not be empty.
        /// </summary>
        public override Geometry StartPoint()
        {
            return _Objects[0].StartPoint();
        }
        /// <summary>
        /// End point of the last child; the collection must not be empty.
        /// </summary>
        public override Geometry EndPoint()
        {
            return _Objects[_Objects.Count - 1].EndPoint();
        }
        #endregion // OGC Geometry Methods

        /// <summary>
        /// Lazily yields one sequence per child that supports snapping, flattening that child's
        /// groups of vertices into a single run; children without the interface are skipped.
        /// </summary>
        public IEnumerable<IEnumerable<SPoint3D>> SnapableVertices
        {
            get
            {
                foreach( Geometry g in this )
                {
                    IVertexSnapable vertSnap = g as IVertexSnapable;
                    if (vertSnap != null)
                    {
                        yield return vertSnap.SnapableVertices.SelectMany(s => s);
                    }
                }
            }
        }


        /// <summary>
        /// Sum over children that support vertex editing; other children contribute nothing and
        /// take no flat indices.
        /// </summary>
        public int EditableVertexCount
        {
            get
            {
                int count = 0;
                foreach( Geometry g in _Objects )
                {
                    IVertexEditable vertEdit = g as IVertexEditable;
                    if (vertEdit != null)
                    {
                        count += vertEdit.EditableVertexCount;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// Maps the flat index onto one child by walking editable children in order and subtracting
        /// the counts of earlier ones. Example: editable children with 3 and 5 vertices and index
        /// 4: the first fails 4 &lt; 3 and offset becomes 3, then the second passes 4 &lt; 8 and
        /// receives index 1. An index past the total returns a default SPoint3D.
        /// </summary>
        public SPoint3D GetEditableVertex(int index)
        {
            int offset = 0;
            foreach (Geometry g in _Objects)
            {
                IVertexEditable vertEdit = g as IVertexEditable;
                if (vertEdit != null)
                {
                    int cur = vertEdit.EditableVertexCount;
                    if( index < offset + cur )
                    {
                        index -= offset;
                        return vertEdit.GetEditableVertex(index);
                    }
                    else
                    {
                        offset += cur;
                    }
                }
            }
            return new SPoint3D();

        }

        /// <summary>
        /// Same flat-index walk as GetEditableVertex. Once a child is reached, MakeDirty runs
        /// whatever the child returns; an index past the total returns false without marking dirty.
        /// </summary>
        public bool SetEditableVertex(SPoint3D val, int index)
        {
            int offset = 0;
            foreach (Geometry g in _Objects)
            {
                IVertexEditable vertEdit = g as IVertexEditable;
                if (vertEdit != null)
                {
                    int cur = vertEdit.EditableVertexCount;
                    if (index < offset + cur)
                    {
                        index -= offset;
                        bool ret = vertEdit.SetEditableVertex(val,index);
                        MakeDirty();
                        return ret;
                    }
                    else
                    {
                        offset += cur;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same walk; the child's count is read before the deletion, so the lookup is unaffected by
        /// the vertex being removed.
        /// </summary>
        public bool DeleteEditableVertex(int index)
        {
            int offset = 0;
            foreach (Geometry g in _Objects)
            {
                IVertexEditable vertEdit = g as IVertexEditable;
                if (vertEdit != null)
                {
                    int cur = vertEdit.EditableVertexCount;
                    if (index < offset + cur)
                    {
                        index -= offset;
                        bool ret =  vertEdit.DeleteEditableVertex(index);
                        MakeDirty();
                        return ret;
                    }
                    else
                    {
                        offset += cur;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same walk. The index must name an existing vertex, so an index equal to the total
        /// matches no child and returns false.
        /// </summary>
        public bool InsertEditableVertexBefore(SPoint3D val, int index)
        {
            int offset = 0;
            foreach (Geometry g in _Objects)
            {
                IVertexEditable vertEdit = g as IVertexEditable;
                if (vertEdit != null)
                {
                    int cur = vertEdit.EditableVertexCount;
                    if (index < offset + cur)
                    {
                        index -= offset;
                        bool ret = vertEdit.InsertEditableVertexBefore(val,index);
                        MakeDirty();
                        return ret;
                    }
                    else
                    {
                        offset += cur;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same walk and result rules as InsertEditableVertexBefore.
        /// </summary>
        public bool InsertEditableVertexAfter(SPoint3D val, int index)
        {
            int offset = 0;
            foreach (Geometry g in _Objects)
            {
                IVertexEditable vertEdit = g as IVertexEditable;
                if (vertEdit != null)
                {
                    int cur = vertEdit.EditableVertexCount;
                    if (index < offset + cur)
                    {
                        index -= offset;
                        bool ret = vertEdit.InsertEditableVertexAfter(val, index);
                        MakeDirty();
                        return ret;
                    }
                    else
                    {
                        offset += cur;
                    }
                }
            }
            return false;
        }

        // Overrides
        public override void Read(BinaryReader rr)
        {
            // The geometry body is read first and the attributes after it, the same order Write
            // emits them.
            OGCBinaryReader r = new OGCBinaryReader(rr, false);
            ReadOGC(r);
            r.ReadAttributes(this);
        }
        /// <summary>
        /// The list is emptied and marked dirty before anything is read, so a read that throws part
        /// way leaves only the children read up to that point.
        /// </summary>
        public override void ReadOGC(OGCBinaryReader r)
        {
            MakeDirty();
            _Objects.Clear();
            r.ExpectGeometryTypeCode(GeometryCode);
            int numPolygons = r.ReadInt32();
            // A negative count is rejected; zero yields an empty collection.
            if (numPolygons < 0)
            {
                throw new SpatialVUException("Invalid geometry count in Collection representation");
            }
            for (int i = 0; i < numPolygons; i++)
            {
                // Each child carries its own type code, so nested collections are read recursively
                // through ReadGeometryOGC.
                Geometry geo = Geometry.ReadGeometryOGC(r);
                geo._ParentCollection = this;
                _Objects.Add(geo);
            }
        }

        public override void Write(BinaryWriter ww)
        {
            OGCBinaryWriter w = new OGCBinaryWriter(ww);
            WriteOGC(w);
            w.WriteAttributes(this);
        }

        /// <summary>
        /// Layout is type code, child count, then each child's own OGC form, which is what ReadOGC
        /// expects.
        /// </summary>
        public override void WriteOGC(OGCBinaryWriter w)
        {
            w.WriteGeometryTypeCode(GeometryCode);
            w.Write(_Objects.Count);
            foreach (Geometry geometry in _Objects)
            {
                geometry.WriteOGC(w);
            }
        }
        /// <summary>
        /// Emptiness depends on child count alone; a collection holding only empty children is not
        /// null.
        /// </summary>
        public override bool IsNull
        {
            get
            {
                return (_Objects.Count == 0);
            }
        }

        /// <summary>
        /// Existing children are discarded only after the keyword and opening parenthesis are
        /// accepted, so a failure before that point leaves them in place.
        /// </summary>
        public override void FromString(StringParser sp)
        {
            // GEOMETRYCOLLECTION: "GEOMETRYCOLLECTION" '(' Geo { ',' Geo } ')'
            if (!sp.PassGeoCode(GeometryType))
            {
                throw new SpatialVUException("Expected '" + GeometryType + "' in Collection representation");
            }
            if (!sp.Pass("("))
            {
                throw new SpatialVUException("Expected '(' after '" + GeometryType + "' in Collection representation");
            }
            _Objects.Clear();
            do
            {
                // An empty code from PeekGeoCode ends the loop before any child is parsed. Control
                // then goes straight to the closing-parenthesis check, which lets an empty list be
                // read.
                if (sp.PeekGeoCode() == "")
                {
                    break;
                }
                // CreateFromParser chooses the child type from its own keyword, so nested
                // collections parse recursively.
                Geometry geo = Geometry.CreateFromParser(sp);
                geo._ParentCollection = this;
                _Objects.Add(geo);
            } while (sp.Pass(","));
            if (!sp.Pass(")"))
            {
                throw new SpatialVUException("Expected ')' in Collection representation");
            }
        }
        /// <summary>
        /// Writes the type name and "(", then the children separated by "," with no spaces, then
        /// ")". An empty collection gives the name followed by "()".
        /// </summary>
        public override void ToStringBuilder(StringBuilder sb)
        {
            sb.Append(GeometryType + "(");
            int n = 0;
            foreach (Geometry g in _Objects)
            {
                if (n > 0)
                {
                    sb.Append(',');
                }

                g.ToStringBuilder(sb);
                n++;
            }
            sb.Append(')');
        }
        /// <summary>
        /// Malformed text surfaces as the SpatialVUException thrown by FromString.
        /// </summary>
        public static GeometryCollection Parse(string s)
        {
            StringParser sp = new StringParser(s);
            GeometryCollection result = new GeometryCollection();
            result.FromString(sp);
            return result;
        }

        /// <summary>
        /// A new empty instance on each access, so a caller that changes it affects no other
        /// caller.
        /// </summary>
        public static GeometryCollection Null
        {
            get
            {
                return new GeometryCollection();
            }
        }
        /// <summary>
        /// Each child is cloned and the constructor links the copies to the new collection, so the
        /// copy shares no children with this one.
        /// </summary>
        public override Geometry Clone()
        {
            List<Geometry> objects = new List<Geometry>();
            foreach (Geometry obj in _Objects)
            {
                objects.Add(obj.Clone());
            }
            GeometryCollection n = new GeometryCollection(objects.ToArray());
            return MakeSame(n);
        }
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            ToStringBuilder(sb);
            return sb.ToString();
        }


        /// <summary>
        /// Bounds are reset and rebuilt from child bounds. The result is false when no child adds a
        /// non-empty box, which includes the empty collection.
        /// </summary>
        public override bool ComputeBounds()
        {
            _Bounds.Empty = true;
            foreach (Geometry g in _Objects)
            {
                _Bounds.UnionWithBox(g.Bounds());
            }
            return !_Bounds.Empty;
        }
        /// <summary>
        /// Returns whether any child was hit; a hidden or unselectable collection hits nothing and
        /// leaves list untouched.
        /// </summary>
        public override bool Hook(double px, double py, PerspectiveTransform tx, double tolerance, HookList list)
        {
            bool hit = false;
            if (Visible && Selectable)
            {
                foreach (Geometry g in _Objects)
                {
                    // hit sits on the right of || so every child's Hook still runs and adds its
                    // entries after an earlier hit.
                    hit = g.Hook(px, py, tx, tolerance, list) || hit;
                }
                if (hit)
                {
                    // Entries naming a direct child are replaced by entries naming the collection,
                    // keeping distance and position, so a pick reports the collection. Entries for
                    // geometries that are not direct children stay as they are.
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (_Objects.Contains(list[i].Geometry))
                        {
                            list[i] = new HookDescriptor(this, list[i].Distance, list[i].HookPosition);
                        }
                    }
                }
            }
            return hit;
        }

        /// <summary>
        /// Every child is detached before the list is emptied.
        /// </summary>
        public void Clear()
        {
            foreach (Geometry g in _Objects)
            {
                g._ParentCollection = null;
            }
            _Objects.Clear();
        }
        /// <summary>
        /// Points are skipped because they add no boundary. A single resulting boundary is returned
        /// on its own rather than wrapped; otherwise the new collection is simplified.
        /// </summary>
        public override Geometry Boundary()
        {
            GeometryCollection gc = new GeometryCollection();
            foreach (Geometry g in _Objects)
            {
                if (g.GeometryCode != GeometryTypeCode.POINT)
                {
                    gc.Add(g.Boundary());
                }
            }
            gc.SRID = _SRID;
            if (gc.Count == 1)
            {
                return MakeSame(gc[0]);
            }
            return gc.Simplify();
        }
        public override void TransformInPlace(AffineTransform tx)
        {
            foreach (Geometry g in _Objects)
            {
                g.TransformInPlace(tx);
            }
            MakeDirty();
        }
        /// <summary>
        /// Works on a clone so this collection is unchanged, and returns the clone's BaseObject.
        /// </summary>
        public override Geometry Transform(AffineTransform tx)
        {
            Geometry clone = Clone();
            clone.TransformInPlace(tx);
            return clone.BaseObject();
        }
        #region Collection Spatial Relations
        /// <summary>
        /// Unweighted mean of child centroids, ignoring child size. Example: centroids (0,0,0) and
        /// (4,2,0) give (2,1,0). An empty collection skips the division and yields a
        /// default-constructed point.
        /// </summary>
        public override Geometry Centroid()
        {
            SPoint3D center = new SPoint3D();
            foreach (Geometry g in _Objects)
            {
                center = center + g.Centroid().UnderlyingPoint;
            }
            if (_Objects.Count > 0)
            {
                center = center / _Objects.Count;
            }
            return MakeSame(new PointZ(center));
        }
        // Set like operations
        public override Geometry Intersection(Geometry rhs)
        {
            // rhs is first brought into this SRID. Each child is intersected on its own and empty
            // pieces are dropped, so an empty result means no child met rhs.
            rhs = rhs.TransformCoordinates(SRID);
            GeometryCollection col = new GeometryCollection();
            foreach (Geometry g in _Objects)
            {
                Geometry g1 = g.Intersection(rhs);
                if (!g1.IsNull)
                {
                    col.Add(g1);
                }
            }
            return MakeSame(col);
        }
        public override Geometry Difference(Geometry rhs)
        {
            // Child-by-child difference in this SRID; pieces that become empty are dropped.
            rhs = rhs.TransformCoordinates(SRID);
            GeometryCollection col = new GeometryCollection();
            foreach (Geometry g in _Objects)
            {
                Geometry g1 = g.Difference(rhs);
                if (!g1.IsNull)
                {
                    col.Add(g1);
                }
            }
            return MakeSame(col);
        }
        public override Geometry Union(Geometry rhs)
        {
            // No overlay is computed: the result holds this collection's children plus rhs.
            // AddRange inserts the existing children without changing their parent link, while rhs
            // is attached to the new collection through Add.
            rhs = rhs.TransformCoordinates(SRID);
            GeometryCollection col = new GeometryCollection();
            col._Objects.AddRange(_Objects);
            col.Add(rhs);
            return MakeSame(col);
        }
        public override Geometry SymmetricDifference(Geometry rhs)
        {
            // Computed child by child against rhs in this SRID, with empty pieces dropped.
            rhs = rhs.TransformCoordinates(SRID);
            GeometryCollection col = new GeometryCollection();
            foreach (Geometry g in _Objects)
            {
                Geometry g1 = g.SymmetricDifference(rhs);
                if (!g1.IsNull)
                {
                    col.Add(g1);
                }
            }
            return MakeSame(col);
        }
        /// <summary>
        /// Every child result is kept, empty ones included.
        /// </summary>
        public override Geometry Buffer(double d)
        {
            GeometryCollection col = new GeometryCollection();
            foreach (Geometry g in _Objects)
            {
                Geometry g1 = g.Buffer(d);
                col.Add(g1);
            }
            return MakeSame(col);
        }
        /// <summary>
        /// When every child's base object exposes 2D vertices, the hull is built from all those
        /// vertices pooled together. The first child without them stops the scan, and the
        /// base-class hull is used instead.
        /// </summary>
        public override Geometry ConvexHull()
        {
            List<SPoint2D> points = new List<SPoint2D>();
            bool found = false;
            foreach (Geometry geo in _Objects)
            {
                IVertexEnumerable2D verts = geo.BaseObject() as IVertexEnumerable2D;
                if (verts == null)
                {
                    found = true;
                    break;
                }
                points.AddRange(verts.Vertices2D);
            }
            if (!found)
            {
                Geometry result = GeometryOps.ConvexHullAsPolyFromPoints(points);
                return MakeSame(result);
            }
            else
            {
                return base.ConvexHull();
            }
        }

        #endregion // Collection Spatial Relations

        #region Spatial Relations
        /// <summary>
        /// Returns 0 when the base comparison fails or the child counts differ, otherwise 1.
        /// </summary>
        public override int Equals(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            if (base.Equals(rhs) == 0)
            {
                return 0;
            }
            if ((rhs as GeometryCollection)._Objects.Count != _Objects.Count)
            {
                return 0;
            }
            return 1;
        }
        public override int Disjoint(Geometry rhs)
        {
            return base.Disjoint(rhs);
        }
        /// <summary>
        /// Returns 1 only when each child either touches rhs or is disjoint from it, and at least
        /// one touches. Example: one touching child and one disjoint child give 1. One touching
        /// child and one overlapping child return 0 at the overlapping one.
        /// </summary>
        public override int Touches(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            int count = 0;
            foreach (Geometry g in _Objects)
            {
                if (g.Touches(rhs) == 1)
                {
                    count++;
                }
                else
                {
                    if (g.Disjoint(rhs) != 1)
                    {
                        return 0;
                    }
                }
            }
            return (count > 0) ? 1 : 0;
        }
        /// <summary>
        /// Evaluated from the other side through rhs.Contains.
        /// </summary>
        public override int Within(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            return rhs.Contains(this);
        }
        /// <summary>
        /// Returns 1 as soon as any child overlaps rhs.
        /// </summary>
        public override int Overlaps(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            foreach (Geometry g in _Objects)
            {
                if (g.Overlaps(rhs) == 1)
                {
                    return 1;
                }
            }
            return 0;
        }
        /// <summary>
        /// Returns 1 when at least one child crosses rhs and no non-crossing child reports Disjoint
        /// as 0.
        /// </summary>
        public override int Crosses(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            int count = 0;
            foreach (Geometry g in _Objects)
            {
                if (g.Crosses(rhs) == 1)
                {
                    count++;
                }
                else
                {
                    if (g.Disjoint(rhs) == 0)
                    {
                        return 0;
                    }
                }
            }
            return (count > 0) ? 1 : 0;
        }
        /// <summary>
        /// Builds the full intersection only to test it for emptiness, so it costs as much as
        /// Intersection.
        /// </summary>
        public override int Intersects(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            Geometry g = Intersection(rhs);
            return (g.IsNull == false) ? 1 : 0;
        }
        /// <summary>
        /// Returns 1 only when a single child contains rhs on its own; an rhs spread across two
        /// children gives 0.
        /// </summary>
        public override int Contains(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            foreach (Geometry g in _Objects)
            {
                if (g.Contains(rhs) == 1)
                {
                    return 1;
                }
            }
            return 0;
        }
        public override int Relate(Geometry rhs, string patternMatrix)
        {
            return base.Relate(rhs, patternMatrix);
        }
        public override string Relation(Geometry rhs)
        {
            return base.Relation(rhs);
        }
        #endregion // Spatial Relations

        #region Metric Relations

        /// <summary>
        /// Minimum of child distances, returning at once when one is 0; an empty collection returns
        /// Double.MaxValue.
        /// </summary>
        public override double Distance(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            double min = Double.MaxValue;
            foreach (Geometry g in _Objects)
            {
                double distance = Math.Min(min, g.BaseObject().Distance(rhs));
                if (distance == 0.0)
                {
                    return distance;
                }
                if (distance < min)
                {
                    min = distance;
                }
            }
            return min;
        }
        #endregion // Metric Relations

        #region Coordinate Geometry

        /// <summary>
        /// Returns this same instance when the SRID already matches, otherwise a new collection.
        /// Before each child is converted, its SRID label is set to the collection's, so it is
        /// treated as being in the collection's system.
        /// </summary>
        public override Geometry TransformCoordinates(int newSrid)
        {
            if (_SRID == newSrid)
            {
                return this;
            }
            var tx = new CoordinateTransformation(_SRID, newSrid);
            var newGeo = new GeometryCollection();
            newGeo._SRID = newSrid;
            foreach (Geometry g in _Objects)
            {
                g.SRID = SRID;
                newGeo._Objects.Add(g.TransformCoordinates(newSrid));
            }
            return newGeo;
        }

        /// <summary>
        /// The collection's SRID is stored before the children are converted, and the geometry is
        /// marked dirty afterwards.
        /// </summary>
        public override void TransformCoordinatesInPlace(int newSrid)
        {
            if (_SRID == newSrid)
            {
                return;
            }
            var tx = new CoordinateTransformation(_SRID, newSrid);
            _SRID = newSrid;
            foreach (Geometry g in _Objects)
            {
                g.TransformCoordinatesInPlace(newSrid);
            }
            MakeDirty();
        }

        /// <summary>
        /// Each child is labelled with the collection's SRID and passed through tx; the copies go
        /// straight into the new list.
        /// </summary>
        public override Geometry TransformCoordinateSystem(CoordinateTransformation tx)
        {
            GeometryCollection newGeo = new GeometryCollection();
            foreach (Geometry g in _Objects)
            {
                g.SRID = SRID;
                newGeo._Objects.Add(g.TransformCoordinateSystem(tx));
            }
            return MakeSame(newGeo);
        }

        public override void TransformCoordinateSystemInPlace(CoordinateTransformation tx)
        {
            // Children are changed in place and the collection is marked dirty afterwards.
            foreach (Geometry g in _Objects)
            {
                g.TransformCoordinateSystemInPlace(tx);
            }
            MakeDirty();
        }

        #endregion // Coordinate Geometry

        #region Algorithms

        /// <summary>
        /// Builds a new collection from the per-child results; this collection is unchanged.
        /// </summary>
        public override Geometry Thin(double tolerance)
        {
            GeometryCollection c = new GeometryCollection();
            foreach (Geometry g in _Objects)
            {
                c.Add(g.Thin(tolerance));
            }
            return MakeSame(c);
        }
        public override Geometry Smooth(double tension = 0, int extraPoints = 10)
        {
            GeometryCollection c = new GeometryCollection();
            foreach (Geometry g in _Objects)
            {
                c.Add(g.Smooth(tension, extraPoints));
            }
            return MakeSame(c);
        }
        /// <summary>
        /// Smooths each child in place.
        /// </summary>
        public override void SmoothInPlace(double tension = 0, int extraPoints = 10)
        {
            foreach (Geometry g in _Objects)
            {
                g.SmoothInPlace(tension, extraPoints);
            }
        }
        public override Geometry Segment(double minSegLength)
        {
            GeometryCollection c = new GeometryCollection();
            foreach (Geometry g in _Objects)
            {
                c.Add(g.Segment(minSegLength));
            }
            return MakeSame(c);
        }
        /// <summary>
        /// Segments each child in place.
        /// </summary>
        public override void SegmentInPlace(double minSegLength)
        {
            foreach (Geometry g in _Objects)
            {
                g.SegmentInPlace(minSegLength);
            }
        }
        #endregion // Algorithms

        #region Surface

        /// <summary>
        /// Lazily flattens the 3D vertices of children that implement IVertexEnumerable, in child
        /// order; other children are skipped.
        /// </summary>
        public IEnumerable<SPoint3D> Vertices
        {
            get
            {
                foreach( Geometry g in _Objects )
                {
                    IVertexEnumerable v = g as IVertexEnumerable;
                    if (v != null)
                    {
                        foreach (SPoint3D pt in v.Vertices)
                        {
                            yield return pt;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Triangulates all children in the plane perpendicular to normal and returns the result as
        /// a TinZ; an empty collection returns an empty TinZ.
        /// </summary>
        public Geometry BuildSurface(SPoint3D normal)
        {
            TinZ surface = new TinZ();
            BoundingBox bbox = BoundingBox.Null;
            Geometry firstOne = null;
            foreach (Geometry g in _Objects)
            {
                if( firstOne == null )
                {
                    firstOne = g;
                }
                bbox.UnionWithBox(g.Bounds());
            }
            if (firstOne == null)
            {
                return surface; // Empty
            }
            surface.Vertices.Bounds = bbox;
            // Plane coordinates are measured from the first child's centroid along the two base
            // vectors derived from normal.
            SPoint3D origin = firstOne.Centroid().UnderlyingPoint;
            SPoint3D xBase, yBase;
            normal.GetBase(out xBase, out yBase);
            List<TinZ.Vertex> verts = new List<TinZ.Vertex>();

            // We need to transform the information into 2d space for Geogram Triangulator
            SPoint3D dif = bbox.Lower - origin;
            // A corner's plane coordinates are the dot products of (corner minus origin) with the
            // base vectors. Example: xBase (1,0,0), yBase (0,1,0) and origin (10,10,0) turn a
            // lower corner (0,0,5) into (-10,-10).
            double lx = dif.Dot(xBase);
            double ly = dif.Dot(yBase);
            dif = bbox.Upper - origin;
            double ux = dif.Dot(xBase);
            double uy = dif.Dot(yBase);
            var bbox2D = new BoundingBox2D(lx, ly, ux, uy).ExpandByFactor(0.2); // Expand to avoid apex problems
            // The structure created here must be released, hence the try/finally that follows.
            IntPtr repTri = TriangulateConstrained(new double[] { bbox2D.Lower.X, bbox2D.Lower.Y, bbox2D.Upper.X, bbox2D.Upper.Y });
            try
            {
                // Add all the geometry
                foreach (Geometry g in _Objects)
                {
                    AddGeometryToTriangulation(surface, verts, ref xBase, ref yBase, ref origin, repTri, g);
                }

                // Remove exterior triangles
                if( Count == 1 )
                {
                    // Exterior triangles are removed only when the collection has exactly one
                    // child and it is a polygon or multipolygon. With more children or any other
                    // type, every triangle inside the box is kept.
                    switch( this[0].GeometryCode )
                    {
                        case GeometryTypeCode.POLYGON_Z:
                        case GeometryTypeCode.POLYGON:
                        case GeometryTypeCode.MULTIPOLYGON_Z:
                        case GeometryTypeCode.MULTIPOLYGON:
                            TriangulateConstrainedRemoveExteriorTriangles(repTri);
                            break;

                    }
                }

                // Build tri vertices
                int count = TriangulateConstrainedFullFacetCount(repTri);
                // Room for three vertex indices per facet.
                int[] resultGeos = new int[count * 3];
                TriangulateConstrainedFacets(repTri, count * 3, resultGeos);
                for (int i = 0; i < count; i++)
                {
                    // Native indices are shifted down by 4 to index verts, which lists vertices in
                    // the order their points were sent. A facet with any index below 4 is skipped.
                    // Example: indices 4, 5 and 9 map to verts[0], verts[1] and verts[5].
                    int v1 = resultGeos[3 * i] - 4;
                    int v2 = resultGeos[3 * i + 1] - 4;
                    int v3 = resultGeos[3 * i + 2] - 4;
                    if (v1 >= 0 && v2 >= 0 && v3 >= 0)
                    {
                        surface.TryAddFacet(verts[v1], verts[v2], verts[v3]);
                    }
                }
            }
            finally
            {
                // Runs even when adding geometry or reading facets throws.
                TriangulateConstrainedRelease(repTri);
            }
            return surface;
        }
        /// <summary>
        /// Dispatches on the base object's concrete type, with Z types tested before their plain
        /// counterparts. Collections recurse, arcs become line strings and ellipses become polygons
        /// that are dispatched again. A type matched by no branch adds nothing.
        /// </summary>
        public static void AddGeometryToTriangulation(TinZ rc, List<TinZ.Vertex> verts, ref SPoint3D xBase, ref SPoint3D yBase, ref SPoint3D origin, IntPtr triang, Geometry geo)
        {
            geo = geo.BaseObject();
            GeometryCollection gc = geo as GeometryCollection;
            if (gc != null)
            {
                foreach (Geometry g1 in gc.Objects)
                {
                    GeometryCollection.AddGeometryToTriangulation(rc, verts, ref xBase, ref yBase, ref origin, triang, g1);
                }
                return;
            }
            LineStringZ lineString = geo as LineStringZ;
            if (lineString != null)
            {
                AddLinestringToTriangulation(rc, verts, ref xBase, ref yBase, ref origin, triang, lineString, false, false);
                return;
            }
            PolygonZ polygon = geo as PolygonZ;
            if (polygon != null)
            {
                // The exterior ring goes in as a closed ring; interior rings are also closed and
                // are passed with reverse set.
                AddLinestringToTriangulation(rc, verts, ref xBase, ref yBase, ref origin, triang, polygon._ExteriorRing, false, true);
                foreach (LineStringZ ls in polygon.InteriorRings)
                {
                    AddLinestringToTriangulation(rc, verts, ref xBase, ref yBase, ref origin, triang, ls, true, true);
                }
                return;
            }
            PointZ pointZ = geo as PointZ;
            if (pointZ != null)
            {
                AddVertexToTriangulation(rc, verts, ref xBase, ref yBase, ref origin, triang, pointZ.UnderlyingPoint);
                return;
            }
            TinZ tinSurface = geo as TinZ;
            if( tinSurface != null )
            {
                // Marks are cleared first so marks left from earlier use of the TIN do not cause
                // edges to be skipped.
                foreach( TinZ.Edge e in tinSurface.Edges )
                {
                    e.Marked = false;
                }

                foreach (TinZ.Edge e in tinSurface.Edges)
                {
                    if (!e.Marked)
                    {
                        // An edge and its twin Other are marked together, so a shared edge is sent
                        // once as a two-point closed constraint.
                        e.Marked = true;
                        if (e.Other != null)
                        {
                            e.Other.Marked = true;
                        }
                        AddLinestringToTriangulation(rc, verts, ref xBase, ref yBase, ref origin, triang, new LineStringZ(new SPoint3D[] { e.Vertex1.Position, e.Vertex2.Position }), false, true);
                    }
                }
                return;
            }
            LineString linestring = geo as LineString;
            if (linestring != null)
            {
                AddLinestringToTriangulation(rc, verts, ref xBase, ref yBase, ref origin, triang, linestring, false, false);
                return;
            }
            Polygon poly = geo as Polygon;
            if (poly != null)
            {
                AddLinestringToTriangulation(rc, verts, ref xBase, ref yBase, ref origin, triang, poly._ExteriorRing, false, true);
                foreach (LineString ls in poly.InteriorRings)
                {
                    AddLinestringToTriangulation(rc, verts, ref xBase, ref yBase, ref origin, triang, ls, true, true);
                }
                return;
            }
            Point point = geo as Point;
            if (point != null)
            {
                AddVertexToTriangulation(rc, verts, ref xBase, ref yBase, ref origin, triang, point.UnderlyingPoint);
                return;
            }
            GeometryCollection gc2d = geo as GeometryCollection;
            if (gc2d != null)
            {
                foreach (Geometry g1 in gc2d.Objects)
                {
                    GeometryCollection.AddGeometryToTriangulation(rc, verts, ref xBase, ref yBase, ref origin, triang, g1);
                }
                return;
            }
            ArcZ arcz = geo as ArcZ;
            if (arcz != null)
            {
                // Arcs are turned into line strings before being added.
                AddLinestringToTriangulation(rc, verts, ref xBase, ref yBase, ref origin, triang, arcz.ToLineString() as LineStringZ, false, false);
                return;
            }
            Arc arc = geo as Arc;
            if (arc != null)
            {
                AddLinestringToTriangulation(rc, verts, ref xBase, ref yBase, ref origin, triang, arc.ToLineString() as LineString, false, false);
                return;
            }
            Ellipse ellipse = geo as Ellipse;
            if (ellipse != null)
            {
                AddGeometryToTriangulation(rc, verts, ref xBase, ref yBase, ref origin, triang, ellipse.ToPolygon());
            }
        }

        /// <summary>
        /// Tag acts as a sent marker. When Add returns a vertex whose Tag is null, it is tagged 0,
        /// appended to verts and its plane coordinates are sent. An already tagged vertex is not
        /// sent again, which keeps verts in step with the native point order.
        /// </summary>
        static private TinZ.Vertex AddVertexToTriangulation(TinZ surface, List<TinZ.Vertex> verts, ref SPoint3D xBase, ref SPoint3D yBase, ref SPoint3D origin, IntPtr triang, SPoint3D pt)
        {
            TinZ.Vertex v = surface.Vertices.Add(pt);
            if (v.Tag == null)
            {
                v.Tag = 0;
                verts.Add(v);
                TriangulateConstrainedAddPoints(triang, 1, new double[] { xBase.Dot(pt - origin), yBase.Dot(pt - origin) });
            }
            return v;
        }

        /// <summary>
        /// Yields the vertices in stored order.
        /// </summary>
        static private IEnumerable<SPoint3D> LinestringVertices(SPoint3D xBase, SPoint3D yBase, LineStringZ lineString, bool reverse)
        {
            foreach (SPoint3D pt in lineString.Vertices)
            {
                yield return pt;
            }
        }
        static private IEnumerable<SPoint3D> LinestringVertices(SPoint3D xBase, SPoint3D yBase, LineString lineString, bool reverse)
        {
            foreach (SPoint3D pt in lineString.Vertices)
            {
                yield return pt;
            }
        }

        /// <summary>
        /// Sends the plane coordinates of vertices not yet tagged as one ring or open line, with a
        /// pair count of allPoints.Count / 2. A vertex that comes back already tagged, such as one
        /// shared with an earlier geometry, is left out of the points sent.
        /// </summary>
        static private void AddLinestringToTriangulation(TinZ surface, List<TinZ.Vertex> verts, ref SPoint3D xBase, ref SPoint3D yBase, ref SPoint3D origin, IntPtr triang, LineStringZ lineString, bool reverse, bool isClosed)
        {
            // Maintain the list of the vertices
            List<double> allPoints = new List<double>();
            foreach (SPoint3D pt in LinestringVertices(xBase, yBase, lineString, reverse))
            {
                TinZ.Vertex v = surface.Vertices.Add(pt);
                if (v.Tag == null)
                {
                    v.Tag = 0;
                    verts.Add(v);
                    allPoints.Add(xBase.Dot(pt - origin));
                    allPoints.Add(yBase.Dot(pt - origin));
                }
            }
            if (!isClosed)
            {
                // An open line whose own IsClosed reports nonzero is sent as a ring.
                isClosed = lineString.IsClosed() != 0;
            }
            if (isClosed)
            {
                TriangulateConstrainedAddRing(triang, allPoints.Count / 2, allPoints.ToArray());
            }
            else
            {
                TriangulateConstrainedAddLinestring(triang, allPoints.Count / 2, allPoints.ToArray());
            }
        }

        /// <summary>
        /// Same as the LineStringZ overload, except isClosed is used exactly as passed.
        /// </summary>
        static private void AddLinestringToTriangulation(TinZ surface, List<TinZ.Vertex> verts, ref SPoint3D xBase, ref SPoint3D yBase, ref SPoint3D origin, IntPtr triang, LineString lineString, bool reverse, bool isClosed)
        {
            // Maintain the list of the vertices
            List<double> allPoints = new List<double>();
            foreach (SPoint3D pt in LinestringVertices(xBase, yBase, lineString, reverse))
            {
                TinZ.Vertex v = surface.Vertices.Add(pt);
                if (v.Tag == null)
                {
                    v.Tag = 0;
                    verts.Add(v);
                    allPoints.Add(xBase.Dot(pt - origin));
                    allPoints.Add(yBase.Dot(pt - origin));
                }
            }
            if (isClosed)
            {
                TriangulateConstrainedAddRing(triang, allPoints.Count / 2, allPoints.ToArray());
            }
            else
            {
                TriangulateConstrainedAddLinestring(triang, allPoints.Count / 2, allPoints.ToArray());
            }
        }

        #endregion // Surface

        #region Projection

        /// <summary>
        /// Child projections go straight into the new list.
        /// </summary>
        public override Geometry Project2D()
        {
            GeometryCollection geo = new GeometryCollection();
            foreach (Geometry g in _Objects)
            {
                geo._Objects.Add(g.Project2D());
            }
            return MakeSame(geo);
        }
        public override Geometry Project3D()
        {
            GeometryCollection geo = new GeometryCollection();
            foreach (Geometry g in _Objects)
            {
                geo._Objects.Add(g.Project3D());
            }
            return MakeSame(geo);
        }
        /// <summary>
        /// Each child is extruded with the same settings and the resulting collection is
        /// simplified.
        /// </summary>
        public override Geometry Extrude(SPoint3D dir, double downWards, double upWards, bool closeTop, bool closeBottom)
        {
            GeometryCollection geo = new GeometryCollection();
            foreach (Geometry g in _Objects)
            {
                geo.Add(g.Extrude(dir, downWards, upWards, closeTop, closeBottom));
            }
            return geo.Simplify();
        }


        #endregion // Projection
        #region Validation 
        /// <summary>
        /// True when every child is valid; an empty collection is valid.
        /// </summary>
        public override bool IsValid()
        {
            foreach (Geometry g in _Objects)
            {
                if (!g.IsValid())
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Returns 1 unless some child reports 0; an empty collection returns 1.
        /// </summary>
        public override int IsClosed()
        {
            foreach (Geometry g in _Objects)
            {
                if (g.IsClosed() == 0)
                {
                    return 0;
                }
            }
            return 1;
        }
        public override void Validate()
        {
            foreach (Geometry g in _Objects)
            {
                g.Validate();
            }
        }
        #endregion // Validation 

        #region GeoJSON

        /// <summary>
        /// Embeds each child's own GeoJSON in a geometries array, separated by ", " and a newline.
        /// </summary>
        public override string ToGeoJSON()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append('{');
            sb.Append(Environment.NewLine);
            sb.Append("\"type\": \"GeometryCollection\",");
            sb.Append(Environment.NewLine);
            sb.Append("\"geometries\": [ ");
            bool first = true;
            foreach (Geometry g in _Objects)
            {
                if (!first)
                {
                    sb.Append(", ");
                }
                else
                {
                    first = false;
                }
                sb.Append(Environment.NewLine);
                sb.Append(g.ToGeoJSON());
            }
            sb.Append(" ]");
            sb.Append(Environment.NewLine);
            sb.Append('}');
            return sb.ToString();
        }
        /// <summary>
        /// Emits one Feature per child with its geometry, plus properties taken from the DataRow in
        /// its Tag. A child whose Tag is not a DataRow gets an empty properties object.
        /// </summary>
        public string ToGeoJSONFeatureCollection()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append('{');
            sb.Append(Environment.NewLine);
            sb.Append("\"type\": \"FeatureCollection\",");
            sb.Append(Environment.NewLine);
            sb.Append("\"features\": [ ");
            bool first = true;
            foreach (Geometry g in _Objects)
            {
                if (!first)
                {
                    sb.Append(", ");
                }
                else
                {
                    first = false;
                }
                sb.Append(Environment.NewLine);
                sb.Append("{ \"type\": \"Feature\",");
                sb.Append(Environment.NewLine);
                sb.Append("\"geometry\": ");
                sb.Append(g.ToGeoJSON());
                sb.Append(',');
                sb.Append(Environment.NewLine);
                sb.Append("\"properties\": { ");
                DataRow row = (g.Tag as DataRow);
                bool first2 = true;
                if (row != null)
                {
                    foreach (DataColumn dc in row.Table.Columns)
                    {
                        // Geometry-typed columns are left out of the properties. Every other value
                        // is written as an escaped JSON string through ToString.
                        if (dc.DataType == typeof(Spatial.SqlServer.Geometry))
                        {
                            continue;
                        }
                        if (!first2)
                        {
                            sb.Append(',');
                        }
                        else
                        {
                            first2 = false;
                        }
                        sb.Append(Environment.NewLine);
                        sb.Append('"');
                        sb.Append(EscapeJsonString(dc.ColumnName));
                        sb.Append("\" : \"");
                        sb.Append(EscapeJsonString(Convert.ToString(row[dc])));
                        sb.Append('"');
                    }
                }
                sb.Append(Environment.NewLine);
                sb.Append('}');
                sb.Append(Environment.NewLine);
                sb.Append('}');
            }
            sb.Append(" ]");
            sb.Append(Environment.NewLine);
            sb.Append('}');
            return sb.ToString();
        }
        private static string EscapeJsonString(string s)
        {
            if (s == null)
            {
                return string.Empty;
            }
            StringBuilder e = new StringBuilder(s.Length);
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': e.Append("\\\""); break;
                    case '\\': e.Append("\\\\"); break;
                    case '\n': e.Append("\\n"); break;
                    case '\r': e.Append("\\r"); break;
                    case '\t': e.Append("\\t"); break;
                    case '\b': e.Append("\\b"); break;
                    case '\f': e.Append("\\f"); break;
                    default:
                        if (c < 0x20)
                        {
                            e.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            e.Append(c);
                        }
                        break;
                }
            }
            return e.ToString();
        }
        #endregion // GeoJSON

        #region Conversions
        /// <summary>
        /// Joins the vertices of all children into one LineStringZ in child order. A child exposing
        /// 3D vertices sets hasZ, and 2D-only vertices are lifted with Project3D.
        /// </summary>
        public override Geometry ToLineString()
        {
            LineStringZ retV = new LineStringZ();
            bool hasZ = false;
            foreach (Geometry geo in _Objects)
            {
                geo.ToLineString();
                if (geo != Geometry.Null)
                {
                    IVertexEnumerable vert = geo as IVertexEnumerable;
                    if (vert != null)
                    {
                        hasZ = true;
                        retV.VertexList.AddRange(vert.Vertices);
                    }
                    else
                    {
                        IVertexEnumerable2D vert2 = geo as IVertexEnumerable2D;
                        if (vert2 != null)
                        {
                            foreach (SPoint2D pt2 in vert2.Vertices2D)
                            {
                                retV.VertexList.Add(pt2.Project3D());
                            }
                        }
                    }
                }
            }
            // The joined list is filtered with the 3D tolerance. When no child supplied 3D
            // vertices, the result is projected back to 2D.
            retV.FilterDistanceInPlace(Parameters.TheParameters.TOLERANCE3D);
            if (!hasZ)
            {
                return MakeSame(retV.Project2D());
            }
            return MakeSame(retV);
        }
        #endregion // Conversions
    }
}
