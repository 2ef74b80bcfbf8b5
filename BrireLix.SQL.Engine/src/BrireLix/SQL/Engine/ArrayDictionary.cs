/*
 * Keeps a collection of named items both in insertion order and by name. A list holds positions
 * and a dictionary holds keys that compare without regard to case. Every change path updates the
 * two stores together. Items added through Add, Insert or the string indexer are subscribed to
 * their NameChanged event, so the dictionary can be re-keyed when an item is renamed. ItemAdded
 * and ItemRemoved are raised by Add, Insert, Remove, RemoveAt, Clear and the string-keyed setter.
 * Enumerating as T follows list order.
 */
namespace BrireLix.SQL.Engine
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class ArrayDictionary<T> : IList<T>, ICollection<T>, IEnumerable<T>, IEnumerable, IDictionary<string, T>, ICollection<KeyValuePair<string, T>>, IEnumerable<KeyValuePair<string, T>> where T: class, INamed
    {
        private List<T> _List = new List<T>();
        /// <summary>
        /// Names such as Id and ID map to the same key, so they count as duplicates.
        /// </summary>
        private Dictionary<string, T> _Dictionary = new Dictionary<string, T>(new CaseInsensitiveKeyComparer());

        public ArrayDictionary()
        {
        }

        public int IndexOf(T item)
        {
            return this._List.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            // The dictionary is updated first, so a duplicate name throws before the list changes.
            this._Dictionary.Add(item.Name, item);
            this._List.Insert(index, item);
            ((INamed) item).NameChanged += new NameChangedDelegate(this.item_NameChanged);
            this.FireItemAdded(item);
        }

        public void RemoveAt(int index)
        {
            T local = this._List[index];
            this._List.RemoveAt(index);
            this._Dictionary.Remove(local.Name);
            ((INamed) local).NameChanged -= new NameChangedDelegate(this.item_NameChanged);
            this.FireItemRemoved(local);
        }

        public T this[int index]
        {
            get
            {
                return this._List[index];
            }
            set
            {
                // The old item's key is removed, and the new item is keyed under its own name at
                // the same list position; a duplicate name puts the old key back and throws.
                T local = this._List[index];
                this._Dictionary.Remove(local.Name);
                try
                {
                    this._Dictionary.Add(value.Name, value);
                }
                catch
                {
                    this._Dictionary.Add(local.Name, local);
                    throw;
                }
                this._List[index] = value;
                ((INamed) local).NameChanged -= new NameChangedDelegate(this.item_NameChanged);
                ((INamed) value).NameChanged += new NameChangedDelegate(this.item_NameChanged);
            }
        }

        public void Add(T item)
        {
            try
            {
                // A duplicate name makes Dictionary.Add throw before the list is touched. The
                // empty catch swallows it, so the item is quietly not added and no event is
                // raised.
                this._Dictionary.Add(item.Name, item);
                this._List.Add(item);
                ((INamed) item).NameChanged += new NameChangedDelegate(this.item_NameChanged);
                this.FireItemAdded(item);
            }
            catch
            {
            }
        }

        private void item_NameChanged(object sender, string newName)
        {
            T local = sender as T;
            if (local != null)
            {
                // The duplicate check throws SQLEngineException before anything changes. Otherwise
                // the entry under the item's current Name is dropped and re-added under newName.
                T existing;
                if (this._Dictionary.TryGetValue(newName, out existing) && !object.ReferenceEquals(existing, local))
                {
                    throw new SQLEngineException("Duplicate collection item name: " + newName);
                }
                this._Dictionary.Remove(local.Name);
                this._Dictionary.Add(newName, local);
            }
        }

        public void Clear()
        {
            this._Dictionary.Clear();
            // Each item is unsubscribed and reported removed before the list is emptied. The
            // dictionary has already been cleared at this point.
            foreach (T local in this._List)
            {
                ((INamed) local).NameChanged -= new NameChangedDelegate(this.item_NameChanged);
                this.FireItemRemoved(local);
            }
            this._List.Clear();
        }

        public bool Contains(T item)
        {
            return this._List.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            this._List.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get
            {
                return this._List.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public bool Remove(T item)
        {
            // The list decides whether the item was present. Only then is it unsubscribed, unkeyed
            // and reported.
            bool flag = this._List.Remove(item);
            if (flag)
            {
                ((INamed) item).NameChanged -= new NameChangedDelegate(this.item_NameChanged);
                this._Dictionary.Remove(item.Name);
                this.FireItemRemoved(item);
            }
            return flag;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return this._List.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this._List.GetEnumerator();
        }

        public void Add(string key, T value)
        {
            // The key argument is ignored and the entry is stored under value.Name. A duplicate
            // name throws here, since nothing catches it.
            this._Dictionary.Add(value.Name, value);
            this._List.Add(value);
            ((INamed) value).NameChanged += new NameChangedDelegate(this.item_NameChanged);
            this.FireItemAdded(value);
        }

        public bool ContainsKey(string key)
        {
            return this._Dictionary.ContainsKey(key);
        }

        public ICollection<string> Keys
        {
            get
            {
                return this._Dictionary.Keys;
            }
        }

        public bool Remove(string key)
        {
            T local;
            // The lookup ignores case, so Remove("NAME") removes an item named Name.
            if (this._Dictionary.TryGetValue(key, out local))
            {
                this._Dictionary.Remove(key);
                this._List.Remove(local);
                ((INamed) local).NameChanged -= new NameChangedDelegate(this.item_NameChanged);
                this.FireItemRemoved(local);
                return true;
            }
            return false;
        }

        public bool TryGetValue(string key, out T value)
        {
            return this._Dictionary.TryGetValue(key, out value);
        }

        public ICollection<T> Values
        {
            get
            {
                // Returned in dictionary order, which may differ from list order.
                return this._Dictionary.Values;
            }
        }

        public T this[string key]
        {
            get
            {
                return this._Dictionary[key];
            }
            set
            {
                int index;
                T item;
                if (!this._Dictionary.Comparer.Equals(key, value.Name))
                    throw new ArgumentException("The key must match the item's Name.", "key");
                // For an existing key, the new value takes the old item's list position under the
                // same key. The old item is unsubscribed and reported removed before the new one is
                // reported added.
                if (this._Dictionary.ContainsKey(key))
                {
                    index = this._List.IndexOf(this._Dictionary[key]);
                    item = this._List[index];
                    ((INamed) this._List[index]).NameChanged -= new NameChangedDelegate(this.item_NameChanged);
                    this._List[index] = value;
                    this._Dictionary[key] = value;
                    ((INamed) this._List[index]).NameChanged += new NameChangedDelegate(this.item_NameChanged);
                    this.FireItemRemoved(item);
                    this.FireItemAdded(value);
                }
                else
                {
                    // For a new key, the value is appended to the list and stored under the given
                    // key, which matches value.Name.
                    this._List.Add(value);
                    this._Dictionary[key] = value;
                    ((INamed) value).NameChanged += new NameChangedDelegate(this.item_NameChanged);
                    this.FireItemAdded(value);
                }
            }
        }

        /// <summary>
        /// The pair's Key is ignored: the entry is stored under Value.Name and ItemAdded is raised.
        /// </summary>
        public void Add(KeyValuePair<string, T> item)
        {
            this.Add(item.Key, item.Value);
        }

        public bool Contains(KeyValuePair<string, T> item)
        {
            return ((ICollection<KeyValuePair<string, T>>)this._Dictionary).Contains(item);
        }

        void ICollection<KeyValuePair<string, T>>.CopyTo(KeyValuePair<string, T>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<string, T>>)this._Dictionary).CopyTo(array, arrayIndex);
        }

        public bool Remove(KeyValuePair<string, T> item)
        {
            // The dictionary removes the pair only when both the key and the value match.
            bool flag = ((ICollection<KeyValuePair<string, T>>)this._Dictionary).Remove(item);
            if (flag)
            {
                this._List.Remove(item.Value);
                ((INamed)((T)item.Value)).NameChanged -= new NameChangedDelegate(this.item_NameChanged);
                this.FireItemRemoved(item.Value);
            }
            return flag;
        }

        IEnumerator<KeyValuePair<string, T>> IEnumerable<KeyValuePair<string, T>>.GetEnumerator()
        {
            return this._Dictionary.GetEnumerator();
        }

        public event ItemAddedOrRemovedDelegate ItemAdded;

        public event ItemAddedOrRemovedDelegate ItemRemoved;

        private void FireItemAdded(T item)
        {
            if (this.ItemAdded != null)
            {
                this.ItemAdded(item);
            }
        }

        private void FireItemRemoved(T item)
        {
            if (this.ItemRemoved != null)
            {
                this.ItemRemoved(item);
            }
        }

        private sealed class CaseInsensitiveKeyComparer : IEqualityComparer<string>
        {
            public bool Equals(string x, string y)
            {
                // This ignore-case comparison and the lower-casing in GetHashCode must agree, so
                // that keys differing only in case hash alike.
                return string.Compare(x, y, true) == 0;
            }

            public int GetHashCode(string key)
            {
                return key.ToLower().GetHashCode();
            }
        }

        public delegate void ItemAddedOrRemovedDelegate(T item);
    }
}
