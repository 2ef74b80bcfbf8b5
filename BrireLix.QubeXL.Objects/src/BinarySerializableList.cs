/*
 * A list of binary-serializable items that writes itself as a count followed by each item's own
 * Write output. Read rebuilds the list by creating one new item for each counted entry and letting
 * that item read its own data.
 */
using System;
using System.Collections.Generic;
using BrireLix.Spatial.Tabular;

namespace BrireLix.QubeXL.Objects
{
 public class BinarySerializableList<T> : List<T>, IBinarySerialize where T : IBinarySerialize
 {
 public BinarySerializableList(IEnumerable<T> items)
 {
  // A null source gives an empty list; a null item throws before it is added, leaving the earlier
  // items in place.
  if (items == null)
  {
   return;
  }
  foreach (T item in items)
  {
   if (item == null)
   {
    throw new ArgumentNullException("item");
   }
   this.Add(item);
  }
 }

 #region IBinarySerialize Members

 public void Read(System.IO.BinaryReader r)
 {
  // The count is read before clearing, so a failed read leaves the list unchanged.
  int Count = r.ReadInt32();
  Clear();
  for (int i = 0; i < Count; i++)
  {
   // Needs T to have a public parameterless constructor; otherwise the call throws at runtime.
   T task = Activator.CreateInstance<T>();
   task.Read(r);
   Add(task);
  }
 }

 public void Write(System.IO.BinaryWriter w)
 {
  w.Write(this.Count);
  foreach (T task in this)
  {
   task.Write(w);
  }
 }

 #endregion
 }
}
