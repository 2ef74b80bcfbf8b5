/*
 * Partitions weighted 2D points into a binary tree whose leaves each carry a total weight at or
 * under a limit, unless a single item alone exceeds it. Callers add items through RootNode.Add and
 * call Process(max). They may then call Renumber on the root and read LeafNodes, which visits
 * leaves in the same left-before-right order that Renumber numbers them. Split walks the tree with
 * an explicit stack. Each node keeps its own item list, summed Value and bounds, and its children
 * hold the same Item references again. Nodes up to twice the limit are cut by weight along the
 * longer side of their bounds, and heavier ones are first halved at the spatial midpoint.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    public class AutoCluster<T>
    {
        /// <summary>
        /// One weighted point: nodes sum Value and compare it against the limit, Location decides
        /// which side of a split the item lands on, and Tag is carried along untouched.
        /// </summary>
        public class Item
        {
            public double Value;
            public T Tag;
            public SPoint2D Location;
        }

        public class Node
        {
            #region Invariants
            /// <summary>
            /// Items added to this node; SplitAtValue reorders this list in place when it sorts,
            /// and the list keeps every item even after children are made.
            /// </summary>
            List<Item> items = new List<Item>();
            /// <summary>
            /// Starts empty, so the first Add sets it to that item's location, and later Adds only
            /// grow it.
            /// </summary>
            BoundingBox2D bounds = new BoundingBox2D() { Empty = true };
            /// <summary>
            /// Running sum of Value over the items, kept in step by Add; the Value setter can
            /// overwrite it without touching the items.
            /// </summary>
            double value;
            Node left;
            Node right;
            /// <summary>
            /// Zero until Renumber runs; after that it is a leaf's position in leaf order, or -1
            /// for an interior node.
            /// </summary>
            int number;
            #endregion  // Invariants

            public Node()
            {
            }

            public List<Item> Items
            {
                get { return items; }
            }

            public BoundingBox2D Bounds
            {
                get { return bounds; }
            }

            public double Value
            {
                get { return value; }
                set { this.value = value; }
            }

            public Node Left
            {
                get { return left; }
                set { left = value; }
            }

            public Node Right
            {
                get { return right; }
                set { right = value; }
            }

            public void Add(T tag, SPoint2D pos, double value)
            {
                Add(new Item { Tag = tag, Location= pos,  Value = value});
            }

            /// <summary>
            /// Updates the list, the weight sum and the bounds together, so adding through Items
            /// directly would leave Value and Bounds out of step.
            /// </summary>
            public void Add(Item item)
            {

                items.Add(item);
                value += item.Value;
                bounds.UnionWithSPoint2D(item.Location);
            }

            /// <summary>
            /// Three-way comparison used by the sorts; if either argument is NaN, every test fails
            /// and it returns 1.
            /// </summary>
            static int Compare(double a, double b)
            {
                if (a < b)
                {
                    return -1;
                }
                else if (a == b)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }

            /// <summary>
            /// Orders by the first coordinate and uses the second only on an exact tie, e.g. (1,5)
            /// before (2,0), and (1,0) before (1,5).
            /// </summary>
            static int Compare(double px, double py, double qx, double qy)
            {
                int ret = Compare(px, qx);
                if (ret == 0)
                {
                    ret = Compare(py, qy);
                }
                return ret;
            }

            public int Number
            {
                get
                {
                    return number;
                }
            }

            /// <summary>
            /// Numbers leaves depth first, left subtree before right, and advances start past the
            /// last leaf. E.g. with start 0, a root whose left child is a leaf and whose right
            /// child has two leaves gives 0, 1, 2, leaves start at 3, and both interior nodes get
            /// -1.
            /// </summary>
            public void Renumber(ref int start)
            {
                if (left == null && right == null)
                {
                    number = start;
                    start += 1;
                }
                else
                {
                    number = -1;
                    if (left != null)
                    {
                        left.Renumber(ref start);
                    }
                    if (right != null)
                    {
                        right.Renumber(ref start);
                    }
                }
            }

            /// <summary>
            /// Lazily yields leaves in the same order Renumber numbers them; a node with no
            /// children yields only itself.
            /// </summary>
            public IEnumerable<Node> LeafNodes
            {
                get
                {
                    if (left == null && right == null)
                    {
                        yield return this;
                    }
                    else
                    {
                        if (left != null)
                        {
                            foreach (Node n in left.LeafNodes)
                            {
                                yield return n;
                            }
                        }
                        if (right != null)
                        {
                            foreach (Node n in right.LeafNodes)
                            {
                                yield return n;
                            }
                        }
                    }
                }
            }

            
            /// <summary>
            /// Sorts the items along the longer side of the bounds (X when width equals height),
            /// with the other coordinate breaking ties, and reverses the order when backwards is
            /// set. It then fills the first group greedily while the running total stays at or
            /// under splitValue, and the rest go to the other child. With backwards the first group
            /// becomes the right child, so the right side fills from the high end.
            /// </summary>
            public void SplitAtValue(double splitValue, bool backwards = false)
            {
                int direction = backwards ? -1 : +1;

                if (bounds.Width >= bounds.Height)
                {
                    items.Sort((a,b)=>(direction * Compare(a.Location.X, a.Location.Y,  b.Location.X, b.Location.Y)));
                }
                else
                {
                    items.Sort((a, b) => (direction * Compare(a.Location.Y, a.Location.X, b.Location.Y, b.Location.X)));
                }


                left = new Node();
                right = new Node();


                double leftTot = 0;
                int index = -1;
                for (int i = 0; i < items.Count; i++)
                {
                    Item item = items[i];
                    // The second test lets an item heavier than splitValue start the first group
                    // alone while nothing has been accumulated, so that group is never empty. With
                    // splitValue 8 and values 3, 4, 5, 4, totals 3 and 7 are taken, but 5 would
                    // make 12, so index stops at 2 and the children hold 7 and 9.
                    if (leftTot + item.Value <= splitValue || (leftTot == 0 && item.Value >= splitValue))
                    {
                        if (backwards)
                        {
                            right.Add(item);
                        }
                        else
                        {
                            left.Add(item);
                        }
                        leftTot += item.Value;
                    }
                    else
                    {
                        index = i;
                        break;
                    }
                }
                // if no items are left over then don't split
                if (index == -1)
                {
                    // Dropping both new children leaves this node a leaf with its items intact.
                    this.left = null;
                    this.right = null;
                    return;
                }
                if (index >= 0)
                {
                    for (int i = index; i < items.Count; i++)
                    {
                        Item item = items[i];
                        if (backwards)
                        {
                            left.Add(item);
                        }
                        else
                        {
                            right.Add(item);
                        }
                    }
                }
            }
        }


        #region Invariants
        /// <summary>
        /// Root that callers fill through RootNode before calling Process.
        /// </summary>
        Node rootNode = new Node();
        #endregion // Invariants

        public AutoCluster()
        {
        }

        public Node RootNode
        {
            get
            {
                return rootNode;
            }
        }

        /// <summary>
        /// Splits the tree in place from the root; it does not run Renumber, so Number stays 0
        /// until the caller does.
        /// </summary>
        public void Process(double max)
        {
            Split(rootNode, max); 
        }

        /// <summary>
        /// A popped node is split only when its Value is not at or under max, which also holds for
        /// NaN, and it does not hold exactly one item. A single overweight item therefore stays a
        /// leaf.
        /// </summary>
        static void Split(Node node, double max)
        {
            Stack<Node> stack = new Stack<Node>();
            stack.Push(node);

            while (stack.Count > 0)
            {
                var n = stack.Pop();
                if (!(n.Value <= max) && n.Items.Count != 1)
                {
                    // Cutting at half the weight leaves a first child at or under max, or holding
                    // one item, so only the right child is pushed. E.g. max 10 and Value 16 cut at
                    // 8.
                    if (n.Value <= 2 * max)
                    {
                        n.SplitAtValue(n.Value / 2);
                        if (n.Right != null)
                        {
                            stack.Push(n.Right);
                        }
                    }
                    else
                    {

                        // Heavier nodes are first halved at the midpoint of the longer side of
                        // their bounds; items exactly on the midline go right.
                        n.Left = new Node();
                        n.Right = new Node();

                        if (n.Bounds.Width >= n.Bounds.Height)
                        {
                            double midX = (n.Bounds.Lower.X + n.Bounds.Upper.X) / 2;
                            for (int i = 0; i < n.Items.Count; i++)
                            {
                                Item item = n.Items[i];
                                if (item.Location.X < midX)
                                {
                                    n.Left.Add(item);
                                }
                                else
                                {
                                    n.Right.Add(item);
                                }
                            }
                        }
                        else
                        {
                            double midY = (n.Bounds.Lower.Y + n.Bounds.Upper.Y) / 2;
                            for (int i = 0; i < n.Items.Count; i++)
                            {
                                Item item = n.Items[i];
                                if (item.Location.Y < midY)
                                {
                                    n.Left.Add(item);
                                }
                                else
                                {
                                    n.Right.Add(item);
                                }
                            }
                        }


                        // if right or left branch is over limit then split it!
                        if (!(n.Left.Value < max && n.Right.Value < max))
                        {
                            // When only the right half reaches max, SplitAtValue discards the
                            // midpoint children and makes a weight cut from the low end at max.
                            // E.g. if all items share one location, width and height are 0, every
                            // item lands right, left is 0 and this branch runs.
                            if (n.Left.Value < max)
                            {
                                // split right node, shifting items to the left node until we have reached the target
                                n.SplitAtValue(max);
                                if (n.Right != null)
                                {
                                    stack.Push(n.Right);
                                }
                            }
                            else if (n.Right.Value < max)
                            {
                                // split left node, shifting items to the right node until we have reached the target
                                n.SplitAtValue(max, true);
                                // The backwards cut fills the right child up to max from the high
                                // end, leaving the remainder on the left to split again.
                                if (n.Left != null)
                                {
                                    stack.Push(n.Left);
                                }
                            }
                            else
                            {
                                // Both midpoint halves reach max, so both are kept and split
                                // further; if both are under max, neither is pushed.
                                stack.Push(n.Left);
                                stack.Push(n.Right);
                            }
                        }

                    }
                }
               
            }
        }

    }


}
