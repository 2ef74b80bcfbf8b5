/*
 * Holds the relations of one SQLTable and records that table as Parent. Like the query relation
 * list, it only stores references: SQLRelation's constructor, setters and ReadXML decide what goes
 * in, and Add, Insert, Remove and the indexer never update the relations themselves. Clear
 * detaches every listed relation from both of its tables.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.SQL.Engine 
{
    /// <summary>
    /// Defines a typed collection of SQLRelation objects.
    /// </summary>
    public class SQLRelationList : System.Collections.Generic.IList<SQLRelation>
    {
        private List<SQLRelation> m_Relations = new List<SQLRelation>();
        private SQLTable m_Parent;

        #region public members
        /// <summary>
        /// Constructs an empty typed collection of relations.
        /// </summary>
        internal SQLRelationList()
        { }

        /// <summary>
        /// Gets the parent table that contains this relation list.
        /// </summary>
        public SQLTable Parent
        {
            get { return m_Parent; }
        }

        /// <summary>
        /// Only stores the value; nothing in the list reads it.
        /// </summary>
        internal void SetParent(SQLTable value)
        {
            m_Parent = value;
        }

        #region IList<SQLRelation> Members

        public int IndexOf(SQLRelation item)
        {
            return m_Relations.IndexOf(item);
        }

        public void Insert(int index, SQLRelation item)
        {
            m_Relations.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            m_Relations.RemoveAt(index);
        }

        /// <summary>
        /// Replacing an entry neither detaches the old relation nor attaches the new one.
        /// </summary>
        public SQLRelation this[int index]
        {
            get { return m_Relations[index]; }
            set { m_Relations[index] = value; }
        }

        #endregion

        #region ICollection<SQLRelation> Members

        public void Add(SQLRelation item)
        {
            // No duplicate check: double entries are avoided only because the relation code lists
            // a self relation once.
            m_Relations.Add(item);
        }

        public void Clear()
        {
            List<SQLRelation> relations = new List<SQLRelation>(m_Relations);

            // Assigning these tables to zero will cause the relation to be
            // removed from this collection.
            m_Relations.Clear();

            // assign the tables to zero AFTER clearing the list to prevent
            // changes to ths list as the relations are iterated.
            foreach (SQLRelation relation in relations)
            {
                // Clearing table X's list also removes each relation from its other table's list,
                // so after Clear a relation from X to Y is gone from Y as well and has both tables
                // null.
                relation.LeftTable = null;
                relation.RightTable = null;
            }
        }

        /// <summary>
        /// Determines whether a relation belongs to this list.
        /// </summary>
        /// <param name="item">a relation object to check</param>
        /// <returns>True if the relation belongs to this list.</returns>
        public bool Contains(SQLRelation item)
        {
            return m_Relations.Contains(item);
        }

        public void CopyTo(SQLRelation[] array, int arrayIndex)
        {
            m_Relations.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return m_Relations.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(SQLRelation item)
        {
            // Leaves the relation's own table references unchanged, so the relation still names
            // this table.
            return m_Relations.Remove(item);
        }

        #endregion

        #region IEnumerable<SQLRelation> Members

        public IEnumerator<SQLRelation> GetEnumerator()
        {
            return m_Relations.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_Relations.GetEnumerator();
        }

        #endregion
        #endregion
    }
    
}
