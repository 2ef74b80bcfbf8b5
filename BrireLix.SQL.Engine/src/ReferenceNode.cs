/*
 * Wraps an ObjectName read from SQL text as a leaf node of kind Reference with no arguments; its
 * text is the name's own ToString and Evaluate gives null.
 */
using System.IO;
using System.Collections.Generic;
using BrireLix.SQL.Engine;

internal sealed class ReferenceNode : ParseNode
{
	private	ObjectName		m_Ref=null;

	public ReferenceNode(ObjectName r)
	{
		m_Ref=r;
	}

	public ReferenceNode()
	{
	}

	public ObjectName GetObjectName()
	{
		return m_Ref;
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
		return m_Ref.ToString();
	}

	public override ParseNode this[int index]
	{
		get { return null; }
	}

	public override ParseNode.ParseNodeID ID
	{
		get { return ParseNode.ParseNodeID.Reference; }
	}

	public override void Read(BinaryReader reader)
	{
	}

	public override void Write(BinaryWriter writer)
	{
		// Only the node ID is written; the name itself is not, and Read consumes nothing.
		writer.Write((int)ID);
	}
}
