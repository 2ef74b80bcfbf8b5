/*
 * Keeps items of T in positional order while also indexing them by their string ID, so callers can
 * reach an item by list position or by ID, and ties the collection to an owner object of type O.
 * The mutators Add, Insert, RemoveAt, Remove, Clear and the indexers update both the list and the
 * dictionary and raise ListChanged so bound views can refresh. AddNew builds a new item through
 * the MakeNew delegate, passing it the owner, and then routes it through Add. The untyped IList
 * and ICollection members cast with "as" and forward to the typed ones.
 */
using BrireLix.Spatial;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace BrireLix.Schedule.Core
{
    public partial class OwnedIDList<T, O> : IList<T>, IBindingList where T : class, IIdentified
    {
        /// <summary>
        /// The positional store; _index maps each item's ID to the same item object, so lookups by
        /// ID avoid scanning this list.
        /// </summary>
        private List<T> _list = new List<T>();
        private Dictionary<string, T> _index = new Dictionary<string, T>();
        private O _owner;
        public delegate T MakeNewDelegate(O owner);

        public OwnedIDList(O owner)
        {
            _owner = owner;
        }

        public O Owner { get { return _owner; } }

        /// <summary>
        /// Starts counting at the current Count and steps up until prefix plus number is unused.
        /// Example: with three items whose IDs are "A0", "A1" and "A3", NewID("A") tries "A3",
        /// finds it taken, and returns "A4". The ID is not reserved until an item carrying it is
        /// added.
        /// </summary>
        public string NewID(string pfx)
        {
            int N = _list.Count;
            while (true)
            {
                string ID = pfx + N.ToString();
                if (!_index.ContainsKey(ID)) return ID;
                N++;
            }
        }

        /// <summary>
        /// Must be assigned before AddNew is called, since AddNew uses it to create each new item
        /// from the owner.
        /// </summary>
        public MakeNewDelegate MakeNew;

        /// <summary>
        /// Adopts the given list object itself, so later changes made through that reference also
        /// change this collection. The index is rebuilt from scratch, and because it uses indexer
        /// assignment, a repeated ID keeps the last item instead of throwing. No ListChanged event
        /// is raised.
        /// </summary>
        public void ReplaceList(List<T> replacement)
        {
            _list = replacement;
            _index.Clear();
            foreach (T item in replacement)
                _index[item.ID] = item;
        }

        public int IndexOf(T item)
        {
            return _list.IndexOf(item);
        }

        /// <summary>
        /// Reorders positions only, so the index stays valid because the same items remain. No
        /// ListChanged event is raised, and the same holds for Sort.
        /// </summary>
        public void Swap(int i, int j)
        {
            if (i == j) return;
            T item = _list[i];
            _list[i] = _list[j];
            _list[j] = item;
        }

        public void Sort(Comparison<T> comparison)
        {
            _list.Sort(comparison);
        }

        /// <summary>
        /// Moves the index entry from the item's current ID to newID without changing item.ID
        /// itself. It returns false only when newID is already a key. When the IDs match, or the
        /// item's ID is not indexed, nothing changes and the result is still true.
        /// </summary>
        public bool ChangeIndexID(T item, string newID)
        {
            if (item.ID != newID)
            {
                if (_index.ContainsKey(newID)) return false;

                if (_index.Remove(item.ID))
                    _index.Add(newID, item);
            }

            return true;
        }

        public void Insert(int index, T item)
        {
            // Like Add, a duplicate ID throws before the list is touched.
            _index.Add(item.ID, item);
            _list.Insert(index, item);
            _ChangedIndicesForward(ListChangedType.ItemAdded, index);
        }

        public void RemoveAt(int index)
        {
            // The ID is read before the list removal, because afterwards the item is no longer at
            // this position. The removed position is passed as both the new and the old index.
            _index.Remove(_list[index].ID);
            _list.RemoveAt(index);
            _ChangedIndicesReverse(ListChangedType.ItemDeleted, index, index);
        }
        
        public bool ContainsID(string id)
        {
            return _index.ContainsKey(id);
        }

        public bool TryGetValue(string id, out T item)
        {
            return _index.TryGetValue(id, out item);
        }

        /// <summary>
        /// Finds the item by ID and removes it through Remove, so an unknown ID returns false and
        /// raises no event.
        /// </summary>
        public bool RemoveAt(string id)
        {
            T item;
            return _index.TryGetValue(id, out item) && Remove(item);
        }

        public T this[int index]
        {
            get { return _list[index]; }
            set
            {
                // The old item's ID leaves the index and value is stored under its own ID.
                _index.Remove(_list[index].ID);
                _index[value.ID] = value;
                _list[index] = value;
                _ChangedIndicesForward(ListChangedType.ItemChanged, index);
            }
        }

        public T this[string id]
        {
            get { return _index[id]; }
            // An unknown ID appends the value and reports ItemAdded at the last position. A
            // known ID replaces the item in place at its current list position.
            set
            {
                T item;
                if (!_index.TryGetValue(id, out item))
                {
                    // The key here is the id argument, not value.ID.
                    _index[id] = value;
                    _list.Add(value);
                    _ChangedIndicesForward(ListChangedType.ItemAdded, _list.Count-1);
                }
                else
                {
                    // IndexOf scans the list, so replacing an item by ID costs linear time.
                    int index = _list.IndexOf(item);
                    _index.Remove(id);
                    _index[id] = value;
                    _list[index] = value;
                    _ChangedIndicesForward(ListChangedType.ItemChanged, index);
                }
            }
        }

        public void Add(T item)
        {
            _index.Add(item.ID, item);
            _list.Add(item);
            // Count - 1 is read after the list grew, so it is the appended item's position.
            _ChangedIndicesForward(ListChangedType.ItemAdded, Count - 1);
        }

        public void Clear()
        {
            _index.Clear();
            _list.Clear();
            // Reset tells bound views to reload everything; the index 0 here names no particular
            // position.
            _ChangedIndicesForward(ListChangedType.Reset, 0);
        }

        public bool Contains(T item)
        {
            // Membership is decided by ID, so a different object with the same ID counts as
            // contained.
            return _index.ContainsKey(item.ID);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _list.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(T item)
        {
            if (!_index.ContainsKey(item.ID)) return false;

            // The second check is needed because the ID may be indexed under a different object,
            // which IndexOf reports as -1.
            int index = _list.IndexOf(item);
            if (index == -1) return false;

            // The event is raised before the list and index change, so handlers still find the
            // item at its position.
            _ChangedIndicesReverse(ListChangedType.ItemDeleted, index, index);
            _list.RemoveAt(index);
            _index.Remove(item.ID);

            return true;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #region IBindingList Members

        public void AddIndex(PropertyDescriptor property)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Throws when MakeNew is unset. The item goes through Add, so a factory result with a
        /// duplicate ID throws there and nothing is stored.
        /// </summary>
        public object AddNew()
        {
            T newInstance;
            if (MakeNew != null)
                newInstance = MakeNew(_owner);
            else
                throw new InvalidOperationException("Unable to make new instance");
            Add(newInstance);
            return newInstance;
        }

        public bool AllowEdit { get { return true; } }

        public bool AllowNew { get { return true; } }

        public bool AllowRemove { get { return true; } }

        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            throw new NotImplementedException();
        }

        public int Find(PropertyDescriptor property, object key)
        {
            throw new NotImplementedException();
        }

        public bool IsSorted
        {
            get { return false; }
        }

        public event ListChangedEventHandler ListChanged;

        public void RemoveIndex(PropertyDescriptor property)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void _ChangedIndicesForward(ListChangedType type, int index)
        {
            if (ListChanged != null)
                ListChanged(this, new ListChangedEventArgs(type, index));
        }

        /// <summary>
        /// first becomes the event's new index and last its old index.
        /// </summary>
        private void _ChangedIndicesReverse(ListChangedType type, int first, int last)
        {
            if (ListChanged != null)
                ListChanged(this, new ListChangedEventArgs(type, first, last));
        }

        public void RemoveSort()
        {
            throw new NotImplementedException();
        }

        public ListSortDirection SortDirection
        {
            get { throw new NotImplementedException(); }
        }

        public PropertyDescriptor SortProperty
        {
            get { throw new NotImplementedException(); }
        }

        public bool SupportsChangeNotification
        {
            get { return true; }
        }

        public bool SupportsSearching
        {
            get { return false; }
        }

        public bool SupportsSorting
        {
            get { return false; }
        }

        #endregion

        #region IList Members

        public int Add(object value)
        {
            // A value that is not a T becomes null through "as", and Add then fails when it reads
            // the ID. Count - 1 is the appended position.
            Add(value as T);
            return Count - 1;
        }

        public bool Contains(object value)
        {
            return Contains(value as T);
        }

        public int IndexOf(object value)
        {
            return IndexOf(value as T);
        }

        public void Insert(int index, object value)
        {
            Insert(index, value as T);
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        public void Remove(object value)
        {
            Remove(value as T);
        }

        object IList.this[int i]
        {
            get { return _list[i]; }
            set { this[i] = value as T; }
        }

        #endregion

        #region ICollection Members

        /// <summary>
        /// Copies element by element with SetValue, so the array's element type must accept T.
        /// Items land at index, index + 1, and so on, in list order.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            for (int i = 0; i < _list.Count; i++)
                array.SetValue(_list[i], i+index);
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { throw new NotImplementedException(); }
        }

        #endregion
    }
}
