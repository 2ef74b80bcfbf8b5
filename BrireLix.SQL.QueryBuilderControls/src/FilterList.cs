/*
 * A list of Filter objects that raises ListChanged after every change made through Insert,
 * RemoveAt, the indexer setter, Add, Clear and Remove. Reads and enumeration go straight to the
 * inner List<Filter> and raise nothing.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.SQL.QueryBuilderControls
{
    public class FilterList : IList<Filter>
    {
        EventHandler listChanged = null;
        /// <summary>
        /// The explicit accessors store subscribers in the private delegate that RaiseListChanged
        /// invokes.
        /// </summary>
        public event EventHandler ListChanged
        { 
            add { listChanged += value; }
            remove { listChanged -= value; }
        }

        void RaiseListChanged()
        {
            // With no subscribers the delegate is null, so the check avoids a
            // NullReferenceException.
            if (listChanged != null)
                listChanged(this, new EventArgs()); 
        }
        #region IList<Filter> Members

        List<Filter> list = new List<Filter>();
        public int IndexOf(Filter item)
        {
            return list.IndexOf(item);
        }

        public void Insert(int index, Filter item)
        {
            list.Insert(index, item);
            RaiseListChanged();

        }

        public void RemoveAt(int index)
        {
            list.RemoveAt(index);
            RaiseListChanged();        
        }

        public Filter this[int index]
        {
            get
            {
                return list[index];
            }
            set
            {
                list[index] = value;
                // Raised even when the same item is stored again.
                RaiseListChanged();

            }
        }

        #endregion

        #region ICollection<Filter> Members

        public void Add(Filter item)
        {
            list.Add(item);
            RaiseListChanged();  
        }

        public void Clear()
        {
            list.Clear();
            // Raised even if the list was already empty.
            RaiseListChanged();
        }

        public bool Contains(Filter item)
        {
            return list.Contains(item);
        }

        public void CopyTo(Filter[] array, int arrayIndex)
        {
            list.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return list.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(Filter item)
        {
            // The event fires even when the item was not found and false is returned.
            bool ret = list.Remove(item);
            RaiseListChanged();
            return ret;
        }

        #endregion

        #region IEnumerable<Filter> Members

        public IEnumerator<Filter> GetEnumerator()
        {
            // This is the inner list's enumerator, so changing the FilterList during a foreach
            // throws InvalidOperationException.
            return list.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return list.GetEnumerator();
        }

        #endregion
    }
}
