/*
 * Pieces that the node classes name but the first commit does not hold: the kinds that the join
 * and set-operation nodes switch on, the join parts that SelectNode reads, the enumerator over a
 * node's indexed arguments, and the unary node's error text.
 */
using System.Collections;
using System.Collections.Generic;
using BrireLix.SQL.Engine;

internal enum JoinType { Inner, Cross, Left, Right, Full, Natural }

internal enum SetOperator { And, Or, Xor, Intersect, Union }

internal sealed partial class UnionNode : ParseNode
{
    internal enum SetOperator { Union, UnionAll, Intersect, Except }
}

internal sealed partial class ExpressionPairNode : ParseNode
{
    /// <summary>The ON condition, or null.</summary>
    public ParseNode ex() { return condition; }

    /// <summary>The kind of join.</summary>
    public JoinType ev() { return joinType; }
}

/// <summary>
/// Walks a node's arguments through its indexer, from 0 to ArgumentCount - 1.
/// </summary>
internal sealed class ParseNodeEnumerator : IEnumerable<ParseNode>
{
    private readonly ParseNode node;

    public ParseNodeEnumerator(ParseNode node) { this.node = node; }

    public IEnumerator<ParseNode> GetEnumerator()
    {
        for (int i = 0; i < node.ArgumentCount; i++)
            yield return node[i];
    }

    IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}

internal static class StringRes
{
    internal const string SRS_InvalidUnaryOperator = "Invalid unary operator: ";
}
