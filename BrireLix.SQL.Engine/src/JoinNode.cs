/*
 * Represents a join of two source nodes with a join kind and an optional condition. Only the left
 * and right sources are exposed as arguments, at indexes 0 and 1, so a walk over Arguments does
 * not visit the condition, and any other index returns null. ToString writes the left source, then
 * the right source, then the condition when one is set.
 */
using System.Text;
using System.Collections.Generic;
using BrireLix.SQL.Engine;

internal sealed partial class JoinNode : ParseNode
{
	private JoinNode.JoinKind	_kind;
	private ParseNode			_left;
	private ParseNode			_right;
	private ParseNode			_condition;

	public JoinNode(JoinNode.JoinKind kind, ParseNode left, ParseNode right, ParseNode condition)
	{
		_kind=kind;
		_left=left;
		_right=right;
		_condition=condition;
	}

	public override ParseNode.ParseNodeID ID
	{
		get { return ParseNode.ParseNodeID.Join; }
	}

	public override IEnumerable<ParseNode> Arguments
	{
		get
		{
			yield return _left;
			yield return _right;
		}
	}

	public override int ArgumentCount
	{
		get { return 2; }
	}

	public override ParseNode this[int index]
	{
		get
		{
			if (index==0)
				return _left;
			if (index==1)
				return _right;
			return null;
		}
	}

	public override string ToString()
	{
		StringBuilder	sql=new StringBuilder();

		sql.Append(_left.ToString());

		switch (_kind)
		{
			case JoinKind.Cross:
				sql.Append("");
				break;
			case JoinKind.Inner:
				sql.Append("");
				break;
			case JoinKind.Left:
				sql.Append("");
				break;
			case JoinKind.Full:
				sql.Append("");
				break;
			case JoinKind.Right:
				sql.Append("");
				break;
			case JoinKind.Natural:
				sql.Append("");
				break;
		}

		sql.Append(_right.ToString());

		// A null condition is left out of the text.
		if (_condition!=null)
		{
			sql.Append("");
			sql.Append(_condition.ToString());
		}

		return sql.ToString();
	}
}
