/*
 * Holds a two-operand SQL expression node: an operator code plus a left and a right subtree. The
 * node fits into the ParseNode tree, where Arguments, ArgumentCount and the indexer expose the two
 * children and ToString renders "left op right" through OperatorString. Write stores the node ID
 * and operator, then recurses into both children, and Read rebuilds them in the same order through
 * ParseNode.FromBinary. ExtractAnds and CanonicalizePredicate walk And/Or chains to split a
 * predicate into flat conjuncts, or into a disjunction of conjunction lists. The private
 * EvaluateBinary, EvaluateUnary and Compare helpers express every comparison as a single "sorts
 * before" test over double, string and boolean values.
 */
using System;

namespace BrireLix.SQL.Engine
{
	/// <summary>
	/// Represents an operation that has two operands.
	/// </summary>
	public class BinaryOpNode : ParseNode
	{
		/// <summary>
		/// The operator is set only by the constructor or by Read and has no setter, while Left and
		/// Right can be replaced after construction.
		/// </summary>
		private OperatorCode fOperator;
		private ParseNode fLeft;
		private ParseNode fRight;

		/// <summary>
		/// Initializes a new instance of the <see cref="BinaryOpNode"/> class.
		/// </summary>
		/// <param name="op">The operator for the expression.</param>
		/// <param name="left">The expression on the left-side of the operator.</param>
		/// <param name="right">The expression on the right-side of the operator.</param>
		public BinaryOpNode(OperatorCode op, ParseNode left, ParseNode right)
		{
			fOperator = op;
			fLeft = left;
			fRight = right;
		}

		/// <summary>
		/// Creates a new instance of a BinaryOpNode object.
		/// </summary>
		public BinaryOpNode()
			: base()
		{}

		/// <summary>
		/// Gets the operator for the expression.
		/// </summary>
		/// <value>The operator code.</value>
		public OperatorCode Operator
		{
			get
			{
				return fOperator;
			}
		}

		/// <summary>
		/// Gets or sets the expression on the left-side of the operator.
		/// </summary>
		/// <value>The left-node.</value>
		public ParseNode Left
		{
			get
			{
				return fLeft;
			}
			set
			{
				fLeft = value;
			}
		}

		/// <summary>
		/// Gets or sets the expression on the right-side of the operator.
		/// </summary>
		/// <value>The right-node.</value>
		public ParseNode Right
		{
			get
			{
				return fRight;
			}
			set
			{
				fRight = value;
			}
		}

		// Evaluate a unary operation.
		private object EvaluateUnary(object r)
		{
			// What unary operators exist?
			if (r.GetType() == typeof(System.Boolean))
			{
				// Logical negation of a boolean. The comparison cases below use it to turn a
				// strict "r before w" result into its complement.
				if ((bool)r)
					return false;
				else
					return true;
			}

			// All other types fail.
			return null;
		}

		// Evaluate the non-unary binary operation.
		private object EvaluateBinary(object r, object w)
		{
			// Compare answers only whether r sorts before w, so the other relations swap the
			// operands or negate the result.
			switch (fOperator)
			{
				case OperatorCode.Add:
				case OperatorCode.Subtract:
				case OperatorCode.Divide:
				case OperatorCode.Multiply:
				case OperatorCode.Power:
					return Compare(r, w);

				case OperatorCode.Equals:
					return r.Equals(w);

				case OperatorCode.LessThan:
					return Compare(r, w);

				case OperatorCode.LessThanOrEquals:
					// r <= w is computed as not (w < r). For r = 3.0 and w = 5.0, Compare(5.0,
					// 3.0) gives false, and negating it gives true.
					object compr = Compare(w, r);
					return EvaluateUnary(compr);

				case OperatorCode.GreaterThan:
					// r > w is computed as w < r. For r = 7.0 and w = 2.0, Compare(2.0, 7.0) gives
					// true.
					return Compare(w, r);

				case OperatorCode.GreaterThanOrEquals:
					// r >= w is computed as not (r < w), so equal values such as 4.0 and 4.0 give
					// true.
					return EvaluateUnary(Compare(r, w));

				case OperatorCode.NotEquals:
					// Uses object.Equals on the boxed values, so a boxed Int32 1 and a boxed
					// Double 1.0 count as not equal because their types differ.
					return !r.Equals(w);

				case OperatorCode.And:
				case OperatorCode.Or:
				case OperatorCode.Unknown:
				case OperatorCode.Negate:
				case OperatorCode.Like:
				case OperatorCode.NotLike:
				case OperatorCode.In:
				case OperatorCode.NotIn:
				case OperatorCode.Concatenate:
				default:
					// Logical, pattern, membership and concatenation operators have no evaluation
					// here, and neither does any unlisted code; all of them raise
					// SQLEngineException naming the operator.
					throw new SQLEngineException("Invalid binary expression: " + fOperator.ToString());
			}
		}

