/*
 * Keeps a collection of surveyed station points that can be loaded from and saved to a CSV file
 * and bound to list controls. Each point is held twice: in a dictionary keyed by station name for
 * lookups and duplicate checks, and in a list that fixes display order and indexes. Every add,
 * insert, remove and replace updates both and then raises ListChanged through FireChanged, which
 * also marks the collection dirty. Open and Save clear the dirty flag after their work. Sorting,
 * searching and indexes are not supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Collections;

namespace BrireLix.Instruments
{
    public class PointList : IBindingList , IList 
    {
        /// <summary>
        /// Set by every FireChanged call and cleared only by Open, Save or the setter.
        /// </summary>
        bool _IsDirty;
        /// <summary>
        /// Maps each point's Key to the point; Add, Insert and ChangeKey refuse a name already
        /// present, so one key holds one point.
        /// </summary>
        Dictionary<string, StationMeasurements> dict = new Dictionary<string, StationMeasurements>(new CaseInsensitiveStringComparer());
        /// <summary>
        /// Holds the same points as dict in display order; indexes used by the binding interfaces
        /// and by ListChanged refer to this list.
        /// </summary>
        List<StationMeasurements> list = new List<StationMeasurements>();
        string _FileName = String.Empty;

        public PointList()
        {
        }
        /// <summary>
        /// Expected column order of the file; Open checks the first eight columns against it by
        /// position, and Save writes the columns in this order.
        /// </summary>
        static string[] Columnnames = new string[] { 
            "StationName",
            "X",
            "Y",
            "Z",
            "Location",
            "Surveyor",
            "FieldBook",
            "FieldBookPage"
        };

        public string FileName
        {
            get 
            {
                return _FileName;
            }
            set
            {
                _FileName = value;
            }
        }

        public bool IsDirty
        {
            get
            {
                return _IsDirty;
            }
            set
            {
                _IsDirty = value;
            }
        }

        public void Open()
        {
            using (CsvFile csv = new CsvFile())
            {
                csv.Open(_FileName);
                // Verify that the names are correct...
                for (int i = 0; i < Columnnames.Length; i++)
                {
                    // Case is ignored here, and columns after the eighth are not checked.
                    if (String.Compare(Columnnames[i], csv.DataTable.Columns[i].ColumnName, true) != 0)
                    {
                        throw new Exception("Not a compatable Measured Point file. Column name mismatch: '" +
                            csv.DataTable.Columns[i].ColumnName + "'");
                    }
                }
                // Names and pages are read as text, so "001" keeps its zeros; only X, Y and Z are numbers.
                foreach (string name in Columnnames.Except(new[] { "X", "Y", "Z" }))
                    csv.DataTable.Columns[name].DataType = typeof(string);
                // Empties both collections and raises a Reset before any row is read.
                Clear();
                while (csv.Read() != null)
                {
                    StationMeasurements ms = new StationMeasurements();
                    ms.StationName = GetString(csv.CurrentRow["StationName"]);
                    ms.X = GetDouble(csv.CurrentRow["X"]);
                    ms.Y = GetDouble(csv.CurrentRow["Y"]);
                    ms.Z = GetDouble(csv.CurrentRow["Z"]);
                    ms.Location = GetString(csv.CurrentRow["Location"]);
                    ms.Surveyor = GetString(csv.CurrentRow["Surveyor"]);
                    ms.FieldBook = GetString(csv.CurrentRow["FieldBook"]);
                    ms.FieldBookPage = GetString(csv.CurrentRow["FieldBookPage"]);
                    // Add puts each row at the front of the list, so file rows A, B, C end up
                    // listed C, B, A. A row whose station name is already loaded is skipped, which
                    // keeps the first one.
                    Add(ms);
                }
            }
            // Clear and Add both set the dirty flag through FireChanged, so it is reset here to
            // mark the freshly read list as unchanged.
            _IsDirty = false;
        }

        /// <summary>
        /// Empty cells come back as null rather than zero, so a missing coordinate stays distinct
        /// from 0.0.
        /// </summary>
        private double? GetDouble(object val)
        {
            if (val == null || val == DBNull.Value)
            {
                return null;
            }
            return Convert.ToDouble(val);
        }

        /// <summary>
        /// Empty cells become an empty string, never null.
        /// </summary>
        private string GetString(object val)
        {
            if (val == null || val == DBNull.Value)
            {
                return String.Empty;
            }
            return val.ToString();
        }

        public void Save()
        {
            using (CsvFile csv = new CsvFile())
            {
                csv.Create(_FileName, Columnnames);
                // Rows are written in list order, which is the order shown in bound controls.
                foreach (StationMeasurements ms in AllItems)
                {
                    csv.CurrentRow["StationName"] = ms.StationName;
                    csv.CurrentRow["X"] = ms.X;
                    csv.CurrentRow["Y"] = ms.Y;
                    csv.CurrentRow["Z"] = ms.Z;
                    csv.CurrentRow["Location"] = ms.Location;
                    csv.CurrentRow["Surveyor"] = ms.Surveyor;
                    csv.CurrentRow["FieldBook"] = ms.FieldBook;
                    csv.CurrentRow["FieldBookPage"] = ms.FieldBookPage;
                    csv.Write();
                }
                csv.Close();
            }
            _IsDirty = false;
        }
        public void Clear()
        {
            dict.Clear();
            list.Clear();
            // Reset tells bound controls to reread the whole list; the index argument carries no
            // position here.
            FireChanged(ListChangedType.Reset, 0);
        }
        /// <summary>
        /// Returns null when no point has that key.
        /// </summary>
        public StationMeasurements Lookup(string key)
        {
            StationMeasurements ms;
            if (dict.TryGetValue(key, out ms))
            {
                return ms;
            }
            return null;
        }
        /// <summary>
        /// Re-keys a point after its StationName was edited in place. When the name differs from
        /// the stored Key, ignoring case, the old entry is dropped and the point is stored under
        /// the new name. If another point already has that name, nothing changes and false comes
        /// back. A change of case only, such as Key "st1" and name "ST1", returns true without
        /// re-keying. No ListChanged is raised.
        /// </summary>
        public bool ChangeKey(StationMeasurements sm)
        {
            if (String.Compare(sm.StationName , sm.Key , true) != 0)
            {
                if (Contains(sm.StationName))
                {
                    return false;
                }
                dict.Remove(sm.Key);
                sm.Key = sm.StationName;
                dict.Add(sm.StationName, sm);
            }
            return true;
        }
        /// <summary>
        /// Returns false and changes nothing when the name is taken. Otherwise it sets Key to the
        /// name so later removal finds the point, and puts the point at index 0, the index reported
        /// to listeners.
        /// </summary>
        public bool Add(StationMeasurements s)
        {
            if (Contains(s.StationName))
            {
                return false;
            }
            dict.Add(s.StationName, s);
            s.Key = s.StationName;
            list.Insert(0, s);
            FireChanged(ListChangedType.ItemAdded, 0);
            return true;
        }
        /// <summary>
        /// Works the same as Add but uses the given position, which is also the index reported to
        /// listeners.
        /// </summary>
        public bool Insert(int index, StationMeasurements s)
        {
            if (Contains(s.StationName))
            {
                return false;
            }
            dict.Add(s.StationName, s);
            s.Key = s.StationName;
            list.Insert(index, s);
            FireChanged(ListChangedType.ItemAdded, index);
            return true;
        }
        /// <summary>
        /// Counted from dict, which holds the same entries as list.
        /// </summary>
        public int Count
        {
            get
            {
                return dict.Count;
            }
        }
        public bool Contains(string key)
        {
            return dict.ContainsKey(key);
        }
        /// <summary>
        /// Uses the stored Key, not the current StationName, so a point renamed but not yet
        /// re-keyed is still found.
        /// </summary>
        public void Remove(StationMeasurements s)
        {
            dict.Remove(s.Key);
            int index = list.IndexOf(s);
            list.RemoveAt(index);
            FireChanged(ListChangedType.ItemDeleted, index);
        }
        /// <summary>
        /// A key that is not present is ignored, and no event is raised.
        /// </summary>
        public void Remove(string key)
        {
            StationMeasurements ms;
            if (dict.TryGetValue(key, out ms))
            {
                dict.Remove(key);
                int index = list.IndexOf(ms);
                list.RemoveAt(index);
                FireChanged(ListChangedType.ItemDeleted, index);
            }
        }

        /// <summary>
        /// Returns the live list itself, so adding or removing while enumerating it makes the
        /// enumerator throw.
        /// </summary>
        public IEnumerable<StationMeasurements> AllItems
        {
            get
            {
                return list;
            }
        }

        #region TypeEditor IBindingList implementation

        public void AddIndex(PropertyDescriptor property)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The new blank point goes through Add, so it appears at index 0.
        /// </summary>
        public object AddNew()
        {
            StationMeasurements ms = new StationMeasurements();
            Add(ms);
            return ms;
        }

        public bool AllowEdit
        {
            get { return true; }
        }

        public bool AllowNew
        {
            get { return true; }
        }

        public bool AllowRemove
        {
            get { return true; }
        }

        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            throw new NotSupportedException();
        }

        public int Find(PropertyDescriptor property, object key)
        {
            throw new NotSupportedException();
        }

        public bool IsSorted
        {
            get { return false; }
        }

        public event ListChangedEventHandler ListChanged;

        /// <summary>
        /// Every change, including the Reset from Clear, marks the collection dirty before
        /// listeners are told.
        /// </summary>
        void FireChanged(ListChangedType ct, int newIndex)
        {
            _IsDirty = true;
            if (ListChanged != null)
            {
                ListChanged(this, new ListChangedEventArgs(ct, newIndex));
            }
        }

        public void RemoveIndex(PropertyDescriptor property)
        {
            throw new NotSupportedException();
        }

        public void RemoveSort()
        {
            throw new NotSupportedException();
        }

        public ListSortDirection SortDirection
        {
            get { throw new NotSupportedException(); }
        }

        public PropertyDescriptor SortProperty
        {
            get { throw new NotSupportedException(); }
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

        /// <summary>
        /// Returns 0 on success because Add always places the point at index 0, and returns -1 when
        /// its name is already in use.
        /// </summary>
        public int Add(object value)
        {
            if (!Add(value as StationMeasurements ))
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Matches by station name through the dictionary, so a different object with the same name
        /// counts as contained.
        /// </summary>
        public bool Contains(object value)
        {
            return Contains((value as StationMeasurements).StationName );
        }

        /// <summary>
        /// Searches the list itself rather than the name dictionary.
        /// </summary>
        public int IndexOf(object value)
        {
            return list.IndexOf(value as StationMeasurements );
        }

        public void Insert(int index, object value)
        {
            Insert(index, value as StationMeasurements );
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Remove(object value)
        {
            Remove(value as StationMeasurements );
        }

        /// <summary>
        /// Looks up the key at that position and removes by key, so both collections and the event
        /// stay in step.
        /// </summary>
        public void RemoveAt(int index)
        {
            string key = list[index].Key;
            Remove(key ); 
        }

        public object this[int index]
        {
            get
            {
                return list[index];
            }
            // Replaces the point at index in both collections and raises ItemChanged for that
            // index.
            set
            {
                StationMeasurements ms = value as StationMeasurements;
                // When the new point has the old one's name, ignoring case, it takes over the old
                // Key so the dictionary entry is simply overwritten.
                if (String.Compare(list[index].StationName, ms.StationName, true) == 0)
                {
                    // same key - just replace
                    ms.Key = list[index].Key;
                    dict[ms.Key] = ms;
                    list[index] = ms;
                }
                else
                {
                    // remove and add with new key
                    if (String.Compare(list[index].Key, ms.StationName, true) != 0 && Contains(ms.StationName))
                    {
                        // The new name may match the outgoing point's stored Key. For example, a
                        // point with Key "A" that was renamed "B" can be replaced by one named
                        // "a", because the old entry is removed next.
                        throw new ArgumentException("Station name already exists: '" + ms.StationName + "'");
                    }
                    // Removing the old key before adding the new one is what lets that same-key
                    // case succeed.
                    dict.Remove(list[index].Key);
                    dict.Add(ms.StationName, ms);
                    ms.Key = ms.StationName;
                    list[index] = ms;

                }
                FireChanged(ListChangedType.ItemChanged, index);
            }

        }

        #endregion

        #region ICollection Members

        public void CopyTo(Array array, int index)
        {
            // Copies in list order.
            list.CopyTo(array as StationMeasurements[], index);
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { throw new NotSupportedException(); }
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Enumerates in list order.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return list.GetEnumerator();
        }

        #endregion
    }
}
