/*
 * Holds the parenthesized item list of an IN expression as a growable list of child nodes. Items
 * returns the list itself, so callers add items to it directly, and Arguments, ArgumentCount and
 * the indexer all read that same list. ToString renders the items as "(a,b,c)". Write emits the
 * InList ID, the item count and then each item in order. Read runs after the ID has been consumed,
 * clears the list and reads back as many nodes as the stored count says.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.SQL.Engine
{
	/// <summary>
	/// Represents a list of items.
	/// </summary>
	public class InListNode : ParseNode
	{
		/// <summary>
		/// Created once and never replaced, so a reference taken from Items stays valid; Read
		/// clears it in place.
		/// </summary>
		private List<ParseNode> fItems = new List<ParseNode>();

		/// <summary>
		/// Initializes a new instance of the <see cref="InListNode"/> class.
		/// </summary>
		public InListNode()
		{
		}

		/// <summary>
		/// Gets the list of items in the list.
		/// </summary>
		/// <value>The items.</value>
		public List<ParseNode> Items
		{
			get
			{
				return fItems;
			}
		}

		/// <summary>
		/// Executes the parse node.
		/// </summary>
		/// <returns>A value.</returns>
		public override object Evaluate()
		{
			return null;
		}

		/// <summary>
		/// Gets an enumeration of all arguments of the expression.
		/// </summary>
		/// <value>The arguments.</value>
		public override IEnumerable<ParseNode> Arguments
		{
			get
			{
				return fItems;
			}
		}

		public override int ArgumentCount
		{
			get
			{
				return fItems.Count;
			}
		}

		/// <summary>
		/// Converts the node to a string format.
		/// </summary>
		/// <returns>The converted node string.</returns>
		public override string ToString()
		{
			System.Text.StringBuilder ret = new System.Text.StringBuilder();
			foreach (var item in fItems)
			{
				// A comma goes before every item but the first, and an empty list prints as "()".
				if (ret.Length > 0)
					ret.Append(",");
				ret.Append(item.ToString());
			}
			
			return "(" + ret.ToString() + ")";
		}

		/// <summary>
		/// Returns the specified argument.
		/// </summary>
		/// <param name="index">The argument number to get. Zero-based.</param>
		/// <returns>The node.</returns>
		public override ParseNode this[int index]
		{
			get
			{
				// An index outside 0 to Count-1 throws ArgumentOutOfRangeException from List,
				// unlike BinaryOpNode's indexer.
				return fItems[index];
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
				return ParseNodeID.InList;
			}
		}

		/// <summary>
		/// Read the node from the binary reader.
		/// </summary>
		/// <param name="br">The reader.</param>
		public override void Read(System.IO.BinaryReader br)
		{
			int count = br.ReadInt32();
			// Cleared first so that reading into a node that was already used doesn't keep its old
			// items.
			fItems.Clear();
			for (int i=0; i<count; i++)
			{
				fItems.Add(ParseNode.FromBinary(br));
			}
		}

		/// <summary>
		/// Writes the node to the binary writer.
		/// </summary>
		/// <param name="bw">The writer.</param>
		public override void Write(System.IO.BinaryWriter bw)
		{
			bw.Write((int)ID);
			// The count must come before the items, because Read uses it to know how many nodes
			// follow.
			bw.Write(fItems.Count);
			foreach (var item in fItems)
				item.Write(bw);
		}
	}
}
