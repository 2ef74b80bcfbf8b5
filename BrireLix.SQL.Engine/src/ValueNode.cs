/*
 * Holds a literal value in the parse tree and prints it back as SQL text. It is a leaf node: it
 * has no arguments, its indexer always returns null, and evaluation simply returns the stored
 * value. A two-dimensional object array is printed as a list of rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BrireLix.SQL.Engine;

internal sealed class ValueNode : ParseNode
{
    private object value;

    public ValueNode(object val)
    {
        this.value = val;
    }

    public ValueNode()
    {
    }

    public object GetStoredValue()
    {
        return this.value;
    }

    public override IEnumerable<ParseNode> Arguments
    {
        get
        {
            yield break;
        }
    }

    public override int ArgumentCount
    {
        get
        {
            return 0;
        }
    }

    public override object Evaluate()
    {
        return this.value;
    }

    public override string ToString()
    {
        if (this.value == null)
        {
            return "NULL";
        }
        // Rows are separated by ", " and each row ends with ';'. Cells within a row are separated
        // by ','. Strings are quoted and null cells print nothing, so {{1,"a"},{2,null}} prints as
        // 1,'a';, 2,;.
        if (this.value.GetType() == typeof(object[,]))
        {
            StringBuilder sb = new StringBuilder();
            object[,] values = this.value as object[,];
            for (int row = 0; row < values.GetLength(0); row++)
            {
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }
                for (int col = 0; col < values.GetLength(1); col++)
                {
                    object oo = values[row, col];
                    if (col > 0)
                    {
                        sb.Append(',');
                    }
                    if (oo != null)
                    {
                        if (oo.GetType() == typeof(string))
                        {
                            sb.Append('\'');
                            sb.Append(oo.ToString().Replace("\'", "\'\'"));
                            sb.Append('\'');
                        }
                        else
                        {
                            sb.Append(oo.ToString());
                        }
                    }
                }
                sb.Append(';');
            }
            return sb.ToString();
        }
        // Only a value whose exact type is string gets quoted, with inner single quotes doubled.
        // Other types use their own ToString.
        if (this.value.GetType() == typeof(string))
        {
            StringBuilder sb = new StringBuilder();
            sb.Append('\'');
            sb.Append(this.value.ToString().Replace("\'", "\'\'"));
            sb.Append('\'');
            return sb.ToString();
        }
        return this.value.ToString();
    }

    public override ParseNode this[int index]
    {
        get
        {
            return null;
        }
    }

    public override ParseNode.ParseNodeID ID
    {
        get
        {
            return ParseNodeID.Value;
        }
    }

    public override void Read(BinaryReader br)
    {
        // Nothing is read from the stream and the value becomes null. Write likewise stores only
        // the node ID.
        this.value = null;
    }

    public override void Write(BinaryWriter bw)
    {
        bw.Write((int)this.ID);
    }
}
