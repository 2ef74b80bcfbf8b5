/*
 * Base class for every node of a parsed SQL expression tree. Subclasses report an ID, expose their
 * children through Arguments, ArgumentCount and the indexer, and implement Evaluate, while the
 * base supplies a column alias and helpers that work across the whole tree. Binary storage is
 * split in two. Each node's Write emits its own ID followed by its payload, and the static
 * FromBinary reads the ID, picks or builds the node, then leaves the rest of the bytes to that
 * node's Read. ExtractAnds and CanonicalizePredicate treat a node as one indivisible condition by
 * default, and BinaryOpNode overrides them for And and Or.
 */
using System;
using System.Collections.Generic;
using Microsoft.SqlServer.Server;

namespace BrireLix.SQL.Engine
{
	/// <summary>
	/// Represents a general node in a SQL expression.
	/// </summary>
	public abstract class ParseNode : IBinarySerialize
	{
		/// <summary>
		/// Defines the types of parse nodes.
		/// </summary>
		public enum ParseNodeID
		{
			/// <summary>
			/// Binary operator.
			/// </summary>
			BinaryOp = 1,
			/// <summary>
			/// Ternery operator.
			/// </summary>
			TernaryOp = 2,
			/// <summary>
			/// Aggregate function.
			/// </summary>
			Aggregate = 3,
			/// <summary>
			/// Reference to a value.
			/// </summary>
			Reference = 4,
			/// <summary>
			/// Table reference.
			/// </summary>
			TableReference = 5,
			/// <summary>
			/// Unary operator.
			/// </summary>
			UnaryOp = 6,
			/// <summary>
			/// Genric value.
			/// </summary>
			Value = 7,
			/// <summary>
			/// Internal function.
			/// </summary>
			Function = 8,
			/// <summary>
			/// Union query.
			/// </summary>
			Union = 9,
			/// <summary>
			/// Select query.
			/// </summary>
			Select = 10,
			/// <summary>
			/// Join query.
			/// </summary>
			Join = 11,
			/// <summary>
			/// Case.
			/// </summary>
			Case = 12,
			/// <summary>
			/// In list.
			/// </summary>
			InList = 13,

			/// <summary>
			/// External function, not a parsenode but identifier of external class.
			/// </summary>
			ExternalFunction = 16000,
		}

		/// <summary>
		/// Gets a code value indicating the type of the node.
		/// </summary>
		/// <value>A code indicating the type.</value>
		public abstract ParseNodeID ID { get; }

		// ALIAS.
		private string fAlias = string.Empty;
		/// <summary>
		/// Gets or sets the alias to use as column name for this parse node.
		/// </summary>
		public string Alias
		{
			get
			{
				return fAlias;
			}
			set
			{
				fAlias = value;
			}
		}

		/// <summary>
		/// Gets an enumeration of all arguments of the expression.
		/// </summary>
		/// <value>The arguments.</value>
		public abstract IEnumerable<ParseNode> Arguments { get; }

		/// <summary>
		/// Gets number of arguments the abstract node has.
		/// </summary>
		/// <value>Argument count.</value>
		public abstract int ArgumentCount { get; }

		/// <summary>
		/// Implements access to the items of the abstract parse node.
		/// </summary>
		/// <param name="index">Item index.</param>
		/// <returns>The node.</returns>
		public abstract ParseNode this[int index] { get; }

		/// <summary>
        /// Executes the expression.
        /// </summary>
        /// <returns>The result of the executed expression.</returns>
		public abstract object Evaluate();


		// Memory reader to indicate what parsenode is next on a binaryreader
		// without taking account of the parent.
		private static Dictionary<int,Type> RegisterMemory()
		{
			// Only these four IDs can be rebuilt by FromBinary's first branch. Each listed type
			// needs a parameterless constructor for Activator.CreateInstance.
			return new Dictionary<int,Type>()
		    {
		      { (int)ParseNodeID.BinaryOp     , typeof(BinaryOpNode) },
		      { (int)ParseNodeID.Reference    , typeof(ReferenceNode) },
		      { (int)ParseNodeID.UnaryOp      , typeof(UnaryOpNode) },
		      { (int)ParseNodeID.Value        , typeof(LiteralNode) },
		    };
		}
		/// <summary>
		/// Built once, when the type is initialized, and shared by all reads.
		/// </summary>
		static readonly Dictionary<int, Type> Memory = RegisterMemory();

