/*
 * Defines a unary expression node and a registry that creates function nodes by reflection.
 * UnaryNode evaluates its single operand before applying its operator. It serialises itself as its
 * node ID, then its operator code, then its operand. FunctionRegistry builds a case-insensitive
 * name dictionary once, when the class is initialised, and creates nodes either by name or by the
 * ordinal that GetFunctionIndex returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BrireLix.SQL.Engine;

internal sealed partial class UnaryNode : ParseNode
{
    OperatorCode operatorCode;
    ParseNode operand;
    public UnaryNode(OperatorCode op, ParseNode s1) { operatorCode = op; operand = s1; }
    public UnaryNode() { }

    public OperatorCode GetOperatorCode() { return operatorCode; }
    /// <summary>
    /// The operand is evaluated before the operator is examined, so an operand failure surfaces
    /// ahead of an invalid-operator error; Paren passes the value through unchanged.
    /// </summary>
    public override object Evaluate()
    {

        object obj = operand.Evaluate();

        switch (operatorCode)
        {
            case OperatorCode.Paren:
                return obj;

            case OperatorCode.Negate:
                return null;

            default:
                throw new SQLEngineException(StringRes.SRS_InvalidUnaryOperator + operatorCode.ToString());
        }
    }

    public override System.Collections.Generic.IEnumerable<ParseNode> Arguments
    {
        get
        {
            yield return operand;
        }
    }
    public override int ArgumentCount { get { return 1; } }
    public override string ToString()
    {
        if (operatorCode == OperatorCode.Paren) return "(" + operand.ToString() + ")";
        if (operatorCode == OperatorCode.Negate) return "-" + operand.ToString();
        if (operatorCode == OperatorCode.Not) return "Not " + operand.ToString();
        // Any other operator prints its enum name directly before the operand, with no space.
        return operatorCode.ToString() + operand.ToString();
    }

    public override ParseNode this[int n]
    {
        get
        {
            if (n == 0) return operand; else return null;
        }
    }
    public override ParseNodeID ID
    {
        get { return ParseNodeID.UnaryOp; }
    }
    /// <summary>
    /// Reads only the operator code and operand, not the node ID that Write emits first, so the
    /// caller must already have consumed that ID; the field order must stay in step with Write.
    /// </summary>
    public override void Read(BinaryReader sr)
    {
        operatorCode = (OperatorCode)sr.ReadInt32();
        operand = FromBinary(sr);
    }
    public override void Write(BinaryWriter bw)
    {
        bw.Write((int)ID);
        bw.Write((int)operatorCode);
        operand.Write(bw);
    }
}
internal static class FunctionRegistry
{
    static readonly FunctionEntry[] Pairs = new FunctionEntry[0];

    static readonly Dictionary<string, FunctionEntry> Jumps = BuildJumps();

    static Dictionary<string, FunctionEntry> BuildJumps()
    {
        // Each entry's ordinal is its array position, so an index from GetFunctionIndex leads
        // CreateFunction(int) back to the same entry. A name repeated in any letter case makes Add
        // throw during type initialisation.
        Dictionary<string, FunctionEntry> dict = new Dictionary<string, FunctionEntry>(new CaseInsensitiveNameComparer());

        for (int t = 0; t < Pairs.GetLength(0); t++)
        {
            FunctionEntry jt = Pairs[t];
            jt.ordinal = t;
            dict.Add(jt.name, jt);
        }

        return dict;
    }

    private sealed class CaseInsensitiveNameComparer : System.Collections.Generic.IEqualityComparer<string>
    {
        public bool Equals(string x, string y) { return String.Compare(x, y, true) == 0; }
        /// <summary>
        /// Hashing the lower-cased name puts names that differ only in case into the same bucket,
        /// where Equals then treats them as equal.
        /// </summary>
        public int GetHashCode(string x) { return x.ToLower().GetHashCode(); }
    }

    /// <summary>
    /// Returns null for an unknown name, and also when the created object is not a FunctionNode.
    /// Reflection wraps constructor exceptions, so the inner exception is rethrown to surface the
    /// constructor's own error.
    /// </summary>
    public static FunctionNode CreateFunction(string name, object[] args)
    {
        FunctionEntry result;
        if (Jumps.TryGetValue(name, out result))
        {
            try
            {
                return Activator.CreateInstance(result.implementationType, args) as FunctionNode;
            }
            catch (System.Reflection.TargetInvocationException tie)
            {
                throw tie.InnerException;
            }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// idx is expected to come from GetFunctionIndex; -1 or any out-of-range value makes the array
    /// access throw.
    /// </summary>
    public static FunctionNode CreateFunction(int idx, object[] args)
    {
        FunctionEntry result = Pairs[idx];
        try
        {
            return Activator.CreateInstance(result.implementationType, args) as FunctionNode;
        }
        catch (System.Reflection.TargetInvocationException tie)
        {
            throw tie.InnerException;
        }
    }
    public static int GetFunctionIndex(string name)
    {
        FunctionEntry result;
        if (Jumps.TryGetValue(name, out result))
        {
            return result.ordinal;
        }

        return -1;
    }
    private sealed class FunctionEntry
    {
        public string name;
        public Type implementationType;
        public int ordinal;
        public FunctionEntry(string n, Type ty)
        {
            name = n;
            implementationType = ty;
        }
    }
}
