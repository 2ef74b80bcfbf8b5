/*
 * A string-to-string map whose keys are matched by the comparer given to the base dictionary, and
 * which checks the owner's access level before every change made through its own or explicitly
 * implemented mutators. Reads never check access. Read clears the map and then re-adds each pair
 * through Add, so loading also needs write access. Clone copies through the base dictionary's Add,
 * so it runs no access check. Write and Read share one layout: a count, then each key followed by
 * its value.
 */
using System;
using System.IO;
using System.Collections.Generic;
using BrireLix.Spatial.Tabular;

namespace BrireLix.QubeXL.Objects
{
 public class Annotations : Dictionary<string, string>, IDictionary<string, string>, System.Collections.IDictionary, IBinarySerialize
 {
  /// <summary>
  /// Owner whose Security.AccessLevel is checked on every guarded change; it is also handed on to
  /// clones.
  /// </summary>
  ISecurable _Owner;


  public Annotations(ISecurable owner) : base(new CaseInsensitiveEqualityComparer())
  {
   _Owner = owner;
  }

  static Dictionary<string, string> _ActivityDictionary = new Dictionary<string, string>(new CaseInsensitiveEqualityComparer());

  /// <summary>
  /// Returns its argument unchanged, so Add stores exactly the key and value references it was
  /// given.
  /// </summary>
  static string INTERN(string key)
  {
   return key;
  }
  private void AssertCanModify()
  {
   // Compares by enum order: any level below WRITE makes every guarded mutator throw before the
   // map is touched.
   if (_Owner.Security.AccessLevel < SecurableAccess.WRITE)
   {
    throw new System.Exception("Access Denied");
   }
  }


  public new void Add(string key, string value)
  {
   AssertCanModify();

   // Unlike the base Add, an existing key is replaced rather than rejected. The old entry is
   // removed first, so the stored key takes the new spelling: with a case-insensitive comparer,
   // Add("a","1") then Add("A","2") leaves one entry, "A" → "2".
   if (this.ContainsKey(key))
    base.Remove(key);

   string k = INTERN(key);
   string v = INTERN(value);

   base.Add(k, v);
  }

  public new void Clear()
  {
   AssertCanModify();
   base.Clear();
  }

  public new void Remove(string key)
  {
   AssertCanModify();
   base.Remove(key);
  }

  public new string this[string key]
  {
   get { return base[key]; }
   set { AssertCanModify(); base[key] = value; }
  }

  bool IDictionary<string, string>.Remove(string key)
  {
   AssertCanModify();
   return base.Remove(key);
  }

  void ICollection<KeyValuePair<string, string>>.Add(KeyValuePair<string, string> item)
  {
   AssertCanModify();
   // Goes straight to the base Add, so a duplicate key throws here, unlike the public Add.
   base.Add(item.Key, item.Value);
  }

  bool ICollection<KeyValuePair<string, string>>.Remove(KeyValuePair<string, string> item)
  {
   AssertCanModify();
   string value;
   // Removes the entry only when the stored value equals item.Value under string ==; a key match
   // alone is not enough.
   return TryGetValue(item.Key, out value) && value == item.Value && base.Remove(item.Key);
  }

  object System.Collections.IDictionary.this[object key]
  {
   // Returns null for a non-string or missing key instead of throwing.
   get { string value; return key is string && TryGetValue((string)key, out value) ? value : null; }
   // A non-string key or value throws InvalidCastException from the cast, after the access check
   // has passed.
   set { AssertCanModify(); base[(string)key] = (string)value; }
  }

  void System.Collections.IDictionary.Add(object key, object value)
  {
   AssertCanModify();
   base.Add((string)key, (string)value);
  }

  void System.Collections.IDictionary.Remove(object key)
  {
   AssertCanModify();
   if (key is string)
    base.Remove((string)key);
  }

  public Annotations Clone()
  {
   Annotations clone = new Annotations(_Owner);
   foreach (string key in this.Keys )
   {
    ((Dictionary<string, string>)clone).Add(key, this[key]);
   }
   return clone;
  }

  public void Read(System.IO.BinaryReader r)
  {
   // Clear runs the access check, so Read fails before consuming any input when the owner lacks
   // write access.
   this.Clear();
   int count = r.ReadInt32();
   for (int i = 0; i < count; i++)
   {
    string key = r.ReadString();
    string val = r.ReadString();
    this.Add(key, val);
   }
  }

  public void Write(System.IO.BinaryWriter w)
  {
   // The count is written first because Read needs it to know how many pairs follow.
   w.Write(this.Keys.Count);
   foreach (string key in this.Keys)
   {
    w.Write(key);
    w.Write(this[key]);
   }
  }

 }
}
