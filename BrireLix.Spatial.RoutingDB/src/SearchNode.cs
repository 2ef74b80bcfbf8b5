/*
 * Orders search nodes for a sorted collection. When both sides match on being a region, smaller
 * size comes first and equal sizes fall back to id; otherwise a non-region node sorts before a
 * region. Only comparing an object with itself returns 0, so two distinct nodes are never reported
 * as equal, even with the same id and size.
 */
using System;

    internal sealed partial class SearchNode : IComparable<SearchNode>
    {
        private bool isRegion;
        private int id;
        private int layer;
        private float x;
        private float y;
        private float size;

        public SearchNode(int id, float x, float y, int layer, float size)
        {
            this.id = id;
            this.x = x;
            this.y = y;
            this.size = size;
            this.layer = layer;
        }

        // need to be comparable
        public int CompareTo(SearchNode other)
        {
            if ((object) other == (object) this)
            {
                return 0;
            }
            if (isRegion == other.IsRegion())
            {
                // same kind
                if (size == other.size)
                {
                    // same size -> order by id
                    if (id >= other.id)
                    {
                        return 1;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    // not same size -> size asc
                    if (size > other.GetSize())
                    {
                        return 1;
                    }
                    else
                    {
                        return -1;
                    }
                }
            }
            else
            {
                // nodes are less than others
                if (other.IsRegion())
                {
                    // The results for differing kinds are ±2 rather than ±1; sorted collections
                    // use only the sign, so the effect is the same.
                    return -2;
                }
                else
                {
                    return 2;
                }
            }
        }
    }
