/*
 * Describes one join condition between two query tables: the expression text for the on clause,
 * the outer join flags and a Visited flag used by SQLQueryTable.GenerateFromClause. The relation
 * registers itself in the Relations lists of the tables it links, both in the constructor and
 * whenever LeftTable or RightTable is reassigned, so both tables see the same object and the from
 * clause builder can reach it from either side.
 */
using System.Collections.Generic;

namespace BrireLix.SQL.Engine
{
  /// <summary>
  /// Defines a relation between two SQLQueryTables.  This class is used for constructing
  /// an SQL query using the from-clause.
  /// </summary>
  public class SQLQueryRelation
  {
    /// <summary>
    /// Both indexes stay -1 until a caller sets them.
    /// </summary>
    private int m_LeftColumnIndex = -1;
    private int m_RightColumnIndex = -1;
    private bool m_AllLeft = false;
    private bool m_AllRight = false;
    private SQLQueryTable m_LeftTable = null;
    private SQLQueryTable m_RightTable = null;
    private ParseNode m_ExpressionNode = null;
    private string m_Expression;
    private object m_Tag = null;
    /// <summary>
    /// Reset to false for all reachable relations at the start of each GenerateFromClause call and
    /// set once the relation is written, which also stops the second copy held by the other table
    /// from being written again.
    /// </summary>
    private bool m_Visited = false;

    /// <summary>
    /// Constructs a relation between two SQLQueryTables.
    /// </summary>
    /// <param name="left">the left side of the relation</param>
    /// <param name="right">the right side of the relation</param>
    /// <param name="expression">the expression that determines whether rows from one table are related to another</param>
    public SQLQueryRelation(SQLQueryTable left, SQLQueryTable right, string expression)
    {
      m_LeftTable = left;
      m_RightTable = right;
      if (left != null)
        left.Relations.Add(this);
      // A relation linking a table to itself is listed once, and a null right table is skipped.
      if(left!=right &&right!=null)
        right.Relations.Add(this);
      m_Expression = expression;
    }

    /// <summary>
    /// Gets or sets whether to include all rows from the left table, even those
    /// for which no matching right table can be found.
    /// </summary>
    public bool AllLeft
    {
      get { return m_AllLeft; }
      set { m_AllLeft = value; }
    }

    /// <summary>
    /// Gets or sets whether to include all rows from the right table even those
    /// for which no matching left table can be found.
    /// </summary>
    public bool AllRight
    {
      get { return m_AllRight; }
      set { m_AllRight = value; }
    }

    /// <summary>
    /// Gets or sets the column index for the left column in the relation.
    /// </summary>
    public int LeftColumnIndex
    {
      get { return m_LeftColumnIndex; }
      set { m_LeftColumnIndex = value; }
    }

    /// <summary>
    /// Gets or sets the column index for the right column in the relation.
    /// </summary>
    public int RightColumnIndex
    {
      get { return m_RightColumnIndex; }
      set { m_RightColumnIndex = value; }
    }

    /// <summary>
    /// Gets or sets the left table in the relation.
    /// </summary>
    public SQLQueryTable LeftTable
    {
      get { return m_LeftTable; }
      set
      {
        // Removes the relation from the old table's list before adding it to the new one, so
        // moving a side leaves no stale entry; the right table's list is untouched.
        if (m_LeftTable != null && m_LeftTable != m_RightTable)
          m_LeftTable.Relations.Remove(this);
        m_LeftTable = value;
        if (m_LeftTable != null && m_LeftTable != m_RightTable)
          m_LeftTable.Relations.Add(this);
      }
    }

    /// <summary>
    /// Gets or sets the right table in the relation.
    /// </summary>
    public SQLQueryTable RightTable
    {
      get { return m_RightTable; }
      set
      {
        // Same bookkeeping as LeftTable on the right side's list; assigning null detaches that
        // side only.
        if (m_RightTable != null && m_RightTable != m_LeftTable)
          m_RightTable.Relations.Remove(this);
        m_RightTable = value;
        if (m_RightTable != null && m_RightTable != m_LeftTable)
          m_RightTable.Relations.Add(this);
      }
    }

    /// <summary>
    /// Gets or sets the expression node tree.
    /// </summary>
    public ParseNode ExpressionNode
    {
      get { return m_ExpressionNode; }
      set { m_ExpressionNode = value; }
    }

    /// <summary>
    /// Gets or sets the string expression that determines whether rows from the left table 
    /// are related to the right table.
    /// </summary>
    public string Expression
    {
      get { return m_Expression; }
      set { m_Expression = value; }
    }

    /// <summary>
    /// Gets or sets user defined data.
    /// </summary>
    public object Tag
    {
      get { return m_Tag; }
      set { m_Tag = value; }
    }

    /// <summary>
    /// Gets or sets whether this relation has been visited when building a query.
    /// </summary>
    public bool Visited
    {
      get { return m_Visited; }
      set { m_Visited = value; }
    }
  }
}
