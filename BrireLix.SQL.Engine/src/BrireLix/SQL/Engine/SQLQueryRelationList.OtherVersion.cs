/*
 * Holds the joins attached to one query table and exposes them through IList by delegating to an
 * inner List. Add, Insert, Remove and the indexer change only this list. Clear also detaches each
 * removed relation from both of its tables, which drops it from the other table's list too.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace BrireLix.SQL.Engine
{
    public class SQLQueryRelationList : IList<SQLQueryRelation>
    {
        /// <summary>
        /// Set by the owning SQLQueryTable constructor through SetParent.
        /// </summary>
        private SQLQueryTable _parent;
        private List<SQLQueryRelation> _relations = new List<SQLQueryRelation>();

        #region constructor

        /// <summary>
        /// ArrayList constructor - ensures that only this object can create this object
        /// </summary>
        internal SQLQueryRelationList()
        {
        }

        #endregion

        #region accessors

        public SQLQueryTable Parent
        {
            get 
            { 
                return _parent; 
            }
        }

        internal void SetParent(SQLQueryTable s)
        {
            _parent = s;
        }

        #endregion

		#region IList<SQLQueryRelation> Members

		public int IndexOf(SQLQueryRelation item)
		{
			return _relations.IndexOf(item);
		}

		public void Insert(int index, SQLQueryRelation item)
		{
			_relations.Insert(index, item);
		}

		public void RemoveAt(int index)
		{
			_relations.RemoveAt(index);
		}

		public SQLQueryRelation this[int index]
		{
			get
			{
				return _relations[index];
			}
			set
			{
			    _relations[index] = value;
			}
		}

		public void Add(SQLQueryRelation item)
		{
			_relations.Add(item);
		}

		public void Clear()
		{
			// The contents are copied and cleared first, because setting LeftTable or RightTable
			// to null calls Remove on the tables' lists, possibly this one; for example, clearing
			// table A's list that holds a relation from A to B empties A's list and then removes
			// the relation from B's.
			SQLQueryRelation[] removals = new SQLQueryRelation[_relations.Count];
			_relations.CopyTo(removals);
			_relations.Clear();
			
			// detach each removed relation from both of its tables
			foreach (SQLQueryRelation sc in removals)
			{
				sc.LeftTable = null;
				sc.RightTable = null;
			}
		}

		public bool Contains(SQLQueryRelation item)
		{
			return _relations.Contains(item);
		}

		public void CopyTo(SQLQueryRelation[] array, int arrayIndex)
		{
			_relations.CopyTo(array, arrayIndex);
		}

		public int Count
		{
			get
			{
				return _relations.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public bool Remove(SQLQueryRelation item)
		{
			return _relations.Remove(item);
		}

		public IEnumerator<SQLQueryRelation> GetEnumerator()
		{
			return _relations.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _relations.GetEnumerator();
		}

		#endregion
	}
}
