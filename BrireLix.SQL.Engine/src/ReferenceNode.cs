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
		m_Ref=new ObjectName(reader.ReadString(),reader.ReadString(),reader.ReadString(),reader.ReadString());
	}

	public override void Write(BinaryWriter writer)
	{
		// The node ID, then the name's database, schema, table and column parts, which Read takes back in order.
		writer.Write((int)ID);
		writer.Write(m_Ref.GetDatabaseName());
		writer.Write(m_Ref.GetSchemaName());
		writer.Write(m_Ref.GetTableName());
		writer.Write(m_Ref.GetColumnName());
	}
}
