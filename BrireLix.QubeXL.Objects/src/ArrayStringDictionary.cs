/*
 * Keeps named items in two structures kept in step: a BindingList that holds their order and
 * drives data binding, and a case-insensitive name-to-item dictionary for lookups. Most additions
 * go through the list, whose ListChanged handler indexes each new item, subscribes to its
 * NameChanged and raises ItemAdded. Deletions and resets rebuild the whole index from the list.
 * Renames re-key the dictionary through item_NameChanged. Every list event is forwarded through
 * this class's own ListChanged, and ItemAdded and ItemRemoved report membership changes to
 * listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using BrireLix.Spatial.Tabular;

namespace BrireLix.QubeXL.Objects
{
 public class ArrayStringDictionary<T> : IBindingList, IList<T>, IDictionary<string, T> where T : class, INamed
 {
 /// <summary>
 /// Source of item order. Count, enumeration, Values and positional access all read this list.
 /// </summary>
 System.ComponentModel.BindingList<T> _List = new BindingList<T>();
 /// <summary>
 /// Name index. It may hold an item under a key other than its current Name when the string indexer
 /// sets a value under a different key.
 /// </summary>
 Dictionary<string, T> _Dictionary = new Dictionary<string, T>(new CaseInsensitiveComparer());

 public ArrayStringDictionary()
 {
  _List.ListChanged += new ListChangedEventHandler(_List_ListChanged);
 }

 /// <summary>
 /// Rebuilds the index from list order. If two items share a name ignoring case, the later one
 /// wins.
 /// </summary>
 public void ReIndex()
 {
    _Dictionary.Clear();
    foreach (T item in this)
     {
      _Dictionary[item.Name] = item;
     }
 }

 /// <summary>
 /// Move item at oldIndex to newIndex
 /// </summary>
 public void Move(int oldIndex, int newIndex)
 {
  T item;
  // Shifts the items between the two positions by one and drops the moved item into place; e.g.
  // Move(1,3) on [a,b,c,d] gives [a,c,d,b]. Each assignment raises a list change event, but every
  // item stays in the collection, so the name index and subscriptions stay valid.
  if (oldIndex < newIndex)
  {
   item = _List[oldIndex];
   for (int i = oldIndex; i < newIndex; i++)
   {
    _List[i] = _List[i + 1];
   }
   _List[newIndex] = item;
  }
  else
  {
   item = _List[oldIndex];
   for (int i = oldIndex; i > newIndex; i--)
   {
    _List[i] = _List[i - 1];
   }
   _List[newIndex] = item;
  }
 }

 void _List_ListChanged(object sender, ListChangedEventArgs e)
 {
  // Reset and ItemDeleted do not carry the removed item, so the whole index is rebuilt from the
  // list.
  if (e.ListChangedType == ListChangedType.Reset)
  {
   ReIndex();
  }

  else if (e.ListChangedType == ListChangedType.ItemDeleted)
  {
   ReIndex();
  }
  else if (e.ListChangedType == ListChangedType.ItemAdded)
  {
   // e.NewIndex is the position the list just filled, so the new item is read back from there.
   T item = this[e.NewIndex];
   _Dictionary[item.Name] = item;
   // Unsubscribing first keeps the handler attached only once if the same item is added again.
   item.NameChanged -= item_NameChanged;
   item.NameChanged += item_NameChanged;
      if (ItemAdded != null) { ItemAdded(item); }
  }
  // Forwarded for every change type, including ItemChanged raised by Move and the indexers.
  if (this.ListChanged != null)
  {
     this.ListChanged(sender, e);
  }
 }
 public event ListChangedEventHandler ListChanged;
 #region IBindingList Members

 public int IndexOf(T item)
 {
  return _List.IndexOf(item);
 }

 public int IndexOfName(string name)
 {
  T item;
  if (_Dictionary.TryGetValue(name, out item))
  {
   return _List.IndexOf(item);
  }
  return -1;
 }

 public void Insert(int index, T item)
 {
  // The list raises ItemAdded, and the handler indexes and subscribes the item.
  _List.Insert(index, item);
 }

 public void RemoveAt(int index)
 {
  T item = _List[index];
  // The list raises ItemDeleted, which already rebuilds the index; the explicit removal below
  // leaves that result unchanged.
  _List.RemoveAt(index);
  _Dictionary.Remove(item.Name);
  item.NameChanged -= item_NameChanged;
  if (ItemRemoved != null) { ItemRemoved(item); }
 }

 public T this[int index]
 {
  get
  {
   return _List[index];
  }
  set
  {
   T item = _List[index];
   // The old item is unindexed before the new one is added; Add throws if another item already
   // holds value's name.
   _Dictionary.Remove(item.Name);
   _Dictionary.Add(value.Name, value);
   item.NameChanged -= item_NameChanged;
   // The list raises ItemChanged, not ItemAdded, so the subscription on the next line is done here
   // by hand.
   _List[index] = value;
   value.NameChanged += item_NameChanged;
  }
 }

 public System.Collections.Generic.IReadOnlyList<T> List
 {
  get
  {
   // Returns the BindingList itself through a read-only interface, so callers see later changes.
   return this._List;
  }
 }

 #endregion

 #region ICollection<T> Members

 public void Add(T item)
 {
  // Any exception thrown while adding, including one from a ListChanged or ItemAdded subscriber,
  // is caught and not rethrown.
  try
  {
   _List.Add(item);
  }
  catch (Exception e)
  {
  }
 }

 /// <summary>
 /// Linear scan by reference. It is needed because NameChanged supplies only the new name, and the
 /// item's Name may already hold it.
 /// </summary>
 string FindOldKey(T item)
 {
  foreach (KeyValuePair<string, T> k in _Dictionary)
    if (k.Value == item)
     return k.Key;
  return null;
 }

 void item_NameChanged(object sender, string newName)
 {
  T item = sender as T;
  string oldKey = FindOldKey(item);
  // A case-only rename, e.g. "abc" to "ABC", compares equal, so the entry keeps its old key.
  if (item != null && string.Compare(oldKey, newName, true) != 0)
  {
   // Another item already holds the new name, so the rename is rejected by throwing from the
   // NameChanged event.
   if (_Dictionary.ContainsKey(newName))
    throw new Exception("Name already exists : " + newName);
   _Dictionary.Remove(oldKey);
   _Dictionary.Add(newName, item);
  }
 }

 public void Clear()
 {
  // Each item is unsubscribed and reported removed before the list clears; the Reset that follows
  // rebuilds an empty index.
  _Dictionary.Clear();
  foreach (T item in this._List)
  {
   item.NameChanged -= item_NameChanged;
   if (ItemRemoved != null) { ItemRemoved(item); }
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
  bool b = _List.Remove(item);
  if (b)
  {
      item.NameChanged -= item_NameChanged;
   _Dictionary.Remove(item.Name);
   if (ItemRemoved != null) { ItemRemoved(item);}
  }
  return b;
 }
 #endregion

 #region IEnumerable<T> Members

 public IEnumerator<T> GetEnumerator()
 {
  return _List.GetEnumerator();
 }

 #endregion

 #region IEnumerable Members

 System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
 {
  return _List.GetEnumerator();
 }

 #endregion

 #region IDictionary<string,T> Members

 public void Add(string key, T value)
 {
  // The key is ignored: the ItemAdded handler indexes the value under its own Name.
  _List.Add(value);
 }

 public bool ContainsKey(string key)
 {
  return _Dictionary.ContainsKey(key);
 }

 public ICollection<string> Keys
 {
  // Keys come in dictionary order, which may differ from list order.
  get { return _Dictionary.Keys; }
 }

 public bool Remove(string key)
 {
  T item;
  if (_Dictionary.TryGetValue(key, out item))
  {
   // The entry is removed from the dictionary first, then from the list; the list removal also
   // raises ItemDeleted and a reindex.
   _Dictionary.Remove(key);
   _List.Remove(item);
   item.NameChanged -= item_NameChanged;
   if (ItemRemoved != null) { ItemRemoved(item); }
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
  // Returns the live list in list order.
  get { return _List; }
 }

 public IEnumerable<T> Items()
 {
  return this._List;
 }
 #endregion

 #region IBindingList Members

 public bool AllowEdit
 {
  get { return ((IBindingList)_List).AllowEdit; }
 }

 public bool AllowNew
 {
  get { return ((IBindingList)_List).AllowNew; }
 }

 public bool AllowRemove
 {
  get { return ((IBindingList)_List).AllowRemove; }
 }

 public bool IsSorted
 {
  get { return ((IBindingList)_List).IsSorted; }
 }

 public ListSortDirection SortDirection
 {
  get { return ((IBindingList)_List).SortDirection; }
 }

 public PropertyDescriptor SortProperty
 {
  get { return ((IBindingList)_List).SortProperty; }
 }

 public bool SupportsChangeNotification
 {
  get { return ((IBindingList)_List).SupportsChangeNotification; }
 }

 public bool SupportsSearching
 {
  get { return ((IBindingList)_List).SupportsSearching; }
 }

 public bool SupportsSorting
 {
  get { return ((IBindingList)_List).SupportsSorting; }
 }

 #endregion

 #region IList Members

 public bool IsFixedSize
 {
  get { return ((IList)_List).IsFixedSize; }
 }

 public bool IsSynchronized
 {
  get { return ((System.Collections.ICollection)_List).IsSynchronized; }
 }

 public object SyncRoot
 {
  get { return ((System.Collections.ICollection)_List).SyncRoot; }
 }

 object System.Collections.IList.this[int index]
 {
  get
  {
   return ((IList)_List)[index];
  }
  set
  {
   ((IList)_List)[index] = value;
  }
 }

 public T Entry(string name)
 {
  // Throws KeyNotFoundException for an unknown name.
  return _Dictionary[name];
 }

 public T this[string key]
 {
  get
  {
   try
    {
    return _Dictionary[key];
    }
    catch (KeyNotFoundException)
    {
    // Rethrows so the message names the missing key.
    throw new KeyNotFoundException("The key "+key+" was not found.");
    }
   }
  set
  {
   if (_Dictionary.ContainsKey(key))
   {
    // The replacement keeps the old item's position, and the dictionary keeps the given key even
    // when value.Name differs from it.
    int index = _List.IndexOf(_Dictionary[key]);
       var old = _List[index];
       _List[index].NameChanged -= item_NameChanged;
    // Raises ItemChanged rather than ItemAdded, so subscribing and raising ItemAdded are done here
    // by hand.
    _List[index] = value;
    _Dictionary[key] = value;
    _List[index].NameChanged += item_NameChanged;
    if (ItemRemoved != null) { ItemRemoved(old); }
    if (ItemAdded != null) { ItemAdded(value); }
   }
   else
   {
    // The list raises ItemAdded, which indexes value under its Name; the next line also indexes it
    // under key.
    _List.Add(value);
    _Dictionary[key] = value;
   }
  }
 }

 public void Add(KeyValuePair<string, T> item)
 {
  // The dictionary Add runs first, so a duplicate key throws before the list changes.
  _Dictionary.Add(item.Key, item.Value);
  _List.Add(item.Value);
 }

 public bool Contains(KeyValuePair<string, T> item)
 {
  return ((ICollection<KeyValuePair<string, T>>)_Dictionary).Contains(item);
 }

 void ICollection<KeyValuePair<string, T>>.CopyTo(KeyValuePair<string, T>[] array, int arrayIndex)
 {
  ((ICollection<KeyValuePair<string, T>>)_Dictionary).CopyTo(array, arrayIndex);
 }

 public bool Remove(KeyValuePair<string, T> item)
 {
  // Succeeds only when both key and item match an entry.
  bool b = ((ICollection<KeyValuePair<string, T>>)_Dictionary).Remove(item);
  if (b)
  {
   _List.Remove(item.Value);
   item.Value.NameChanged -= item_NameChanged;
  }
  return b;
 }

 System.Collections.Generic.IEnumerator<KeyValuePair<string, T>> System.Collections.Generic.IEnumerable<KeyValuePair<string, T>>.GetEnumerator()
 {
  return _Dictionary.GetEnumerator();
 }

 #endregion

 #region IList Members

 public void AddIndex(PropertyDescriptor property)
 {
  ((IBindingList)_List).AddIndex(property);
 }

 /// <summary>
 /// AddNew needs T to be creatable by the binding list; the new item is subscribed by the list's
 /// ItemAdded event.
 /// </summary>
 public object AddNew()
 {
  // The list builds the new item and raises ItemAdded, which indexes and subscribes it.
  T myObj = ((IBindingList)_List).AddNew() as T;
  return myObj;
 }

 public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
 {
  ((IBindingList)_List).ApplySort(property, direction);
 }

 public int Find(PropertyDescriptor property, object key)
 {
  return ((IBindingList)_List).Find(property, key);
 }

 public void RemoveIndex(PropertyDescriptor property)
 {
  ((IBindingList)_List).RemoveIndex(property);
 }

 public void RemoveSort()
 {
  ((IBindingList)_List).RemoveSort();
 }

 #endregion

 #region IList Members

 public int Add(object value)
 {
  // A value that is not a T becomes null and fails when its Name is read. A duplicate name throws
  // before the list changes. The return value is the new last index.
  T myObj = value as T;
  _Dictionary.Add(myObj.Name, myObj);
  _List.Add(myObj);
  return _List.Count - 1;
 }

 public bool Contains(object value)
 {
  return ((System.Collections.IList)_List).Contains(value);
 }

 public int IndexOf(object value)
 {
  return ((System.Collections.IList)_List).IndexOf(value);
 }


 public int IndexOf(string name)
 {
  T item;
  if (_Dictionary.TryGetValue(name, out item))
  {
   return _List.IndexOf(item);
  }
  return -1;
 }

 public void Insert(int index, object value)
 {
  T item = value as T;
   // Indexed before insertion, so a duplicate name throws before the list changes.
   _Dictionary.Add(item.Name, item);
  _List.Insert(index, item);
 }


 public void Remove(object value)
 {
  T item = value as T;
  bool b = _List.Remove(item);
  if (b)
  {
   item.NameChanged -= item_NameChanged;
   _Dictionary.Remove(item.Name);
   if (ItemRemoved != null) { ItemRemoved(item); }
  }
 }

 #endregion

 #region ICollection Members

 public void CopyTo(Array array, int index)
 {
  ((System.Collections.ICollection)_List).CopyTo(array, index);
 }

 #endregion

 public delegate void ItemAddedOrRemovedDelegate(T item);
 public event ItemAddedOrRemovedDelegate ItemAdded;
 public event ItemAddedOrRemovedDelegate ItemRemoved;

 private sealed class CaseInsensitiveComparer : IEqualityComparer<string>
 {
  public bool Equals(string x, string y)
  {
   return string.Compare(x, y, true) == 0;
  }

  public int GetHashCode(string value)
  {
   // Names that are equal ignoring case lower-case to the same string, so they hash alike, as
   // Equals requires.
   return value.ToLower().GetHashCode();
  }
 }
 }
}
