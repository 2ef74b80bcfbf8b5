/*
 * Holds a binary set operation between two query nodes and renders it back to SQL text. The
 * operator kind is used only by ToString, so a walk over Arguments or the indexer sees only the
 * two operands.
 */
using System.Collections.Generic;
using BrireLix.SQL.Engine;

internal sealed partial class UnionNode : ParseNode
{
	private UnionNode.SetOperator	_type;
	private ParseNode				_left;
	private ParseNode				_right;

	public UnionNode(UnionNode.SetOperator type, ParseNode left, ParseNode right)
	{
		_type=type;
		_left=left;
		_right=right;
	}

	public override ParseNode.ParseNodeID ID
	{
		get { return ParseNode.ParseNodeID.Union; }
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
			// Any index other than 0 or 1 yields null rather than throwing.
			return null;
		}
	}

	public override string ToString()
	{
		string	typeS=string.Empty;

		switch (_type)
		{
			case SetOperator.Union:
				typeS=" UNION ";
				break;
			case SetOperator.UnionAll:
				typeS=" UNION ALL ";
				break;
			case SetOperator.Intersect:
				typeS=" INTERSECT ";
				break;
			case SetOperator.Except:
				typeS=" EXCEPT ";
				break;
		}

		return _left.ToString()+typeS+_right.ToString();
	}
}
