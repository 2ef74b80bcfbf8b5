/*
 * Holds a call to a named function with any number of argument nodes and prints it as
 * name(arg,arg). In binary form it is a leading tag, a 16-bit argument count, then each argument
 * in order. Evaluation is not supported at this level and always throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BrireLix.SQL.Engine;

internal class FunctionNode : ParseNode
{
    private ObjectName functionName;
    private List<ParseNode> arguments;

    public FunctionNode(ObjectName functionName, params ParseNode[] args)
    {
        this.functionName = functionName;
        this.arguments = new List<ParseNode>(args);
    }

    internal ObjectName GetFunctionDef()
    {
        return this.functionName;
    }

    internal void SetFunctionDef(ObjectName name)
    {
        this.functionName = name;
    }

    public override IEnumerable<ParseNode> Arguments
    {
        get
        {
            return this.arguments;
        }
    }

    public ParseNode GetArgument(int index)
    {
        return this.arguments[index];
    }

    public override int ArgumentCount
    {
        get
        {
            return this.arguments.Count;
        }
    }

    public override object Evaluate()
    {
        throw new InvalidOperationException("Can't evaluate a function without the function name");
    }

    public override ParseNode this[int index]
    {
        get
        {
            return this.arguments[index];
        }
    }

    public override ParseNode.ParseNodeID ID
    {
        get
        {
            return ParseNodeID.Function;
        }
    }

    public override void Read(BinaryReader br)
    {
        // The count is read as a 16-bit value to match the short that Write emits. Arguments are
        // appended to the existing list, and no function name is read from the stream.
        short num = br.ReadInt16();
        this.arguments.Capacity = num;
        for (int i = 0; i < num; i++)
        {
            this.arguments.Add(ParseNode.FromBinary(br));
        }
    }

    public override void Write(BinaryWriter bw)
    {
        // The leading tag is the provider index for the function name plus 8, not the node ID.
        bw.Write(ProviderRegistry.GetProviderIndex(this.functionName.ToString()) + 8);
        bw.Write((short)this.arguments.Count);
        for (int i = 0; i < this.arguments.Count; i++)
        {
            this.arguments[i].Write(bw);
        }
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(this.functionName.ToString());
        builder.Append('(');
        // Arguments are joined by a bare comma, so a name printing as F with value arguments 1 and
        // 'a' gives F(1,'a').
        for (int i = 0; i < this.arguments.Count; i++)
        {
            if (i > 0)
            {
                builder.Append(",");
            }
            builder.Append(this.arguments[i].ToString());
        }
        builder.Append(')');
        return builder.ToString();
    }
}
