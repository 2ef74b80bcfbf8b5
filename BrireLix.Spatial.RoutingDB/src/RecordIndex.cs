/*
 * Keeps every added item in a dictionary by node id and in a list sorted by descending cost, then
 * descending node id. Pop returns the last, cheapest item without removing it. After changing an
 * item's cost, call ReSort so the list stays sorted for the binary search in Insert.
 */
using System.Collections.Generic;

    internal sealed class RecordIndex
    {
        private List<RankedItem> items = new List<RankedItem>();
        private Dictionary<int, RankedItem> itemsById = new Dictionary<int, RankedItem>();
        public RecordIndex(int capacity)
        {
        }

        // Open items are kept sorted with the lowest cost last; every item ever added stays findable by node.
        static readonly IComparer<RankedItem> order = Comparer<RankedItem>.Create((a, b) =>
        {
            // Example: costs 9, 2 and 5 are stored as 9, 5, 2, so Pop returns the item with cost
            // 2.
            int c = b.Cost.CompareTo(a.Cost);
            return c != 0 ? c : b.NodeID.CompareTo(a.NodeID);
        });

        public RankedItem this[int nodeId] => itemsById.TryGetValue(nodeId, out var item) ? item : null;

        public void Add(RankedItem item)
        {
            itemsById[item.NodeID] = item;
            Insert(item);
        }

        void Insert(RankedItem item)
        {
            int i = items.BinarySearch(item, order);
            items.Insert(i < 0 ? ~i : i, item);
        }

        public RankedItem Pop() => items.Count == 0 ? null : items[items.Count - 1];

        public void Remove(RankedItem item)
        {
            // Searched linearly instead of by binary search, because the item's cost may already
            // have changed.
            int i = items.LastIndexOf(item);
            if (i >= 0) items.RemoveAt(i);
        }

        public void ReSort(RankedItem item)
        {
            Remove(item);
            Insert(item);
        }
    }
