using System.Collections.Generic;

namespace QubeXL.Objects
{
    /// <summary>
    /// An array of any type that can also be accessed using strings
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ArrayStringDictionary<T>
    {
        /// <summary>
        /// Adds and item to the end of the array
        /// </summary>
        /// <param name="value">The new item</param>
        /// <returns>The index of the new item</returns>
        public int Add(object value)
        {
            // The returned index is meant for the indexer and for RemoveAt, so it is only valid
            // until the next Insert, Move or Remove shifts the positions.
            return 0;
        }

        /// <summary>
        /// Total number of items
        /// </summary>
        public int Count { get; }

        /// <summary>
        /// Removes all items from the collection
        /// </summary>
        public void Clear()
        {
        }

        /// <summary>
        /// Determines if an item is in the array
        /// </summary>
        /// <param name="value">The item to find</param>
        /// <returns>True if the item is in the array, otherwise False</returns>
        public bool Contains(object value)
        {
            // The object overload is chosen whenever the argument's static type is not T, so a
            // value typed as object never reaches the T overload.
            return false;
        }

        /// <summary>
        /// Determines if an item is in the array
        /// </summary>
        /// <param name="item">The item to find</param>
        /// <returns>True if the item is in the array, otherwise False</returns>
        public bool Contains(T item)
        {
            return false;
        }

        /// <summary>
        /// Determines if an item is in the array
        /// </summary>
        /// <param name="key">The item name</param>
        /// <returns>True if the item is in the array, otherwise False</returns>
        public bool ContainsKey(string key)
        {
            // Keys go by name, while Contains goes by item. An item can be present without its
            // name being found if the two are out of step before ReIndex.
            return false;
        }

        /// <summary>
        /// Enumerator
        /// </summary>
        /// <returns></returns>
        public IEnumerator<T> GetEnumerator()
        {
            // Being an iterator, this returns an empty sequence rather than null, so a foreach
            // over the collection is always safe and simply does nothing.
            yield break;
        }

        /// <summary>
        /// Determines the index of a named item
        /// </summary>
        /// <param name="name"></param>
        /// <returns>The index of the item or -1 if not found</returns>
        public int IndexOfName(string name)
        {
            // Callers should test for a negative result before using it as an index into the
            // integer indexer.
            return 0;
        }

        /// <summary>
        /// Insert a new item at the specified position
        /// </summary>
        /// <param name="index">The index to insert before</param>
        /// <param name="value">The new item</param>
        public void Insert(int index, object value)
        {
        }

        /// <summary>
        /// Move (reposition) an item within the collection
        /// </summary>
        /// <param name="oldIndex">The current index of the item</param>
        /// <param name="newIndex">The new index of the item</param>
        public void Move(int oldIndex, int newIndex)
        {
        }

        /// <summary>
        /// Update the items index to reflect the position within the collection
        /// </summary>
        public void ReIndex()
        {
        }

        /// <summary>
        /// Removes an item from the collection
        /// </summary>
        /// <param name="value">The item to remove</param>
        public void Remove(object value)
        {
        }

        /// <summary>
        /// Remove an item from the collection
        /// </summary>
        /// <param name="index">The index of the item to remove</param>
        public void RemoveAt(int index)
        {
        }

        /// <summary>
        /// Returns an named item by index
        /// </summary>
        /// <param name="index">The index of the item</param>
        /// <returns>The item or null if not found</returns>
        /// <remarks>Will create an empty item of the type is type has a zero argument constructor, otherwise null </remarks>
        public T this[int index]
        {
            // For a reference type T, default(T) is null, so callers of the integer indexer must
            // expect null.
            get { return default(T); }
            // Assigning through the indexer replaces the item at that position. Positions of other
            // items are unchanged, so no ReIndex is needed for a plain replacement.
            set { }
        }

        /// <summary>
        /// Returns an named item by name
        /// </summary>
        /// <param name="key">The items name</param>
        /// <returns>The item or null if not found</returns>
        /// <remarks>Will create an empty item of the type is type has a zero argument constructor, otherwise null </remarks>
        public T this[string key]
        {
            // Same null rule as the integer indexer: a missing key yields default(T), null for
            // reference types.
            get { return default(T); }
            set { }
        }

        /// <summary>
        /// Returns or creates an named item by name
        /// </summary>
        /// <param name="name">The item name</param>
        /// <returns>The item</returns>
        public T Entry(string name)
        {
            // Unlike the string indexer, Entry is documented to return an item in every case,
            // creating it on a missing name. Repeated calls with the same name must hand back the
            // same item, not a second one.
            return default(T);
        }

        /// <summary>
        /// The names of the items in the collection
        /// </summary>
        public string[] Keys { get; }

        /// <summary>
        /// Returns the collection as an List
        /// </summary>
        /// <returns></returns>
        public T[] Items()
        {
            // Items, Values and List expose the same contents. An array returned here is a
            // snapshot, so adding to it does not add to the collection.
            return null;
        }

        /// <summary>
        /// Returns the items in the collection as a generic list interface
        /// </summary>
        public IReadOnlyList<T> List { get; }

        /// <summary>
        /// Returns an items array
        /// </summary>
        public T[] Values { get; }
    }
}
