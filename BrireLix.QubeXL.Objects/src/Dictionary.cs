/*
 * A BindingList of named items kept in step with a name-to-item dictionary, so items can be
 * fetched by name as well as by position. List change events add, drop or rebuild dictionary
 * entries, and each item's NameChanged event re-keys it through Rename. Lookups by name go only
 * through the dictionary, so it must match the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BrireLix.QubeXL.Objects
{
    public class Dictionary<TValue> : BindingList<TValue> where TValue : class, INamed
    {
        private System.Collections.Generic.Dictionary<string, TValue> _dictionary;

        public Dictionary()
        {
            _dictionary = new System.Collections.Generic.Dictionary<string, TValue>();

            AddingNew += _addingNew;
            ListChanged += _listChanged;
        }

        /// <summary>
        /// The comparer decides name equality for lookups and for Rename; a case-insensitive
        /// comparer is one example.
        /// </summary>
        public Dictionary(IEqualityComparer<string> comp)
        {
            _dictionary = new System.Collections.Generic.Dictionary<string, TValue>(comp);

            AddingNew += _addingNew;
            ListChanged += _listChanged;
        }

        /// <summary>
        /// A deletion event does not carry the removed item, so every indexed item no longer in the
        /// list is unsubscribed, and the index is then rebuilt from the list.
        /// </summary>
        private void _listChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.Reset)
            {
                ReIndex();
            }
            else if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                foreach (var old in _dictionary.Values)
                {
                    if (!Contains(old))
                    {
                        old.NameChanged -= _nameChanged;
                    }
                }

                ReIndex();
            }
            else if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                // The new item is indexed under its name; Dictionary.Add throws if that name is
                // already taken.
                TValue val = this[e.NewIndex];

                val.NameChanged += _nameChanged;

                _dictionary.Add(val.Name, val);
            }
        }

        private void _addingNew(object sender, AddingNewEventArgs e)
        {
            TValue v = e.NewObject as TValue;

            if (v == null)
            {
                return;
            }

            v.NameChanged += _nameChanged;

            _dictionary.Add(v.Name, v);
        }

        /// <summary>
        /// Relies on the sender still holding its old name, as Dashboard does by raising the event
        /// before storing the new one.
        /// </summary>
        private void _nameChanged(object sender, string newValue)
        {
            Rename((sender as TValue).Name, newValue);
        }
        
        public void ReIndex()
        {
            _dictionary.Clear();

            foreach (var v in this)
            {
                _dictionary[v.Name] = v;
            }
        }

        /// <summary>
        /// List events are suppressed so that the remove-and-insert pair neither unsubscribes nor
        /// re-indexes the item. The names are unchanged, so the dictionary stays valid, and the
        /// finally block turns events back on even if the move throws.
        /// </summary>
        public void MoveUp(int index)
        {
            if (index == 0)
            {
                return;
            }

            try
            {
                RaiseListChangedEvents = false;

                TValue v = this[index];

                RemoveAt(index);
                Insert(index - 1, v);
            }
            finally
            {
                RaiseListChangedEvents = true;
            }
        }

        public void MoveDown(int index)
        {
            if (index >= this.Count - 1)
            {
                return;
            }

            try
            {
                RaiseListChangedEvents = false;

                TValue v = this[index];

                RemoveAt(index);
                Insert(index + 1, v);
            }
            finally
            {
                RaiseListChangedEvents = true;
            }
        }

        public bool ContainsKey(string key)
        {
            return _dictionary.ContainsKey(key);
        }

        public bool TryGetValue(string key, out TValue value)
        {
            return _dictionary.TryGetValue(key, out value);
        }

        /// <summary>
        /// Re-keys an item without touching the list. Names that are equal under the comparer
        /// return early, and a missing old name or an existing new name throws.
        /// </summary>
        public void Rename(string oldName, string newName)
        {
            if (_dictionary.Comparer.Equals(oldName, newName))
            {
                return;
            }

            if (!_dictionary.ContainsKey(oldName))
            {
                throw new Exception("A value named '" + oldName.ToString() + "' does not exist.");
            }

            if (_dictionary.ContainsKey(newName))
            {
                throw new Exception("A value named '" + newName.ToString() + "' already exists.");
            }

            TValue val = _dictionary[oldName];

            _dictionary.Remove(oldName);
            _dictionary.Add(newName, val);
        }

        /// <summary>
        /// Unsubscribes every item before base.Clear, whose Reset event then re-indexes an empty
        /// list.
        /// </summary>
        public new void Clear()
        {
            foreach (var v in this)
                v.NameChanged -= _nameChanged;
            _dictionary.Clear();

            base.Clear();
        }

        public TValue this[string key]
        {
            get
            {
                return _dictionary[key];
            }
        }

        /// <summary>
        /// An unknown key throws KeyNotFoundException from the dictionary.
        /// </summary>
        public int IndexOf(string key)
        {
            return IndexOf(_dictionary[key]);
        }
    }
}
