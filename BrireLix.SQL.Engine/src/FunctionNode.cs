/*
 * Represents a function call as a qualified name plus an ordered list of argument nodes. Write
 * emits a leading int from FunctionRegistry's index for the name, then a 16-bit argument count,
 * then each argument's serialized form. Read fills the argument list from that count and the nodes
 * that follow.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using BrireLix.SQL.Engine;

internal class FunctionNode : ParseNode
{
    private QualifiedName _type;
    private List<ParseNode> nodes;

    public FunctionNode(QualifiedName type, params ParseNode[] nodes)
    {
        this._type = type;
        // The params array is copied, so later changes to the caller's array do not reach the
        // node.
        this.nodes = new List<ParseNode>(nodes);
    }

    internal QualifiedName Function3()
    {
        return _type;
    }

    internal void Function2(QualifiedName type)
    {
        _type = type;
    }

    public override IEnumerable<ParseNode> Arguments
    {
        get { return nodes; }
    }
    public ParseNode Argument(int index)
    {
        return nodes[index];
    }
    public override int ArgumentCount
    {
        get { return nodes.Count; }
    }
    public override object Evaluate()
    {
        throw new InvalidOperationException("FunctionNode evaluation NYI");
    }

    public override ParseNode this[int index]
    {
        // An index outside 0 to ArgumentCount-1 throws from the list rather than returning null.
        get { return nodes[index]; }
    }

    public override ParseNodeID ID
    {
        get { return ParseNodeID.Function; }
    }

    /// <summary>
    /// Arguments read here are appended to whatever the list already holds.
    /// </summary>
    public override void Read(BinaryReader br)
    {
        int count = br.ReadInt16();
        nodes.Capacity = count;
        for (int i = 0; i < count; i++)
            nodes.Add(ParseNode.FromBinary(br));
    }

    public override void Write(BinaryWriter bw)
    {
        bw.Write(FunctionRegistry.GetFunctionIndex(this._type.ToString()) + 8);
        bw.Write((short)this.nodes.Count);
        for (int i = 0; i < this.nodes.Count; i++)
            this.nodes[i].Write(bw);
    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(_type.ToString());
        sb.Append('(');
        // Arguments are joined by commas with no spaces. A name that renders as F with arguments a
        // and 3 gives F(a,3), and no arguments give F().
        for (int i = 0; i < this.nodes.Count; i++)
        {
            if (i > 0)
                sb.Append(',');

            sb.Append(this.nodes[i].ToString());
        }
        sb.Append(')');
        return sb.ToString();
    }
}
