/*
 * Buckets nodes into an nx by ny grid of cells spanning a fixed rectangle, so nearby nodes can be
 * found without scanning all of them. Add maps a node's position to a cell through Coords, which
 * clamps positions outside the rectangle onto the edge cells, and creates each cell's list on
 * first use. ContainingBounds walks the cells around sampled points near a query position, and
 * FindClosestNode and ContainsPointsWithinDistanceOf consume that sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace BrireLix.Spatial.RoutingDB;
    public partial class NodeLocationIndexer
    {
        /// <summary>
        /// Indexed [x, y]; a null entry is an empty cell, because a list is created only when a
        /// node lands there.
        /// </summary>
        private List<NodeInfo>[,] cells;
        private float xMin;
        private float xMax;
        private float yMin;
        private float yMax;

        /// <summary>
        /// Add increments it; the Count setter replaces the number without changing the stored
        /// nodes.
        /// </summary>
        private int itemCount;

        /// <summary>
        /// nx and ny are the cell counts along X and Y; the bounds are stored as given, without
        /// checks.
        /// </summary>
        public NodeLocationIndexer(float xMin, float yMin, float xMax, float yMax, int nx, int ny)
        {
            this.xMax = xMax;
            this.xMin = xMin;
            this.yMin = yMin;
            this.yMax = yMax;
            cells = new List<NodeInfo>[nx, ny];
        }

        public float XMin
        {
            get
            {
                return xMin;
            }
        }

        public float XMax
        {
            get
            {
                return xMax;
            }
        }

        public float YMin
        {
            get
            {
                return yMin;
            }
        }

        public float YMax
        {
            get
            {
                return yMax;
            }
        }

        public int Count
        {
            get
            {
                return itemCount;
            }
            set
            {
                itemCount = value;
            }
        }

        public void Add(NodeInfo item)
        {
            int x, y;
            Coords(item.X, item.Y, out x, out y);
            List<NodeInfo> l = cells[x, y];
            if (l == null)
            {
                l = new List<NodeInfo>();
                cells[x, y] = l;
            }
            l.Add(item);
            itemCount++;
        }

        /// <summary>
        /// Maps a value to a cell index in [0, cnt - 1]: values below min go to 0, values at or
        /// above max go to cnt - 1, and the rest scale linearly. Example: min 0, max 100, cnt 10
        /// and value 37 give floor(3.7) = 3, and value 100 gives 9; the final clamps keep every
        /// result in range.
        /// </summary>
        public static void Coords(double xVal, double min, double max, int cnt, out int x)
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
                x = (int)Math.Floor(((xVal - min) / (max - min)) * (cnt));
            }

            if (x < 0)
            {
                x = 0;
            }
            else if (x >= cnt)
            {
                x = cnt - 1;
            }
        }

        public void Coords(float inX, float inY, out int x, out int y)
        {
            Coords((double)inX, (double)xMin, (double)xMax, cells.GetLength(0), out x);
            Coords((double)inY, (double)yMin, (double)yMax, cells.GetLength(1), out y);
        }

        /// <summary>
        /// Returns the box of cell indices covering the square of half-width distance around (x,
        /// y), clamped to the grid.
        /// </summary>
        public void Coords(float x, float y, float distance, out int xMin, out int yMin, out int xMax, out int yMax)
        {
            Coords(x - distance, y - distance, out xMin, out yMin);
            Coords(x + distance, y + distance, out xMax, out yMax);
        }

        /// <summary>
        /// Samples a 5 by 5 lattice of points spaced distance apart, from -2 to +2 steps, skips
        /// samples outside the rectangle, and yields the nodes in each sample's cell and its eight
        /// neighbours. Cells reached by several samples are yielded again, so a node can appear
        /// more than once, and nodes are not filtered by their actual distance. Example: distance 0
        /// puts all 25 samples in the same cell, repeating the same nine cells.
        /// </summary>
        public IEnumerable ContainingBounds(float x, float y, float distance)
        {            
            for (int dx = -2; dx < 3; dx++)
            {
                float x1 = x + dx * distance;
                if ((x1 < this.xMin)||(x1 > this.xMax)) continue;
               
                for (int dy = -2; dy < 3; dy++)
                {
                    float y1 = y + dy * distance;
                    if ((y1 < this.yMin)||(y1 > this.yMax)) continue;
                    int xq, yq;
                    Coords(x1, y1, out xq, out yq);
                    for (int i = -1; i <= 1; i++)
                    {
                        int xx = xq + i;
                        if (xx < 0) continue;
                        if (xx >= cells.GetLength(0)) continue;
                        for (int j = -1; j <= 1; j++)
                        {
                            int yy = yq + j;
                            if (yy < 0) continue;
                            if (yy >= cells.GetLength(1)) continue;
                            List<NodeInfo> l = cells[xx, yy];
                            if (l == null) continue;
                            foreach (NodeInfo item in l)
                            {
                                yield return item;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses Manhattan distance, |dx| + |dy|, over the candidates. tolerance only sets the
        /// search area, so the result can lie beyond it, and the result is null when no nearby cell
        /// holds a node. On ties the first candidate found is kept, because the test is strictly
        /// less than.
        /// </summary>
        public NodeInfo FindClosestNode(float x, float y, float tolerance)
        {
            NodeInfo retVal = null;
            float closest = float.MaxValue;
            foreach (NodeInfo kvp in ContainingBounds(x, y, tolerance))
            {
                float d = (float)(Math.Abs(x - kvp.X) + Math.Abs(y - kvp.Y));
                if (d < closest)
                {
                    closest = d;
                    retVal = kvp;
                }
            }
            return retVal;
        }

        public bool ContainsPointsWithinDistanceOf(float x, float y, float distance)
        {
            // Returns true on the first candidate, which only means some node lies in a nearby
            // cell, not that it is within the exact distance.
            foreach (object o in ContainingBounds(x, y, distance))            {
                NodeInfo kvp = (NodeInfo)o;
                return true;
            }
            return false;
        }
    }
