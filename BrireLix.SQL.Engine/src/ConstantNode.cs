/*
 * Holds a literal value for the parse tree and gives it back unchanged through GetValue and
 * Evaluate. ToString renders it as SQL literal text: NULL for null, strings in single quotes, and
 * a two-dimensional object array as rows joined by semicolons and cells by commas. Write stores
 * only the node ID and Read resets the value to null, so a constant read back from a stream is
 * always NULL.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using BrireLix.SQL.Engine;

/// <summary>
/// Leaf node holding a literal value. It has no children.
/// </summary>
internal sealed partial class ConstantNode : ParseNode
{
    /// <summary>
    /// Any object or null; the parameterless constructor leaves it null.
    /// </summary>
    private object literal_value;

    public ConstantNode(object value)
    {
        this.literal_value = value;
    }

    public ConstantNode()
    {
    }

    public object GetValue()
    {
        return literal_value;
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
        return this.literal_value;
    }

    /// <summary>
    /// null prints NULL, strings are quoted with doubled quotes, and other values use ToString.
    /// </summary>
    public override string ToString()
    {
        if (literal_value == null)
            return "NULL";
        else if (this.literal_value.GetType() == typeof(object[,]))
        {
            StringBuilder sb = new StringBuilder();
            // For example, the 2x2 array {{1,"a"},{null,"it's"}} gives "1,'a';,'it''s'": row 0
            // writes 1 then ,'a'; row 1 writes the semicolon, nothing for the null cell, then a
            // comma and the quote-doubled string.
            object[,] list = literal_value as object[,];

            for (int row = 0; row < list.GetLength(0); row++)
            {
                if (sb.Length != 0)
                    sb.Append(";");

                for (int col = 0; col < list.GetLength(1); col++)
                {
                    object item = list[row, col];

                    if (col > 0)
                        sb.Append(',');

                    // A null cell writes nothing, which leaves an empty slot between commas.
                    if (item != null)
                    {
                        if (item.GetType() == typeof(String))
                        {
                            sb.Append('\'');
                            sb.Append(item.ToString().Replace("'", "''"));
                            sb.Append('\'');
                        }
                        else
                            sb.Append(item.ToString());
                    }
                }
            }

            return sb.ToString();
        }
        else if (this.literal_value.GetType() == typeof(String))
        {
            StringBuilder sb = new StringBuilder();
            sb.Append('\'');
            sb.Append(this.literal_value.ToString().Replace("'", "''"));
            sb.Append('\'');

            return sb.ToString();
        }
        else
            return this.literal_value.ToString();
    }

    /// <summary>
    /// There are no children, so every index returns null.
    /// </summary>
    public override ParseNode this[int index]
    {
        get { return null; }
    }

    public override ParseNodeID ID
    {
        get { return ParseNodeID.Value; }
    }

    public override void Read(BinaryReader br)
    {
        // Reads no payload, matching Write, which stores nothing beyond the ID.
        this.literal_value = null;
    }

    public override void Write(BinaryWriter bw)
    {
        bw.Write((int)this.ID);
    }
}
