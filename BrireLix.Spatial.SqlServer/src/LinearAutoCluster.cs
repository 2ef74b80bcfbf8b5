/*
 * Groups weighted items into consecutive runs along a scalar parameter, keeping each run's summed
 * value within a limit. Items are gathered in the root node through Add. Process then sorts them
 * by parameter, cuts them into nodes greedily, and numbers those nodes and then the root, starting
 * from the root's current number. Nodes holds the result of the last Process, and Clear empties
 * both the root and that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireLix.Spatial.SqlServer
{
    public class LinearAutoCluster<T>
    {
        Node _rootNode = new Node();

        /// <summary>
        /// Process replaces this list with a new one, so a reference taken from Nodes before
        /// Process keeps the older list.
        /// </summary>
        List<Node> _Nodes = new List<Node>();

        public List<Node> Nodes { get { return _Nodes; } }

        public Node RootNode { get { return _rootNode; } }

        public void Clear()
        {
            _rootNode.Clear();
            _Nodes.Clear();
        }

        /// <summary>
        /// Numbers the nodes one after another in list order and leaves start one past the last
        /// number used. For example, start 5 with three nodes gives 5, 6 and 7, and start comes
        /// back as 8.
        /// </summary>
        public void Renumber(ref int start)
        {
            foreach (Node n in _Nodes)
            {
                n.Number = start;
                start++;
            }
        }

        public class Node
        {
            /// <summary>
            /// These start values make the first Add set both bounds to that item's parameter. An
            /// empty node reports a minimum above its maximum.
            /// </summary>
            private double _maxParameter = double.MinValue;
            private double _minParameter = double.MaxValue;
            /// <summary>
            /// Running sum of the values of all added items, which Split uses to decide when a run
            /// is full.
            /// </summary>
            private double _Value = 0;
            private List<Item> _Items = new List<Item>();
            private int _Number;

            public Node()
            {
            }

            /// <summary>
            /// Number is not reset here, so renumbering after Clear continues from the old value.
            /// </summary>
            public void Clear()
            {
                _maxParameter = double.MinValue;
                _minParameter = double.MaxValue;
                _Value = 0;
                _Items.Clear();
            }
            public List<Item> Items { get { return _Items; } }

            public double MaxParameter { get { return _maxParameter; } }
            public double MinParameter { get { return _minParameter; } }
            public double Value { get { return _Value; } set { _Value = value; } }

            public void Add(T tag, double par, double value)
            {
                Add(new Item() { Tag = tag, Parameter = par, Value = value });
            }
        
            public void Add(Item item)
            {
                _Items.Add(item);
                _Value += item.Value;
                _maxParameter = Math.Max(_maxParameter, item.Parameter);
                _minParameter = Math.Min(_minParameter, item.Parameter);
            }

            /// <summary>
            /// Three-way comparison of parameters. Split multiplies its result by -1 to reverse the
            /// sort order.
            /// </summary>
            private static int cmp(double a, double b)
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
            public int Number
            {
                get
                {
                    return _Number;
                }
                set
                {
                    _Number = value;
                }
            }

            /// <summary>
            /// Sorts this node's own item list in place by parameter, descending when backwards. It
            /// then adds each item to the current run while the run's total plus that item stays
            /// within maxValue. For example, with maxValue 10 and values 4, 5, 3, 12 in parameter
            /// order, the runs are [4,5], [3] and [12]. Backwards packing starts from the highest
            /// parameter and inserts each finished run at the front, so the returned list still
            /// runs in ascending parameter order.
            /// </summary>
            public List<Node> Split(double maxValue, bool backwards=false)
            {
                int n = backwards ? -1 : 1; 
                _Items.Sort((a, b) => n * cmp(a.Parameter, b.Parameter));
                List<Node> results = new List<Node>();
                Node current = new Node();
                for (int i = 0; i < _Items.Count; i++)
                {
                    Item item = _Items[i];
                    // The second test lets an item whose value alone reaches maxValue start a run
                    // of its own instead of closing an empty one.
                    if (current.Value + item.Value <= maxValue || (current.Value == 0 && item.Value >= maxValue))
                    {
                        current.Add(item);
                    }
                    else
                    {
                        if (backwards)
                        {
                            results.Insert(0, current);
                        }
                        else
                        {
                            results.Add(current);
                        }

                        current = new Node();
                        current.Add(item);
                    }
                }
                // Flushes the last open run. The check keeps an empty node out of the result when
                // there were no items.
                if (current.Items.Count > 0)
                {
                    if (backwards)
                    {
                        results.Insert(0, current);
                    }
                    else
                    {
                        results.Add(current);
                    }
                }
                return results;
            }
        }
        public class Item
        {
            public T Tag;
            public double Value;
            public double Parameter;
        }

        public void Add(T tag, double par, double value)
        {
            Add(new Item() { Tag = tag, Parameter = par, Value = value });
        }

        public void Add(Item item)
        {
            _rootNode.Add(item);
        }

        /// <summary>
        /// Splits forward only. If the root is numbered 0 and three nodes result, the nodes get 0,
        /// 1 and 2 and the root becomes 3, so a second call continues from 3.
        /// </summary>
        public void Process(double max)
        {
            _Nodes = _rootNode.Split(max);
            int i = _rootNode.Number;
            Renumber(ref i);
            _rootNode.Number = i;
        }
    }
}
