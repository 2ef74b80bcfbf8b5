/*
 * Holds the stored relations of one table behind IList, delegating to an inner List. Only Clear
 * reaches beyond the list: it detaches each removed relation from both of its tables through their
 * setters. Add, Insert, Remove and the indexer leave the relations' table links untouched.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace BrireLix.SQL.Engine
{
    public class SQLRelationList : IList<SQLRelation>
    {
        /// <summary>
        /// Assigned through SetParent and null until then.
        /// </summary>
        private SQLTable _parent;
        private List<SQLRelation> _relations = new List<SQLRelation>();

        #region constructor

        /// <summary>
        /// ArrayList constructor - ensures that only this object can create this object
        /// </summary>
        internal SQLRelationList()
        {
        }

        #endregion

        #region accessors

        public SQLTable Parent
        {
            get 
            { 
                return _parent; 
            }
        }

        internal void SetParent(SQLTable s)
        {
            _parent = s;
        }

        #endregion

		#region IList<SQLRelation> Members

		public int IndexOf(SQLRelation item)
		{
			return _relations.IndexOf(item);
		}

		public void Insert(int index, SQLRelation item)
		{
			_relations.Insert(index, item);
		}

		public void RemoveAt(int index)
		{
			_relations.RemoveAt(index);
		}

		public SQLRelation this[int index]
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

		public void Add(SQLRelation item)
		{
			_relations.Add(item);
		}

		public void Clear()
		{
			// The contents are copied and cleared first, because the setters call Remove on the
			// table lists, this one included; for a relation from A to B, clearing A's list then
			// removes it from B's, and a self-relation on A is removed once.
			SQLRelation[] removals = new SQLRelation[_relations.Count];
			_relations.CopyTo(removals);
			_relations.Clear();
			
			// detach each removed relation from both of its tables
			foreach (SQLRelation sc in removals)
			{
				sc.LeftTable = null;
				sc.RightTable = null;
			}
		}

		public bool Contains(SQLRelation item)
		{
			return _relations.Contains(item);
		}

		public void CopyTo(SQLRelation[] array, int arrayIndex)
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

		public bool Remove(SQLRelation item)
		{
			return _relations.Remove(item);
		}

		public IEnumerator<SQLRelation> GetEnumerator()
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
