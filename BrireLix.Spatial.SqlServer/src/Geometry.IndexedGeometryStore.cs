/*
 * Finds the stored entries whose grid cells overlap a query box and yields each geometry's Tag, or
 * the geometry itself when its Tag is null. A search stamp marks visited entries, so an entry
 * listed in several cells is returned once per search.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    public partial class IndexedGeometryStore
    {
        public IEnumerable<object> SelectIntersecting(BoundingBox location)
        {
            Int64 nSearch;
            Int32 nCellMinX, nCellMinY, nCellMinZ, nCellMaxX, nCellMaxY, nCellMaxZ;

            // A box that misses the stored bounds yields nothing and leaves the stamp unchanged.
            if (!location.Intersects(this.actualBounds))
                yield break;

            // The stamp is raised when enumeration starts, not when the method is called.
            nSearch = ++this.entryStamp;
            this.GetCellRange(location, out nCellMinX, out nCellMinY, out nCellMinZ, out nCellMaxX, out nCellMaxY, out nCellMaxZ);

            for (Int32 x = nCellMinX; x <= nCellMaxX; x++)
            {
                for (Int32 y = nCellMinY; y <= nCellMaxY; y++)
                {
                    for (Int32 z = nCellMinZ; z <= nCellMaxZ; z++)
                    {
                        // Cells may be null, and are then skipped.
                        List<CellEntry> items = this.cells[x, y, z];
                        if (items != null)
                        {
                            for (Int32 i = 0; i < items.Count; i++)
                            {
                                if (items[i].sequence == nSearch)
                                    continue;

                                items[i].sequence = nSearch;

                                Geometry geometry = items[i].GetGeometry();

                                if (geometry.Tag != null)
                                    yield return geometry.Tag;
                                else
                                    yield return geometry;
                            }
                        }
                    }
                }
            }
        }
    }
}
