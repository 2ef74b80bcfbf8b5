using System.Collections.Generic;
using BrireLix.SQL.Engine;

/// <summary>
/// A parse node that represents a binary logic operator such as AND, OR, and XOR
/// </summary>
internal sealed partial class LeftRightNode : ParseNode
{
    private SetOperator operatorKind;
    private ParseNode left;
    private ParseNode right;

    /// <summary>
    /// Initializes a new instance of the <see cref="LeftRightNode"/> class.
    /// </summary>
    /// <param name="type">The type of binary logic operator.</param>
    /// <param name="left">The left node.</param>
    /// <param name="right">The right node.</param>
    public LeftRightNode(SetOperator type, ParseNode left, ParseNode right)
    {
        operatorKind = type;
        this.left = left;
        this.right = right;
    }

    /// <summary>
    /// Gets the <see cref="ParseNodeID"/> for the current node.
    /// </summary>
    /// <value>The <see cref="ParseNodeID"/> for the current node.</value>
    public override ParseNodeID ID
    {
        get
        {
            // Every instance reports Union whatever its operator kind, so code that branches on ID
            // cannot tell AND, OR, XOR or INTERSECT apart.
            return ParseNodeID.Union;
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
            // Always yields exactly two children, left then right, through the indexer; a child
            // may be null if the constructor was given null.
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
            // Any index other than 0 or 1 returns null instead of throwing.
            return null;
        }
    }

    /// <summary>
    /// Renders the node as "left OP right" with no parentheses added, so grouping depends on the
    /// child nodes' own text.
    /// </summary>
    public override string ToString()
    {
        string opType = string.Empty;
        switch (operatorKind)
        {
            case SetOperator.And:
                opType = " AND ";
                break;
            case SetOperator.Or:
                opType = " OR ";
                break;
            case SetOperator.Xor:
                opType = " XOR ";
                break;
            case SetOperator.Intersect:
                opType = " INTERSECT ";
                break;
            case SetOperator.Union:
                opType = " UNION ";
                break;
        }
        // Operator kinds without a case leave the separator empty, so the two
        // sides are printed with nothing between them.
        return left.ToString() + opType + right.ToString();
    }
}
