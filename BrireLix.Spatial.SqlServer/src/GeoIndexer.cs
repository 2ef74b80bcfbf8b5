/*
 * Buckets geometries into a fixed 3D grid of cells over a given box, so that box queries scan only
 * the cells they overlap. Each added item is appended to every cell its bounds overlap, with
 * coordinates outside the grid clamped to the edge cells, and a running union of the added bounds
 * is kept. TouchingBounds walks the cells under a query box and writes a per-query stamp into each
 * GeoItem, so an item listed in several cells comes out once. Removal recomputes the cells from
 * the geometry's current bounds, so those bounds must match the ones seen at Add.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace BrireLix.Spatial.SqlServer
{
    public partial class GeoIndexer
    {
        /// <summary>
        /// Pairs a geometry with a stamp that TouchingBounds overwrites; a new item's stamp is 0,
        /// below the first query's stamp of 1, so the first query returns it.
        /// </summary>
        public class GeoItem
        {
            Geometry geometry;
            public long Sentinal;

            public GeoItem(Geometry geo)
            {
                geometry = geo;
            }
            public Geometry Geometry
            {
                get { return geometry; }
            }
        }

        /// <summary>
        /// One list per cell, indexed [x, y, z]; a slot stays null until an item first lands in
        /// that cell, and an item sits in the list of every cell its bounds overlap.
        /// </summary>
        List<GeoItem>[,,] cells;

        int cellCountX;
        int cellCountY;
        int cellCountZ;

        /// <summary>
        /// gridBounds fixes the mapping from coordinates to cell indices; occupiedBounds is the
        /// union of the bounds of items added since the last Clear, and removal does not shrink it.
        /// </summary>
        BoundingBox gridBounds;
        BoundingBox occupiedBounds;

        /// <summary>
        /// Incremented once per TouchingBounds enumeration; an item whose Sentinal is lower has not
        /// yet been returned by the current enumeration.
        /// </summary>
        long changeStamp = 0;

        public GeoIndexer(BoundingBox bounds, int nx, int ny, int nz)
        {
            gridBounds = bounds;
            cells = new List<GeoItem>[nx, ny, nz];
            cellCountX = nx;
            cellCountY = ny;
            cellCountZ = nz;
        }



        public void Clear()
        {
            // Keeps the grid size and bounds but drops every cell list, so all items are forgotten
            // at once.
            occupiedBounds.Empty = true;
            cells = new List<GeoItem>[cellCountX, cellCountY, cellCountZ];
        }

        void AddItemToCells(GeoItem a)
        {
            int xi;
            int yi;
            int zi;

            List<GeoItem> b;

            Geometry g = a.Geometry;

            BoundingBox tmp = g.Bounds();

            occupiedBounds.UnionWithBox(tmp);

            int minX, maxX, minY, maxY, minZ, maxZ;

            // Ranges are inclusive, and parts of a box lying past the grid are clamped, so edge
            // cells also collect everything outside the grid.
            Coords(tmp, out minX, out minY, out minZ, out maxX, out maxY, out maxZ);

            for (xi = minX; xi <= maxX; xi++)
            {
                for (yi = minY; yi <= maxY; yi++)
                {
                    for (zi = minZ; zi <= maxZ; zi++)
                    {
                        b = cells[xi, yi, zi];
                        if (b == null)
                        {
                            b = new List<GeoItem>();
                            cells[xi, yi, zi] = b;
                        }

                        // Adding the same item twice lists it twice per cell; TouchingBounds still
                        // yields it once per query.
                        b.Add(a);
                    }
                }
            }
        }

        void RemoveItemFromCells(GeoItem a)
        {
            int xi;
            int yi;
            int zi;

            List<GeoItem> b;

            Geometry g = a.Geometry;

            int minX, maxX, minY, maxY, minZ, maxZ;

            // Uses the geometry's current bounds; if they changed after Add, other cells are
            // visited and the item stays listed in its old cells.
            Coords(g.Bounds(), out minX, out minY, out minZ, out maxX, out maxY, out maxZ);

            for (xi = minX; xi <= maxX; xi++)
            {
                for (yi = minY; yi <= maxY; yi++)
                {
                    for (zi = minZ; zi <= maxZ; zi++)
                    {
                        b = cells[xi, yi, zi];

                        if (b != null)
                        {
                            // List.Remove drops only the first occurrence, and GeoItem does not
                            // override Equals here, so the match is by reference.
                            b.Remove(a);
                        }
                    }
                }
            }
        }

        void RemoveGeometryFromCells(Geometry a)
        {
            int i, xi, yi, zi;

            List<GeoItem> b;

            int minX, maxX, minY, maxY, minZ, maxZ;

            Coords(a.Bounds(), out minX, out minY, out minZ, out maxX, out maxY, out maxZ);

            for (xi = minX; xi <= maxX; xi++)
            {
                for (yi = minY; yi <= maxY; yi++)
                {
                    for (zi = minZ; zi <= maxZ; zi++)
                    {
                        b = cells[xi, yi, zi];

                        if (b != null)
                        {
                            for (i = 0; i < b.Count; i++)
                            {
                                // Casting to object forces a reference comparison that bypasses
                                // any == overload on Geometry; only the first match in each cell
                                // is removed.
                                if ((object)b[i].Geometry == (object)a)
                                {
                                    b.RemoveAt(i);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        public void Add(GeoItem it)
        { AddItemToCells(it); }

        public GeoItem Add(Geometry geo)
        {
            GeoItem gi = new GeoItem(geo);
            Add(gi);
            return gi;
        }

        public void Remove(GeoItem it)
        {
            RemoveItemFromCells(it);
        }

        public void Remove(Geometry it)
        { RemoveGeometryFromCells(it); }

        public void Trim()
        {
            List<GeoItem>[,,] l = cells;

            int i;
            int j;
            int k;

            List<GeoItem> b;

            // Walks every cell, not just occupied ones; TrimExcess only shrinks capacity, so
            // emptied lists stay allocated.
            int xMax = l.GetUpperBound(0);
            int yMax = l.GetUpperBound(1);
            int zMax = l.GetUpperBound(2);

            for (i = l.GetLowerBound(0); i <= xMax; i++)
            {
                for (j = l.GetLowerBound(1); j <= yMax; j++)
                {
                    for (k = l.GetLowerBound(2); k <= zMax; k++)
                    {
                        b = l[i, j, k];

                        if (b != null)
                        {
                            b.TrimExcess();
                        }
                    }
                }
            }
        }

        public BoundingBox ActualBounds
        {
            get { return occupiedBounds; }
        }

        /// <summary>
        /// Maps one coordinate to a cell index by its fraction of [min, max), clamped to [0, cnt -
        /// 1]. Example: min 0, max 10, cnt 5 and xVal 3.7 give temp 0.37 and floor(1.85) = 1; xVal
        /// 10 gives 4 and xVal -2 gives 0.
        /// </summary>
        public void Coords(double xVal, double min, double max, int cnt, out int x)
        {
            if (xVal < min)
            {
                x = 0;
            }
            else if (xVal >= max)
            {
                x = cnt - 1;
            }
            else
            {
                // When max equals min, every value takes one of the first two branches, so this
                // division never sees a zero width.
                double temp = (xVal - min) / (max - min);

                x = (int)Math.Floor(temp * cnt);
            }

            if (x >= cnt)
                x = cnt - 1;

            if (x < 0)
                x = 0;
        }

        public void Coords(SPoint3D pt, out int x, out int y, out int z)
        {
            Coords(pt.X, gridBounds.Lower.X, gridBounds.Upper.X, cellCountX, out x);
            Coords(pt.Y, gridBounds.Lower.Y, gridBounds.Upper.Y, cellCountY, out y);
            Coords(pt.Z, gridBounds.Lower.Z, gridBounds.Upper.Z, cellCountZ, out z);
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
            Coords(x, gridBounds.Lower.X, gridBounds.Upper.X, cellCountX, out ix);
            Coords(y, gridBounds.Lower.Y, gridBounds.Upper.Y, cellCountY, out iy);
            Coords(z, gridBounds.Lower.Z, gridBounds.Upper.Z, cellCountZ, out iz);
        }

        /// <summary>
        /// Lazy: the stamp is taken when enumeration starts, and each GeoItem is marked as it is
        /// yielded. Example: an item with Sentinal 3 meets stamp 4, is set to 4 and yielded; its
        /// copies in other cells then test 4 &lt; 4, which is false, and are skipped.
        /// </summary>
        public IEnumerable<Geometry> TouchingBounds(BoundingBox bounds)
        {
            int x;
            int y;
            int z;

            int maxx;
            int maxy;
            int maxz;

            int miny;
            int minz;

            List<GeoItem> l;

            Coords(bounds, out x, out miny, out minz, out maxx, out maxy, out maxz);

            //tricks with overruns
            long last = unchecked(++changeStamp);

            for (; x <= maxx; x++)
            {
                for (y = miny; y <= maxy; y++)
                {
                    for (z = minz; z <= maxz; z++)
                    {
                        l = cells[x, y, z];

                        if (l != null)
                        {
                            foreach (GeoItem gi in l)
                            {
                                long val = gi.Sentinal;

                                if (val < last)
                                {
                                    gi.Sentinal = last;

                                    yield return gi.Geometry;
                                }
                            }
                        }
                    }
                }
            }
        }

    }
}
