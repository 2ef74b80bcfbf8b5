/*
 * BinaryOpNode is an expression node with an operator and two child nodes. Evaluate evaluates both
 * children and then applies the operator to the two values. ToString prints the node in infix
 * form, and Write/Read serialize the operator code followed by each child through
 * ParseNode.FromBinary. Every ordering test goes through CompareOperands, which only answers "is
 * left less than right", so the greater-than forms swap the operands and the or-equal forms negate
 * the result. ExtractAnds and CanonicalizePredicate walk AND/OR chains, so a condition can be
 * split into conjuncts or rewritten as OR'd groups of AND'd conditions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using Microsoft.SqlServer.Server;
using BrireLix.SQL.Engine;

namespace BrireLix.SQL.Engine
{
  /// <summary>
  /// Description of BinaryOpNode.
  /// </summary>
  public partial class BinaryOpNode : ParseNode
  {
    /// <summary>
    /// Only the constructor or Read sets this, because Operator has no setter.
    /// </summary>
    OperatorCode operatorCode;

    /// <summary>
    /// Both children stay null after the parameterless constructor until Read or the Left/Right
    /// setters assign them, and Evaluate, ToString and Write dereference both.
    /// </summary>
    ParseNode leftNode;
    ParseNode rightNode;

    public BinaryOpNode(OperatorCode op, ParseNode left, ParseNode right)
    {
      operatorCode = op;
      leftNode = left;
      rightNode = right;
    }

    /// <summary>
    /// FromBinary builds nodes through Activator.CreateInstance and then calls Read, so this
    /// parameterless constructor must stay.
    /// </summary>
    public BinaryOpNode()
    {
    }

    public OperatorCode Operator
    {
      get{ return operatorCode; }
    }

    public ParseNode Left
    {
      get {return leftNode;}
      set {leftNode = value;}
    }

    public ParseNode Right
    {
        get { return rightNode; }
        set { rightNode = value; }
    }

    /// <summary>
    /// Inverts a boxed bool; a boxed value of any other type yields null.
    /// </summary>
    private object NegateBoolean(object value)
    {
        if (value.GetType() == typeof(bool))
        {
            if (((bool)value))
                return false;
            return true;
        }
        return null;
    }

    /// <summary>
    /// Dispatches on the operator code and builds every ordering operator from the single less-than
    /// test in CompareOperands.
    /// </summary>
    private object CompareValues(object left, object right)
    {
      switch (operatorCode)
      {
        case OperatorCode.Add:
        case OperatorCode.Subtract:
        case OperatorCode.Divide:
        case OperatorCode.Multiply:
        case OperatorCode.Power:
        case OperatorCode.LessThan:
            return CompareOperands(left, right);
        // object.Equals is type-strict here, so a boxed int 1 does not equal a boxed double 1.0.
        case OperatorCode.Equals:

            return left.Equals(right);

        case OperatorCode.GreaterThanOrEquals:

            // a >= b is computed as NOT (a < b); for 3.0 >= 5.0, CompareOperands gives true and
            // the negation gives false.
            object lessThan = CompareOperands(left, right);
            return NegateBoolean(lessThan);

        case OperatorCode.NotEquals:

            return !(left.Equals(right));

        case OperatorCode.LessThanOrEquals:

            // a <= b is computed as NOT (b < a), so the operands are swapped before negating.
            object greaterThan = CompareOperands(right, left);
            return NegateBoolean(greaterThan);

        case OperatorCode.GreaterThan:

            // a > b is computed as b < a.
            return CompareOperands(right, left);

        case OperatorCode.Concatenate:

        default:
            throw new BrireLix.SQL.Engine.SQLEngineException("Unexpected Operator to Eval: " + operatorCode.ToString());
      }

    }
    /// <summary>
    /// Answers left &lt; right across types, with numbers and bools ranking below strings and bools
    /// counting as 0 or 1; pairs it does not handle give null.
    /// </summary>
    private static object CompareOperands(object left, object right)
    {
        if (left.GetType() == typeof(double) || left.GetType() == typeof(int))
        {
            object result = false;
            if (right.GetType() == typeof(string))
            {
                result = true;
            }
            else if (right.GetType() == typeof(double))
            {
                // Both sides are rounded to 15 digits, so values that differ only beyond that
                // precision are not treated as less.
                const int Precision = 15;

                double leftValue = Math.Round(Convert.ToDouble(left), Precision);
                double rightValue = (double)right;
                rightValue = Math.Round(rightValue, Precision);

                result = leftValue < rightValue;
            }
            else if (right.GetType() == typeof(bool))
            {
                // A bool on the right counts as 1 or 0; for 0 < true the test is 0 < 1, which is
                // true.
                result = Convert.ToDouble(left) < ((bool)right ? 1 : 0);
            }
            else
                result = null;
            return result;
        }
        else if (left.GetType() == typeof(string))
        {
            if (right.GetType() == typeof(string))
                return (string.Compare(left.ToString(), right.ToString(), true) < 0);
            // A string never ranks below a non-string, which mirrors the numeric branch returning
            // true against a string.
            return false;
        }
        else if (left.GetType() == typeof(bool))
        {
            if (right.GetType() == typeof(string))
                return true;
            if (right.GetType() == typeof(double))
            {
                return ((bool)left ? 1 : 0) < (double)right;
            }
            if (right.GetType() == typeof(bool))
            {
                // With two bools, only false < true is true.
                return ((bool)left ? 1 : 0) < ((bool)right ? 1 : 0);
            }
            return null;
        }
        return null;
    }

    /// <summary>
    /// Evaluates both operands and compares them by the operator.
    /// </summary>
    public override object Evaluate()
    {
        return CompareValues(leftNode.Evaluate(), rightNode.Evaluate());
    }

    /// <summary>
    /// Always yields exactly two entries, matching ArgumentCount, even when a child is null.
    /// </summary>
    public override IEnumerable<ParseNode> Arguments
    {
        get
        {
            return new ParseNode[] { leftNode, rightNode };
        }
    }

    public override int ArgumentCount
    {
        get { return 2; }
    }

    /// <summary>
    /// Negate and Subtract both print "-", while Unknown and any code not listed print "?".
    /// </summary>
    public string OperatorString()
    {
        switch (operatorCode)
        {
            case OperatorCode.Add:
                return "+";
            case OperatorCode.Concatenate:
                return "||";
            case OperatorCode.Divide:
                return "/";
            case OperatorCode.Equals:
                return "=";
            case OperatorCode.GreaterThan:
                return ">";
            case OperatorCode.GreaterThanOrEquals:
                return ">=";
            case OperatorCode.LessThan:
                return "<";
            case OperatorCode.LessThanOrEquals:
                return "<=";
            case OperatorCode.Multiply:
                return "*";
            case OperatorCode.Negate:
                return "-";
            case OperatorCode.NotEquals:
                return "!=";
            case OperatorCode.Power:
                return "^";
            case OperatorCode.Subtract:
                return "-";
            case OperatorCode.And:
                return "And";
            case OperatorCode.Or:
                return "Or";
            case OperatorCode.Like:
                return "Like";
            case OperatorCode.In:
                return "In";
            case OperatorCode.NotLike:
                return "Not Like";
            case OperatorCode.NotIn:
                return "Not In";
            case OperatorCode.Unknown:
            default:
                return "?";
        }
    }

    /// <summary>
    /// No parentheses are added, so the grouping of nested nodes is not visible in the text.
    /// </summary>
    public override string ToString()
    {
        StringBuilder res = new StringBuilder();
        res.Append(leftNode.ToString());
        res.Append(' ');
        res.Append(this.OperatorString());
        res.Append(' ');
        res.Append(rightNode.ToString());
        return res.ToString();
    }

    /// <summary>
    /// An index other than 0 or 1 gives null rather than throwing.
    /// </summary>
    public override ParseNode this[int index]
    {
        get
        {
            if (index == 0)
                return leftNode;
            if (index == 1)
                return rightNode;
            return null;
        }
    }

    public override ParseNodeID ID
    {
        get
        {
            return ParseNodeID.BinaryOp;
        }
    }

    private int GetPrecedence(OperatorCode op)
    {
      switch (op)
      {
        case OperatorCode.Power:
          return 3;
        case OperatorCode.Divide:
        case OperatorCode.Multiply :
          return 4;
        case OperatorCode.Add :
        case OperatorCode.Subtract :
          return 5;
        case OperatorCode.Concatenate :
          return 6;
        case OperatorCode.Equals :
          return 7;
        case OperatorCode.NotEquals :
          return 8;
        case OperatorCode.LessThanOrEquals :
          return 9;
        case OperatorCode.GreaterThanOrEquals :
          return 10;
        default:
          return 11;
      }
    }



    /// <summary>
    /// FromBinary has already consumed the node ID, so reading starts at the operator code and then
    /// follows the order Write uses.
    /// </summary>
    public override void Read(System.IO.BinaryReader br)
    {
        operatorCode = (OperatorCode)br.ReadInt32();
        leftNode = ParseNode.FromBinary(br);
        rightNode = ParseNode.FromBinary(br);
    }

    /// <summary>
    /// The order is ID, operator code, left child, right child; Read and FromBinary depend on
    /// exactly this order.
    /// </summary>
    public override void Write(System.IO.BinaryWriter bw)
    {
        bw.Write((int)ID);
        bw.Write((int)operatorCode);
        this.leftNode.Write(bw);
        this.rightNode.Write(bw);
    }

    /// <summary>
    /// Flattens a chain of ANDs into its conjuncts; for a AND (b AND c) the list gets a, b and c.
    /// Under an AND, binary operands are flattened further and any other operand is added as is.
    /// </summary>
    public override void ExtractAnds(IList<ParseNode> nodes)
    {
        if (operatorCode == OperatorCode.And)
        {
            leftNode.ExtractAnds(nodes);
            rightNode.ExtractAnds(nodes);
        }
        else
            nodes.Add(this);
    }

    /// <summary>
    /// Returns a list of OR'd groups, where each group holds conditions that are AND'd together;
    /// for (a OR b) AND c the result is [[a, c], [b, c]].
    /// </summary>
    public override IList<IList<ParseNode>> CanonicalizePredicate()
    {
        List<IList<ParseNode>> result = new List<IList<ParseNode>>();

        if (operatorCode == OperatorCode.And)
        {
            IList<IList<ParseNode>> xAnds = leftNode.CanonicalizePredicate();
            IList<IList<ParseNode>> yAnds = rightNode.CanonicalizePredicate();

            // AND forms every pairing of a left group with a right group, so 2 left groups and 3
            // right groups give 6 groups.
            foreach (IList<ParseNode> xConditions in xAnds)
            {
                foreach (IList<ParseNode> yConditions in yAnds)
                {
                    List<ParseNode> all = new List<ParseNode>(xConditions);
                    all.AddRange(yConditions);
                    result.Add(all);
                }
            }
        }
        else if (operatorCode == OperatorCode.Or)
        {
            // OR just puts the groups side by side; a OR (b AND c) gives [[a], [b, c]].
            IList<IList<ParseNode>> xOrs = leftNode.CanonicalizePredicate();
            IList<IList<ParseNode>> yOrs = rightNode.CanonicalizePredicate();

            result.AddRange(xOrs);
            result.AddRange(yOrs);
        }
        else
        {
            // Any other operator counts as a single condition in a group of its own.
            List<ParseNode> all = new List<ParseNode>();
            all.Add(this);
            result.Add(all);
        }
        return result;
    }

  }
}
