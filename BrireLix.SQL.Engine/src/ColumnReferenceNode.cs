using System.Collections.Generic;
using System.IO;
using BrireLix.SQL.Engine;

/// <summary>
/// A parse node that represents a reference to a column
/// </summary>
internal sealed partial class ColumnReferenceNode : ParseNode
{
    private QualifiedName Column;

    /// <summary>
    /// Initializes a new instance of the <see cref="ColumnReferenceNode"/> class.
    /// </summary>
    /// <param name="references">The references.</param>
    public ColumnReferenceNode(QualifiedName references)
    {
        this.Column = references;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColumnReferenceNode"/> class.
    /// </summary>
    public ColumnReferenceNode()
    {
    }

    public QualifiedName Column2()
    {
        return Column;
    }

    /// <summary>
    /// Gets an enumerable collection of child parse nodes.
    /// </summary>
    /// <value>The arguments.</value>
    public override IEnumerable<ParseNode> Arguments
    {
        get
        {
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
        // A column reference has no value at parse time.
        return null;
    }

    public override string ToString()
    {
        // Throws if the node was built with the parameterless constructor, because the column name
        // is then null.
        return Column.ToString();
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
        get { return ParseNodeID.Reference; }
    }

    public override void Read(BinaryReader reader)
    {
        Column = new QualifiedName(reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString());
    }

    public override void Write(BinaryWriter writer)
    {
        writer.Write((int)ID);

        // The name's database, schema, table and column parts, which Read takes back in order.
        writer.Write(Column.DatabaseName());
        writer.Write(Column.SchemaName());
        writer.Write(Column.TableName());
        writer.Write(Column.ColumnName());
    }
}
