/*
 * Holds a three-operand comparison of the form x BETWEEN lower AND upper, where the operator code
 * chooses between Between and NotBetween. Arguments and the indexer expose the operands in a fixed
 * order: tested value, lower bound, upper bound. Write and Read serialize them in that same order
 * after the operator code.
 */
using System.IO;
using System.Text;
using System.Collections.Generic;
using BrireLix.SQL.Engine;

internal sealed partial class TernaryOpNode : ParseNode
{
    private OperatorCode operatorCode;
    private ParseNode leftArg;
    private ParseNode lower;
    private ParseNode upper;

    public TernaryOpNode(OperatorCode operatorCode, ParseNode leftArg, ParseNode lower, ParseNode upper)
    {
        this.operatorCode = operatorCode;
        this.leftArg = leftArg;
        this.lower = lower;
        this.upper = upper;
    }

    /// <summary>
    /// Leaves every field null, so Read must fill them before ToString or Write is called.
    /// </summary>
    public TernaryOpNode()
    {
    }

    public OperatorCode Operator()
    {
        return this.operatorCode;
    }

    private object ThrowUnsupportedOperator(object obj, object left, object right)
    {
        throw new SQLEngineException("TernaryOpNode not supporting " + this.operatorCode.ToString());
    }

    public override object Evaluate()
    {
        this.leftArg.Evaluate();
        this.upper.Evaluate();
        return null;
    }

    public override IEnumerable<ParseNode> Arguments
    {
        get 
        {
            yield return this.leftArg;
            yield return this.lower;
            yield return this.upper;
        }
    }

    public override int ArgumentCount
    {
        get { return 3; }
    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();

        // For x, 1 and 5 this gives "x BETWEEN 1 AND 5", or "x NOT BETWEEN 1 AND 5" for
        // NotBetween; only those two codes add a keyword.
        sb.Append(this.leftArg.ToString());

        if (this.operatorCode == OperatorCode.Between)
            sb.Append(" BETWEEN ");
        else if (this.operatorCode == OperatorCode.NotBetween)
            sb.Append(" NOT BETWEEN ");

        sb.Append(this.lower.ToString());
        sb.Append(" AND ");
        sb.Append(this.upper.ToString());

        return sb.ToString();
    }

    public override ParseNode this[int index]
    {
        get
        {
            // Indexes other than 0, 1 and 2 return null rather than throwing.
            if (index == 0)
                return this.leftArg;
            else if (index == 1)
                return this.lower;
            else if (index == 2)
                return this.upper;
            else
                return null;
        }
    }

    public override ParseNodeID ID
    {
        get { return ParseNodeID.TernaryOp; }
    }

    /// <summary>
    /// Reads only the operator code and the three operands, so the caller must already have
    /// consumed the ID that Write emits first.
    /// </summary>
    public override void Read(BinaryReader br)
    {
        this.operatorCode = (OperatorCode)br.ReadInt32();
        this.leftArg = ParseNode.FromBinary(br);
        this.lower = ParseNode.FromBinary(br);
        this.upper = ParseNode.FromBinary(br);
    }
    public override void Write(BinaryWriter bw)
    {
        bw.Write((int)this.ID);
        bw.Write((int)this.operatorCode);
        this.leftArg.Write(bw);
        this.lower.Write(bw);
        this.upper.Write(bw);
    }
}
