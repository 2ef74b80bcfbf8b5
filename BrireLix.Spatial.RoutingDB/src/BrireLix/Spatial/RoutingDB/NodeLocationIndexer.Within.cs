/*
 * Yields every node in the grid cells that a boundary covers. Its bottom-left and top-right
 * corners are turned into cell coordinates, and the inclusive rectangle between them is scanned
 * one column at a time.
 */
using BrireLix.Spatial.Indexing;
using System.Collections.Generic;

namespace BrireLix.Spatial.RoutingDB
{
    public partial class NodeLocationIndexer
    {
        #region IEnumerable

        public IEnumerable<NodeInfo> Within(Boundary boundary)
        {
            Coords(boundary.Left, boundary.Bottom, out int x0, out int y0);
            Coords(boundary.Right, boundary.Top, out int x1, out int y1);
            for (int x = x0; x <= x1; x++)
            {
                for (int y = y0; y <= y1; y++)
                {
                    var nodes = cells[x, y];
                    // A cell with no nodes holds null and is skipped, so such cells yield nothing.
                    if (nodes != null)
                        for (int i = 0; i < nodes.Count; i++)
                            yield return nodes[i];
                }
            }

            yield break;
        }
        #endregion
    }
}
