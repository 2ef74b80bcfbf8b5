/*
 * Represents a three-operand expression and prints it back as SQL in the form lhs BETWEEN rhs AND
 * other, or with NOT BETWEEN for the NotBetween code. Arguments and the indexer expose the three
 * children in the fixed order lhs, rhs, other. Binary writing and reading use that same order.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using BrireLix.SQL.Engine;

internal sealed class TernaryOperatorNode : ParseNode
{
    private OperatorCode operatorCode;
    private ParseNode lhs;
    private ParseNode rhs;
    private ParseNode other;

    public TernaryOperatorNode(OperatorCode op, ParseNode lhs, ParseNode rhs, ParseNode other)
    {
        this.operatorCode = op;
        this.lhs = lhs;
        this.rhs = rhs;
        this.other = other;
    }

    public TernaryOperatorNode()
    {
    }

    public OperatorCode GetOperatorCode()
    {
        return this.operatorCode;
    }

    public override object Evaluate()
    {
        this.lhs.Evaluate();
        this.other.Evaluate();
        return null;
    }

    public override IEnumerable<ParseNode> Arguments
    {
        get 
        {
            yield return this.lhs;
            yield return this.rhs;
            yield return this.other;
        }
    }

    public override int ArgumentCount
    {
        get
        {
            return 3;
        }
    }

    public override string ToString()
    {
        // With lhs x, rhs 1 and other 5, this prints x BETWEEN 1 AND 5.
        StringBuilder builder = new StringBuilder();
        builder.Append(this.lhs.ToString());
        if (this.operatorCode == OperatorCode.Between)
        {
            builder.Append(" BETWEEN ");
        }
        else if (this.operatorCode == OperatorCode.NotBetween)
        {
            builder.Append(" NOT BETWEEN ");
        }
        builder.Append(this.rhs.ToString());
        builder.Append(" AND ");
        builder.Append(this.other.ToString());
        return builder.ToString();
    }

    public override ParseNode this[int index]
    {
        get
        {
            if (index == 0)
            {
                return this.lhs;
            }
            if (index == 1)
            {
                return this.rhs;
            }
            if (index == 2)
            {
                return this.other;
            }
            // Any index outside 0 to 2 yields null instead of throwing.
            return null;
        }
    }

    public override ParseNode.ParseNodeID ID
    {
        get
        {
            return ParseNodeID.TernaryOp;
        }
    }

    public override void Read(BinaryReader br)
    {
        // Write puts the node ID ahead of the operator code, but Read starts at the operator code.
        // The stream must therefore already be past that ID when Read is called.
        this.operatorCode = (OperatorCode)br.ReadInt32();
        this.lhs = ParseNode.FromBinary(br);
        this.rhs = ParseNode.FromBinary(br);
        this.other = ParseNode.FromBinary(br);
    }

    public override void Write(BinaryWriter bw)
    {
        bw.Write((int)this.ID);
        bw.Write((int)this.operatorCode);
        // Children are written as lhs, rhs, other, and Read consumes them in the same order, so
        // the two methods must change together.
        this.lhs.Write(bw);
        this.rhs.Write(bw);
        this.other.Write(bw);
    }
}
