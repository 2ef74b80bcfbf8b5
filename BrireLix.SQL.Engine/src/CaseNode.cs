using System.Collections.Generic;
using System.Linq;
using System.Text;
using BrireLix.SQL.Engine;

/// <summary>
/// A parse node that represents a SQL "case" statement
/// </summary>
internal sealed class CaseNode : ParseNode
{
    private ParseNode switchOnValue;
    private ParseNode elseResultValue;
    private List<ParseNode> whenExpressionValues = new List<ParseNode>();
    private List<ParseNode> resultValues = new List<ParseNode>();

    /// <summary>
    /// Initializes a new instance of the <see cref="CaseNode"/> class.
    /// </summary>
    public CaseNode()
    {
    }

    public ParseNode Subject2()
    {
        return switchOnValue;
    }

    public void Subject2(ParseNode value)
    {
        switchOnValue = value;
    }

    public ParseNode ElseResult2()
    {
        return elseResultValue;
    }

    public void ElseResult2(ParseNode value)
    {
        elseResultValue = value;
    }

    /// <summary>
    /// Returns the live list, so callers add WHEN expressions by mutating it directly.
    /// </summary>
    public List<ParseNode> WhenExpressions2()
    {
        return whenExpressionValues;
    }

    public List<ParseNode> ThenResults2()
    {
        return resultValues;
    }

    /// <summary>
    /// Gets the <see cref="ParseNodeID"/> for the current node.
    /// </summary>
    /// <value>The <see cref="ParseNodeID"/> for the current node.</value>
    public override ParseNodeID ID
    {
        get
        {
            return ParseNodeID.Case;
        }
    }

    /// <summary>
    /// Gets an enumerable collection of child parse nodes.
    /// </summary>
    /// <value>The arguments.</value>
    public override IEnumerable<ParseNode> Arguments
    {
        get
        {
            // Only the THEN results are exposed as children; the subject, the WHEN expressions and
            // the ELSE result are not visited through Arguments.
            return resultValues;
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
            return resultValues.Count;
        }
    }

    /// <summary>
    /// Gets the argument at the specified index within the <see cref="Arguments"/> collection.
    /// </summary>
    /// <value>The argument at the specified index.</value>
    public override ParseNode this[int index]
    {
        get
        {
            return resultValues[index];
        }
    }

    public override string ToString()
    {
        StringBuilder sql = new StringBuilder("CASE ");
        // A null subject gives the searched form "CASE WHEN ...", and a non-null one gives the
        // simple form "CASE x WHEN ...".
        if (switchOnValue != null)
            sql.Append(switchOnValue.ToString());
        // Each WHEN expression is paired with the THEN result at the same index, so ThenResults2
        // must hold at least as many entries as WhenExpressions2 or the indexing throws.
        for (int i = 0; i < whenExpressionValues.Count; i++)
        {
            sql.Append(" WHEN ");
            sql.Append(whenExpressionValues[i].ToString());
            sql.Append(" THEN ");
            sql.Append(resultValues[i].ToString());
        }
        if (elseResultValue != null)
        {
            sql.Append(" ELSE ");
            sql.Append(elseResultValue.ToString());
        }
        sql.Append(" END");
        return sql.ToString();
    }
}
