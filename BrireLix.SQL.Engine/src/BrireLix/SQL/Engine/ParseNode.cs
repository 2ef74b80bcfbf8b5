/*
 * ParseNode is the base class of the expression tree: each node exposes its children through
 * Arguments and the indexer, reports a ParseNodeID, and can write itself to a binary stream.
 * FromBinary is the reading side. It reads the leading ID that a node's Write emits and chooses by
 * its range whether to rebuild a node or a function, so an overridden Read must begin after that
 * ID. By default Read and Write do nothing, and ExtractAnds and CanonicalizePredicate treat the
 * node as one condition.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.SqlServer.Server;

namespace BrireLix.SQL.Engine
{
  public abstract class ParseNode: IBinarySerialize
	{
        /// <summary>
        /// Only IDs 1, 4, 6 and 7 are registered, so any other ID below 8, zero or negative ones
        /// included, makes FromBinary throw.
        /// </summary>
        private static readonly Dictionary<int, Type> nodeTypes = CreateNodeTypes();
        
        private static Dictionary<int, Type> CreateNodeTypes()
        {
            return new Dictionary<int, Type>
       {
        {(int) ParseNodeID.BinaryOp, typeof (BinaryOpNode)},
        {(int) ParseNodeID.Reference, typeof (ColumnReferenceNode)},
        {(int) ParseNodeID.UnaryOp, typeof (UnaryNode)},
        {(int) ParseNodeID.Value, typeof (ConstantNode)}
       };
        }

      public enum ParseNodeID {  BinaryOp=1,
    TernaryOp=2,
    Aggregate=3,
    Reference=4,
    TableReference=5,
    UnaryOp=6,
    Value = 7,
    Function=8,
    Union=9,
    Select=10,
    Join=11,
    Case=12,
    InList = 13,
    ExternalFunction = 16000}  ;
        /// <summary>
        /// The alias starts as an empty string, not null.
        /// </summary>
        string alias = string.Empty;

    protected ParseNode()
    {
		}

    public string Alias
		{
      get
      {
            return alias;
      }
		  set
		  {
            alias = value;
      }
		}
		
    public abstract ParseNodeID ID
    {
        get;
    }
    /// <summary>
    /// Reads the ID and then branches: below 8 it builds the registered node type and calls its
    /// Read; from 8 up to 15999 it reads an Int16 count and that many child nodes and passes them
    /// to FunctionRegistry.CreateFunction; from 16000 up it reads an Int16 count and children for
    /// an ExtFunctionNode.
    /// </summary>
    public static ParseNode FromBinary(BinaryReader br)
    {
        int nodeID = br.ReadInt32();
        int i, count;
        int j, count1;
        ParseNode[] pn;
        Object[] objs;
        ParseNode o;
        if (nodeID < 8)
        {
            Type nodeType;
            if (!nodeTypes.TryGetValue(nodeID, out nodeType))
                throw new SQLEngineException("Unrecognized ParseNode ID - " + nodeID.ToString());
            o = (ParseNode)Activator.CreateInstance(nodeType);
            o.Read(br);
            return o;
        }
        if (nodeID < ((int)ParseNodeID.ExternalFunction))
        {
            // The function index is the ID minus 8, so ID 9 becomes index 1.
            nodeID -= 8;
            count1 = br.ReadInt16();
            objs = new Object[count1];
            for (i = 0; i < count1; i++)
            {
                objs[i] = ParseNode.FromBinary(br);
            }
            return FunctionRegistry.CreateFunction(nodeID, objs);
        }
        nodeID -= (int)ParseNodeID.ExternalFunction;
        count = br.ReadInt16();
        pn = new ParseNode[count];
        for (j = 0; j < count; j++)
        {
            pn[j] = (ParseNode)FromBinary(br);
        }
        // The external function node is built with an empty qualified name and the children just
        // read.
        return new ExtFunctionNode(new QualifiedName(string.Empty), pn);



    }
    public abstract System.Collections.Generic.IEnumerable<ParseNode> Arguments
    {
			get;
		}
    public abstract int ArgumentCount
    {
			get;
		}
    public abstract ParseNode this[int index]
    {
			get;
		}
    /// <summary>
    /// The node's value; nodes with no value of their own, such as queries and joins, give null.
    /// </summary>
    public virtual object Evaluate()
    {
        return null;
    }

    /// <summary>
    /// Child nodes for a tree walk; by default the arguments.
    /// </summary>
    public virtual IEnumerable<ParseNode> Children
    {
        get { return Arguments; }
    }
        
    public virtual void Read(System.IO.BinaryReader r)
    {
    }
    public virtual void Write(System.IO.BinaryWriter w)
    {
    }
    /// <summary>
    /// A node that is not an AND chain is a single conjunct by itself.
    /// </summary>
    public virtual void ExtractAnds(System.Collections.Generic.IList<ParseNode> nodes)
    {
        nodes.Add(this);
    }
    /// <summary>
    /// Returns one group holding only this node, which is the form BinaryOpNode combines for AND
    /// and OR.
    /// </summary>
    public virtual IList<IList<ParseNode>> CanonicalizePredicate()
    {
        List<ParseNode> conditions = new List<ParseNode>();
        conditions.Add(this);
        return new List<IList<ParseNode>>(new IList<ParseNode>[] { conditions });
    }

/// <summary>
/// Searches depth-first through Arguments, so a + SUM(b) counts as aggregated because one of its
/// children is an aggregate.
/// </summary>
public bool IsAggregated()
    {
      if(ID == ParseNodeID.Aggregate)
        return true;
	    foreach(ParseNode node in Arguments)
	    {
	      if(node.IsAggregated())
	        return true;
	    }
	    return false;
	  }
	  
			  
    /// <summary>
    /// The base version ignores the dialect and falls back to ToString().
    /// </summary>
    public virtual string ToString(ISQLDialect dialect)
    {
      return this.ToString();
    }
    }
}
