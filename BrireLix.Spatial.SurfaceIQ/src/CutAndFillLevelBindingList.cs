/*
 * Presents a list of CutAndFillLevel items through the non-generic IBindingList and IList
 * interfaces, so bound controls can add, insert, remove and edit rows and receive change events.
 * The object-typed members convert values with an as-cast to CutAndFillLevel and forward them to
 * the base list. AddNew, Add, Insert and Remove then raise ListChanged through a private event,
 * which the public ListChanged accessors wrap. Sorting, searching and indexing are not offered:
 * their flags report false or their members throw NotImplementedException. Setting an item through
 * the indexer raises no notification.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BrireLix.Spatial.SurfaceIQ
{
    public class CutAndFillLevelBindingList : CutAndFillLevelList, IBindingList
    {
        /// <summary>
        /// Backing delegate for ListChanged. It is null while nobody is subscribed, which is why
        /// each raise checks it first.
        /// </summary>
        private event ListChangedEventHandler _listChangedEvent;

        public CutAndFillLevelBindingList() : base() { }

        #region IBindingList Members

        public void AddIndex(PropertyDescriptor property)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Creates an empty level, appends it and reports ItemAdded at the new last index. For
        /// example, a list that held 3 items reports index 3.
        /// </summary>
        public object AddNew()
        {
            var bvn = new CutAndFillLevel();
            base.Add(bvn);
            if (_listChangedEvent != null)
                _listChangedEvent(this, new ListChangedEventArgs(ListChangedType.ItemAdded,
                    Count - 1));

            return bvn;
        }

        public bool AllowEdit => true;

        public bool AllowNew => true;

        public bool AllowRemove => true;

        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            throw new NotImplementedException();
        }

        public int Find(PropertyDescriptor property, object key)
        {
            throw new NotImplementedException();
        }

        public bool IsSorted => false;


        /// <summary>
        /// Subscriptions are stored in _listChangedEvent, the delegate that the add, insert and
        /// remove members invoke.
        /// </summary>
        public event ListChangedEventHandler ListChanged
        {
            add
            {
                _listChangedEvent += value;
            }

            remove
            {
                _listChangedEvent -= value;
            }
        }

        public void RemoveIndex(PropertyDescriptor property)
        {
            throw new NotImplementedException();
        }

        public void RemoveSort()
        {
            throw new NotImplementedException();
        }

        public ListSortDirection SortDirection { get { throw new NotImplementedException(); } }

        public PropertyDescriptor SortProperty { get { throw new NotImplementedException(); } }
        #endregion
        #region IBindingList Members

        /// <summary>
        /// True because AddNew, Add, Insert and Remove all raise ListChanged.
        /// </summary>
        public bool SupportsChangeNotification => true;

        public bool SupportsSearching { get { throw new NotImplementedException(); } }

        public bool SupportsSorting => false;

        #endregion

        #region IList Members

        /// <summary>
        /// The returned position is Count − 1 after the append. The as-cast turns a value of any
        /// other type into null before it reaches the base list.
        /// </summary>
        public int Add(object value)
        {
            base.Add(value as CutAndFillLevel); var result = Count - 1;
            if (_listChangedEvent != null)
                _listChangedEvent(this, new ListChangedEventArgs(ListChangedType.ItemAdded,
                    Count - 1));
            return result;
        }

        public bool Contains(object value)
        {
            return base.Contains(value as CutAndFillLevel);
        }

        public int IndexOf(object value)
        {
            return base.IndexOf(value as CutAndFillLevel);
        }

        /// <summary>
        /// ItemAdded carries the insertion index itself. For example, inserting at 0 reports 0,
        /// even though every later item moves up by one.
        /// </summary>
        public void Insert(int index, object value)
        {
            base.Insert(index, value as CutAndFillLevel);
            if (_listChangedEvent != null)
                _listChangedEvent(this, new ListChangedEventArgs(ListChangedType.ItemAdded,
                    index));
        }

        public bool IsFixedSize => false;

        /// <summary>
        /// The index is read before removal, while the item can still be found, and is then sent
        /// with ItemDeleted.
        /// </summary>
        public void Remove(object value)
        {
            var Index = IndexOf(value);
            base.Remove(value as CutAndFillLevel);
            if (_listChangedEvent != null)
                _listChangedEvent(this, new ListChangedEventArgs(ListChangedType.ItemDeleted,
                    Index));
        }

        public object this[int index]
        {
            get
            {
                return base[index];
            }
            set
            {
                base[index] = value as CutAndFillLevel;
            }
        }

        #endregion

        #region ICollection Members

        /// <summary>
        /// The target must be a CutAndFillLevel[]; an array of any other type reaches the base call
        /// as null.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            base.CopyTo(array as CutAndFillLevel[], index);
        }

        public bool IsSynchronized => false;

        public object SyncRoot => null;

        #endregion

        
    }
}
