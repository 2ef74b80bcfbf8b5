/*
 * Keeps the same items in an ordered List and in a Dictionary keyed by each item's Name, using a
 * case-insensitive comparer, so an item can be reached by index or by name. Mutators change both
 * stores together and subscribe to or unsubscribe from each item's NameChanged event. Except for
 * the integer indexer's setter, they also raise ItemAdded or ItemRemoved. item_NameChanged re-keys
 * the dictionary when an item is renamed, which is why removals can find an entry by its current
 * Name.
 */
namespace BrireLix.SQL.Engine
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class ArrayDictionary<T> : IList<T>, IDictionary<string, T> where T : class, INamed
    {
        private List<T> _List = new List<T>();
        /// <summary>
        /// The comparer makes "Salary" and "SALARY" the same key, so two items whose names differ
        /// only in case cannot both be held.
        /// </summary>
        private Dictionary<string, T> _Dictionary = new Dictionary<string, T>(new CaseInsensitiveComparer());

        public ArrayDictionary()
        {
        }

        #region IList<T> Members

        public int IndexOf(T item)
        {
            return _List.IndexOf(item);
        }

        /// <summary>
        /// The dictionary Add runs first, so a duplicate or null name throws before the list is
        /// changed and both stores stay in step.
        /// </summary>
        public void Insert(int index, T item)
        {
            _Dictionary.Add(item.Name, item);
            _List.Insert(index, item);
            item.NameChanged += new NameChangedDelegate(item_NameChanged);
            FireItemAdded(item);
        }

        public void RemoveAt(int index)
        {
            T item = _List[index];
            _List.RemoveAt(index);
            // Removing by the item's current Name works because item_NameChanged keeps the key
            // equal to it.
            _Dictionary.Remove(item.Name);
            item.NameChanged -= new NameChangedDelegate(item_NameChanged);
            FireItemRemoved(item);
        }

        public T this[int index]
        {
            get
            {
                return _List[index];
            }
            set
            {
                T old = _List[index];
                // The old key is removed first, so a replacement with the same name, even in
                // different case, does not collide with it.
                _Dictionary.Remove(old.Name);
                try
                {
                    _Dictionary.Add(value.Name, value);
                }
                catch
                {
                    _Dictionary.Add(old.Name, old);
                    throw;
                }
                old.NameChanged -= new NameChangedDelegate(item_NameChanged);
                value.NameChanged += new NameChangedDelegate(item_NameChanged);
                _List[index] = value;
            }
        }

        #endregion

        #region ICollection<T> Members

        public void Add(T item)
        {
            // Exceptions are swallowed here. A duplicate name throws at the dictionary Add before
            // the list is touched, so the item is simply not added and the caller gets no error.
            // An exception from an ItemAdded handler is also swallowed, and in that case the item
            // is already stored.
            try
            {
                _Dictionary.Add(item.Name, item);
                _List.Add(item);
                item.NameChanged += new NameChangedDelegate(item_NameChanged);
                FireItemAdded(item);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Must run before the item's Name changes, because the old entry is removed under
        /// theItem.Name. The check is case-insensitive, and a key held by the item itself does not
        /// count as taken, so a rename that only changes case is allowed.
        /// </summary>
        void item_NameChanged(object sender, string newName)
        {
            T theItem = sender as T;

            // A sender that is not a T is ignored.
            if (theItem != null)
            {
                T existing;
                if (this._Dictionary.TryGetValue(newName, out existing) && !object.ReferenceEquals(existing, theItem))
                    throw new SQLEngineException("An item already has used this new name: " + newName);

                this._Dictionary.Remove(theItem.Name);
                this._Dictionary.Add(newName, theItem);
            }
        }

        public void Clear()
        {
            // The dictionary is emptied first, but the list still holds every item during the
            // ItemRemoved callbacks and is cleared only after the loop.
            _Dictionary.Clear();

            foreach (T item in _List)
            {
                item.NameChanged -= new NameChangedDelegate(item_NameChanged);
                FireItemRemoved(item);
            }

            _List.Clear();
        }

        public bool Contains(T item)
        {
            return _List.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _List.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _List.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(T item)
        {
            // The dictionary and the events are touched only if the list actually held the item.
            bool removed = _List.Remove(item);

            if (removed)
            {
                item.NameChanged -= new NameChangedDelegate(item_NameChanged);
                _Dictionary.Remove(item.Name);
                FireItemRemoved(item);
            }

            return removed;
        }

        #endregion

        #region IEnumerable<T> Members

        public IEnumerator<T> GetEnumerator()
        {
            return _List.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _List.GetEnumerator();
        }

        #endregion

        #region IDictionary<string,T> Members

        public void Add(string key, T value)
        {
            // The dictionary is updated first, so a duplicate name throws before the list grows.
            _Dictionary.Add(value.Name, value);
            _List.Add(value);
            value.NameChanged += new NameChangedDelegate(item_NameChanged);
            FireItemAdded(value);
        }

        /// <summary>
        /// Lookups by key are case-insensitive, so ContainsKey("SALARY") finds an item named
        /// Salary.
        /// </summary>
        public bool ContainsKey(string key)
        {
            return _Dictionary.ContainsKey(key);
        }

        public ICollection<string> Keys
        {
            // Keys and Values are the dictionary's live views, and their order can differ from
            // index order.
            get { return _Dictionary.Keys; }
        }

        public bool Remove(string key)
        {
            T item;

            // The key is matched case-insensitively, and the item found is then removed from the
            // list by equality.
            if (_Dictionary.TryGetValue(key, out item))
            {
                _Dictionary.Remove(key);
                _List.Remove(item);
                item.NameChanged -= new NameChangedDelegate(item_NameChanged);
                FireItemRemoved(item);
                return true;
            }

            return false;
        }

        public bool TryGetValue(string key, out T value)
        {
            return _Dictionary.TryGetValue(key, out value);
        }

        public ICollection<T> Values
        {
            get { return _Dictionary.Values; }
        }

        public T this[string key]
        {
            get
            {
                return _Dictionary[key];
            }
            set
            {
                // The key must name the item itself under the same case-insensitive comparison;
                // for example, key "salary" with a value named Salary is accepted.
                if (!_Dictionary.Comparer.Equals(key, value.Name))
                    throw new ArgumentException("The key must match the item's Name.", "key");

                if (_Dictionary.ContainsKey(key))
                {
                    // Replacing an existing entry keeps its list position, which a linear IndexOf
                    // scan finds. After the swap, ItemRemoved is raised for the old item and then
                    // ItemAdded for the new one.
                    int index = _List.IndexOf(_Dictionary[key]);
                    T old = _List[index];
                    _List[index].NameChanged -= new NameChangedDelegate(item_NameChanged);
                    _List[index] = value;
                    _Dictionary[key] = value;
                    _List[index].NameChanged += new NameChangedDelegate(item_NameChanged);
                    FireItemRemoved(old);
                    FireItemAdded(value);
                }
                else
                {
                    _List.Add(value);
                    // A new entry is stored under the given key, which matches value.Name.
                    _Dictionary[key] = value;
                    value.NameChanged += new NameChangedDelegate(item_NameChanged);
                    FireItemAdded(value);
                }
            }
        }

        #endregion

        #region ICollection<KeyValuePair<string,T>> Members

        /// <summary>
        /// This path ignores the pair's Key, stores the entry under Value.Name and raises ItemAdded.
        /// </summary>
        public void Add(KeyValuePair<string, T> item)
        {
            this.Add(item.Key, item.Value);
        }

        public bool Contains(KeyValuePair<string, T> item)
        {
            // Matches the key case-insensitively and the value by the value type's default
            // equality.
            return ((ICollection<KeyValuePair<string, T>>)this._Dictionary).Contains(item);
        }

        void ICollection<KeyValuePair<string, T>>.CopyTo(KeyValuePair<string, T>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<string, T>>)this._Dictionary).CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// This path raises ItemRemoved.
        /// </summary>
        public bool Remove(KeyValuePair<string, T> item)
        {
            // The dictionary removes the pair only when both key and value match, and only then
            // are the list and the events touched.
            bool removed = ((ICollection<KeyValuePair<string, T>>)this._Dictionary).Remove(item);

            if (removed)
            {
                _List.Remove(item.Value);
                item.Value.NameChanged -= new NameChangedDelegate(item_NameChanged);
                FireItemRemoved(item.Value);
            }

            return removed;
        }

        #endregion

        #region IEnumerable<KeyValuePair<string,T>> Members

        IEnumerator<KeyValuePair<string, T>> IEnumerable<KeyValuePair<string, T>>.GetEnumerator()
        {
            // Enumerates in dictionary order, which can differ from the list order used by the
            // typed enumerator.
            return this._Dictionary.GetEnumerator();
        }

        #endregion
        
        /// <summary>
        /// Handlers run synchronously after both stores have changed. An exception from a handler
        /// therefore reaches the caller with the change already made, except in Add(T), which
        /// swallows it.
        /// </summary>
        public delegate void ItemAddedOrRemovedDelegate(T item);
		public event ItemAddedOrRemovedDelegate ItemAdded;
		public event ItemAddedOrRemovedDelegate ItemRemoved;

		private void FireItemAdded(T item)
		{
			if (ItemAdded != null)
				ItemAdded(item);
		}

		private void FireItemRemoved(T item)
		{
			if (ItemRemoved != null)
				ItemRemoved(item);
		}

        private sealed class CaseInsensitiveComparer : IEqualityComparer<string>
        {
            public CaseInsensitiveComparer()
            {
            }

            #region IEqualityComparer<string> Members

            /// <summary>
            /// string.Compare with ignoreCase uses the current culture, and GetHashCode lowercases
            /// with the current culture too, so "Salary" and "SALARY" compare equal and both hash
            /// as "salary".
            /// </summary>
            public bool Equals(string x, string y)
            {
                return string.Compare(x, y, true) == 0;
            }

            public int GetHashCode(string obj)
            {
                return obj.ToLower().GetHashCode();
            }

            #endregion
        }
    }
}