		// Comparer function for two values.
		private static object Compare(object r, object w)
		{
			// The left-hand is a number?
			if (r.GetType() == typeof(System.Double) || r.GetType() == typeof(System.Int32))
			{
				// Holds a boxed bool when the pair of types has an order, and null when it
				// doesn't; the null is returned unchanged to the caller.
				object resl = false;
				if (w.GetType() == typeof(string))
					// Double is always less than a string because is 
					// delivered asc from database indexes.
					resl = true;
				else if (w.GetType() == typeof(System.Double))
				{
					// Both sides are rounded to 15 decimals, the largest digit count Math.Round
					// accepts, so 0.1 + 0.2 (0.30000000000000004) and 0.3 both become 0.3 and
					// neither sorts before the other.
					int decim = 15;
					double rdouble = System.Math.Round(Convert.ToDouble(r), decim);
					double wdouble = (double)w;
					wdouble = System.Math.Round(wdouble, decim);
					resl = rdouble<wdouble;
				}
				else if (w.GetType() == typeof(System.Boolean))
					// Booleans are converted to integers false=0 and true=1.
					resl = Convert.ToDouble(r) < ((bool)w ? 1 : 0);
				else
					resl = null;

				// Return the comparation result.
				return resl;
			}
			// The left-hand is a string?
			else if (r.GetType() == typeof(string))
			{
				// The right-hand is also a string?
				if (w.GetType() == typeof(string))
					return string.Compare(r.ToString(), w.ToString(), true)<0;
				// String is always greater than any other value type.
				else
					return false;
			}
			// The left-hand is a boolean?
			else if (r.GetType() == typeof(System.Boolean))
			{
				// The right-hand is a string?
				if (w.GetType() == typeof(string))
					// False is always greater than a string because is 
					// delivered asc from database indexes.
					return true;
				// The right-hand is a double?
				else if (w.GetType() == typeof(System.Double))
					// Booleans are converted to integers false=0 and true=1.
					return ((bool)r ? 1 : 0) < (double)w;
				// The right-hand is also a boolean?
				else if (w.GetType() == typeof(System.Boolean))
					return ((bool)r ? 1 : 0) < ((bool)w ? 1 : 0);
			}

			// Reached when the left operand is of any other type, such as DateTime, or is a
			// boolean paired with a right-hand type not listed above.
			return null;
		}

		/// <summary>
		/// Executes the parse node.
		/// </summary>
		/// <returns>A value.</returns>
		public override object Evaluate()
		{
			object left = fLeft.Evaluate();

			object right = fRight.Evaluate();
			return null;
		}

		/// <summary>
		/// Gets an enumeration of all arguments of the expression.
		/// </summary>
		/// <value>The arguments.</value>
		public override System.Collections.Generic.IEnumerable<ParseNode> Arguments
		{
			get
			{
				// Returns a new two-element array on each call, so changing the array doesn't
				// change the node. An entry is null if the parameterless constructor was used and
				// Left or Right was never set.
				return new ParseNode[2] { fLeft, fRight };
			}
		}

		/// <summary>
		/// Always 2, even when a child is null.
		/// </summary>
		public override int ArgumentCount
		{
			get
			{
				return 2;
			}
		}

		/// <summary>
		/// Returns a string value for the operator.
		/// </summary>
		public string OperatorString()
		{
			// Negate and Subtract both render as "-", so the text alone can't tell them apart.
			// Unmapped codes give "Internal Error" instead of throwing.
			switch (fOperator)
			{
				case OperatorCode.Add:
					return "+";

				case OperatorCode.Concatenate:
					return "|";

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
					return "<>";

				case OperatorCode.Power:
					return "^";

				case OperatorCode.Subtract:
					return "-";

				case OperatorCode.And:
					return "and";

				case OperatorCode.Or:
					return "or";

				case OperatorCode.Like:
					return "like";

				case OperatorCode.In:
					return "in";

				case OperatorCode.NotLike:
					return "not like";

				case OperatorCode.NotIn:
					return "not in";

				case OperatorCode.Unknown:
					return "Unknown";

				default:
					return "Internal Error";
			}
		}

		/// <summary>
		/// Converts the node to a string format.
		/// </summary>
		/// <returns>The converted node string.</returns>
		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			// Children are written without surrounding parentheses, so a tree built as (a + b) * c
			// prints as "a + b * c"; the grouping exists only in the tree itself.
			sb.Append(fLeft.ToString());
			sb.Append(' ');
			sb.Append(OperatorString());
			sb.Append(' ');
			sb.Append(fRight.ToString());
			return sb.ToString();
		}

		/// <summary>
		/// Returns the specified argument.
		/// </summary>
		/// <param name="index">The argument number to get. Zero-based.</param>
		/// <returns>The node. Null if not found.</returns>
		public override ParseNode this[int index]
		{
			get
			{
				// Any index other than 0 or 1 gives null. This differs from InListNode, whose
				// indexer throws.
				if (index == 0)
					return fLeft;
				else if (index == 1)
					return fRight;
				else
					return null;
			}
		}

