/*
 * Wraps a parsed TableReference as a leaf node with no arguments; ToString defers to the reference
 * and Evaluate yields null.
 */
using System.IO;
using System.Collections.Generic;
using BrireLix.SQL.Engine;

internal sealed class TableReferenceNode : ParseNode
{
	private	TableReference		m_TableRef=null;

	public TableReferenceNode(TableReference r)
	{
		m_TableRef=r;
	}

	public TableReferenceNode()
	{
	}

	public TableReference GetTableReference()
	{
		return m_TableRef;
	}
	
	public override IEnumerable<ParseNode> Arguments
	{
		get { yield break; }
	}

	public override int ArgumentCount
	{
		get { return 0; }
	}
	
	public override object Evaluate()
	{
		return null;
	}

	public override string ToString()
	{
		return m_TableRef.ToString();
	}

	public override ParseNode this[int index]
	{
		get { return null; }
	}

	public override ParseNode.ParseNodeID ID
	{
		get { return ParseNode.ParseNodeID.TableReference; }
	}

	public override void Read(BinaryReader reader)
	{
	}

	public override void Write(BinaryWriter writer)
	{
		// Only the node ID is written, not the reference, and Read consumes nothing.
		writer.Write((int)ID);
	}
}