		/// <summary>
		/// Creates a parse node from the specified binary reader.
		/// </summary>
		/// <param name="br">The reader.</param>
		/// <returns>The parse node.</returns>
		public static ParseNode FromBinary(System.IO.BinaryReader br)
		{
			//
			// Obtain the requested node.
			//
			int nodeId = br.ReadInt32();
			// The ID range decides how the node is decoded. IDs below Function (8) map to a
			// registered node class, and IDs from 8 to 15999 become provider functions at index ID
			// minus 8, so ID 10 gives index 2. IDs of 16000 and above are external functions.
			if (nodeId < (int)ParseNodeID.Function)
			{
				Type type;
				if (!Memory.TryGetValue(nodeId, out type))
				{
					// Reached for an ID below 8 that isn't registered, such as TernaryOp (2) or
					// Aggregate (3).
					throw new SQLEngineException("Error with binary dataset.64." + nodeId.ToString());
				}
				// Read is called on a fresh default instance and must consume exactly the bytes
				// that the matching Write produced after the ID.
				ParseNode node = (ParseNode)Activator.CreateInstance(type);
				node.Read(br);
				return node;
			}
			else if (nodeId < (int)ParseNodeID.ExternalFunction)
			{
				//
				// Generic function.
				//
				nodeId -= (int)ParseNodeID.Function;

				//
				// Obtain the number of arguments.
				//
				int count = br.ReadInt16();

				//
				// Obtain the arguments.
				//
				object[] args = new object[count];
				// The argument count is read as a 16-bit value, unlike the 32-bit count InListNode
				// writes. Each argument is a complete node, read recursively.
				for (int i = 0, n = count; i < n; i++)
				{
					args[i] = FromBinary(br);
				}

				//
				// Instance the function.
				//
				var parser = ProviderRegistry.CreateProviderAt(nodeId, args);
				return parser;
			}
			else
			{
				//
				// External function.
				//
				nodeId -= (int)ParseNodeID.ExternalFunction;

				//
				// Obtain the number of arguments.
				//
				int count = br.ReadInt16();

				//
				// Obtain the arguments.
				//
				var args = new ParseNode[count];
				// Same layout as the function branch: a 16-bit count followed by that many nodes.
				for (int i = 0, n = count; i < n; i++)
				{
					args[i] = FromBinary(br);
				}

				//
				// Return the function with the arguments.
				//
				return new ExtFunctionNode(new ObjectName(string.Empty), args);
			}
		}

		/// <summary>
		/// Reads the specified binary reader.
		/// </summary>
		/// <param name="r">The binary reader.</param>
		public virtual void Read(System.IO.BinaryReader r)
		{ }

		/// <summary>
		/// Writes the specified binary writer.
		/// </summary>
		/// <param name="w">The binary writer.</param>
		public virtual void Write(System.IO.BinaryWriter w)
		{ }

		/// <summary>
		/// Returns a list of unrelated nodes of the node that can be
		/// joined on a and way.
		/// </summary>
		/// <param name="nodes">Nodes list.</param>
		public virtual void ExtractAnds(System.Collections.Generic.IList<ParseNode> nodes)
		{ nodes.Add(this); }

		/// <summary>
		/// Gets a set of sets of conditions introducing
		/// propagation to create a full set of conditions
		/// where clauses must follow.
		/// </summary>
		public virtual System.Collections.Generic.IList<System.Collections.Generic.IList<ParseNode>> CanonicalizePredicate()
		{
			// Default result is a disjunction holding one conjunction with only this node,
			// [[this]]; BinaryOpNode combines these into cross products.
			System.Collections.Generic.List<System.Collections.Generic.IList<ParseNode>> items = new System.Collections.Generic.List<System.Collections.Generic.IList<ParseNode>>();
			System.Collections.Generic.List<ParseNode> itemNodes = new System.Collections.Generic.List<ParseNode>();
			itemNodes.Add(this);
			items.Add(itemNodes);
			return items;
		}

		/// <summary>
		/// Determines if the parse node is an aggregated node.
		/// </summary>
		/// <returns>True is any argument of the parse node is an aggregated node.</returns>
		public bool IsAggregated()
		{
			// Depth-first search that returns true as soon as this node or any descendant has ID
			// Aggregate, and stops at leaves with no arguments. For SUM(x) + 1, the left child
			// makes the whole expression aggregated.
			if (this.ID == ParseNodeID.Aggregate)
				return true;
			else
				foreach (ParseNode arg in this.Arguments)
				{
					if (arg.IsAggregated())
						return true;
				}
			return false;
		}

        /// <summary>
        /// The semantic equivalent to theToString method but using the dialect factory
        /// as argument. This will fix any special characters to make the name
        /// complaint with the dialect.
        /// </summary>
        /// <param name="dialect">The dialect factory to use in the results.</param>
        /// <returns>A string representing the value using the specified dialect rules.</returns>
        public virtual string ToString(ISQLDialect dialect)
        {
            // Falls back to the ToString that ignores the dialect, so a node that doesn't override
            // this renders the same way for every dialect.
            return this.ToString();
        }
	}
}
