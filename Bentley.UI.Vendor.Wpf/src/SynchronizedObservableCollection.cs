/*
 * An ObservableCollection that tells each non-null item when it enters or leaves. Insert and
 * replace ignore an item that is already present. Remove, clear and replace call
 * OnRemovedFromCollection after the base change, so the collection is already updated when the
 * item is told.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace Bentley.UI.Vendor.Wpf {
    public class SynchronizedObservableCollection<T> : ObservableCollection<T> where T : ISynchronizedCollectionItem {
        public SynchronizedObservableCollection() {

        }

        /// <summary>
        /// Replacing with an item already present, including the same item at this index, changes
        /// nothing and raises no callbacks or change event.
        /// </summary>
        protected override void SetItem(int index, T item) {
            if (!Contains(item)) {
                var oldItem = this[index];
                base.SetItem(index, item);

                // Do not process null item.
                if (oldItem != null) {
                    oldItem.OnRemovedFromCollection();
                }
                if (item != null) {
                    item.OnAddedToCollection();
                }
            }
        }

        protected override void RemoveItem(int index) {
            var item = this[index];
            base.RemoveItem(index);

            if (item != null) {
                item.OnRemovedFromCollection();
            }
        }

        protected override void ClearItems() {
            // The items are copied first because the base clear empties the list that the
            // callbacks loop over.
            var collection = this.ToList();

            base.ClearItems();

            foreach (var item in collection) {
                if (item != null) {
                    item.OnRemovedFromCollection();
                }
            }
        }

        protected override void InsertItem(int index, T item) {
            // Adding a duplicate is silently ignored. The item keeps its position and no event is
            // raised.
            if (!Contains(item)) {
                base.InsertItem(index, item);

                if (item != null) {
                    item.OnAddedToCollection();
                }
            }
        }
    }
}
