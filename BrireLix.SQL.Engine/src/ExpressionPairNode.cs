using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BrireLix.SQL.Engine;

/// <summary>
/// A parse node that represents a SQL join operation
/// </summary>
internal sealed partial class ExpressionPairNode : ParseNode
{
    private JoinType joinType;
    private ParseNode left;
    private ParseNode right;
    private ParseNode condition;

    /// <summary>
    /// Initializes a new instance of the <see cref="ExpressionPairNode"/> class.
    /// </summary>
    /// <param name="joinType">Type of the join.</param>
    /// <param name="left">The left table.</param>
    /// <param name="right">The right table.</param>
    /// <param name="onExpression">The on expression.</param>
    public ExpressionPairNode(JoinType joinType, ParseNode left, ParseNode right, ParseNode onExpression)
    {
        this.joinType = joinType;
        this.left = left;
        this.right = right;
        condition = onExpression;
    }

    /// <summary>
    /// Gets the <see cref="ParseNodeID"/> for the current node.
    /// </summary>
    /// <value>The <see cref="ParseNodeID"/> for the current node.</value>
    public override ParseNodeID ID
    {
        get
        {
            return ParseNodeID.Join;
        }
    }

    /// <summary>
    /// Gets an enumerable collection of child parse nodes.
    /// </summary>
    /// <value>The arguments.</value>
    public override IEnumerable<ParseNode> Arguments
    {
        get
        {
            // The ON condition is not among the two children exposed here.
            for (int i = 0; i < 2; ++i)
                yield return this[i];
        }
    }

    /// <summary>
    /// Gets the argument count.
    /// </summary>
    /// <value>The argument count.</value>
    public override int ArgumentCount
    {
        get
        {
            return 2;
        }
    }

    /// <summary>
    /// Gets the argument at the specified index within the <see cref="Arguments"/> collection.
    /// </summary>
    /// <value>The argument at the specified index.</value>
    public override ParseNode this[int index]
    {
        get
        {
            if (index == 0)
                return left;
            if (index == 1)
                return right;
            // Indexes outside 0 and 1 give null.
            return null;
        }
    }

    public override string ToString()
    {
        StringBuilder sql = new StringBuilder();
        sql.Append(left.ToString());
        // Join types without a case contribute no keyword, which leaves the two sides printed next
        // to each other.
        switch (joinType)
        {
            case JoinType.Cross:
                sql.Append(" CROSS JOIN ");
                break;
            case JoinType.Inner:
                sql.Append(" INNER JOIN ");
                break;
            case JoinType.Left:
                sql.Append(" LEFT OUTER JOIN ");
                break;
            case JoinType.Right:
                sql.Append(" RIGHT OUTER JOIN ");
                break;
            case JoinType.Full:
                sql.Append(" FULL OUTER JOIN ");
                break;
            case JoinType.Natural:
                sql.Append(" NATURAL JOIN ");
                break;
        }
        sql.Append(right.ToString());
        // A null condition omits the ON clause, as is needed for CROSS and NATURAL joins.
        if (condition != null)
        {
            sql.Append(" ON ");
            sql.Append(condition.ToString());
        }
        return sql.ToString();
    }
}
