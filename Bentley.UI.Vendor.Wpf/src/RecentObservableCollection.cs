/*
 * Keeps a most-recent-first list: Add moves an item that is already present to the front, or
 * inserts a new one there. It then drops items from the end until the count fits the size limit.
 */
using System.Collections.ObjectModel;

namespace Bentley.UI.Vendor.Wpf {
    public class RecentObservableCollection<T> : ObservableCollection<T> {

        /// <summary>
        /// Size -1 indicates no limit
        /// </summary>
        private int _size = -1;

        public RecentObservableCollection(int size) {
            _size = size;
        }

        /// <summary>
        /// Example with size 3 holding B,C,D: Add(D) gives D,B,C, while Add(A) gives A,B,C,D and
        /// the trim then drops D.
        /// </summary>
        public void Add(T item) {
            var index = IndexOf(item);

            if (index > -1) {
                RemoveAt(index);
            }

            Insert(0, item);

            TrimList();
        }

        private void TrimList() {
            if (_size != -1) {
                while (Count > _size) {
                    RemoveAt(Count - 1);
                }
            }
        }

    }

}
