using System.Collections.Generic;
using System.IO;
using BrireLix.SQL.Engine;

/// <summary>
/// A parse node that represents a reference to a table
/// </summary>
internal sealed partial class LeafNode : ParseNode
{
    private TableReference Reference3;

    /// <summary>
    /// Initializes a new instance of the <see cref="LeafNode"/> class.
    /// </summary>
    /// <param name="tableReference">The table reference.</param>
    public LeafNode(TableReference tableReference)
    {
        // The reference is not checked for null here. The parameterless constructor leaves it
        // unset, and ToString would then throw.
        Reference3 = tableReference;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LeafNode"/> class.
    /// </summary>
    public LeafNode()
    {

    }

    public TableReference Reference2()
    {
        return Reference3;
    }

    /// <summary>
    /// Gets an enumerable collection of child parse nodes.
    /// </summary>
    /// <value>The arguments.</value>
    public override IEnumerable<ParseNode> Arguments
    {
        get
        {
            // This is a leaf node, so there are no children.
            yield break;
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
            return 0;
        }
    }

    /// <summary>
    /// Evaluates this instance.
    /// </summary>
    /// <returns></returns>
    public override object Evaluate()
    {
        // A table reference has no scalar value, so evaluating it yields null.
        return null;
    }

    public override string ToString()
    {
        return string.IsNullOrEmpty(Alias) ? Reference3.ToString() : Reference3.ToString() + " " + Alias;
    }

    /// <summary>
    /// Gets the argument at the specified index within the <see cref="Arguments"/> collection.
    /// </summary>
    /// <value>The argument at the specified index.</value>
    public override ParseNode this[int index]
    {
        get { return null; }
    }

    /// <summary>
    /// Gets the <see cref="ParseNode.ParseNodeID"/> for the current node.
    /// </summary>
    /// <value>The <see cref="ParseNode.ParseNodeID"/> for the current node.</value>
    public override ParseNodeID ID
    {
        get { return ParseNodeID.TableReference; }
    }

    /// <summary>
    /// Reads nothing, so the reference does not survive a round trip through Write and Read.
    /// </summary>
    public override void Read(BinaryReader reader)
    {
        //No additional information
    }

    public override void Write(BinaryWriter writer)
    {
        // Only the node ID is written; the table reference itself is not serialized.
        writer.Write((int)ID);

        //No additional information
    }
}
