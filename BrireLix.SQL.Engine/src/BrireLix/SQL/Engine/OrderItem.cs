/*
 * Pairs an expression with a sort direction for an ORDER BY list. ToString renders the
 * expression's text and appends " DESC" only for Descending. Any other code prints the bare
 * expression, which relies on SQL's default ascending order. Both the direction and the expression
 * can be replaced through the setters.
 */
namespace BrireLix.SQL.Engine
{
	/// <summary>
	/// Specifies how to order a query.
	/// </summary>
	public class OrderItem
	{
		private OrderTypeCode fType;    // How to order the column.
		private ParseNode fExpression;  // The expression to order.

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="type">Order by code.</param>
		/// <param name="node">What to order.</param>
		public OrderItem(OrderTypeCode type, ParseNode node)
		{
			fType = type;
			fExpression = node;
		}

		/// <summary>
		/// Gets or sets how to order expression.
		/// </summary>
		public OrderTypeCode OrderType
		{
			get
			{
				return fType;
			}
			set
			{
				fType = value;
			}
		}

		/// <summary>
		/// What expression to order by.
		/// </summary>
		public ParseNode Expression
		{
			get
			{
				return fExpression;
			}
			set
			{
				fExpression = value;
			}
		}

		/// <summary>
		/// Returns the item as a string.
		/// </summary>
		/// <returns>The string projection of the order item.</returns>
		public override string ToString()
		{
			// Throws if Expression is null.
			string clause = fExpression.ToString();
			if (fType == OrderTypeCode.Descending)
				clause += " DESC";
			return clause;
		}
	}
}