		/// <summary>
		/// Gets a code value indicating the type of the node.
		/// </summary>
		/// <value>A code indicating the type.</value>
		public override ParseNode.ParseNodeID ID
		{
			get
			{
				// This value is the first int that Write emits, and FromBinary uses it to choose
				// which class to build.
				return ParseNode.ParseNodeID.BinaryOp;
			}
		}

		// Gets the priority of an operator.
		private int GetOperatorPriority(OperatorCode op)
		{
			// Ranks operators from 3 (Power) through 10 (GreaterThanOrEquals). Every code not
			// listed, including LessThan, GreaterThan, And and Or, shares rank 11.
			switch (op)
			{
				case OperatorCode.Power:
					return 3;

				case OperatorCode.Divide:
				case OperatorCode.Multiply:
					return 4;

				case OperatorCode.Add:
				case OperatorCode.Subtract:
					return 5;

				case OperatorCode.Concatenate:
					return 6;

				case OperatorCode.Equals:
					return 7;

				case OperatorCode.NotEquals:
					return 8;

				case OperatorCode.LessThanOrEquals:
					return 9;

				case OperatorCode.GreaterThanOrEquals:
					return 10;

				default:
					return 11;

			}
		}

		/// <summary>
		/// Read the node from the binary reader.
		/// </summary>
		/// <param name="br">The reader.</param>
		public override void Read(System.IO.BinaryReader br)
		{
			// Runs after FromBinary has already consumed the node ID. It must read the operator
			// and exactly two child nodes, in the same order that Write emits them.
			fOperator = (OperatorCode)br.ReadInt32();
			fLeft = ParseNode.FromBinary(br);
			fRight = ParseNode.FromBinary(br);
		}

		/// <summary>
		/// Writes the node to the binary writer.
		/// </summary>
		/// <param name="bw">The writer.</param>
		public override void Write(System.IO.BinaryWriter bw)
		{
			// Layout: node ID, operator code, then the full left subtree and the full right
			// subtree, each starting with its own ID. Reordering these steps breaks Read.
			bw.Write((int)ID);
			bw.Write((int)fOperator);
			fLeft.Write(bw);
			fRight.Write(bw);
		}

		public override void ExtractAnds(System.Collections.Generic.IList<ParseNode> nodes)
		{
			// Flattens nested And nodes. (a AND b) AND c adds a, b and c left to right, while an
			// Or node or any other operator is added whole as one condition.
			if (fOperator == OperatorCode.And)
			{
				fLeft.ExtractAnds(nodes);
				fRight.ExtractAnds(nodes);
			}
			else
				nodes.Add(this);
		}

		public override System.Collections.Generic.IList<System.Collections.Generic.IList<ParseNode>> CanonicalizePredicate()
		{
			System.Collections.Generic.List<System.Collections.Generic.IList<ParseNode>> items = new System.Collections.Generic.List<System.Collections.Generic.IList<ParseNode>>();

			// And distributes over the children's disjunctions by taking the cross product of
			// their conjunct lists. For (a OR b) AND c, the left gives [[a],[b]] and the right
			// gives [[c]], so the result is [[a,c],[b,c]]; the result size is the product of the
			// two sizes.
			if (fOperator == OperatorCode.And)
			{
				System.Collections.Generic.IList<System.Collections.Generic.IList<ParseNode>> leftSet = fLeft.CanonicalizePredicate();
				System.Collections.Generic.IList<System.Collections.Generic.IList<ParseNode>> rightSet = fRight.CanonicalizePredicate();
				foreach (System.Collections.Generic.IList<ParseNode> leftNode in leftSet)
				{
					foreach (System.Collections.Generic.IList<ParseNode> rightNode in rightSet)
					{
						System.Collections.Generic.List<ParseNode> itemNodes = new System.Collections.Generic.List<ParseNode>(leftNode);
						itemNodes.AddRange(rightNode);
						items.Add(itemNodes);
					}
				}
			}
			else if (fOperator == OperatorCode.Or)
			{
				// Or concatenates the two disjunctions, so a OR (b AND c) gives [[a],[b,c]].
				System.Collections.Generic.IList<System.Collections.Generic.IList<ParseNode>> leftSet = fLeft.CanonicalizePredicate();
				System.Collections.Generic.IList<System.Collections.Generic.IList<ParseNode>> rightSet = fRight.CanonicalizePredicate();
				items.AddRange(leftSet);
				items.AddRange(rightSet);
			}
			else
			{
				// Any other operator is one indivisible condition: [[this]].
				System.Collections.Generic.List<ParseNode> itemNodes = new System.Collections.Generic.List<ParseNode>();
				itemNodes.Add(this);
				items.Add(itemNodes);
			}

			return items;
		}
	}
}
