/*
 * Buckets tagged geometries into a fixed 3D grid of cells spanning a given extent, so a box query
 * scans only the cells the box covers. Adding an item puts it in a master list and in every cell
 * its bounding box spans, and removal undoes both. Coordinates outside the extent are clamped to
 * the edge cells. A query first rejects boxes missing the union of all added bounds, then walks
 * the covered cells, using a per-query stamp on each item so one spanning several cells is yielded
 * once.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Tag is the type of the user value carried by each TaggedGeometry; the grid only indexes the
    /// geometry.
    /// </summary>
    public class GeometryIndexer<Tag>
    {

        #region Instance Variables


        /// <summary>
        /// Cell lists are created lazily by _Add, so any cell may be null and every reader checks
        /// for that.
        /// </summary>
        private List<TaggedGeometry>[ , , ] _indx;
        /// <summary>
        /// Fixed extent that the grid divides evenly; it is set once and drives every cell index
        /// computation.
        /// </summary>
        private BoundingBox _TotExtent;
        /// <summary>
        /// Union of the bounds of everything added since the last Clear; Remove does not shrink it.
        /// </summary>
        private BoundingBox _ActualBounds;
        /// <summary>
        /// Counter bumped once per TouchingBounds enumeration and stamped onto items to skip
        /// repeats across cells.
        /// </summary>
        private long _Sentinal;
        private List<TaggedGeometry> _AllTags = new List<TaggedGeometry>();

        #endregion //Instance Variables

        #region Constructors

        /// <summary>
        /// nx, ny and nz set the number of cells along each axis of bounds.
        /// </summary>
        public GeometryIndexer(BoundingBox bounds, int nx, int ny, int nz)
        {
            _TotExtent = bounds;
            _indx = new List<TaggedGeometry>[nx, ny, nz];
        }

        #endregion //Constructors

        public void Clear()
        {
            _ActualBounds.Empty = true;
            _AllTags.Clear();
            // Keeps the grid dimensions but drops every cell list.
            _indx = new List<TaggedGeometry>[_indx.GetLength(0), _indx.GetLength(1), _indx.GetLength(2)];


        }

        private void _Add(TaggedGeometry tg)
        {
            var curBox = tg.Geometry.Bounds();
            _ActualBounds.UnionWithBox(curBox);
            int ixMin;
            int ixMax;
            int iyMin;
            int iyMax;
            int izMin;
            int izMax;
            // The box's lower and upper corners map to inclusive cell ranges, and each cell in
            // that block receives the item.
            Coords(curBox, out ixMin, out iyMin, out izMin, out ixMax, out iyMax, out izMax);

            for (int ix = ixMin; ix <= ixMax; ix++)
            {
                for (int iy = iyMin; iy <= iyMax; iy++)
                {
                    for (int iz = izMin; iz <= izMax; iz++)
                    {
                        var curArr = _indx[ix, iy, iz];
                        if (curArr == null)
                        {
                            curArr = new List<TaggedGeometry>();
                            _indx[ix, iy, iz] = curArr;
                        }
                        curArr.Add(tg);
                    }
                }
            }

        }

        private void _Remove(TaggedGeometry tg)
        {
            int ixMin, iyMin, izMin, ixMax, iyMax, izMax;

            // Cells are recomputed from the geometry's current bounds, so they match the cells
            // _Add filled only if those bounds are unchanged since adding.
            Coords(tg.Geometry.Bounds(), out ixMin, out iyMin, out izMin, out ixMax, out iyMax, out izMax);

            for (int ix = ixMin; ix <= ixMax; ix++)
            {

                for (int iy = iyMin; iy <= iyMax; iy++)
                {

                    for (int iz = izMin; iz <= izMax; iz++)
                    {
                        var curArr = _indx[ix, iy, iz];
                        if (curArr != null)
                            curArr.Remove(tg);

                    }
                }
            }

        }

        public void Add(TaggedGeometry tg)
        {
            _AllTags.Add(tg);
            _Add(tg);
        }

        public TaggedGeometry Add(Tag tag, Geometry geo)
        {
            TaggedGeometry tg = new TaggedGeometry(geo, tag);
            Add(tg);
            return tg;
        }


        public void Remove(TaggedGeometry tg)
        {
            _Remove(tg);
            _AllTags.Remove(tg);
        }

        public IList<TaggedGeometry> TaggedGeometries => _AllTags;
        public BoundingBox ActualBounds => _ActualBounds;

        /// <summary>
        /// Maps one coordinate to a cell index in [0, cnt-1]: with min 0, max 10, cnt 4, 7.5 gives
        /// floor(3.0) = 3, 2.4 gives 0, -1 clamps to 0 and 10 clamps to 3.
        /// </summary>
        public void Coords(double xVal, double min, double max, int cnt, out int x) 
        {
            if (xVal < min)
                x = 0;
            else if (xVal >= max)
                x = cnt -1;
            else
                x = (int) Math.Floor((xVal - min) / (max - min) * cnt);
            // Guards against the floor landing on cnt when xVal is just below max.
            if (x >= cnt)
                x = cnt - 1;
        }
        public void Coords(SPoint3D pt, out int x, out int y, out int z)
        {
            Coords(pt.X, _TotExtent.Lower.X, _TotExtent.Upper.X, _indx.GetLength(0), out x);
            Coords(pt.Y, _TotExtent.Lower.Y, _TotExtent.Upper.Y, _indx.GetLength(1), out y);
            Coords(pt.Z, _TotExtent.Lower.Z, _TotExtent.Upper.Z, _indx.GetLength(2), out z);

        }


        public void Coords(BoundingBox bounds, out int xMin, out int yMin, out int zMin, out int xMax, out int yMax, out int zMax)
        {
            Coords(bounds.Lower, out xMin, out yMin, out zMin);
            Coords(bounds.Upper, out xMax, out yMax, out zMax);
        }


        public void Coords(double xMin, double yMin, double zMin, double xmax, double yMax, double zMax, out int ixMin, out int iyMin, out int izMin, out int ixMax, out int iyMax, out int izMax)
        {
            Coords(xMin, yMin, zMin, out ixMin, out iyMin, out izMin);
            Coords(xmax, yMax, zMax, out ixMax, out iyMax, out izMax);
        }

        public void Coords(double x, double y, double z, out int ix, out int iy, out int iz)
        {
            Coords(x, _TotExtent.Lower.X, _TotExtent.Upper.X, _indx.GetLength(0), out ix);
            Coords(y, _TotExtent.Lower.Y, _TotExtent.Upper.Y, _indx.GetLength(1), out iy);
            Coords(z, _TotExtent.Lower.Z, _TotExtent.Upper.Z, _indx.GetLength(2), out iz);
        }



        /// <summary>
        /// Yields candidates from covered cells, not exact intersections, and runs lazily, so the
        /// stamp is bumped only when enumeration starts.
        /// </summary>
        public IEnumerable<TaggedGeometry> TouchingBounds(BoundingBox bounds)
        {
            if (bounds.Intersects(_ActualBounds))
            {

                _Sentinal++;
                long curSentinal = _Sentinal;

                int ixMin;
                int iyMin;
                int ixMax;
                int izMin;
                int iyMax;
                int izMax;
                Coords(bounds, out ixMin, out iyMin, out izMin, out ixMax, out iyMax, out izMax);

                for (int ix = ixMin; ix <= ixMax; ix++)
                {
                    for (int iy = iyMin; iy <= iyMax; iy++)
                    {
                        for (int iz = izMin; iz <= izMax; iz++)
                        {
                            var curArr = _indx[ix, iy, iz];
                            if (curArr != null)
                            {
                                for (var cur = 0; cur < curArr.Count; cur++)
                                {
                                    var item = curArr[cur];
                                    // An item spanning several cells is met once per cell; the
                                    // stamp from this query lets only its first visit through.
                                    if (item.Sentinal != curSentinal)
                                    {
                                        item.Sentinal = curSentinal;
                                        yield return item;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sentinal is the stamp TouchingBounds writes; Tag and Geometry are fixed at construction.
        /// </summary>
        public class TaggedGeometry
        {
            private Tag _Tag;
            private Geometry _Geo;
            private Geometry _Remainder;
            public TaggedGeometry(Geometry geo, Tag tag)
            {
                _Geo = geo;
                _Tag = tag;
            }

            public long Sentinal;

            public Tag Tag => _Tag;

            public Geometry Geometry => _Geo;

            public Geometry Remainder
            {
                get { return _Remainder; }
                set { _Remainder = value; }
            }
        }

    }
}
