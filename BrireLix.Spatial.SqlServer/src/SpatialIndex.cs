using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// A point index of located items over an Octree: items are filed by their Position, and
    /// queries return the items whose position lies in a box or nearest a point.
    /// </summary>
    public class SpatialIndex<T> where T : class, ILocatable
    {
        private readonly Octree<T> tree;

        public SpatialIndex(BoundingBox bounds)
        {
            tree = new Octree<T>(bounds);
        }

        public void Insert(T item)
        {
            tree.Add(item.Position, item);
        }

        // The names 016's Variogram uses for Insert and Query.
        public void AddItem(T item) { Insert(item); }
        public IEnumerable<T> ItemsInBB(BoundingBox b) { return Query(b); }

        public bool Remove(T item)
        {
            return tree.Remove(new BoundingBox(item.Position, item.Position), item);
        }

        public IEnumerable<T> Query(BoundingBox b)
        {
            foreach (T item in tree.TouchingBounds(b))
                if (b.Contains(item.Position))
                    yield return item;
        }

        /// <summary>True where an item lies within tolerance of item's position.</summary>
        public bool HasNearby(T item, double tolerance)
        {
            return FindNearest(item.Position, tolerance) != null;
        }

        /// <summary>The item nearest pt within tolerance, or null.</summary>
        public T FindNearest(SPoint3D pt, double tolerance)
        {
            T best = null;
            double bestDist = tolerance;
            foreach (T item in Query(BoundingBox.MakeAboutPoint(pt, 2 * tolerance, 2 * tolerance, 2 * tolerance)))
            {
                double d = item.Position.DistanceTo(pt);
                if (d <= bestDist) { best = item; bestDist = d; }
            }
            return best;
        }
    }
}
