using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// A ring to be nested: its 2D outline and a point strictly inside it. One ring holds another
    /// when the other's interior point lies inside the first ring.
    /// </summary>
    internal abstract class RingItemBase
    {
        internal abstract LineString NestingRing { get; }
        internal abstract SPoint2D NestingPoint { get; }

        internal bool Holds(RingItemBase other)
        {
            return NestingRing.PointInside(other.NestingPoint);
        }
    }

    /// <summary>A node of the nesting tree: afo() is its ring (null at the root), afs() the rings directly inside it.</summary>
    internal sealed class NestedNode<T> where T : RingItemBase
    {
        private readonly T item;
        private readonly List<NestedNode<T>> children = new List<NestedNode<T>>();

        public NestedNode(T item) { this.item = item; }

        public T afo() { return item; }

        public IList<NestedNode<T>> afs() { return children; }

        internal void Insert(NestedNode<T> node)
        {
            foreach (NestedNode<T> c in children)
                if (c.item.Holds(node.item)) { c.Insert(node); return; }
            // Rings at this level that lie inside the new ring move under it.
            for (int i = children.Count - 1; i >= 0; i--)
                if (node.item.Holds(children[i].item)) { node.children.Insert(0, children[i]); children.RemoveAt(i); }
            children.Add(node);
        }
    }

    /// <summary>Sorts rings into a tree by containment: brm() adds a ring, awr() gives the root whose children are the outermost rings.</summary>
    internal sealed class RingForest<T> where T : RingItemBase
    {
        private readonly NestedNode<T> root = new NestedNode<T>(null);

        public void brm(T item) { root.Insert(new NestedNode<T>(item)); }

        public NestedNode<T> awr() { return root; }
    }
}
