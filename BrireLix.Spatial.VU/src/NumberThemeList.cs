/*
 * Keeps theme items in binding-list order while indexing them by NumberMapped in a sorted map, so
 * items can be found by number and the distinct numbers read in ascending order. A null number is
 * stored under double.MinValue, which sorts first and is turned back into null by Key. The insert,
 * remove and clear overrides keep the map in step with the list, and when several items share a
 * number only the first inserted is indexed. An item's number changed after insertion is picked up
 * only by ReIndex.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BrireLix.Spatial.VU
{
    // See LayerThemeItem

    public class NumberThemeList : BindingList<LayerThemeItem>
    {
        private SortedList<double, LayerThemeItem> mMap = new SortedList<double, LayerThemeItem>();
        private Layer mLayer;
        public NumberThemeList(Layer layer)
        {
            mLayer = layer;
            AddingNew += new AddingNewEventHandler(NumberThemeList_AddingNew);
        }

        /// <summary>
        /// Gets the layer.
        /// </summary>
        /// <value>The layer.</value>
        public Layer Layer
        {
            get
            {
                return mLayer;
            }
        }

        /// <summary>
        /// Items created through AddNew are bound to this list's layer.
        /// </summary>
        void NumberThemeList_AddingNew(object sender, AddingNewEventArgs e)
        {
            e.NewObject = new LayerThemeItem(mLayer);
        }

        public bool ContainsKey(double? numberMapped)
        {
            if (numberMapped == null)
                numberMapped = double.MinValue;
            return mMap.ContainsKey(numberMapped.Value);
        }

        public bool TryGetValue(double? numberMapped, out LayerThemeItem item)
        {
            if (numberMapped == null)
                numberMapped = double.MinValue;
            return mMap.TryGetValue(numberMapped.Value, out item);
        }

        /// <summary>
        /// Returns null both for the null key and for an index past the end; a negative index still
        /// throws.
        /// </summary>
        public double? Key(int index)
        {
            if (index >= mMap.Keys.Count)
                return null;
            var d = mMap.Keys[index];
            if (d == double.MinValue)
            {
                return null;
            }
            return d;
        }

        public int KeyCount
        {
            get
            {
                return mMap.Keys.Count;
            }
        }

        /// <summary>
        /// Only indexed items are reset; an item that shares its number with an earlier item keeps
        /// its counts.
        /// </summary>
        public void ClearCounts()
        {
            for (int i = 0; i < mMap.Values.Count; i++)
            {
                LayerThemeItem li = mMap.Values[i];
                li.Count = 0;
                li.VisibleCount = 0;

                li.Geometries.Clear();
            }
        }

        public IList<LayerThemeItem> Values
        {
            get
            {
                return mMap.Values;
            }
        }

        public LayerThemeItem List(int index)
        {
            return this[index];
        }

        public LayerThemeItem this[double? numberMapped]
        {
            get
            {
                if (numberMapped == null)
                    numberMapped = double.MinValue;
                // Throws KeyNotFoundException when no item has that number.
                return mMap[numberMapped.Value];
            }
        }

        public void ReIndex()
        {
            this.mMap = new SortedList<double, LayerThemeItem>();

            foreach (LayerThemeItem l in this)
            {
                var v = l.NumberMapped;
                if (v == null)
                    v = double.MinValue;
                if (!mMap.ContainsKey(v.Value))
                    mMap.Add(v.Value, l);
            }
        }

        protected override void InsertItem(int index, LayerThemeItem item)
        {
            var v = item.NumberMapped;
            if (v == null)
                v = double.MinValue;
            if (!mMap.ContainsKey(v.Value))
                mMap[v.Value] = item;
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            var removed = base[index];
            var v = removed.NumberMapped;
            if (v == null)
                v = double.MinValue;
            LayerThemeItem mapped;
            // The entry is dropped only if it points at this very item, so removing a duplicate
            // keeps the first item's entry, while removing the indexed item leaves any duplicate
            // unindexed until ReIndex.
            if (mMap.TryGetValue(v.Value, out mapped) && ReferenceEquals(mapped, removed))
                mMap.Remove(v.Value);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            this.mMap.Clear();
            base.ClearItems();
        }

        /// <summary>
        /// Rebuilds the list in number order, nulls first when ascending and last when descending;
        /// Clear and Add run the overrides, so the map is rebuilt too, and items with equal numbers
        /// may change order and with it which one is indexed.
        /// </summary>
        public void Sort(bool descending)
        {
            var k = new List<LayerThemeItem>(this);

            if (descending)
                k.Sort((a, b) => CompareNumbers(b.NumberMapped, a.NumberMapped));
            else
                k.Sort((a, b) => CompareNumbers(a.NumberMapped, b.NumberMapped));

            this.Clear();
            foreach (var item in k)
            {
                this.Add(item);
            }
        }

        /// <summary>
        /// Orders null before every number: (null, 2) gives -1, (2, null) gives 1, (null, null)
        /// gives 0.
        /// </summary>
        internal static int CompareNumbers(double? a, double? b)
        {
            if (!a.HasValue)
                if (!b.HasValue)
                    return 0;
                else
                    return -1;
            else if (!b.HasValue)
                return 1;

            return a.Value.CompareTo(b.Value);
        }
    }

}
