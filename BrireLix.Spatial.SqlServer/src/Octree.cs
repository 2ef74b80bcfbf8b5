using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Data;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// An octree implementation. Contains arbitrary objects 
    /// of type T. Also contains a seperate list for outliers, objects outside of the
    /// octree's bounds. (If performance is an issue, all outliers can be placed in a single node,
    /// but that requires modification to the octree to handle that "special" node).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class Octree<T>
    {
        protected BoundingBox _Bounds;
        protected BoundingBox _ActualBounds;
        protected int _Depth = 8; // 8
        protected int _SplitCount = 16; // 16

        protected Node _TopNode = new Node();
        protected List<T> _Outliers = new List<T>();


        /// <summary>
        /// Create an octree with the given bounds and depth.
        /// </summary>
        /// <param name="bounds"></param>
        /// <param name="depth"></param>
        public Octree(BoundingBox bounds, int depth)
        {
            _ActualBounds.Empty = true;
            _Bounds = bounds;
            _Depth = depth;
        }


        /// <summary>
        /// Create an octree with the given bounds
        /// </summary>
        /// <param name="bounds"></param>
        public Octree(BoundingBox bounds)
        {
            _ActualBounds.Empty = true;
            _Bounds = bounds;
        }


        /// <summary>
        /// Gets the intended boundaries of the octree
        /// </summary>
        public BoundingBox Bounds
        {
            get
            {
                return _Bounds;
            }
        }

        /// <summary>
        /// Gets or sets the depth of the octree (the number of levels)
        /// </summary>
        public int Depth
        {
            get
            {
                return _Depth;
            }
            set
            {
                _Depth = value;
            }
        }

        /// <summary>
        /// Gets or sets the split count of the octree (the amount of objects to hold in a node before splitting)
        /// </summary>
        public int SplitCount
        {
            get
            {
                return _SplitCount;
            }
            set
            {
                _SplitCount = value;
            }
        }

        /// <summary>
        /// Gets the actual bounds of the octree, created from the union of all added objects
        /// </summary>
        public BoundingBox ActualBounds
        {
            get
            {
                return _ActualBounds;
            }
        }

        // Computed as part of TouchingBounds
        private bool maxPerAreaExceeded;
        public bool MaxPerAreaExceeded
        {
            get
            {
                return maxPerAreaExceeded;
            }
        }


        /// <summary>
        /// Clears all items from this octree.
        /// </summary>
        public void Clear()
        {
            _Outliers.Clear();
            // This resets the top node's contents and children and the cached Count, but leaves
            // ActualBounds unchanged.
            _TopNode.Clear();
            _Count = 0;
        }


        internal void SetActualBounds(BoundingBox value)
        {
            _ActualBounds = value;
        }

        int _Count;

        /// <summary>
        /// Gets the count of entries.
        /// </summary>
        public int Count
        {
            get
            {
                return _Count;
            }
        }

        public int ComputeCount()
        {
            _Count = _TopNode.TotalCount();
            _Count += _Outliers.Count;
            return _Count;
        }

        /// <summary>
        /// Adds an item to the octree at the given box and with the given tag.
        /// </summary>
        /// <param name="b"></param>
        /// <param name="tag"></param>
        public void Add(BoundingBox b, T tag)
        {
            _Count++;
            // ActualBounds grows to cover every added item, including outliers, and is never
            // shrunk by Remove or Clear.
            _ActualBounds.UnionWithBox(b);

            Node node = NodeContaining(b);
            if (node == null)
                _Outliers.Add(tag);
            else
                node.Contents.Add(tag);
        }

        /// <summary>
        /// Adds an item to the octree at the given point and with the given tag.
        /// </summary>
        /// <param name="p"></param>
        /// <param name="tag"></param>
        public void Add(SPoint3D p, T tag)
        {
            _Count++;
            _ActualBounds.UnionWithSPoint3D(p);

            Node node = NodeContaining(p);
            if (node == null)
                _Outliers.Add(tag);
            else
                node.Contents.Add(tag);
        }

        /// <summary>
        /// Returns the node where the given box should be stored
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private Node NodeContaining(BoundingBox b)
        {
            // Not in this octree at all...
            if (!_Bounds.ContainsBox(b))
                return null;

            Node node = _TopNode;

            // Descend through the tree
            BoundingBox bounds = _Bounds; // Bounding box of the current node/octant
            // Starting at 1 means at most Depth - 1 descents, so the tree has at most Depth levels
            // including the top node.
            for (int i = 1; i < _Depth; i++)
            {
                // Check this before descending... no need to descend if this node has no more objects
                if (node.Contents.Count < _SplitCount - 1)
                    break;

                // Descend to proper child node
                bool foundNode = false;
                for (int j = 0; j < 8; j++)
                {
                    Node child = node.Children[j];
                    BoundingBox child_bounds;
                    if (child == null)
                        child_bounds = bounds.Octant(j);
                    else
                        child_bounds = child.Bounds;

                    // An existing child is tested by its stored Bounds, a missing one by the
                    // computed octant; both come from the same Octant call, so a box lands in the
                    // same child either way.
                    if (child_bounds.Contains(b))
                    {
                        bounds = child_bounds;
                        if (child == null)
                            child = node.Children[j] = new Node { Bounds = child_bounds };
                        node = child;
                        foundNode = true;
                        break;
                    }
                }

                // A box that straddles octant boundaries fits no child and stays in the current
                // node, even if that node is over the split count.
                if (!foundNode)
                    return node;
            }

            return node;
        }

        /// <summary>
        /// Returns the node where the given point should be stored
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private Node NodeContaining(SPoint3D p)
        {
            // Not in this octree at all...
            if (!_Bounds.ContainsPoint(p))
                return null;

            Node node = _TopNode;

            // Descend through the tree
            BoundingBox bounds = _Bounds; // Bounding box of the current node/octant
            for (int i = 1; i < _Depth; i++)
            {
                // Check this before descending... no need to descend if this node has no more objects
                if (node.Contents.Count < _SplitCount - 1)
                    break;

                // Descend to proper child node
                bool foundNode = false;
                for (int j = 0; j < 8; j++)
                {
                    Node child = node.Children[j];
                    BoundingBox child_bounds;
                    if (child == null)
                        child_bounds = bounds.Octant(j);
                    else
                        child_bounds = child.Bounds;

                    // A point on a shared face is taken by the first octant, in index order, whose
                    // ContainsPoint accepts it.
                    if (child_bounds.ContainsPoint(p))
                    {
                        bounds = child_bounds;
                        if (child == null)
                            child = node.Children[j] = new Node { Bounds = child_bounds };
                        node = child;
                        foundNode = true;
                        break;
                    }
                }

                if (!foundNode)
                    return node;
            }

            return node;
        }

        /// <summary>
        /// Returns true if the specified box is found with the specified tag
        /// </summary>
        /// <param name="b"></param>
        /// <param name="tag"></param>
        /// <returns></returns>
        public bool Contains(BoundingBox b, T tag)
        {
            int nodeCount = 0;
            foreach (Node testNode in NodesContaining(b))
            {
                nodeCount++;

                if (testNode.Contents.Contains(tag))
                    return true;
            }

            // Outliers are searched only when the box lies outside _Bounds, which is exactly when
            // Add put the tag into _Outliers.
            if (nodeCount == 0)
            {
                return _Outliers.Contains(tag);
            }

            return false;
        }

        /// <summary>
        /// Removes the given item from the octree, if it exists, otherwise does nothing
        /// </summary>
        /// <param name="b"></param>
        /// <param name="tag"></param>
        /// <returns>True if the item was removed, otherwise false</returns>
        public bool Remove(BoundingBox b, T tag)
        {
            int nodeCount = 0;
            foreach (Node testNode in NodesContaining(b))
            {
                nodeCount++;
                if (testNode.Contents.Remove(tag))
                {
                    // The cached count is kept in step here; ComputeCount recomputes it from the
                    // tree and outliers.
                    _Count--;
                    return true;
                }
            }

            // As in Contains, outliers are only checked for boxes outside the intended bounds; a
            // box inside the bounds is never looked for there.
            if (nodeCount == 0)
            {
                if (_Outliers.Remove(tag))
                {
                    _Count--;
                    return true;
                }
            }

            return false;
        }

        private IEnumerable<Node> NodesContaining(BoundingBox b)
        {
            // Not in this octree at all...
            if (!_Bounds.ContainsBox(b))
                yield break;

            Node node = _TopNode;

            // Descend through the tree
            BoundingBox bounds = _Bounds; // Bounding box of the current node/octant
            // This walks the path a box would take without the split-count check, yielding every
            // node along it, because the item may sit at any level on that path depending on how
            // full nodes were when it was added.
            for (int i = 1; i <= _Depth; i++)
            {
                yield return node;

                // Descend to proper child node
                for (int j = 0; j < 8; j++)
                {
                    // Octants are recomputed from the parent bounds rather than read from the
                    // child, matching the bounds NodeContaining gave the child.
                    BoundingBox child_bounds = bounds.Octant(j);

                    if (child_bounds.Contains(b))
                    {
                        bounds = child_bounds;
                        if (node.Children[j] == null)
                        {
                            // A missing child ends the path: nothing deeper can hold the item.
                            yield break;
                        }
                        node = node.Children[j];
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns all entries held by this octree
        /// </summary>
        public IEnumerable<T> AllEntries
        {
            get
            {
                foreach (T each in _Outliers)
                    yield return each;

                foreach (T each in _TopNode.AllEntries)
                    yield return each;
            }
        }

        /// <summary>
        /// Returns all entries held by this octree that are touching the given bounds
        /// </summary>
        /// <param name="bounds"></param>
        /// <returns></returns>
        public IEnumerable<T> TouchingBounds(BoundingBox bounds)
        {
            // The query is first tested against ActualBounds, so an empty tree or a region away
            // from all items returns nothing without walking nodes. Outliers are returned whole
            // without a per-item test.
            if (bounds.Intersects(_ActualBounds))
            {
                foreach (T each in _Outliers)
                    yield return each;

                foreach (T each in _TopNode.TouchingBounds(_Bounds, bounds))
                    yield return each;
            }
        }

        /// <summary>
        /// Places all entries held by this octree that are touching the given bounds into the given list
        /// </summary>
        /// <param name="items"></param>
        /// <param name="bounds"></param>
        public void TouchingBounds(List<T> items, BoundingBox bounds)
        {
            if (bounds.Intersects(_ActualBounds))
            {
                items.AddRange(_Outliers);
                _TopNode.TouchingBounds(items, _Bounds, bounds);
            }
        }

        /// <summary>
        /// Places up to the given max items held by this octree that are touching the given bounds
        /// into the given list
        /// </summary>
        /// <param name="items"></param>
        /// <param name="bounds"></param>
        /// <param name="max"></param>
        public void TouchingBoundsWithMax(List<T> items, BoundingBox bounds, int max)
        {
            if (bounds.Intersects(_ActualBounds))
            {
                // The outlier part uses at most max items; the node walk gets only the remaining
                // allowance. For example, max 10 and an empty list with 4 outliers leave 6 for the
                // nodes.
                items.AddRange(_Outliers.Take(max));
                if (items.Count >= max)
                    return;
                // The node method compares items.Count with its max argument, so it is passed
                // the same total max.
                _TopNode.TouchingBoundsWithMax(items, _Bounds, bounds, max);
            }
        }

        /// <summary>
        /// Returns up to the given amount of entries held by this octree that are touching the given bounds
        /// for each node thru which the bounds intersect.
        /// Use "MaxPerAreaExceeded" to determine if the max was applied
        /// </summary>
        /// <param name="bounds"></param>
        /// <returns></returns>
        public IEnumerable<T> TouchingBounds(BoundingBox bounds, int maxPerArea)
        {
            maxPerAreaExceeded = false;
            if (bounds.Intersects(_ActualBounds))
            {
                int outlierCount = 0;
                foreach (T each in _Outliers)
                {
                    outlierCount++;
                    // The counter is raised before the test, so at most maxPerArea outliers
                    // are returned; with maxPerArea 5, five are yielded and a sixth sets the
                    // flag.
                    if (outlierCount > maxPerArea)
                    {
                        maxPerAreaExceeded = true;
                        break;
                    }
                    yield return each;
                }

                foreach (T each in _TopNode.TouchingBounds(_Bounds, bounds, maxPerArea))
                    yield return each;
                // This flag is read only after the node enumeration has finished, so
                // MaxPerAreaExceeded is final only once the caller has fully enumerated the
                // result.
                maxPerAreaExceeded |= _TopNode.MaxPerAreaExceeded;
            }
        }

        /// <summary>
        /// Places up to the given amount of entries held by this octree that are touching the given bounds
        /// into the given list.
        /// Use "MaxPerAreaExceeded" to determine if the max was applied
        /// </summary>
        /// <param name="items"></param>
        /// <param name="bounds"></param>
        public void TouchingBounds(List<T> items, BoundingBox bounds, int maxPerArea)
        {
            maxPerAreaExceeded = false;
            if (bounds.Intersects(_ActualBounds))
            {
                // Like the iterator overload, this list version takes up to maxPerArea items per
                // area, but reports the limit as reached when exactly maxPerArea items exist.
                int outlierCount = Math.Min(maxPerArea, _Outliers.Count);
                for (int j = 0; j < outlierCount; j++)
                    items.Add(_Outliers[j]);

                if (outlierCount >= maxPerArea)
                    maxPerAreaExceeded = true;

                _TopNode.TouchingBounds(items, _Bounds, bounds, maxPerArea);
                maxPerAreaExceeded |= _TopNode.MaxPerAreaExceeded;
            }
        }

        /// <summary>
        /// Returns the octree nodes that comprise the octree, in order.
        /// Starting with the node at the very bottom back, ending with the 
        /// node at the top front.
        /// </summary>
        public IEnumerable<NodeInfo> InOrderNodes
        {
            get
            {
                // Outliers are reported with ActualBounds as their area, since they lie outside
                // the intended bounds.
                if (_Outliers.Count > 0)
                    yield return new NodeInfo(_ActualBounds, _Outliers);

                foreach (NodeInfo info in _TopNode.InOrderNodes(_Bounds))
                    yield return info;
            }
        }

        /// <summary>
        /// Places the octree nodes that comprise the octree into the given list, in order.
        /// Starting with the node at the very bottom back, ending with the node at the
        /// top front.
        /// </summary>
        /// <param name="lst"></param>
        public void GetInOrderNodes(List<NodeInfo> lst)
        {
            if (_Outliers.Count > 0)
                lst.Add(new NodeInfo(_ActualBounds, _Outliers));

            _TopNode.GetInOrderNodes(_Bounds, lst);
        }

        /// <summary>
        /// Builds an empty table with columns for the geometry, depth and count of nodes in the tree
        /// </summary>
        /// <returns></returns>
        public DataTable BuildTable()
        {
            DataTable tbl = new DataTable();
            tbl.TableName = "OctTree";
            tbl.Columns.Add("Geometry", typeof(Geometry));
            // Depth is stored as text, not a number.
            tbl.Columns.Add("Depth", typeof(string));
            tbl.Columns.Add("Count", typeof(int));
            return tbl;
        }

        /// <summary>
        /// Compiles the counts at each depth
        /// </summary>
        /// <returns></returns>
        public int[] CountAtDepths()
        {
            List<int> lst = new List<int>();
            // Index 0 of the result is the outlier count; later indexes are tree depths starting
            // at 1.
            lst.Add(_Outliers.Count);
            _TopNode.CountsAtDepths(1, lst);
            return lst.ToArray();
        }


        /// <summary>
        /// Represents a single node of an octree, at any level.
        /// </summary>
        public class Node
        {
            public BoundingBox Bounds;
            protected List<T> _Contents = new List<T>();
            protected Node[] _Children = new Node[8];


            /// <summary>
            /// Clears all child items and removes all child nodes
            /// </summary>
            public void Clear()
            {
                _Contents.Clear();
                for (int i = 0; i < 8; i++)
                    _Children[i] = null;
            }


            /// <summary>
            /// Contents of this node.
            /// </summary>
            public List<T> Contents
            {
                get
                {
                    return _Contents;
                }
            }

            /// <summary>
            /// Gets this node's children
            /// </summary>
            public Node[] Children
            {
                get
                {
                    return _Children;
                }
            }

            bool maxPerAreaExceeded;
            /// <summary>
            /// Gets if the max for the area has been exceeded. Computed in TouchingBounds
            /// </summary>
            public bool MaxPerAreaExceeded
            {
                get
                {
                    return maxPerAreaExceeded;
                }
            }

            public int TotalCount()
            {
                int count = _Contents.Count;
                foreach (Node child in _Children)
                {
                    if (child == null)
                        continue;
                    count += child.TotalCount();
                }
                return count;
            }

            /// <summary>
            /// Gets all of the entries held by this node and its children
            /// </summary>
            public IEnumerable<T> AllEntries
            {
                get
                {
                    foreach (T item in _Contents)
                        yield return item;

                    foreach (Node child in _Children)
                    {
                        if (child == null)
                            continue;

                        foreach (T item in child.AllEntries)
                            yield return item;
                    }
                }
            }

            /// <summary>
            /// Returns all entries that are touching the given bounds
            /// </summary>
            /// <param name="bounds"></param>
            /// <param name="test"></param>
            /// <returns></returns>
            public IEnumerable<T> TouchingBounds(BoundingBox bounds, BoundingBox test)
            {
                // test is a copy, so narrowing it to this node's bounds affects only this call and
                // its children; an empty intersection prunes the whole subtree.
                test.IntersectWith(bounds);
                if (test.Empty)
                    yield break;

                foreach (T each in _Contents)
                    yield return each;

                for (int i = 0; i < 8; i++)
                {
                    Node child = _Children[i];
                    if (child == null)
                        continue;
                    foreach (T each in child.TouchingBounds(bounds.Octant(i), test))
                        yield return each;
                }
            }

            /// <summary>
            /// Places all entries held by this node that are touching the given bounds into the given list
            /// </summary>
            /// <param name="items"></param>
            /// <param name="bounds"></param>
            public void TouchingBounds(List<T> items, BoundingBox bounds, BoundingBox test)
            {
                test.IntersectWith(bounds);
                if (test.Empty)
                    return;

                items.AddRange(_Contents);

                for (int i = 0; i < 8; i++)
                {
                    Node child = _Children[i];
                    if (child == null)
                        continue;
                    child.TouchingBounds(items, bounds.Octant(i), test);
                }
            }

            /// <summary>
            /// Places up to the given max items held by this node that are touching the given bounds into the given list
            /// </summary>
            /// <param name="items"></param>
            /// <param name="bounds"></param>
            public void TouchingBoundsWithMax(List<T> items, BoundingBox bounds, BoundingBox test, int max)
            {
                test.IntersectWith(bounds);
                if (test.Empty)
                    return;

                // max is the total list size allowed, so each node adds only what is left; Take
                // with a zero or negative count adds nothing.
                items.AddRange(_Contents.Take(max - items.Count));

                if (items.Count >= max)
                    return;

                for (int i = 0; i < 8; i++)
                {
                    Node child = _Children[i];
                    if (child == null)
                        continue;
                    child.TouchingBoundsWithMax(items, bounds.Octant(i), test, max);

                    // Stop visiting further children as soon as the overall limit is met.
                    if (items.Count >= max)
                        return;
                }
            }

            /// <summary>
            /// Returns up to the given amount of entries held by this node that are touching the given bounds,
            /// and all children nodes
            /// Use "MaxPerAreaExceeded" to determine if the max was applied
            /// </summary>
            /// <param name="bounds"></param>
            /// <returns></returns>
            public IEnumerable<T> TouchingBounds(BoundingBox bounds, BoundingBox test, int maxPerArea)
            {
                // The flag is reset on each call, so it reflects only the latest query through
                // this node.
                maxPerAreaExceeded = false;
                test.IntersectWith(bounds);
                if (test.Empty)
                    yield break;

                int contentCount = 0;
                for (int j = 0; j < _Contents.Count; j++)
                {
                    contentCount++;
                    // Same counting as the octree-level iterator: each node yields at most
                    // maxPerArea of its own contents.
                    if (contentCount > maxPerArea)
                    {
                        maxPerAreaExceeded = true;
                        break;
                    }
                    yield return _Contents[j];
                }

                for (int i = 0; i < 8; i++)
                {
                    Node child = _Children[i];
                    if (child == null)
                        continue;
                    foreach (T each in child.TouchingBounds(bounds.Octant(i), test, maxPerArea))
                        yield return each;
                    // The child flag is read after its enumeration completes, so the OR sees the
                    // child's final value.
                    maxPerAreaExceeded |= child.MaxPerAreaExceeded;
                }
            }

            /// <summary>
            /// Places up to the given amount of entries held by this node that are touching the given bounds
            /// into the given list, and all children nodes.
            /// Use "MaxPerAreaExceeded" to determine if the max was applied
            /// </summary>
            /// <param name="items"></param>
            /// <param name="bounds"></param>
            public void TouchingBounds(List<T> items, BoundingBox bounds, BoundingBox test, int maxPerArea)
            {
                maxPerAreaExceeded = false;
                test.IntersectWith(bounds);
                if (test.Empty)
                    return;

                int contentCount = Math.Min(maxPerArea, _Contents.Count);
                // Per node, up to maxPerArea of its own contents are added; the flag is set when
                // the count reaches the limit.
                if (contentCount >= maxPerArea)
                    maxPerAreaExceeded = true;

                for (int j = 0; j < contentCount; j++)
                    items.Add(_Contents[j]);

                for (int i = 0; i < 8; i++)
                {
                    Node child = _Children[i];
                    if (child == null)
                        continue;
                    child.TouchingBounds(items, bounds.Octant(i), test, maxPerArea);
                    maxPerAreaExceeded |= child.MaxPerAreaExceeded;
                }
            }

            public void CountsAtDepths(int depth, List<int> counts)
            {
                // The list is padded with zeros so index depth exists; index 0 holds outliers and
                // the top node is depth 1.
                while (counts.Count < depth + 1)
                    counts.Add(0);
                counts[depth] += _Contents.Count;
                foreach (Node child in _Children)
                {
                    if (child == null)
                        continue;
                    child.CountsAtDepths(depth + 1, counts);
                }
            }

            /// <summary>
            /// Returns the octree nodes that comprise this part of the octree, in order
            /// </summary>
            public IEnumerable<NodeInfo> InOrderNodes(BoundingBox bounds)
            {
                // Nodes are listed parent first, then children in octant index order, including
                // nodes with no contents.
                yield return new NodeInfo(bounds, _Contents);

                for (int i = 0; i < 8; i++)
                {
                    Node child = _Children[i];
                    if (child == null)
                        continue;
                    foreach (NodeInfo info in child.InOrderNodes(bounds.Octant(i)))
                        yield return info;
                }
            }

            /// <summary>
            /// Places the octree nodes that comprise the octree into the given list, in order.
            /// Starting with the node at the very bottom back, ending with the node at the
            /// top front.
            /// </summary>
            /// <param name="lst"></param>
            public void GetInOrderNodes(BoundingBox bounds, List<NodeInfo> lst)
            {
                lst.Add(new NodeInfo(bounds, _Contents));
                for (int i = 0; i < 8; i++)
                {
                    Node child = _Children[i];
                    if (child == null)
                        continue;
                    child.GetInOrderNodes(bounds.Octant(i), lst);
                }
            }
        }

        /// <summary>
        /// Holds a single node's bounds and a list of its contents
        /// </summary>
        public class NodeInfo
        {
            BoundingBox bounds;
            IList<T> contents;

            internal NodeInfo(BoundingBox b, IList<T> c)
            {
                bounds = b;
                contents = c;
            }

            /// <summary>
            /// Gets the bounds of the node
            /// </summary>
            public BoundingBox Bounds
            {
                get
                {
                    return bounds;
                }
            }

            /// <summary>
            /// Gets the contents of the node
            /// </summary>
            public IList<T> Contents
            {
                get
                {
                    return contents;
                }
            }
        }

        /// <summary>
        /// Returns all items held by this octree
        /// </summary>
        public IEnumerable<T> Items
        {
            get
            {
                // Unlike AllEntries, this lists tree items before outliers.
                foreach (T each in _TopNode.AllEntries)
                    yield return each;

                foreach (T each in _Outliers)
                    yield return each;
            }
        }
    }
}
