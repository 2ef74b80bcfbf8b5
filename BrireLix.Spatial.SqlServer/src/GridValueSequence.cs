using System.Collections.Generic;
using BrireLix.Spatial.SqlServer;

sealed partial class GridValueSequence {
    /// <summary>
    /// Enumerates every value stored in the grid cells covered by the box
    /// </summary>
    public IEnumerable<object> Query(BoundingBox2D box) {
        int minX, minY, maxX, maxY;
        // The box is turned into an inclusive cell range, so both end cells are visited.
        GetCellRange(box, out minX, out minY, out maxX, out maxY);
        for (int ix = minX; ix <= maxX; ix++) {
            for (int iy = minY; iy <= maxY; iy++) {
                var bucket = buckets[ix, iy];
                // Cells that never received a value hold no bucket and are skipped.
                if (bucket == null)
                    continue;
                for (int i = 0; i < bucket.Count; i++)
                    yield return bucket[i];
            }
        }
    }
}
