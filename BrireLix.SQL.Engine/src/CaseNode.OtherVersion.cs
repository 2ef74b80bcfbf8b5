/*
 * Stores a CASE expression as an optional search value, parallel lists of WHEN conditions and THEN
 * results, and an optional ELSE. Callers fill the lists through the getters, which return the live
 * lists. Only THEN results are exposed as arguments, so a walk over Arguments never reaches the
 * search value, the conditions or the ELSE.
 */
using System.Text;
using System.Collections.Generic;
using BrireLix.SQL.Engine;

internal sealed class CaseNode : ParseNode
{
	private	ParseNode				m_SearchArg		= null;
	private	ParseNode				m_ElseExpr		= null;
	private	List<ParseNode>			m_WhenExprs		= new List<ParseNode>();
	private	List<ParseNode>			m_ThenExprs		= new List<ParseNode>();

	public CaseNode()
	{
	}

	public ParseNode GetCaseValue()
	{
		return m_SearchArg;
	}

	public void SetCaseValue(ParseNode value)
	{
		m_SearchArg = value;
	}

	public ParseNode GetElseResult()
	{
		return m_ElseExpr;
	}

	public void SetElseResult(ParseNode value)
	{
		m_ElseExpr = value;
	}

	public List<ParseNode> GetWhenConditions()
	{
		return m_WhenExprs;
	}

	public List<ParseNode> GetThenResults()
	{
		return m_ThenExprs;
	}

	public override ParseNode.ParseNodeID ID
	{
		get { return ParseNodeID.Case; }
	}

	public override IEnumerable<ParseNode> Arguments
	{
		get { return m_ThenExprs; }
	}

	public override int ArgumentCount
	{
		get { return m_ThenExprs.Count; }
	}

	public override ParseNode this[int index]
	{
		get { return m_ThenExprs[index]; }
	}

	public override string ToString()
	{
		StringBuilder	sql=new StringBuilder("CASE ");

        if (m_SearchArg!=null)
			sql.Append(m_SearchArg.ToString());

        // WHEN at position i is paired with THEN at position i, so both lists must grow together;
        // search x, one pair (1,'a') and ELSE 'b' give "CASE x WHEN 1 THEN 'a' ELSE 'b' END ".
        for (int i=0;i<m_WhenExprs.Count;i++)
        {
			sql.Append(" WHEN ");
            sql.Append(m_WhenExprs[i].ToString());
			sql.Append(" THEN ");
            sql.Append(m_ThenExprs[i].ToString());
		}
		
        if (m_ElseExpr!=null)
		{
			sql.Append(" ELSE ");
			sql.Append(m_ElseExpr.ToString());
		}

		sql.Append(" END ");

        return sql.ToString();
	}
}
