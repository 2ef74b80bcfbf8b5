/*
 * Gives each kind of parse node a lazily evaluated Children sequence, so a tree walk can visit any
 * node's direct children without knowing its concrete type. Leaf, column reference and constant
 * nodes yield nothing, while unary, aggregate and select nodes yield one child. Binary, left-right
 * and expression-pair nodes yield two children, and the ternary node yields three. A table helper
 * lists the relations of a set of tables.
 */
using Npgsql;
using Oracle.ManagedDataAccess.Client;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class UnaryNode : BrireLix.SQL.Engine.ParseNode
{
    public override IEnumerable<BrireLix.SQL.Engine.ParseNode> Children
    {
        // Because Children is an iterator, the operand field is read when enumeration starts, not
        // when the property is accessed.
        get { yield return operand; }
    }
}

internal sealed partial class LeftRightNode : BrireLix.SQL.Engine.ParseNode
{
    public override IEnumerable<BrireLix.SQL.Engine.ParseNode> Children
    {
        get
        {
            // Left is yielded before right, so any walk over this sequence sees the two sides in
            // that fixed order.
            yield return left;
            yield return right;
        }
    }
}

internal sealed partial class LeafNode : BrireLix.SQL.Engine.ParseNode
{
    public override IEnumerable<BrireLix.SQL.Engine.ParseNode> Children
    {
        get { yield break; }
    }
}

internal sealed partial class ExpressionPairNode : BrireLix.SQL.Engine.ParseNode
{
    public override IEnumerable<BrireLix.SQL.Engine.ParseNode> Children
    {
        get
        {
            yield return left;
            yield return right;
        }
    }
}

internal sealed partial class ColumnReferenceNode : BrireLix.SQL.Engine.ParseNode
{
    public override IEnumerable<BrireLix.SQL.Engine.ParseNode> Children
    {
        get { yield break; }
    }
}

internal sealed partial class TernaryOpNode : BrireLix.SQL.Engine.ParseNode
{
    public override IEnumerable<BrireLix.SQL.Engine.ParseNode> Children
    {
        get
        {
            // The children come in a fixed order: argument first, then lower, then upper.
            yield return leftArg;
            yield return lower;
            yield return upper;
        }
    }
}

internal sealed partial class ConstantNode : BrireLix.SQL.Engine.ParseNode
{
    public override IEnumerable<BrireLix.SQL.Engine.ParseNode> Children
    {
        get { yield break; }
    }
}

namespace BrireLix.SQL.Engine
{
    public partial class AggregateNode : ParseNode
    {
        public override IEnumerable<ParseNode> Children
        {
            get { yield return operand; }
        }
    }

    public partial class BinaryOpNode : ParseNode
    {
        public override IEnumerable<ParseNode> Children
        {
            get
            {
                yield return leftNode;
                yield return rightNode;
            }
        }
    }

    public partial class SQLQueryTable
    {
        /// <summary>
        /// The method reads only its argument, not the instance it is called on.
        /// </summary>
        public IEnumerable<SQLQueryRelation> IterateRelations(IEnumerable<SQLQueryTable> tables)
        {
            foreach (SQLQueryTable t in tables)
            {
                foreach (SQLQueryRelation r in t.Relations)
                {
                    // A relation is yielded only while visiting its LeftTable, so one listed in
                    // both tables' Relations comes out once, and one whose left table is absent
                    // from tables is skipped.
                    if (r.LeftTable == t)
                        yield return r;
                }
            }

        }
    }

    public partial class SelectNode : ParseNode
    {

        public override IEnumerable<ParseNode> Children
        {
            get { yield return tables; }
        }
    }


}
