using System;
using System.Collections.Generic;

namespace BrireLix.SQL.Engine
{
	/// <summary>
	/// Summary description for ArrayDictionary.
	/// </summary>
	public class ArrayDictionary<T> where T : INamed {
		/// <summary>
		/// Delegate for the ItemAdded and ItemRemoved events.
		/// </summary>
		/// <param name="item"></param>
		public delegate void ItemAddedOrRemovedDelegate(T item);
		/// <summary>
		/// Event fired just after an item is added.
		/// </summary>
		public event ItemAddedOrRemovedDelegate ItemAdded;
		/// <summary>
		/// Event fired just after an item is removed.
		/// </summary>
		public event ItemAddedOrRemovedDelegate ItemRemoved;
		/// <summary>
		/// Items keep insertion order; the name lookups scan this list linearly, so every lookup by
		/// name costs one pass over all items.
		/// </summary>
		private List<T> items = new List<T>();
		/// <summary>
		/// Indexer
		/// </summary>
		public T this[int index] { get { return items[index]; } }
		/// <summary>
		/// Indexer for name.
		/// </summary>
		public T this[string name] {
			// An unknown name yields default(T), which is null for class items, rather than
			// throwing like the integer indexer.
			get {
				int r = IndexOf(name);
				if ( r < 0 ) return default(T);
				return items[r];
			}
		}
		/// <summary>
		/// Add an item and fire the ItemAdded event if the item does not already exist within the array.
		/// </summary>
		/// <param name="item"></param>
		public void Add(T item)
		{
			// Names are unique ignoring case, so "Orders" and "ORDERS" cannot both be added; the
			// check runs before the list changes, so a duplicate leaves the collection and events
			// untouched.
			if ( ContainsKey(item.Name) ) {
				throw new ArgumentException("An item of name '" + item.Name + "' has already been added to the collection.");
			}
			items.Add(item);
			if ( ItemAdded != null ) ItemAdded(item);
		}
		/// <summary>
		/// Remove a specific item and fire the ItemRemoved event for it.
		/// </summary>
		/// <param name="item"></param>
		public void Remove(T item) {
			// Removal is by item identity (List.IndexOf uses Equals), not by name; an item not
			// present is ignored silently and no event fires.
			int r = items.IndexOf(item);
			if ( r >= 0 ) {
				items.RemoveAt(r);
				if ( ItemRemoved != null ) ItemRemoved(item);
			}
		}
		/// <summary>
		/// Remove an item found at a specific index and fire the ItemRemoved event.
		/// </summary>
		/// <param name="index"></param>
		public void RemoveAt(int index) {
			BoundsCheck(index);
			T item = items[index];
			items.RemoveAt(index);
			if ( ItemRemoved != null ) ItemRemoved(item);
		}
		/// <summary>
		/// Clear the array (without firing any events).
		/// </summary>
		public void Clear() { items.Clear(); }
		/// <summary>
		/// Returns the index of the named item if found, else less than 0.
		/// </summary>
		/// <param name="name"></param>
		/// <returns>index of item</returns>
		public int IndexOf(string name) {
			for ( int i = 0; i < items.Count; i++ ) {
				// Case-insensitive comparison, matching the uniqueness rule in Add.
				if ( string.Compare(name, items[i].Name, true) == 0 ) return i;
			}
			return -1;
		}
		/// <summary>
		/// Named item exists?
		/// </summary>
		/// <param name="name"></param>
		/// <returns>yes/no</returns>
		public bool ContainsKey(string name) {
			return IndexOf(name) >= 0;
		}
		/// <summary>
		/// Count of items.
		/// </summary>
		public int Count { get { return items.Count; } }
		/// <summary>
		/// Bounds check to confirm that an index falls within proper limits and throw an exception if it does not.
		/// </summary>
		/// <param name="index"></param>
		/// <exception cref=" IndexOutOfRangeException"></exception>
		public void BoundsCheck(int index) {
			if ( index < 0 || index >= items.Count ) throw new IndexOutOfRangeException();
		}
		/// <summary>
		/// Enumerator over the items.
		/// </summary>
		/// <returns>enumerator</returns>
		public IEnumerator<T> GetEnumerator() {
			return items.GetEnumerator();
		}
	}
}
