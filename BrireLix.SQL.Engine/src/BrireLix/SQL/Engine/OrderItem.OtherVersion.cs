/*
 * Pairs an ORDER BY expression with its direction; ToString appends " DESC" only for Descending,
 * so every other order type prints the bare expression.
 */
using Microsoft.SqlServer.Server;

namespace BrireLix.SQL.Engine
{
  /// <summary>
  /// Description of OrderItem.
  /// </summary>
  public class OrderItem
	{
        OrderTypeCode orderType;
        ParseNode expression;

        public OrderItem(OrderTypeCode type,ParseNode node)
		{
            orderType = type;
            expression = node;
        }

        public OrderTypeCode OrderType
		{
            get {return orderType;}
            set {orderType = value;}
		}

        public ParseNode Expression
		{
            get {return expression;}
            set {expression = value;}
		}

    public override string ToString()
    {
            string retVal = expression.ToString();
            if (orderType == OrderTypeCode.Descending)
                retVal += " DESC";
      return retVal;
    }


    }
}
