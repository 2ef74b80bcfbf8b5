/*
 * Wraps a list of query relations for one SQLQueryTable, which sets itself as Parent on
 * construction. Add, Insert, Remove and the indexer change only this list and never touch the
 * relation's tables; the relation's own setters are what keep both tables' lists in step. Clear is
 * the exception: it detaches every relation from both of its tables.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.SQL.Engine
{
  /// <summary>
  /// Defines a collection that maintains an association with an SQLQueryTable.
  /// </summary>
  public class SQLQueryRelationList : System.Collections.Generic.IList<SQLQueryRelation>
  {
    private List<SQLQueryRelation> m_Relations = new List<SQLQueryRelation>();
    private SQLQueryTable m_Parent;

    #region public members
    /// <summary>
    /// Constructs an empty relation list.
    /// </summary>
    internal SQLQueryRelationList()
    { }

    /// <summary>
    /// Gets the parent table that contains this relation list.
    /// </summary>
    public SQLQueryTable Parent
    {
      get { return m_Parent; }
    }

    /// <summary>
    /// Called from each SQLQueryTable constructor; the list itself never reads Parent.
    /// </summary>
    internal void SetParent(SQLQueryTable value)
    {
      m_Parent = value;
    }

    #region IList<SQLQueryRelation> Members

    public int IndexOf(SQLQueryRelation item)
    {
      return m_Relations.IndexOf(item);
    }

    public void Insert(int index, SQLQueryRelation item)
    {
      m_Relations.Insert(index, item);
    }

    public void RemoveAt(int index)
    {
      m_Relations.RemoveAt(index);
    }

    public SQLQueryRelation this[int index]
    {
      get { return m_Relations[index]; }
      set { m_Relations[index] = value; }
    }

    #endregion

    #region ICollection<SQLQueryRelation> Members

    public void Add(SQLQueryRelation item)
    {
      // Duplicates are not checked, so adding a relation already present lists it twice.
      m_Relations.Add(item);
    }

    public void Clear()
    {
      List<SQLQueryRelation> relations = new List<SQLQueryRelation>(m_Relations);
      
      // Assigning these tables to zero will cause the relation to be
      // removed from this collection.
      m_Relations.Clear();
      // assign the tables to zero AFTER clearing the list to prevent
      // changes to ths list as the relations are iterated.
      foreach (SQLQueryRelation relation in relations)
      {
        // Setting LeftTable and RightTable to null also removes the relation from the other
        // table's list, so clearing one table's relations removes them from every table they
        // linked and leaves each relation with no tables.
        relation.LeftTable = null;
        relation.RightTable = null;
      }
    }

    /// <summary>
    /// Determines whether a relation belongs to this list.
    /// </summary>
    /// <param name="item">a relation object to check</param>
    /// <returns>True if the relation belongs to this list.</returns>
    public bool Contains(SQLQueryRelation item)
    {
      return m_Relations.Contains(item);
    }

    public void CopyTo(SQLQueryRelation[] array, int arrayIndex)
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

    public bool Remove(SQLQueryRelation item)
    {
      // Removing here leaves the relation's LeftTable and RightTable unchanged.
      return m_Relations.Remove(item);
    }

    #endregion

    #region IEnumerable<SQLQueryRelation> Members

    public IEnumerator<SQLQueryRelation> GetEnumerator()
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
